/*
 * Runs the two toolbars that coordinate the frames of the role-material screen. Toolbar1 is shown
 * while browsing and Toolbar2 while adding or editing, and each switch makes exactly one of them
 * visible. Clicks do not change data here: they put a command in Session["Event"] or
 * Session["Flag"] and submit the form of frame_main_T, frame_main_B or frame_left, whose own page
 * acts on it. In ViewState, Add_Event marks an add in progress, btn_Event marks editing, and
 * senderNum holds the record passed in strNumber. Page_Load also turns a chosen range in
 * Session["strData"] into the left frame's TJ query.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;

namespace brametra.Production.Complete
{
	/// <summary>
	/// rolemateriel_top 的摘要说明。
	/// </summary>
	public class rolemateriel_top : System.Web.UI.Page
	{
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar2;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
	

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!IsPostBack) //如果没有进行回传
			{
			
				Toolbar1.Visible=true;			
				Toolbar2.Visible=false;
			}

			if(Session["strData"]!=null)
			{
				string szDatas=null;
				for (int i=0;i<((string[])Session["strData"]).Length;i++)
				{
					// Each value is URL-encoded, ' is escaped as %27 because the URL sits inside a
					// single-quoted script string, and a comma follows every value. For {"A
					// 1","B"} the result is "A+1,B,". szDatas starts as null, which concatenation
					// treats as empty, and a null element becomes "" through the +"".
					szDatas=szDatas+Server.UrlEncode(((string[])Session["strData"])[i]+"").Replace("'","%27")+",";
				}
				JSUtil.ExecuteBlock(this,"parent.frames['frame_left'].location='rolemateriel_left.aspx?TJ="+szDatas+"'");  
				// Removed after use so the left frame is reloaded once for each choice.
				Session.Remove("strData");
			}

			// strNumber is ignored when it is absent or the literal "null", which is the value
			// this block writes back into frame_top's action.
			if(Request.QueryString["strNumber"] !=null && Request.QueryString["strNumber"] !="null")
			{
			
				string[] strAdds =Request.QueryString["strNumber"].Split(new Char[]{','});
				// Kept in ViewState so a later btnDelete postback knows that a record is selected.
				ViewState["senderNum"]=strAdds;
				ViewState.Add("Edit","true");

				JSUtil.ExecuteBlock(this,"parent.frames['frame_top'].action=\"rolemateriel_top.aspx?strNumber=null\"");  
			}
			// Each case removes Event, so a mode change sent by another frame is applied only
			// once.
			if (Session["Event"]!=null)
				switch (Session["Event"].ToString())
				{
					// end_Save returns to browse mode and drops the editing mark that the Toolbar2
					// row buttons check.
					case "end_Save":  
						Session.Remove("Event");
						Toolbar1.Visible=true;			
						Toolbar2.Visible=false;
						ViewState.Remove("btn_Event");
						break;
					// bg_edit switches to the edit toolbar and sets btn_Event, which btnAddrow,
					// btnCutrow and btnExit2 test.
					case "bg_edit":  
						Session.Remove("Event");
						Toolbar1.Visible=false;			
						Toolbar2.Visible=true;
						ViewState.Add("btn_Event","bg_edit");
						
						
						break;
					// Marks an add in progress so the next btnAddrow completes the header add
					// instead of adding a row.
					case "Add_Event":
						Session.Remove("Event");
						ViewState.Add("Add_Event","bg_add");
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
            this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
            this.Toolbar2.ButtonClick += new System.EventHandler(this.Toolbar2_ButtonClick);
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #region Web 窗体设计器生成的代码
        
        #endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Help is looked up first as a static file under help\Production\Complete, then
			// through DBUtil, and if neither exists a message from ZenberiaDataBase().Info is
			// shown.
			if (sender.ToString()=="ToolbarButton - btnHelp") 
			{	
				//获取帮助信息
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\"+"Production" +"\\"+"Complete"+"\\"+"rolemateriel.htm")==true)
				{
					JSUtil.OpenIEWindowRight(this, Request.ApplicationPath+"/help/"+"Production"+"\\"+"Complete"+"/"+"rolemateriel.htm",250);

				}
				else
				{	
					if(DBUtil.IsHelpExists("Production"+"\\"+"Complete"+"/"+"rolemateriel.aspx")==true)
					{
						JSUtil.OpenIEWindowRight(this, Request.ApplicationPath+"/CommonPage/Help.aspx?FileName="+"Production"+"\\"+"Complete"+"/"+"rolemateriel.aspx",250);
					}
					else
					{
						//显示没有帮助信息提示
						JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
					}
				}
			}
			if (sender.ToString()=="ToolbarButton - btnQuery") //"Select" button
			{	
				JSUtil.OpenDialog(this,"rolemateriel_choose_dialog.aspx",370,260,"parent.frames['frame_top'].rolemateriel_top");
			}
			else if (sender.ToString()=="ToolbarButton - btnEdit1") //"Alter" button
			{
				// Remove then Add replaces any pending command before frame_main_B is submitted to
				// start editing.
				Session.Remove("Event");
				Session.Add("Event","bg_edit");
				JSUtil.SubmitForm(this,"parent.frames['frame_main_B'].rolemateriel_main_B");			
			}

			// Add switches to the edit toolbar at once and marks the add both in Flag, for
			// frame_main_T, and in ViewState; the return skips the checks below.
			if (sender.ToString()=="ToolbarButton - btnAdd")  //"Add" button
			{
				Toolbar1.Visible=false;			
				Toolbar2.Visible=true;	
				Session.Remove("Event");
				Session.Add("Flag","bg_Add");
				ViewState.Add("Add_Event","bg_add");
				JSUtil.SubmitForm(this,"parent.frames['frame_main_T'].rolemateriel_main_T");
				return;
			}

			if (sender.ToString()=="ToolbarButton - btnDelete" )  //"del" button
			{	
				
				// Delete asks for confirmation only when a record number arrived through
				// strNumber. The mark is cleared, so each further delete needs a new selection.
				if(ViewState["senderNum"] != null)
				{
					ViewState.Remove("senderNum");
					JSUtil.Confirm(this,"您是否要删除此信息！","parent.frames[\"frame_main_B\"].rolemateriel_main_B","rolemateriel_main_B.aspx?Event=delete");
				}
			

			}
			else if (sender.ToString()=="ToolbarButton - btnExit1") //"Exit" button
			{
				JSUtil.CloseWindow(this);
			}
		}

		private void Toolbar2_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString()=="ToolbarButton - btnAddrow") 
			{

        				// The first btnAddrow after btnAdd finishes the header add: it sends
        				// end_Add to frame_main_T and sets btn_Event, so later clicks add rows in
        				// frame_main_B.
        				if(ViewState["Add_Event"] != null && ViewState["Add_Event"].ToString() =="bg_add")
				{
					ViewState.Remove("Add_Event");
					Session.Remove("Flag");
					Session.Add("Flag","end_Add");
					ViewState["btn_Event"]="bg_edit";
					JSUtil.SubmitForm(this,"parent.frames['frame_main_T'].rolemateriel_main_T");
					return;
				}

				// Row commands are sent only while btn_Event shows editing; otherwise the click
				// does nothing.
				if(ViewState["btn_Event"] != null && ViewState["btn_Event"].ToString()=="bg_edit")
				{
					Session.Remove("Event");
					Session.Add("Event","btnAddrow");
					JSUtil.SubmitForm(this,"parent.frames['frame_main_B'].rolemateriel_main_B");
				}

			}
			else if ( sender.ToString()=="ToolbarButton - btnCutrow")   //"btnCutrow" button
			{				
				if(ViewState["btn_Event"] != null && ViewState["btn_Event"].ToString()=="bg_edit")
				{
					Session.Remove("Event");
					Session.Add("Event","btnCutrow");
					JSUtil.SubmitForm(this,"parent.frames['frame_main_B'].rolemateriel_main_B");
				}
			}
			else if ( sender.ToString()=="ToolbarButton - btnExit2")   //"Recover" button
			{
				// Both branches send Recover_Main_T to frame_main_T and return to browse mode, and
				// when editing is active the edit mark and any pending Event are cleared as well.
				if(ViewState["btn_Event"] != null && ViewState["btn_Event"].ToString()=="bg_edit")
				{
					ViewState.Remove("btn_Event");
					Session.Remove("Event");
					Session.Add("Flag","Recover_Main_T");
					JSUtil.SubmitForm(this,"parent.frames['frame_main_T'].rolemateriel_main_T");

					Toolbar1.Visible=true;			
					Toolbar2.Visible=false;

				}
				else
				{
					Session.Add("Flag","Recover_Main_T");
					JSUtil.SubmitForm(this,"parent.frames['frame_main_T'].rolemateriel_main_T");

					Toolbar1.Visible=true;			
					Toolbar2.Visible=false;
				}
			}
			else if ( sender.ToString()=="ToolbarButton - btnSave2")   //"Save" button
			{
				// Saving leaves the edit toolbar shown; it switches back when an end_Save event
				// reaches Page_Load.
				Session.Remove("Event");
				Session.Add("Event","end_edit");
				JSUtil.SubmitForm(this,"parent.frames['frame_main_B'].rolemateriel_main_B");


			}
			else if (sender.ToString()=="ToolbarButton - btnCancel") //"Cancel" button
			{
				// Flag is dropped so no add or recover command is left pending, and Clos_Window is
				// sent to frame_left before this window closes.
				Session.Remove("Flag");
				Session.Add("Event","Clos_Window");
				JSUtil.SubmitForm(this,"parent.frames['frame_left'].rolemateriel_left");
				JSUtil.CloseWindow(this);
			}
		}
	}
}
