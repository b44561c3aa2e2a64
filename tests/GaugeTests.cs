/*
 * Exercises gauge search, download and clear over pseudo-terminal lines run by socat, checking the
 * dialog texts that Ui records. Search.Find has to succeed on a port before Download or Clear does
 * anything. Downloading the twenty-record gauge drops the record with month 13. It fills the grid,
 * the chart series, the statistics panel and the Y axis range, and it disables the aside panel
 * during the run and enables it afterwards.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using Xunit;

namespace DataSave.Tests
{
    public class GaugeTests
    {
        /// <summary>
        /// Reads a grid row's cell values in column order, so a whole row can be compared with one
        /// array.
        /// </summary>
        static object[] Row(DataGridView grid, int index)
        {
            return grid.Rows[index].Cells.Cast<DataGridViewCell>().Select(cell => cell.Value).ToArray();
        }

        [Fact]
        public void SearchFindsTheGaugeOnItsPortAndNoneWhereNothingAnswers()
        {
            Ui.Run(() =>
            {
                Ui.Start();
                // A line that only sleeps never answers, so the search fails and shows the message
                // checked below.
                using (Line silent = new Line("sleep 5"))
                    Assert.False(Search.Find(silent.Port));
                Assert.Equal("No gauge answered on this port.", Ui.Messages.Last());
                using (Line gauge = Line.Gauge20())
                {
                    Assert.True(Search.Find(gauge.Port));
                    // A successful search records the port it answered on in Search.PortName.
                    Assert.Equal(gauge.Port, Search.PortName);
                }
                Assert.Equal("Gauge found.", Ui.Messages.Last());
            });
        }

        [Fact]
        public void AReplyWithABadCrcIsNoReply()
        {
            Ui.Run(() =>
            {
                // The record total 20, with a CRC of zeros, sent once the request has come.
                string reply = Path.GetTempFileName();
                File.WriteAllBytes(reply, new byte[] { 0x01, 0x04, 0x02, 0x00, 0x14, 0x00, 0x00 });
                // The command swallows the 8-byte request, sends the reply and then stays open, so
                // only the bad CRC can make Find return false.
                using (Line line = new Line("head -c 8 >/dev/null; cat " + reply + "; sleep 5"))
                    Assert.False(Search.Find(line.Port));
            });
        }

        [Fact]
        public void DownloadSkipsTheBadDateAndFillsGridChartAndPanel()
        {
            Ui.Run(() =>
            {
                Download page = Ui.Start();
                Panel aside = Ui.Get<Panel>(page.TopLevelControl, "aside");
                List<bool> asideEnabled = new List<bool>();
                using (Line gauge = Line.Gauge20())
                {
                    Search.Find(gauge.Port);
                    // The handler is attached after the search, so it records only the changes
                    // made by the download: off when it starts, on when it ends.
                    aside.EnabledChanged += (sender, e) => asideEnabled.Add(aside.Enabled);
                    Ui.Download(page, "Pa");
                }
                DataGridView grid = Ui.Get<DataGridView>(page, "DataGrid");
                // The 20 records minus the one with month 13 leave 19 rows, numbered 1 to 19
                // without a gap.
                Assert.Equal(19, grid.Rows.Count);
                Assert.Equal(new object[] { 1, "2024-05-01  12:00:00", "100000.0", "Pa" }, Row(grid, 0));
                Assert.Equal(new object[] { 6, "2024-05-01  12:06:00", "106000.0", "Pa" }, Row(grid, 5));
                Assert.Equal(new object[] { 19, "2024-05-01  12:19:00", "119000.0", "Pa" }, Row(grid, 18));
                Chart chart = Ui.Get<Chart>(page, "LineChart");
                Assert.Equal(19, chart.Series["Series1"].Points.Count);
                Assert.Equal(106000, chart.Series["Series1"].Points[5].YValues[0]);
                Assert.Equal("Max:       119000  Pa", Ui.Panel(page, "max"));
                Assert.Equal("Min:       100000  Pa", Ui.Panel(page, "min"));
                // The values run from 100000 to 119000 in steps of 1000 without 105000, so the sum
                // is 2190000 − 105000 = 2085000, and 2085000 / 19 = 109736.842.
                Assert.Equal("Average: 109736.842  Pa", Ui.Panel(page, "ave"));
                Assert.Equal("Points:    19", Ui.Panel(page, "point"));
                Assert.Equal("Pressure/Pa", chart.ChartAreas[0].AxisY.Title);
                // The bounds match 0.8 × the minimum of 100000 and 1.2 × the maximum of 119000.
                Assert.Equal(new[] { 80000.0, 142800.0 }, new[] { chart.ChartAreas[0].AxisY.Minimum, chart.ChartAreas[0].AxisY.Maximum });
                Assert.Equal(new[] { false, true }, asideEnabled);
            });
        }

        [Fact]
        public void DownloadAndClearAreRefusedBeforeASearch()
        {
            Ui.Run(() =>
            {
                Download page = Ui.Start();
                Ui.Download(page, "Pa");
                Ui.Get<Button>(page, "BT_clear").PerformClick();
                // Each refused action shows the same message once, and the grid stays empty.
                Assert.Equal(new[] { "Please connect to the gauge first.", "Please connect to the gauge first." }, Ui.Messages);
                Assert.Equal(0, Ui.Get<DataGridView>(page, "DataGrid").Rows.Count);
            });
        }

        [Fact]
        public void ClearEmptiesTheGaugeSoTheNextDownloadHasNoRows()
        {
            Ui.Run(() =>
            {
                Download page = Ui.Start();
                using (Line gauge = Line.Gauge20())
                {
                    Search.Find(gauge.Port);
                    // Clear is confirmed by the default Yes answer and empties the gauge, so the
                    // following download finds no records.
                    Ui.Get<Button>(page, "BT_clear").PerformClick();
                    Ui.Download(page, "Pa");
                }
                Assert.Equal(new[] { "Gauge found.", "Delete the records on the gauge?", "Data deleted successfully." }, Ui.Messages);
                Assert.Equal(0, Ui.Get<DataGridView>(page, "DataGrid").Rows.Count);
            });
        }

        [Fact]
        public void ClearWithNoEchoAsksToTryAgain()
        {
            Ui.Run(() =>
            {
                Download page = Ui.Start();
                using (Line gauge = Line.Gauge20())
                    Search.Find(gauge.Port);
                // The gauge is gone: the user confirms, and then declines the retry.
                Ui.Answers.Enqueue(true);
                Ui.Answers.Enqueue(false);
                Ui.Get<Button>(page, "BT_clear").PerformClick();
                Assert.Equal("Failed to delete data,try one more time or not?", Ui.Messages.Last());
                // The three dialogs are the search's success, the delete confirmation and the
                // retry question; declining the retry shows nothing more.
                Assert.Equal(3, Ui.Messages.Count);
            });
        }
    }
}
