/*
 * Name badge report for Avery 5383 and 5883 stock; NameBadgeAsyncBase supplies the data fetch, and
 * only metadata and layout are set here.
 */
using static GalneTix.Entities.Constants;

namespace GalneTix.Reports
{
    public class MiviLioBadge5383_5883Async : NameBadgeAsyncBase
    {
        public MiviLioBadge5383_5883Async()
        {
            eReportType = ReportType.NameBadge;
            sKey = "AV5383_AV5883";
            sDescription = "Name Badge (Avery 5383, 5883)";
            sTitle = sDescription;
            oDisplayReport = typeof(rptLabelAvery5383_5883);
        }
    }
}
