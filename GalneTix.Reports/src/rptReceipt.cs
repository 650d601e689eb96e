/*
 * A typed Crystal Reports wrapper for the payment receipt layout, plus a component that builds it
 * for the report cache. rptReceipt names the embedded .rpt resource and exposes seven sections by
 * position, a group header and footer among them. MiviLioReceiptAsync names this type in
 * oDisplayReport. CachedrptReceipt returns a new rptReceipt for each CreateReport call, carrying
 * its Site over.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

namespace GalneTix.Reports
{
	public class rptReceipt : CrystalDecisions.CrystalReports.Engine.ReportClass
	{
		public rptReceipt()
		{
		}
		
		/// <summary>
		/// These setters do nothing, so assigning ResourceName, NewGenerator or FullResourceName
		/// leaves the values shown here.
		/// </summary>
		public override string ResourceName
		{
			get
			{
				return "rptReceipt.rpt";
			}
			set
			{
			}
		}
		
		public override bool NewGenerator
		{
			get
			{
				return true;
			}
			set
			{
			}
		}
		
		public override string FullResourceName
		{
			get
			{
				// Namespace-qualified resource name, which has to follow any rename of the .rpt
				// file or namespace.
				return @"GalneTix.Reports.rptReceipt.rpt";
			}
			set
			{
			}
		}

	
		/// <summary>
		/// Every section property reads ReportDefinition.Sections by a fixed index, so the mapping
		/// breaks silently if sections are reordered in the .rpt.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CrystalDecisions.CrystalReports.Engine.Section Section1
		{
			get
			{
			return ReportDefinition.Sections[0];
			}
		}
		
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CrystalDecisions.CrystalReports.Engine.Section Section2
		{
			get
			{
			return ReportDefinition.Sections[1];
			}
		}
		
		/// <summary>
		/// The group header sits at index 2, between Section2 and Section3, so the numbered Section
		/// names do not match their indexes from here on.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CrystalDecisions.CrystalReports.Engine.Section GroupHeaderSection1
		{
			get
			{
			return ReportDefinition.Sections[2];
			}
		}
		
		/// <summary>
		/// Section3 is index 3, the body between the group header and footer.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CrystalDecisions.CrystalReports.Engine.Section Section3
		{
			get
			{
			return ReportDefinition.Sections[3];
			}
		}
		
		/// <summary>
		/// The group footer at index 4 closes the group opened at index 2.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CrystalDecisions.CrystalReports.Engine.Section GroupFooterSection1
		{
			get
			{
			return ReportDefinition.Sections[4];
			}
		}
		
		/// <summary>
		/// Section4 and Section5 follow the group footer at indexes 5 and 6, for seven sections in
		/// all.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CrystalDecisions.CrystalReports.Engine.Section Section4
		{
			get
			{
			return ReportDefinition.Sections[5];
			}
		}
		
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CrystalDecisions.CrystalReports.Engine.Section Section5
		{
			get
			{
			return ReportDefinition.Sections[6];
			}
		}
		
	}
	/// <summary>
	/// Cache factory for the receipt: always cacheable, no shared database logon, default timeout,
	/// and setters that ignore any assignment.
	/// </summary>
	[ToolboxBitmapAttribute(typeof(CrystalDecisions.Shared.ExportOptions), "report.bmp")]
	public class CachedrptReceipt : Component, CrystalDecisions.ReportSource.ICachedReport
	{
		public CachedrptReceipt()
		{
		}
		
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool IsCacheable
		{
			get
			{
				return true;
			}
			set
			{
			}
		}
		
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool ShareDBLogonInfo
		{
			get
			{
				return false;
			}
			set
			{
			}
		}
		
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual TimeSpan CacheTimeOut
		{
			get
			{
				return CrystalDecisions.ReportSource.CachedReportConstants.DEFAULT_TIMEOUT;
			}
			set
			{
			}
		}
		
		/// <summary>
		/// A new receipt document is built on each call, so cached and fresh requests never hand
		/// out the same instance from here.
		/// </summary>
		public virtual CrystalDecisions.CrystalReports.Engine.ReportDocument CreateReport()
		{
			rptReceipt rpt = new rptReceipt();
			// Passes this component's Site to the new report so both belong to the same container.
			rpt.Site = this.Site;
			return rpt;
		}
		
		public virtual string GetCustomizedCacheKey(RequestContext request)
		{
			string key;
			key = null; //use the default caching mechanism
			return key;
		}
	}
}
