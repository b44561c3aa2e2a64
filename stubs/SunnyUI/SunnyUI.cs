// Stand-in for the SunnyUI control library (namespace Sunny.UI), which NuGet does not serve here.
// Plain WinForms controls with only the members that DataSave calls; styles are kept, not drawn.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Sunny.UI
{
    public enum UIStyle { Custom }

    /// <summary>A page: a form shown inside another window.</summary>
    public class UIPage : Form
    {
        bool shown;
        // The pages are laid out for this font (their AutoScaleDimensions).
        public UIPage() { Font = new Font("微软雅黑", 12F); }
        public UIStyle Style { get; set; }
        /// <summary>Raised when the page is first shown.</summary>
        public event EventHandler Initialize;

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible && !shown)
            {
                shown = true;
                Initialize?.Invoke(this, e);
            }
        }

        public bool ShowAskDialog(string text, bool showMask)
        {
            return UIMessageBox.Show(text, true);
        }
    }

    public static class UIMessageBox
    {
        public static void ShowWarning(string text) { Show(text, false); }
        public static void ShowSuccess(string text) { Show(text, false); }

        /// <summary>A modal box with the text and OK, or Yes and No where it asks; true for OK or Yes.</summary>
        internal static bool Show(string text, bool ask)
        {
            using (Form box = new Form { Text = "DataSave", ClientSize = new Size(360, 110), FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterScreen })
            {
                box.Controls.Add(new Label { Text = text, Location = new Point(12, 12), Size = new Size(336, 50) });
                box.Controls.Add(new Button { Text = ask ? "Yes" : "OK", DialogResult = DialogResult.Yes, Location = new Point(ask ? 180 : 270, 72) });
                if (ask)
                    box.Controls.Add(new Button { Text = "No", DialogResult = DialogResult.No, Location = new Point(270, 72) });
                return box.ShowDialog() == DialogResult.Yes;
            }
        }
    }

    public class UIButton : Button
    {
        public UIStyle Style { get; set; }
    }

    public class UILabel : Label
    {
        public UIStyle Style { get; set; }
    }

    public class UINavBar : Panel
    {
        public UINavBar() { BackColor = Color.FromArgb(80, 160, 255); }
        public UIStyle Style { get; set; }
    }

    public class UIProcessBar : ProgressBar
    {
    }

    public class UIComboboxEx : ComboBox
    {
        public UIStyle Style { get; set; }
        public Color ItemSelectForeColor { get; set; }

        // The owner-drawn list draws each item's text, the selected one in ItemSelectForeColor.
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index >= 0)
            {
                Color color = (e.State & DrawItemState.Selected) != 0 ? ItemSelectForeColor : ForeColor;
                TextRenderer.DrawText(e.Graphics, Items[e.Index].ToString(), Font, e.Bounds, color, TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter);
            }
            base.OnDrawItem(e);
        }
    }

    public class UIDataGridView : DataGridView
    {
        public UIStyle Style { get; set; }
        public int SelectedIndex { get; set; }
        public bool ShowGridLine { get; set; }
        /// <summary>Refreshes the grid after a scroll.</summary>
        public void SetScrollInfo() { Invalidate(); }

        // Rows built by hand take the template's height: Mono draws no text that does not fit.
        protected override void OnRowsAdded(DataGridViewRowsAddedEventArgs e)
        {
            for (int i = e.RowIndex; i < e.RowIndex + e.RowCount; i++)
                Rows[i].Height = RowTemplate.Height;
            base.OnRowsAdded(e);
        }
    }
}
