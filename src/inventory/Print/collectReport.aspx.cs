/*
 * A typed wrapper around the collectReport.rpt Crystal report. ResourceName names the report, and
 * each property reads a section or parameter field from the loaded definition by position. The two
 * parameter names match the ones that collect_main fills by name on a ReportDocument it loads
 * straight from the .rpt file.
 */
namespace brametra.inventory.print
{
	using System.ComponentModel;
	using CrystalDecisions.Shared;
	using CrystalDecisions.CrystalReports.Engine;

	public class collectReport : ReportClass
	{
		// 构造函数
		public collectReport ()
		{
		}

		// ResourceName 属性
		public override string ResourceName
		{
			get
			{
				return "collectReport.rpt";
			}
			// The setter ignores any assigned value, so ResourceName stays collectReport.rpt.
			set
			{
				// 什么也不做。无法编辑 ResourceName。
			}
		}

		// Section1 属性
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)] 
		[Browsable(false)]
		public Section Section1
		{
			get
			{
				// Sections are read by index, so Section1 to Section5 map to Sections[0] to
				// Sections[4]. They match the names only while the report keeps that section
				// order.
				return ReportDefinition.Sections[0];
			}
		}

		// Section2 属性
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)] 
		[Browsable(false)]
		public Section Section2
		{
			get
			{
				return ReportDefinition.Sections[1];
			}
		}

		// Section3 属性
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)] 
		[Browsable(false)]
		public Section Section3
		{
			get
			{
				return ReportDefinition.Sections[2];
			}
		}

		// Section4 属性
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)] 
		[Browsable(false)]
		public Section Section4
		{
			get
			{
				return ReportDefinition.Sections[3];
			}
		}

		// Section5 属性
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)] 
		[Browsable(false)]
		public Section Section5
		{
			get
			{
				return ReportDefinition.Sections[4];
			}
		}

		#region 参数字段

		// 打印者 参数属性
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)] 
		[Browsable(false)]
		public IParameterField Parameter_打印者
		{
			get
			{
				// Parameters are indexed the same way: 0 is returned as 打印者 and 1 as 选择范围, which
				// holds only while the report keeps that parameter order.
				return DataDefinition.ParameterFields[0];
			}
		}

		// 选择范围 参数属性
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)] 
		[Browsable(false)]
		public IParameterField Parameter_选择范围
		{
			get
			{
				return DataDefinition.ParameterFields[1];
			}
		}

		#endregion

	}
}
