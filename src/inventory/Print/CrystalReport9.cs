/*
 * Wraps the report resource "CrystalReport9.rpt" as a typed ReportClass. The constructor only
 * defers to the base class, ResourceName names the resource, and the other properties return
 * report sections and parameter fields by fixed position, so callers can reach them without
 * looking them up by name.
 */
using System.ComponentModel;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using CrystalDecisions.ReportSource;

namespace brametra.inventory.print
{
	public class CrystalReport9 : ReportClass
	{
		public CrystalReport9() : base()
		{
		}
		
		/// <summary>
		/// The getter always returns the same resource name and the setter discards its value, so
		/// assigning ResourceName has no effect.
		/// </summary>
		public override string ResourceName
		{
			get {return "CrystalReport9.rpt";}
			set {}
		}

		#region Report Sections
		/// <summary>
		/// Browsable(false) and the hidden serialization setting keep these properties out of the
		/// designer's property grid and out of generated designer code. Sections are read by index,
		/// so Section1 is Sections[0] and Section5 is Sections[4]. If the report's section order or
		/// count changes, these properties point at different sections or throw.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CrystalDecisions.CrystalReports.Engine.Section Section1
		{
			get {return this.ReportDefinition.Sections[0];}
		}
		
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CrystalDecisions.CrystalReports.Engine.Section Section2
		{
			get {return this.ReportDefinition.Sections[1];}
		}
		
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CrystalDecisions.CrystalReports.Engine.Section Section3
		{
			get {return this.ReportDefinition.Sections[2];}
		}
		
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CrystalDecisions.CrystalReports.Engine.Section Section4
		{
			get {return this.ReportDefinition.Sections[3];}
		}
		
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CrystalDecisions.CrystalReports.Engine.Section Section5
		{
			get {return this.ReportDefinition.Sections[4];}
		}
		
		#endregion		
		#region Parameter Fields
		/// <summary>
		/// Parameter fields are also read by position, from 0 for chooseprice to 6 for printer.
		/// Each property name only matches its field while the .rpt keeps that parameter order.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IParameterField Parameter_chooseprice
		{
			get
			{
				return this.DataDefinition.ParameterFields[0];
			}
		}
		
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IParameterField Parameter_reasonstart
		{
			get
			{
				return this.DataDefinition.ParameterFields[1];
			}
		}
		
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IParameterField Parameter_reasonend
		{
			get
			{
				return this.DataDefinition.ParameterFields[2];
			}
		}
		
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IParameterField Parameter_datestart
		{
			get
			{
				return this.DataDefinition.ParameterFields[3];
			}
		}
		
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IParameterField Parameter_dateend
		{
			get
			{
				return this.DataDefinition.ParameterFields[4];
			}
		}
		
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IParameterField Parameter_companyinfo
		{
			get
			{
				return this.DataDefinition.ParameterFields[5];
			}
		}
		
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IParameterField Parameter_printer
		{
			get
			{
				return this.DataDefinition.ParameterFields[6];
			}
		}
		
		#endregion
	}

}
