/*
 * Drives the toolbar frame of the sales fee screen, which works with the list page salefee_main in
 * the frame named frame_main through Session values and form submits. Page_Load sets the toolbar
 * from the comma-separated keys in Session["DataGridSelection"], then acts on Session["Event"],
 * which can arrive as an Event query string after a delete is confirmed. Toolbar clicks either
 * open a dialog and resubmit a frame, or set Session["Event"] and submit the list page. Deleting
 * takes two steps: the button stores the keys and asks for confirmation, and the confirmed reload
 * runs Delete.
 */
namespace brametra.BaseInfo.SaleInfo
{
	using System;
	using System.Web.UI;
	using Microsoft.Web.UI.WebControls;
	using System.Web.UI.WebControls; 

	public class salefee_top : System.Web.UI.Page
	{
		/// <summary>
		/// One connection is shared by the page's database work; Delete opens it before its loop
		/// and closes it afterwards.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1=new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);                  
		protected ZenberiaDataBase hexiedb=new ZenberiaDataBase();
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected brametra.CustomControl.DialogDblMaxMin DialogDblMaxMin1;
		/// <summary>
		/// Deletes the fee rows whose 费用项目编号 matches each key, with one parameterized command per
		/// key. A failure shows an alert naming that key and the loop goes on with the rest; each
		/// success writes a log entry.
		/// </summary>
		private void Delete (string[] KeyWords)
		{
			System.Data.SqlClient.SqlCommand dcmd=new System.Data.SqlClient.SqlCommand();
			dcmd.Connection=sqlConnection1;

			sqlConnection1.Open();

			for (int i = 0; i <= KeyWords.GetUpperBound(0); i++)
			{
				dcmd.CommandText = " delete  from 销售订单_销售费用  where 费用项目编号=@KeyWord";
				dcmd.Parameters.Clear();
				dcmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@KeyWord", KeyWords[i]));
				try
				{
					dcmd.ExecuteNonQuery();
					DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,35,null,"销售费用删除成功！");						
				}
				catch (Exception ex)
				{
					JSUtil.Alert(this, "删除销售费用" + KeyWords[i] + "出错！" + ex.Message);
				}
			}
			sqlConnection1.Close(); 
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			if(!IsPostBack)
			{
				// Adjusts the toolbar for the current user under the code "35", the same code the
				// delete log entry uses.
				UIUtil.AdjustToolbar(Toolbar1, Session["uid"].ToString(), "35");
				
				//调整窗口的尺寸大小及最大化属性

				if (Session["nMenuNO"]!=null)
				{						
					string strTemp=DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString());
					if (strTemp!=null)
					{
						// The stored size is read as "width,height,max", for example
						// "800,600,max". It only changes the dialog when there are exactly three
						// parts and the third is "max" in any letter case. A part that is not a
						// number leaves that dimension as it was.
						string[] saTemp=strTemp.Split(',');
						if (saTemp.GetUpperBound(0)==2)
						{
							if (saTemp[2].ToLower()=="max")
							{
								DialogDblMaxMin1.IsDialogMax=true;
								DialogDblMaxMin1.DialogLeft=-1;
								DialogDblMaxMin1.DialogTop=-1;
								try
								{
									DialogDblMaxMin1.DialogWidth=int.Parse(saTemp[0]);
								}
								catch
								{}
								try
								{
									DialogDblMaxMin1.DialogHeight=int.Parse(saTemp[1]);
								}
								catch
								{}
							}
						}
					}
				}
			}

			//设置工具按钮的状态及相应的文本信息
			if (Session["DataGridSelection"]==null)
			{
				UIUtil.ChangeToolbarButtonText(Toolbar1,"复制","增加");
				UIUtil.ChangeToolbarButtonImage(Toolbar1,"增加", @"..\..\images\"+"add.png");
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",false);
			}
			else
			{
				// One key (upper bound 0) means one row, so Add becomes Copy and edit and delete
				// are enabled. Several keys, such as "A1,A2" with upper bound 1, allow delete only
				// and keep Add.
				string[] saTemp=Session["DataGridSelection"].ToString().Split(',');
				if (saTemp.GetUpperBound(0)==0)
				{
					UIUtil.ChangeToolbarButtonText(Toolbar1,"增加","复制");
					UIUtil.ChangeToolbarButtonImage(Toolbar1,"复制", @"..\..\images\"+"copy.png");
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",true);
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",true);
				}
				else if (saTemp.GetUpperBound(0)>0)
				{
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",false);
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",true);		
					UIUtil.ChangeToolbarButtonText(Toolbar1,"复制","增加");		
					UIUtil.ChangeToolbarButtonImage(Toolbar1,"增加", @"..\..\images\"+"add.png");						
				}
			}
			// On the first request the toolbar is reset to the no-selection state, whatever the
			// Session still holds from an earlier visit.
			if (!IsPostBack)
			{
				UIUtil.ChangeToolbarButtonText(Toolbar1,"复制","增加");
				UIUtil.ChangeToolbarButtonImage(Toolbar1,"增加", @"..\..\images\"+"add.png");
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",false);
			}

			//外部事件的响应			
			if (Request.QueryString["Event"]!= null)
			{
				Session.Add("Event",Request.QueryString["Event"] );
				JSUtil.ExecuteBlock(this,"salefee_top.action=\"salefee_top.aspx\"" );
			}                                  

			if (Session["Event"]!= null)
			{
				switch (Session["Event"].ToString())
				{					
					// After a search or filter the matching button turns into "全部" (all), so its
					// next click clears the condition instead of opening the dialog.
					case "Search":
						ToolbarButton tb=UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
						tb.Text="全部";
						tb.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this, @"top.frames[""frame_main""].salefee_main");
						return;					
					case "Filter":
						tb=UIUtil.GetToolbarButtonByID(Toolbar1, "btnFilter");
						tb.Text="全部";
						tb.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this, @"top.frames[""frame_main""].salefee_main");
						return;
					// Runs the delete on the keys that btnDelete stored, then sets ShowAll so the
					// list page is asked for all rows.
					case "Delete":
						Delete((string[])Session["EventArg"]);
						Session["Event"]="ShowAll";
						JSUtil.SubmitForm(this, @"top.frames[""frame_main""].salefee_main");
						return;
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
			//退出按钮
			if ( sender.ToString()=="ToolbarButton - btnExit" )
			{				
				// Closes the parent window, not just this frame.
				JSUtil.CloseParent(this);
				return;
			}					

			if ( sender.ToString()=="ToolbarButton - btnSearch" )
			{
				ToolbarButton tb=UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
				if (tb==null)
				{
					return;
				}
				// The button text tells the state. "搜索" opens the search dialog and then resubmits
				// this frame, so Page_Load runs again with whatever Session["Event"] then holds.
				// Any other text, such as the "全部" set after a search, switches the button back
				// and asks the list for all rows.
				if (tb.Text=="搜索")
				{					
					JSUtil.OpenDialog(this, "salefee_search_dialog.aspx", 210, 160, "salefee_top");
					JSUtil.SubmitForm(this, "salefee_top");
				}
				else
				{
					tb.Text="搜索";
					tb.ImageUrl="../../images/search.png";
					Session.Add("Event", "ShowAll");
					JSUtil.SubmitForm(this, @"top.frames[""frame_main""].salefee_main");
				}
				return;
			}

			if ( sender.ToString()=="ToolbarButton - btnFilter" )
			{
				ToolbarButton tb=UIUtil.GetToolbarButtonByID(Toolbar1, "btnFilter");
				if (tb==null)
				{
					return;
				}
				// Works the same toggle as the search button, here for the filter dialog and the
				// "筛选" text.
				if (tb.Text=="筛选")
				{					
					JSUtil.OpenDialog(this, "salefee_filter_dialog.aspx", 380, 285, "salefee_top");
					JSUtil.SubmitForm(this, "salefee_top");
				}
				else
				{
					tb.Text="筛选";
					tb.ImageUrl="../../images/filter.png";
					Session.Add("Event", "ShowAll");
					JSUtil.SubmitForm(this, @"top.frames[""frame_main""].salefee_main");
				}
				return;
			}

			if ( sender.ToString()=="ToolbarButton - btnAdd" )
			{
				// With exactly one selected row, Session["Copy"] is set to "Copping" before the
				// add dialog opens.
				if (Session["DataGridSelection"]!=null)
				{
					string[] saKeyWords=Session["DataGridSelection"].ToString().Split(',');
					if (saKeyWords.GetUpperBound(0)==0)
					{
						Session.Add("Copy","Copping");
					}
				}							 
				JSUtil.OpenDialog(this, "salefee_add_dialog.aspx", 345, 255, @"top.frames[""frame_main""].salefee_main");
				JSUtil.SubmitForm(this, @"top.frames[""frame_main""].salefee_main");
				return;
			}
			
			if ( sender.ToString()=="ToolbarButton - btnEdit" )
			{								
				JSUtil.OpenDialog(this, "salefee_edit_dialog.aspx", 345, 255, @"top.frames[""frame_main""].salefee_main");
				JSUtil.SubmitForm(this, @"top.frames[""frame_main""].salefee_main");
				return;
			}
			
			if ( sender.ToString()=="ToolbarButton - btnDelete" )
			{
				// The keys go to Session["EventArg"] for the Delete case in Page_Load. Message
				// 1129 is used for a single key and 1130 for several; on confirmation, frame_top
				// loads salefee_top.aspx?Event=Delete.
				string[] saKeyWords=Session["DataGridSelection"].ToString().Split(',');
				Session.Add("EventArg",saKeyWords);
				if (saKeyWords.GetUpperBound(0)==0)
				{
					JSUtil.Confirm(this,hexiedb.Info(1129),@"parent.frames[""frame_top""].salefee_top",  "salefee_top.aspx?Event=Delete" );
				}
				else
				{
					JSUtil.Confirm(this,hexiedb.Info(1130), @"parent.frames[""frame_top""].salefee_top",
						"salefee_top.aspx?Event=Delete" );
				}								
				return;
			}

			if ( sender.ToString()=="ToolbarButton - btnSetup" )
			{
				JSUtil.OpenDialog(this, "salefee_setup_dialog.aspx", 368, 280, @"top.frames[""frame_main""].salefee_main");																			 								
				return;
			}

			if ( sender.ToString()=="ToolbarButton - btnOutput" )
			{
				// Output and print are passed to the list page as Session["Event"] values before
				// it is submitted.
				Session.Add("Event", "Output");
				JSUtil.SubmitForm(this, @"top.frames[""frame_main""].salefee_main");				
				return;
			}
			
			if ( sender.ToString()=="ToolbarButton - btnPrint" )
			{
				Session.Add("Event","Print");
				JSUtil.SubmitForm(this, @"top.frames[""frame_main""].salefee_main");				
				return;
			}
			
			if ( sender.ToString()=="ToolbarButton - btnHelp" )
			{							
				// Looks for a static help page under the application's help folder first, then for
				// help stored under the page name through DBUtil, and otherwise shows message
				// 1400.
				if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + @"\help\BaseInfo\SaleInfo\salefee.htm"))
				{
					JSUtil.OpenIEWindowRight(this, @"../../help/BaseInfo/SaleInfo/salefee.htm", 250);
				}
				else if (DBUtil.IsHelpExists("BaseInfo/SaleInfo/salefee.aspx"))
				{
					JSUtil.OpenIEWindowRight(this, "../../CommonPage/Help.aspx?FileName=BaseInfo/SaleInfo/salefee.aspx", 250);
				}
				else
				{
					JSUtil.Alert(this, new ZenberiaDataBase().Info(1400));
				}
				return;
			}
		}
	}
}
