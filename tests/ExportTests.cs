/*
 * Checks the Excel export. The Export button opens an export form whose one text box holds a
 * suggested path. An empty name is refused and no file is written, while a named export writes a
 * header row, one row per table row and one drawing. Without a download, the export is refused and
 * no form opens.
 */
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using Xunit;

namespace DataSave.Tests
{
    public class ExportTests
    {
        [Fact]
        public void ExportWritesTheRowsAndTheChartAndNothingWithoutAName()
        {
            Ui.Run(() =>
            {
                Download page = Ui.Downloaded();
                Ui.Get<Button>(page, "BT_excel").PerformClick();
                Exportform export = Application.OpenForms.OfType<Exportform>().Single();
                TextBox name = export.Controls.OfType<TextBox>().Single();
                // The suggested path is kept before the box is cleared, so it can be restored and
                // checked later.
                string file = name.Text;
                Button button = export.Controls.OfType<Button>().Single();

                name.Text = "";
                button.PerformClick();
                Assert.Equal("Please enter a file name.", Ui.Messages.Last());
                // Backslashes become slashes before the disk is touched, because the tests run
                // where slash is the separator.
                Assert.False(File.Exists(file.Replace('\\', '/')));

                name.Text = file;
                button.PerformClick();
                Assert.Equal("Exported: " + file, Ui.Messages.Last());
                DataTable table = Ui.Get<DataTable>(page, "table");
                using (FileStream stream = File.OpenRead(file.Replace('\\', '/')))
                {
                    ISheet sheet = new XSSFWorkbook(stream).GetSheetAt(0);
                    Assert.Equal(new[] { "Number", "Date", "Pressure", "Unit" }, sheet.GetRow(0).Cells.Select(cell => cell.StringCellValue));
                    // LastRowNum is zero-based, so with the header in row 0 it equals the data row
                    // count: 19 table rows give LastRowNum 19.
                    Assert.Equal(table.Rows.Count, sheet.LastRowNum);
                    for (int r = 0; r < table.Rows.Count; r++)
                        Assert.Equal(table.Rows[r].ItemArray.Select(item => item.ToString()), sheet.GetRow(r + 1).Cells.Select(cell => cell.StringCellValue));
                    // The single shape in the sheet's drawing is the chart written next to the
                    // rows.
                    Assert.Single(((XSSFDrawing)sheet.DrawingPatriarch).GetShapes());
                }
            });
        }

        [Fact]
        public void ExportBeforeADownloadIsRefused()
        {
            Ui.Run(() =>
            {
                Ui.Get<Button>(Ui.Start(), "BT_excel").PerformClick();
                Assert.Equal(new[] { "Please download the records first." }, Ui.Messages);
                Assert.Empty(Application.OpenForms.OfType<Exportform>());
            });
        }
    }
}
