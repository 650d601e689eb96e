/*
 * Callback signatures for name badges: one passes a report definition, the other also passes a
 * with-title flag and the chosen attendee IDs.
 */
using System.Collections.Generic;
using GalneTix.Entities;
using GalneTix.Reports;

namespace GalneTix.Client
{
    public delegate void NameBadgeDelegate(ReportDefinition oReportDef);
    public delegate void BadgeChoosenDelegate(ReportDefinition oReportDef, bool flgWithTitle,  List<System.Guid> oAttendees);
}
