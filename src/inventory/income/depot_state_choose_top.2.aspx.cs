/*
 * Toolbar of a choose dialog whose 确定 button is enabled only while Session Selection is set, and
 * Selection is cleared on the first request. Confirm copies Selection into thingNumber, sets the
 * return value and closes the window. The search button either opens search_dialog.aspx or, once a
 * search has run, sets Event to ShowAll and resubmits the main frame.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Microsoft.Web.UI.WebControls;

using System.Net.Sockets;


namespace brametra.inventory.income
{
	public class depot_state_choose_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();	
			}

			if(!this.Page.IsPostBack)
			{
				// Clearing Selection on the first request keeps 确定 disabled until a selection is
				// stored.
				Session["Selection"]=null;
			}

			if(Session["Selection"]==null)
			     UIUtil.EnableToolbarButton(Toolbar1,"确定",false);
			else
			     UIUtil.EnableToolbarButton(Toolbar1,"确定",true);

			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					// After a search the button switches to 全部, so its next click shows all rows
					// again.
					case "Search":
					{
						ToolbarButton tb=(ToolbarButton)Toolbar1.Items[1];
						tb.Text="全部";
						tb.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].depot_state_choose_main");
						break;
					 }

				}
			}
		}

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

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btn_Exit")
			{
				JSUtil.CloseWindow(this);
				return;
			}

			if(sender.ToString()=="ToolbarButton - btn_Confirm")
			{
				Session["thingNumber"]=Session["Selection"];
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
			}

			// Item 1 is the search button; its text, 搜索 or 全部, decides between opening the search
			// dialog and restoring the full list.
			ToolbarButton tb=(ToolbarButton)Toolbar1.Items[1];
			if(sender.ToString()=="ToolbarButton - btn_Search")
			{
				if(tb.Text=="搜索")
				{
					JSUtil.OpenDialog(this,"search_dialog.aspx",320,140,"parent.frames[\"frame_top\"].depot_state_choose_top");
					
				}
				else
				{
					tb.Text="搜索";
					tb.ImageUrl="../../images/search.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].depot_state_choose_main");
				}
			}

		}

	}

}
