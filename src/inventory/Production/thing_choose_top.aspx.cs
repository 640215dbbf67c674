/*
 * Runs the toolbar of a choosing page that works with a main frame: it sends users without a uid
 * to the login page, keeps the caller's filter string in view state, and enables 确定 only once a
 * selection is in session. Clicks close the window, pass the selection back through session, or
 * switch the search and filter buttons between opening their dialogs and resubmitting the main
 * frame to show everything.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra;
using brametra.CustomControl;
using Microsoft.Web.UI.WebControls;

namespace brametra.inventory.Production
{
	public class thing_choose_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			if (!Page.IsPostBack)
			{
				// First load drops any earlier selection, so 确定 starts disabled, and keeps
				// Session["strWhere"] (or "" when it is missing) for the filter button to hand
				// back later.
				Session["Selection"] = null;
				if (Session["strWhere"]!=null)
				{
					ViewState["strWhere"]=Session["strWhere"];
				}
				else
				{
					ViewState["strWhere"]="";
				}
			}

			if(Session["Selection"] == null)
			{
				UIUtil.EnableToolbarButton(Toolbar1,"确定",false);
			}
			else
			{
				UIUtil.EnableToolbarButton(Toolbar1,"确定",true);
			}

			//如果执行查询、筛选操作，则置全部按钮为可用状态
			if(Session["Event"] != null)
			{
				// After a search or a filter, that button's caption becomes 全部 and the main
				// frame's form is submitted; the click handler later reads this caption as its
				// state.
				switch(Session["Event"].ToString())
				{
					case "Search":
						ToolbarButton btnShowAll = (Microsoft.Web.UI.WebControls.ToolbarButton)Toolbar1.Items[1];
						((ToolbarLabel)btnShowAll ).Text = "全部";
						((ToolbarLabel)btnShowAll ).ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].thing_choose_main");
						break;
					case "Filter":
						btnShowAll = (Microsoft.Web.UI.WebControls.ToolbarButton)Toolbar1.Items[2];
						((ToolbarLabel)btnShowAll ).Text = "全部";
						((ToolbarLabel)btnShowAll ).ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].thing_choose_main");
						break;
					default:
						break;
				}
			}
		}
		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the sender's ToString text, so a changed button ID matches
			// no branch.
			if(sender.ToString() == "ToolbarButton - btnExit" )
			{
				JSUtil.CloseWindow(this);
				return;
			}
			else if(sender.ToString() == "ToolbarButton - btnConfirm" )
			{
				Session["thingNumber"]=Session["Selection"];//记住产品代码
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
			}

			ToolbarButton btnShowAll = (Microsoft.Web.UI.WebControls.ToolbarButton)Toolbar1.Items[1];

			//搜索
			if(sender.ToString() == "ToolbarButton - btnSearch" )
			{
				// The caption works as a toggle: anything but 搜索 (such as 全部) is reset to 搜索,
				// Event is set to ShowAll and the main frame is resubmitted; 搜索 opens the search
				// dialog instead.
				if(((ToolbarLabel) btnShowAll).Text != "搜索")//点击“搜索”弹出对话框
				{
					 ((ToolbarLabel) btnShowAll ).Text = "搜索";
					 ((ToolbarLabel) btnShowAll ).ImageUrl = "../../images/search.png";
					//设置标志
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].thing_choose_main");
				}
				else
				{
					JSUtil.OpenDialog(this,"../Purchase/search_dialog.aspx",280,120,"parent.frames[\"frame_top\"].thing_choose_top");
					return;
				}
			}

			btnShowAll = (Microsoft.Web.UI.WebControls.ToolbarButton)Toolbar1.Items[2];
			//筛选
			if(sender.ToString() == "ToolbarButton - btnFilter" )
			{
				if(((ToolbarLabel) btnShowAll ).Text != "筛选")//点击“筛选”弹出筛选窗口
				{
					((ToolbarLabel) btnShowAll ).Text = "筛选";
					((ToolbarLabel) btnShowAll ).ImageUrl = "../../images/filter.png";
					//设置标志
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].thing_choose_main");
				}
				else
				{
					// The saved filter string goes back into session just before the filter dialog
					// opens.
					Session["strWhere"]=ViewState["strWhere"];
					JSUtil.OpenDialog(this,"thing_choose_filter_dialog.aspx",385,320,"parent.frames[\"frame_top\"].thing_choose_top");
				}
			}
		}

	}
}
