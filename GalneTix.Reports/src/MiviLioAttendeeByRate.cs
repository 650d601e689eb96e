/*
 * Describes the attendee-by-rate report and, when run, asks the engine for the attendees of the
 * single rate held in oAttendeeRate.
 */
using GalneTix.Entities;
using static GalneTix.Entities.Constants;

namespace GalneTix.Reports
{
    public class MiviLioAttendeeByRate
        : ReportAsyncBase
    {
        /// <summary>
        /// Set this before RunAction; ActionToRun reads it on the worker thread and passes it to
        /// the engine as it stands.
        /// </summary>
        public Category oAttendeeRate;

        public MiviLioAttendeeByRate()
        {
            sTitle = "Attendee Report by Rate";
            sKey = "ATTENDEEBYRATE";
            sDescription = "Displays the attendees for a particular rate";
            eReportType = ReportType.MultiGroup;
            eReportOptions = ReportLimiter.AttendeeCategoryDropdown;
            oDisplayReport = typeof(rptAttendeeByRate);
        }

        protected override void ActionToRun()
        {
            oDataReturn = oReportEngine.AttendeeByRateGet(oAttendeeRate);
        }
    }
}
