/*
 * Drives the toolbar frame of the production-type screen and passes commands to the grid frame
 * through Session values and form submits. Page_Load checks the login and, on the first load,
 * adjusts the toolbar and dialog size. On every load it sets the button states from the current
 * selection and then acts on Session["Event"]. Toolbar clicks open dialogs, ask for confirmation,
 * or set Session["Event"] and submit the main frame, which runs the command and clears it. A
 * confirmed delete returns here with Event=Delete, removes the stored keys, and asks the main
 * frame to show all rows again.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Configuration;
using System.Data.SqlClient;
using Microsoft.Web.UI.WebControls;

namespace brametra.BaseInfo.ManufactureInfo
{
	/// <summary>
	/// mantype 的摘要说明。
	/// </summary>
	public class mantype_top : System.Web.UI.Page
	{
		//连接字符串
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected brametra.CustomControl.DialogDblMaxMin DialogDblMaxMin1;

			
		//删除
		private	void	Delete(string[] KeyWords)
		{
			// One command and one parameter are reused for every key while the connection stays
			// open. A key that fails to delete shows an alert with the error and the loop goes on
			// with the next key. The log entry is written only for keys that delete successfully.
			SqlCommand dcmd = new SqlCommand();
			
			dcmd.Connection=sqlConnection1;
			dcmd.Parameters.Add("@类型编号",SqlDbType.NVarChar);
			sqlConnection1.Open();
			for(int i=0;i<=KeyWords.GetUpperBound(0);i++)
			{
				dcmd.CommandText  = " delete  from 生产控制_生产类型  where  类型编号=@类型编号";
				dcmd.Parameters["@类型编号"].Value = KeyWords[i];
				try
				{
					dcmd.ExecuteNonQuery();
					DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,39,null,"生产类型删除成功！");
				}
				catch(Exception e)
				{
					JSUtil.Alert(this,"删除生产类型"+KeyWords[i]+"出错！"+e.Message);
				}

			}
			sqlConnection1.Close();
		}

		protected ZenberiaDataBase hexiedb = new ZenberiaDataBase();
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}


			// 在此处放置用户代码以初始化页面
			if(!IsPostBack)
			{
				UIUtil.AdjustToolbar(Toolbar1,Session["uid"].ToString(),"39");

				if(Session["nMenuNO"]!=null)
				{
					// The size string is used only when it splits into exactly three parts and the
					// third is "max", ignoring case. For example, "800,600,max" opens the dialog
					// maximized at width 800 and height 600.
					string strSize=DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString());
					if(strSize!=null)
					{
						string[] sizeArr=strSize.Split(',');
						if(sizeArr.GetUpperBound(0)==2 && sizeArr[2].ToLower()=="max")
						{
							DialogDblMaxMin1.IsDialogMax=true;

							DialogDblMaxMin1.DialogLeft=-1;
							DialogDblMaxMin1.DialogTop=-1;
							// Each number is parsed in its own try, so a bad width still lets the
							// height be applied. A failed parse leaves that size at its default.
							try
							{
								DialogDblMaxMin1.DialogWidth =int.Parse(sizeArr[0]);
							}
							catch
							{
							}
							try
							{
								DialogDblMaxMin1.DialogHeight=int.Parse(sizeArr[1]);
							}
							catch
							{
							}
						}
					}
				}

			}
			// The toolbar state follows the selection: with none, the button is Add and Edit and
			// Delete are off; with one key it becomes Copy with both on; with several, only Delete
			// is on.
			if(Session["DataGridSelection"]==null)
			{
				UIUtil.ChangeToolbarButtonText(Toolbar1,"复制","增加");
				UIUtil.ChangeToolbarButtonImage(Toolbar1,"增加","..\\..\\images\\add.png");
				//工具栏按钮控制
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnEdit", false);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", false);
			}
			else
			{
				string[] KeyFields=Session["DataGridSelection"].ToString().Split(',');
				// An upper bound of 0 means exactly one key, such as "01"; "01,03" has an upper
				// bound of 1 and falls through to the branch below.
				if(KeyFields.GetUpperBound(0)==0)
				{
					UIUtil.ChangeToolbarButtonText(Toolbar1,"增加","复制");
					UIUtil.ChangeToolbarButtonImage(Toolbar1,"复制","..\\..\\images\\copy.png");
					//工具栏按钮控制
					UIUtil.EnableToolbarButtonByID(Toolbar1, "btnEdit", true);
					UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", true);
				}
				else
					if(KeyFields.GetUpperBound(0)>0)
					{
						//工具栏按钮控制
						UIUtil.EnableToolbarButtonByID(Toolbar1, "btnEdit", false);
						UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", true);
						UIUtil.ChangeToolbarButtonText(Toolbar1,"复制","增加");
						UIUtil.ChangeToolbarButtonImage(Toolbar1,"增加","..\\..\\images\\add.png");
					}
			}
			// On the first load the toolbar always starts in add mode with Edit and Delete off,
			// whatever an earlier selection left in the session.
			if(!IsPostBack)
			{
				UIUtil.ChangeToolbarButtonText(Toolbar1,"复制","增加");
				UIUtil.ChangeToolbarButtonImage(Toolbar1,"增加","..\\..\\images\\add.png");
				//工具栏按钮控制
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnEdit", false);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", false);
			}

			// A query-string event comes from the confirm target "mantype_top.aspx?Event=Delete".
			// It is copied into the session so the switch below handles it. The form action is
			// then reset to the bare page so the next postback does not carry the query string
			// again.
			if(Request.QueryString["Event"]!=null)
			{
				Session.Add("Event",Request.QueryString["Event"]);
				JSUtil.ExecuteBlock(this,"mantype_top.action=\"mantype_top.aspx\"");
			}
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					// For Search and Filter the button is relabelled so that its next click
					// restores all rows, and the main frame is submitted to run the query and
					// clear the event.
					case "Search":
						Microsoft.Web.UI.WebControls.ToolbarButton SearchButton=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
						SearchButton.Text="全部";
						SearchButton.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].mantype_main");
						break;
					case "Filter":
						Microsoft.Web.UI.WebControls.ToolbarButton FilterButton=UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
						FilterButton.Text="全部";
						FilterButton.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].mantype_main");
						break;
					// Session["EventArg"] holds the key array stored by the Delete button. Setting
					// the event to ShowAll makes the main frame reload without the deleted rows.
					case "Delete":
						Delete((string[])Session["EventArg"]);
						
						Session["Event"]="ShowAll";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].mantype_main");
						break;
					default:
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
			this.ID = "mantype_top";
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion


		private void Toolbar1_ButtonClick(Object sender, System.EventArgs e) 
		{
			//如果点击了关闭按钮，则关闭窗口
			if(sender.ToString()=="ToolbarButton - btnExit") 
			{
				JSUtil.CloseParent(this);
				return;				
			}
			//如果点击了搜索按钮
			if (sender.ToString() == "ToolbarButton - btnSearch") 
			{
				Microsoft.Web.UI.WebControls.ToolbarButton btn=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
				if(btn==null) return;
				// The text toggles the action: while it reads "搜索" the search dialog opens;
				// otherwise the button is reset and the main frame is asked for ShowAll. The
				// filter button below works the same way.
				if(btn.Text =="搜索")
				{
					JSUtil.OpenDialog(this,"../SaleInfo/salefee_search_dialog.aspx",210,160,"mantype_top");
					JSUtil.SubmitForm(this,"mantype_top");
				}
				else
				{
					btn.Text        = "搜索";
					btn.ImageUrl   = "../../images/search.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].mantype_main");
					return;
				}
			}
			//如果点击了筛选按钮
			if (sender.ToString() == "ToolbarButton - btnFilter") 
			{
				Microsoft.Web.UI.WebControls.ToolbarButton btn=UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
				if(btn==null) return;
				if(btn.Text =="筛选")
				{
					JSUtil.OpenDialog(this,"mantype_filter_dialog.aspx",380,285,"mantype_top");
					JSUtil.SubmitForm(this,"mantype_top");
				}
				else
				{
					btn.Text      = "筛选";
					btn.ImageUrl = "../../images/filter.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].mantype_main");
					return;
				}
			}
			//如果点击了增加按钮
			if (sender.ToString() == "ToolbarButton - btnAdd") 
			{
				// Session["Copy"] is set only when exactly one key is selected, matching the state
				// in which the button reads Copy.
				if(Session["DataGridSelection"]!=null)
				{
					string[] KeyFields=Session["DataGridSelection"].ToString().Split(',');
					if(KeyFields.GetUpperBound(0)==0)
					{
						Session.Add("Copy","Copping");
					}
				}
				JSUtil.OpenDialog(this,"mantype_add_dialog.aspx",295,188,"parent.frames[\"frame_main\"].mantype_main");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].mantype_main");
				return;
			}
			//如果点击了修改按钮
			if (sender.ToString() == "ToolbarButton - btnEdit") 
			{
				JSUtil.OpenDialog(this,"mantype_edit_dialog.aspx",295,188,"parent.frames[\"frame_main\"].mantype_main");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].mantype_main");
				return;
			}
			//如果点击了删除按钮
			if (sender.ToString() == "ToolbarButton - btnDelete") 
			{
				// Session["DataGridSelection"] must be present here; Page_Load disables Delete
				// when it is missing. The confirm text depends on whether one key or several keys
				// are deleted.
				string[] KeyWords=Session["DataGridSelection"].ToString().Split(',');
				Session.Add("EventArg",KeyWords);
				if(KeyWords.GetUpperBound(0)==0)
				{
					JSUtil.Confirm(this, hexiedb.Info(1129),"parent.frames[\"frame_top\"].mantype_top","mantype_top.aspx?Event=Delete");
				}
				else
				{
					JSUtil.Confirm(this,hexiedb.Info(1130),"parent.frames[\"frame_top\"].mantype_top","mantype_top.aspx?Event=Delete");
				}
				return;
			}
			//如果点击了设置按钮
			if (sender.ToString() == "ToolbarButton - btnSetup") 
			{
				JSUtil.OpenDialog(this,"../SaleInfo/salefee_setup_dialog.aspx",368,280,"parent.frames[\"frame_main\"].mantype_main");
				return;
			}
			//如果点击了输出按钮
			if (sender.ToString() == "ToolbarButton - btnOutput") 
			{
				// Output and Print are carried out by the main frame, because they need its grid;
				// this frame only sets the event and submits that frame.
				Session.Add("Event","Output");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].mantype_main");
				return;
			}
			//如果点击了打印按钮
			if (sender.ToString() == "ToolbarButton - btnPrint") 
			{
				Session.Add("Event","Print");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].mantype_main");
				return;
			}
			//如果点击了帮助按钮
			if (sender.ToString() == "ToolbarButton - btnHelp") 
			{
				// A static help file is used first, then a database help page, and otherwise a
				// message is shown.
				if(System.IO.File.Exists(Server.MapPath("\\brametra")+"\\help\\BaseInfo\\ManufactureInfo\\mantype.htm"))
				{
					JSUtil.OpenIEWindowRight(this, "../../help/BaseInfo/ManufactureInfo/mantype.htm", 250);
				}
				else
				{
					if(DBUtil.IsHelpExists("BaseInfo/ManufactureInfo/mantype.aspx"))
					{
						JSUtil.OpenIEWindowRight(this, "../../CommonPage/help.aspx?FileName=BaseInfo/ManufactureInfo/mantype.aspx", 250);
					}
					else
					{
						JSUtil.Alert(this, new ZenberiaDataBase().Info(1400));
					}
				}			

				return;
			}

		}
	}
}
