using System;
using System.Configuration;
using System.IO;
using System.Windows.Forms;

namespace GalneTix.Client
{
    static class Program
    {
        /// <summary>
        /// Starts GalneTix on the conference and licence files that App.config names, relative to
        /// the product directory.
        /// </summary>
        [STAThread]
        static void Main()
        {
            string sDirectory = UIUtils.GetProductDirectory();

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new frmMain(Path.Combine(sDirectory, ConfigurationManager.AppSettings["DataFile"]),
                                        Path.Combine(sDirectory, ConfigurationManager.AppSettings["LicenseFile"]),
                                        ConfigurationManager.AppSettings["UpdatePath"]));
        }
    }
}
