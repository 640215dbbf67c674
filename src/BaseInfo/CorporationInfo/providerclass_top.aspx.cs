/*
 * Drives the toolbar frame of the supplier category screen and coordinates the other frames
 * through Session. Three toolbars act as modes: Toolbar1 browses, Toolbar2 edits and Toolbar3
 * adds. Each button either swaps the visible toolbar and reloads the main frame, or stores "Event"
 * and "EventArg" in Session and submits another frame's form, whose Page_Load then carries out the
 * action. Other frames submit this form to switch modes, so Page_Load consumes a pending Event
 * once.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Configuration;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;


namespace brametra.BaseInfo.CorporationInfo
{
	public class providerclass_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar2;
		protected System.Data.SqlClient.SqlConnection sqlConnection1;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar3;
        protected brametra.CustomControl.DialogDblMaxMin DialogDblMaxMin1;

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
			this.sqlConnection1 = new System.Data.SqlClient.SqlConnection();
			this.Toolbar3.ButtonClick += new System.EventHandler(this.Toolbar3_ButtonClick);
			this.Toolbar2.ButtonClick += new System.EventHandler(this.Toolbar2_ButtonClick);
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{

            // Response.End ends the request by aborting the thread, so the code below does not run
            // for a user who is not logged in.
            if (Session["uid"] == null || Session["uid"].ToString() == "")
            {
                this.Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
            }
            if (!IsPostBack)
            {
                //隐藏无权使用的菜单项 
                UIUtil.AdjustToolbar(Toolbar1, Session["uid"].ToString(), "17");
                // A fresh toolbar starts with nothing selected, so Edit and Delete are disabled
                // below until the main frame reports a selection.
                Session["MenuID"] = null;
                //以ifrme方式打开时最大化 

                if (Session["nMenuNO"] != null)
                {
                    string szTmp = DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString());
                    if (szTmp != null)
                    {

                        string[] arrDialogSize = szTmp.Split(',');
                        // The size setting is used only when it has exactly three comma-separated
                        // parts and the third is "max" in any case, for example "800,600,max". A
                        // width or height that fails to parse is ignored, and the control keeps
                        // its current value.
                        if (arrDialogSize.GetUpperBound(0) == 2 && (arrDialogSize[2].ToLower() == "max"))
                        {
                            DialogDblMaxMin1.IsDialogMax = true;
                            DialogDblMaxMin1.DialogLeft = -1;
                            DialogDblMaxMin1.DialogTop = -1;
                            try
                            {
                                DialogDblMaxMin1.DialogWidth = int.Parse(arrDialogSize[0]);
                            }
                            catch
                            {
                            }

                            try
                            {
                                DialogDblMaxMin1.DialogHeight = int.Parse(arrDialogSize[1]);
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }

            // Edit and Delete follow Session "MenuID" on every load, including loads triggered by
            // other frames submitting this form.
            if (Session["MenuID"] == null)
            {
                UIUtil.EnableToolbarButton(Toolbar1, "修改", false);
                UIUtil.EnableToolbarButton(Toolbar1, "删除", false);
            }
            else
            {
                UIUtil.EnableToolbarButton(Toolbar1, "修改", true);
                UIUtil.EnableToolbarButton(Toolbar1, "删除", true);

            }
            // Each event is handled once: it is set to null so a later load of this frame does not
            // switch toolbars again. "Editbrush" leaves Toolbar3's visibility as it was.
            if (Session["Event"] != null)
            {
                switch (Session["Event"].ToString())
                {
                    case "SelectMenu":
                        Session["Event"] = null;
                        Toolbar1.Visible = true;
                        Toolbar2.Visible = false;
                        Toolbar3.Visible = false;
                        break;
                    case "brush":
                        Session["Event"] = null;
                        Toolbar3.Visible = true;
                        Toolbar1.Visible = false;
                        Toolbar2.Visible = false;
                        break;
                    case "Editbrush":
                        Session["Event"] = null;
                        Toolbar2.Visible = true;
                        Toolbar1.Visible = false;
                        break;

                }
            }
       
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are identified by the text of sender.ToString(), which the comparisons
			// expect as "ToolbarButton - " followed by the button ID.
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
                JSUtil.CloseWindow(this);			
				return;			
			}
			
			if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				// A static help page under the application's help folder takes priority. Otherwise
				// a help entry stored in the database is shown through Help.aspx, and an alert is
				// raised when neither exists.
				if (File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\BaseInfo\\CorporationInfo\\providerclass.htm"))
				{
					JSUtil.OpenIEWindowRight(this, "../../help/BaseInfo/CorporationInfo/providerclass.htm", 250);
					return ;
				}
				if (DBUtil.IsHelpExists("BaseInfo/CorporationInfo/providerclass.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=BaseInfo/CorporationInfo/providerclass.aspx",250);
						return ;
				}
				JSUtil.Alert(this, "帮助不存在！");
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnAdd")
			{
				Toolbar3.Visible=true;
				Toolbar1.Visible=false;
				Toolbar2.Visible=false;
				
				// Convert.ToString turns a null MenuID into an empty string, so the add frame is
				// opened with an empty MenuID when nothing is selected.
				JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main\"].location=\"providerclass_add_frame.aspx?MenuID="+Server.UrlEncode(Convert.ToString(Session["MenuID"]))+"\"");
				return;
			}

			if(sender.ToString()=="ToolbarButton - btnEdit")
			{
				Toolbar1.Visible=false;
				Toolbar2.Visible=true;
				Toolbar3.Visible=false;

				JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main\"].location=\"providerclass_edit_frame.aspx?MenuID="+Server.UrlEncode(Convert.ToString(Session["MenuID"]))+"\"");
				return;
			}

			if(sender.ToString()=="ToolbarButton - btnDelete")
			{
				// Delete is enabled only while Session "MenuID" is set. The left frame later reads
				// EventArg as the code to delete.
				Session.Add("EventArg",Session["MenuID"].ToString());
				if(this.GetSubMenuID(Session["MenuID"].ToString())!="")
				{
					// Passes the left frame's form and providerclass_left.aspx?Event=DeleteMenu.
					// That page copies the Event from this URL into Session, then deletes the row
					// and its node.
					JSUtil.Confirm(this,new ZenberiaDataBase().Info(1064) ,"parent.frames[\"frame_left\"].providerclass_left","providerclass_left.aspx?Event=DeleteMenu");
				}
			}
		}

		private void Toolbar2_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnEditExit")
			{
				
				Toolbar1.Visible=true;
				Toolbar2.Visible=false;
				Toolbar3.Visible=false;

				JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main\"].location=\"providerclass_main.aspx?MenuID="+Server.UrlEncode(Convert.ToString(Session["MenuID"]))+"\"");	
				return;
			}

			if(sender.ToString()=="ToolbarButton - btnEditSave")
			{
				Toolbar1.Visible=true;
				Toolbar2.Visible=false;
				Toolbar3.Visible=false;
				// On this postback the edit frame reads "UpdateMenu" and EventArg, the code before
				// editing, and saves its text boxes. On success it submits the left frame to
				// relabel the node.
				Session.Add("Event","UpdateMenu");
				Session.Add("EventArg",Session["MenuID"]);
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].providerclass_edit_frame");
			}	
					
		}

		private void Toolbar3_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnAddExit")
			{
				Toolbar1.Visible=true;
				Toolbar2.Visible=false;
				Toolbar3.Visible=false;
				JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main\"].location=\"providerclass_main.aspx?MenuID="+Server.UrlEncode(Convert.ToString(Session["MenuID"]))+"\"");	
				return;
			}

			if(sender.ToString()=="ToolbarButton - btnAddSave")
			{
				// The selected code becomes EventArg before the add frame's form is submitted. The
				// left frame's "AddMenu" case later inserts the node for whatever code EventArg
				// then holds.
				Session.Add("Event","AddMenu");
				Session.Add("EventArg",Session["MenuID"]);
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].providerclass_add_frame");
				Toolbar1.Visible=true;
				Toolbar2.Visible=false;
				Toolbar3.Visible=false;
			}	
				
		}

		/// <summary>
		/// Returns MenuID when the category has no sub-categories, and an empty string after an
		/// alert when it has. The prefix LIKE also matches the row itself, so a count above 1 means
		/// children exist: for "01" with rows "01" and "0101" the count is 2.
		/// </summary>
		private string GetSubMenuID(string MenuID)
		{
			sqlConnection1.ConnectionString=ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];
			SqlCommand thecommand=new SqlCommand();
			thecommand.Connection=sqlConnection1;
			thecommand.CommandText="select  count(1) from 基础信息_供应商分类 where 分类编号 like @MenuID+'%'";
			thecommand.Parameters.Add(new SqlParameter("@MenuID",MenuID));
			
			sqlConnection1.Open();
			// COUNT yields an int, so the cast of ExecuteScalar's result holds.
			int count=(int)thecommand.ExecuteScalar();

			if(count>1)
			{
				JSUtil.Alert(this,new ZenberiaDataBase().Info(1063));
				sqlConnection1.Close();
				return "";
			}
			sqlConnection1.Close();
			return MenuID;			
		}

		private void clientclass_top_Unload(object sender, System.EventArgs e)
		{
			Session.Remove("MenuID");
		}	
	}
}
