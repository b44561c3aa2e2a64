/*
 * Checks that the main window opens with its labels and grid headers in the configured language,
 * that the chart width follows a wider window, and that the chosen unit comes back when a new main
 * window opens after the first is disposed.
 */
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using Xunit;

namespace DataSave.Tests
{
    public class StartTests
    {
        [Fact]
        public void OpensInTheConfiguredLanguageWithTheUnitSavedAtTheLastRun()
        {
            Ui.Run(() =>
            {
                Download page = Ui.Start();
                Assert.Equal(new[] { "Unit:", "Download", "Export", "Clear" },
                    new[] { "uiLabel1", "BT_download", "BT_excel", "BT_clear" }.Select(name => Ui.Get<Control>(page, name).Text));
                Assert.Equal(new[] { "Number", "Date", "Pressure", "Unit" },
                    Ui.Get<DataGridView>(page, "DataGrid").Columns.Cast<DataGridViewColumn>().Select(column => column.HeaderText));
                Ui.Get<ComboBox>(page, "CMB_unit").Text = "bar";

                // The layout follows the window.
                Form main = (Form)page.TopLevelControl;
                main.Width += 200;
                // After the resize, the chart keeps a 24-pixel margin inside the page.
                Assert.Equal(page.Width - 24, Ui.Get<Chart>(page, "LineChart").Width);
                main.Dispose();

                Assert.Equal("bar", Ui.Get<ComboBox>(Ui.Start(), "CMB_unit").Text);
            });
        }
    }
}
