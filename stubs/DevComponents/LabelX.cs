// Stand-in for the DotNetBar LabelX control (DevComponents.DotNetBar), which cannot be had here.
// A plain WinForms Label.
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    /// <summary>
    /// A label; the form sets only what Label has.
    /// </summary>
    public class LabelX : Label
    {
    }
}
