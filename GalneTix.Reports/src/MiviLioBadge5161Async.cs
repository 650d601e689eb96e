/*
 * Address label report for Avery 5161 stock; it inherits the group-based address fetch from
 * AddressLabelAsyncBase and sets only metadata and the layout type.
 */
using static GalneTix.Entities.Constants;

namespace GalneTix.Reports
{
    public class MiviLioBadge5161Async : AddressLabelAsyncBase
    {
        public MiviLioBadge5161Async()
        {
            eReportType = ReportType.AddressLabel;
            sKey = "AV5161";
            sDescription = "Address Label (Avery 5161)";
            sTitle = sDescription;
            oDisplayReport = typeof(rptAddressAvery5161);
        }
    }
}
