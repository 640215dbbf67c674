/*
 * Toolbar frame of the schedule query screen that passes button presses to its sibling frames
 * through Session["Event"]. Query sets "Query_m" and submits the roleschedule_m form in frame_m,
 * which checks the fields and loads the bottom frame. Exit sets "cancle" and submits the
 * roleschedule_b form in frame_b, which closes the window. Help falls back from a static page on
 * disk to a database help entry, then to a message.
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
	/// roleschedule_t 的摘要说明。
	/// </summary>
	public class roleschedule_t : System.Web.UI.Page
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
			if(sender.ToString()=="ToolbarButton - btnQuery")
			{
				Session.Add("Event","Query_m");
				brametra.JSUtil.SubmitForm(this,"parent.frames['frame_m'].roleschedule_m");
			}
			else if(sender.ToString()=="ToolbarButton - btnExit")
			{
				Session.Add("Event", "cancle");
				brametra.JSUtil.SubmitForm(this,"parent.frames['frame_b'].roleschedule_b");
			}
			else if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				// The disk check uses the physical application path, while the window is opened
				// with the virtual path.
				if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\Production\\Query\\roleschedule.htm"))
				{
					brametra.JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/help/Production\\Query"+ "/" + "roleschedule.htm", 250);
					return;
				}
				else
				{
					if (DBUtil.IsHelpExists("Production\\Query" + "/" + "roleschedule.aspx"))
					{
						JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=Production\\Query" + "/" + "roleschedule.aspx", 250);
						return;
					}
				}
				JSUtil.Alert(this, new ZenberiaDataBase().Info(1400));
			}
		}
	}
}
