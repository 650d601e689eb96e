/*
 * Describes the attendee rate detail report and, when run on the worker thread, fetches rate
 * details for the range held in sFrom and sTo, which both start empty.
 */
using System;
using GalneTix.Entities;
using static GalneTix.Entities.Constants;

namespace GalneTix.Reports
{
    public class MiviLioAttendeeDetail 
        : ReportAsyncBase, IGroupLimiter
    {
        /// <summary>
        /// Backing fields for sFrom and sTo; ActionToRun reads these directly, so the values last
        /// set through the properties are the ones used.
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

        public MiviLioAttendeeDetail()
        {
            sTitle = "Attendee Rate Detail Report";
            sKey = "ATTENDEEDETAILED";
            sDescription = "Displays the rate details for all attendees for a conference.";
            eReportType = ReportType.MultiGroup;
            eReportOptions = ReportLimiter.AttendeeOnly;
            oDisplayReport = typeof(rptAttendeeRateDetail);
        }
        
        protected override void ActionToRun()
        {
            // The bounds are passed without trimming or checks, so an empty or reversed range
            // reaches the engine as it is.
            oDataReturn = oReportEngine.AttendeeRateDetailGet(sFromText, sToText);
        }
    }
}
