/*
 * Toolbar page in frame_top of the shipment-number chooser, paired with bodNumber_choose_main
 * through the session. A first load clears Session Selection, and every load enables 确定 only while
 * a selection exists. Confirm copies Selection into Session BodID, sets window.returnValue to
 * SubmitForm and closes the window; Exit closes it without setting either. Search toggles on its
 * text: 搜索 opens a dialog, and 全部 resets the button and posts ShowAll.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.SalesOrder.Invoice
{
	/// <summary>
	/// bodNumber_choose_top 的摘要说明。
	/// </summary>
	public class bodNumber_choose_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			if (!this.Page.IsPostBack)
			{
				// Clearing on first load keeps a pick from an earlier use of the window from
				// enabling 确定.
				Session["Selection"]=null; 
			}
			//按钮可用性设置
			if (Session["Selection"] == null) 
				UIUtil.EnableToolbarButton(this.Toolbar1,"确定",false);
			else UIUtil.EnableToolbarButton(this.Toolbar1,"确定",true);
			
			// Now handle Main window SubmitForm Event
			if (Session["Event"] != null)
			{
				switch(Session["Event"].ToString())
				{
					case "Search":
					{
						ToolbarButton tb = UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
						tb.Text="全部";
						tb.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].bodNumber_choose_main");
						break;
					}
					
				}
			}// End
			
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的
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
				JSUtil.CloseWindow(this);
				return;
			}
			
			if (sender.ToString() == "ToolbarButton - btnConfirm")
			{
				// This is the same key the main frame's double-click fills, so both ways of
				// choosing hand the caller one value.
				Session["BodID"]=Session["Selection"];
				
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
				
			}
			
			if (sender.ToString() == "ToolbarButton - btnSearch")
			{
				ToolbarButton tb = UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
				if (tb.Text=="搜索")
				{
					// The dialog is given the top frame as its target and the handler returns at
					// once, so the button keeps its 搜索 text until a Search event comes back in the
					// session.
					JSUtil.OpenDialog(this,
						"../../BaseInfo/UserManage/sys_user_search_dialog.aspx",
						320,
						140,
						"parent.frames[\"frame_top\"].bodNumber_choose_top");
					return;
				}
				else
				{
					tb.Text="搜索";
					tb.ImageUrl="../../images/search.png";

					//Send Event to Main
					Session.Add("Event", "ShowAll");
					JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].bodNumber_choose_main");
				}
				return;
			}
		}
	}
}
