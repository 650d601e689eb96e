namespace GalneTix.Reports
{
	/// <summary>
	/// Typed wrapper for the attendee count listing, whose .rpt layout is not shipped here.
	/// </summary>
	public class rptAttendeeCount : CrystalDecisions.CrystalReports.Engine.ReportClass
	{
	}
}
