/*
 * Runs the main window. The constructor reads the licence state into mflgDemoMode, gives the badge
 * control its layout list and opens the conference file; the File menu can later open another
 * file, compact the open one or fetch an update. Only a successful ConferenceOpen sets msDataFile,
 * msConnectionString and the attendee list, so a failed one leaves the conference already open in
 * place. A badge run makes a new report engine over every attendee, and its result comes back from
 * the worker thread to the UI thread to be shown in its own viewer window.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using CrystalDecisions.Windows.Forms;
using GalneTix.Business;
using GalneTix.Entities;
using GalneTix.Reports;

namespace GalneTix.Client
{
    /// <summary>
    /// The main window: opens the conference file, works out the licence state and prints name
    /// badges through ctlBadgeOptions.
    /// </summary>
    public partial class frmMain : Form
    {
        #region Fields
        /// <summary>
        /// Jet OLE DB provider prefix; ConferenceOpen hands it to DatabaseConnectionEval along with
        /// the file to test.
        /// </summary>
        private const string msConnectionPreface = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=";
        private const string msUpdateFile = "GalneTixSetup.exe";

        private GalneTixProcessor moProcessor = new GalneTixProcessor();
        private string msDataFile = string.Empty;
        private string msConnectionString = string.Empty;
        private string msUpdatePath = string.Empty;
        /// <summary>
        /// IDs of every person in every attendee group of the open conference; ConferenceOpen
        /// replaces it with a new list, which is also the one given to ctlBadgeOptions1 and to each
        /// badge report.
        /// </summary>
        private List<Guid> moAttendees = new List<Guid>();
        /// <summary>
        /// Starts as demo; only the result of DemoModeGet can clear it.
        /// </summary>
        private bool mflgDemoMode = true;
        #endregion

        #region Constructor
        public frmMain(string sDataFile, string sLicenseFile, string sUpdatePath)
        {
            InitializeComponent();

            msUpdatePath = sUpdatePath;
            moProcessor.LicenseConnectionStringSet(string.Format(UIUtils.AccessOleDbConnectionStringFormat, sLicenseFile));
            // Must be settled before ConferenceOpen, which writes the demo suffix into the title;
            // the licence connection string is set just above, before the licence is read.
            mflgDemoMode = DemoModeGet();
            ctlBadgeOptions1.NameBadgeList = NameBadgeListGet();
            // On success ConferenceOpen sets the whole title itself; on failure the designer title
            // "GalneTix" only gets the demo suffix, e.g. "GalneTix - Demo".
            if (!ConferenceOpen(sDataFile))
                this.Text += mflgDemoMode ? " - Demo" : string.Empty;
        }
        #endregion

        #region Conference
        /// <summary>
        /// Demo unless the licence file holds a licence and this workstation is registered to it.
        /// Any failure reading the licence means demo.
        /// </summary>
        private bool DemoModeGet()
        {
            bool flgDemo = true;

            try
            {
                // A null licence keeps demo; with a licence, demo is the inverse of the
                // workstation being registered, checked with the key UIUtils.WorkstationKey makes
                // from the start-up folder, together with the machine name.
                if (moProcessor.LicenseRead() != null)
                    flgDemo = !moProcessor.WorkstationRegistered(UIUtils.WorkstationKey(Application.StartupPath), Environment.MachineName);
            }
            catch
            {
                flgDemo = true;
            }

            return flgDemo;
        }

        /// <summary>
        /// Uses the file when it is a conference file; otherwise shows why not and keeps the one open.
        /// </summary>
        private bool ConferenceOpen(string sDataFile)
        {
            string sErrorText = string.Empty;

            // Returning here skips every assignment below, so the fields, attendee list and title
            // keep their previous values.
            if (!moProcessor.DatabaseConnectionEval(sDataFile, msConnectionPreface, ref sErrorText))
            {
                MessageBox.Show(sErrorText, "GalneTix", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            msDataFile = sDataFile;
            msConnectionString = string.Format(UIUtils.AccessOleDbConnectionStringFormat, sDataFile);
            moProcessor.ConnectionStringSet(msConnectionString);

            moAttendees = new List<Guid>();
            foreach (Group oGroup in moProcessor.AttendeeGroupListGet(false))
            {
                foreach (Person oPerson in moProcessor.PersonListGet(oGroup.gGroupID))
                {
                    moAttendees.Add(oPerson.gPersonID);
                }
            }
            ctlBadgeOptions1.goList = moAttendees;

            // E.g. a conference named "Expo" in demo mode gives "GalneTix - Expo - Demo".
            this.Text = "GalneTix - " + moProcessor.ConferenceInfoGet(false).sName + (mflgDemoMode ? " - Demo" : string.Empty);
            return true;
        }
        #endregion

        #region Name badges
        /// <summary>
        /// One definition for each name badge layout, named by its report type.
        /// </summary>
        private List<ReportDefinition> NameBadgeListGet()
        {
            List<ReportDefinition> oList = new List<ReportDefinition>();

            // Each type here must derive from NameBadgeAsyncBase, or the cast in
            // ctlBadgeOptions1_ClosingForm throws InvalidCastException when that layout is chosen.
            foreach (Type oType in new Type[] { typeof(MiviLioBadge5095_5395_5895Async), typeof(MiviLioBadge5383_5883Async), typeof(MiviLioBadge5384Async) })
            {
                // This instance is made only to read the layout's type, key, title and
                // description; the type itself is stored so each print run gets a new engine.
                ReportAsyncBase oReport = (ReportAsyncBase)Activator.CreateInstance(oType);
                ReportDefinition oDef = new ReportDefinition();
                oDef.oAsycnEngineType = oType;
                oDef.eType = oReport.eReportType;
                oDef.sKey = oReport.sKey;
                oDef.sTitle = oReport.sTitle;
                oDef.sDescription = oReport.sDescription;
                oList.Add(oDef);
            }

            return oList;
        }

        private void ctlBadgeOptions1_ClosingForm(ReportDefinition oReportDef)
        {
            if (msConnectionString.Length == 0)
            {
                MessageBox.Show(this, "Open a conference file first.", "GalneTix");
                return;
            }

            NameBadgeAsyncBase oReport = (NameBadgeAsyncBase)Activator.CreateInstance(oReportDef.oAsycnEngineType);

            oReport.sConnectionString = msConnectionString;
            // The report gets every attendee ID of the open conference, the same list object the
            // badge control holds.
            oReport.oAttendee = moAttendees;
            oReport.bIsDemoMode = mflgDemoMode;
            oReport.Done += Report_Done;
            oReport.RunAction();
        }

        /// <summary>
        /// Raised on the report's worker thread: hands over to the UI thread.
        /// </summary>
        private void Report_Done(DataSet oDS, ReportAsyncBase oSender)
        {
            // BeginInvoke returns without waiting, so the worker thread is not held while the
            // viewer window is built.
            BeginInvoke(new ReportAsyncBase.ReportDoneEventHandler(ReportShow), oDS, oSender);
        }

        private void ReportShow(DataSet oDS, ReportAsyncBase oSender)
        {
            if (oDS == null)
            {
                MessageBox.Show(this, "The report could not be run.", "GalneTix");
                return;
            }

            // oDisplayReport is a type; a new layout object of that type is made for each result.
            CrystalDecisions.CrystalReports.Engine.ReportDocument oDisplay = (CrystalDecisions.CrystalReports.Engine.ReportDocument)Activator.CreateInstance(oSender.oDisplayReport);
            CrystalReportViewer oViewer = new CrystalReportViewer();
            Form frmReport = new Form();

            oDisplay.SetDataSource(oDS);
            oViewer.Dock = DockStyle.Fill;
            oViewer.ReportSource = oDisplay;
            frmReport.Text = oSender.sTitle;
            frmReport.Size = new Size(600, 400);
            frmReport.Controls.Add(oViewer);
            // Not modal and owned by the main window, so several badge runs can each have a viewer
            // open.
            frmReport.Show(this);
        }

        private void ctlBadgeOptions1_CancelOperation(object sender, EventArgs e)
        {
            // Closing the main window ends Application.Run in Main and so the program.
            Close();
        }
        #endregion

        #region Menu
        private void mnuOpen_Click(object sender, EventArgs e)
        {
            OpenFileDialog oDialog = new OpenFileDialog();

            oDialog.Filter = "Conference files (*.mdb)|*.mdb|All files (*.*)|*.*";
            // The path is saved to the config only when the file was accepted; as the dialog gives
            // a rooted path, Path.Combine in Main returns it unchanged at the next start.
            if (oDialog.ShowDialog(this) == DialogResult.OK && ConferenceOpen(oDialog.FileName))
                UIUtils.ModifyConfigFile(Application.ExecutablePath, "DataFile", oDialog.FileName);
        }

        private void mnuCompact_Click(object sender, EventArgs e)
        {
            if (UIUtils.CompactJetDatabase(msDataFile))
                MessageBox.Show(this, "The conference file was compacted.", "GalneTix");
            else
                MessageBox.Show(this, "The conference file could not be compacted.", "GalneTix");
        }

        private void mnuUpdate_Click(object sender, EventArgs e)
        {
            UIUtils oUtils = new UIUtils();
            string sUpdateVersion = string.Empty;
            string sErrorText = string.Empty;

            // Three outcomes: an update offer, an error text, or up to date. DownloadUpdate runs
            // only after a Yes, as && stops at a No. Only the first line of an error text is
            // shown, e.g. "timeout\nat x" shows "timeout".
            if (oUtils.IsUpdateAvailable(Application.ProductVersion, msUpdatePath, ref sUpdateVersion, ref sErrorText))
            {
                if (MessageBox.Show(this, "Version " + sUpdateVersion + " is available. Download and install it now?", "GalneTix", MessageBoxButtons.YesNo) == DialogResult.Yes
                    && !oUtils.DownloadUpdate(Application.ProductVersion, msUpdateFile, Application.StartupPath, msUpdatePath))
                    MessageBox.Show(this, "The update could not be downloaded.", "GalneTix");
            }
            else if (sErrorText.Length > 0)
                MessageBox.Show(this, "Could not check for an update:\n" + sErrorText.Split('\n')[0], "GalneTix");
            else
                MessageBox.Show(this, "GalneTix is up to date.", "GalneTix");
        }
        #endregion
    }
}
