// Stand-in for the Crystal Reports runtime (CrystalDecisions), which cannot be had here.
// Only the members that GalneTix calls; no .rpt layout is read or written.
using System.Collections.Generic;

namespace CrystalDecisions.CrystalReports.Engine
{
    /// <summary>
    /// The layout of a report; its sections come from the .rpt layout, which is not read here.
    /// </summary>
    public class ReportDefinition
    {
        public List<Section> Sections { get; } = new List<Section>();
    }
}
