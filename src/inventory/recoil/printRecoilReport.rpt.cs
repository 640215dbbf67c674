/*
 * Gives typed access to a Crystal Reports report whose ResourceName is printRecoilReport.rpt.
 * Section1 to Section5 return the report definition's sections by position, and the two parameter
 * properties return its first and second parameter fields. These properties are right only while
 * the report keeps its sections and parameters in that order.
 */
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using CrystalDecisions.Shared;
using CrystalDecisions.CrystalReports.Engine;

namespace brametra.inventory.recoil
{
	/// <summary>
	/// Summary description for printRecoil.
	/// </summary>
	public class printRecoilReport: CrystalDecisions.CrystalReports.Engine.ReportClass
	{
		public printRecoilReport()
		{
		}

		public override string ResourceName
		{
			get
			{
				// The setter ignores any assigned value, so the resource name stays fixed.
				return "printRecoilReport.rpt";
			}
			set
			{
			}
		}


		// define property for strong type access to the Report Sections.
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CrystalDecisions.CrystalReports.Engine.Section Section1
		{
			get
			{
				// Section1 through Section5 map to zero-based indexes 0 through 4 of
				// ReportDefinition.Sections.
				return this.ReportDefinition.Sections[0];
			}
		}

		// define property for strong type access to the Report Sections.
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CrystalDecisions.CrystalReports.Engine.Section Section2
		{
			get
			{
				return this.ReportDefinition.Sections[1];
			}
		}

		// define property for strong type access to the Report Sections.
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CrystalDecisions.CrystalReports.Engine.Section Section3
		{
			get
			{
				return this.ReportDefinition.Sections[2];
			}
		}

		// define property for strong type access to the Report Sections.
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CrystalDecisions.CrystalReports.Engine.Section Section4
		{
			get
			{
				return this.ReportDefinition.Sections[3];
			}
		}

		// define property for strong type access to the Report Sections.
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CrystalDecisions.CrystalReports.Engine.Section Section5
		{
			get
			{
				return this.ReportDefinition.Sections[4];
			}
		}

		// define property for access to the Report's Data Source Parameter Fields
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CrystalDecisions.Shared.IParameterField Parameter_打印者
		{
			get
			{
				// Reads position 0 rather than looking the field up by name; printrecoil_main sets
				// this field by the name 打印者 on a ReportDocument loaded from the .rpt file.
				return this.DataDefinition.ParameterFields[0];
			}
		}

		// define property for access to the Report's Data Source Parameter Fields
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CrystalDecisions.Shared.IParameterField Parameter_选择范围
		{
			get
			{
				// Position 1 holds the range text, which printrecoil_main fills with the start and
				// end depot numbers.
				return this.DataDefinition.ParameterFields[1];
			}
		}

	}
}
