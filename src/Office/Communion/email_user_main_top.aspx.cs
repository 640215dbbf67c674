/*
 * Runs the toolbar in the top frame of the recipient picker and steers the lower frame,
 * email_user_choose_main. 确定 is enabled only when the request carries an action parameter, as the
 * Selection post from Check_Clicked does. Confirm posts the lower frame with action=Confirm. The
 * search button either opens a search dialog or, while it reads 全部, switches back to 搜索, sets
 * Session["Event"] to "ShowAll" and resubmits the lower frame.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;


namespace brametra.Office.Communion
{
	/// <summary>
	/// email_topinfo_main_top 的摘要说明。
	/// </summary>
	public class email_user_main_top : System.Web.UI.Page
	{

		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 如果会话过期, 登录界面
			if(Session["uid"] ==null || Session["uid"].ToString()== "")
			{
				Response.Redirect( Request.ApplicationPath +"/PleaseLogin.aspx");
				Response.End();
			}


			// 进入页面，选择为空
			if(!Page.IsPostBack)
			{
				Session["Selection"]=null;
			}

			if(Request["action"]==null)
			{
				UIUtil.EnableToolbarButton(Toolbar1,"确定",false);
			}
			else
			{
				UIUtil.EnableToolbarButton(Toolbar1,"确定",true);
				// Resets the form action to the bare page, so 确定 stays enabled only until a
				// postback without a new selection.
				JSUtil.ExecuteBlock(this,"email_user_main_top.action=\"email_user_main_top.aspx\"");
			}
			// 1-- 处理后台请求

			if(Session["Event"]!=null)
			{
				// On "Search" the button switches to 全部 and the lower frame is resubmitted; that
				// page runs the search and clears the event.
				switch(Session["Event"].ToString())
				{
						// 搜索专题
					case "Search":
					{
						//更新工具条

						Microsoft.Web.UI.WebControls.ToolbarButton tb = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
						
						tb.Text = "全部";
						tb.ImageUrl = "../../images/all.png";

						
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].email_user_choose_main");
					}
						break;
				}
			}
		}


		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 此调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			
			this.Toolbar1.ButtonClick +=new EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		
		}
		#endregion



		//********************************************
		// 智能工具条处理函数 OK
		//********************************************

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the text of the sender's ToString, which includes the
			// button ID.
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
				return;
			}

			//提交FRAME_MAIN的DataGrid的信息已控制其行为，如归档，分类等
			
			if(sender.ToString()=="ToolbarButton - btnConfirm")
			{
				JSUtil.SubmitForm(this,"parent.frames['frame_main'].document.forms[0]","email_user_choose_main.aspx?action=Confirm");
			}


			if(sender.ToString()== "ToolbarButton - btnSearch")
			{
				Microsoft.Web.UI.WebControls.ToolbarButton tb = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
				
				if(tb.Text == "搜索")
				{
					JSUtil.OpenDialog(this,"../../BaseInfo/UserManage/sys_user_search_dialog.aspx",250,140,"parent.frames[\"frame_top\"].email_user_main_top");
				}
				else // 全部
				{
					tb.Text = "搜索";
					tb.ImageUrl = "../../images/search.png";

					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].email_user_choose_main");
				}
			}

		}

	}
}
