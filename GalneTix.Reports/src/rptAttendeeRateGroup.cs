namespace GalneTix.Reports
{
	/// <summary>
	/// Typed wrapper for the attendee rate group listing, whose .rpt layout is not shipped here.
	/// </summary>
	public class rptAttendeeRateGroup : CrystalDecisions.CrystalReports.Engine.ReportClass
	{
	}
}
