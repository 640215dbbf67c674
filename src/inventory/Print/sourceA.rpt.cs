/*
 * A typed wrapper over the sourceA.rpt Crystal report that exposes its five sections and two
 * parameters by position. source_main loads the same file by path and sets 打印者 and 打印范围 by name.
 */
using System.ComponentModel;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

namespace brametra.inventory.print
{
	/// <summary>
	/// Summary description for sourceA.
	/// </summary>
	public class sourceA : ReportClass
	{
		public sourceA()
		{
		}

		// 属性
		public override string ResourceName
		{
			get 
			{ 
				// The report is located by this fixed resource name, and the setter discards any
				// value given to it.
				return "sourceA.rpt"; 
			}
			set 
			{
				// 无法设置资源名称
			}
		}

		// Report Sections。
		[ BrowsableAttribute(false),
		  DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden) ]
		public CrystalDecisions.CrystalReports.Engine.Section Section1
		{
			get 
			{
				return ReportDefinition.Sections[0];
			}
		}

		[ BrowsableAttribute(false),
		  DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden) ]
		public CrystalDecisions.CrystalReports.Engine.Section Section2
		{
			get 
			{
				return ReportDefinition.Sections[1];
			}
		}

		[ BrowsableAttribute(false),
		  DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden) ]
		public CrystalDecisions.CrystalReports.Engine.Section Section7
		{
			get 
			{
				// Names do not follow positions: Section7 is the third section, Section4 the
				// fourth and Section5 the fifth. Reordering sections in the report changes what
				// each property returns.
				return ReportDefinition.Sections[2];
			}
		}

		[ BrowsableAttribute(false),
		  DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden) ]
		public CrystalDecisions.CrystalReports.Engine.Section Section4
		{
			get 
			{
				return ReportDefinition.Sections[3];
			}
		}

		[ BrowsableAttribute(false),
		  DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden) ]
		public CrystalDecisions.CrystalReports.Engine.Section Section5
		{
			get 
			{
				return ReportDefinition.Sections[4];
			}
		}

		// Parameters。
		[ BrowsableAttribute(false),
		  DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden) ]
		public CrystalDecisions.Shared.IParameterField Parameter_打印者
		{
			get 
			{
				// Parameters are also taken by position, with 打印者 at 0 and 打印范围 at 1; changing the
				// report's parameter order swaps what the two properties return.
				return DataDefinition.ParameterFields[0];
			}
		}

		[ BrowsableAttribute(false),
		  DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden) ]
		public CrystalDecisions.Shared.IParameterField Parameter_打印范围
		{
			get 
			{
				return DataDefinition.ParameterFields[1];
			}
		}
	}
}
