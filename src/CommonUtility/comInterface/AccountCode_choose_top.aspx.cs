/*
 * Toolbar frame of the account-code chooser. Its confirm button is enabled only while
 * Session["Selection"] holds a code picked in the main frame, and it returns that code to the
 * dialog's opener. The search and filter buttons use their label as state. First they open a
 * dialog; once an event is pending they switch to an "all" label. A second click then sets
 * Session["Event"] to ShowAll and resubmits the main frame's form, which runs the query and clears
 * the event.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;                 // Toolbar,     always here
using brametra.CommonUtility;


/***************************************************************************************
 * 程序说明:选择框选择总帐分类按钮界面
 * 编写时间:2005 年 11 月 06 日
 * 修改时间:
 *          
 * 相关网页:
 * 
 ***************************************************************************************/
namespace brametra.CommonUtility.comInterface
{
	public class AccountCode_choose_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar f_toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置初始化页的用户代码

			if(this.Page.IsPostBack)
			{
			}
			else
			{
				// A first request clears any earlier selection so that the confirm button starts
				// disabled.
				Session["Selection"]=null;
				if(Session["sCatalog"]==null && Request["sCatalog"]==null)
				{
					return;
				}
				this.ViewState["sCatalog"]=Session["sCatalog"]==null?Request["sCatalog"]:Session["sCatalog"];
			}
			// Also runs on the postbacks the main frame triggers after a row is selected, which
			// keeps the button in step with the selection.
			if(Session["Selection"]==null)
			{
				UIUtil.EnableToolbarButton(this.f_toolbar1,"确定",false);
			}
			else
			{
				UIUtil.EnableToolbarButton(this.f_toolbar1,"确定",true);
			}
			if(Session["Event"]==null)
			{
				return;
			}
			// The event is only read here; the main frame, resubmitted below, runs the matching
			// query and clears the event.
			switch(Session["Event"].ToString())
			{
				case "Search":
					ToolbarButton iTBBSearch;
					iTBBSearch=UIUtil.GetToolbarButtonByID(this.f_toolbar1,"btnSearch");
					iTBBSearch.Text="全部";
					iTBBSearch.ImageUrl="../../images/all.png";
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].AccountCode_choose_main");
					break;
				case "Filter":
					ToolbarButton iTBBFilter;
					iTBBFilter=UIUtil.GetToolbarButtonByID(this.f_toolbar1,"btnFilter");
					if(iTBBFilter==null)
						return;
					iTBBFilter.Text="全部";
					iTBBFilter.ImageUrl="../../images/all.png";
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].AccountCode_choose_main");
					break;
				default:
					break;
			}
		}

		protected override void OnInit(System.EventArgs e)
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
			this.f_toolbar1.ButtonClick += new System.EventHandler(this.f_toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}

		private void f_toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the sender's ToString text, "ToolbarButton - " followed by
			// the button ID.
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
			}
			if(sender.ToString()=="ToolbarButton - btnConfirm")
			{
				// Copies the selection to Session["AcCode"] and hands it back URL-encoded as
				// window.returnValue before closing.
				Session["AcCode"]=Session["Selection"];
				JSUtil.ExecuteBlock(this,string.Format("window.returnValue='{0}'",Server.UrlEncode(Session["AcCode"].ToString())));
				JSUtil.CloseWindow(this);
			}
			if(sender.ToString()=="ToolbarButton - btnSearch")
			{
				ToolbarButton iTBBSearch;
				iTBBSearch=UIUtil.GetToolbarButtonByID(this.f_toolbar1,"btnSearch");
				// The label acts as state: the search label opens the search dialog. Any other
				// label means results are shown, and the click restores the label and asks the
				// main frame for the full list.
				if(iTBBSearch.Text=="搜索")
				{	
					//执行搜索的按钮
					JSUtil.OpenDialog(this,"../../BaseInfo/UserManage/sys_user_search_dialog.aspx",250,140,"parent.frames[\"frame_top\"].AccountCode_choose_top");
				}
				else
				{
					iTBBSearch.Text="搜索";
					iTBBSearch.ImageUrl="../../images/search.png";
					// Session.Add replaces an existing Event entry.
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].AccountCode_choose_main");
				}
			}
			if(sender.ToString()=="ToolbarButton - btnFilter")
			{
				//条件筛选按钮
				ToolbarButton iTBBFilter;
				iTBBFilter=UIUtil.GetToolbarButtonByID(this.f_toolbar1,"btnFilter");
				if(iTBBFilter==null)
					return;
				if(iTBBFilter.Text=="筛选")
				{	
					//传送列名的参数:在参数根本条件！
					string[] strContext={"总帐分类,说明",
										   "基础信息_总账分类.总帐分类,基础信息_总账分类.说明",
										   "基础信息_总账分类",
										   "基础信息_总账分类.类别='"+this.ViewState["sCatalog"].ToString().Replace("'","''")+"'"};
					Session["strContext"]=strContext;
					JSUtil.OpenDialog(this,"../xuUtility/filter.htm",380,310,"parent.frames[\"frame_top\"].AccountCode_choose_top");
				}
				else
				{
					iTBBFilter.Text="筛选";
					iTBBFilter.ImageUrl="../../images/filter.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].AccountCode_choose_main");
				}
			}
		}
	}
}
