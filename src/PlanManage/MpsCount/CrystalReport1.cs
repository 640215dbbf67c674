/*
 * A typed Crystal Reports wrapper around the embedded report "CrystalReport1.rpt": it inherits all
 * loading and rendering from ReportClass and adds only a fixed resource name and five read-only
 * section accessors. The web-form usings are not needed by any shown member.
 */
using CrystalDecisions.CrystalReports.Engine;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Microsoft.Web.UI.WebControls;
namespace brametra.PlanManage.MpsCount
{
	public class CrystalReport1 : ReportClass
	{
public CrystalReport1() {}

        /// <summary>
        /// Always yields the same resource name; the setter discards any assigned value, so the
        /// report this class binds to cannot be redirected at run time.
        /// </summary>
        public override string ResourceName
        {
            get 
            {
                return "CrystalReport1.rpt";
			}
			set
			{
				// 不支持设置 RessourceName 属性
			}
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Section1
        {
            get
            {
                // Section1 to Section5 read ReportDefinition.Sections by position 0 to 4, so the
                // report layout must keep at least five sections in that order. They are hidden
                // from the property grid and from designer serialization.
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

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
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
                return this.ReportDefinition.Sections[4];
            }
        }
    }
}
