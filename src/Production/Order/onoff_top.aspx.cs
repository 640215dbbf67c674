/*
 * Drives the toolbar frame of the production-order on/off screen. It switches the Save, Quit and
 * Edit buttons and RadioButtonList1 between a browsing state and an editing state. It sends each
 * command to the sibling frame by writing Session["Event"] (or "location" for the radio list) and
 * then submitting the onoff_main form in "frame_main". The session write always comes before the
 * submit, so the main frame finds the key when it loads. When a load sees Session["RenewToolbar"],
 * the buttons go back to the browsing state.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.IO;

using Microsoft.Web.UI.WebControls;

namespace brametra.Production.Order
{
	/// <summary>
	/// onoff_top 的摘要说明。
	/// </summary>
	public class onoff_top : System.Web.UI.Page
	{
		/// <summary>
		/// Disabled while an edit is in progress so the chosen action cannot change; enabled again
		/// by Quit or Save.
		/// </summary>
		protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;



		/// <summary>
		/// Buttons are told apart in the click handler by the sender's ToString text,
		/// "ToolbarButton - " followed by the button ID.
		/// </summary>
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;


        	#region " 页面载入中初始化界面需要的数据 "
		private void Page_Load(object sender, System.EventArgs e)
		{
			// A request without a non-empty Session["uid"] goes to the login page before any
			// toolbar state is touched.
			if( Session["uid"]==null || Session["uid"].ToString()=="" )
			{
				Response.Redirect(Request.ApplicationPath +"/PleaseLogin.aspx");
				Response.End();
			}
			// On the first load only Edit stays usable, because Save and Quit have meaning only
			// during an edit.
			if(!IsPostBack) 
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnSave",false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnQuit",false);
				RadioButtonList1.Enabled=true;
			}
			
			// A one-shot flag that is removed as soon as it is seen, so the reset to the browsing
			// state happens on a single load only.
			if(Session["RenewToolbar"]!=null ) 
			{
				Session.Remove("RenewToolbar");
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnSave",false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnQuit",false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",true);
			}

		}
		#endregion " 页面载入中初始化界面需要的数据 "

        	#region " Web 窗体设计器生成的代码 "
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
			this.RadioButtonList1.SelectedIndexChanged += new System.EventHandler(this.RadioButtonList1_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);

		}

		#endregion

		/// <summary>
		/// At most one branch runs per click: every branch but Help returns, and Help sits in an
		/// if/else with Output. Renaming a button ID means changing its matching string here.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			
			if (sender.ToString()=="ToolbarButton - btnExit") 
			{
				// Clearing Event before the window closes stops a stale command from being acted
				// on by a later load.
				Session.Remove("Event");
				JSUtil.CloseWindow(this);
				return ;
			}
			if (sender.ToString()=="ToolbarButton - btnQuit") 
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnSave",false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnQuit",false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",true);
				RadioButtonList1.Enabled=true;
				Session.Remove("Event");
				// Quit puts the toolbar back in the browsing state and resubmits the main frame
				// with Event set to "Quit".
				Session.Add("Event","Quit");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].onoff_main");
				return ;
			}
			if (sender.ToString()=="ToolbarButton - btnEdit") 
			{
				// Edit flips the three buttons the other way (Save and Quit on, Edit off) and
				// locks the radio list.
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnSave",true);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnQuit",true);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",false);
				RadioButtonList1.Enabled=false;
				Session.Remove("Event");
				Session.Add("Event","Edit");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].onoff_main");
				return ;
			}
			if (sender.ToString()=="ToolbarButton - btnSave") 
			{				
				// Save leaves the button states as they are and unlocks only the radio list. The
				// buttons change again only after Quit, Edit or a load that finds
				// Session["RenewToolbar"].
				JSUtil.ExecuteStartup(this,"window.focus();");
				RadioButtonList1.Enabled=true;
				Session.Remove("Event");
				Session.Add("Event","Save");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].onoff_main");
				return ;
			}

			if (sender.ToString()=="ToolbarButton - btnHelp") 
			{
				// Help is looked up in order: a static page under help/Production/Order, then an
				// entry DBUtil reports, and otherwise an alert whose text comes from the database
				// helper's Info call.
				if(File.Exists(Server.MapPath(Request.ApplicationPath) +"\\help\\Production\\Order\\onoff.htm"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/help/Production/Order/onoff.htm",250);
				}
				else
				{
					if(DBUtil.IsHelpExists("Production/Order/onoff.aspx"))
					{
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=Production/Order/onoff.aspx",250);

					}
					else
					{
						ZenberiaDataBase database=new ZenberiaDataBase();
						JSUtil.Alert(this,database.Info(1400));

					}
				}
			}

			else if (sender.ToString()=="ToolbarButton - btnOutput") 
			{
				// Output is forwarded like the other commands and leaves this toolbar's state
				// unchanged.
				Session.Remove("Event");
				Session.Add("Event","Output");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].onoff_main");
				return ;
			}
		}
		/// <summary>
		/// Both options set the same two keys, and "location" carries the selected text. The
		/// compared strings must match the list item texts exactly, and any other text posts
		/// nothing.
		/// </summary>
		private void RadioButtonList1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(RadioButtonList1.SelectedItem.Text=="关闭生产订单")
			{  
				Session.Add("PressRadioButtonList","true");
				Session.Add("location","关闭生产订单");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].onoff_main");
			}
			if(RadioButtonList1.SelectedItem.Text=="还原生产订单")
			{  
				Session.Add("PressRadioButtonList","true");
				Session.Add("location","还原生产订单");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].onoff_main");
			}
		
		}

		}
}
