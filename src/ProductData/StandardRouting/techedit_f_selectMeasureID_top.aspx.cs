/*
 * Toolbar frame of the gauge selection window. The search and filter buttons keep their state in
 * their label. With 搜索 or 筛选, a click opens the matching dialog; with 全部, it restores the label,
 * sets Session["xEvent"] to ShowAll and submits the main frame. When this page loads with xEvent
 * set to Search or Filter, it switches that button to 全部 and submits the main frame, whose
 * Page_Load runs the event and clears it.
 */
namespace brametra.ProductData.StandardRouting
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using Microsoft.Web.UI.WebControls;

	/// <summary>
	///		techedit_f_selectMeasureID_top 的摘要说明。
	/// </summary>
	public class techedit_f_selectMeasureID_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End(); 
				return;
			}
			// 在此处放置初始化页的用户代码
			if(Session["xEvent"] != null)
			{
				// xEvent is left set here because the main frame still has to read it after the
				// submit.
				switch(Session["xEvent"].ToString())
				{		
					case "Search":
						ToolbarButton ctlBtn = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
						if(ctlBtn == null ) break;
						ctlBtn.Text = "全部";
						ctlBtn.ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].techedit_f_selectMeasureID_main");
						break;
					case "Filter":
						ctlBtn = UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
						if(ctlBtn == null ) break;
						ctlBtn.Text = "全部";
						ctlBtn.ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].techedit_f_selectMeasureID_main");
						break;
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

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// The sender is identified by its ToString text, which is "ToolbarButton - " followed
			// by the button ID.
			if( sender.ToString()== "ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
				return;
			}
			else if( sender.ToString()== "ToolbarButton - btnSearch")
			{
				Microsoft.Web.UI.WebControls.ToolbarButton ctlBtn = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
				// Any label other than 搜索 is taken as the 全部 state that Page_Load sets.
				if(ctlBtn.Text == "搜索")
				{
					JSUtil.OpenDialog(this,"user_search_dialog.aspx",300,200,"techedit_f_selectMeasureID_top");
				}
				else
				{
					ctlBtn.Text = "搜索";
					ctlBtn.ImageUrl = "../../images/search.png";
					Session.Add("xEvent","ShowAll");
					JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].techedit_f_selectMeasureID_main");
				}
				return;
			}
			else if( sender.ToString()== "ToolbarButton - btnFilter")
			{
				Microsoft.Web.UI.WebControls.ToolbarButton ctlFilterBtn = UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
				if(ctlFilterBtn.Text == "筛选")
				{
					JSUtil.OpenDialog(this, "techedit_f_selectMeasureID_filter_dialog.aspx",500,400,"techedit_f_selectMeasureID_top");
				}
				else
				{
					ctlFilterBtn.Text = "筛选";
					ctlFilterBtn.ImageUrl = "../../images/filter.png";
					Session.Add("xEvent","ShowAll");
					JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].techedit_f_selectMeasureID_main");
				}
				return;
			}
		}
	}
}
