/*
 * Describes the event group report and, when run on the worker thread, fetches the events of each
 * group in the range held in sFrom and sTo, which both start empty.
 */
using System;
using GalneTix.Entities;
using static GalneTix.Entities.Constants;

namespace GalneTix.Reports
{
    public class MiviLioEventGroupDetailAsync 
        : ReportAsyncBase, IGroupLimiter
    {
        /// <summary>
        /// Backing fields for sFrom and sTo; ActionToRun passes these straight to the engine, so
        /// they must be set before RunAction starts the thread.
        /// </summary>
        private String sFromText = String.Empty;
        private String sToText = String.Empty;
        #region Properties

        public String sFrom
        {
            get { return sFromText; }
            set { sFromText = value; }
        }

        public String sTo
        {
            get { return sToText; }
            set { sToText = value; }
        }

        #endregion

        public MiviLioEventGroupDetailAsync()
        {
            sTitle = "Event Group Report";
            sKey = "ATTENDEEGROUPDETAIL";
            sDescription = "Displays the events for each group.";
            eReportType = ReportType.MultiEvent;
            eReportOptions = ReportLimiter.GroupOnly;
            oDisplayReport = typeof(rptEventGroup);
        }

        protected override void ActionToRun()
        {
            // No validation happens here, so empty or reversed bounds go to the engine as they
            // are.
            oDataReturn = oReportEngine.EventGroupDetailGet(sFromText, sToText);
        }
    }
}
