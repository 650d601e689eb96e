using System;

namespace GalneTix.Entities
{
	/// <summary>
	/// This is a simple definition of a report.
	/// </summary>
	public class ReportDefinition
	{
		/// <summary>
		/// Type to create for running the report; sTitle is what list controls display.
		/// </summary>
		public Type					oAsycnEngineType;
		public Constants.ReportType	eType;
		public Constants.ReportLimiter eReportOptions;
		public string				sTitle = string.Empty;
		public string				sKey = string.Empty;
		public string				sDescription = string.Empty;

		public override string ToString()
		{
			return this.sTitle;
		}
	}
}
