/*
 * A typed Crystal Reports wrapper for the Avery 5095, 5395 and 5895 badge layout, plus a component
 * that builds it for the report cache. rptLabelAvery5095_5395_5895 names the embedded .rpt
 * resource and exposes its five sections by position. MiviLioBadge5095_5395_5895Async names this
 * type in oDisplayReport. CachedrptLabelAvery5095_5395_5895 creates a new instance for each
 * CreateReport call and passes its Site to it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using CrystalDecisions.Shared;

namespace GalneTix.Reports
{
	public class rptLabelAvery5095_5395_5895 : CrystalDecisions.CrystalReports.Engine.ReportClass
	{
		public rptLabelAvery5095_5395_5895()
		{
		}
		
		/// <summary>
		/// Setters on these overrides accept and ignore values, so the resource names and generator
		/// flag cannot be changed at run time.
		/// </summary>
		public override string ResourceName
		{
			get
			{
				return "rptLabelAvery5095_5395_5895.rpt";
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
		/// Namespace plus file name of the embedded report, which must change along with any rename
		/// of the .rpt or the namespace.
		/// </summary>
		public override string FullResourceName
		{
			get
			{
				return @"GalneTix.Reports.rptLabelAvery5095_5395_5895.rpt";
			}
			set
			{
			}
		}

	
		/// <summary>
		/// Sections are read by index from the loaded definition, with Section1 at 0 through
		/// Section5 at 4, so editing the section layout in the .rpt changes what each property
		/// returns.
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
	/// Cache factory for the badge layout: its fixed values mark it cacheable, with no shared
	/// database logon, at the default cache timeout, and any assignment is ignored.
	/// </summary>
	[ToolboxBitmapAttribute(typeof(CrystalDecisions.Shared.ExportOptions), "report.bmp")]
	public class CachedrptLabelAvery5095_5395_5895 : Component, CrystalDecisions.ReportSource.ICachedReport
	{
		public CachedrptLabelAvery5095_5395_5895()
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
		/// A new report is built on every call, so each request gets its own document.
		/// </summary>
		public virtual CrystalDecisions.CrystalReports.Engine.ReportDocument CreateReport()
		{
			rptLabelAvery5095_5395_5895 rpt = new rptLabelAvery5095_5395_5895();
			// The new report takes this component's Site, so it shares the container this factory
			// sits in.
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
