/*
 * Top toolbar frame of the month-end page: it switches the main frame between two views and
 * forwards actions to it. The kind drop-down loads monthend_mainA.aspx for its first entry and
 * monthend_mainB.aspx for any other entry. Execute stores "Execute" in Session["Event"] and
 * submits the main frame's first form, which leaves that page to act on the event.
 */
using System;

namespace brametra.inventory.other
{
	public class monthend_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected Microsoft.Web.UI.WebControls.ToolbarDropDownList DDLKind;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// The handler is attached on every load rather than in InitializeComponent, so it is
			// in place whenever a postback raises the change event.
			DDLKind.SelectedIndexChanged += new EventHandler(DDLKind_SelectedIndexChanged);
		}

		private void DDLKind_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(DDLKind.SelectedIndex==0)
			{
				JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main\"].location = \"monthend_mainA.aspx\"");
				return;
			}
			JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main\"].location = \"monthend_mainB.aspx\"");
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
				return;
			}
			if(sender.ToString() == "ToolbarButton - btnExecute")
			{
				Session["Event"]="Execute";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].document.forms[0]");
			}
			if(sender.ToString() == "ToolbarButton - btnHelp")
			{
				// Help is looked up in order: a static file under the site's help folder, then
				// help stored for this page name; if neither exists, an alert is shown.
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + @"\help\inventory\other\monthend.htm"))
				{
					JSUtil.OpenIEWindowRight(this,
						"../../help/inventory/other/monthend.htm",
						250);
					return;
				}
				if(DBUtil.IsHelpExists("inventory/other/monthend.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,
						Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=" + @"inventory/other/monthend.aspx",
						250);
					return;
				}

				JSUtil.Alert(this,"帮助不存在！");

			}
		}

		#region Web Form Designer generated code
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
	}
}
