using System;
using System.Diagnostics;
using System.IO;

namespace GalneTix.Tests
{
    /// <summary>
    /// Makes empty conference files from the SQL the Data part ships.
    /// </summary>
    internal static class ConferenceFile
    {
        /// <summary>
        /// Makes a new empty conference file in a temp folder with `sqlite3 FILE &lt; GalneTix.sql`
        /// and gives its path.
        /// </summary>
        public static string Create()
        {
            string sDir = Path.GetDirectoryName(typeof(ConferenceFile).Assembly.Location);
            while (!File.Exists(Path.Combine(sDir, "GalneTix.sln")))
            {
                sDir = Path.GetDirectoryName(sDir.TrimEnd(Path.DirectorySeparatorChar));
            }
            string sPath = Path.Combine(Path.GetTempPath(), "GalneTix" + Guid.NewGuid().ToString("N"), "Conference.db");
            Directory.CreateDirectory(Path.GetDirectoryName(sPath));

            ProcessStartInfo oStart = new ProcessStartInfo("sqlite3", "\"" + sPath + "\"");
            oStart.UseShellExecute = false;
            oStart.RedirectStandardInput = true;
            using (Process oProcess = Process.Start(oStart))
            {
                oProcess.StandardInput.Write(File.ReadAllText(Path.Combine(sDir, "003_GalneTixData", "GalneTix.sql")));
                oProcess.StandardInput.Close();
                oProcess.WaitForExit();
                if (oProcess.ExitCode != 0)
                    throw new InvalidOperationException("sqlite3 failed making " + sPath);
            }
            return sPath;
        }

        /// <summary>
        /// The Jet connection string for a conference file.
        /// </summary>
        public static string ConnectionString(string sPath)
        {
            return string.Format("Data Source={0};Provider=Microsoft.Jet.OLEDB.4.0;", sPath);
        }
    }
}
