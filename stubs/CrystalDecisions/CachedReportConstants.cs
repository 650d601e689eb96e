// Stand-in for the Crystal Reports runtime (CrystalDecisions), which cannot be had here.
// Only the members that GalneTix calls; no .rpt layout is read or written.
using System;

namespace CrystalDecisions.ReportSource
{
    /// <summary>
    /// Cache settings shared by the cached report wrappers.
    /// </summary>
    public class CachedReportConstants
    {
        public static readonly TimeSpan DEFAULT_TIMEOUT = TimeSpan.FromHours(6);
    }
}
