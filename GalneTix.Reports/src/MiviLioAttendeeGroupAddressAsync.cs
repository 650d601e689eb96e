/*
 * Describes the group address report, which offers no limiter choices (RunReportOnly) and, when
 * run, asks the engine for the group address list without any arguments.
 */
using System;
using GalneTix.Entities;
using static GalneTix.Entities.Constants;

namespace GalneTix.Reports
{
    public class MiviLioAttendeeGroupAddressAsync
        : ReportAsyncBase
    {
        public String sGroupBy = String.Empty;

        /// <summary>
        /// RunReportOnly fits the parameterless engine call in ActionToRun, because no field on
        /// this object feeds the query.
        /// </summary>
        public MiviLioAttendeeGroupAddressAsync()
        {
            sTitle = "Attendee Group Address Report";
            sKey = "ADDRESS";
            sDescription = "Displays the address information of all groups for the conference";
            eReportType = ReportType.MultiGroup;
            eReportOptions = ReportLimiter.RunReportOnly;
            oDisplayReport = typeof(rptAttendeeAddress);
        }

        protected override void ActionToRun()
        {
            oDataReturn = oReportEngine.AttendeeGroupAddressListGet();
        }
    }
}
