/*
 * Typed wrapper around the embedded report printblockReport.rpt, exposing five sections and one
 * parameter field, all read by position rather than by name.
 */
namespace brametra.inventory.Check {
    using System.ComponentModel;
    using System.Drawing.Printing;
    using CrystalDecisions.CrystalReports.Engine;
    using CrystalDecisions.ReportSource;
    using CrystalDecisions.Shared;
    
    
    public class printblockReport : ReportClass {
        
        public printblockReport() {
        }
        
        /// <summary>
        /// The resource name is fixed; any assigned value is ignored.
        /// </summary>
        public override string ResourceName {
            get {
                return "printblockReport.rpt";
            }
            set {
                // Do nothing
            }
        }
        
        /// <summary>
        /// Hidden from the property grid and from designer serialization; Section1 to Section5 map
        /// to sections 0 to 4 of the report definition.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Section1 {
            get {
                return this.ReportDefinition.Sections[0];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Section2 {
            get {
                return this.ReportDefinition.Sections[1];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Section3 {
            get {
                return this.ReportDefinition.Sections[2];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Section4 {
            get {
                return this.ReportDefinition.Sections[3];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Section5 {
            get {
                return this.ReportDefinition.Sections[4];
            }
        }
        
        /// <summary>
        /// Parameter field 0 by position. printblock_main sets 打印者 by name on a ReportDocument
        /// loaded from the .rpt file instead of using this class.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.Shared.IParameterField Parameter_打印者 {
            get {
                return this.DataDefinition.ParameterFields[0];
            }
        }
    }
}
