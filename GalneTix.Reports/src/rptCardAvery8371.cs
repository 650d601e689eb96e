namespace GalneTix.Reports
{
	/// <summary>
	/// Typed wrapper for the Avery 8371 event ticket layout, whose .rpt layout is not shipped here.
	/// </summary>
	public class rptCardAvery8371 : CrystalDecisions.CrystalReports.Engine.ReportClass
	{
	}
}
