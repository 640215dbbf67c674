/*
 * Wraps the printcheckReport.rpt resource as a typed Crystal Reports ReportClass, exposing five
 * report sections and three parameter fields by fixed position. Each property reads the live
 * ReportDefinition or DataDefinition on every access, so the indexes must match the order inside
 * the .rpt file. If that order changes, a property returns a different item or throws.
 */
using System.ComponentModel;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using CrystalDecisions.CrystalReports.Engine;

namespace brametra.inventory.Check
{
	public  class printcheckReport  : ReportClass
	{
		public printcheckReport()
		{
		}
		public override string ResourceName
		{
			get
			{
				return "printcheckReport.rpt";				
			}
			// Assignments are ignored, so ResourceName always returns printcheckReport.rpt.
			set
			{
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section Section1
		{
			get { return ReportDefinition.Sections[0]; }
		}
		
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section Section2
		{
			get { return ReportDefinition.Sections[1]; }
		}
		
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section Section3
		{
			get { return ReportDefinition.Sections[2]; }
		}
		
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section Section4
		{
			get { return ReportDefinition.Sections[3]; }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section Section5
		{
			get { return ReportDefinition.Sections[4]; }
		}
		
		/// <summary>
		/// Index 0 is bDisplay. printcheck_main loads the .rpt by path and sets this parameter by
		/// name, not through this property.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CrystalDecisions.Shared.IParameterField Parameter_bDisplay
		{
			get { return DataDefinition.ParameterFields[0]; }
		}
		
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CrystalDecisions.Shared.IParameterField Parameter_打印者
		{
			get { return DataDefinition.ParameterFields[1]; }
		}
		
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CrystalDecisions.Shared.IParameterField Parameter_选择范围
		{
			get { return DataDefinition.ParameterFields[2]; }
		}
		

	}
}
