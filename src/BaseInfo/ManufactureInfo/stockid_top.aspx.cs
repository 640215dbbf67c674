/*
 * Drives the toolbar frame over a list of warehouse numbers shown in the main frame. A button
 * click either opens a dialog or stores a command in Session["Event"] and submits the main frame's
 * form. Deletion takes two requests: btnDelete stores the selected keys in Session["EventArg"] and
 * asks for confirmation, and the confirmed request comes back here with Event=Delete so Page_Load
 * calls Delete. Page_Load also sets button states from the comma-separated
 * Session["DataGridSelection"] and, on a first load, sizes the dialog from the menu's stored size
 * string.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using Microsoft.Web.UI.WebControls;
using System.Web.UI.WebControls;

namespace brametra.BaseInfo.ManufactureInfo
{
	/// <summary>
	/// stockid_top 的摘要说明。
	/// </summary>
	public class stockid_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		/// <summary>
		/// Receives the maximize flag, position and size parsed from the menu's size string in
		/// Page_Load.
		/// </summary>
		protected brametra.CustomControl.DialogDblMaxMin DialogDblMaxMin1;

		// This method deletes the rows that correspond the string arrary KeyWords from the database.
		private void Delete(string[] KeyWords)
		{
			// Create a SqlCommand instance to delete the item
			SqlCommand commandData = new SqlCommand();
			// The connection is opened once for all keys and closed after the loop. Every
			// ExecuteNonQuery and log write sits inside the try, so an error on one key is
			// reported, the loop moves on to the next key, and Close is still reached.
			commandData.Connection = sqlConnection1;
			sqlConnection1.Open();

			// Deleting items
			for (int i=0 ; i<=KeyWords.GetUpperBound(0) ; i++)
			{
				commandData.CommandText = " delete  from  仓储库存_仓库编号  where  仓库编号=@KeyWord";
				// Parameters are cleared on each pass because the same command object is reused;
				// without this a second @KeyWord would pile up. Keys {"A1","B2"} run two deletes,
				// each with one parameter.
				commandData.Parameters.Clear();
				commandData.Parameters.Add(new SqlParameter("@KeyWord", KeyWords[i]));
				try
				{
					commandData.ExecuteNonQuery();

					// 写入日志
					DBUtil.WriteLog(Session["uid"].ToString(), Request.UserHostAddress, 41, null, " 仓库编号删除成功！");
				}
				catch (Exception exc)
				{
					// A failed key gets an alert that names it and writes no log entry; later keys
					// still run.
					JSUtil.Alert(this, "删除仓库编号" + KeyWords[i] + "出错！" + exc.Message);
				}
			}

			sqlConnection1.Close();
		}


#region 代码编辑器自动生成代码
	
		protected ZenberiaDataBase hexiedb = new ZenberiaDataBase();	
		/// <summary>
		/// Shared by Delete and built from the BrametraSqlConnectionString app setting.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);


		protected override void OnInit(EventArgs e)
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
			this.ID = "stockid_top";
			this.Load += new System.EventHandler(this.Page_Load);
		}

#endregion

		//--------------------------------------------------------
		//	Features for Events Handling
		//--------------------------------------------------------
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"] == null || Session["uid"].ToString()=="")
			{
				// Response.End stops the rest of Page_Load, so nothing below runs without a login.
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx") ;
				Response.End() ;
			}

		
			//---------------------------------------------------
			//  Get the Information of the seleted or unselected items 
			//	to adjust the toolbar button
			//-----------------------------------------------------
			
			if(!IsPostBack)
			{
				UIUtil.AdjustToolbar(Toolbar1,Session["uid"].ToString(),"41");

				if(Session["nMenuNO"]!=null)
				{
					//  自动定制当前菜单功能窗体的尺寸
					String strMenuDialogSize = DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString());
				
					if(strMenuDialogSize != null)
					{
						String[] strMenuDialogSizeArray = strMenuDialogSize.Split(',');
						// The size takes effect only when the string has exactly three
						// comma-separated parts and the third is "max" in any case. For
						// "800,600,max" the dialog gets width 800 and height 600 at position
						// -1,-1. A part that fails to parse is skipped and leaves that size
						// unchanged.
						if( strMenuDialogSizeArray.GetUpperBound(0) == 2)
							if(strMenuDialogSizeArray[2].ToLower()=="max")
							{
								DialogDblMaxMin1.IsDialogMax = true;
								
								DialogDblMaxMin1.DialogLeft = -1;
								DialogDblMaxMin1.DialogTop = -1;								
								try{ DialogDblMaxMin1.DialogWidth = Int32.Parse(strMenuDialogSizeArray[0]);}catch{}
								try{ DialogDblMaxMin1.DialogHeight = Int32.Parse(strMenuDialogSizeArray[1]);}catch{}								
							}
						
					}
				
				}			//  自动定制当前菜单功能窗体的尺寸结束
			}				//  if (!IsPostBack) 语句结束


			//---------------------------------------------------------------
			//	if there is no selected row then disable the edit button ie
			//---------------------------------------------------------------

			if(Session["DataGridSelection"]==null)
			{
				UIUtil.ChangeToolbarButtonText(Toolbar1,"复制","增加");
				UIUtil.ChangeToolbarButtonImage(Toolbar1,"增加","..\\..\\images\\add.png");
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",false);				
			}
			else
			{
				// One key, such as "A1", gives upper bound 0: copy mode with edit and delete
				// enabled. "A1,A2" gives 1, which allows delete only and puts the Add label back.
				string[] strProcessSelected = Session["DataGridSelection"].ToString().Split(',');

				//  当选择一行时
				if(strProcessSelected.GetUpperBound(0)==0)
				{
					UIUtil.ChangeToolbarButtonText(Toolbar1,"增加","复制");
					UIUtil.ChangeToolbarButtonImage(Toolbar1,"复制","..\\..\\images\\copy.png");
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",true);
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",true);
				}

				//　当选择多行时
				if(strProcessSelected.GetUpperBound(0)>0)
				{
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",false);
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",true);
					UIUtil.ChangeToolbarButtonText(Toolbar1,"复制","增加");
					UIUtil.ChangeToolbarButtonImage(Toolbar1,"增加","..\\..\\images\\add.png");
				
				}

			}

			
			//  For Add then refresh
			if(!IsPostBack)
			{
				// This runs after the selection checks, so a first load always ends in the Add
				// state with edit and delete off, whatever selection the Session still holds.
				UIUtil.ChangeToolbarButtonText(Toolbar1,"复制","增加");
				UIUtil.ChangeToolbarButtonImage(Toolbar1,"增加","..\\..\\images\\add.png");
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",false);
			}



			//---------------------------------------------------------------
			//	if there is no event then return
			//---------------------------------------------------------------

			// search
			if(Request.QueryString["Event"]!=null)
			{
				// The query-string event is copied into Session so the switch below and later
				// requests can see it. The form's action is then set to the plain page URL.
				Session.Add("Event",Request.QueryString["Event"]);
				JSUtil.ExecuteBlock(this,"stockid_top.action=\"stockid_top.aspx\"");

			}

			if(Session["Event"] != null)
			{
				
				// Only Search, Filter and Delete are acted on here. Other values, such as ShowAll,
				// Output or Print, stay in Session for the main frame.
				switch(Session["Event"].ToString())
				{
					case "Search":
						// After a search, the button caption becomes "全部". Toolbar1_ButtonClick
						// reads that caption to choose between opening the search dialog and
						// showing all rows.
						ToolbarButton btnSearch = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
						((ToolbarLabel)btnSearch).Text = "全部";
						((ToolbarLabel)btnSearch).ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].stockid_main");
						break ;

					// filter
					case "Filter":
						ToolbarButton btnFilter = UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
						((ToolbarLabel)btnFilter).Text = "全部";
						((ToolbarLabel)btnFilter).ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].stockid_main");
						break ;

					// delete
					case "Delete":
						// See the arrary length to delete the selected rows.
						Delete((string[])Session["EventArg"]);
						// After deleting, the event becomes ShowAll so the main frame is submitted
						// asking for every row.
						Session["Event"] = "ShowAll";
						JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].stockid_main");
						break ;	
	
				}  // end of " switch(Session["Event"].ToString())" statement
			}   // end of " if(Session["Event"] != null)" statement
			
			
		}  // end of " Page_Load() " function




		//---------------------------------------------------------
		// Responds the click-event of the toolbar buttons. And 
		// to response the different events correspond the diferent
		// buttons click events. 
		//---------------------------------------------------------
		private void Toolbar1_ButtonClick(object sender, EventArgs e)
		{
			// Exit
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
				return ;	
			}

			// Search||Show all
			if(sender.ToString() == "ToolbarButton - btnSearch")
			{
				ToolbarButton btnSearchNew = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
				if(btnSearchNew==null)
					return;
				
				// The caption works as a toggle. "搜索" opens the search dialog and resubmits this
				// frame. Any other caption resets the button and stores ShowAll for the main
				// frame.
				if(((ToolbarLabel)btnSearchNew).Text == "搜索")
				{
					JSUtil.OpenDialog(this, "../SaleInfo/salefee_search_dialog.aspx",210,160,"stockid_top");
					JSUtil.SubmitForm(this, "stockid_top");
				}
				else
				{
					((ToolbarLabel)btnSearchNew).Text = "搜索";
					((ToolbarLabel)btnSearchNew).ImageUrl = "../../images/search.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].stockid_main");
				}
				return ;
			}

			// Filter
			if(sender.ToString() == "ToolbarButton - btnFilter")
			{
				ToolbarButton btnFilterNew = UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
				if(btnFilterNew==null)
					return;
				
				// Same toggle as the search button, using the filter caption and the filter
				// dialog.
				if(((ToolbarLabel)btnFilterNew).Text == "筛选")
				{
					JSUtil.OpenDialog(this, "stockid_filter_dialog.aspx", 380, 285, "stockid_top");
					JSUtil.SubmitForm(this, "stockid_top");
				}
				else
				{
					((ToolbarLabel)btnFilterNew).Text = "筛选";
					((ToolbarLabel)btnFilterNew).ImageUrl = "../../images/filter.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].stockid_main");
				}

				return ;
			}

			// Add
			if(sender.ToString() == "ToolbarButton - btnAdd")
			{
				if(Session["DataGridSelection"]!=null)
				{
					string[] strSalFeeSelected = Session["DataGridSelection"].ToString().Split(',');
					if(strSalFeeSelected.GetUpperBound(0)==0)
					{
						// Copy mode is flagged only when exactly one row is selected. With several
						// rows selected, the dialog opens without the flag.
						Session.Add("Copy","Copping");
					}
				}



				JSUtil.OpenDialog(this, "stockid_add_dialog.aspx",305,410, "parent.frames[\"frame_main\"].stockid_main");
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].stockid_main");
				return ;
			}

			// Edit
			if(sender.ToString() == "ToolbarButton - btnEdit")
			{
				JSUtil.OpenDialog(this, "stockid_edit_dialog.aspx",305,410, "parent.frames[\"frame_main\"].stockid_main");
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].stockid_main");
				return ;
			}

			// Delete
			if(sender.ToString() == "ToolbarButton - btnDelete")
			{
				// Precondition: a selection exists. Page_Load disables btnDelete whenever
				// Session["DataGridSelection"] is null.
				string[] strStockidSelected = Session["DataGridSelection"].ToString().Split(',');

				// Kept for the later Event=Delete request, where Page_Load casts it back to
				// string[] and passes it to Delete.
				Session.Add("EventArg",strStockidSelected);


				// A single key and several keys get different confirmation messages from Info.
				// Both name this page with Event=Delete, which Page_Load's query-string branch
				// stores and its switch acts on.
				if(strStockidSelected.GetUpperBound(0)==0)
					JSUtil.Confirm(this, hexiedb.Info(1144),"parent.frames[\"frame_top\"].stockid_top","stockid_top.aspx?Event=Delete");
				else
					JSUtil.Confirm(this, hexiedb.Info(1145),"parent.frames[\"frame_top\"].stockid_top","stockid_top.aspx?Event=Delete");

				return ;
			}
				// 仓库编号设置
			else if(sender.ToString() == "ToolbarButton - btnSetup")
			{
				JSUtil.OpenDialog(this, "../SaleInfo/salefee_setup_dialog.aspx",368,280, "parent.frames[\"frame_main\"].stockid_main");
				return ;
			}
			// Output
			else if(sender.ToString() == "ToolbarButton - btnOutput")
			{
				Session.Add("Event","Output");
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].stockid_main");
				return ;
			}
			
			// Print
			else if(sender.ToString() == "ToolbarButton - btnPrint")
			{
				Session.Add("Event","Print");
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].stockid_main");
				return ;
			}

			// Help
			else if(sender.ToString() == "ToolbarButton - btnHelp")
			{
				//  如果当前菜单帮助文件存在
				if(File.Exists(Server.MapPath("\\brametra") + @"\help\BaseInfo\ManufactureInfo\stockid.htm"))
				{
					JSUtil.OpenIEWindowRight(this, "../../help/BaseInfo/ManufactureInfo/stockid.htm", 250);
				}

				//　否则，如果数据库中当前菜单帮助信息存在
				else if(DBUtil.IsHelpExists("BaseInfo/ManufactureInfo/stockid.aspx"))
				{
					JSUtil.OpenIEWindowRight(this, "../../CommonPage/help.aspx?FileName=BaseInfo/ManufactureInfo/stockid.aspx", 250);
				}

				//  否则，没有帮助文件信息
				else
				{
					ZenberiaDataBase hexiedb = new ZenberiaDataBase();
					JSUtil.Alert(this, hexiedb.Info(1400));
				}

				return ;
			}
			
		}   // END	 private void Toolbar1_ButtonClick(object sender, System.EventArgs e)


	}   // END	public class stockid_top : System.Web.UI.Page
}
