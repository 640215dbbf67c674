/*
 * Runs the toolbar of a top frame. A button is identified by comparing sender.ToString() with the
 * text "ToolbarButton - " followed by the button id. Exit closes the window. Recalculate stores a
 * "Yes" flag in session and re-posts the form in the mps_left frame. Save stores a separate flag,
 * and Help opens a help page. On a first (non-postback) request, Init removes the recalculate
 * flag, so a "Yes" left over from an earlier visit does not carry into this one.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using System.Data.SqlClient;
using System.IO;
using CrystalDecisions.Shared;
using System.Xml.XPath;

namespace brametra.PlanManage.MpsManage
{
	/// <summary>
	/// mpsmenu 的摘要说明。
	/// </summary>
	public class mpsmenu_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面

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
			this.Init += new System.EventHandler(this.mpsmenu_top_Init);

		}
		#endregion
		/// <summary>
		/// Each branch tests the sender text on its own. Exit returns early, and for any other
		/// button at most one test matches.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e) 
		{ 
			// 如果是退出
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);     // 关闭窗口并且不弹出确认窗口询问是否要保存
				return ;
			}

			ToolbarButton b;

			if(sender.ToString() == "ToolbarButton - btnReCulculate")
			{
				// The button is looked up again by id. If the lookup yields null, the handler
				// stops before any session value is written.
				b = UIUtil.GetToolbarButtonByID(Toolbar1, "btnReCulculate");
				if(b == null)
					return;

				// Session.Add replaces any existing value under this key. Submitting the left
				// frame's form makes that page post back while the flag is set.
				Session.Add("ReCulculate", "Yes");
				JSUtil.SubmitForm(this, "parent.frames[\"mps_left\"].mpsmenu_left");
			}

			if(sender.ToString() == "ToolbarButton - btnSaveVar")
			{
				b = UIUtil.GetToolbarButtonByID(Toolbar1, "btnSaveVar");
				if(b == null)
					return;

				// This branch only sets the flag and submits no frame. Unlike ReCulculate, Init
				// never clears this key.
				Session.Add("SaveVar", "Yes");
			}

			if(sender.ToString() == "ToolbarButton - btnHelp")
			{
				// Help is looked up in order: a static page under the path mapped from
				// "\brametra", then an entry known to DBUtil, and otherwise an alert.
				if(System.IO.File.Exists(Server.MapPath("\\brametra") + "\\help\\PlanManage\\MpsManage\\mpsmenu.htm"))
				{
					JSUtil.OpenIEWindowRight(this, "../../help/PlanManage/MpsManage/mpsmenu.htm", 400);
				}
				else if(DBUtil.IsHelpExists("mpsmenu.aspx"))
				{
					JSUtil.OpenIEWindowRight(this, "../../help.aspx?FileName=mpsmenu.aspx", 400,300);
				}
				else
				{
					JSUtil.Alert(this,"帮助不存在！");
				}
			}
		}

		private void mpsmenu_top_Init(object sender, System.EventArgs e)
		{
			// The reset runs only on the first request, so postbacks from the toolbar keep the
			// flag they set.
			if(!IsPostBack)
			{
				Session.Remove("ReCulculate");
			}
		}

	}
}
