/*
 * Toolbar frame for the inbox. Toolbar1 is shown while the list is displayed, and Toolbar2 while a
 * message is being composed. The main frame reloads this page with the clicked row in strNumber,
 * and the reply button is enabled only for short messages. Buttons either navigate the main frame
 * (compose, reply, back to inbox) or set Session["Event"] and submit the main frame's form
 * (delete, save, abandon).
 */
namespace brametra.Office.Communion
{
	using System;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.IO;
	using Microsoft.Web.UI.WebControls;

	/// <summary>
	/// innershortMessage_top 的摘要说明。
	/// </summary>
	public class innershortMessage_top : System.Web.UI.Page
	{
	    protected Microsoft.Web.UI.WebControls.Toolbar Toolbar2;
	    protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// On first load, the list toolbar is shown and reply stays disabled until a row is
			// clicked.
			if(!IsPostBack)
			{
				//上级的时候用的Toolbar1；第二级的时候用的Toolbar2
				Toolbar1.Visible=true;
				Toolbar2.Visible=false;
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnAnswer",false);
			}
			if(Request.QueryString["strNumber"]!=null)
			{		
				string strNumber=Request.QueryString["strNumber"];
				string [] a=strNumber.Split(new Char[]{','});
				// Only type code "0", a short message, can be answered.
				if(a[0]=="0")
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnAnswer",true);
				else
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnAnswer",false);
				// Keeps the split row so btnAnswer can read the sender from a[1].
				ViewState["RowInfo"]=a;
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
			this.Toolbar2.ButtonClick += new System.EventHandler(this.Toolbar2_ButtonClick);

			this.ID = "innershortMessage_top";
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			
			// A new message switches to the compose toolbar and loads the empty compose page.
			if(sender.ToString()=="ToolbarButton - btnSuperior")
			{
				Toolbar1.Visible=false;
				Toolbar2.Visible=true;
				//回收短信息添加页面
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main\"].location=\"innerShortMessage_main_Add.aspx\"");
				ViewState.Remove("strNumber");
				
				
			}
			if(sender.ToString()=="ToolbarButton - btnAnswer")
			{
				Toolbar1.Visible=false;
				Toolbar2.Visible=true;
				//回收短信息添加页面
				if(ViewState["RowInfo"]!=null)
				{
					string [] a=(string [])ViewState["RowInfo"];
					ViewState.Remove("RowInfo");

					// For example, sender alice produces "alice,Request". The compose page keeps
					// the part before the first comma as the recipient. RowInfo is removed, so a
					// second reply needs a new row click.
					string strNumber=HttpUtility.UrlEncode(a[1])+",Request";
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main\"].location=\"innerShortMessage_main_Add.aspx?strNumber="+strNumber+"\"");
				}

				return;
			}
			if(sender.ToString()=="ToolbarButton - btnHelp1")
			{
				// Looks for help in order: a static help file, then help registered through
				// DBUtil, and finally an alert with text from Info(1400).
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\Office\\Communion\\innerShortMessage.htm"))
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/help/Office\\Communion\\innerShortMessage.htm",250);
				else if(DBUtil.IsHelpExists("Office\\Communion\\innerShortMessage.aspx"))
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=Office\\Communion\\innerShortMessage.aspx",250);
				else
					JSUtil.Alert(this,new brametra.ZenberiaDataBase().Info(1400));
				return;
			}
			if(sender.ToString()== "ToolbarButton - btnExit1")
			{
				JSUtil.CloseWindow(this);
				return ;
			}
			if(sender.ToString()=="ToolbarButton - btnDelete")
			{
				
				// The main frame handles btnDelete using the row index it saved when the row was
				// clicked.
				Session.Add("Event","btnDelete");
				JSUtil.SubmitForm(this,"parent.frames['frame_main'].innerShortMessage_main");
				return ;
			}
				
		}
		private void Toolbar2_ButtonClick(object sender, System.EventArgs e)
		{
			
			// Quit returns to the list toolbar with reply disabled and navigates the main frame
			// back to the inbox.
			if(sender.ToString()=="ToolbarButton - btnQuit")
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnAnswer",false);
				Toolbar1.Visible=true;
				Toolbar2.Visible=false;
				//回收短信息添加页面
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main\"].location=\"innerShortMessage_main.aspx\"");
			}
			
			// The toolbars switch back before the save runs. If the save fails, the compose page
			// stays loaded under the list toolbar.
			if(sender.ToString()=="ToolbarButton - btnSave1")
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnAnswer",false);
				Session.Remove("Event");
				Toolbar1.Visible=true;
				Toolbar2.Visible=false;
				Session["Event"]="addSave";
				JSUtil.SubmitForm(this,"parent.frames['frame_main'].innerShortMessage_main_Add");
			}
			if(sender.ToString()=="ToolbarButton - btnAbandon")
			{
				// On the compose page, abandon clears only the recipient box and leaves the
				// message body as it is.
				Session["Event"]="btnAbandon";
				JSUtil.SubmitForm(this,"parent.frames['frame_main'].innerShortMessage_main_Add");
			}
		}
	}
}
