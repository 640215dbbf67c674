/*
 * Runs the toolbar frame above public11_main. It enables, relabels and handles the search, filter,
 * exit and help buttons, and passes commands to the main frame through Session["Event"] and form
 * submits. Search and filter each toggle between opening their dialog and a "全部" state that asks
 * the main frame to show everything again. The frame reads the dialog size and mode for the
 * current menu from the database.
 */
using System;
using System.Web;
using brametra.CustomControl;

using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.UI;


namespace brametra.ProductData.BillOfMaterials
{
	public class public11_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected brametra.CustomControl.DialogDblMaxMin DialogDblMaxMin1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}			
			if(!IsPostBack)
			{
				// The toolbar is adjusted for the logged-in user on the first request only, and
				// then kept by view state.
				UIUtil.AdjustToolbar(Toolbar1,Session["uid"].ToString(),"68");
				if (Session["nMenuNO"]!=null)
				{
					string s=DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString());
					if (s!=null) {
						// The setting must split into exactly three parts ending in "max".
						// "800,600,max" gives a maximized dialog 800 wide and 600 high. A part
						// that does not parse leaves that size unchanged.
						string[] Sizes=s.Split(',');
						if (Sizes.GetUpperBound(0)==2 && Sizes[2].ToLower()=="max")
						{
							DialogDblMaxMin1.IsDialogMax=true;
							DialogDblMaxMin1.DialogLeft=-1;
							DialogDblMaxMin1.DialogTop=-1;
							try {DialogDblMaxMin1.DialogWidth=int.Parse(Sizes[0]);} catch {}
							try {DialogDblMaxMin1.DialogHeight=int.Parse(Sizes[1]);} catch {}
						}
					}
				}		
			}
			// TreeClick is set by the main frame when a category arrives. It is removed at once so
			// the buttons are enabled only for that one submit.
			if(Session["TreeClick"]!=null)
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnSearch",true);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnFilter",true);
				Session.Remove("TreeClick");
			}
			// This runs after the TreeClick block, so on a first request the buttons end disabled
			// even if the flag was present.
			if(!IsPostBack)
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnSearch",false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnFilter",false);
			}
			// The form action is reset to the bare page, so later submits no longer carry the
			// Event query string.
			if(Request.QueryString["Event"]!=null)
			{
				Session.Add("Event",Request.QueryString["Event"]);
				JSUtil.ExecuteBlock(this,"public1_top.action=\"public1_top.aspx\"");
			}
			// The event is left in the session for public11_main, which runs the query and then
			// clears it. Here the matching button only switches to its "全部" state.
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					case "Search":
						Microsoft.Web.UI.WebControls.ToolbarButton btnSearch=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
						btnSearch.Text="全部";
						btnSearch.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].public1_main");
						break;
					case "Filter":
						Microsoft.Web.UI.WebControls.ToolbarButton btnFilter=UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
						btnFilter.Text="全部";
						btnFilter.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].public1_main");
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
			this.Toolbar1.ButtonClick += new EventHandler(this.Toolbar1_ButtonClick);
					this.ID="public1_top";
					this.Load += new System.EventHandler(this.Page_Load);
				
		}
		#endregion

		/// <summary>
		/// Buttons are told apart by the string form of the sender, "ToolbarButton - " plus the
		/// button ID.
		/// </summary>
		private void Toolbar1_ButtonClick(Object sender, EventArgs e)
		{				
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);//关闭父框架
			}
			else if(sender.ToString()=="ToolbarButton - btnSearch")
			{
				Microsoft.Web.UI.WebControls.ToolbarButton btnOpen=
					UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
				if(btnOpen==null)
					return;
				// The label shows the state. "搜索" opens the search dialog and resubmits this
				// frame. Any other label means a search is active, so the button is restored and
				// the main frame is asked for all rows.
				if(btnOpen.Text=="搜索")
				{
					JSUtil.OpenDialog(this,"../../BaseInfo/SaleInfo/salefee_search_dialog.aspx",240,180,"public1_top");
			
					JSUtil.SubmitForm(this,"public1_top");
				}
				else
				{
					btnOpen.Text="搜索";
					btnOpen.ImageUrl="../../images/search.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].public1_main");
				}
			}
			else if(sender.ToString()=="ToolbarButton - btnFilter")
			{
				Microsoft.Web.UI.WebControls.ToolbarButton btnOpen=
					UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
				if(btnOpen==null)
					return;
				// The filter button follows the same toggle, with public_filter_dialog.aspx as its
				// dialog.
				if(btnOpen.Text=="筛选")
				{
					JSUtil.OpenDialog(this,"public_filter_dialog.aspx",380,310,"public1_top");
			
					JSUtil.SubmitForm(this,"public1_top");
				}
				else
				{
					btnOpen.Text="筛选";
					btnOpen.ImageUrl="../../images/filter.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].public1_main");
				}
			}
			else if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				// Help is looked up in order: a static page under the application's help folder,
				// then a help entry in the database, then a message from ZenberiaDataBase.
				if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\ProductData\\BillOfMaterials\\public.htm"))
				{
					JSUtil.OpenIEWindowRight(this,"../../help/ProductData/BillOfMaterials/public.htm",250);
				}
				else if (DBUtil.IsHelpExists("ProductData/BillOfMaterials/public.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,"../../CommonPage/Help.aspx?FileName=ProductData/BillOfMaterials/public.aspx",250);
				}
				else
				{
					ZenberiaDataBase hd=new ZenberiaDataBase();
					JSUtil.Alert(this,hd.Info(1400));
				}
			}
		}
	}
}
