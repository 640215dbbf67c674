/*
 * Defines the strongly typed Crystal Reports class for the embedded report
 * "printNoReturnReport.rpt". Its properties return report sections and parameter fields by
 * position, so each property depends on the order of sections and parameters inside that .rpt
 * file. The page in this document does not create this class: it loads the same .rpt file into a
 * plain ReportDocument and sets the parameters by name.
 */
namespace brametra.inventory.Adjust
{
    using System.ComponentModel;
    using CrystalDecisions.CrystalReports.Engine;
    using CrystalDecisions.ReportSource;
    using CrystalDecisions.Shared;
    
    
    public class printNoReturnReport : CrystalDecisions.CrystalReports.Engine.ReportClass
    {
        
        public printNoReturnReport()
        {
        }
        
        /// <summary>
        /// The base report class uses this name to find the embedded report resource, so it has to
        /// match the .rpt file name exactly.
        /// </summary>
        public override string ResourceName
        {
            get
            {
                return "printNoReturnReport.rpt";
            }
            // Assignments are silently ignored, so the resource name cannot be redirected at run
            // time.
            set
            {
                // 不能更改派生的 ResourceName。
            }
        }
        
        /// <summary>
        /// Each SectionN property returns ReportDefinition.Sections at a fixed index. If sections
        /// are added or reordered in the .rpt, these properties will return different sections.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public CrystalDecisions.CrystalReports.Engine.Section Section1
        {
            get
            {
                return this.ReportDefinition.Sections[0];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section Section2
        {
            get
            {
                return this.ReportDefinition.Sections[1];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section Section3
        {
            get
            {
                return this.ReportDefinition.Sections[2];
            }
        }
        
        /// <summary>
        /// The name does not match the index: Section7 returns index 3, and Section4 and Section5
        /// come after it at indexes 4 and 5.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public CrystalDecisions.CrystalReports.Engine.Section Section7
        {
            get
            {
                return this.ReportDefinition.Sections[3];
            }
        }
        
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public CrystalDecisions.CrystalReports.Engine.Section Section4
        {
            get
            {
                return this.ReportDefinition.Sections[4];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section Section5
        {
            get
            {
                return this.ReportDefinition.Sections[5];
            }
        }
        
        /// <summary>
        /// Returns ParameterFields[0]. The page below sets this same parameter by the name "打印者",
        /// so the index and the name must keep pointing at the same field.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public IParameterField Parameter_打印者
        {
            get
            {
                return this.DataDefinition.ParameterFields[0];
            }
        }
        
        /// <summary>
        /// Returns ParameterFields[1], which is the field the page fills by name as "选择范围" with a
        /// readable summary of the selected ranges.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public IParameterField Parameter_选择范围
        {
            get
            {
                return this.DataDefinition.ParameterFields[1];
            }
        }
    }
}
