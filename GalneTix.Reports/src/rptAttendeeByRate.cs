namespace GalneTix.Reports
{
	/// <summary>
	/// Typed wrapper for the attendee by rate listing, whose .rpt layout is not shipped here.
	/// </summary>
	public class rptAttendeeByRate : CrystalDecisions.CrystalReports.Engine.ReportClass
	{
	}
}
