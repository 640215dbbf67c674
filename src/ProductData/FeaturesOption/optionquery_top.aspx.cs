/*
 * Drives the toolbar frame of the option query screen. It sends commands to the main frame's form
 * by putting an action name such as ShowAll, Output or Print in Session["Event"] and submitting
 * that form, and it starts the middle frame's query through Session["ToMiddle"]. The Filter and
 * Search buttons toggle: while labelled 筛选 or 搜索 they open a dialog, and once an Event of Filter
 * or Search is active they read 全部, and a click restores the label and sends ShowAll. A user
 * without Session["uid"] is sent to the login page first.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using System.Data.SqlClient;
using Microsoft.Web.UI.WebControls;
using brametra.CustomControl;
using System.IO;

namespace brametra.ProductData.FeaturesOption
{
	/// <summary>
	/// top 的摘要说明。
	/// </summary>
	public class optionquery_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
        protected DialogDblMaxMin DialogDblMaxMin1;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (	Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			
			// An Event passed in the query string is stored in the session. The script then points
			// the form at the bare page, so later postbacks do not carry the query string again.
			if(Request.QueryString["Event"] != null)
			{
				Session.Add("Event",Request.QueryString["Event"]);
				JSUtil.ExecuteBlock(this,"optionquery_top.action=\"optionquery_top.aspx\"");
			}
			// This page does not clear Session["Event"], so every load while it is Search or
			// Filter relabels the button and submits the main frame again.
			if (Session["Event"]!=null)
			{
				Microsoft.Web.UI.WebControls.ToolbarButton wcButton;
				if(Session["Event"].ToString()=="Search")
				{
					wcButton = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
					if(	wcButton!=null)
					{
						wcButton.Text="全部";
						wcButton.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].optionquery_main");
					}
				}
				else if(Session["Event"].ToString()=="Filter")
				{	wcButton = UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
					if(	wcButton!=null)
					{
						wcButton.Text="全部";
						wcButton.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].optionquery_main");
					}
				}
			}
			if(!IsPostBack)
			{
				//根据权限调整工具条
				UIUtil.AdjustToolbar(Toolbar1,Session["uid"].ToString(), "65");
				// Output and Print start disabled; Filter, Search and Query clicks enable them.
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnOutput",false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnPrint",false);
				if(Session["nMenuNO"] != null)
				{
					string size = DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString());
					if(size != null)
					{
						string[] sizes = size.Split(',');
						// The menu size must have exactly three comma parts with the third one
						// max. For example, "800,600,max" gives width 800 and height 600. A part
						// that fails to parse leaves that size unchanged, and "800,600" changes
						// nothing.
						if(sizes.GetUpperBound(0)==2 && sizes[2].ToLower()=="max")
						{
							DialogDblMaxMin1.IsDialogMax = true;
							DialogDblMaxMin1.DialogLeft = -1;
							DialogDblMaxMin1.DialogTop = -1;
							try
							{
								DialogDblMaxMin1.DialogWidth = int.Parse(sizes[0]);
							}
							catch
							{
							}
							try
							{
								DialogDblMaxMin1.DialogHeight = int.Parse(sizes[1]);
							}
							catch
							{
							}
						}
					}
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
			Microsoft.Web.UI.WebControls.ToolbarButton wcButton;
			// Buttons are told apart by their string form, "ToolbarButton - " plus the button ID.
			// btnExit falls through to the other tests.
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
			}
			if (sender.ToString() == "ToolbarButton - btnFilter") 
			{                
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnOutput",true);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnPrint",true);
				wcButton = UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
				if(wcButton==null)
				{
					return;
				}			
				// The label holds the toggle state: 筛选 opens the filter dialog, and any other
				// label, such as 全部 set in Page_Load, resets it and sends ShowAll.
				if(wcButton.Text=="筛选")
				{
					JSUtil.OpenDialog(this,"optionquery_filter_dialog.aspx",390,300,"optionquery_top");
				}
				else
				{
					wcButton.Text ="筛选";
					wcButton.ImageUrl = "../../images/filter.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].optionquery_main");
				}
				
			}
			else if(sender.ToString()=="ToolbarButton - btnSearch")
			{	
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnOutput",true);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnPrint",true);
				wcButton = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
				if(wcButton==null)
				{
					return;
				}							
				if(wcButton.Text=="搜索")
				{
					JSUtil.OpenDialog(this,"../../BaseInfo/UserManage/sys_user_search_dialog.aspx",240,180,"optionquery_top");
				}
				else
				{
					wcButton.Text ="搜索";
					wcButton.ImageUrl = "../../images/search.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].optionquery_main");
				}
			}
			else if(sender.ToString()=="ToolbarButton - btnOutput")
			{
				
				Session.Add("Event","Output");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].optionquery_main");
			}

			else if (sender.ToString() == "ToolbarButton - btnPrint") 
			{
				
				Session.Add("Event","Print");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].optionquery_main");
			}
			else if(sender.ToString()=="ToolbarButton - btnSetup")
			{
				JSUtil.OpenDialog(this,"setup_dialog.aspx",460,340,"parent.frames[\"frame_main\"].optionquery_main");
			}
			else if(sender.ToString()=="ToolbarButton - btnQuery")
			{
				//在右面的DataGrid可以输出,可以打印
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnOutput",true);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnPrint",true);
				Session.Remove("ToMiddle");
				// The marker makes the middle frame's Page_Load copy its boxes to the session and
				// submit the main frame, once its form is submitted here.
				Session.Add("ToMiddle","OK");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_middle\"].optionquery_middle");

			}
			else if (sender.ToString() == "ToolbarButton - btnHelp")
			{
				// Help looks first for a static page under the mapped brametra folder, then for a
				// help entry in the database, and alerts a stored message when neither exists.
				if(File.Exists(Server.MapPath("\\brametra")+"\\help\\" + "ProductData\\FeaturesOption\\optionquery.htm"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+ "/" + "help/" + "ProductData/FeaturesOption/optionquery.htm",250); 
					return;
				}
				if(DBUtil.IsHelpExists("ProductData/FeaturesOption/optionquery.aspx")) 
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/CommonPage/help.aspx?FileName=" + "ProductData/FeaturesOption/optionquery.aspx",250);
					return;
				}
				JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
			}
		}
	}
}
