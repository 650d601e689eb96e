/*
 * Fetches badge label data for the attendee IDs in oAttendee. Demo mode reaches the engine through
 * the flag that RunQuery sets, not as an argument.
 */
using System;
using System.Data.Common;
using System.Collections.Generic;
using GalneTix.Entities;

namespace GalneTix.Reports
{
    public abstract class NameBadgeAsyncBase : ReportAsyncBase
    {
        public List<Guid> oAttendee;
        public Boolean flgIncludeTitles;

        protected override void ActionToRun()
        {
            oDataReturn = oReportEngine.AttendeeLabelsGet(flgIncludeTitles, oAttendee);
        }
    }
}
