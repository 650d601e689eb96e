namespace GalneTix.Reports
{
	/// <summary>
	/// Typed wrapper for the event attendee listing, whose .rpt layout is not shipped here.
	/// </summary>
	public class rptEventAttendee : CrystalDecisions.CrystalReports.Engine.ReportClass
	{
	}
}
