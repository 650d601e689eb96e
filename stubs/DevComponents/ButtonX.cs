// Stand-in for the DotNetBar ButtonX control (DevComponents.DotNetBar), which cannot be had here.
// A plain WinForms Button.
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    /// <summary>
    /// A push button; the form sets only what Button has.
    /// </summary>
    public class ButtonX : Button
    {
    }
}
