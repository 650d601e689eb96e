namespace GalneTix.Reports
{
	/// <summary>
	/// Typed wrapper for the attendee rate detail listing, whose .rpt layout is not shipped here.
	/// </summary>
	public class rptAttendeeRateDetail : CrystalDecisions.CrystalReports.Engine.ReportClass
	{
	}
}
