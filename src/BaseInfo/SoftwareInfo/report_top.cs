/*
 * Drives the report list from the top frame. The toolbar stores each command in Session["Event"]
 * and submits the report_main form in the main frame, which carries it out. Deletes are confirmed
 * first and come back here with Event=Delete in the query string. Every load sets the edit, delete
 * and add buttons from the comma-separated DataGridSelection that report_main writes, and the
 * first load sizes the dialog from a menu setting.
 */
using System;
using System.ComponentModel;
using System.Data.Common;
using System.Data.SqlClient;
using System.Web.SessionState;
using System.Web;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI;
using Microsoft.Web.UI.WebControls;
using System.IO;


namespace brametra.BaseInfo.SoftwareInfo
{
	/// <summary>
	/// report_top 的摘要说明。
	/// </summary>
	public class report_top : System.Web.UI.Page
	{
		protected Toolbar Toolbar1;
		private SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"] );
		protected ZenberiaDataBase hexiedb=new ZenberiaDataBase();
		protected brametra.CustomControl.DialogDblMaxMin DialogDblMaxMin1;
		private void Delete(string[] KeyWords)
		{
			SqlCommand thecommand = new SqlCommand();
			thecommand.Connection=sqlConnection1;
			sqlConnection1.Open();
			for(int i=0;i<=KeyWords.GetUpperBound(0);i++)
			{
				thecommand.CommandText="delete from 系统数据_报表文件 where 报表文件=@KeyWord";
				thecommand.Parameters.Clear();
				thecommand.Parameters.Add(new SqlParameter("@KeyWord",KeyWords[i]));
				try
				{
					thecommand.ExecuteNonQuery();
					DBUtil.WriteLog(Session["uid"].ToString (),Request.UserHostAddress,24,null,"删除报表文件成功！");

				}
				catch(Exception e)
				{
					JSUtil.Alert(this,"删除报表文件"+KeyWords[i]+"出错！"+e.Message);
				}
			}

			sqlConnection1.Close();
		}
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
				if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			if(!IsPostBack)
			{
				UIUtil.AdjustToolbar(Toolbar1,Session["uid"].ToString (),"24");

				//调整窗口大小
				//得到菜单对话框大小和模式
				if(Session["nMenuNO"]!=null)
				{
					string strDialogSize=DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString ());
					if(strDialogSize!=null)
					{
						// The menu dialog size is a comma list, and only exactly three parts with
						// the third equal to max, in any case, maximize the dialog. For example,
						// 800,600,max gives width 800 and height 600, and a part that does not
						// parse leaves that dimension as it was.
						string[] the_resize_values=strDialogSize.Split(',');
						if(the_resize_values.GetUpperBound (0)==2 && the_resize_values[2].ToLower ()=="max")
						{
							DialogDblMaxMin1.IsDialogMax =true;
							
							DialogDblMaxMin1.DialogLeft=-1;
							DialogDblMaxMin1.DialogTop=-1;
							try
							{
								DialogDblMaxMin1.DialogWidth=int.Parse (the_resize_values[0]);
							}
							catch{}
							try
							{
								DialogDblMaxMin1.DialogHeight=int.Parse (the_resize_values[1]);
							}
							catch{}
						}
					}
				}
			}
			if(Session["DataGridSelection"]==null)
			{//表示当前行没有
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",false);
				UIUtil.ChangeToolbarButtonText(Toolbar1,"复制","增加");
				UIUtil.ChangeToolbarButtonImage(Toolbar1,"增加","..\\..\\images\\add.png");
			}
			else
			{
				// One key means one selected row: edit and delete are enabled and the add button
				// is relabelled as copy. More keys allow delete only and restore the add label.
				string[] strRows=((string)Session["DataGridSelection"]).Split(',');
				if( strRows.GetUpperBound (0)==0)
				{//表示有一行记录
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",true);
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",true);
					UIUtil.ChangeToolbarButtonText(Toolbar1,"增加","复制");
					UIUtil.ChangeToolbarButtonImage(Toolbar1,"复制","..\\..\\images\\copy.png");
				}
				else if( strRows.GetUpperBound (0)>0)
				{//表示大于一行记录
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",false);
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",true);
					UIUtil.ChangeToolbarButtonText(Toolbar1,"复制","增加");		
					UIUtil.ChangeToolbarButtonImage(Toolbar1,"增加","..\\..\\images\\add.png");
				}
			}

			// On a first request this overrides the selection state above, so edit and delete
			// start disabled even if an older DataGridSelection is still in the session.
			if(!IsPostBack)
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",false);
				UIUtil.ChangeToolbarButtonText(Toolbar1,"复制","增加");
				UIUtil.ChangeToolbarButtonImage(Toolbar1,"增加","..\\..\\images\\add.png");
			}

			// The delete confirmation returns here with Event in the query string, and it is
			// copied to the session for the switch below. The form's action is reset to the bare
			// page so a later submit does not carry the query string again.
			if(Request.QueryString["Event"]!=null)
			{
				Session.Add("Event",Request.QueryString["Event"]);

				JSUtil.ExecuteBlock(this,"report_top.action=\"report_top.aspx\"");
			}
			if(Session["Event"]!=null)
			{
				switch( Session["Event"].ToString() )
				{
					// Search and Filter stay in Event for report_main, which runs the query and
					// clears the flag; here the button only takes its show-all label.
					case "Search":
						ToolbarButton tb=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
						if(tb==null)return;
						( tb as ToolbarLabel ).Text="全部";
						( tb as ToolbarLabel ).ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].report_main");
						break;
					case "Filter":
						tb=UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
						if(tb==null)return;
                              ( tb as ToolbarLabel ).Text="全部";
						( tb as ToolbarLabel).ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].report_main");
						break;
					case "Delete":
						// After deleting, Event becomes ShowAll, so report_main lists the
						// remaining rows and then clears it.
						Delete((string[])Session["EventArg"]);
						Session["Event"]="ShowAll";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].report_main");
						break;

					default:
						break;
				}
			}
		}

		#region Web Form Designer generated code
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
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are identified by the sender's string form, "ToolbarButton - " plus the
			// button ID.
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
			}
			else if(sender.ToString()=="ToolbarButton - btnSearch")
			{
				ToolbarButton tb=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
				if(tb==null)return;
				// The button toggles on its label. With the search label it opens the search
				// dialog aimed at this frame; otherwise it restores that label and asks
				// report_main to show all rows.
				if( (tb as ToolbarLabel ).Text=="搜索" )
				{
					JSUtil.OpenDialog(this,"../UserManage/sys_user_search_dialog.aspx",180,120,"report_top");
				}
				else
				{
					( tb as ToolbarLabel ).Text="搜索";
					( tb as ToolbarLabel ).ImageUrl="../../images/search.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].report_main");
				}
			}
			else if(sender.ToString()=="ToolbarButton - btnFilter")
			{
				ToolbarButton tb=UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
				if(tb==null)return;
				if( (tb as ToolbarLabel ).Text=="筛选" )
				{
					JSUtil.OpenDialog(this,"report_filter_dialog.aspx",350,250,"report_top");
				}
				else
				{
					( tb as ToolbarLabel ).Text="筛选";
					( tb as ToolbarLabel ).ImageUrl="../../images/filter.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].report_main");
				}
			}
			else if(sender.ToString()=="ToolbarButton - btnAdd")
			{
				// With a row selected the add button reads copy, so a Copied flag is left in the
				// session before the add dialog opens.
				if(Session["DataGridSelection"] != null)
				{
					Session.Add("Copied","copy");
				}				
				JSUtil.OpenDialog(this,"report_add_dialog.aspx",250,180,"parent.frames[\"frame_main\"].report_main");
			}
			else if(sender.ToString()=="ToolbarButton - btnEdit")
			{
				JSUtil.OpenDialog(this,"report_edit_dialog.aspx",250,180,"parent.frames[\"frame_main\"].report_main");
			}
			else if(sender.ToString()=="ToolbarButton - btnDelete")
			{
				// The selected keys are kept in EventArg for Delete. The confirmation text is
				// hexiedb.Info(1082) for one key and Info(1083) for several, and confirming loads
				// report_top.aspx?Event=Delete in the top frame.
				string[] report_list=((string)Session["DataGridSelection"]).Split(',');
				Session.Add ("EventArg",report_list);
				if(report_list.GetUpperBound (0)==0)
				{
					JSUtil.Confirm(this,hexiedb.Info (1082),"parent.frames[\"frame_top\"].report_top","report_top.aspx?Event=Delete");
				}
				else
				{
					JSUtil.Confirm(this,hexiedb.Info (1083),"parent.frames[\"frame_top\"].report_top","report_top.aspx?Event=Delete");
				}
			}
			else if(sender.ToString()=="ToolbarButton - btnSetup")
			{
				JSUtil.OpenDialog(this,"../UserManage/sys_user_setup_dialog.aspx",360,250,"parent.frames[\"frame_main\"].report_main");
			}

			else if(sender.ToString()=="ToolbarButton - btnOutput")
			{
				//为啥不在当前页面直接弹出对话框输出表格，然后在执行真正的输出呢？
				//答：前提是Toolbar都在同一个Web窗口下，设计不方便，这样做更方便
				Session.Add("Event","Output");
				// The grid lives in report_main, so only the command is stored here before that
				// form is submitted.
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].report_main");
			}
			else if(sender.ToString()=="ToolbarButton - btnPrint")
			{
				Session.Add("Event","Print");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].report_main");

			}
			else if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				// Help is looked up in order: a static report.htm under the application's help
				// folder, then a help entry known to DBUtil, and otherwise an alert with message
				// 1400.
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\BaseInfo\\SoftwareInfo\\report.htm" ))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/help/BaseInfo/SoftwareInfo/report.htm" ,250);
				}
				else
				{
					if(DBUtil.IsHelpExists("BaseInfo/SoftwareInfo/report.aspx"))
					{
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/help.aspx?FileName=BaseInfo/SoftwareInfo/report.aspx" ,250);
						return;
					}
					JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
				}
			}
		}
	}
}
