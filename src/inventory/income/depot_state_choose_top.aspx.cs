/*
 * Runs the toolbar frame for the stock list, with a search toggle and an exit button. When Session
 * Event is Search, it relabels the search button 全部 and resubmits the main frame, which runs the
 * search and clears the event. Clicking 全部 sets Event to ShowAll and resubmits the main frame so
 * the full list returns.
 */
namespace brametra.inventory.income 
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Web.UI;
	using System.Data.SqlClient;
	using Microsoft.Web.UI.WebControls;
	using brametra.CustomControl;

	public class depot_state_choose_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected brametra.CustomControl.DialogDblMaxMin DialogDblMaxMin1;



		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}

			// Only Search is handled here; ShowAll is set by the click handler and acted on by the
			// main frame.
			if(Session["Event"]==null)
				return;
			switch(Session["Event"].ToString())
			{
				case "Search":
				{
					ToolbarButton btn_search = (ToolbarButton)Toolbar1.Items[0];
					btn_search.Text = "全部";
					btn_search.ImageUrl = "../../images/all.png";
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].depot_state_choose_main");
				}
					break;
				default:
					break;	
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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new EventHandler(this.Toolbar1_ButtonClick);
			this.ID = "depot_state_choose_top";
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
		
		private void Toolbar1_ButtonClick(object sender, EventArgs e) 
		{
			if(sender.ToString()== "ToolbarButton - btn_Exit") 
			{
				JSUtil.CloseWindow(this);
				return;
			}
			// Item 0's label holds the state: 搜索 opens the search dialog, and any other label
			// means a search is showing and the click resets it.
			if(sender.ToString()== "ToolbarButton - btn_Search") 
			{
				ToolbarButton tmp = (ToolbarButton)Toolbar1.Items[0];
				if(tmp.Text == "搜索")
				{
					JSUtil.OpenDialog(this,"search_dialog.aspx",320,140,"parent.frames[\"frame_top\"].depot_state_choose_top");					
				}
				else
				{
					tmp.Text = "搜索";
					tmp.ImageUrl = "../../images/search.png";	
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].depot_state_choose_main");
				}
			}
		}
	}
}
