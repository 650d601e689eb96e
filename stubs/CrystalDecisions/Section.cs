// Stand-in for the Crystal Reports runtime (CrystalDecisions), which cannot be had here.
// Only the members that GalneTix calls; no .rpt layout is read or written.
namespace CrystalDecisions.CrystalReports.Engine
{
    /// <summary>
    /// One section of a report layout.
    /// </summary>
    public class Section
    {
    }
}
