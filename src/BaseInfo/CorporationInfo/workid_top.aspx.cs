/*
 * Runs the toolbar frame of a two-frame employee-number page. On every load it reshapes the
 * toolbar from the grid selection kept in Session["DataGridSelection"]. Clicks either open dialogs
 * or set Session["Event"] and Session["EventArg"] and then submit the main frame's form. Deleting
 * takes a round trip: the Delete button stores the keys and shows a confirm that points to
 * workid_top.aspx?Event=Delete, and on that request Page_Load runs Delete and sets the event to
 * ShowAll.
 */
namespace brametra.BaseInfo.CorporationInfo
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	public class workid_top : System.Web.UI.Page
	{
		
		protected Microsoft.Web.UI.WebControls.Toolbar toolbar2;
		protected System.Data.SqlClient.SqlConnection sqlConnection1;
		protected brametra.CustomControl.DialogDblMaxMin DialogDblMaxMin1;
		
		/// <summary>
		/// Deletes each key with one reused command over one open connection. A failing key raises
		/// an alert with its key and the error text, and the loop goes on to the next key; each
		/// success writes its own log entry. An empty array opens and closes the connection without
		/// running anything.
		/// </summary>
		private void Delete(string[] KeyWords)		//deleteworkid
		{
			System.Data.SqlClient.SqlCommand myCommand=new System.Data.SqlClient.SqlCommand();
			myCommand.Connection=sqlConnection1;
			sqlConnection1.Open();
			for(int i=0;i<=KeyWords.GetUpperBound(0);i++)
			{
				myCommand.CommandText="delete from 基础信息_员工编号 where 员工编号=@员工编号";
				myCommand.Parameters.Clear();
				myCommand.Parameters.AddWithValue("@员工编号",KeyWords[i]);
				try
				{
					myCommand.ExecuteNonQuery();
					DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,14,null,"删除员工岗位成功！");
				}
				catch(Exception e)
				{
					JSUtil.Alert(this,"删除员工"+KeyWords[i]+"出错！"+e.Message);
				}
			}
			sqlConnection1.Close();
		}
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Response.End stops the request here, so nothing below runs for a session without a
			// uid.
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			
			// This is set on every request because InitializeComponent creates a fresh connection,
			// and it must come before the Delete case below opens that connection.
			sqlConnection1.ConnectionString=System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];
				
			if(!IsPostBack)
			{
				UIUtil.AdjustToolbar(toolbar2,Session["uid"].ToString(),"14");
				
				Session["DataGridSelection"]=null;
				if(Session["nMenuNO"]!=null)
				{
					string sMenuDialogSize=DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString());
					if(sMenuDialogSize!=null)
					{
						// The value is expected as width,height,max. Only three parts with the
						// last equal to max, in any case, maximise the dialog: 800,600,MAX gives
						// width 800, height 600, and left and top of -1. A part that does not
						// parse leaves that size unchanged, because the error is swallowed.
						string[] keys=sMenuDialogSize.Split(',');
						if(keys.GetUpperBound(0)==2 && keys[2].ToLower()=="max")
						{
							DialogDblMaxMin1.IsDialogMax=true;
							DialogDblMaxMin1.DialogLeft=-1;
							DialogDblMaxMin1.DialogTop=-1;
							try
							{
								DialogDblMaxMin1.DialogWidth=int.Parse(keys[0]);
							}
							catch{}
							try
							{
								DialogDblMaxMin1.DialogHeight=int.Parse(keys[1]);
							}
							catch{}
						}
					}
				}
			}
			
			// With no selection, Copy turns back into Add, and Edit and Delete are disabled. One
			// key (A01, upper bound 0) enables both and shows Copy. Several keys (A01,A02, upper
			// bound 1) allow Delete but not Edit. An empty string still splits into one element
			// and counts as one key.
			if(Session["DataGridSelection"]==null)					//设置工具栏
			{
				UIUtil.ChangeToolbarButtonText(toolbar2,"复制","增加");
				UIUtil.ChangeToolbarButtonImage(toolbar2,"增加","..\\..\\images\\add.png");
				UIUtil.EnableToolbarButton(toolbar2,"修改",false);
				UIUtil.EnableToolbarButton(toolbar2,"删除",false);
			}
			else
			{
				string[] keys=Session["DataGridSelection"].ToString().Split(',');
				if(keys.GetUpperBound(0)==0)
				{
					UIUtil.EnableToolbarButton(toolbar2,"修改",true);
					UIUtil.EnableToolbarButton(toolbar2,"删除",true);
					UIUtil.ChangeToolbarButtonText(toolbar2,"增加","复制");
					UIUtil.ChangeToolbarButtonImage(toolbar2,"复制","..\\..\\images\\copy.png");
				}
				else if(keys.GetUpperBound(0)>0)
				{
					UIUtil.EnableToolbarButton(toolbar2,"修改",false);
					UIUtil.EnableToolbarButton(toolbar2,"删除",true);
					UIUtil.ChangeToolbarButtonText(toolbar2,"增加","复制");
					UIUtil.ChangeToolbarButtonImage(toolbar2,"复制","..\\..\\images\\copy.png");
				}
			}
			
			if(Request.QueryString["Event"]!=null)					//撤消查询条件回到初始状态，解决工具栏“全部”图片与刷新后单元格队列加载不同步的问题
			{
				// Copying the query value into Session lets the switch below treat it like an
				// event set by a click. The script points the form back at the bare URL, so later
				// postbacks drop ?Event=.
				Session.Add("Event",Request.QueryString["Event"]);
				JSUtil.ExecuteBlock(this,"workid_top.action=\"workid_top.aspx\"");
			}
			
			// The event is not cleared here, so the chosen case runs again on later loads until
			// another value replaces it.
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					case "Search":
						{
							Microsoft.Web.UI.WebControls.ToolbarButton btn=(Microsoft.Web.UI.WebControls.ToolbarButton)toolbar2.Items[0];
							btn.Text="全部";
							btn.ImageUrl="../../images/all.png";
						}
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].workid_main");
						break;
					case "Filter":
						if(((Microsoft.Web.UI.WebControls.ToolbarLabel)toolbar2.Items[0]).Text=="筛选")
						{
							Microsoft.Web.UI.WebControls.ToolbarButton btn=(Microsoft.Web.UI.WebControls.ToolbarButton)toolbar2.Items[0];
							btn.Text="全部";
							btn.ImageUrl="../../images/all.png";
						}
						else
						{
							Microsoft.Web.UI.WebControls.ToolbarButton btn=(Microsoft.Web.UI.WebControls.ToolbarButton)toolbar2.Items[1];
							btn.Text="全部";
							btn.ImageUrl="../../images/all.png";
						}
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].workid_main");
						break;
					case "Delete":
						Delete((string[])Session["EventArg"]);
						// Switching to ShowAll before the submit stops a later load of this page
						// from deleting the same keys again.
						Session["Event"]="ShowAll";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].workid_main");
						break;
					default:
						break;
				}
			}
		}
		
		protected ZenberiaDataBase hexiedb = new ZenberiaDataBase();
		
		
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
			this.sqlConnection1 = new System.Data.SqlClient.SqlConnection();
			this.toolbar2.ButtonClick += new System.EventHandler(this.toolbar2_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// Buttons are identified by sender.ToString(), which gives "ToolbarButton - " plus the
		/// button ID, so a renamed ID drops out of this chain.
		/// </summary>
		private void toolbar2_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnExit")		//退出
			{
				JSUtil.CloseWindow(this);
			}
			else if(sender.ToString()=="ToolbarButton - btnSearch")	//搜索 
			{
				// Search toggles. With the label 搜索 it opens the search dialog. With any other
				// label, such as 全部 after a search, it restores the label, sets ShowAll and
				// refreshes the main frame.
				if(((Microsoft.Web.UI.WebControls.ToolbarLabel)toolbar2.Items[0]).Text=="搜索")
				{
					JSUtil.OpenDialog(this,"workid_user_search_dialog.aspx",235,115,"workid_top");
				}
				else
				{
					Microsoft.Web.UI.WebControls.ToolbarButton btn=(Microsoft.Web.UI.WebControls.ToolbarButton)toolbar2.Items[0];
					btn.Text="搜索";
					btn.ImageUrl="../../images/search.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].workid_main");
				}
			}
			else if(sender.ToString()=="ToolbarButton - btnFilter")	//筛选
			{
				// The filter button sits at item 0 or item 1, decided by the ID of item 0. Each
				// position toggles between opening the filter dialog and clearing the filter, as
				// the search branch does.
				if(((Microsoft.Web.UI.WebControls.ToolbarButton)toolbar2.Items[0]).ID=="btnFilter")
				{
					if(((Microsoft.Web.UI.WebControls.ToolbarLabel)toolbar2.Items[0]).Text=="筛选")
					{
						JSUtil.OpenDialog(this,"../UserManage/workid_user_filter_dialog.aspx",385,320,"workid_top");
					}
					else
					{
						Microsoft.Web.UI.WebControls.ToolbarButton btn=(Microsoft.Web.UI.WebControls.ToolbarButton)toolbar2.Items[0];
						btn.Text="筛选";
						btn.ImageUrl="../../images/filter.png";
						Session.Add("Event","ShowAll");
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].workid_main");
					}
				}
				else
				{
					if(((Microsoft.Web.UI.WebControls.ToolbarLabel)toolbar2.Items[1]).Text=="筛选")
					{
						JSUtil.OpenDialog(this,"../UserManage/workid_user_filter_dialog.aspx",385,320,"workid_top");
					}
					else
					{
						Microsoft.Web.UI.WebControls.ToolbarButton btn=(Microsoft.Web.UI.WebControls.ToolbarButton)toolbar2.Items[1];
						btn.Text="筛选";
						btn.ImageUrl="../../images/filter.png";
						Session.Add("Event","ShowAll");
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].workid_main");
					}
				}
			}
			else if(sender.ToString()=="ToolbarButton - btnAdd")	//增加
			{
				// Search and filter buttons can come before Add/Copy, so items 0 to 2 are tried by
				// text. If none of them matches, item 2 is kept and takes the Copy path.
				Microsoft.Web.UI.WebControls.ToolbarButton btn=(Microsoft.Web.UI.WebControls.ToolbarButton)toolbar2.Items[0];
				if(btn.Text!="增加" && btn.Text!="复制")					
				{
					btn=(Microsoft.Web.UI.WebControls.ToolbarButton)toolbar2.Items[1];
				}
				if(btn.Text!="增加" && btn.Text!="复制")					
				{
					btn=(Microsoft.Web.UI.WebControls.ToolbarButton)toolbar2.Items[2];
				}
				if(btn.Text=="增加")
				{
					JSUtil.OpenDialog(this,"workid_add_dialog.aspx",250,230,"parent.frames[\"frame_main\"].workid_main");
				}
				else
				{
					// Copy needs exactly one selected key; with several keys, message 1041 is
					// shown instead.
					string[] keys=Session["DataGridSelection"].ToString().Split(',');
					if(keys.GetUpperBound(0)==0)
					{
						JSUtil.OpenDialog(this,"workid_copy_add_dialog.aspx",250,230,"parent.frames[\"frame_main\"].workid_main");
					}
					else
					{
						JSUtil.Alert(this,new ZenberiaDataBase().Info(1041));
					}
				}
			}
			else if(sender.ToString()=="ToolbarButton - btnEdit")	//修改
			{
				JSUtil.OpenDialog(this,"workid_edit_dialog.aspx",250,230,"parent.frames[\"frame_main\"].workid_main");
			}
			else if(sender.ToString()=="ToolbarButton - btnDelete")	//删除
			{
				// The keys are kept in Session for the delete round trip. The confirm text is
				// message 1008 for one key and 1009 for several.
				string[] keys=Session["DataGridSelection"].ToString().Split(',');
				Session.Add("EventArg",keys);
				if(keys.GetUpperBound(0)==0)
				{
					JSUtil.Confirm(this,hexiedb.Info(1008),"parent.frames[\"frame_top\"].workid_top","workid_top.aspx?Event=Delete");
				}
				else
				{
					JSUtil.Confirm(this,hexiedb.Info(1009),"parent.frames[\"frame_top\"].workid_top","workid_top.aspx?Event=Delete");
				}
			}
			else if(sender.ToString()=="ToolbarButton - btnSetup")	//设置
			{
				JSUtil.OpenDialog(this,"workid_setup_dialog.aspx",350,285,"parent.frames[\"frame_main\"].workid_main");
			}
			else if(sender.ToString()=="ToolbarButton - btnOutput")	//输出
			{
				Session.Add("Event","Output");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].workid_main");
			}
			else if(sender.ToString()=="ToolbarButton - btnPrint")	//打印
			{
				Session.Add("Event","Print");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].workid_main");
			}
			else if(sender.ToString()=="ToolbarButton - btnHelp")	//帮助
			{
				// Help prefers a static page under the application's help folder, then a help
				// entry known to the database; otherwise it alerts that no help exists.
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\BaseInfo\\CorporationInfo\\workid.htm"))
				{
					JSUtil.OpenIEWindowRight(this,"../../help/BaseInfo/CorporationInfo/workid.htm",250);
				}
				else if(DBUtil.IsHelpExists("BaseInfo/CorporationInfo/workid.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=BaseInfo/CorporationInfo/workid.aspx",250);
				}
				else
				{
					JSUtil.Alert(this,"帮助不存在！");
				}
			}
		}
	}
}
