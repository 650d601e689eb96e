/*
 * Name badge report for Avery 5384 stock, which inherits its attendee label fetch from
 * NameBadgeAsyncBase and only sets metadata and layout.
 */
using static GalneTix.Entities.Constants;

namespace GalneTix.Reports
{
    public class MiviLioBadge5384Async : NameBadgeAsyncBase
    {
        public MiviLioBadge5384Async()
        {
            eReportType = ReportType.NameBadge;
            sKey = "AV5384";
            sDescription = "Name Badge (Avery 5384)";
            sTitle = sDescription;
            oDisplayReport = typeof(rptLabelAvery5384);
        }
    }
}
