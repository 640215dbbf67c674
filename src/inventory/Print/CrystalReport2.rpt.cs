/*
 * Typed wrapper for the embedded Crystal Reports document CrystalReport2.rpt, built the same way
 * as CrystalReport1 but with access to one parameter field as well. ReportClass does the loading;
 * the properties here only index into its report and data definitions.
 */
namespace brametra.inventory.print
{
    using System.ComponentModel;
    using CrystalDecisions.CrystalReports.Engine;
    using CrystalDecisions.Shared;

    public class CrystalReport2 : ReportClass
    {
        public CrystalReport2()
        {
        }

        /// <summary>
        /// The setter discards any assigned value, so the resource name stays CrystalReport2.rpt.
        /// </summary>
        public override string ResourceName
        {
            get
            {
                return "CrystalReport2.rpt";
            }
            set
            {
            }
        }

        /// <summary>
        /// Section1 to Section5 map by position to Sections[0] to Sections[4], so reordering
        /// sections in the .rpt changes which section each property returns.
        /// </summary>
        [System.ComponentModel.Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Section1
        {
            get
            {
                return base.ReportDefinition.Sections[0];
            }
        }

        [System.ComponentModel.Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Section2
        {
            get
            {
                return base.ReportDefinition.Sections[1];
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), System.ComponentModel.Browsable(false)]
        public Section Section3
        {
            get
            {
                return base.ReportDefinition.Sections[2];
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), System.ComponentModel.Browsable(false)]
        public Section Section4
        {
            get
            {
                return base.ReportDefinition.Sections[3];
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), System.ComponentModel.Browsable(false)]
        public Section Section5
        {
            get
            {
                return base.ReportDefinition.Sections[4];
            }
        }

        /// <summary>
        /// Parameter_成本选择 returns ParameterFields[0], the first parameter in the report's
        /// definition order. The property name is not checked against the field, so reordering
        /// parameters in the .rpt changes what this returns.
        /// </summary>
        [System.ComponentModel.Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_成本选择
        {
            get
            {
                return base.DataDefinition.ParameterFields[0];
            }
        }
    }
}
