/*
 * Shows a page that downloads stored pressure records from a serial device over a Modbus-style
 * link, lists them in a grid, plots them on a line chart and can export or erase them. The
 * download button reopens the port, resets the shared table, grid, chart and counters, then starts
 * a background worker. The worker reads the record count, sends a start command, and then pulls
 * blocks of records until a short block arrives. For each record it converts the value to the
 * chosen unit, appends it to the table, and marshals a grid row, chart point and running
 * statistics onto the UI thread. When the worker ends, its completion handler re-enables the
 * controls that the download disabled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Sunny.UI;
using Common;
using System.IO.Ports;
using System.Runtime.ConstrainedExecution;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Xml.Linq;
using System.Drawing.Imaging;
using System.Windows.Forms.DataVisualization.Charting;

namespace DataSave
{
    /// <summary>
    /// Page that holds the table of downloaded records; the grid, chart points and table rows are
    /// appended in the same order, so index n in each refers to the same record.
    /// </summary>
    public class Download : UIPage
    {
        /// <summary>
        /// Sets translated captions, fills the unit list, fixes the grid to four read-only columns
        /// and styles the chart series before the page is shown.
        /// </summary>
        public Download()
        {
            InitializeComponent();

            uiLabel1.Text = Language.Language_return("单位：");
            BT_download.Text = Language.Language_return("下载");
            BT_excel.Text = Language.Language_return("导出");
            BT_clear.Text = Language.Language_return("清空");
            CMB_unit.Items.AddRange(cmd_unit);
            CMB_unit.SelectedIndex = 0;
            CMB_unit.DropDownStyle = ComboBoxStyle.DropDownList;



            backgroundWorker1.WorkerReportsProgress = true;
            backgroundWorker1.WorkerSupportsCancellation = true;
            // Parenting the statistics panel to the chart makes its location relative to the
            // chart, so it overlays the plot rather than the page.
            panel1.Parent = LineChart;
            DataGrid.ReadOnly = true;
            DataGrid.RowHeadersVisible = false;
            DataGrid.AllowUserToAddRows = false;
            DataGrid.AllowUserToResizeRows = false;
            DataGrid.AllowUserToResizeColumns = false;
            LineChart.BackColor = Color.FromArgb(235, 243, 255);
            DataGrid.Columns.Add("Number", "Number");
            DataGrid.Columns.Add("Date", "Date");
            DataGrid.Columns.Add("Pressure", "Pressure");
            DataGrid.Columns.Add("Unit", "Unit");
            LineChart.Series["Series1"].MarkerStyle = MarkerStyle.Circle;
            LineChart.Series["Series1"].MarkerSize = 10;
            LineChart.Series["Series1"].MarkerColor = Color.Red;
            LineChart.ChartAreas["Default"].AxisY.TitleFont = new Font("Trebuchet MS", 10, FontStyle.Regular);
            LineChart.Series["Series1"].BorderWidth = 3;
            // Restores the unit last saved to the ini file by CMB_unit_SelectedIndexChanged,
            // overriding the index-0 default set above.
            CMB_unit.Text = Inifile.unit;


        }
        /// <summary>
        /// Total record count reported by the device at the start of a download; used only to size
        /// progress steps.
        /// </summary>
        public int Num { get; set; } = 0;
        /// <summary>
        /// Number of records accepted so far; it becomes the Number column and the value passed to
        /// ReportProgress.
        /// </summary>
        public int count { get; set; } = 0;
        /// <summary>
        /// Must match the case labels in the unit switch in backgroundWorker1_DoWork; any other
        /// text falls to the default branch and leaves the raw value unconverted.
        /// </summary>
        string[] cmd_unit = { "MPa", "kPa", "psi", "bar", "kgf/cm²", "mbar", "Torr", "Pa", "mH₂O", "mmH₂O", "mmHg" };
        string unit = "MPa";
        byte[] send, recive;
        /// <summary>
        /// Fractional progress percentage; each record adds 100/Num, and only the truncated integer
        /// reaches the bar, so with Num = 400 each record adds 0.25 and the bar moves every fourth
        /// record.
        /// </summary>
        public double bar_value { get; set; }




        /// <summary>
        /// Rows hold Number, Date, Pressure (as formatted text) and Unit; the download button
        /// replaces it with a fresh instance each time.
        /// </summary>
        DataTable table = new DataTable();
        BindingSource bs = new BindingSource();
        /// <summary>
        /// Progress bar created in code rather than in the designer; it is parented to the page and
        /// shown only while a download runs.
        /// </summary>
        UIProcessBar bar = new UIProcessBar();

        #region 界面功能

        /// <summary>
        /// Splits the space under the nav bar evenly between chart and grid; with a page height of
        /// 612 and a nav bar of 57, each gets (612 - 57 - 35) / 2 = 260 pixels.
        /// </summary>
        public void initchart()
        {
            try
            {
                LineChart.Location = new Point(12, 69);
                LineChart.Height = (this.Height - uiNavBar1.Height - 35) / 2;
                LineChart.Width = this.Width - 24;
                // Pins the statistics panel to the chart's top-right corner, since its coordinates
                // are relative to the chart.
                panel1.Location = new Point(LineChart.Width - panel1.Width, 0);
                DataGrid.Location = new Point(12, LineChart.Location.Y + LineChart.Height + 12);
                DataGrid.Height = (this.Height - uiNavBar1.Height - 35) / 2;
                DataGrid.Width = this.Width - 24;
                DataGrid.Columns[0].Width = DataGrid.Width / 4 - 5;
                DataGrid.Columns[1].Width = DataGrid.Width / 4 - 5;
                DataGrid.Columns[2].Width = DataGrid.Width / 4 - 5;
                DataGrid.Columns[3].Width = DataGrid.Width / 4 - 5;
                // Centres the progress bar over the grid so it covers the area being filled.
                bar.Location = new Point(DataGrid.Location.X + DataGrid.Width / 2 - bar.Width / 2, DataGrid.Location.Y + DataGrid.Height / 2 - bar.Height / 2);
            }
            catch (Exception r)
            {
                LOG.log(r.ToString());
            }

        }

        #endregion

        #region 页面初始化
        private void Download_Initialize(object sender, EventArgs e)
        {
            initchart();

        }
        #endregion

        #region 单位改变
        /// <summary>
        /// Saves the chosen unit to the ini file immediately; the combo box is disabled during a
        /// download, so the unit cannot change mid-transfer.
        /// </summary>
        private void CMB_unit_SelectedIndexChanged(object sender, EventArgs e)
        {
            unit = CMB_unit.Text;
            Inifile.writeString("Software", "unit", unit, System.Environment.CurrentDirectory + "/resource/Configuration.ini");
        }
        #endregion

        #region 数据下载
        /// <summary>
        /// Runs on the worker thread; each early return on a null reply ends the download silently
        /// and still lets RunWorkerCompleted restore the UI.
        /// </summary>
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            // Function 0x04 reads one input register; the 7-byte reply carries its value in bytes
            // 3 and 4.
            send = new byte[] { 0x01, 0x04, 0x00, 0x9B, 0x00, 0x01 };//0x9B 155
            recive = ModBus.Data_send(send, 7, 500);
            if (recive == null)
            {
                return;
            }

            // Big-endian count of stored records; bytes 0x01 and 0x2C give 300.
            Num = recive[3] * 256 + recive[4];

            //通知设备传输状态
            send = new byte[] { 0x01, 0x06, 0x00, 0xA0, 0xAA, 0x55 };
            recive = ModBus.Data_send(send, 8, 500);
            if (recive == null)
            {
                return;
            }
            while (true)
            {
                // Function 0x03 requests 0x32 = 50 registers, so the reply is 105 bytes: 3 header
                // bytes, 100 data bytes and 2 trailing bytes.
                send = new byte[] { 0x01, 0x03, 0x00, 0xA0, 0x00, 0x32 };
                recive = ModBus.Data_send(send, 105, 500);
                if (recive == null)
                {
                    return;
                }


                // Byte 4 is taken as the number of records in this block; each record occupies 12
                // bytes starting at offset 7, so the eighth record ends at offset 102, inside the
                // 105-byte reply.
                for (int i = 0; i < recive[4]; i++)
                {
                    string data;
                    // Year is little-endian in the first two bytes of the record, followed by
                    // month, day, hour, minute and second; for example, bytes 0xE8 0x07 give 232 +
                    // 7 * 256 = 2024.
                    string date = (recive[7 + i * 12]
                            + recive[8 + i * 12] * 256).ToString()
                            + "-" + recive[9 + i * 12].ToString("00") + "-" + recive[10 + i * 12].ToString("00")
                            + "  " + recive[11 + i * 12].ToString("00") + ":" + recive[12 + i * 12].ToString("00") + ":" + recive[13 + i * 12].ToString("00");
                    try
                    {
                        // Parsing is used only as a validity check; a record whose fields form no
                        // valid date is skipped without touching count, the table, the grid or the
                        // chart.
                        Convert.ToDateTime(date);
                    }
                    catch
                    {
                        continue;
                    }
                    // Only the first four bytes are filled, and BitConverter reads a
                    // single-precision float from them in the machine's byte order.
                    byte[] bytes = new byte[8];
                    bytes[0] = recive[14 + i * 12];
                    bytes[1] = recive[15 + i * 12];
                    bytes[2] = recive[16 + i * 12];
                    bytes[3] = recive[17 + i * 12];
                    float dat = BitConverter.ToSingle(bytes, 0);

                    // The raw value is treated as pascals, since the Pa case passes it through
                    // unchanged; 101325 becomes 101.325 in kPa and 1.013 in bar.
                    switch (unit)
                    {
                        case "MPa": data = (dat * 0.000001).ToString("f3"); break;
                        case "kPa": data = (dat * 0.001).ToString("f3"); break;
                        case "psi": data = (dat * 0.000145).ToString("f3"); break;
                        case "bar": data = (dat * 0.00001).ToString("f3"); break;
                        case "kgf/cm²": data = (dat * 0.0000102).ToString("f3"); break;
                        case "mbar": data = (dat * 0.01).ToString("f3"); break;
                        case "Torr": data = (dat / 133.3223684).ToString("f0"); break;
                        case "Pa": data = dat.ToString("f1"); break;
                        case "mH₂O": data = (dat * 0.000101972).ToString("f3"); break;
                        case "mmH₂O": data = (dat * 0.101972).ToString("f2"); break;
                        case "mmHg": data = (dat * 0.0075006).ToString("f3"); break;
                        default: data = dat.ToString(); break;
                    }

                    // The count is incremented before the row is built, so numbering starts at 1.
                    count++;
                    DataRow dr = table.NewRow();
                    dr["Number"] = count;
                    dr["Date"] = date;
                    dr["Pressure"] = data;
                    dr["Unit"] = unit;
                    table.Rows.Add(dr);

                    // Invoke blocks the worker until the UI update finishes, so the captured
                    // count, date and data still hold this record's values when the lambda runs.
                    DataGrid.Invoke(new Action(() =>
                    {

                        try
                        {
                            // The progress bar is advanced on the UI thread because it is a
                            // control owned by that thread.
                            bar_value = bar_value + 100.0 / Num;
                            bar.Value = (int)bar_value;
                            DataGridViewRow row = new DataGridViewRow();
                            DataGridViewTextBoxCell cell = new DataGridViewTextBoxCell();
                            cell.Value = count;
                            row.Cells.Add(cell);
                            cell = new DataGridViewTextBoxCell();
                            cell.Value = date;
                            row.Cells.Add(cell);
                            cell = new DataGridViewTextBoxCell();
                            cell.Value = data;
                            row.Cells.Add(cell);
                            cell = new DataGridViewTextBoxCell();
                            cell.Value = unit;
                            row.Cells.Add(cell);
                            DataGrid.Rows.Add(row);
                            // Scrolls so the newest row stays visible while records stream in.
                            DataGrid.FirstDisplayedScrollingRowIndex = DataGrid.Rows.Count - 1;


                            double max, min;
                            double average = 0;
                            // Statistics are recomputed over every table row for each new record,
                            // so the panel always reflects the full set received so far.
                            max = Convert.ToDouble(table.Rows[0].ItemArray[2]);
                            min = Convert.ToDouble(table.Rows[0].ItemArray[2]);
                            for (int j = 0; j < table.Rows.Count; j++)
                            {
                                double value;
                                value = Convert.ToDouble(table.Rows[j].ItemArray[2]);

                                if (max <= value)
                                {
                                    max = value;
                                }
                                if (min >= value)
                                {
                                    min = value;
                                }
                                average += value;
                            }
                            panel1.Controls["max"].Text = "Max:       " + max.ToString() + "  " + unit;
                            panel1.Controls["min"].Text = "Min:       " + min.ToString() + "  " + unit;
                            panel1.Controls["ave"].Text = "Average: " + (average / table.Rows.Count).ToString("f3") + "  " + unit;
                            panel1.Controls["point"].Text = "Points:    " + table.Rows.Count.ToString();

                            // Pads the Y axis by 20% of each extreme's magnitude; with min 100 and
                            // max 200 the axis spans 80 to 240, and when all values are equal the
                            // top is set to min + 1 so the range never collapses to zero.
                            LineChart.ChartAreas[0].AxisY.Minimum = min - Math.Abs(min * 0.2);
                            if (max == min)
                                LineChart.ChartAreas[0].AxisY.Maximum = min + 1.0;
                            else
                                LineChart.ChartAreas[0].AxisY.Maximum = max + Math.Abs(max * 0.2);
                            // AddY gives the point the next index position, keeping chart point n
                            // aligned with table row n for the tooltip and range statistics.
                            LineChart.Series["Series1"].Points.AddY(Convert.ToDouble(data));
                        }
                        catch (Exception r)
                        {
                            LOG.log(r.ToString());
                        }

                    }));
                    // Passes count as the "percentage", which lets ProgressChanged detect the
                    // first record rather than report a real percentage.
                    backgroundWorker1.ReportProgress(count);
                }
                // A block with fewer than 8 records is treated as the last one; a full block of 8
                // triggers another read.
                if (recive[4] < 8)
                {
                    return;
                }
            }
        }
        /// <summary>
        /// When the first record arrives, sets the Y axis title from that row's unit; every row in
        /// one download shares the same unit.
        /// </summary>
        private void backgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.ProgressPercentage == 1)
            {
                LineChart.ChartAreas["Default"].AxisY.Title = "Pressure" + '/' + table.Rows[0].ItemArray[3].ToString();
            }
        }



        //传输完成
        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Undoes each control change made in BT_download_Click; it runs on the UI thread
            // whether the worker returned early or finished normally.
            try
            {
                bar.Hide();
                DataGrid.ScrollBars = ScrollBars.Vertical;
                DataGrid.Enabled = true;
                AsideEnabledEvent?.Invoke(true);
                panel1.Visible = true;
                CMB_unit.Enabled = true;
            }
            catch (Exception r)
            {
                LOG.log(r.ToString());
            }

        }


        /// <summary>
        /// Callback the page raises with false when a download starts and true when it ends, so
        /// subscribers can lock and unlock other controls.
        /// </summary>
        public delegate void AsideEnabled(bool en);
        [Category("Action"), Description("AsideEnabled")]
        public AsideEnabled AsideEnabledEvent;

        #endregion

        #region 界面响应

        //清除按键
        private void BT_clear_Click(object sender, EventArgs e)//清空历史数据
        {
            // Erasing is refused while a download runs, because both would use the same port and
            // the shared send and recive buffers.
            if (backgroundWorker1.IsBusy == true)
            {
                UIMessageBox.ShowWarning(Language.Language_return("下载中。。。"));
                return;
            }
            if (Search.search == false)
            {
                UIMessageBox.ShowWarning(Language.Language_return("请先连接到设备"));
                return;
            }

            if (ShowAskDialog(Language.Language_return("确定删除历史数据?"), true))
            {
                data_clear();
            }
        }

        /// <summary>
        /// Sends two register writes and treats each as confirmed only when the first six reply
        /// bytes echo the request; on any mismatch or null reply it asks the user and, if they
        /// agree, calls itself again, so each retry adds one level of recursion.
        /// </summary>
        public bool data_clear()
        {
            send = new byte[] { 0x01, 0x06, 0x00, 0xA1, 0xA0, 0x55 };
            recive = ModBus.Data_send(send, 8, 500);
            // A null reply becomes an empty array, which never equals the six-byte request.
            byte[] id = (recive ?? new byte[0]).Take(6).ToArray();
            if (id.SequenceEqual(send))
            {
                send = new byte[] { 0x01, 0x06, 0x00, 0xA2, 0x55, 0xA0 };
                // The second command is sent twice, and only the reply to the second send is
                // checked.
                ModBus.Data_send(send, 8, 500);
                recive = ModBus.Data_send(send, 8, 500);
                id = (recive ?? new byte[0]).Take(6).ToArray();
                if (id.SequenceEqual(send))
                {
                    UIMessageBox.ShowSuccess("Data deleted successfully.");
                    return true;
                }
            }
            if (ShowAskDialog("Failed to delete data,try one more time or not?", true))
            {
                return data_clear();
            }
            return false;
        }


        #endregion

        #region 选项卡按键响应
        /// <summary>
        /// Reopens the port at 19200 baud, 8 data bits, no parity, one stop bit, then disables the
        /// unit selector, grid and side controls and resets every counter before starting the
        /// worker, because DoWork reads them without locking.
        /// </summary>
        private void BT_download_Click(object sender, EventArgs e)
        {
            if (Search.search == true)
            {
                if (this.backgroundWorker1.IsBusy != true)
                {
                    if (ModBus.port.IsOpen == true)
                        ModBus.port.Close();
                    ModBus.name = Search.PortName;
                    ModBus.baud = 19200;
                    ModBus.parity = Parity.None;
                    ModBus.bits = 8;
                    ModBus.stop = StopBits.One;
                    ModBus.initport();
                    AsideEnabledEvent?.Invoke(false);
                    CMB_unit.Enabled = false;
                    panel1.Visible = false;
                    DataGrid.Enabled = false;
                    DataGrid.ScrollBars = ScrollBars.None;
                    // Captures the unit once so every record in this download is converted and
                    // labelled with the same unit.
                    unit = CMB_unit.Text;
                    Num = 0;
                    count = 0;
                    bar_value = 0;
                    // The new table's column names must match the names DoWork writes to.
                    table = new DataTable();
                    table.Columns.Add("Number", typeof(int));
                    table.Columns.Add("Date", typeof(string));
                    table.Columns.Add("Pressure", typeof(string));
                    table.Columns.Add("Unit", typeof(string));
                    bar.Value = 0;
                    bar.Parent = this;
                    bar.BringToFront();
                    bar.Show();
                    DataGrid.Rows.Clear();
                    LineChart.Series["Series1"].Points.Clear();
                    backgroundWorker1.RunWorkerAsync();
                }
                else
                {
                    UIMessageBox.ShowWarning(Language.Language_return("下载中。。。"));
                }
            }
            else
            {
                UIMessageBox.ShowWarning(Language.Language_return("请先连接到设备"));
            }
        }

        /// <summary>
        /// Export is offered only after a download, judged by the grid having rows; it writes the
        /// chart as a PNG into the Download folder under the working directory and passes the table
        /// to Exportform.
        /// </summary>
        private void BT_excel_Click(object sender, EventArgs e)
        {
            if (backgroundWorker1.IsBusy == true)
            {
                UIMessageBox.ShowWarning(Language.Language_return("下载中。。。"));
                return;
            }
            if (DataGrid.Rows.Count > 0)
            {
                string path = System.Environment.CurrentDirectory + "\\Download" + "\\chart.png";
                LineChart.SaveImage(path, ImageFormat.Png);
                Exportform export = new Exportform(table);
                export.Show();
                return;
            }
            UIMessageBox.ShowWarning(Language.Language_return("请先下载数据"));
        }


        /// <summary>
        /// A right click undoes X-axis zooming made by mouse selection.
        /// </summary>
        private void LineChart_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                LineChart.ChartAreas["Default"].AxisX.ScaleView.ZoomReset();
                LineChart.ChartAreas[0].AxisX.ScaleView.ZoomReset(0);
            }
        }
        private void Download_Resize(object sender, EventArgs e)
        {
            initchart();
        }
        #endregion


        #region chart鼠标响应

        /// <summary>
        /// After a mouse selection zooms the chart, recomputes max, min, average and point count
        /// for the visible range only. Point positions are 1-based, so a view from 3 to 7 covers
        /// Points[2] through Points[6], five points. A view minimum of 0 is treated as 1, and the
        /// end is clamped to the number of points. Exceptions, for example from an empty chart, are
        /// only logged.
        /// </summary>
        private void LineChart_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                int start, end;
                double max, min;
                double averge = 0;
                start = (int)LineChart.ChartAreas[0].AxisX.ScaleView.ViewMinimum;
                end = (int)LineChart.ChartAreas[0].AxisX.ScaleView.ViewMaximum;
                if (start == 0) start = 1;
                if (end > LineChart.Series[0].Points.Count) end = LineChart.Series[0].Points.Count;
                max = LineChart.Series[0].Points[start - 1].YValues[0];
                min = LineChart.Series[0].Points[start - 1].YValues[0];
                averge = LineChart.Series[0].Points[start - 1].YValues[0];
                Console.WriteLine("start" + start.ToString() + "end" + end.ToString());
                for (int j = start + 1; j < end + 1; j++)
                {
                    double value;
                    value = LineChart.Series[0].Points[j - 1].YValues[0];

                    if (value > max)
                    {
                        max = value;
                    }
                    if (value < min)
                    {
                        min = value;
                    }
                    averge = averge + value;
                }
                averge = averge / (end - start + 1);
                panel1.Controls["max"].Text = "Max:       " + max.ToString() + "  " + unit;
                panel1.Controls["min"].Text = "Min:       " + min.ToString() + "  " + unit;
                panel1.Controls["ave"].Text = "Average: " + averge.ToString("f3") + "  " + unit;
                panel1.Controls["point"].Text = "Points:    " + (end - start + 1).ToString();
            }
            catch (Exception r)
            {
                LOG.log(r.ToString());
            }
        }
        #endregion

        private void DataGrid_Scroll(object sender, ScrollEventArgs e)
        {
            DataGrid.SetScrollInfo();
        }

        /// <summary>
        /// Reopens the port with the same settings as the download button each time the page gains
        /// focus, so a port left open elsewhere is replaced.
        /// </summary>
        private void Download_Enter(object sender, EventArgs e)
        {
            if (ModBus.port.IsOpen == true)
                ModBus.port.Close();
            ModBus.name = Search.PortName;
            ModBus.baud = 19200;
            ModBus.parity = Parity.None;
            ModBus.bits = 8;
            ModBus.stop = StopBits.One;
            ModBus.initport();
        }

        /// <summary>
        /// Suppresses tooltips during a download; for a data point it shows the record number,
        /// date, value and unit, reading table row PointIndex, which works because points and rows
        /// are appended in step.
        /// </summary>
        private void LineChart_GetToolTipText(object sender, System.Windows.Forms.DataVisualization.Charting.ToolTipEventArgs e)
        {
            try
            {
                if (backgroundWorker1.IsBusy == true)
                {
                    return;
                }
                switch (e.HitTestResult.ChartElementType)
                {
                    case ChartElementType.Axis:
                        e.Text = e.HitTestResult.Axis.Name;
                        break;
                    case ChartElementType.DataPoint:
                        int point = e.HitTestResult.PointIndex + 1;
                        // The date is stored with two spaces between date and time; they are
                        // collapsed to one here.
                        e.Text = "Data Point : "+ point + "|" + 
                            table.Rows[point - 1].ItemArray[1].ToString().Replace("  "," ") + "|" + 
                            table.Rows[point - 1].ItemArray[2]?.ToString() + " " + 
                            table.Rows[point - 1].ItemArray[3]?.ToString();
                        break;
                    case ChartElementType.Gridlines:
                        e.Text = "Grid Lines";
                        break;
                    case ChartElementType.LegendArea:
                        e.Text = "Legend Area";
                        break;
                    case ChartElementType.LegendItem:
                        e.Text = "Legend Item";
                        break;
                    case ChartElementType.PlottingArea:
                        e.Text = "Plotting Area";
                        break;
                    case ChartElementType.ScrollBarLargeDecrement:
                        e.Text = "A scrollbar large decrement button";
                        break;
                    case ChartElementType.ScrollBarLargeIncrement:
                        e.Text = "A scrollbar large increment button";
                        break;
                    case ChartElementType.ScrollBarSmallDecrement:
                        e.Text = "A scrollbar small decrement button";
                        break;
                    case ChartElementType.ScrollBarSmallIncrement:
                        e.Text = "A scrollbar small increment button";
                        break;
                    case ChartElementType.ScrollBarThumbTracker:
                        e.Text = "A scrollbar tracking thumb";
                        break;
                    case ChartElementType.ScrollBarZoomReset:
                        e.Text = "The ZoomReset button of a scrollbar";
                        break;
                    case ChartElementType.StripLines:
                        e.Text = "Strip Lines";
                        break;
                    case ChartElementType.TickMarks:
                        e.Text = "Tick Marks";
                        break;
                    case ChartElementType.Title:
                        e.Text = "Title";
                        break;
                }
            }
            catch (Exception r)
            {
                LOG.log(r.ToString());
            }
        }

        #region 组件设计

        private System.ComponentModel.IContainer components = null;
        private Sunny.UI.UIButton BT_excel;
        private Sunny.UI.UIDataGridView DataGrid;
        private Sunny.UI.UIComboboxEx CMB_unit;
        private Sunny.UI.UILabel uiLabel1;
        private Sunny.UI.UIButton BT_download;
        private Sunny.UI.UINavBar uiNavBar1;
        private Sunny.UI.UIButton BT_clear;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private System.Windows.Forms.DataVisualization.Charting.Chart LineChart;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label point;
        private System.Windows.Forms.Label max;
        private System.Windows.Forms.Label min;
        private System.Windows.Forms.Label ave;

        /// <summary>
        /// Releases designer-created components before the base page disposes itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-generated layout that creates the controls and wires every event handler used
        /// on this page, including the worker's DoWork, ProgressChanged and RunWorkerCompleted.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle alternatingStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle headerStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle cellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle rowHeaderStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle rowsStyle = new DataGridViewCellStyle();
            ChartArea chartArea = new ChartArea();
            Legend legend = new Legend();
            Series series1 = new Series();
            Series series2 = new Series();
            this.BT_excel = new Sunny.UI.UIButton();
            this.DataGrid = new Sunny.UI.UIDataGridView();
            this.CMB_unit = new Sunny.UI.UIComboboxEx();
            this.uiLabel1 = new Sunny.UI.UILabel();
            this.BT_download = new Sunny.UI.UIButton();
            this.uiNavBar1 = new Sunny.UI.UINavBar();
            this.BT_clear = new Sunny.UI.UIButton();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.LineChart = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.panel1 = new System.Windows.Forms.Panel();
            this.point = new System.Windows.Forms.Label();
            this.max = new System.Windows.Forms.Label();
            this.min = new System.Windows.Forms.Label();
            this.ave = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.DataGrid)).BeginInit();
            this.uiNavBar1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LineChart)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // BT_excel
            // 
            this.BT_excel.Cursor = Cursors.Hand;
            this.BT_excel.Font = new Font("微软雅黑", 12F);
            this.BT_excel.Location = new Point(342, 12);
            this.BT_excel.MinimumSize = new Size(1, 1);
            this.BT_excel.Name = "BT_excel";
            this.BT_excel.Size = new Size(86, 35);
            this.BT_excel.Style = UIStyle.Custom;
            this.BT_excel.TabIndex = 1;
            this.BT_excel.Text = "导出";
            this.BT_excel.Click += new EventHandler(this.BT_excel_Click);
            // 
            // DataGrid
            // 
            alternatingStyle.BackColor = Color.FromArgb(235, 243, 255);
            this.DataGrid.AlternatingRowsDefaultCellStyle = alternatingStyle;
            this.DataGrid.BackgroundColor = Color.White;
            this.DataGrid.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            headerStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            headerStyle.BackColor = Color.FromArgb(80, 160, 255);
            headerStyle.Font = new Font("微软雅黑", 12F);
            headerStyle.ForeColor = Color.White;
            headerStyle.SelectionBackColor = Color.FromArgb(80, 160, 255);
            headerStyle.SelectionForeColor = SystemColors.HighlightText;
            headerStyle.WrapMode = DataGridViewTriState.True;
            this.DataGrid.ColumnHeadersDefaultCellStyle = headerStyle;
            this.DataGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            cellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            cellStyle.BackColor = SystemColors.Window;
            cellStyle.Font = new Font("微软雅黑", 12F);
            cellStyle.ForeColor = Color.FromArgb(48, 48, 48);
            cellStyle.SelectionBackColor = Color.FromArgb(155, 200, 255);
            cellStyle.SelectionForeColor = Color.FromArgb(48, 48, 48);
            cellStyle.WrapMode = DataGridViewTriState.False;
            this.DataGrid.DefaultCellStyle = cellStyle;
            this.DataGrid.EnableHeadersVisualStyles = false;
            this.DataGrid.Font = new Font("微软雅黑", 12F);
            this.DataGrid.GridColor = Color.FromArgb(80, 160, 255);
            this.DataGrid.Location = new Point(198, 412);
            this.DataGrid.Name = "DataGrid";
            rowHeaderStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            rowHeaderStyle.BackColor = Color.FromArgb(235, 243, 255);
            rowHeaderStyle.Font = new Font("微软雅黑", 12F);
            rowHeaderStyle.ForeColor = Color.White;
            rowHeaderStyle.SelectionBackColor = Color.FromArgb(80, 160, 255);
            rowHeaderStyle.SelectionForeColor = SystemColors.HighlightText;
            rowHeaderStyle.WrapMode = DataGridViewTriState.True;
            this.DataGrid.RowHeadersDefaultCellStyle = rowHeaderStyle;
            rowsStyle.BackColor = Color.White;
            this.DataGrid.RowsDefaultCellStyle = rowsStyle;
            this.DataGrid.RowTemplate.Height = 29;
            this.DataGrid.SelectedIndex = -1;
            this.DataGrid.ShowGridLine = true;
            this.DataGrid.Size = new Size(473, 147);
            this.DataGrid.Style = UIStyle.Custom;
            this.DataGrid.TabIndex = 3;
            this.DataGrid.Scroll += new ScrollEventHandler(this.DataGrid_Scroll);
            // 
            // CMB_unit
            // 
            this.CMB_unit.BackColor = Color.White;
            this.CMB_unit.DrawMode = DrawMode.OwnerDrawFixed;
            this.CMB_unit.DropDownStyle = ComboBoxStyle.DropDownList;
            this.CMB_unit.Font = new Font("微软雅黑", 12F);
            this.CMB_unit.FormattingEnabled = true;
            this.CMB_unit.ItemSelectForeColor = Color.FromArgb(235, 243, 255);
            this.CMB_unit.Location = new Point(74, 14);
            this.CMB_unit.Name = "CMB_unit";
            this.CMB_unit.Size = new Size(75, 30);
            this.CMB_unit.Style = UIStyle.Custom;
            this.CMB_unit.TabIndex = 5;
            this.CMB_unit.SelectedIndexChanged += new EventHandler(this.CMB_unit_SelectedIndexChanged);
            // 
            // uiLabel1
            // 
            this.uiLabel1.Font = new Font("微软雅黑", 12F);
            this.uiLabel1.ForeColor = Color.White;
            this.uiLabel1.Location = new Point(3, 17);
            this.uiLabel1.Name = "uiLabel1";
            this.uiLabel1.Size = new Size(73, 23);
            this.uiLabel1.Style = UIStyle.Custom;
            this.uiLabel1.TabIndex = 6;
            this.uiLabel1.Text = "单位：";
            this.uiLabel1.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // BT_download
            // 
            this.BT_download.Cursor = Cursors.Hand;
            this.BT_download.Font = new Font("微软雅黑", 12F);
            this.BT_download.Location = new Point(220, 12);
            this.BT_download.MinimumSize = new Size(1, 1);
            this.BT_download.Name = "BT_download";
            this.BT_download.Size = new Size(86, 35);
            this.BT_download.Style = UIStyle.Custom;
            this.BT_download.TabIndex = 10;
            this.BT_download.Text = "下载";
            this.BT_download.Click += new EventHandler(this.BT_download_Click);
            // 
            // uiNavBar1
            // 
            this.uiNavBar1.Controls.Add(this.BT_clear);
            this.uiNavBar1.Controls.Add(this.CMB_unit);
            this.uiNavBar1.Controls.Add(this.BT_download);
            this.uiNavBar1.Controls.Add(this.uiLabel1);
            this.uiNavBar1.Controls.Add(this.BT_excel);
            this.uiNavBar1.Dock = DockStyle.Top;
            this.uiNavBar1.Font = new Font("微软雅黑", 12F);
            this.uiNavBar1.Location = new Point(0, 0);
            this.uiNavBar1.Name = "uiNavBar1";
            this.uiNavBar1.Size = new Size(1103, 57);
            this.uiNavBar1.Style = UIStyle.Custom;
            this.uiNavBar1.TabIndex = 12;
            this.uiNavBar1.Text = "uiNavBar1";
            // 
            // BT_clear
            // 
            this.BT_clear.Cursor = Cursors.Hand;
            this.BT_clear.Font = new Font("微软雅黑", 12F);
            this.BT_clear.Location = new Point(461, 12);
            this.BT_clear.MinimumSize = new Size(1, 1);
            this.BT_clear.Name = "BT_clear";
            this.BT_clear.Size = new Size(86, 35);
            this.BT_clear.Style = UIStyle.Custom;
            this.BT_clear.TabIndex = 11;
            this.BT_clear.Text = "清空";
            this.BT_clear.Click += new EventHandler(this.BT_clear_Click);
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.WorkerReportsProgress = true;
            this.backgroundWorker1.WorkerSupportsCancellation = true;
            this.backgroundWorker1.DoWork += new DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.ProgressChanged += new ProgressChangedEventHandler(this.backgroundWorker1_ProgressChanged);
            this.backgroundWorker1.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
            // 
            // LineChart
            // 
            this.LineChart.BackColor = Color.WhiteSmoke;
            this.LineChart.BackGradientStyle = GradientStyle.TopBottom;
            this.LineChart.BackSecondaryColor = Color.FromArgb(235, 243, 255);
            this.LineChart.BorderlineColor = Color.FromArgb(26, 59, 105);
            this.LineChart.BorderlineDashStyle = ChartDashStyle.Solid;
            this.LineChart.BorderlineWidth = 2;
            this.LineChart.BorderSkin.SkinStyle = BorderSkinStyle.Emboss;
            chartArea.Area3DStyle.Inclination = 15;
            chartArea.Area3DStyle.IsClustered = true;
            chartArea.Area3DStyle.IsRightAngleAxes = false;
            chartArea.Area3DStyle.Perspective = 10;
            chartArea.Area3DStyle.Rotation = 10;
            chartArea.Area3DStyle.WallWidth = 0;
            chartArea.AxisX.LabelAutoFitStyle = LabelAutoFitStyles.IncreaseFont | LabelAutoFitStyles.DecreaseFont | LabelAutoFitStyles.WordWrap;
            chartArea.AxisX.LabelStyle.Font = new Font("Trebuchet MS", 8.25F, FontStyle.Bold);
            chartArea.AxisX.LineColor = Color.FromArgb(64, 64, 64, 64);
            chartArea.AxisX.MajorGrid.LineColor = Color.FromArgb(64, 64, 64, 64);
            chartArea.AxisX.ScrollBar.LineColor = Color.Black;
            chartArea.AxisX.ScrollBar.Size = 10D;
            chartArea.AxisX.Title = "Date Point";
            chartArea.AxisY.LabelStyle.Font = new Font("Trebuchet MS", 8.25F, FontStyle.Bold);
            chartArea.AxisY.LineColor = Color.FromArgb(64, 64, 64, 64);
            chartArea.AxisY.MajorGrid.LineColor = Color.FromArgb(64, 64, 64, 64);
            chartArea.AxisY.ScrollBar.LineColor = Color.Black;
            chartArea.AxisY.ScrollBar.Size = 10D;
            chartArea.AxisY.Title = "Pressure";
            chartArea.BackColor = Color.Gainsboro;
            chartArea.BackGradientStyle = GradientStyle.TopBottom;
            chartArea.BackSecondaryColor = Color.White;
            chartArea.BorderColor = Color.FromArgb(64, 64, 64, 64);
            chartArea.BorderDashStyle = ChartDashStyle.Solid;
            chartArea.CursorX.IsUserEnabled = true;
            chartArea.CursorX.IsUserSelectionEnabled = true;
            chartArea.Name = "Default";
            chartArea.ShadowColor = Color.Transparent;
            this.LineChart.ChartAreas.Add(chartArea);
            legend.BackColor = Color.Transparent;
            legend.Enabled = false;
            legend.Font = new Font("Trebuchet MS", 8.25F, FontStyle.Bold);
            legend.IsTextAutoFit = false;
            legend.Name = "Default";
            this.LineChart.Legends.Add(legend);
            this.LineChart.Location = new Point(198, 110);
            this.LineChart.Name = "LineChart";
            series1.BorderColor = Color.FromArgb(180, 26, 59, 105);
            series1.ChartArea = "Default";
            series1.ChartType = SeriesChartType.FastLine;
            series1.Legend = "Default";
            series1.Name = "Series1";
            series1.ShadowColor = Color.Black;
            series2.ChartArea = "Default";
            series2.Legend = "Default";
            series2.Name = "Series2";
            this.LineChart.Series.Add(series1);
            this.LineChart.Series.Add(series2);
            this.LineChart.Size = new Size(473, 296);
            this.LineChart.TabIndex = 13;
            this.LineChart.GetToolTipText += new EventHandler<System.Windows.Forms.DataVisualization.Charting.ToolTipEventArgs>(this.LineChart_GetToolTipText);
            this.LineChart.MouseClick += new MouseEventHandler(this.LineChart_MouseClick);
            this.LineChart.MouseUp += new MouseEventHandler(this.LineChart_MouseUp);
            // 
            // panel1
            // 
            this.panel1.Anchor = AnchorStyles.None;
            this.panel1.AutoSize = true;
            this.panel1.BackColor = Color.Transparent;
            this.panel1.BackgroundImageLayout = ImageLayout.Center;
            this.panel1.CausesValidation = false;
            this.panel1.Controls.Add(this.point);
            this.panel1.Controls.Add(this.max);
            this.panel1.Controls.Add(this.min);
            this.panel1.Controls.Add(this.ave);
            this.panel1.Location = new Point(342, 177);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(309, 100);
            this.panel1.TabIndex = 19;
            this.panel1.Visible = false;
            // 
            // point
            // 
            this.point.AutoSize = true;
            this.point.Location = new Point(12, 68);
            this.point.Name = "point";
            this.point.Size = new Size(61, 21);
            this.point.TabIndex = 21;
            this.point.Text = "Points:";
            // 
            // max
            // 
            this.max.AutoSize = true;
            this.max.Location = new Point(12, 5);
            this.max.Name = "max";
            this.max.Size = new Size(47, 21);
            this.max.TabIndex = 18;
            this.max.Text = "Max:";
            // 
            // min
            // 
            this.min.AutoSize = true;
            this.min.Location = new Point(12, 26);
            this.min.Name = "min";
            this.min.Size = new Size(44, 21);
            this.min.TabIndex = 19;
            this.min.Text = "Min:";
            // 
            // ave
            // 
            this.ave.AutoSize = true;
            this.ave.Location = new Point(12, 47);
            this.ave.Name = "ave";
            this.ave.Size = new Size(76, 21);
            this.ave.TabIndex = 20;
            this.ave.Text = "Average:";
            // 
            // Download
            // 
            this.AutoScaleDimensions = new SizeF(10F, 21F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1103, 612);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.LineChart);
            this.Controls.Add(this.uiNavBar1);
            this.Controls.Add(this.DataGrid);
            this.Name = "Download";
            this.Style = UIStyle.Custom;
            this.Text = "savepage";
            this.Initialize += new EventHandler(this.Download_Initialize);
            this.Enter += new EventHandler(this.Download_Enter);
            this.Resize += new EventHandler(this.Download_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.DataGrid)).EndInit();
            this.uiNavBar1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.LineChart)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
