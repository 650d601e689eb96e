/*
 * Describes the attendee rate group report and, when run on the worker thread, fetches each
 * group's rates for the range held in sFrom and sTo, which both start empty.
 */
using System;
using GalneTix.Entities;
using static GalneTix.Entities.Constants;

namespace GalneTix.Reports
{
    public class MiviLioAttendeeRateGroup 
        : ReportAsyncBase, IGroupLimiter
    {
        /// <summary>
        /// Backing fields for sFrom and sTo; ActionToRun reads these rather than the properties,
        /// which return the same values.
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

        public MiviLioAttendeeRateGroup()
        {
            sTitle = "Attendee Rate Group Report";
            sKey = "ATTENDEEGROUP";
            sDescription = "Displays the rates that each group is registered under";
            eReportType = ReportType.MultiGroup;
            eReportOptions = ReportLimiter.GroupOnly;
            oDisplayReport = typeof(rptAttendeeRateGroup);
        }

        protected override void ActionToRun()
        {
            // Both bounds are passed as set, empty strings included, and the engine decides how an
            // empty bound limits the groups.
            oDataReturn = oReportEngine.AttendeeRateGroupGet(sFromText, sToText);
        }
    }
}
