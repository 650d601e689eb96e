namespace GalneTix.Reports
{
	/// <summary>
	/// Typed wrapper for the group address listing, whose .rpt layout is not shipped here.
	/// </summary>
	public class rptAttendeeAddress : CrystalDecisions.CrystalReports.Engine.ReportClass
	{
	}
}
