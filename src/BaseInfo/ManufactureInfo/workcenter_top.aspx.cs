/*
 * Drives the toolbar frame above the work-center grid: clicks open dialogs or leave a command in
 * Session["Event"] and submit the main frame, which runs it. Page_Load sets each button's label
 * and enabled state from the comma-separated keys in Session["DataGridSelection"] and picks up a
 * command passed in the query string. It handles Delete itself before asking the main frame to
 * reload. Session["EventArg"] holds a string[] of keys for Delete, while the main frame reads it
 * as text for Search and Filter.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.IO;
using brametra;



namespace brametra.BaseInfo.ManufactureInfo
{
	/// <summary>
	/// workcenter_top 的摘要说明。
	/// </summary>
	public class workcenter_top : System.Web.UI.Page
	{
		protected System.Data.SqlClient.SqlConnection sqlConnection1= new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected ZenberiaDataBase hexiedb= new ZenberiaDataBase();

		protected brametra.CustomControl.DialogDblMaxMin DialogDblMaxMin1;

		/// <summary>
		/// Deletes each key with its own parameterised statement over one open connection; a
		/// failing key raises an alert with its message and the loop moves on, so with keys A and B
		/// a failure on A still lets B be deleted. Each success is logged with the user and host.
		/// </summary>
		private void Delete(string [] KeyWords)
		{
			SqlCommand mycommand= new SqlCommand();
			mycommand.Connection= sqlConnection1;
			sqlConnection1.Open();
			for(int i=0;i<=KeyWords.GetUpperBound(0);i++)
			{
				mycommand.CommandText= " delete  from   基础信息_工作中心  where  工作中心编号=@KeyWord";
				mycommand.Parameters.Clear();
				mycommand.Parameters.Add(new SqlParameter("@KeyWord",KeyWords[i]));
				try
				{
					mycommand.ExecuteNonQuery();
					DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,43,null,"工作中心编号删除成功！");
				}
				catch(Exception e)
				{
					JSUtil.Alert(this,"删除工作中心编号" +KeyWords[i]+"出错！"+ e.Message);
				}
			}
			sqlConnection1.Close();
		}
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			if(!IsPostBack)
			{
					UIUtil.AdjustToolbar(Toolbar1,Session["uid"].ToString(),"43");
                // The size is expected as width,height,max: only a three-part value ending in max
                // maximises the dialog; 800,600,max gives width 800 and height 600, and a part
                // that fails to parse leaves that dimension unchanged.
                if(Session["nMenuNO"]!=null)
				{
					string MenuDialog = DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString());
					if (MenuDialog != null)
					{
                        string[] s = MenuDialog.Split(',');
						if(s.GetUpperBound(0) == 2 && s[2].ToLower()=="max")
						{
							DialogDblMaxMin1.IsDialogMax = true ;
							DialogDblMaxMin1.DialogLeft = -1;
							DialogDblMaxMin1.DialogTop = -1;
							try
							{
								DialogDblMaxMin1.DialogWidth=int.Parse(s[0]);
							}
							catch
							{
							}
							try
							{
								DialogDblMaxMin1.DialogHeight=int.Parse(s[1]);
							}
							catch
							{
							}
						}
					}
				}
			}
			// No selection: the add button reads 增加 and edit and delete are off. One key: it
			// becomes 复制 (copy) with edit and delete on. Several keys: only delete is on.
			if(Session["DataGridSelection"]==null)
			{
				UIUtil.ChangeToolbarButtonText(Toolbar1, "复制","增加");
				UIUtil.ChangeToolbarButtonImage(Toolbar1, "增加","..\\..\\images\\add.png");
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",false);				
			}
			else
			{
				String[] KeyWords = Session["DataGridSelection"].ToString().Split(',');
				if(KeyWords.GetUpperBound(0)==0)
				{
					UIUtil.ChangeToolbarButtonText(Toolbar1,"增加","复制");
					UIUtil.ChangeToolbarButtonImage(Toolbar1,"复制","..\\..\\images\\copy.png");
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",true);
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",true);				
				}
				else if(KeyWords.GetUpperBound(0)>0)
				{
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",false);
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",true);				
					UIUtil.ChangeToolbarButtonText(Toolbar1,"复制","增加");
					UIUtil.ChangeToolbarButtonImage(Toolbar1,"增加","..\\..\\images\\add.png");
				}
			}
			// On the first request the no-selection state is forced whatever Session holds.
			if(!IsPostBack)
			{
				UIUtil.ChangeToolbarButtonText(Toolbar1, "复制","增加");
				UIUtil.ChangeToolbarButtonImage(Toolbar1, "增加","..\\..\\images\\add.png");
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",false);				
			}
			
			// The delete confirmation reloads this page with ?Event=Delete; the command moves into
			// Session and the form action is reset so later postbacks do not carry the query
			// string again.
			if(Request.QueryString["Event"]!=null)
			{
				Session.Add("Event",Request.QueryString["Event"]);
				JSUtil.ExecuteBlock(this,"workcenter_top.action=\"workcenter_top.aspx\"");
			}

			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					case "Search":
					{
						Microsoft.Web.UI.WebControls.ToolbarButton tbb;
						tbb=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
						// The button now reads 全部 (all) so its next click clears the search; the
						// main frame is submitted to run the search and clear the command.
						tbb.Text="全部";
						tbb.ImageUrl= "../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].workcenter_main");
						break;
					}
					case "Filter":
					{
						Microsoft.Web.UI.WebControls.ToolbarButton tbb;
						tbb=UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
						tbb.Text="全部";
						tbb.ImageUrl= "../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].workcenter_main");
						break;
					}
					case "Delete":
					{
						this.Delete((String[])Session["EventArg"]);
						// Replaces the command with ShowAll so the submitted main frame reloads
						// without the deleted rows.
						Session["Event"]= "ShowAll";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].workcenter_main");
						break;
					}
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
			this.ID = "workcenter_top";
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the sender's string form, ToolbarButton - followed by the
			// button ID.
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
				return;
			}


			if(sender.ToString()=="ToolbarButton - btnSearch")
			{
				Microsoft.Web.UI.WebControls.ToolbarButton  tbb=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
				if(tbb==null)
					return;
				// The label decides the action: 搜索 opens the search dialog and resubmits this
				// frame, any other label (全部 after a search) restores 搜索 and asks the main frame
				// for all rows.
				if(tbb.Text=="搜索")
				{
					JSUtil.OpenDialog(this,"../SaleInfo/salefee_search_dialog.aspx",210,160,"workcenter_top");
					JSUtil.SubmitForm(this,"workcenter_top");
				}
				else
				{
					tbb.Text="搜索";
					tbb.ImageUrl= "../../images/search.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].workcenter_main");
				}
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnFilter")
			{
				Microsoft.Web.UI.WebControls.ToolbarButton  tbb=UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
				if(tbb==null)
					return;
				if(tbb.Text=="筛选")
				{
					JSUtil.OpenDialog(this,"workcenter_filter_dialog.aspx",380,285,"workcenter_top");	
					JSUtil.SubmitForm(this,"workcenter_top");
				}
				else
				{
					tbb.Text="筛选";
					tbb.ImageUrl= "../../images/filter.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].workcenter_main");
				}
				return;
			}
			if(sender.ToString()  == "ToolbarButton - btnAdd")
			{
				if(Session["DataGridSelection"]!=null)
				{
					string [] KeyWords = Session["DataGridSelection"].ToString().Split(',');
					if(KeyWords.GetUpperBound(0)==0)
					{
						// With exactly one row selected the button is the copy button, so the Copy
						// flag is set before the add dialog opens.
						Session.Add("Copy","Copping");
					}
				}
				JSUtil.OpenDialog(this,"workcenter_add_dialog.aspx",320,420,"parent.frames[\"frame_main\"].workcenter_main");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].workcenter_main");
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnEdit")
			{
				JSUtil.OpenDialog(this,"workcenter_edit_dialog.aspx",320,420,"parent.frames[\"frame_main\"].workcenter_main");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].workcenter_main");
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnDelete")
			{
				// Assumes a selection exists, which holds because Page_Load enables delete only
				// then; the single or plural confirmation text is chosen by key count.
				string [] KeyWords = Session["DataGridSelection"].ToString().Split(',');
				Session.Add("EventArg",KeyWords);
				if(KeyWords.GetUpperBound(0)==0)
				{
					JSUtil.Confirm(this,hexiedb.Info(1129),"parent.frames[\"frame_top\"].workcenter_top","workcenter_top.aspx?Event=Delete");
				}
				else
				{
					JSUtil.Confirm(this,hexiedb.Info(1130),"parent.frames[\"frame_top\"].workcenter_top","workcenter_top.aspx?Event=Delete");
				}
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnSetup")
			{
				JSUtil.OpenDialog(this,"../SaleInfo/salefee_setup_dialog.aspx",368,280,"parent.frames[\"frame_main\"].workcenter_main");
				return;
			}
			
			// Output and Print are carried out by the main frame, which owns the grid.
			if(sender.ToString()=="ToolbarButton - btnOutput")
			{
				Session.Add("Event","Output");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].workcenter_main");
				return;
			}

			if(sender.ToString()=="ToolbarButton - btnPrint")
			{
				Session.Add("Event","Print");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].workcenter_main");
				return;
			}

			if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				// Help is looked up first as a static page on disk, then through
				// DBUtil.IsHelpExists, otherwise a message is shown.
				if(File.Exists(Server.MapPath("\\brametra")+"\\help\\BaseInfo\\ManufactureInfo\\workcenter.htm"))
				{
					JSUtil.OpenIEWindowRight(this,"../../help/BaseInfo/ManufactureInfo/workcenter.htm",250);
				}
				else if(DBUtil.IsHelpExists("BaseInfo/ManufactureInfo/workcenter.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,"../../CommonPage/help.aspx?FileName=BaseInfo/ManufactureInfo/workcenter.aspx",250);
				}
				else
				{
					JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
				}
				return;
			}
		}
	}
}
