/*
 * Range dialog for printing the supply-and-demand expansion report. The user picks whether the
 * range is by material number or by order/forecast number, fills a start and an end value, and
 * btnPrint loads CrystalReport1.rpt with that range added to its record selection formula. Hidden1
 * drives a two-step lookup across requests: "startClick" or "endClick" opens a picker dialog and
 * leaves "start" or "end" behind. The next request with that value copies the picked value from
 * session state into the matching box. The report object reaches the shared print page through
 * Session["reportSource"].
 */
namespace brametra.PlanManage.MrpManage
{
	using System;
	using System.Drawing;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	///		print01 的摘要说明。
	/// </summary>
	public class print01 : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label lblStart;
		protected System.Web.UI.WebControls.Label lblEnd;
		protected System.Web.UI.WebControls.TextBox txtStart;
		protected System.Web.UI.WebControls.TextBox txtEnd;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;
		protected brametra.CustomControl.DataGridPro DataGridPro1;
      

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Both labels echo the selected range type, so they follow RadioButtonList1 on every
			// request.
			this.lblStart.Text=this.lblEnd.Text=this.RadioButtonList1.SelectedItem.Text;
			this.txtStart.BackColor=this.txtEnd.BackColor=Color.White;
			this.txtStart.Attributes.Add("ondblclick","txtDblClick1();");
			this.txtEnd.Attributes.Add("ondblclick","txtDblClick2();");
            switch(this.Hidden1.Value)
            {
                // First step: Hidden1 records which box asked, and the picker matching the range
                // type opens, either the material list or print02.aspx, both named print01.
                case "startClick":
                    this.Hidden1.Value="start";
                    if(this.RadioButtonList1.SelectedItem.Text.Equals("物料编号"))
                        JSUtil.OpenDialog(this, "../MrpSource/mater.aspx", 680, 480, "print01");
                    else
                        JSUtil.OpenDialog(this,"print02.aspx", 500, 330, "print01");
                    break;
                case "endClick":
                    this.Hidden1.Value="end";
                    if(this.RadioButtonList1.SelectedItem.Text.Equals("物料编号"))
                        JSUtil.OpenDialog(this, "../MrpSource/mater.aspx", 680, 480, "print01");
                    else
                        JSUtil.OpenDialog(this,"print02.aspx", 500, 330, "print01");
                    break;
                // Second step: Hidden1 is cleared so the copy happens once. In material mode the
                // picker's Session["ChooseMaterNo"] is used when set; otherwise the value
                // print0201 stores under "ForecastNo_MrpManage_print0201" is used. Each session
                // value is cleared after use, so an old pick cannot fill a box again.
                case "start":
                    this.Hidden1.Value=null;
                    if(Session["ChooseMaterNo"]!=null && this.RadioButtonList1.SelectedItem.Text.Equals("物料编号"))
                        {
                            this.txtStart.Text=Session["ChooseMaterNo"].ToString();
                            Session["ChooseMaterNo"]=null;
                        }
                    else
                        {
                            // A missing session value leaves the box empty instead of throwing.
                            this.txtStart.Text=Session["ForecastNo_MrpManage_print0201"]==null?null:Session["ForecastNo_MrpManage_print0201"].ToString();
                            Session["ForecastNo_MrpManage_print0201"]=null;
                        }
                    break;
                case "end":
                    this.Hidden1.Value=null;
                    if(Session["ChooseMaterNo"]!=null && this.RadioButtonList1.SelectedItem.Text.Equals("物料编号"))
                        {
                            this.txtEnd.Text=Session["ChooseMaterNo"].ToString();
                            Session["ChooseMaterNo"]=null;
                        }
                    else
                        {
                            this.txtEnd.Text=Session["ForecastNo_MrpManage_print0201"]==null?null:Session["ForecastNo_MrpManage_print0201"].ToString();
                            Session["ForecastNo_MrpManage_print0201"]=null;
                        }
                    break;
                // Any other value, including an empty one, resets Hidden1, so a lookup step never
                // carries over to an unrelated request.
                default:
                    this.Hidden1.Value=null;
                    break;
            }
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
            this.RadioButtonList1.SelectedIndexChanged += new System.EventHandler(this.RadioButtonList1_SelectedIndexChanged);
            this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
            this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

        #region 导航条事件
        private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
        {
            switch(sender.ToString())
            {
                case "ToolbarButton - btnExit":
                    JSUtil.CloseWindow(this);
                    break;
                case "ToolbarButton - btnHelp":
                    // Help falls back in order: the static print.htm, then the database help
                    // entry, then the stored message from hxaccess.Info(1400).
                    if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\PlanManage\\MrpManage\\print.htm"))
                    {
                        JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/help/PlanManage/MrpManage/print.htm",250);
                    }
                    else if(DBUtil.IsHelpExists("PlanManage/MrpManage/print.aspx"))
                    {
                        JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=PlanManage/MrpManage/print.aspx",250);     
                    }
                    else
                    {
                        ZenberiaDataBase  hxaccess=new ZenberiaDataBase();
                        JSUtil.Alert(this,hxaccess.Info(1400));
                    }                        
                    break;
                case "ToolbarButton - btnPrint":
                    CrystalDecisions.CrystalReports.Engine.ReportDocument reportsource=new CrystalDecisions.CrystalReports.Engine.ReportDocument();
                    // The report path is mapped from the application root, so CrystalReport1.rpt
                    // must sit in PlanManage/MrpManage.
                    reportsource.Load(Server.MapPath(Request.ApplicationPath+"/PlanManage/MrpManage/CrystalReport1.rpt"));
                    // The range is appended to the formula already in the report. Single quotes in
                    // the typed values are doubled so they stay inside the quoted literals. For
                    // example, start A01 and end A09 in material mode add {计划管理_供需展开.物料编号}>='A01'
                    // AND {计划管理_供需展开.物料编号}<='A09'.
                    if(this.RadioButtonList1.SelectedItem.Text.Equals("物料编号"))
                    {
                        reportsource.DataDefinition.RecordSelectionFormula=reportsource.DataDefinition.RecordSelectionFormula+"{计划管理_供需展开.物料编号}>='"+this.txtStart.Text.Trim().Replace("'","''")+"' AND {计划管理_供需展开.物料编号}<='"+this.txtEnd.Text.Trim().Replace("'","''")+"'";
                    }
                    else
                    {
                        reportsource.DataDefinition.RecordSelectionFormula=reportsource.DataDefinition.RecordSelectionFormula+"{计划管理_供需展开.预测单号}>='"+this.txtStart.Text.Trim().Replace("'","''")+"' AND {计划管理_供需展开.预测单号}<='"+this.txtEnd.Text.Trim().Replace("'","''")+"'";
                    }
                    // The report document travels in the session. The redirect ends this response,
                    // so no later code in this handler runs.
                    Session["reportSource"]=reportsource;
                    Response.Redirect(UIUtil.GetCommonPagePath(Request)+"/Print/Default.htm");      
                    break;
                default:
                    break;
            }
        }
        #endregion

        private void RadioButtonList1_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Values from one range type mean nothing in the other, so both boxes are cleared
            // whenever the type changes.
            this.txtStart.Text=this.txtEnd.Text=null;
        }
	}
}
