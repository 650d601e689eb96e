namespace GalneTix.Reports
{
	/// <summary>
	/// Typed wrapper for the event group listing, whose .rpt layout is not shipped here.
	/// </summary>
	public class rptEventGroup : CrystalDecisions.CrystalReports.Engine.ReportClass
	{
	}
}
