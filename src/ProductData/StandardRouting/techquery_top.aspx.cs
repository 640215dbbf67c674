/*
 * Handles the routing query's toolbar. Each button records its request in Session["Event"] and
 * submits another frame's form, and that frame reads the key. 查询 goes to the middle frame, while
 * show-all, output and print go straight to the main frame. Page_Load also sizes the dialog from
 * the menu's stored setting. After a search or filter dialog has set Event, it switches that
 * button to 全部 and submits the main frame.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.ProductData.StandardRouting
{
	/// <summary>
	/// Toolbar frame of the routing query (工艺查询), as workreport_top is of the work report: 查询
	/// submits the middle frame, which hands the material range and operation types to the main
	/// frame; search, filter, setup, output and print set Session["Event"] for the main frame.
	/// </summary>
	public class techquery_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected brametra.CustomControl.DialogDblMaxMin DialogDblMaxMin1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"] == null||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
			if (Session["nMenuNO"] != null)
			{
				string wetmpstr = DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString());
				if (wetmpstr != null)
				{
					// The setting holds a width, a height and a mode. It changes the dialog only
					// when it has exactly three parts and the third is "max" in any case; for
					// example, "800,600,MAX" gives width 800 and height 600 with left and top at
					// -1.
					string[] wetmp = wetmpstr.Split(',');
					if (wetmp.GetUpperBound(0) == 2 && wetmp[2].ToLower() == "max")
					{
						DialogDblMaxMin1.IsDialogMax = true;
						DialogDblMaxMin1.DialogLeft = -1;
						DialogDblMaxMin1.DialogTop = -1;
						// Each size is parsed separately, so an unreadable width leaves the
						// control's width unchanged but still sets the height.
						try
						{
							DialogDblMaxMin1.DialogWidth = int.Parse(wetmp[0]);
						}
						catch{}
						try
						{
							DialogDblMaxMin1.DialogHeight = int.Parse(wetmp[1]);
						}
						catch{}
					}
				}
			}
			// 搜索或筛选对话框返回后,按钮改为"全部",再次点击显示全部
			if (Session["Event"] != null)
			{
				if (Session["Event"].ToString() == "Search" || Session["Event"].ToString() == "Filter")
				{
					ToolbarButton tb = UIUtil.GetToolbarButtonByID(Toolbar1, Session["Event"].ToString() == "Search" ? "btnSearch" : "btnFilter");
					if (tb == null)
					{
						return;
					}
					tb.Text = "全部";
					tb.ImageUrl = "../../images/all.png";
					JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].techquery_main");
				}
			}
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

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
			}
			else if (sender.ToString() == "ToolbarButton - btnQuery")
			{
				Session.Add("Event","Query");
				JSUtil.SubmitForm(this, "parent.frames[\"frame_middle\"].techquery_middle");
			}
			else if (sender.ToString() == "ToolbarButton - btnSearch" || sender.ToString() == "ToolbarButton - btnFilter")
			{
				bool search = sender.ToString() == "ToolbarButton - btnSearch";
				ToolbarButton tb = UIUtil.GetToolbarButtonByID(Toolbar1, search ? "btnSearch" : "btnFilter");
				if (tb == null)
				{
					return;
				}
				// The label holds the state. The search button reads 搜索 and the filter button 筛选
				// until a dialog returns, after which Page_Load sets 全部. A click in that state
				// restores the button's own label and shows all rows.
				if (tb.Text == "搜索")
				{
					JSUtil.OpenDialog(this, "techquery_search_dialog.aspx", 240, 100, "techquery_top");
				}
				else if (tb.Text == "筛选")
				{
					JSUtil.OpenDialog(this, "techquery_filter_dialog.aspx", 380, 310, "techquery_top");
				}
				else
				{
					tb.Text = search ? "搜索" : "筛选";
					tb.ImageUrl = search ? "../../images/search.png" : "../../images/filter.png";
					Session.Add("Event", "ShowAll");
					JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].techquery_main");
				}
			}
			else if (sender.ToString() == "ToolbarButton - btnSetup")
			{
				// The setup dialog is opened with the main frame's form as its last argument,
				// whereas search and filter pass this page.
				JSUtil.OpenDialog(this,"techquery_setup_dialog.aspx",380,290,"parent.frames[\"frame_main\"].techquery_main");
			}
			else if(sender.ToString() == "ToolbarButton - btnOutput" || sender.ToString() == "ToolbarButton - btnPrint")
			{
				Session.Add("Event", sender.ToString() == "ToolbarButton - btnOutput" ? "Output" : "Print");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].techquery_main");
			}
			else if(sender.ToString() == "ToolbarButton - btnHelp")
			{
				// Help is looked for first as a static page under the application's help folder,
				// then as a help entry in the database. If neither exists, message 1400 from
				// ZenberiaDataBase.Info is shown.
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+@"\help\ProductData\StandardRouting\techquery.htm"))
				{
					JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + @"/help/ProductData/StandardRouting/techquery.htm", 250);
				}
				else if(DBUtil.IsHelpExists("ProductData/StandardRouting/techquery.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=ProductData/StandardRouting/techquery.aspx", 250);
				}
				else
				{
					JSUtil.Alert(this, new ZenberiaDataBase().Info(1400));
				}
			}
		}
	}
}
