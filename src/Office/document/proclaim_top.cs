/*
 * Toolbar frame for the announcement list. Query stores the Event flag and a 部门范围 filter in
 * session and then reloads the main frame, whose page reads both. Help opens a help file on disk
 * when one exists, otherwise a help page known to the database, otherwise an alert.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Office.document
{
	public class proclaim_top : System.Web.UI.Page
	{
	protected System.Web.UI.WebControls.Label Label1;
	protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
	protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void WillPostValues()
		{
			// With the first radio item selected, only rows whose 部门范围 is 'ALL_DEPT' are kept.
			// Otherwise, only rows with a different value are kept. proclaim_main appends this
			// clause as is.
			if(this.RadioButtonList1.Items[0].Selected)
			{
				Session["strWhere"]="(协同办公_公告通知.部门范围='ALL_DEPT')";
			}
			else
			{
				Session["strWhere"]="(协同办公_公告通知.部门范围!='ALL_DEPT')";
			}
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"]==null||Session["uid"].ToString()=="")
			{
				Response.Redirect (Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			switch(sender.ToString())
			{
				case "ToolbarButton - btnExit":
					JSUtil.CloseWindow(this);
					break;
				case "ToolbarButton - btnQuery":
					// Both session values must be set before the main frame reloads, because
					// proclaim_main checks them during its load.
					this.Session.Add("Event","Query");
					WillPostValues();
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main\"].location=\"proclaim_main.aspx\"");
					break;
				case "ToolbarButton - btnHelp":
					// A help file on disk takes precedence, and the database check runs only when
					// no such file exists.
					if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\Office\\document\\proclaim.htm"))
					{
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/help/Office/document/proclaim.htm",250);
					}
					else if(DBUtil.IsHelpExists("Office/document/proclaim.aspx"))
					{
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=Office/document/proclaim.aspx",250);
					}
					else
					{
						JSUtil.Alert(this,"帮助不存在！");
					}
					break;
				default:
					break;
			}
		}

	}
}
