/*
 * Name badge report for one set of Avery stock; the attendee fetch comes from NameBadgeAsyncBase,
 * and this class sets only metadata and the layout type.
 */
using static GalneTix.Entities.Constants;

namespace GalneTix.Reports
{
    public class MiviLioBadge5095_5395_5895Async : NameBadgeAsyncBase
    {
        public MiviLioBadge5095_5395_5895Async()
        {
            eReportType = ReportType.NameBadge;
            sKey = "AV5095_AV5395_AV5985";
            sDescription = "Name Badge (Avery 5095, 5395, 5895)";
            sTitle = sDescription;
            oDisplayReport = typeof(rptLabelAvery5095_5395_5895);
        }
    }
}
