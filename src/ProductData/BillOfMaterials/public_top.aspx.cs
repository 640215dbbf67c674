/*
 * Drives the toolbar frame above the material list. On the first load it applies toolbar rights
 * and the stored dialog size, and disables Search and Filter. A tree click leaves TreeClick in the
 * session, and the next postback here enables both buttons. In their normal state Search and
 * Filter open a dialog and resubmit this frame. Once Session["Event"] holds Search or Filter, the
 * button becomes "全部" and the main frame's form is submitted so main.aspx runs the query. Clicking
 * "全部" sets ShowAll and restores the button.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using System.Data.SqlClient;
using System.Xml.XPath;

using Microsoft.Web.UI.WebControls;

namespace brametra.ProductData.BillOfMaterials
{
	/// <summary>
	///		public_top 的摘要说明。
	/// </summary>
	public class public_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected brametra.CustomControl.DialogDblMaxMin DialogDblMaxMin1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			if(!IsPostBack)
			{
				UIUtil.AdjustToolbar(Toolbar1,Session["uid"].ToString(),"68");

				//取菜单尺寸
				if(Session["nMenuNO"] != null)
				{
					// The size setting has the form "width,height,max". Only a three-part value
					// whose third part is max, in any case, changes the dialog: "800,600,max"
					// maximizes it with width 800 and height 600.
					string	strDialogSize = DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString());
					if(strDialogSize != null)
					{
						string[] strarr = strDialogSize.Split(',');
						if(strarr.GetUpperBound(0) == 2) //三个参数
						{
							if(strarr[2].ToLower() == "max")
							{
								DialogDblMaxMin1.IsDialogMax = true;
								DialogDblMaxMin1.DialogLeft = -1;
								DialogDblMaxMin1.DialogTop = -1;
								// A part that is not a number is ignored, and that dimension keeps
								// its default.
								try
								{
									DialogDblMaxMin1.DialogWidth = int.Parse(strarr[0]);  
								}
								catch{;}
								try
								{
									DialogDblMaxMin1.DialogHeight = int.Parse(strarr[1]);  
								}
								catch{;}
							}
						}
					}
				}

			}
			// TreeClick is removed once used, so each tree click enables the buttons once.
			if(Session["TreeClick"] != null)
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnSearch",true);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnFilter",true);
				Session.Remove("TreeClick");
			}
			// Because this runs after the TreeClick check, a first load always ends with both
			// buttons disabled.
			if(!IsPostBack)
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnSearch",false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnFilter",false);
			}

			//响应toptoobar点击事件
			if(Request.QueryString["Event"] != null)	//只有点击了toolbar上面显示物料档案清单那个按钮时，才取这个值
			{
				//获取查询字符串值
				Session.Add("Event",Request.QueryString["Event"]);
				//在浏览器页面上转移脚步
				JSUtil.ExecuteBlock(this,"public_top.action=\"public_top.aspx\"");
			}


			// The event is only read here, not cleared; main.aspx clears it after running its
			// query.
			if(Session["Event"] != null)
			{
				ToolbarButton theButton;
				switch(Session["Event"].ToString())
				{
					// Search and Filter each switch only their own button to "全部" and leave the
					// other button as it was.
					case "Search":
						theButton = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
						theButton.Text = "全部";
						theButton.ImageUrl = "../../images/all.png";
						// Posting the main frame makes its Page_Load read the same
						// Session["Event"] and run the matching query.
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].public_main");
						return;
					case "Filter":
						theButton = UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
						theButton.Text = "全部";
						theButton.ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].public_main");
						return;
					default:
						return;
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

		//根据工具条按钮类型进行判断
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			ToolbarButton theButton;
			// sender.ToString() yields "ToolbarButton - " plus the button ID.
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
				return;
			}
			if(sender.ToString() == "ToolbarButton - btnSearch")
			{
				theButton = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
				if(theButton == null)	
					return;
				// The button text holds the state: "搜索" means no search is active, while any other
				// text means a result is shown and a click returns to the full list.
				if(theButton.Text == "搜索")
				{
					JSUtil.OpenDialog(this,"../../BaseInfo/SaleInfo/salefee_search_dialog.aspx",240,180,"public_top");
					// This frame is resubmitted after the dialog, so Page_Load can act on any
					// Event that is now in the session.
					JSUtil.SubmitForm(this,"public_top");
				}
				else
				{
					theButton.Text = "搜索";
					theButton.ImageUrl = "../../images/search.png";
					// ShowAll makes main.aspx list the whole category again and then clear the
					// event.
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].public_main");
				}
				return;
			}
			if(sender.ToString() == "ToolbarButton - btnFilter")
			{
				theButton = UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
				if(theButton == null)	
					return;
				if(theButton.Text == "筛选")
				{
					JSUtil.OpenDialog(this,"public_filter_dialog.aspx",380,310,"public_top");
					JSUtil.SubmitForm(this,"public_top");
				}
				else
				{
					theButton.Text = "筛选";
					theButton.ImageUrl = "../../images/filter.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].public_main");
				}
				return;
			}
			if(sender.ToString() == "ToolbarButton - btnHelp")
			{
				//if the help file exists
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\ProductData\\BillOfMaterials\\public.htm"))
				{
					JSUtil.OpenIEWindowRight(this,"../../help/ProductData/BillOfMaterials/public.htm",250);
					return;
				}

				string szPath ="ProductData/BillOfMaterials/public.aspx";
				if(DBUtil.IsHelpExists(szPath))
					JSUtil.OpenIEWindowRight(this,"../../CommonPage/Help.aspx?FileName=" + szPath,250);
				else
					JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
				return;
			}
		}
	}
}
