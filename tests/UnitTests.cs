/*
 * Downloads a single record of 101325 Pa, one standard atmosphere, in each unit given and checks
 * the grid's value and unit cells, so each InlineData row is one conversion.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace DataSave.Tests
{
    public class UnitTests
    {
        [Theory]
        [InlineData("Torr", "760")]
        [InlineData("mH₂O", "10.332")]
        [InlineData("mmH₂O", "10332.31")]
        public void OneAtmosphereShowsInTheChosenUnit(string unit, string value)
        {
            Ui.Run(() =>
            {
                Download page = Ui.Start();
                using (Line gauge = Line.Gauge("2024 5 1 12 0 0 101325"))
                {
                    Search.Find(gauge.Port);
                    Ui.Download(page, unit);
                }
                DataGridViewRow row = Ui.Get<DataGridView>(page, "DataGrid").Rows[0];
                // Cells 2 and 3 are the pressure and unit columns.
                Assert.Equal(new object[] { value, unit }, new[] { row.Cells[2].Value, row.Cells[3].Value });
            });
        }
    }
}
