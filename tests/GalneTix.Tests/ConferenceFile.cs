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

            SqlRun(sPath, File.ReadAllText(Path.Combine(sDir, "GalneTix.Data", "GalneTix.sql")));
            return sPath;
        }

        /// <summary>
        /// Runs SQL on a file through sqlite3, each value bound to ?1, ?2, ...; gives what it prints.
        /// </summary>
        public static string SqlRun(string sFile, string sSql, params string[] arrValues)
        {
            ProcessStartInfo oStart = new ProcessStartInfo("sqlite3", "\"" + sFile + "\"");
            oStart.UseShellExecute = false;
            oStart.RedirectStandardInput = true;
            oStart.RedirectStandardOutput = true;
            using (Process oProcess = Process.Start(oStart))
            {
                for (int i = 0; i < arrValues.Length; i++)
                    oProcess.StandardInput.WriteLine(".parameter set ?" + (i + 1) + " \"" + arrValues[i] + "\"");
                oProcess.StandardInput.WriteLine(sSql);
                oProcess.StandardInput.Close();
                string sOut = oProcess.StandardOutput.ReadToEnd();
                oProcess.WaitForExit();
                if (oProcess.ExitCode != 0)
                    throw new InvalidOperationException("sqlite3 failed on " + sFile);
                return sOut.Trim();
            }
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
