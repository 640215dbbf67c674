/*
 * Gives typed access to the Crystal Reports document embedded under the resource name
 * CrystalReport1.rpt. ReportClass does the loading and rendering; this class only fixes the
 * resource name and exposes the report definition's first five sections by position.
 */
namespace brametra.inventory.print
{
    using System.ComponentModel;
    using CrystalDecisions.CrystalReports.Engine;
    using CrystalDecisions.Shared;

    public class CrystalReport1 : ReportClass
    {
        public CrystalReport1()
        {
        }

        /// <summary>
        /// The setter discards any assigned value, so the resource name stays CrystalReport1.rpt
        /// whatever a designer or caller writes.
        /// </summary>
        public override string ResourceName
        {
            get
            {
                return "CrystalReport1.rpt";
            }
            set
            {
            }
        }

        /// <summary>
        /// Section1 to Section5 read Sections[0] to Sections[4] in the order the .rpt defines them.
        /// Both attributes keep these properties out of the property grid and out of
        /// designer-generated code.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), System.ComponentModel.Browsable(false)]
        public Section Section1
        {
            get
            {
                return base.ReportDefinition.Sections[0];
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), System.ComponentModel.Browsable(false)]
        public Section Section2
        {
            get
            {
                return base.ReportDefinition.Sections[1];
            }
        }

        [System.ComponentModel.Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Section3
        {
            get
            {
                return base.ReportDefinition.Sections[2];
            }
        }

        [System.ComponentModel.Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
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
    }
}
