// Stand-in for the Crystal Reports runtime (CrystalDecisions), which cannot be had here.
// Only the members that GalneTix calls; no .rpt layout is read or written.
namespace CrystalDecisions.CrystalReports.Engine
{
    /// <summary>
    /// Base of the typed report wrappers, which name their embedded layout.
    /// </summary>
    public class ReportClass : ReportDocument
    {
        public virtual string ResourceName { get; set; }

        public virtual bool NewGenerator { get; set; }

        public virtual string FullResourceName { get; set; }
    }
}
