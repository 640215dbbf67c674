/*
 * Typed wrapper around the embedded report printbillReport.rpt that exposes its five sections and
 * three parameter fields as properties. Every property reads by position: Section1 to Section5 are
 * sections 0 to 4, and the parameters are fields 0 to 2 in the report's own order. Reordering them
 * inside the report changes what each property returns.
 */
namespace brametra.inventory.Check {
    using System.ComponentModel;
    using System.Drawing.Printing;
    using CrystalDecisions.CrystalReports.Engine;
    using CrystalDecisions.ReportSource;
    using CrystalDecisions.Shared;
    
    
    public class printbillReport : ReportClass {
        
        public printbillReport() {
        }
        
        /// <summary>
        /// The resource name is fixed; any assigned value is ignored.
        /// </summary>
        public override string ResourceName {
            get {
                return "printbillReport.rpt";
            }
            set {
                // Do nothing
            }
        }
        
        /// <summary>
        /// Hidden from the property grid and from designer serialization, because the value is read
        /// live from the report definition each time.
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
        /// Looked up by position, not by name. printbill_main does not use this class; it sets the
        /// same parameters by name on a ReportDocument loaded from the .rpt file.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.Shared.IParameterField Parameter_打印者 {
            get {
                return this.DataDefinition.ParameterFields[0];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.Shared.IParameterField Parameter_选择范围 {
            // Field 1 is expected to be the range caption parameter.
            get {
                return this.DataDefinition.ParameterFields[1];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.Shared.IParameterField Parameter_bDisplay {
            // Field 2 is expected to be the display flag parameter.
            get {
                return this.DataDefinition.ParameterFields[2];
            }
        }
    }
}
