/*
 * Drives the downloaded chart through its protected mouse handlers to check drag zoom, the
 * statistics panel that follows the zoom, right-click reset and hover tooltips. Each test
 * downloads the twenty-record gauge and turns value coordinates into pixels before raising events,
 * so the chart has to be drawn first.
 */
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using Xunit;

namespace DataSave.Tests
{
    public class ChartTests
    {
        /// <summary>
        /// Converts the value position (x, y) to client pixels with the axis scales, then calls the
        /// named Control handler by reflection, since handlers such as OnMouseDown are protected;
        /// the name has to match a Control method exactly.
        /// </summary>
        static void Mouse(Chart chart, string handler, MouseButtons button, double x, double y)
        {
            MouseEventArgs e = new MouseEventArgs(button, 1, (int)chart.GraphPane.XAxis.Scale.Transform(x), (int)chart.GraphPane.YAxis.Scale.Transform(y), 0);
            typeof(Control).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(chart, new object[] { e });
        }

        static Download Downloaded()
        {
            Download page = Ui.Downloaded();
            // Drawn once, so that ZedGraph maps values to pixels.
            Ui.Get<Chart>(page, "LineChart").Refresh();
            return page;
        }

        [Fact]
        public void ADragZoomsToThePointsInViewAndTheirStatistics()
        {
            Ui.Run(() =>
            {
                Download page = Downloaded();
                Chart chart = Ui.Get<Chart>(page, "LineChart");
                Mouse(chart, "OnMouseDown", MouseButtons.Left, 3.2, 110000);
                Mouse(chart, "OnMouseMove", MouseButtons.Left, 7.2, 110000);
                Mouse(chart, "OnMouseUp", MouseButtons.Left, 7.2, 110000);
                // Positions 3 to 7 hold 102000, 103000, 104000, 106000 and 107000 Pa.
                Assert.Equal("Max:       107000  Pa", Ui.Panel(page, "max"));
                Assert.Equal("Min:       102000  Pa", Ui.Panel(page, "min"));
                // The average is (102000 + 103000 + 104000 + 106000 + 107000) / 5 = 522000 / 5 =
                // 104400, shown with three decimals.
                Assert.Equal("Average: 104400.000  Pa", Ui.Panel(page, "ave"));
                Assert.Equal("Points:    5", Ui.Panel(page, "point"));

                // A right click resets the zoom, so the view again reaches past the first and last
                // of the 19 points.
                Mouse(chart, "OnMouseClick", MouseButtons.Right, 5, 110000);
                Assert.True(chart.ChartAreas[0].AxisX.ScaleView.ViewMinimum < 1 && chart.ChartAreas[0].AxisX.ScaleView.ViewMaximum > 19);
            });
        }

        [Fact]
        public void HoveringAPointShowsItsOwnDateAndValue()
        {
            Ui.Run(() =>
            {
                Download page = Downloaded();
                Chart chart = Ui.Get<Chart>(page, "LineChart");
                string text = null;
                chart.GetToolTipText += (sender, e) => text = e.Text;
                Mouse(chart, "OnMouseMove", MouseButtons.None, 1, 100000);
                Assert.Equal("Data Point : 1|2024-05-01 12:00:00|100000.0 Pa", text);
                // Past the skipped record, the point numbered 7 carries minute 07 and 107000 Pa,
                // so the tooltip must come from the point's own date and value, not from its
                // position.
                Mouse(chart, "OnMouseMove", MouseButtons.None, 7, 107000);
                Assert.Equal("Data Point : 7|2024-05-01 12:07:00|107000.0 Pa", text);
            });
        }
    }
}
