// Stand-in for the DotNetBar ComboBoxEx control (DevComponents.DotNetBar.Controls), which cannot be had here.
// A plain WinForms ComboBox, owner-drawn: each item's text, and the watermark while nothing is chosen.
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar.Controls
{
    /// <summary>
    /// A drop-down list that shows WatermarkText while no item is chosen.
    /// </summary>
    public class ComboBoxEx : ComboBox
    {
        private string msWatermarkText = string.Empty;

        public ComboBoxEx()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
            DrawMode = DrawMode.OwnerDrawFixed;
        }

        /// <summary>
        /// Text shown in grey while SelectedIndex is -1.
        /// </summary>
        public string WatermarkText
        {
            get { return msWatermarkText; }
            set { msWatermarkText = value; Invalidate(); }
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            if (e.Index >= 0)
            {
                e.DrawBackground();
                TextRenderer.DrawText(e.Graphics, GetItemText(Items[e.Index]), Font, e.Bounds, e.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
            }
            else
            {
                e.Graphics.FillRectangle(SystemBrushes.Window, e.Bounds);
                TextRenderer.DrawText(e.Graphics, msWatermarkText, Font, e.Bounds, SystemColors.GrayText, TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
            }
            e.DrawFocusRectangle();
        }
    }
}
