/*
 * Callback signatures for address labels: one passes a chosen report definition, the other also
 * passes the selected group IDs.
 */
using System.Collections.Generic;
using GalneTix.Entities;
using GalneTix.Reports;

namespace GalneTix.Client 
{
    public delegate void AddressLabelDelegate(ReportDefinition oReportDef);
    public delegate void AddressLabelChoosenDelegate(ReportDefinition oReportDef, List<System.Guid> oGroups);
}
