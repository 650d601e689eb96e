/*
 * A typed Crystal Reports wrapper for the Avery 5383 and 5883 badge layout, used through
 * MiviLioBadge5383_5883Async's oDisplayReport. It names the embedded .rpt resource and exposes its
 * five sections by position, and no cache factory is defined here.
 */
using System.ComponentModel;
using CrystalDecisions.Shared;

namespace GalneTix.Reports
{
	public class rptLabelAvery5383_5883 : CrystalDecisions.CrystalReports.Engine.ReportClass
	{
		public rptLabelAvery5383_5883()
		{
		}
		
		/// <summary>
		/// Setters on these overrides ignore assigned values, so the names stay fixed.
		/// </summary>
		public override string ResourceName
		{
			get
			{
				return "rptLabelAvery5383_5883.rpt";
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
		/// Keep this namespace-qualified name matched to the report file's namespace and name.
		/// </summary>
		public override string FullResourceName
		{
			get
			{
				return @"GalneTix.Reports.rptLabelAvery5383_5883.rpt";
			}
			set
			{
			}
		}

	
		/// <summary>
		/// Looked up by index, so Section1 to Section5 are indexes 0 to 4 in the .rpt's section
		/// order and move if that order changes.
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
}
