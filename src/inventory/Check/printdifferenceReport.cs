/*
 * Wraps the printdifferenceReport.rpt Crystal Reports layout as a typed ReportClass so its parts
 * can be reached by name. Each property indexes into the loaded definition by position: five
 * sections in ReportDefinition.Sections and two parameters in DataDefinition.ParameterFields, so
 * what each accessor returns depends on the order stored in the .rpt.
 */
namespace brametra.inventory.Check {
    using CrystalDecisions.CrystalReports.Engine;
    using System.ComponentModel;
    using CrystalDecisions.Shared;
    
    
    public class printdifferenceReport : ReportClass {
        
        public printdifferenceReport() {
        }
        
        /// <summary>
        /// Names the embedded report resource to load; the setter discards any assignment, so the
        /// name stays printdifferenceReport.rpt.
        /// </summary>
        public override string ResourceName {
            get {
                return "printdifferenceReport.rpt";
            }
            set {
                // Do nothing
            }
        }
        
        /// <summary>
        /// Section accessors are zero-based, Section1 at index 0 through Section5 at index 4; the
        /// attributes keep them out of the property grid and out of designer serialization.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public CrystalDecisions.CrystalReports.Engine.Section Section1 {
            get {
                return this.ReportDefinition.Sections[0];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section Section2 {
            get {
                return this.ReportDefinition.Sections[1];
            }
        }
        
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public CrystalDecisions.CrystalReports.Engine.Section Section3 {
            get {
                return this.ReportDefinition.Sections[2];
            }
        }
        
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public CrystalDecisions.CrystalReports.Engine.Section Section4 {
            get {
                return this.ReportDefinition.Sections[3];
            }
        }
        
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public CrystalDecisions.CrystalReports.Engine.Section Section5 {
            get {
                return this.ReportDefinition.Sections[4];
            }
        }
        
        /// <summary>
        /// 打印者 is parameter slot 0; the print page fills it by name, not by this index, with the
        /// user's post title.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.Shared.IParameterField Parameter_打印者 {
            get {
                return this.DataDefinition.ParameterFields[0];
            }
        }
        
        /// <summary>
        /// 选择范围 is slot 1, the caption text describing the chosen number range.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.Shared.IParameterField Parameter_选择范围 {
            get {
                return this.DataDefinition.ParameterFields[1];
            }
        }
    }
}
