/*
 * Builds the main window. The Download folder is created and the saved unit is read first, and
 * only then is the Download page built. A left aside holds a serial-port list and a search button
 * that hands the chosen port to Search.Find. The Download page is shown inside the window and
 * switches the aside on or off through a callback.
 */
using System;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Windows.Forms;
using Common;
using Sunny.UI;

namespace DataSave
{
    /// <summary>The main window: an aside to find the gauge, and the Download page beside it.</summary>
    public class MainForm : Form
    {
        readonly Panel aside = new Panel { Dock = DockStyle.Left, Width = 180, BackColor = Color.FromArgb(235, 243, 255) };
        readonly ComboBox ports = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(12, 20), Width = 156 };
        readonly UIButton searchButton = new UIButton { Location = new Point(12, 60), Size = new Size(156, 35) };
        readonly Download page;

        public MainForm()
        {
            // CreateDirectory does nothing when the folder already exists; Exportform writes its
            // workbooks and reads chart.png here.
            Directory.CreateDirectory(System.Environment.CurrentDirectory + "/Download");
            // Read before the page's first choice writes over the saved unit.
            Inifile.unit = Inifile.readString("Software", "unit", Inifile.config);
            Text = "DataSave";
            ClientSize = new Size(1283, 612);
            // The port list is read once, so a port that appears later shows up only after a
            // restart.
            ports.Items.AddRange(SerialPort.GetPortNames());
            searchButton.Text = Language.Language_return("搜索");
            // With no port chosen, ports.Text is empty; setting that name fails inside initport,
            // which logs it, so Find shows the not-found warning.
            searchButton.Click += (sender, e) => Search.Find(ports.Text);
            aside.Controls.Add(ports);
            aside.Controls.Add(searchButton);
            // A form can only sit inside another control when TopLevel is false.
            page = new Download { TopLevel = false, FormBorderStyle = FormBorderStyle.None, Dock = DockStyle.Fill };
            page.AsideEnabledEvent = en => aside.Enabled = en;
            // The aside is added last because docking handles the last-added control first; this
            // way the aside takes its left strip and the page fills what remains, instead of the
            // page covering it.
            Controls.Add(page);
            Controls.Add(aside);
            page.Show();
        }
    }
}
