// Stand-in for the Crystal Reports runtime (CrystalDecisions), which cannot be had here.
// Only the members that GalneTix calls; no .rpt layout is read or written.
using System.ComponentModel;
using System.Data;

namespace CrystalDecisions.CrystalReports.Engine
{
    /// <summary>
    /// A report: its layout sections and the data handed to it.
    /// </summary>
    public class ReportDocument : Component
    {
        private readonly ReportDefinition moDefinition = new ReportDefinition();

        public ReportDefinition ReportDefinition
        {
            get { return moDefinition; }
        }

        /// <summary>
        /// The data given by SetDataSource, or null.
        /// </summary>
        public DataSet oDataSource { get; private set; }

        public void SetDataSource(DataSet oDS)
        {
            oDataSource = oDS;
        }
    }
}
