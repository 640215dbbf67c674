/*
 * The toolbar frame of the material picker, working with frame_main's public_main through Session
 * Event and form submits. On the first load it adjusts the toolbar for the user and menu "68",
 * sizes the dialog from the menu settings, and disables search and filter until a category click
 * sets TreeClick. Each of those buttons uses its label as state: 搜索/筛选 opens a dialog, while 全部
 * resets the label, sets Event to "ShowAll" and submits the main frame. When Event is "Search" or
 * "Filter", the button is relabelled 全部 and the main frame is submitted so it runs the query.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace brametra.Production.Order
{
	/// <summary>
	/// Summary description for public_top.
	/// </summary>
	public class public_top : System.Web.UI.Page
	{
		#region  DataMember 
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected brametra.CustomControl.DialogDblMaxMin DialogDblMaxMin1;
		#endregion
	
		#region 与事件无关的UI部分
		/// <summary>
		/// Page_Load runs the login check, then the first-load UI setup, the TreeClick handling and
		/// finally the dispatch on Session Event.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			#region   权限部分
			if(Session["uid"] == null  || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			#endregion

			#region  UI基本设置
			string   sDlgSize;
			string[] aDlgSize;
            if (!IsPostBack)
            {
                UIUtil.AdjustToolbar(Toolbar1, Session["uid"].ToString(), "68");
                if (Session["nMenuNO"] != null)
                {
                    sDlgSize = DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString());
                    if (sDlgSize != null)
                    {
                        // The setting reads "width,height,max"; only exactly three parts with
                        // "max" third, in any case, turn on max mode. For example, "800,600,MAX"
                        // gives 800 by 600 with left and top at -1, and a number that fails to
                        // parse leaves its property unchanged.
                        aDlgSize = sDlgSize.Split(new char[] { ',' });
                        if (aDlgSize.GetUpperBound(0) == 2 && aDlgSize[2].ToLower() == "max")
                        {
                            DialogDblMaxMin1.IsDialogMax = true;
                            DialogDblMaxMin1.DialogLeft = -1;
                            DialogDblMaxMin1.DialogTop = -1;
                            try
                            {
                                DialogDblMaxMin1.DialogWidth = int.Parse(aDlgSize[0]);
                            }
                            catch { }
                            try
                            {
                                DialogDblMaxMin1.DialogHeight = int.Parse(aDlgSize[1]);
                            }
                            catch { }
                        }
                    }
                }
            }

            // public_main sets TreeClick when a category is opened and submits this form. Removing
            // the flag makes the enable happen once.
            if (Session["TreeClick"] != null)
            {
                UIUtil.EnableToolbarButtonByID(Toolbar1, "btnSearch", true);
                UIUtil.EnableToolbarButtonByID(Toolbar1, "btnFilter", true);
                Session.Remove("TreeClick");
            }

			// This runs after the TreeClick block, so a first load always ends with both buttons
			// disabled.
			if (! IsPostBack)
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnSearch",false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnFilter",false);
			}

			// An Event in the query string is copied to session. The script points the form action
			// back at public_top.aspx so later submits lose the query string.
			if (Request.QueryString["Event"] != null)
			{
				Session.Add("Event",Request.QueryString["Event"]);
				JSUtil.ExecuteBlock(this,"public_top.action=\"public_top.aspx\"");
			}			
            #endregion
			// Event is not cleared here; public_main clears it after running the query.
			if (Session["Event"] != null)
			{
				switch (Session["Event"].ToString())
				{
					case "Search":
                        Microsoft.Web.UI.WebControls.ToolbarButton tbSearch = UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
						((Microsoft.Web.UI.WebControls.ToolbarLabel)tbSearch).Text     = "全部";
                        ((Microsoft.Web.UI.WebControls.ToolbarLabel)tbSearch).ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].public_main");
						break;
					case "Filter":
                        Microsoft.Web.UI.WebControls.ToolbarButton tbFilter = UIUtil.GetToolbarButtonByID(Toolbar1, "btnFilter");
                        ((Microsoft.Web.UI.WebControls.ToolbarLabel)tbFilter).Text     = "全部";
                        ((Microsoft.Web.UI.WebControls.ToolbarLabel)tbFilter).ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].public_main");
						break;
					default:
						break;
				}
			}

		}

		/// <summary>
		/// Exit closes the parent window, Search and Filter toggle by label, and Help opens the
		/// help page.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString()== "ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
				return ;
			}
			if (sender.ToString()== "ToolbarButton - btnSearch")
			{
                Microsoft.Web.UI.WebControls.ToolbarButton tb = UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
				if ( tb==null)
					return ;
				// When the label reads 搜索, no search is active, so the dialog opens. Otherwise the
				// label is reset and the full list is shown.
				if (((Microsoft.Web.UI.WebControls.ToolbarLabel)tb).Text=="搜索")
				{
					JSUtil.OpenDialog(this,"../../BaseInfo/UserManage/sys_user_search_dialog.aspx",240,180,"public_top");
					// Submitting this frame makes Page_Load read Session Event again.
					JSUtil.SubmitForm(this,"public_top");
				}
				else
				{
					((Microsoft.Web.UI.WebControls.ToolbarLabel)tb).Text     = "搜索";
                    ((Microsoft.Web.UI.WebControls.ToolbarLabel)tb).ImageUrl = "../../images/search.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].public_main");
				}
				return ;
			}
			if (sender.ToString()== "ToolbarButton - btnFilter")
			{
                Microsoft.Web.UI.WebControls.ToolbarButton tb = UIUtil.GetToolbarButtonByID(Toolbar1, "btnFilter");
				if ( tb==null)
					return ;
				if (((Microsoft.Web.UI.WebControls.ToolbarLabel)tb).Text=="筛选")
				{
					JSUtil.OpenDialog(this,"public_filter_dialog.aspx",380,310,"public_top");
					JSUtil.SubmitForm(this,"public_top");
				}
				else
				{
					((Microsoft.Web.UI.WebControls.ToolbarLabel)tb).Text     = "筛选";
                    ((Microsoft.Web.UI.WebControls.ToolbarLabel)tb).ImageUrl = "../../images/filter.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].public_main");
				}
				return ;
			}
			if (sender.ToString()== "ToolbarButton - btnHelp")
			{
                // Help is looked for first as a static htm page under the application, then as a
                // database help entry, and otherwise message 1400 is shown.
                if (System.IO.File.Exists(Server.MapPath(@"\brametra") + @"\help\ProductData\BillOfMaterials\public.htm"))
				{
                    JSUtil.OpenIEWindowRight(this, @"../../help/ProductData/BillOfMaterials/public.htm", 250);
				}
				else if (DBUtil.IsHelpExists("ProductData/BillOfMaterials/public.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,"../../help.aspx?FileName=ProductData/BillOfMaterials/public.aspx",250);
				}
				else
				{
                    ZenberiaDataBase zenberiaDataBase = new ZenberiaDataBase();
					JSUtil.Alert(this,zenberiaDataBase.Info(1400));
				}
				return ;
			}
			
		}
		#endregion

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
