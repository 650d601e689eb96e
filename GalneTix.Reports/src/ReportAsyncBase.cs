using System;
using System.Data;
using System.Data.Common;
using System.Threading;
using GalneTix.Entities;
using static GalneTix.Entities.Constants;


namespace GalneTix.Reports
{
    /// <summary>
    /// Subclass constructors set the key, title and layout type. Their ActionToRun fills
    /// oDataReturn on a worker thread.
    /// </summary>
    public abstract class ReportAsyncBase
    {
        // The delegate declaration
        public delegate void ReportDoneEventHandler(DataSet oDS, ReportAsyncBase oSender);
        
        // An event declaration
        public event ReportDoneEventHandler Done;

        public String sConnectionString = String.Empty;
        public Guid gCompanyID = Guid.Empty;

        public ReportType eReportType;
        public ReportLimiter eReportOptions;

        public String sKey = String.Empty;
        public String sTitle = String.Empty;
        public String sDescription = String.Empty;
        public Type oDisplayReport;
        public Boolean bIsDemoMode;

        protected ReportsEngine oReportEngine;
        protected Thread tThread;
        protected DataSet oDataReturn;

        protected Boolean flgCompanyLimiterSupported = false;

        protected abstract void ActionToRun();

        /// <summary>
        /// Runs on the worker thread. The engine is connected and given the demo flag before
        /// ActionToRun uses it. It is released before Finish, so handlers get only the DataSet,
        /// which is null when the report could not be run.
        /// </summary>
        protected void RunQuery()
        {
            oReportEngine = new ReportsEngine();
            try
            {
                oReportEngine.Connect(sConnectionString);
                oReportEngine.bIsDemoMode = bIsDemoMode;
                ActionToRun();
            }
            catch
            {
                oDataReturn = null;
            }
            finally
            {
                oReportEngine.Disconnect();
            }
            oReportEngine = null;
            Finish(oDataReturn);
        }

        // Kick off the child thread.
        public void RunAction()
        {
            // Each call starts a new thread. Done is raised on that thread, not the caller's, so
            // UI handlers must switch back to the UI thread themselves.
            tThread = new Thread(RunQuery);
            tThread.Start();
        }

        // Our working method will call this when it's finished, which will result in us telling everyone about it via our event.
        protected void Finish(DataSet oDS)
        {
            Done(oDS, this);
        }
    }
}
