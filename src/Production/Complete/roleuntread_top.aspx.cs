/*
 * Drives the top frame's toolbar and coordinates the sibling frames through session keys, view
 * state and client script that submits their forms. Toolbar1 is the browse mode (help, query, add,
 * exit) and Toolbar2 the edit mode (add row, cut row, save, exit), and only one is visible at a
 * time. Button clicks write "Event" or "Flag" into session before submitting a frame, and later
 * loads read "strData" and "Event" to refresh the left frame or return to browse mode. View state
 * keys "Add_Event" and "btn_Event" decide where an add-row click is sent.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace brametra.Production.Complete
{
	public class roleuntread_top : System.Web.UI.Page
	{
		protected SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar2;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Only the first load forces browse mode, so postbacks keep whichever toolbar a click
			// last selected.
			if(!IsPostBack)
			{
				Toolbar1.Visible = true;
				Toolbar2.Visible = false;
			}
			// The array is joined with a trailing comma, e.g. {"A","B"} gives "A,B,", and passed
			// as TJ to the left frame; removing the key makes this run once per value.
			if(Session["strData"]!=null)
			{
				string ss = null;
				for(int i = 0; i < ((string[])Session["strData"]).Length; i++)
				{
					ss += ((string[])Session["strData"])[i] + ",";
				}
				JSUtil.ExecuteBlock(this,"parent.frames['frame_left'].location='roleuntread_left.aspx?TJ=" + ss + "'");
				Session.Remove("strData");
			}
			if(Session["Event"]!=null)
			{
				// "end_Save" returns to browse mode and drops btn_Event, so row buttons stay
				// inactive until the next add; other values are left in session.
				switch(Session["Event"].ToString())
				{
					case "end_Save":
						Session.Remove("Event");
						Toolbar1.Visible = true;
						Toolbar2.Visible = false;
						ViewState.Remove("btn_Event");
						break;
					case "Add_Event":
						// Removed after use so the add marker is set only once per request from
						// another frame.
						Session.Remove("Event");
						ViewState.Add("Add_Event","bg_add");
						break;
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
			this.Toolbar2.ButtonClick += new System.EventHandler(this.Toolbar2_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Help lookup order is a static htm under the application path, then a help page
			// registered in the database, then alert message 1400.
			if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\Production\\Complete\\roleuntread.htm"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/help/Production\\Complete/roleuntread.htm",250);
				}
				else
				{
					if(DBUtil.IsHelpExists("Production\\Complete/roleuntread.aspx"))
					{
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=Production\\Complete/roleuntread.aspx",250);
					}
					else
					{
						ZenberiaDataBase myMsg = new ZenberiaDataBase();
						JSUtil.Alert(this,myMsg.Info(1400));
					}
				}

			}
			else if(sender.ToString()=="ToolbarButton - btnQuery")
			{
				JSUtil.OpenDialog(this,"roleuntread_choose_dialog.aspx",370,260,"parent.frames['frame_top'].roleuntread_top");
			}
			else if(sender.ToString()=="ToolbarButton - btnAdd")
			{
				// Switches to edit mode and stores the flag before submitting the frame_main_T
				// form, so that request's session already holds it.
				Toolbar1.Visible = false;
				Toolbar2.Visible = true;

				Session.Remove("Event");
				Session.Add("Flag","bg_Add");
				ViewState.Add("Add_Event","bg_add");
				JSUtil.SubmitForm(this,"parent.frames['frame_main_T'].roleuntread_main_T");
			}
			else if(sender.ToString()=="ToolbarButton - btnExit1")
			{
				JSUtil.CloseWindow(this);
			}
		}

		private void Toolbar2_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnAddrow")
			{
				// The first add-row click after Add consumes the marker, enables btn_Event and
				// goes to frame_main_T; later clicks skip this block and go to frame_main_B.
				if(ViewState["Add_Event"]!=null)
				{
					if(ViewState["Add_Event"].ToString()=="bg_add")
					{
						ViewState.Remove("Add_Event");
						Session.Remove("Flag");
						Session.Add("Flag","btnAddrow");
						ViewState["btn_Event"] = "bg_edit";
						JSUtil.SubmitForm(this,"parent.frames['frame_main_T'].roleuntread_main_T");
						return;
					}
				}

				if(ViewState["btn_Event"]!=null)
				{
					if(ViewState["btn_Event"].ToString()=="bg_edit")
					{
						Session.Remove("Event");
						Session.Add("Event","btnAddrow");
						JSUtil.SubmitForm(this,"parent.frames['frame_main_B'].roleuntread_main_B");
					}
				}
			}

			if(sender.ToString()=="ToolbarButton - btnCutrow")
			{
				// Cut row does nothing until btn_Event exists, that is, until add row has been
				// clicked once.
				if(ViewState["btn_Event"]!=null)
				{
					Session.Remove("Event");
					Session.Add("Event","btnCutrow");
					JSUtil.SubmitForm(this,"parent.frames['frame_main_B'].roleuntread_main_B");
				}
			}

			if(sender.ToString()=="ToolbarButton - btnSave2")
			{
				// Edit mode stays visible here; the switch back happens only when a later load
				// finds "end_Save".
				Session.Remove("Event");
				Session.Add("Event","end_edit");
				JSUtil.SubmitForm(this,"parent.frames['frame_main_B'].roleuntread_main_B");
			}
			
			if(sender.ToString()=="ToolbarButton - btnExit2")
			{
				// Clearing btn_Event disables the row buttons before the toolbars switch back.
				ViewState.Remove("btn_Event");
				Session.Remove("Event");
				Session.Add("Flag","Recover_Main_T");
				JSUtil.SubmitForm(this,"parent.frames['frame_main_T'].roleuntread_main_T");
				Toolbar1.Visible = true;
				Toolbar2.Visible = false;
			}
		}
	}
}
