/*
 * Toolbar frame that drives the address list in frame_main and shares state with it only through
 * Session. It reads Session["Selection"] to enable the confirm button, copies that value to
 * Session["thingNumber"] on confirm, and sets Session["Event"] before resubmitting frame_main.
 * After a Search or Filter event it relabels the matching button to 全部 and forwards the submit.
 * Pressing a relabeled button restores its label and asks frame_main for ShowAll.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Microsoft.Web.UI.WebControls;
using brametra.CustomControl;


namespace brametra.inventory.Adjust
{
	/// <summary>
	/// clientaddress_choose_top 的摘要说明。
	/// </summary>
	public class clientaddress_choose_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}

			if (!Page.IsPostBack)
			{
				if (Session["strWhere"]!=null) 
					ViewState["strWhere"]=Session["strWhere"];
				else 
					ViewState["strWhere"]="";
				// The selection is cleared on first load, so confirm starts disabled until the
				// main frame reports a row.
				Session["Selection"] = null;
			}
			
			if (Session["Selection"]==null)
				UIUtil.EnableToolbarButton(Toolbar1,"确定",false);
			else
				UIUtil.EnableToolbarButton(Toolbar1,"确定",true);
						
			// Unlike the main frame, this page does not clear Session["Event"]; it only forwards
			// the submit so frame_main runs the matching query and clears the command there.
			if (Session["Event"] != null)
			{
				switch (Session["Event"].ToString())
				{
					case "Search":
						// Items[1] is the button tested in the btnSearch branch. The label 全部
						// marks an active search, so the next click restores the full list.
						ToolbarButton tbFilter = (ToolbarButton) Toolbar1.Items[1];
						tbFilter.Text = "全部";
						tbFilter.ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].clientaddress_choose_main");
						break;
					case "Filter":
						ToolbarButton tbSearch = (ToolbarButton) Toolbar1.Items[2];
						tbSearch.Text = "全部";
						tbSearch.ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].clientaddress_choose_main");
						break;
				}
			}
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
				return;
			}
			if (sender.ToString() == "ToolbarButton - btnConfirm")
			{
				// Confirm copies the row chosen in frame_main into the key the main frame also
				// sets on double click. It does not return, but no later branch matches this
				// sender.
				Session["thingNumber"] = Session["Selection"];
				JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");		
				JSUtil.CloseWindow(this);
			}

			ToolbarButton tbFilter = (ToolbarButton) Toolbar1.Items[1];
			if (sender.ToString() == "ToolbarButton - btnSearch")
			{
				// The label holds the state: 搜索 opens the search dialog, which reports back to
				// this frame; any other label resets the button and requests ShowAll from
				// frame_main.
				if (tbFilter.Text == "搜索")
				{
					JSUtil.OpenDialog(this, "../Purchase/search_dialog.aspx", 280, 120, "parent.frames[\"frame_top\"].clientaddress_choose_top");
				}
				else
				{
					tbFilter.Text = "搜索";
					tbFilter.ImageUrl = "../../images/search.png";
					Session.Add("Event", "ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].clientaddress_choose_main");
				}
				return;
			}

			// Items[2] is the button tested in the btnFilter branch and relabeled on a Filter
			// event.
			ToolbarButton tbSearch = (ToolbarButton) Toolbar1.Items[2];
			if (sender.ToString() == "ToolbarButton - btnFilter")
			{
				if (tbSearch.Text == "筛选")
				{
					// The current base condition is put back into Session["strWhere"] before the
					// filter dialog opens.
					Session["strWhere"] = ViewState["strWhere"];
					JSUtil.OpenDialog(this, "clientaddress_choose_filter.aspx", 385, 320, "parent.frames[\"frame_top\"].clientaddress_choose_top");
				}
				else
				{
					tbSearch.Text = "筛选";
					tbSearch.ImageUrl = "../../images/filter.png";
					Session.Add("Event", "ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].clientaddress_choose_main");
				}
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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
