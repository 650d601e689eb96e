/*
 * Client helpers for self-updating, config editing, folder lookup, bitmap copying, Jet database
 * compaction and a workstation key. The update methods read an update.txt manifest from a remote
 * folder built from RemotePath, the entry assembly name and a "v{major}_{minor}" segment. They use
 * GetVersion to compare four-part versions. Files replaced by UpdateFiles are renamed with a
 * .ToDelete extension and removed at the start of its next call. Several path helpers climb extra
 * parent folders when a debugger is attached.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using System.Diagnostics;
using JRO;
using System.Net;
using System.Drawing;
using System.Drawing.Imaging;

namespace GalneTix.Client 
{
    class UIUtils
    {
        #region DatabaseConnection constants

        /// <summary>
        /// {0} takes the .mdb file path; CompactJetDatabase formats it once for the source and once
        /// for the temporary destination.
        /// </summary>
        public const string AccessOleDbConnectionStringFormat = @"Data Source={0};Provider=Microsoft.Jet.OLEDB.4.0;";

        #endregion

        #region Update

        /// <summary>
        /// Left-pads the decimal text with zeros to iLength characters, e.g. 7 with length 3 gives
        /// "007"; a number already that long or longer comes back unchanged, so 1234 with length 3
        /// stays "1234".
        /// </summary>
        public static string PadToLength(int iNumber, int iLength)
        {
            string sResult = string.Empty;

            int iPadCount = 0;

            if (iNumber.ToString().Length < iLength)
            {
                iPadCount = iLength - iNumber.ToString().Length;
                for (int i = 0; i < iPadCount; i++)
                {
                    sResult += "0";
                }
                sResult += iNumber.ToString();
            } 
            else 
            {
                sResult = iNumber.ToString();
            }

            return sResult;
        }

        public bool IsUpdateAvailable(string sProductVersion, string RemotePath, ref string sUpdateVersion, ref string sErrorText)
        {
            string sFilename = Assembly.GetEntryAssembly().GetName().Name;
            string sRemotePath = RemotePath + sFilename + @"/";
            string sUpdateText = "update.txt";

            string[] aVersions, aServerVersion;

            WebClient oClient = new WebClient();
            string sVersion;
            bool flgUpdateAvailable = false;

            sErrorText = string.Empty;

            try
            {
                aVersions = sProductVersion.Split('.');
                // For version "2.1.7" this appends "v2_1/", so the first two parts pick the folder
                // and only the third is compared below.
                sRemotePath = sRemotePath + "v" + aVersions[0] + "_" + aVersions[1] + @"/";
                sVersion = oClient.DownloadString(sRemotePath + sUpdateText);
                // The server text is "LatestVersion:" followed by a dotted version; only the
                // prefix is removed, so any surrounding whitespace stays inside the parts.
                aServerVersion = sVersion.Replace("LatestVersion:", "").Split('.');

                // Local 2.1.7 against server 2.1.9 compares 7 < 9, so an update is reported and
                // sUpdateVersion becomes "2.1.9"; a version with fewer than three parts throws and
                // ends up in the catch.
                if (int.Parse(aVersions[2]) < int.Parse(aServerVersion[2]))
                {
                    flgUpdateAvailable = true;
                    sUpdateVersion = sVersion.Replace("LatestVersion:", "");
                }
                else
                {
                    flgUpdateAvailable = false;
                }
            }
            catch (Exception ex)
            {
                // Network, parse and index errors all end here; the caller learns of them only
                // through sErrorText, and sUpdateVersion keeps whatever it held before.
                sErrorText = ex.ToString();
                flgUpdateAvailable = false;
            }

            return flgUpdateAvailable;
        }

        /// <summary>
        /// Fetches sFileName from the same versioned remote folder as IsUpdateAvailable into
        /// sExecutablePath and starts it; true means the file existed after the download and was
        /// launched.
        /// </summary>
        public bool DownloadUpdate(string sProductVersion, string sFileName, string sExecutablePath, string RemotePath)
        {
            string sFilename = Assembly.GetEntryAssembly().GetName().Name;
            string sRemotePath = RemotePath + sFilename + @"/";
            WebClient oClient = new WebClient();
            string[] aVersions;
            string sResult = "";
            bool flgResult;
            FileInfo oSuccess = null;

            // This split and indexing sit outside the try, so a version with fewer than two parts
            // throws to the caller instead of returning false.
            aVersions = sProductVersion.Split('.');
            sRemotePath = sRemotePath + "v" + aVersions[0] + "_" + aVersions[1] + @"/";

            try
            {
                oClient.DownloadFile(sRemotePath + sFileName, sExecutablePath + "\\" + sFileName);

                // run install file;

                sResult = sExecutablePath + "\\" + sFileName;
                oSuccess = new FileInfo(sResult);

                if (oSuccess.Exists)
                {
                    // Process.Start opens the file as a separate process, and this method returns
                    // without waiting for it.
                    Process.Start(sResult);
                    flgResult = true;
                }
                else
                {
                    flgResult = false;
                }
            }
            catch
            {
                flgResult = false;
            }

            return flgResult;
        }


        /// <summary>
        /// Applies the manifest line by line, downloading or retiring files in the startup folder
        /// when the manifest's first entry names this executable with a newer version.
        /// </summary>
        private bool UpdateFiles(string sStartupPath, string sExecutablePath, string sProductVersion, string RemotePath)
        {
            bool flgResult = false;

            string sFilename = Assembly.GetEntryAssembly().GetName().Name;
            string sExtension = ".ToDelete";
            string sRemotePath = RemotePath + sFilename + @"/";
            string sUpdateText = "update.txt";
            WebClient oClient = new WebClient();

            try
            {
                // let's delete things first

                string[] oDeletes = Directory.GetFiles(sStartupPath, "*" + sExtension);

                // Files renamed aside by an earlier run end in .ToDelete; a file that is still
                // locked throws here and aborts the whole update.
                foreach (string sFile in oDeletes)
                {
                    File.Delete(sFile);
                }

                // get server version

                string sVersion;
                string[] sUpdates;

                sVersion = oClient.DownloadString(sRemotePath + sUpdateText);
                // Dropping \n and splitting on \r handles CRLF and bare CR manifests; a file with
                // only \n line endings becomes a single line.
                sVersion = sVersion.Replace("\n", "");
                sUpdates = sVersion.Split('\r');

                sVersion = "";

                foreach (string item in sUpdates)
                {
                    string sCurrent = item;
                    // Text from an apostrophe onward is a comment; blank lines are dropped and
                    // kept lines are rejoined with \r, so the later split yields only entries.
                    if (sCurrent.IndexOf("'") > -1) sCurrent = sCurrent.Substring(0, sCurrent.IndexOf("'"));

                    if (sCurrent.Trim() != string.Empty)
                    {
                        if (sVersion != string.Empty) sVersion = sVersion + '\r';
                        sVersion += sCurrent.Trim();
                    }
                }


                sUpdates = sVersion.Split('\r');

                string[] aKeys = sUpdates[0].Split(@";".ToCharArray());

                if (sStartupPath.ToLower() + "\\" + aKeys[0].ToLower() == sExecutablePath.ToLower())
                {
                    if (GetVersion(aKeys[1]) > GetVersion(sProductVersion))
                    {

                        // Every entry, the first included, is one of "name", "name;delete",
                        // "name;?" or "name;version".
                        foreach (string item in sUpdates)
                        {
                            string sCurrent = item;
                            string[] aFiles = sCurrent.Split(";".ToCharArray());

                            bool blnExists = false;
                            bool flgDoCopy = false;

                            string sTemp = sStartupPath + @"\" + Guid.NewGuid().ToString("N");
                            string sSource = sStartupPath + "\\" + aFiles[0].Trim();
                            // Entries whose full path resolves outside the startup folder, such as
                            // "..\x.dll", are skipped.
                            if (!IsInsideFolder(sStartupPath, sSource)) continue;
                            bool flgExists = File.Exists(sSource);

                            // A bare name is always downloaded, and any existing copy is moved
                            // aside.
                            if (aFiles.Length == 1)
                            {
                                flgDoCopy = true;
                                blnExists = flgExists;
                            }
                            else if (aFiles[1].Trim() == "delete")
                            {
                                // A delete entry only renames the existing file to .ToDelete; the
                                // next run removes it.
                                blnExists = flgExists;
                            }
                            else if (aFiles[1].Trim() == "?")
                            {
                                // A "?" entry downloads only when the file is missing and never
                                // replaces an existing one.
                                flgDoCopy = !flgExists;
                            }
                            else if (flgExists)
                            {
                                FileVersionInfo oFile = FileVersionInfo.GetVersionInfo(sSource);
                                flgDoCopy = GetVersion(aFiles[1].Trim()) > GetVersion(oFile.FileMajorPart + "." + oFile.FileMinorPart + "." + oFile.FileBuildPart + "." + oFile.FilePrivatePart);

                                blnExists = flgDoCopy;
                            }
                            else
                            {
                                flgDoCopy = true;
                            }

                            Debug.WriteLine(sTemp);

                            // The new copy lands under a GUID temp name first. The old file is
                            // then renamed to that name plus .ToDelete, and only then does the new
                            // copy take the original name, because File.Move throws when its
                            // target exists.
                            if (flgDoCopy) oClient.DownloadFile(sRemotePath + aFiles[0], sTemp);
                            if (blnExists) File.Move(sSource, sTemp + sExtension);
                            if (flgDoCopy) File.Move(sTemp, sSource);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure stops the remaining entries and yields true; a run that completes,
                // or skips because the first entry does not match, returns false.
                flgResult = true;
                Debug.WriteLine(ex.ToString());
            }

            return flgResult;
        }

        /// <summary>
        /// Compares fully resolved paths; the base gets exactly one trailing separator so that
        /// C:\App does not match C:\AppData\x, and case is ignored.
        /// </summary>
        private static bool IsInsideFolder(string sFolder, string sPath)
        {
            string sBase = Path.GetFullPath(sFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return Path.GetFullPath(sPath).StartsWith(sBase, StringComparison.OrdinalIgnoreCase);
        }

        private long GetVersion(string sVersion)
        {
            string[] aVersions = sVersion.Split(@".".ToCharArray());
            string sResult = string.Empty;
            long lResult;

            // The 00000 format has no effect on string arguments, so PadLeft does the padding;
            // fewer than four parts throws IndexOutOfRangeException, and a part longer than five
            // digits shifts the parts after it.
            sResult = string.Format("{0:00000}{1:00000}{2:00000}{3:00000}", aVersions[0].Trim().PadLeft(5, '0'), aVersions[1].Trim().PadLeft(5, '0'), aVersions[2].Trim().PadLeft(5, '0'), aVersions[3].Trim().PadLeft(5, '0'));

            // TryParse leaves 0 when the text is not numeric or overflows long, which happens once
            // the first part is 9224 or more.
            long.TryParse(sResult, out lResult);

            return lResult;
        }

        #endregion

        #region Config File Modifications
        /// <summary>
        /// Updates sKey in the running executable's .config file; under a debugger it also edits
        /// App.config two levels above the current directory.
        /// </summary>
        public static void ModifyConfigFile(string sRunningPath, string sKey, string sValue)
        {
            ConfigFileModify(sRunningPath + ".config", sKey, sValue);

            if (Debugger.IsAttached)
            {
                string sFileName;
                DirectoryInfo oResult = Directory.GetParent(Directory.GetCurrentDirectory());
                DirectoryInfo oTwoUp = Directory.GetParent(oResult.FullName);

                sFileName = oTwoUp.FullName + @"\App.config";

                oResult = null;
                oTwoUp = null;

                ConfigFileModify(sFileName, sKey, sValue);
            }
        }

        /// <summary>
        /// Sets the value attribute of each appSettings element whose key equals sKey; a missing
        /// key is not added, and the file is saved anyway.
        /// </summary>
        private static void ConfigFileModify(string sConfigFile, string sKey, string sPath)
        {
            XmlDocument oxDoc = null;
            FileStream oStream = null;
            bool flgLoaded;

            try
            {
                // FileShare.ReadWrite lets the load proceed while another process has the file
                // open; a file that cannot be opened or parsed is left untouched with no error
                // reported.
                oStream = new FileStream(sConfigFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                oxDoc = new XmlDocument();
                // A null XmlResolver keeps the loader from fetching external DTDs or entities.
                oxDoc.XmlResolver = null;
                oxDoc.Load(oStream);
                flgLoaded = true;
            }
            catch
            {
                flgLoaded = false;
            }
            finally
            {
                // The stream is closed before Save so the same path can be rewritten.
                if (oStream != null) oStream.Close();
            }

            if (flgLoaded)
            {
                XmlNode oParent, oNode;

                oParent = oxDoc.SelectSingleNode("configuration");
                oNode = oParent.SelectSingleNode("appSettings");

                foreach (XmlNode child in oNode.ChildNodes)
                {
                    if (child.NodeType == XmlNodeType.Element)
                    {
                        if (child.Attributes["key"].Value == sKey)
                        {
                            child.Attributes["value"].Value = sPath;
                        }
                    }
                }

                Debug.WriteLine("Wrote file " + sConfigFile);
                oxDoc.Save(sConfigFile);
                oxDoc = null;
            }
        }
        #endregion

        #region Get Path
        /// <summary>
        /// Returns the containing folder without checking that the file exists; an invalid path
        /// yields an empty string instead of throwing.
        /// </summary>
        public static string GetDirectory(string sFileName)
        {
            string sDirectory = string.Empty;
            FileInfo oFile = null;

            try
            {
                oFile = new FileInfo(sFileName);
                sDirectory = oFile.DirectoryName;

                oFile = null;
            }
            catch { }

            return sDirectory;
        }
        #endregion

        /// <summary>
        /// Unlike GetDirectory, this returns empty for a file that does not exist, and an invalid
        /// path throws to the caller.
        /// </summary>
        public static string GetFileDirectory(string sFileName)
        {
            FileInfo oFile;
            string sResult = string.Empty;

            oFile = new FileInfo(sFileName);

            if (oFile.Exists)
            {
                sResult = oFile.DirectoryName;
            }

            return sResult;
        }

        /// <summary>
        /// Under a debugger it climbs three levels from the current directory, e.g. C:\A\B\C\D
        /// becomes C:\A.
        /// </summary>
        public static string GetProductDirectory()
        {
            string sResult = string.Empty;

            sResult = Directory.GetCurrentDirectory();
            
            if (Debugger.IsAttached)
            {
                DirectoryInfo oResult = Directory.GetParent(Directory.GetCurrentDirectory());
                DirectoryInfo oTwoUp = Directory.GetParent(oResult.FullName);
                DirectoryInfo oThreeUp = Directory.GetParent(oTwoUp.FullName);

                sResult = oThreeUp.FullName;

                oResult = null;
                oTwoUp = null;
                oThreeUp = null;
            }

            return sResult;
        }


        /// <summary>
        /// Builds a Bitmap independent of the source's file or stream by round-tripping it through
        /// BMP bytes in memory.
        /// </summary>
        public Bitmap CopyImage(ref Bitmap pictInPicture)
        {
            // Build a stream to contain the image
            MemoryStream oMemoryStream = new MemoryStream();
            MemoryStream msPicture = null;
            Bitmap pictSaveToPicture = null;


            // copy the image to the memory stream
            pictInPicture.Save(oMemoryStream, ImageFormat.Bmp);

            // Copy the data from the stream to the buffer
            byte[] abPictureData = oMemoryStream.ToArray();

            // Before you close the original image close the in memory stream.
            oMemoryStream.Close();

            // Build a new picture stream that reference the abPictureData buffer.
            msPicture = new MemoryStream(abPictureData);

            // Now build the return image like normal except you pass the 
            // new stream that references the buffer instead of the PictureOnFile file.
            pictSaveToPicture = (System.Drawing.Bitmap)System.Drawing.Image.FromStream(msPicture);

            // msPicture stays open because an image loaded with Image.FromStream needs its stream
            // for as long as the image is used.
            return pictSaveToPicture;
        }



        /// <summary>
        /// Compacts through the JRO COM engine into a GUID-named .mdb beside the original, then
        /// deletes the original and renames the copy into its place; any exception returns false.
        /// </summary>
        public static bool CompactJetDatabase(string fileName)
        {
            try
            {
                var oldDb = fileName;
                var tmpDb = Path.Combine(Path.GetDirectoryName(oldDb), Guid.NewGuid().ToString("N") + ".mdb");

                var jro = (JetEngine)Activator.CreateInstance(Type.GetTypeFromProgID("JRO.JetEngine"));

                jro.CompactDatabase(String.Format(AccessOleDbConnectionStringFormat, oldDb), string.Format(AccessOleDbConnectionStringFormat, tmpDb));
                // If the delete or move fails after compaction, the compacted copy stays under its
                // temporary name.
                File.Delete(oldDb);
                File.Move(tmpDb, oldDb);

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the creation time of GalneTix.Business.dll in the startup folder as ticks of 100
        /// nanoseconds, so the value changes whenever that file is recreated; a missing file gives
        /// a fixed placeholder time instead of an exception.
        /// </summary>
        public static long WorkstationKey(string sStartupPath)
        {
            DirectoryInfo oDir = new DirectoryInfo(sStartupPath);

            FileInfo oFile = new FileInfo(oDir.FullName + @"\GalneTix.Business.dll");

            DateTime dtTime = oFile.CreationTime;

            long lTime = dtTime.Ticks;

            return lTime;
        }
    }
}
