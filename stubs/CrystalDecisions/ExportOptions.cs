// Stand-in for the Crystal Reports runtime (CrystalDecisions), which cannot be had here.
// Only the members that GalneTix calls; no .rpt layout is read or written.
namespace CrystalDecisions.Shared
{
    /// <summary>
    /// Export settings; the wrappers name this type only for their toolbox picture.
    /// </summary>
    public class ExportOptions
    {
    }
}
