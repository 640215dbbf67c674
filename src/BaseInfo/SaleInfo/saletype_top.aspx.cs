/*
 * Runs the toolbar frame for 销售订单_销售类型 records and works with the form saletype_main in frame_main
 * through session state. Page_Load sets which buttons are enabled from
 * Session["DataGridSelection"], then acts on Session["Event"]. Toolbar clicks either open a dialog
 * or set Session["Event"] and submit the main frame's form. Deleting takes two requests: the
 * Delete button stores the split selection in Session["EventArg"] and asks for confirmation, and
 * the confirmed request returns with ?Event=Delete, which Page_Load copies into the session before
 * it runs Delete.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Configuration;

namespace brametra.BaseInfo.SaleInfo
{
	public class saletype_top : System.Web.UI.Page
	{
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected brametra.CustomControl.DialogDblMaxMin DialogDblMaxMin1;
		protected ZenberiaDataBase hexiedb = new ZenberiaDataBase();
	
		private void Delete(string[] KeyWords)
		{
			SqlCommand myCommand=new SqlCommand();
			myCommand.Connection=sqlConnection1;
			sqlConnection1.Open();
			for (int i=0;i<=KeyWords.GetUpperBound(0);i++)
			{
				myCommand.CommandText=" delete  from  销售订单_销售类型 where 类型编号=@TypeID";
				myCommand.Parameters.Clear();
				myCommand.Parameters.Add(new SqlParameter("@TypeID",KeyWords[i]));
				try
				{
					myCommand.ExecuteNonQuery();
					DBUtil.WriteLog(Session["uid"].ToString(),this.Request.UserHostAddress,36,null,"销售类型删除成功！");
				}
				catch(Exception exp)
				{
					JSUtil.Alert(this,"删除销售类型"+KeyWords[i]+"出错！"+exp.Message);
				}
			}
			sqlConnection1.Close();
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"]==null||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			if(!IsPostBack)
			{
				UIUtil.AdjustToolbar(Toolbar1,Session["uid"].ToString(),"36");
				//设置弹出窗口大小
				if(Session["nMenuNO"]!=null)
				{
					string str=DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString());
					if(str!=null)
					{
						// Only a value of exactly three parts ending in max, in any case, takes
						// effect. For example, "800,600,MAX" gives a maximized dialog at -1,-1
						// with width 800 and height 600.
						string[] strary= str.Split(',');
						if(strary.GetUpperBound(0)==2&&strary[2].ToLower()=="max")
						{
							DialogDblMaxMin1.IsDialogMax=true;
							DialogDblMaxMin1.DialogLeft=-1;
							DialogDblMaxMin1.DialogTop=-1;
							// A part that fails to parse silently leaves that dimension unchanged.
							try
							{
								DialogDblMaxMin1.DialogWidth=int.Parse(strary[0]);
							}
							catch{}
							try
							{
								DialogDblMaxMin1.DialogHeight=int.Parse(strary[1]);
							}
							catch{}
						}
						
					}
					
				}
			}
//删除编辑复制按钮的Enabled设置  提到Page_Load事件中，以读取Tree选择的类型信息，调整Toolbar的按钮显示状态
			if (Session["DataGridSelection"]==null)                  //无选择
			{
				UIUtil.ChangeToolbarButtonText(Toolbar1,"复制","增加");
				UIUtil.ChangeToolbarButtonImage(Toolbar1,"增加","..\\..\\images\\add.png");
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",false);
			}
			else                                                     //单选  or   多选
			{
				// "A01" has upper bound 0, a single selection: edit, delete and copy are enabled.
				// "A01,A02" has upper bound 1, several rows: only delete is enabled and copy turns
				// back into add.
				string[] mystr=Session["DataGridSelection"].ToString().Split(',');
				if(mystr.GetUpperBound(0)==0)                        //单选
				{
					UIUtil.ChangeToolbarButtonText(Toolbar1,"增加","复制");
					UIUtil.ChangeToolbarButtonImage(Toolbar1,"复制","..\\..\\images\\copy.png");
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",true);
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",true);
				}
				else if(mystr.GetUpperBound(0)>0)                    //多选
				{
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",false);
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",true);
					UIUtil.ChangeToolbarButtonText(Toolbar1,"复制","增加");	
					UIUtil.ChangeToolbarButtonImage(Toolbar1,"增加","..\\..\\images\\add.png");
				}
			}
	
			// This runs after the selection block, so on the first request the toolbar always ends
			// in the no-selection state, whatever the session holds.
			if(!IsPostBack)
			{
				UIUtil.ChangeToolbarButtonText(Toolbar1,"复制","增加");
				UIUtil.ChangeToolbarButtonImage(Toolbar1,"增加","..\\..\\images\\add.png");
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",false);
			}

			// The script resets the form action to the bare page URL, so later postbacks of this
			// frame no longer carry Event=Delete.
			if(Request.QueryString["Event"]!=null)
			{
				Session.Add("Event",Request.QueryString["Event"]);
				JSUtil.ExecuteBlock(this,"saletype_top.action=\"saletype_top.aspx\"");
			}

			// Search and Filter leave Session["Event"] unchanged, so every later load of this page
			// repeats the relabel and the main-frame submit until another action replaces the
			// value. Delete switches it to ShowAll before it submits.
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					case "Search":
						// The label changes to 全部 so that the next click on this button takes the
						// reset branch in Toolbar1_ButtonClick.
						Microsoft.Web.UI.WebControls.ToolbarButton tempButton=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
						tempButton.Text="全部";
						tempButton.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].saletype_main");
						break;
					case "Filter":
						tempButton=UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
						tempButton.Text="全部";
						tempButton.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].saletype_main");
						break;
					case "Delete":
						// Expects the string array that the btnDelete branch stored.
						Delete((string[])Session["EventArg"]);
						Session["Event"]="ShowAll";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].saletype_main");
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
			this.Load += new System.EventHandler(this.Page_Load);

		}

		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
			}
			//搜索按钮
			if(sender.ToString()=="ToolbarButton - btnSearch")
			{
				Microsoft.Web.UI.WebControls.ToolbarButton tempButton=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
				if (tempButton==null) return;
				// The label holds the button's state. 搜索 opens the search dialog and resubmits
				// this frame. Any other label restores 搜索, sets ShowAll and submits the main
				// frame.
				if(tempButton.Text=="搜索")
				{
					JSUtil.OpenDialog(this,"salefee_search_dialog.aspx",210,160,"saletype_top");
					JSUtil.SubmitForm(this,"saletype_top");
				}
				else
				{
					tempButton.Text="搜索";
					tempButton.ImageUrl="../../images/search.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].saletype_main");
				}	
			
			}

			//筛选按钮
			if(sender.ToString()=="ToolbarButton - btnFilter")
			{
				Microsoft.Web.UI.WebControls.ToolbarButton tempButton=UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
				if (tempButton==null) return;
				// This is the same two-state toggle as the search button, with 筛选 as the idle
				// label and the filter dialog.
				if(tempButton.Text=="筛选")
				{
					JSUtil.OpenDialog(this,"saletype_filter_dialog.aspx",380,285,"saletype_top");
					JSUtil.SubmitForm(this,"saletype_top");
				}
					//"全部"状态
				else
				{
					tempButton.Text="筛选";
					tempButton.ImageUrl="../../images/filter.png";
					Session.Add("Event","ShowAll");					
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].saletype_main");
				}
					
			}

			//增加按钮
			if(sender.ToString()=="ToolbarButton - btnAdd")
			{
				// Copy mode is flagged only when exactly one row is selected. With no selection or
				// several rows, the add dialog opens without Session["Copy"] being set here.
				if(Session["DataGridSelection"]!=null)
				{
					string[] mystr=Session["DataGridSelection"].ToString().Split(',');
					if(mystr.GetUpperBound(0)==0)                        //单选
					{
						Session.Add("Copy","Copping");
					}
				}
				JSUtil.OpenDialog(this,"saletype_add_dialog.aspx",290,190,"parent.frames[\"frame_main\"].saletype_main");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].saletype_main");
			}

			//编辑按钮
			if(sender.ToString()=="ToolbarButton - btnEdit")
			{
				JSUtil.OpenDialog(this,"saletype_edit_dialog.aspx",290,190,"parent.frames[\"frame_main\"].saletype_main");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].saletype_main");
			}

			//删除按钮
			if(sender.ToString()=="ToolbarButton - btnDelete")
			{
				// Page_Load enables this button only when a selection exists. The message number
				// differs for one row and for several rows, and both confirmations reload the top
				// frame with Event=Delete.
				string[] strArray=Session["DataGridSelection"].ToString().Split(',');
				Session.Add("EventArg",strArray);
				if(strArray.GetUpperBound(0)==0)
				{
					JSUtil.Confirm(this,hexiedb.Info(1129),"parent.frames[\"frame_top\"].saletype_top","saletype_top.aspx?Event=Delete");
				}
				else
					JSUtil.Confirm(this,hexiedb.Info(1130),"parent.frames[\"frame_top\"].saletype_top","saletype_top.aspx?Event=Delete");
			
			}

			//设置按钮
			if(sender.ToString()=="ToolbarButton - btnSetup")
			{
		
				JSUtil.OpenDialog(this,"salefee_setup_dialog.aspx",368,280,"parent.frames[\"frame_main\"].saletype_main");
			}

			if(sender.ToString()=="ToolbarButton - btnOutput")
			{
				// Output and Print only set Session["Event"] and submit the main frame.
				Session.Add("Event","Output");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].saletype_main");
			}

			if(sender.ToString()=="ToolbarButton - btnPrint")
			{
				Session.Add("Event","Print");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].saletype_main");
			}

			if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				// Help is looked for first as a static page under the application's help folder,
				// then through DBUtil.IsHelpExists. If neither exists, a message is shown.
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\BaseInfo\\SaleInfo\\saletype.htm"))
				{
					JSUtil.OpenIEWindowRight(this,"../../help/BaseInfo/SaleInfo/saletype.htm",250);
				}
				else if(DBUtil.IsHelpExists("BaseInfo/SaleInfo/saletype.aspx"))
					JSUtil.OpenIEWindowRight(this,"../../CommonPage/Help.aspx?FileName=BaseInfo/SaleInfo/saletype.aspx",250);
				else
					JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
			}
		}
	}
}
