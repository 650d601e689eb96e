/*
 * Describes the fee listing report and, when run on the worker thread, fetches the fee summary for
 * the groups in the range held in sFrom and sTo, which both start empty.
 */
using System;
using GalneTix.Entities;
using static GalneTix.Entities.Constants;

namespace GalneTix.Reports
{
    public class MiviLioFeeListAsync : ReportAsyncBase, IGroupLimiter
    {
        /// <summary>
        /// Backing fields for sFrom and sTo; ActionToRun reads these, so values set through the
        /// properties before RunAction are the ones used.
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

        public MiviLioFeeListAsync()
        {
            sTitle = "Fee Listing Report";
            sKey = "FEELISTINGDETAIL";
            sDescription = "Gives the financial summary information for all groups";
            eReportType = ReportType.ListingRange;
            eReportOptions = ReportLimiter.GroupOnly; 
            oDisplayReport = typeof(rptFeeListing);
        }
        
        protected override void ActionToRun()
        {
            // Both bounds go to GroupFeesGet unchanged, and the engine decides what an empty bound
            // means.
            oDataReturn = oReportEngine.GroupFeesGet(sFromText, sToText);
        }
    }
}
