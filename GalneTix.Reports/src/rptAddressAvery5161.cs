/*
 * A typed Crystal Reports wrapper for the Avery 5161 address label layout, plus a component that
 * builds it for the report cache. rptAddressAvery5161 points the engine at the embedded .rpt
 * resource and exposes its five sections by position. MiviLioBadge5161Async names this type in
 * oDisplayReport. CachedrptAddressAvery5161 returns a new rptAddressAvery5161 on each CreateReport
 * call and carries its own Site over to it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using CrystalDecisions.Shared;

namespace GalneTix.Reports
{
	public class rptAddressAvery5161 : CrystalDecisions.CrystalReports.Engine.ReportClass
	{
		public rptAddressAvery5161()
		{
		}
		
		/// <summary>
		/// The setters here and on the other overrides discard assigned values, so these names and
		/// flags stay fixed whatever a caller sets.
		/// </summary>
		public override string ResourceName
		{
			get
			{
				return "rptAddressAvery5161.rpt";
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
		
		/// <summary>
		/// Namespace-qualified form of ResourceName; keep it in step with the report file's
		/// namespace and file name.
		/// </summary>
		public override string FullResourceName
		{
			get
			{
				return @"GalneTix.Reports.rptAddressAvery5161.rpt";
			}
			set
			{
			}
		}

	
		/// <summary>
		/// Each section is looked up by its position in the report definition, so Section1 to
		/// Section5 map to indexes 0 to 4 and shift if sections are added to or removed from the
		/// .rpt.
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
		
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CrystalDecisions.CrystalReports.Engine.Section Section3
		{
			get
			{
			return ReportDefinition.Sections[2];
			}
		}
		
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CrystalDecisions.CrystalReports.Engine.Section Section4
		{
			get
			{
			return ReportDefinition.Sections[3];
			}
		}
		
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CrystalDecisions.CrystalReports.Engine.Section Section5
		{
			get
			{
			return ReportDefinition.Sections[4];
			}
		}
		
	}
	/// <summary>
	/// A cache factory for the report above: its fixed getters make it cacheable, with no shared
	/// database logon and the default timeout.
	/// </summary>
	[ToolboxBitmapAttribute(typeof(CrystalDecisions.Shared.ExportOptions), "report.bmp")]
	public class CachedrptAddressAvery5161 : Component, CrystalDecisions.ReportSource.ICachedReport
	{
		public CachedrptAddressAvery5161()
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
		/// Each call builds a new report instance, so callers never share one document object
		/// through this factory.
		/// </summary>
		public virtual CrystalDecisions.CrystalReports.Engine.ReportDocument CreateReport()
		{
			rptAddressAvery5161 rpt = new rptAddressAvery5161();
			// Copies this component's Site onto the new report so both sit in the same container.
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
