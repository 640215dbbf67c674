/*
 * Typed wrapper around the report in printborrow.rpt, built on ReportClass. ResourceName names the
 * report file, and Section1 to Section5 return report definition sections 0 to 4 by position. The
 * report engine caches it through Cachedprintborrow, which creates it.
 */
namespace brametra.inventory.Adjust
{
    using System.Web;
    using System.ComponentModel;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using CrystalDecisions.CrystalReports.Engine;
    using CrystalDecisions.Shared;
    
    
    public class printborrow : ReportClass
    {
        
        public printborrow()
        {
        }
        
        /// <summary>
        /// The setter discards its value, so the resource name is fixed to printborrow.rpt.
        /// </summary>
        public override string ResourceName
        {
            get
            {
                return "printborrow.rpt";
            }
            set
            {
            }
        }
        
        /// <summary>
        /// Browsable(false) hides the property from the designer's property grid, and Hidden keeps
        /// the designer from writing it into generated code.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public Section Section1
        {
            get
            {
                // SectionN maps to index N-1, so this order must match the section order stored in
                // printborrow.rpt.
                return this.ReportDefinition.Sections[0];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Section2
        {
            get
            {
                return this.ReportDefinition.Sections[1];
            }
        }
        
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public Section Section3
        {
            get
            {
                return this.ReportDefinition.Sections[2];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Section4
        {
            get
            {
                return this.ReportDefinition.Sections[3];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Section5
        {
            get
            {
                // The fifth section, index 4; a report with fewer sections has no entry at this
                // position.
                return this.ReportDefinition.Sections[4];
            }
        }
    }
}
