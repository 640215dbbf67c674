/*
 * Toolbar frame over the classification grid. It opens the search and filter dialogs, switches
 * their buttons between their own label and 全部, and drives the grid in frame_main by storing
 * Session["Event"] and resubmitting public_main. After a dialog stores an event, public_top is
 * resubmitted; its load sees Search or Filter, relabels that button and submits public_main, which
 * runs the query and clears the event. The button text itself holds the toggle state.
 */
namespace brametra.SalesOrder.Price
{
    using System;
    using System.Web;
    using brametra.CustomControl;
    using Microsoft.Web.UI.WebControls;

    public class public_top : System.Web.UI.Page
    {
       
        protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
        protected brametra.CustomControl.DialogDblMaxMin DialogDblMaxMin1;
		

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			if(!IsPostBack)//设置菜单权限
			{
				UIUtil.AdjustToolbar(this.Toolbar1 , Session["uid"].ToString(), "68");
			    
				if (Session["nMenuNO"] != null)//设置dialog的大小
				{
					string strSize;
					string[] strArraySize;
					// The stored size is read as "width,height,max". For example, "800,600,max"
					// gives a maximised dialog of 800 by 600 with left and top at -1; any other
					// shape, or no size at all, leaves the dialog unchanged.
					strSize = DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString());
					if (strSize != null)
					{
						strArraySize = strSize.Split(',');
						if (strArraySize.GetUpperBound(0) == 2 && strArraySize[2].ToLower() == "max")//使友好对话框全屏
						{
							this.DialogDblMaxMin1.IsDialogMax = true;
							this.DialogDblMaxMin1.DialogLeft = -1;
							this.DialogDblMaxMin1.DialogTop = -1;
							// A part that is not a number is ignored, and that dimension keeps its
							// current value.
							try
							{
								this.DialogDblMaxMin1.DialogWidth = Int32.Parse(strArraySize[0]);
							}
							catch{}
							try
							{
								this.DialogDblMaxMin1.DialogHeight = Int32.Parse(strArraySize[1]);
							}
							catch{}
						}
					}
				}
			}
			// An Event given in the query string is copied into the session and handled below like
			// one stored by a dialog. A script also points the form's action at public_top.aspx.
			if (Request.QueryString["Event"] != null)
			{
				
				Session.Add("Event",Request.QueryString["Event"]);
				JSUtil.ExecuteBlock(this, "public_top.action=\"public_top.aspx\"");
			}

			// The event is not cleared here; public_main clears it after running the query.
			if(Session["Event"]!=null)
			{
				ToolbarButton tlbButton;
				switch(Session["Event"].ToString())
				{
					case "Search":
						tlbButton = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
						tlbButton.Text = "全部";
						tlbButton.ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].public_main");
						break;
					
					case "Filter":
						tlbButton = UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
						tlbButton.Text = "全部";
						tlbButton.ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].public_main");
						break;
				
					default:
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
		private void Toolbar1_ButtonClick(Object sender, System.EventArgs e)
		{
		    //退出
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
				return;
			}
			
			if(sender.ToString()=="ToolbarButton - btnSearch")//搜索or全部
			{
				ToolbarButton tlbButton = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
				if (tlbButton == null)
					return;
				// The label 搜索 means no search is active: the dialog is opened and this frame is
				// resubmitted, so its next load picks up the event the dialog stores. Otherwise a
				// search is showing, so the label is reset and public_main is told to show all
				// rows.
				if(tlbButton.Text == "搜索")
				{
					
					JSUtil.OpenDialog(this,"../../BaseInfo/UserManage/sys_user_search_dialog.aspx",240,180,"public_top");
					JSUtil.SubmitForm(this, "public_top");
				}
				else
				{
					tlbButton.Text = "搜索";
					tlbButton.ImageUrl = "../../images/search.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].public_main");
				}
				return;
			}

			if(sender.ToString()=="ToolbarButton - btnFilter")//筛选or全部
			{	
				ToolbarButton tlbButton = UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
				if (tlbButton == null)
					return;
				// Same toggle as the search button, using the filter dialog.
				if(tlbButton.Text == "筛选")
				{
					//打开对话框
					JSUtil.OpenDialog(this,"public_filter_dialog.aspx",380,310,"public_top");
					JSUtil.SubmitForm(this, "public_top");
				}
				else
				{
					tlbButton.Text = "筛选";
					tlbButton.ImageUrl = "../../images/filter.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].public_main");
				}
				return;
			}
	

			//获取帮助
			if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				// Help is looked up first as a static file under the application's help folder,
				// then through DBUtil.IsHelpExists. If neither exists, the message from hdb.Info
				// is shown.
				string szPath,szPath2;
				szPath = this.Server.MapPath(Request.ApplicationPath);				
				szPath +="\\help\\ProductData\\BillOfMaterials\\public.htm";
				if(System.IO.File.Exists(szPath))
				{
					JSUtil.OpenIEWindowRight(this,"../../help/ProductData/BillOfMaterials/public.htm",250);
					return;
				}
				szPath2="ProductData/BillOfMaterials/public.aspx";
				if(DBUtil.IsHelpExists(szPath2))
				{	
					JSUtil.OpenIEWindowRight(this,"../../help.aspx?FileName="+szPath2,250);
					return;
				}
				
				ZenberiaDataBase hdb= new ZenberiaDataBase();
				JSUtil.Alert(this,hdb.Info(1400));	
						
				return;
			}

	}
	}
}
