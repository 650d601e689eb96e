// Stand-in for the Crystal Reports runtime (CrystalDecisions), which cannot be had here.
// Only the members that GalneTix calls; no .rpt layout is read or written.
namespace CrystalDecisions.Shared
{
    /// <summary>
    /// The request a cached report is made for.
    /// </summary>
    public class RequestContext
    {
    }
}
