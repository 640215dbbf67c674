/*
 * Runs the toolbar frame of the material picker and coordinates the other frames through session
 * flags. On first load it applies the user's button rights for menu "68" and maximises the dialog
 * when the menu's stored size ends in max. Search and Filter start disabled and are enabled when
 * public_main posts this frame after a tree click. Each of those buttons toggles: the first click
 * opens its dialog, and once the dialog has set Session["Event"], the button shows 全部 and
 * public_main is resubmitted. Clicking it again sets Event to ShowAll and restores the caption.
 */
using System;
using System.IO;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;
using System.Data.Sql;
using Microsoft.Web.UI.WebControls;

namespace brametra.SalesOrder.Order
{
	/// <summary>
	/// public_top 的摘要说明。
	/// </summary>
	public class public_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected brametra.CustomControl.DialogDblMaxMin DialogDblMaxMin1;
	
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

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null|| Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}

			// 按钮状态设置
			if (!IsPostBack)
			{
				UIUtil.AdjustToolbar(Toolbar1,Session["uid"].ToString(),"68");

				if (Session["nMenuNO"] != null)
				{
					string szMenuItemParam=DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString());
					if (szMenuItemParam!=null)
					{
						string[] szDialogSize=szMenuItemParam.Split(new char[]{','});
						// The size must have exactly three comma-separated parts, as in
						// "800,600,max"; a part that fails to parse is skipped and that dimension
						// keeps its current value.
						if (szDialogSize.GetUpperBound(0)==2 && szDialogSize[2].ToLower()=="max")
						{//状态全屏幕对话框
							DialogDblMaxMin1.IsDialogMax=true;
							DialogDblMaxMin1.DialogLeft=-1;
							DialogDblMaxMin1.DialogTop=-1;
							try
							{
								DialogDblMaxMin1.DialogWidth=int.Parse(szDialogSize[0]);
							}
							catch
							{
							}
							try
							{
								DialogDblMaxMin1.DialogHeight=int.Parse(szDialogSize[1]);
							}
							catch
							{
							}
						}
					}
				}
			}
			//从树型菜单进入该页面
			if (Session["TreeClick"]!=null)
			{
				// TreeClick is removed after use, so the buttons are enabled once per tree click.
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnSearch",true);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnFilter",true);
				Session.Remove("TreeClick");
			}
			//第一次触发页面，禁止搜索和筛选按钮
			if (!IsPostBack)
			{
				// This runs after the TreeClick check, so on a first load the buttons end up
				// disabled even when TreeClick is set.
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnSearch",false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnFilter",false);
			}

			// The Event query string is copied into the session, and the form action is reset to
			// the bare page so later posts no longer carry it.
			if(Request.QueryString["Event"]!=null)
			{
				// 如果是窗体提交事件
				Session.Add("Event",Request.QueryString["Event"] );
				JSUtil.ExecuteBlock(this,"public_top.action=\"public_top.aspx\"");
			}
			
			if(Session["Event"]!=null)
			{
				//根据各种事件的处理程序
				Microsoft.Web.UI.WebControls.ToolbarButton button;
				// Event is left in the session here so that public_main, which is resubmitted
				// next, handles it and clears it.
				switch(Session["Event"].ToString())
				{
					case "Search":
					{
						button=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");//官方的方式不好
						button.Text="全部";
						button.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].public_main");
						break;
					}
					case "Filter":
					{
						button=UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");//官方的方式不好
						button.Text="全部";
						button.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].public_main");
						break;
					}
				}
			}
		}
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
				return;
			}
			else if(sender.ToString()=="ToolbarButton - btnSearch")
			{
				//根据按钮标题执行不同操作
				//官方的方式不好
				Microsoft.Web.UI.WebControls.ToolbarButton button=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
				if (button==null)
				{
					return;
				}
				// The caption holds the state: 搜索 opens the dialog, and any other caption means
				// results are shown and the full list is restored.
				if (button.Text=="搜索")
				{
					//弹出搜索窗口
					JSUtil.OpenDialog(this,"../../BaseInfo/SaleInfo/salefee_search_dialog.aspx",240,180,"public_top");
					//子窗口用JS实现了后退功能
					JSUtil.SubmitForm(this,"public_top");//提交以保持当前视图状态（其实有没有都是一样的）
				}
				else
				{
					button.Text="搜索";
					button.ImageUrl="../../images/search.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].public_main");
				}
				return;
			}
			else if(sender.ToString()=="ToolbarButton - btnFilter")
			{
				Microsoft.Web.UI.WebControls.ToolbarButton button;
				button=UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");//官方的方式不好
				if (button==null)
				{
					return;
				}
				if (button.Text=="筛选")
				{//弹出筛选窗口
					JSUtil.OpenDialog(this,"public_filter_dialog.aspx",380,310,"public_top");
					JSUtil.SubmitForm(this,"public_top");
				}
				else
				{
					button.Text="筛选";
					button.ImageUrl="../../images/filter.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].public_main");
				}
				return;
			}
			else if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				// Help is looked up as a static file first, then through DBUtil.IsHelpExists, and
				// only if both fail is message 1400 shown.
				if (File.Exists(Server.MapPath("\\brametra")+"\\help\\ProductData\\BillOfMaterials\\public.htm"))
				{
					JSUtil.OpenIEWindowRight(this,"../../help/ProductData/BillOfMaterials/public.htm",250);
				}
				else
				{
					if (DBUtil.IsHelpExists("ProductData/BillOfMaterials/public.aspx"))
					{
						JSUtil.OpenIEWindowRight(this,"../../help.aspx?FileName=ProductData/BillOfMaterials/public.aspx",250);
					}
					else
					{
						JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
					}
				}
			}
			
		}

		
	}
}
