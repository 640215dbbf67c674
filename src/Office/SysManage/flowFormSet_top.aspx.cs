/*
 * Serves as the top toolbar page of a frameset that drives a form-template setup page in the frame
 * named frame_main. Page_Load enables buttons from the strNumber query value and keeps its
 * comma-split parts in ViewState under FlowCardID. Most toolbar clicks talk to the main frame by
 * writing a command string into Session["Event"] and then submitting that frame's form, so the
 * main page has to read that key on its postback. Toolbar1 is the browse set and Toolbar2 the edit
 * set, and the handlers show one at a time.
 */
namespace brametra.Office.SysManage
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.OleDb;

	using Microsoft.Web.UI.WebControls;

	/// <summary>
	/// OA流程管理_流程套打模板设置TOP页面
	/// </summary>
	public class flowFormSet_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar2;
		protected System.Data.DataTable DTable;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (!IsPostBack)
			{
				Toolbar1.Visible=true;
				Toolbar2.Visible=false;
			}
			// Runs on every load, postbacks included. The key is removed so an "End" command
			// switches back to Toolbar1 only once.
			if(null!=Session["Event"])	
			{  
				switch (Session["Event"].ToString())
				{
					case "End":
						Session.Remove("Event");
						Toolbar2.Visible=false;
						Toolbar1.Visible=true;
						break;
				}
			}
			if(null!=Request.QueryString["strNumber"] )
			{string[] strNumberArr=Request.QueryString["strNumber"].Split(new char [] {','});
				// Only the first comma-separated part is checked; for "12,7" that is "12". The
				// whole array is still kept for btnSetup to pass on.
				if(IsUsed(strNumberArr[0]))//进入是判断传过来的 表格编号 是否已被使用过，来决定是否有权限修改
				{
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnSetup",true);//有给予权限
					this.ViewState.Add("FlowCardID",strNumberArr);
				}
				else
				{
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnSetup",false);	
					this.ViewState.Add("FlowCardID",strNumberArr);
				}
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnPreview",true);
			}
			else
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnSetup",false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnPreview",false);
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
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
		//判断是否已设置表格
		private bool IsUsed(string str)
		{
			long cardID;
			// Non-numeric input returns false before any query, so btnSetup stays disabled.
			// Concatenating the parsed long keeps the SQL text numeric.
			if(!long.TryParse(str,out cardID))
				return false;
			string strsql="select 协同办公_流程汇总.流程编号 from  协同办公_流程名称  , 协同办公_流程汇总 where  流程卡号="+cardID+"  and  协同办公_流程名称.流程编号=协同办公_流程汇总.流程编号 ";
			DBZenberia oDB = new DBZenberia();
			oDB.ExecuteSelectCommand(strsql,"流程名称");
			DTable=oDB.theDataSet.Tables["流程名称"];
			// Gives true only when the join finds no 流程汇总 row for this card number; one or more
			// rows gives false. DTable is left holding the result as a side effect.
			if(DTable.Rows.Count>0)
				return false;
			else
				return true;

		}
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by comparing sender.ToString() with "ToolbarButton - " plus
			// the button ID, so renaming an ID means changing these strings too.
			if(sender.ToString()=="ToolbarButton - btnPreview")
			{
				string[] strNumberArr=(string[])this.ViewState["FlowCardID"];
				long cardID;
				if(strNumberArr!=null && long.TryParse(strNumberArr[0],out cardID))
				{
					// cardID goes both into the preview URL and in as the dialog argument.
					string js=" window.showModalDialog(\"flowForm_preSee.aspx?RowNum=\" + "+cardID+ " ,"+ cardID+  ",\"dialogWidth:480px;dialogHeight:350px;help:no;unadorned:yes;resizable:yes;status:no\");";
					JSUtil.ExecuteStartup(this,js);
				}
				// The preview button is disabled right after a click, whether or not a dialog
				// opened.
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnPreview",false);
			}			
			if(sender.ToString()=="ToolbarButton - btnDelete")
			{
				Session.Add("Event","btnDelete");
				JSUtil.SubmitForm(this,"parent.frames['frame_main'].flowFormSet_main");
			}
			if(sender.ToString()=="ToolbarButton - btnSetup")
			{
				if (this.ViewState["FlowCardID"]!=null)
				{
					// The array is copied into Session because the setup dialog is a separate page
					// and cannot read this page's ViewState.
					Session["FlowCardID"] = this.ViewState["FlowCardID"];
					JSUtil.OpenDialog(this,"flowFormSet_setup_dialog.aspx",380,290,"parent.frames[\"frame_top\"].flowFormSet_top");

				}
			}
			if(sender.ToString()=="ToolbarButton - btnEdit1")
			{
				// Switches to the edit toolbar and sends "bg_edit" so the main frame enters edit
				// mode.
				Toolbar1.Visible=false;
				Toolbar2.Visible=true;
				Session.Remove("Event");
				Session.Add("Event","bg_edit");
				JSUtil.SubmitForm(this,"parent.frames['frame_main'].flowFormSet_main");
			}
			if(sender.ToString()=="ToolbarButton - btnExit1")
			{
				JSUtil.CloseWindow(this);
			}
			if(sender.ToString()=="ToolbarButton - btnHelp1")
			{
				// Help is looked up in order: a static htm under the application's help folder,
				// then help registered in the database shown through Help.aspx, else an alert.
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\Office\\SysManage\\flowFormSet.htm"))
				{
					JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/help/Office\\SysManage/flowFormSet.htm" , 250);
				}
				else
				{
					if (DBUtil.IsHelpExists("Office\\SysManage/flowFormSet.aspx"))
					{
						JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=" + "Office\\SysManage/flowFormSet.aspx", 250);
					}
					else
					{
						ZenberiaDataBase oInfo = new ZenberiaDataBase();
						JSUtil.Alert(this,oInfo.Info(1400));
					}
				}
			}
		}
		private void Toolbar2_ButtonClick(object sender, System.EventArgs e)
		{
			switch(sender.ToString())
			{
				// Sends "Recover" to the main frame and returns to the browse toolbar.
				case "ToolbarButton - btnExit2":
					this.ViewState.Remove("btn_Event");
					Session.Remove("Event");
					Session.Add("Event","Recover");
					JSUtil.SubmitForm(this,"parent.frames['frame_main'].flowFormSet_main");
					Toolbar1.Visible=true;
					Toolbar2.Visible=false;
					break;
				case "ToolbarButton - btnAddrow":
					Session.Remove("Event");
					Session.Add("Event","btnAddrow");
					JSUtil.SubmitForm(this,"parent.frames['frame_main'].flowFormSet_main");
					break;
				case "ToolbarButton - btnCutrow":
					Session.Remove("Event");
					Session.Add("Event","btnCutrow");
					JSUtil.SubmitForm(this,"parent.frames['frame_main'].flowFormSet_main");
					break;
				case "ToolbarButton - btnSave2":
					Session.Remove("Event");
					Session.Add("Event","Save");
					JSUtil.SubmitForm(this,"parent.frames['frame_main'].flowFormSet_main");
					break;
			}
		}
	}
}
