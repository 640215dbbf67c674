/*
 * Code-behind for the top toolbar frame of a stuff-selection page. It sends sessions without a
 * user id to the login page. On first load it trims toolbar buttons by the user's permissions and
 * sizes the dialog control from the menu's stored setting. Session values carry state between
 * loads: "TreeClick" enables Search and Filter, and "Event" records the mode that dialogs or the
 * error page return. Button clicks either open a dialog or reset the mode and resubmit the form in
 * the main frame.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;

using Microsoft.Web.UI.WebControls;
using System.IO;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using CrystalDecisions.Web;
using CrystalDecisions.ReportSource;

namespace brametra.Production.Order
{
	public class selectstuff_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected brametra.CustomControl.DialogDblMaxMin DialogDblMaxMin1;

		// 页面加载
		private void Page_Load(object sender, System.EventArgs e)
		{
			#region 检查session["uid"]是否存在
			// A missing or empty user id ends the request here, so later code can call
			// Session["uid"].ToString() safely.
			if (Session["uid"]==null || Session["uid"].ToString()=="") 
			{
				Response.Redirect (Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End ();
			}
			#endregion

			// 在此处放置用户代码以初始化页面
			#region 在第一次打开页面时
			if(!IsPostBack)
			{
				#region 根据用户权限,重设工具条上的功能按钮
				UIUtil.AdjustToolbar (this.Toolbar1,Session["uid"].ToString(),"68");
				#endregion 

				#region 根据菜单项设置的效果,重设新建窗口的效果(为全局最大化只对此用户有效,因此不作处理)
				if (Session["nMenuNO"] != null)
				{
					string strMenuDialogSize=DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString());
					if (strMenuDialogSize != null)
					{
						// The setting is read as "width,height,max". For example, "800,600,max"
						// gives a maximized dialog of 800 by 600.
						string[] MenuDialogSize=strMenuDialogSize.Split (new char[1]{','});
						// GetUpperBound(0) == 2 requires exactly three parts. Any other count, or
						// a third part other than "max", leaves the control's defaults unchanged.
						if (MenuDialogSize.GetUpperBound(0) == 2 && MenuDialogSize[2].ToLower()=="max")
						{
							this.DialogDblMaxMin1.IsDialogMax =true;
							this.DialogDblMaxMin1.DialogLeft =-1;
							this.DialogDblMaxMin1.DialogTop =-1;
							// A non-numeric width or height is ignored, so the control keeps its
							// previous size.
							try
							{
								this.DialogDblMaxMin1.DialogWidth = Int32.Parse (MenuDialogSize[0]);
								
							}
							catch
							{}
							try
							{
								this.DialogDblMaxMin1.DialogHeight = Int32.Parse (MenuDialogSize[1]);
								
							}
							catch
							{}
						}
					}
				}
				#endregion
			}
			#endregion

			#region 树形结构有选择项发生
			if (Session["TreeClick"] != null)
			{
				UIUtil.EnableToolbarButtonByID(this.Toolbar1,"btnSearch",true);		
				UIUtil.EnableToolbarButtonByID(this.Toolbar1,"btnFilter",true);		
				// Removing the flag means the buttons are enabled once for each time the flag is
				// set.
				Session.Remove("TreeClick");
			}
			#endregion		

			#region 第1次刷新
			// This runs after the TreeClick block, so on a first load the buttons end up disabled
			// regardless.
			if(!IsPostBack)
			{
				UIUtil.EnableToolbarButtonByID(this.Toolbar1,"btnSearch",false);		
				UIUtil.EnableToolbarButtonByID(this.Toolbar1,"btnFilter",false);		
			}
			#endregion

			#region 当错误处理页面传回参数
			// The returned event is stored in the session. The form action is reset to the bare
			// page, so the next submit drops the query string.
			if(Request.QueryString["Event"]!=null)
			{
				Session.Add("Event",Request.QueryString["Event"]);
				JSUtil.ExecuteBlock(this,"selectstuff_top.action=\"selectstuff_top.aspx\"");
			}
			#endregion
			
			// The shown code never removes "Event", so the same case runs on every load until
			// another value replaces it. "ShowAll" matches no case here.
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					case "Search":
						#region 只执行一句刷新
						Microsoft.Web.UI.WebControls.ToolbarButton tCheck = UIUtil.GetToolbarButtonByID(this.Toolbar1,"btnSearch");
						// The "全部" label is what Toolbar1_ButtonClick later reads as the
						// active-search state.
						tCheck.Text="全部";
						tCheck.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].selectstuff_main");
						#endregion	
	
						break;
					case "Filter":
						#region 只执行一句刷新
						tCheck = UIUtil.GetToolbarButtonByID(this.Toolbar1,"btnFilter");
						tCheck.Text="全部";
						tCheck.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].selectstuff_main");
						#endregion
						break;
				}
			}
		}
		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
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
		
		/// <summary>
		/// Buttons are identified by sender.ToString(), which matches the text "ToolbarButton - "
		/// followed by the button id.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				#region 关闭浏览器窗口
				JSUtil.CloseParent (this);
				#endregion
			}
				
			if(sender.ToString()=="ToolbarButton - btnSearch")
			{
				#region 判断状态
				Microsoft.Web.UI.WebControls.ToolbarButton tCheck = UIUtil.GetToolbarButtonByID(this.Toolbar1,"btnSearch");
				if(tCheck==null) return;
				#endregion
			
				#region "搜索"
				// The label doubles as state. "搜索" opens the search dialog, while any other text
				// clears the active search and shows all rows in the main frame.
				if(tCheck.Text=="搜索")
				{
					
					JSUtil.OpenDialog(this,"../../BaseInfo/UserManage/sys_user_search_dialog.aspx",240,180,"selectstuff_top");
					

					JSUtil.SubmitForm(this,"selectstuff_top");
				}
				#endregion
				#region "全部"
				else
				{	
					tCheck.Text="搜索";
					tCheck.ImageUrl="../../images/search.png";
					Session.Add("Event","ShowAll");
				
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].selectstuff_main");
				}
				#endregion									
			}

			if(sender.ToString()=="ToolbarButton - btnFilter")
			{
				#region 判断状态
				Microsoft.Web.UI.WebControls.ToolbarButton tCheck = UIUtil.GetToolbarButtonByID(this.Toolbar1,"btnFilter");
				if(tCheck==null) return;
				#endregion
			
				#region "筛选"
				if(tCheck.Text=="筛选")
				{
					
				
					// The dialog targets this frame, and the immediate submit reloads it so
					// Page_Load can act on what the dialog returned.
					JSUtil.OpenDialog(this,"public_filter_dialog.aspx",380,310,"selectstuff_top");

					JSUtil.SubmitForm(this,"selectstuff_top");
				}
				#endregion
				#region "全部"
				else
				{	
					tCheck.Text="筛选";
					tCheck.ImageUrl="../../images/filter.png";
					Session.Add("Event","ShowAll");
				
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].selectstuff_main");
				}
				#endregion				
			}

			if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				#region 打开帮助文档
				// The static help file on disk is tried first, then help stored in the database.
				// If neither exists, an alert shows message 1400.
				if(File.Exists(Server.MapPath("\\brametra")+"\\help\\ProductData\\BillOfMaterials\\selectstuff.htm"))
				{
					JSUtil.OpenIEWindowRight(this,"../../help/ProductData/BillOfMaterials/selectstuff.htm",250);
				}
				else
				{
					if(DBUtil.IsHelpExists("ProductData/BillOfMaterials/selectstuff.aspx"))
					{
						JSUtil.OpenIEWindowRight(this,"../../help.aspx?FileName=ProductData/BillOfMaterials/selectstuff.aspx",250);				
					}
					else
					{
						JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));					
					}
				}
				#endregion
			}
		}
	}
}
