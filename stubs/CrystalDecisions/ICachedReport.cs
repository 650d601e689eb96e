// Stand-in for the Crystal Reports runtime (CrystalDecisions), which cannot be had here.
// Only the members that GalneTix calls; no .rpt layout is read or written.
using System;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

namespace CrystalDecisions.ReportSource
{
    /// <summary>
    /// A cache entry that makes reports of one kind.
    /// </summary>
    public interface ICachedReport
    {
        bool IsCacheable { get; set; }
        bool ShareDBLogonInfo { get; set; }
        TimeSpan CacheTimeOut { get; set; }
        ReportDocument CreateReport();
        string GetCustomizedCacheKey(RequestContext request);
    }
}
