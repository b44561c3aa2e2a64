/*
 * Exports a DataTable to an .xlsx workbook with NPOI. One sheet named Data holds a header row of
 * column names, followed by each row's values as text. The chart image already saved as
 * Download\chart.png is placed to the right of the table. The constructor only builds the dialog
 * around a file-name box; all the work runs when Export is clicked, and any failure is written to
 * the log instead of being shown.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Common;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using Sunny.UI;

namespace DataSave
{
    /// <summary>Writes a downloaded table, with the chart beside it, to an .xlsx file.</summary>
    public class Exportform : Form
    {
        readonly DataTable table;
        readonly TextBox fileName = new TextBox { Location = new Point(12, 40), Width = 456 };

        public Exportform(DataTable table)
        {
            this.table = table;
            Text = Language.Language_return("导出");
            ClientSize = new Size(480, 130);
            // Local time to the second as fourteen digits, so two exports within the same second
            // get the same name and the second one overwrites the first.
            fileName.Text = System.Environment.CurrentDirectory + "\\Download\\" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".xlsx";
            UIButton export = new UIButton { Text = Language.Language_return("导出"), Location = new Point(382, 80), Size = new Size(86, 35) };
            export.Click += BT_export_Click;
            Controls.Add(new UILabel { Text = Language.Language_return("文件名"), Location = new Point(12, 12), AutoSize = true });
            Controls.Add(fileName);
            Controls.Add(export);
        }

        private void BT_export_Click(object sender, EventArgs e)
        {
            // Trim also rejects a name made only of spaces.
            if (fileName.Text.Trim() == "")
            {
                UIMessageBox.ShowWarning(Language.Language_return("文件名不能为空"));
                return;
            }
            try
            {
                IWorkbook book = new XSSFWorkbook();
                ISheet sheet = book.CreateSheet("Data");
                // Starting at -1 writes the column names to sheet row 0 and data row r to sheet
                // row r+1; with 3 data rows the sheet uses rows 0 to 3.
                for (int r = -1; r < table.Rows.Count; r++)
                {
                    // The header first, then the rows.
                    IRow row = sheet.CreateRow(r + 1);
                    // Every value goes in as text through ToString, so numbers are stored as
                    // strings and a DBNull gives an empty cell.
                    for (int c = 0; c < table.Columns.Count; c++)
                        row.CreateCell(c).SetCellValue(r < 0 ? table.Columns[c].ColumnName : table.Rows[r][c].ToString());
                }
                // A missing chart.png throws here, before File.Create, so no workbook file is made
                // at all.
                int picture = book.AddPicture(File.ReadAllBytes(System.Environment.CurrentDirectory + "\\Download\\chart.png"), PictureType.PNG);
                IClientAnchor anchor = book.GetCreationHelper().CreateClientAnchor();
                // Column count + 1 leaves one empty column between the table and the picture; row
                // 1 lines it up with the first data row.
                anchor.Col1 = table.Columns.Count + 1;
                anchor.Row1 = 1;
                // Resize scales the anchor to the image's own size from its top-left cell.
                sheet.CreateDrawingPatriarch().CreatePicture(anchor, picture).Resize();
                using (FileStream stream = File.Create(fileName.Text))
                    book.Write(stream);
                UIMessageBox.ShowSuccess(Language.Language_return("导出成功：") + " " + fileName.Text);
            }
            catch (Exception r)
            {
                // The user gets no message on failure; only log.txt records it.
                LOG.log(r.ToString());
            }
        }
    }
}
