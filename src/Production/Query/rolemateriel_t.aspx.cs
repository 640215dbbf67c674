/*
 * Toolbar frame for a query screen that passes its three button presses to sibling frames through
 * session state. Query stores "Query_m" in Session["Event"] and submits the form in frame_m, and
 * Exit stores "cancle" and submits the form in frame_b, so those pages act on the event in their
 * own Page_Load. Help opens a static help page if one exists on disk, otherwise a database-backed
 * help page, otherwise shows a message.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Production.Query
{
	/// <summary>
	/// rolemateriel_t 的摘要说明。
	/// </summary>
	public class rolemateriel_t : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by their string form, which these comparisons expect to be
			// "ToolbarButton - " followed by the button id.
			if(sender.ToString()=="ToolbarButton - btnQuery")
			{
				Session.Add("Event","Query_m");
				brametra.JSUtil.SubmitForm(this,"parent.frames['frame_m'].rolemateriel_m");
			}
			else if(sender.ToString()=="ToolbarButton - btnExit")
			{
				Session.Add("Event", "cancle");
				brametra.JSUtil.SubmitForm(this,"parent.frames['frame_b'].rolemateriel_b");
			}
			else if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\Production\\Query\\rolemateriel.htm"))
				{
					brametra.JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/help/Production\\Query"+ "/" + "rolemateriel.htm", 250);
					return;
				}
				else
				{
					if (DBUtil.IsHelpExists("Production\\Query" + "/" + "rolemateriel.aspx"))
					{
						JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=Production\\Query" + "/" + "rolemateriel.aspx", 250);
						return;
					}
				}
				JSUtil.Alert(this, new ZenberiaDataBase().Info(1400));
			}
		}
	}
}
