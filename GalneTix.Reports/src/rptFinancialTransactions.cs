namespace GalneTix.Reports
{
	/// <summary>
	/// Typed wrapper for the transaction listing, whose .rpt layout is not shipped here.
	/// </summary>
	public class rptFinancialTransactions : CrystalDecisions.CrystalReports.Engine.ReportClass
	{
	}
}
