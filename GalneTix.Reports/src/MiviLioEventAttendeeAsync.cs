/*
 * Describes the event attendee report and, when run on the worker thread, asks the engine for the
 * attendees of the one event held in oEvent.
 */
using GalneTix.Entities;
using static GalneTix.Entities.Constants;

namespace GalneTix.Reports
{
    public class MiviLioEventAttendeeAsync 
        : ReportAsyncBase
    {
        /// <summary>
        /// Set this before RunAction, since ActionToRun passes it to the engine on the worker
        /// thread.
        /// </summary>
        public Event oEvent;

        protected override void ActionToRun()
        {
            oDataReturn = oReportEngine.EventAttendeeGet(oEvent);
        }

        public MiviLioEventAttendeeAsync()
        {
            sTitle = "Event Attendee Report";
            sKey = "EVENTATTENDEEREPORT";
            sDescription = "Displays the attendees for a specific event";
            eReportType = ReportType.MultiEvent;
            eReportOptions = ReportLimiter.EventDropdown;
            oDisplayReport = typeof(rptEventAttendee);
        }
    }
}
