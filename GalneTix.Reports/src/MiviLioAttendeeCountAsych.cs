/*
 * Describes the attendee count report and, when run on the worker thread, fetches per-group counts
 * for the range held in sFrom and sTo, which both start empty.
 */
using System;
using GalneTix.Entities;
using static GalneTix.Entities.Constants;

namespace GalneTix.Reports
{
    public class MiviLioAttendeeCountAsych
        : ReportAsyncBase, IGroupLimiter
    {
        /// <summary>
        /// Backing fields for sFrom and sTo; ActionToRun reads these directly, so whatever the
        /// properties were last set to is what reaches the engine.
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

        public MiviLioAttendeeCountAsych()
        {
            sTitle = "Attendee Count Report";
            sKey = "ATTENDEECOUNT";
            sDescription = "Lists the number of attendees per group.";
            eReportType = ReportType.MultiGroup;
            eReportOptions = ReportLimiter.GroupOnly;
            oDisplayReport = typeof(rptAttendeeCount);
        }

        protected override void ActionToRun()
        {
            // Both bounds go to the engine unchanged, empty strings included, and the engine
            // decides what an empty bound means.
            oDataReturn = oReportEngine.AttendeeCountListGet(sFromText, sToText);
        }
    }
}
