using System.Drawing;

namespace GalneTix.Client.Properties
{
    /// <summary>
    /// The pictures the forms show, read from the assembly's embedded resources.
    /// </summary>
    internal class Resources
    {
        /// <summary>
        /// The picture on ctlBadgeOptions: a blank 16x16 placeholder until the art is made.
        /// </summary>
        internal static Bitmap LayoutTable
        {
            get { return new Bitmap(typeof(Resources).Assembly.GetManifestResourceStream("GalneTix.Client.Properties.LayoutTable.png")); }
        }
    }
}
