/*
 * Drives WinForms parts of the client: the badge options control, printing badges from the main
 * form, and two UIUtils helpers for the config file and for updates. Controls are found by name
 * anywhere beneath a parent and clicked with PerformClick once their form is shown. The main-form
 * test first fills a conference file with two groups through GalneTixProcessor, then pumps
 * messages until the report window that printing opens appears. The update test serves its
 * published files from a temp folder addressed by a file URI.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using GalneTix.Business;
using GalneTix.Client;
using GalneTix.Entities;
using Xunit;

namespace GalneTix.Tests
{
    public class ClientTests
    {
        /// <summary>
        /// Searches all nested controls and takes the first match; throws if none has that name.
        /// </summary>
        private static Control Find(Control oParent, string sName)
        {
            return oParent.Controls.Find(sName, true)[0];
        }

        /// <summary>
        /// Save with no layout chosen shows the error and raises nothing; once the first template
        /// is selected, Save passes that same definition to ClosingForm and hides the error. Close
        /// raises CancelOperation.
        /// </summary>
        [Fact]
        public void BadgeOptions_PrintNeedsALayout_CloseCancels()
        {
            ctlBadgeOptions oControl = new ctlBadgeOptions();
            ReportDefinition oDef = new ReportDefinition { sTitle = "Badge" };
            ReportDefinition oChosen = null;
            bool flgCancelled = false;

            oControl.NameBadgeList = new List<ReportDefinition> { oDef };
            oControl.ClosingForm += oReportDef => oChosen = oReportDef;
            oControl.CancelOperation += (sender, e) => flgCancelled = true;

            // The control sits in a shown form so the error label's Visible reads true when it is
            // displayed.
            using (Form oForm = new Form())
            {
                oForm.Controls.Add(oControl);
                oForm.Show();
                Button btnSave = (Button)Find(oControl, "btnSave");
                Label lblErrors = (Label)Find(oControl, "lblErrors");

                btnSave.PerformClick();
                Assert.Null(oChosen);
                Assert.True(lblErrors.Visible);
                Assert.Equal("Please select a valid template.", lblErrors.Text);

                ((ComboBox)Find(oControl, "comboBoxEx1")).SelectedIndex = 0;
                btnSave.PerformClick();
                Assert.Same(oDef, oChosen);
                Assert.False(lblErrors.Visible);

                ((Button)Find(oControl, "btnClose")).PerformClick();
                Assert.True(flgCancelled);
            }
        }

        /// <summary>
        /// Two groups with three persons in all and no rates. The licence file is a fresh empty
        /// one, so the title ends in Demo, and each first and last name must appear on the printed
        /// badges together with DEMO.
        /// </summary>
        [Fact]
        public void MainForm_StartsInDemo_PrintShowsBadgesMarkedDemo()
        {
            string sFile = ConferenceFile.Create();
            GalneTixProcessor oProcessor = new GalneTixProcessor();
            oProcessor.ConnectionStringSet(ConferenceFile.ConnectionString(sFile));
            oProcessor.ActiveStaffMember = new User { gUserID = Guid.NewGuid() };
            oProcessor.ConferencePut(new Conference { sName = "Spring Meeting" });
            foreach (string[] aGroup in new[] { new[] { "Acme", "Ann Lee", "Bob Ray" }, new[] { "Zed Co", "Cy Moss" } })
            {
                Group oGroup = new Group { sName = aGroup[0] };
                for (int i = 1; i < aGroup.Length; i++)
                {
                    Person oPerson = new Person { flgIsChanged = true };
                    oPerson.oName.sFirstName = aGroup[i].Split(' ')[0];
                    oPerson.oName.sLastName = aGroup[i].Split(' ')[1];
                    oGroup.oPersonList.Add(oPerson);
                }
                oProcessor.AttendeeGroupPut(oGroup);
            }

            // The licence file holds no licence, so the program runs as a demo.
            using (frmMain oForm = new frmMain(sFile, ConferenceFile.Create(), "file:///nowhere/"))
            {
                Assert.Equal("GalneTix - Spring Meeting - Demo", oForm.Text);
                oForm.Show();
                ((ComboBox)Find(oForm, "comboBoxEx1")).SelectedIndex = 2;
                ((Button)Find(oForm, "btnSave")).PerformClick();

                // Messages are pumped for up to 30 seconds until printing has opened an owned
                // form; if none appears, the indexing below throws.
                DateTime dEnd = DateTime.Now.AddSeconds(30);
                while (oForm.OwnedForms.Length == 0 && DateTime.Now < dEnd)
                {
                    Application.DoEvents();
                    Thread.Sleep(20);
                }

                // The text is read from the first child of the first child of that form and must
                // start with the report's name.
                string sText = oForm.OwnedForms[0].Controls[0].Controls[0].Text;
                Assert.StartsWith("rptLabelAvery5384", sText);
                foreach (string sName in new[] { "Ann", "Lee", "Bob", "Ray", "Cy", "Moss", "DEMO" })
                    Assert.Contains(sName, sText);
            }
        }

        /// <summary>
        /// Only the DataFile value changes; the other appSettings entry must be left as it was.
        /// </summary>
        [Fact]
        public void ConfigFile_StoresDataFile()
        {
            string sExe = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".exe");
            File.WriteAllText(sExe + ".config", "<configuration><appSettings><add key=\"DataFile\" value=\"Old.mdb\" /><add key=\"LicenseFile\" value=\"License.mdb\" /></appSettings></configuration>");

            UIUtils.ModifyConfigFile(sExe, "DataFile", "/data/New.mdb");

            XmlDocument oxDoc = new XmlDocument();
            oxDoc.Load(sExe + ".config");
            Assert.Equal("/data/New.mdb", oxDoc.SelectSingleNode("//add[@key='DataFile']/@value").Value);
            Assert.Equal("License.mdb", oxDoc.SelectSingleNode("//add[@key='LicenseFile']/@value").Value);
        }

        [Fact]
        public void UpdateCheck_ComparesTheBuildWithThePublishedOne()
        {
            // Updates are published under the program's name and major_minor version.
            string sRoot = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            // The published folder for version 1.2 sits under the entry assembly's name, so the
            // update check looks there.
            string sFolder = Path.Combine(sRoot, Assembly.GetEntryAssembly().GetName().Name, "v1_2");
            // The temp root as a file URI, with a trailing slash, serves as the update path.
            string sUpdatePath = new Uri(sRoot).AbsoluteUri + "/";
            string sUpdateVersion = string.Empty;
            string sErrorText = string.Empty;
            UIUtils oUtils = new UIUtils();

            Directory.CreateDirectory(sFolder);
            File.WriteAllText(Path.Combine(sFolder, "update.txt"), "LatestVersion:1.2.5.0");

            Assert.True(oUtils.IsUpdateAvailable("1.2.3.0", sUpdatePath, ref sUpdateVersion, ref sErrorText));
            Assert.Equal("1.2.5.0", sUpdateVersion);
            Assert.False(oUtils.IsUpdateAvailable("1.2.5.0", sUpdatePath, ref sUpdateVersion, ref sErrorText));
            Assert.Equal(string.Empty, sErrorText);
            Assert.False(oUtils.IsUpdateAvailable("1.3.0.0", sUpdatePath, ref sUpdateVersion, ref sErrorText));
            Assert.NotEqual(string.Empty, sErrorText);

            // The setup is saved in the program folder, where it is looked for and started.
            string sProgram = Directory.CreateDirectory(Path.Combine(sRoot, "Program")).FullName;
            File.WriteAllText(Path.Combine(sFolder, "GalneTixSetup.exe"), "setup");
            // The setup is fetched from the v1_2 folder of the running version and must land in
            // the program folder.
            oUtils.DownloadUpdate("1.2.3.0", "GalneTixSetup.exe", sProgram, sUpdatePath);
            Assert.True(File.Exists(Path.Combine(sProgram, "GalneTixSetup.exe")));
        }
    }
}
