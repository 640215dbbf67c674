/*
 * Holds the process code for the work-in-progress query and drives both the selection dialog and
 * the result frame. Page_Load handles one case per request, in order. A db=true query string opens
 * the process selection dialog. A returned Session["selectMaterial"] fills the code and name
 * boxes. A Query_m event sends the code to rolemaking_b in frame_b.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Production.Query
{
	/// <summary>
	/// 工序在制查询的条件框（frame_m）：双击工序代号打开工序选择对话框（选中的"工序代号,工序名称"
	/// 放在 Session["selectMaterial"] 中带回）；rolemaking_t 的查询（Session["Event"] = "Query_m"）
	/// 让 frame_b 显示该工序的在制任务。写自它的调用者 rolemaking_t 和工序选择页，仿照 roleschedule_m。
	/// </summary>
	public class rolemaking_m : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.TextBox TextBox2;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if((Session["uid"]==null)||(Session["uid"].ToString()==""))
			{
				this.Response.Redirect(this.Request.ApplicationPath+"/PleaseLogin.aspx");
				this.Response.End();
			}

			//处理双击事件：打开工序选择对话框
			if(Request.QueryString["db"] == "true")
			{
				// The form's action is reset to db=false first, so later postbacks of this form do
				// not reopen the dialog.
				JSUtil.ExecuteBlock(this,"window.document.rolemaking_m.action='rolemaking_m.aspx?db=false';");
				JSUtil.OpenDialog(this,"rolemaking_select_workingProcedure_dialog.aspx",500,400,"rolemaking_m");
				return;
			}

			//返回选择的工序
			if(Session["selectMaterial"] != null)
			{
				// The value is "code,name"; without a comma only the code is filled in and the
				// name box is cleared.
				string[] str = Session["selectMaterial"].ToString().Split(',');
				Session.Remove("selectMaterial");
				TextBox1.Text = str[0];
				TextBox2.Text = str.Length > 1 ? str[1] : "";
				return;
			}

			if(Session["Event"] != null && Session["Event"].ToString() == "Query_m")
			{
				Session.Remove("Event");
				// The event is removed before this check, so an empty code only shows the alert,
				// and the user must press Query again.
				if(TextBox1.Text.Trim() == "")
				{
					JSUtil.Alert(this, "请输入完整的信息！");
					return;
				}
				//显示该工序的在制任务
				string strNum = HttpUtility.UrlEncode(TextBox1.Text.Trim(), Response.ContentEncoding).Replace("'", "%27");
				JSUtil.ExecuteBlock(this,"parent.frames['frame_b'].location='rolemaking_b.aspx?strNum="+strNum+"';");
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
