/*
 * Toolbar frame working with the grid frame lore_main, with session keys carrying state both ways.
 * A button click either opens a dialog, or sets Session["Event"] and submits the main frame's form
 * so that lore_main performs the action. Deletion is confirmed on the client, which reloads this
 * page with Event=Delete in the query string; that value is copied into the session and handled
 * here. Every load reads DataGridSelection to enable edit and delete, and to switch the add button
 * between adding and copying, depending on whether nothing, one row or several rows are selected.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using System.Data.SqlClient;
using brametra;

namespace brametra.BaseInfo.SoftwareInfo
{
    public class lore_top : System.Web.UI.Page
    {
        protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
        protected brametra.CustomControl.DialogDblMaxMin DialogDblMaxMin1;
        /// <summary>
        /// Used only for the hexiedb.Info message lookups in the delete confirmation.
        /// </summary>
        protected ZenberiaDataBase hexiedb=new ZenberiaDataBase();

        private SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

        /// <summary>
        /// Issues one parameterised delete per key, reusing a single command on one open
        /// connection. A failed key shows an alert and the loop goes on to the remaining keys. Each
        /// successful delete writes its own log entry.
        /// </summary>
        private void Delete(string[] KeyWords)
        {
            SqlCommand sqlCommand=new SqlCommand();
            sqlCommand.Connection=sqlConnection1;
            sqlConnection1.Open();
            for(int i=0;i<=KeyWords.GetUpperBound(0);i++)
            {
                sqlCommand.CommandText="delete from 系统数据_管理知识 where 知识编号=@KeyWord";
                // Clearing the parameters each pass prevents @KeyWord from being added twice,
                // which would make the second execution fail.
                sqlCommand.Parameters.Clear();
                sqlCommand.Parameters.Add(new SqlParameter("@KeyWord",KeyWords[i]));
                try
                {
                    sqlCommand.ExecuteNonQuery();
                    DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,23,null,"删除管理知识成功！");
                }
                catch(Exception e)
                {
                    JSUtil.Alert(this,"删除管理知识"+KeyWords[i]+"出错！"+e.Message);	
                }
            }
            sqlConnection1.Close();
        }

        private void Page_Load(object sender, System.EventArgs e)
        {
            if( Session["uid"] == null || Session["uid"].ToString() == "" )
            {
                Response.Redirect( Request.ApplicationPath + "/PleaseLogin.aspx" );
                Response.End(); 
                return;
            }
            if(!this.IsPostBack)
            {
                // Adjusts the toolbar for this user once, on the first request.
                UIUtil.AdjustToolbar(Toolbar1,Session["uid"].ToString(),"23");					
				
                //这里处理对话框大小的函数
                if(Session["nMenuNO"] != null)
                {
                    // The size string is split on commas and applied only when it has exactly
                    // three parts and the third is "max", compared case-insensitively. For
                    // example, "800,600,MAX" gives width 800 and height 600 with the dialog
                    // maximised. A non-numeric part leaves that dimension at its default because
                    // the parse exception is swallowed.
                    string strDialogSize=DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString());
                    if(strDialogSize!=null)
                    {
                        string[] strArr=strDialogSize.Split(new char[]{','});
                        if(strArr.GetUpperBound(0)==2 && strArr[2].ToLower() == "max")
                        {
                            this.DialogDblMaxMin1.IsDialogMax = true;
                            this.DialogDblMaxMin1.DialogLeft = -1;
                            this.DialogDblMaxMin1.DialogTop = -1;
                            try
                            {
                                this.DialogDblMaxMin1.DialogWidth = int.Parse(strArr[0]);
                            }
                            catch
                            {
                            }
                            try
                            {
                                this.DialogDblMaxMin1.DialogHeight = int.Parse(strArr[1]);
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }

            // With no selection, edit and delete are disabled and the add button shows 增加 with the
            // add image.
            if(Session["DataGridSelection"]==null)
            {
                UIUtil.EnableToolbarButtonByID(this.Toolbar1,"btnEdit",false);
                UIUtil.EnableToolbarButtonByID(this.Toolbar1,"btnDelete",false);	
                UIUtil.ChangeToolbarButtonText(this.Toolbar1,"复制","增加");
                UIUtil.ChangeToolbarButtonImage(this.Toolbar1,"增加","..\\..\\images\\add.png");
            }
            else
            {
                string strResult=Session["DataGridSelection"].ToString();
                string[] strArr=strResult.Split(new char[]{','});
            	
                // An upper bound of 0 means exactly one key, such as "5": edit and delete are
                // enabled and add turns into copy. "5,9" has an upper bound of 1, so only delete
                // is enabled and the button reverts to add.
                if(strArr.GetUpperBound(0)==0)
                {
                    UIUtil.EnableToolbarButtonByID(this.Toolbar1,"btnEdit",true);
                    UIUtil.EnableToolbarButtonByID(this.Toolbar1,"btnDelete",true);	
                    UIUtil.ChangeToolbarButtonText(this.Toolbar1,"增加","复制");
                    UIUtil.ChangeToolbarButtonImage(this.Toolbar1,"复制","..\\..\\images\\copy.png");
                }
                else
                    if(strArr.GetUpperBound(0)>0)
                    {
                        UIUtil.EnableToolbarButtonByID(this.Toolbar1,"btnEdit",false);
                        UIUtil.EnableToolbarButtonByID(this.Toolbar1,"btnDelete",true);	
                        UIUtil.ChangeToolbarButtonText(this.Toolbar1,"复制","增加");
                        UIUtil.ChangeToolbarButtonImage(this.Toolbar1,"增加","..\\..\\images\\add.png");
                    }
            }

            // On the first request the buttons are reset to the no-selection state, whatever the
            // block above decided.
            if(!this.IsPostBack)
            {
                UIUtil.EnableToolbarButtonByID(this.Toolbar1,"btnEdit",false);
                UIUtil.EnableToolbarButtonByID(this.Toolbar1,"btnDelete",false);	
                UIUtil.ChangeToolbarButtonText(this.Toolbar1,"复制","增加");
                UIUtil.ChangeToolbarButtonImage(this.Toolbar1,"增加","..\\..\\images\\add.png");
            }
		
		
            // The client-side confirmation navigates here with Event=Delete. The value is copied
            // into the session for the switch below, and the form action is reset to plain
            // lore_top.aspx so later postbacks do not carry the query string again.
            if(this.Request.QueryString["Event"] != null)
            {
                this.Session.Add("Event",this.Request.QueryString["Event"]);	
                JSUtil.ExecuteBlock(this,"lore_top.action=\"lore_top.aspx\"");
            }
            if(Session["Event"] !=null )
            {
                switch(Session["Event"].ToString())
                {
                    // After a search, the button becomes a 全部 toggle and the main frame is
                    // submitted. Session["Event"] is left set so that lore_main runs the search
                    // and then clears it.
                    case "Search":
                        {
                            ToolbarButton tButton;
                            tButton=UIUtil.GetToolbarButtonByID(this.Toolbar1,"btnSearch");
                            if(tButton==null)
                                return;
                            tButton.Text="全部";
                            tButton.ImageUrl="../../images/all.png";
                            JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].lore_main");	
                        }

                        break;
                    case "Filter":
                        {
                            ToolbarButton tButton;
                            tButton=UIUtil.GetToolbarButtonByID(this.Toolbar1,"btnFilter");
                            if(tButton==null)
                                return;
                            tButton.Text="全部";
                            tButton.ImageUrl="../../images/all.png";
                            JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].lore_main");	
                        }

                        break;
                    case "Delete":
                        // EventArg holds the string[] stored by the delete button handler. The
                        // event is then changed to ShowAll so the main frame reloads its grid
                        // after the rows are gone.
                        Delete((string[])Session["EventArg"]);
                        Session["Event"]="ShowAll";
                        JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].lore_main");	

                        break;
                }			  

            }
        }

        /// <summary>
        /// InitializeComponent attaches the toolbar and Load handlers before base.OnInit runs.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            base.OnInit(e);
        }
		
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {    
            this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
            this.Load += new System.EventHandler(this.Page_Load);
		
        }

        /// <summary>
        /// Identifies the clicked button by comparing sender.ToString() with "ToolbarButton - "
        /// plus the button id. Each branch is a separate if statement, so exactly one of them
        /// matches per click.
        /// </summary>
        private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
        {
            if(sender.ToString()=="ToolbarButton - btnExit")
            {
                JSUtil.CloseWindow(this);
            }

            // The search button toggles between two states. If it reads 搜索 it opens the search
            // dialog targeting this frame. Otherwise it is in the 全部 state, so it reverts its
            // label and image and asks the main frame to show all rows.
            if(sender.ToString()=="ToolbarButton - btnSearch")
            {	
                ToolbarButton tButton;
                tButton=UIUtil.GetToolbarButtonByID(this.Toolbar1,"btnSearch");
                if(tButton==null)
                    return;
                else
                    if(tButton.Text=="搜索")
                {
                    JSUtil.OpenDialog(this,"../UserManage/sys_user_search_dialog.aspx",180,120,"lore_top");
                    return;
                }
                else
                {
                    tButton.Text="搜索";
                    tButton.ImageUrl="../../images/search.png";					
                }		
                Session.Add("Event","ShowAll");
                JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].lore_main");	
            }
            // The filter button uses the same toggle with its own dialog and label.
            if(sender.ToString()=="ToolbarButton - btnFilter")
            {	
                ToolbarButton tButton;
                tButton=UIUtil.GetToolbarButtonByID(this.Toolbar1,"btnFilter");
                if(tButton==null)
                    return;
                else
                    if(tButton.Text=="筛选")
                {
                    JSUtil.OpenDialog(this,"lore_filter_dialog.aspx",350,250,"lore_top");
                    return;
                }
                else
                {
                    tButton.Text="筛选";
                    tButton.ImageUrl="../../images/filter.png";					
                }		
                Session.Add("Event","ShowAll");
                JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].lore_main");	
            }
            if(sender.ToString()=="ToolbarButton - btnAdd")
            {
                // When a row is selected, the Copied flag tells the add dialog to prefill its
                // fields from that row.
                if(Session["DataGridSelection"]!=null)
                {
                    Session.Add("Copied","copy");
                }
                JSUtil.OpenDialog(this,"lore_add_dialog.aspx", 240,180,"parent.frames[\"frame_main\"].lore_main");
            }
            if(sender.ToString()=="ToolbarButton - btnEdit")
            {
                JSUtil.OpenDialog(this,"lore_edit_dialog.aspx", 240,180,"parent.frames[\"frame_main\"].lore_main");
            }
            // Splits the current selection into a string array and stores it as EventArg for the
            // Delete case. One key and several keys choose different message texts. The
            // confirmation then navigates the top frame to Event=Delete.
            if(sender.ToString()=="ToolbarButton - btnDelete")
            {
                string strResult=Session["DataGridSelection"].ToString();
                string[] strArr=strResult.Split(new char[]{','});
                Session.Add("EventArg",strArr);
                if(strArr.GetUpperBound(0)==0)
                {
                    JSUtil.Confirm(this,hexiedb.Info(1079),"parent.frames[\"frame_top\"].lore_top","lore_top.aspx?Event=Delete");		
                }
                else
                {
                    JSUtil.Confirm(this,hexiedb.Info(1080),"parent.frames[\"frame_top\"].lore_top","lore_top.aspx?Event=Delete");		

                }
            }
            if(sender.ToString()=="ToolbarButton - btnSetup")
            {
                JSUtil.OpenDialog(this,"../UserManage/sys_user_setup_dialog.aspx", 360,250,"parent.frames[\"frame_main\"].lore_main");
            }
            // Output and print run inside the main frame, which owns the grid, so only the event
            // is set here.
            if(sender.ToString()=="ToolbarButton - btnOutput")
            {	

                Session.Add("Event","Output");
                JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].lore_main");	

            }
            if(sender.ToString()=="ToolbarButton - btnPrint")
            {
                Session.Add("Event","Print");
                JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].lore_main");	
            }
            // Looks for help in order: a static lore.htm under the application's help folder, then
            // a help entry in the database, and finally an alert with a stored message.
            if(sender.ToString()=="ToolbarButton - btnHelp")
            {
                if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\BaseInfo\\SoftwareInfo\\lore.htm"))
                {
                    JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/help/BaseInfo/SoftwareInfo/lore.htm",250);
                }
                else if(DBUtil.IsHelpExists("BaseInfo/SoftwareInfo/lore.aspx"))  
                {
                    JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/help.aspx?FileName="+"BaseInfo/SoftwareInfo/lore.aspx",250);
                }
                else
                {
                    JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
                }
            }
        }
    }
}
