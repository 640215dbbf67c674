/*
 * Toolbar frame of the bank-number picker, which coordinates with the main frame through session
 * state. The 确定 button is enabled only while Session["Selection"] holds a value, which the main
 * frame sets before resubmitting this page. When a load finds Session["Event"] set to Search or
 * Filter, the matching button is relabelled 全部 and the main frame is submitted so it runs that
 * query. Clicking 全部 sets the event to ShowAll, restores the button and refreshes the main frame.
 * The confirm and exit buttons return the selection or simply close the window.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;
using Microsoft.Web.UI.WebControls;
/// <summary>
/// BannNO_choose_top 顶层菜单页面
/// </summary>
namespace brametra.CommonUtility.comInterface
{
	public class BankNO_choose_top : System.Web.UI.Page 
	{

		#region Control Declarations

		protected Microsoft.Web.UI.WebControls.Toolbar f_toolbar1;
		#endregion
		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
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
			this.Load += new EventHandler(this.Page_Load);		
		}
		#endregion

		#region Event Handlers
		private void Page_Load(object sender, EventArgs e)
		{
			// A fresh picker starts with no selection, so a value left over from an earlier use
			// does not enable 确定.
			if(!Page.IsPostBack)
				Session["Selection"] = null;	
			
			//处理ToolbarButton的状态
			if(Session["Selection"] == null)
				UIUtil.EnableToolbarButton(f_toolbar1,"确定",false);
			else
				UIUtil.EnableToolbarButton(f_toolbar1,"确定",true);	
			// The event is left set here so that the main frame, submitted below, can read it and
			// then clear it.
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					case "Search":
						ToolbarButton theButton = UIUtil.GetToolbarButtonByID(f_toolbar1, "btnSearch");
						theButton.Text="全部";
						theButton.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].BankNO_choose_main");
						break;
					case "Filter":
						ToolbarButton theButton2 = UIUtil.GetToolbarButtonByID(f_toolbar1, "btnFilter");
						// Returns before the main frame is submitted when the toolbar has no
						// btnFilter button.
						if(theButton2==null)
							return;
						theButton2.Text="全部";
						theButton2.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].BankNO_choose_main");
						break;
					default:
						break;
				}
			}	
		}
		#endregion

		/// <summary>
		/// Buttons are told apart by the sender's ToString text, "ToolbarButton - " followed by the
		/// button ID. The checks are separate ifs, and only the exit branch returns early.
		/// </summary>
		private void f_toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			//关闭子窗口
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
				return ;
			}

			// "确定" 按钮事件处理
			if(sender.ToString()=="ToolbarButton - btnConfirm")
			{
				// Session["Selection"] must be non-null here, or ToString throws. The disabled 确定
				// button keeps it from being clicked with no selection.
				Session["BookNO"] = Session["Selection"];
				JSUtil.ExecuteBlock(this,string.Format("window.returnValue='{0}'", Server.UrlEncode(Session["BookNO"].ToString())));
				//传出选中的银行编号
				JSUtil.CloseWindow(this);
			}

			// "搜索菜单"
			if(sender.ToString()=="ToolbarButton - btnSearch")
			{
				ToolbarButton theButton1 = UIUtil.GetToolbarButtonByID(f_toolbar1, "btnSearch");
				// The button text acts as the mode. 搜索 opens the search dialog aimed back at this
				// top frame; any other text means search results are showing, so the full list is
				// restored.
				if(theButton1.Text == "搜索")
				{
					JSUtil.OpenDialog(this,"../../BaseInfo/UserManage/sys_user_search_dialog.aspx",250,140,"parent.frames[\"frame_top\"].BankNO_choose_top");
				}
				else
				{
					theButton1.Text="搜索";
					theButton1.ImageUrl="../../images/search.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].BankNO_choose_main");
				}
			}

			// "筛选菜单" 
			if(sender.ToString()=="ToolbarButton - btnFilter")
			{
				ToolbarButton theButton2 = UIUtil.GetToolbarButtonByID(f_toolbar1, "btnFilter");
				if(theButton2==null)
					return;
				if(theButton2.Text == "筛选")
				{
					// The three entries are the display column names, the matching qualified field
					// names in the same order, and the table name. They are placed in session
					// before the filter dialog opens.
					string[] strContext = new string[3];
					strContext[0]= "银行编号,总行名称,分行名称";
					strContext[1]= "票据现金_银行编号.银行编号,票据现金_银行编号.银行名称,票据现金_银行编号.分行名称";
					strContext[2]= "票据现金_银行编号";
					Session["strContext"] = strContext;
					JSUtil.OpenDialog(this, "../xuUtility/filter.htm", 380, 310, "parent.frames[\"frame_top\"].BankNO_choose_top");
				}
				else
				{
					theButton2.Text="筛选";
					theButton2.ImageUrl="../../images/filter.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].BankNO_choose_main");
				}
			}		
		}
	}
}
