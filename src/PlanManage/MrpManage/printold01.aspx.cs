/*
 * Prints CrystalReport4 for a material-number range, limited to 供需日期 before the current date. Each
 * end of the range takes two postbacks driven by Hidden1. On "startClick" or "endClick", Page_Load
 * rewrites the marker to "start" or "end" and opens the material dialog. On the following postback
 * it copies Session["ChooseMaterNo"] into the matching box and clears both the marker and the
 * session value. The print button loads the report, appends the range filter, stores it in
 * Session["reportSource"] and redirects to the common print page.
 */
namespace brametra.PlanManage.MrpManage
{
	using System;
	using System.Drawing;
	using System.IO;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	using System.Data.SqlClient;
	using CrystalDecisions.CrystalReports.Engine;
	public class printold01 : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtEnd;
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;
		protected System.Web.UI.WebControls.TextBox txtStart;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			this.txtStart.BackColor=this.txtEnd.BackColor=Color.White;
			txtStart.Attributes.Add("ondblclick","txtDblClick1();");
			this.txtEnd.Attributes.Add("ondblclick","txtDblClick2();");

			// Any other value, including an empty one, sets Hidden1 to null, so a stale marker
			// cannot open a dialog or copy a value.
			switch (this.Hidden1.Value)
			{
				case "startClick":
					this.Hidden1.Value="start";
					JSUtil.OpenDialog(this,"../MrpSource/mater.aspx",680,480,"printold01");
					break;

				case "endClick":

					this.Hidden1.Value="end";
					JSUtil.OpenDialog(this,"../MrpSource/mater.aspx",680,480,"printold01");
					break;
				case "start":
					this.Hidden1.Value=null;
					if (Session["ChooseMaterNo"]!=null)
					{
						this.txtStart.Text=Session["ChooseMaterNo"].ToString();									
					}	
					// This is cleared even when nothing was chosen, so a later pick for the other
					// end cannot reuse it.
					Session["ChooseMaterNo"]=null;

					break;

				case "end":
					this.Hidden1.Value=null;
					if (Session["ChooseMaterNo"]!=null)
					{
						this.txtEnd.Text=Session["ChooseMaterNo"].ToString();
					}
					Session["ChooseMaterNo"]=null;
					break;

				default:
					this.Hidden1.Value=null;
					break;
			}
		}

		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString() == "ToolbarButton - btnExit")
			{
				//关闭按钮
				JSUtil.CloseWindow(this);
				return;
			}
            
			if (sender.ToString()=="ToolbarButton - btnHelp")
			{
				if ( File.Exists(Server.MapPath( Request.ApplicationPath)+@"\help\PlanManage\MrpManage\printold.htm"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/help/PlanManage/MrpManage/printold.htm",250);
				}
				else if (DBUtil.IsHelpExists("PlanManage/MrpManage/printold.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=PlanManage/MrpManage/printold.aspx",250);
				}
				else
				{
					JSUtil.Alert(this ,new ZenberiaDataBase().Info(1400));
				}
				return;
			}
			
			if (sender.ToString()=="ToolbarButton - btnPrint")
			{
				//用rpt
				//先编写rpt,再打印
				CrystalDecisions.CrystalReports.Engine.ReportDocument rpt = new ReportDocument();
				rpt.Load(Server.MapPath(Request.ApplicationPath + "/PlanManage/MrpManage/CrystalReport4.rpt"));
				CrystalDecisions.CrystalReports.Engine.DataDefinition EE=rpt.DataDefinition;
				string sql=EE.RecordSelectionFormula;
				// Both bounds are inclusive string comparisons on the trimmed text, with quotes
				// doubled by FormulaString. An empty box compares as ''.
				EE.RecordSelectionFormula=sql+" {计划管理_供需展开.供需日期} < CurrentDate AND {计划管理_供需展开.物料编号}>='"+FormulaString(this.txtStart.Text.Trim()) +"' AND {计划管理_供需展开.物料编号}<='"+FormulaString(this.txtEnd.Text.Trim()) +"'";
				Session["reportSource"] = rpt;
				Response.Redirect(UIUtil.GetCommonPagePath(Request) + "/Print/Default.htm");			
			} 
		}

		private static string FormulaString(string value)
		{
			return value == null ? "" : value.Replace("'", "''");
		}

	}
}
