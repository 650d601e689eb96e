namespace GalneTix.Reports
{
	/// <summary>
	/// Typed wrapper for the Avery 5384 name badge layout, whose .rpt layout is not shipped here.
	/// </summary>
	public class rptLabelAvery5384 : CrystalDecisions.CrystalReports.Engine.ReportClass
	{
	}
}
