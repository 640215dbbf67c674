/*
 * Wraps the printdropReport.rpt Crystal Reports layout as a typed ReportClass. Its properties
 * reach parts of the loaded definition by position: five sections in ReportDefinition.Sections and
 * three parameters in DataDefinition.ParameterFields. The meaning of each accessor therefore
 * follows the order stored in the .rpt, while the print page sets the same parameters by name.
 */
namespace brametra.inventory.Check {
    using CrystalDecisions.CrystalReports.Engine;
    using System.ComponentModel;
    using CrystalDecisions.Shared;
    
    
    public class printdropReport : ReportClass {
        
        public printdropReport() {
        }
        
        /// <summary>
        /// Gives the embedded resource name; assignments through the setter are ignored, so it
        /// stays printdropReport.rpt.
        /// </summary>
        public override string ResourceName {
            get {
                return "printdropReport.rpt";
            }
            set {
                // Do nothing
            }
        }
        
        /// <summary>
        /// Section1 through Section5 map to zero-based indexes 0 to 4; the attributes hide them
        /// from the property grid and from designer serialization.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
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
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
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
        /// 打印者 is slot 0; the print page fills it with the post title of the logged-in user.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.Shared.IParameterField Parameter_打印者 {
            get {
                return this.DataDefinition.ParameterFields[0];
            }
        }
        
        /// <summary>
        /// 选择范围 is slot 1 and holds the caption describing the chosen range.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public CrystalDecisions.Shared.IParameterField Parameter_选择范围 {
            get {
                return this.DataDefinition.ParameterFields[1];
            }
        }
        
        /// <summary>
        /// bDisplay is slot 2; the page sets it to the inverse of its CheckBox1, so false when the
        /// box is checked.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.Shared.IParameterField Parameter_bDisplay {
            get {
                return this.DataDefinition.ParameterFields[2];
            }
        }
    }
}
