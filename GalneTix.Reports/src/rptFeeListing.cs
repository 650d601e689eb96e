namespace GalneTix.Reports
{
	/// <summary>
	/// Typed wrapper for the fee listing, whose .rpt layout is not shipped here.
	/// </summary>
	public class rptFeeListing : CrystalDecisions.CrystalReports.Engine.ReportClass
	{
	}
}
