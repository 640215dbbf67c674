/*
 * Drives a frameset from a toolbar page that sits in one of its frames. Picking a kind in the
 * drop-down resizes the frameset, points the main-top and left frames (and, for the third kind,
 * the main-down frame) at that kind's pages, and then opens a range dialog whose result goes to
 * the form in the left frame. The Query button reopens the same dialog for the current kind
 * without reloading any frame. Exit closes the window, and Help opens a static help page if one
 * exists, otherwise help registered in the database. Every request first requires a non-empty
 * session uid.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.inventory.Query
{
	/// <summary>
	/// circs_top 的摘要说明。
	/// </summary>
	public class circs_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected Microsoft.Web.UI.WebControls.ToolbarDropDownList DDLKind;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			DDLKind.SelectedIndexChanged += new EventHandler(DDLKind_SelectedIndexChanged);
		
			if (Session["uid"]==null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
		}

		private void DDLKind_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (DDLKind.SelectedIndex == 2)
				JSUtil.ExecuteBlock(this,"parent.frameset_resize('C')");
			else
				JSUtil.ExecuteBlock(this,"parent.frameset_resize('A')");

			if (DDLKind.SelectedIndex == 0) 
			{
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"circs_mainA.aspx\"");
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_left\"].location=\"circs_leftA.aspx\"");
				// The URL, size and form name must match the page just loaded into the left frame.
				// For index 0 that is circs_leftA.aspx, whose form circs_leftA receives the range.
				OpenWhenLoaded("query_goods.aspx",350,180,"circs_leftA");
			}

			if (DDLKind.SelectedIndex == 1) 
			{
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"circs_mainB.aspx\"");
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_left\"].location=\"circs_leftB.aspx\"");
				OpenWhenLoaded("query_GDepot.aspx",380,240,"circs_leftB");
			}

			if (DDLKind.SelectedIndex == 2) 
			{
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"circs_mainC.aspx\"");
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"circs_main_down.aspx\"");
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_left\"].location=\"circs_leftC.aspx\"");
				OpenWhenLoaded("query_GDepot.aspx",380,240,"circs_leftC");
			}
		}

		// The range dialog opens once the left frame holds the list it hands the range to: opened while that
		// frame still loads, its return found no list to post (and a browser held the frame's load while
		// the pop-up opened), so the range stayed in the session for the next list opened.
		private void OpenWhenLoaded(string url,int width,int height,string form)
		{
			// The emitted script retries itself every 200 ms until the left frame's document is
			// complete and has the named form, then calls JSU.dialog. For form "circs_leftB" the
			// target becomes parent.frames["frame_left"].circs_leftB.
			JSUtil.ExecuteBlock(this,"(function q(){var d=parent.frames[\"frame_left\"].document;if(d.readyState!=\"complete\"||!d.forms[\""+form+"\"]){window.setTimeout(q,200);return;}"
				+"JSU.dialog(\""+url+"\","+width+","+height+",\"parent.frames[\\\"frame_left\\\"]."+form+"\",null);})();");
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
			// Buttons are told apart by the sender's ToString, "ToolbarButton - " plus the button
			// ID, so renaming a button ID silently disables its branch.
			if (sender.ToString() == "ToolbarButton - btnExit") 
			{
				JSUtil.CloseWindow(this);
				return;
			}

			if (sender.ToString() == "ToolbarButton - btnQuery") 
			{
				// These URL, size and target triples repeat those in DDLKind_SelectedIndexChanged
				// and must stay in step with them. Here the dialog opens at once, with no wait for
				// the frame to load.
				if (DDLKind.SelectedIndex == 0) 
					JSUtil.OpenDialog(this,"query_goods.aspx",350,180,"parent.frames[\"frame_left\"].circs_leftA");

				if (DDLKind.SelectedIndex == 1) 
					JSUtil.OpenDialog(this,"query_GDepot.aspx",380,240,"parent.frames[\"frame_left\"].circs_leftB");

				if (DDLKind.SelectedIndex == 2) 
					JSUtil.OpenDialog(this,"query_GDepot.aspx",380,240,"parent.frames[\"frame_left\"].circs_leftC");
				
				return;
			}

			if (sender.ToString() == "ToolbarButton - btnHelp") 
			{
				// The static file under the application's help folder takes priority over help
				// registered through DBUtil. If neither exists, the user gets an alert.
				if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\inventory\\Query\\circs.htm"))
					JSUtil.OpenIEWindowRight(this,"../../help/inventory/Query/circs.htm",250);
				else if (DBUtil.IsHelpExists("inventory/Query/circs.aspx"))
					JSUtil.OpenIEWindowRight(this,(Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=inventory/Query/circs.aspx"),250);
				else
					JSUtil.Alert(this,"帮助不存在！");
			}
		}
	}
}
