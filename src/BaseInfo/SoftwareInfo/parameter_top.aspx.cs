/*
 * Drives the toolbar frame of a parameter-rule screen whose list lives in a separate main frame
 * (parameter_main), and the two frames talk through session keys. Page_Load checks the login,
 * sizes the dialog from the menu settings, and shows toolbar buttons to match the rows selected in
 * "DataGridSelection". It then acts on a pending "Event" (Search, Filter or Delete) and submits
 * the main frame so the list refreshes. Toolbar clicks open dialogs or store the next event in
 * session. Delete is a two-step round trip: the click stores the keys and asks for confirmation,
 * and the confirmed reload carries Event=Delete back into Page_Load, which runs Delete.
 */
using System; 
using System.Configuration; 
using System.Web; 
using System.Web.UI;
using System.Web.UI.WebControls; 
using System.Data.SqlClient;
using brametra.CustomControl;

namespace brametra.BaseInfo.SoftwareInfo
{
	public class parameter_top : System.Web.UI.Page
	{
		/// <summary>
		/// Shared connection used only by Delete, which opens it once before its loop and closes it
		/// after the loop.
		/// </summary>
		private SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected brametra.CustomControl.DialogDblMaxMin DialogDblMaxMin1;
		/// <summary>
		/// Supplies prompt texts by message number for the delete confirmations.
		/// </summary>
		protected ZenberiaDataBase hexiedb = new ZenberiaDataBase();

		#region 过程

		/// <summary>
		/// Reuses one command for every key. A key whose delete throws only raises an alert, and
		/// the loop goes on to the remaining keys. Each successful delete writes one log entry
		/// under the session user id.
		/// </summary>
		private void Delete(string[] KeyWords)
		{
			SqlCommand cmd = new SqlCommand();

			//获取数据库连接

			cmd.Connection = sqlConnection1;
			sqlConnection1.Open();

			for (int x = 0; x<=KeyWords.GetUpperBound(0); x++)
			{
				cmd.CommandText = "delete from 系统数据_参数规则 where 参数编号=@KeyWord";
				// The command is reused across keys, so without this clear each pass would add a
				// second @KeyWord parameter.
				cmd.Parameters.Clear();
				cmd.Parameters.Add(new SqlParameter("@KeyWord", KeyWords[x]));
				try
				{
					cmd.ExecuteNonQuery();
					DBUtil.WriteLog(Session["uid"].ToString(), Request.UserHostAddress, 20, null, "删除系统数据成功！");
				}
				catch (Exception e)
				{
					JSUtil.Alert(this, "删除系统数据"+ KeyWords[x] + "出错！" + e.Message);
				}
			}
			sqlConnection1.Close();
		} 

		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{     //打开页面就执行的

			// Every request without a non-empty user id is sent to the login page, and nothing
			// below runs.
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}      //重新登陆

 			string strDialogsize;    
			string[] strDialogsizes;    
            if (!IsPostBack)
			{
				UIUtil.AdjustToolbar(Toolbar1, (string) Session["uid"], "20");

				if (Session["nMenuNO"]!=null)
				{
					strDialogsize=DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString());
					if (strDialogsize!=null)
					{
						// The menu size setting is expected as "width,height,max". For example,
						// "800,600,max" splits into three parts (upper bound 2), and the dialog
						// opens maximised at 800 by 600. Any other number of parts, or a third
						// part other than "max", leaves the dialog settings unchanged.
						strDialogsizes=(strDialogsize.Split(','));
						if (strDialogsizes.GetUpperBound(0) == 2)
						{
							if (strDialogsizes[2].ToLower()=="max")
							{
								DialogDblMaxMin1.IsDialogMax=true;
								DialogDblMaxMin1.DialogLeft=-1;
								DialogDblMaxMin1.DialogTop=-1;
								try
								{
									// A width that is not a number is skipped silently, so the
									// control keeps its previous width. The height below is
									// handled the same way.
									DialogDblMaxMin1.DialogWidth=int.Parse(strDialogsizes[0]);
								}
								catch{}
								try
								{
									DialogDblMaxMin1.DialogHeight=int.Parse(strDialogsizes[1]);
								}
								catch{}
							}
						}
					}
				}
			}
			
			// With no selection, Edit and Delete are disabled, and the copy button is relabelled
			// and re-iconed as the add button.
			if (Session["DataGridSelection"]==null){

				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnEdit", false);

				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", false);

				UIUtil.ChangeToolbarButtonText(Toolbar1, "复制", "增加");    

				UIUtil.ChangeToolbarButtonImage(Toolbar1,"增加", "..\\..\\images\\add.png");

			} 
			else
			{
				
				// The selection is a comma-separated key list. For example, "A" has upper bound 0
				// (single row: Edit, Delete and copy are available), while "A,B" has upper bound 1
				// (Delete only, with the button back to add).
				string[] aDataGridSelection = ((string)Session["DataGridSelection"]).Split(',');
				if (aDataGridSelection.GetUpperBound(0) == 0)
				{
					UIUtil.EnableToolbarButtonByID(Toolbar1, "btnEdit", true);
					UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", true);
					UIUtil.ChangeToolbarButtonText(Toolbar1, "增加", "复制");
					UIUtil.ChangeToolbarButtonImage(Toolbar1,"复制", "..\\..\\images\\copy.png");
				}
				else if(aDataGridSelection.GetUpperBound(0) > 0)
				{

					UIUtil.EnableToolbarButtonByID(Toolbar1, "btnEdit", false);

					UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", true);

					UIUtil.ChangeToolbarButtonText(Toolbar1, "复制", "增加");
					
					UIUtil.ChangeToolbarButtonImage(Toolbar1,"增加", "..\\..\\images\\add.png");
				}
			}
   
            // On a first load this runs after the selection block, so the toolbar always starts in
            // the no-selection state whatever the session holds.
            if (!IsPostBack)
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnEdit", false);

				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", false);
			
				UIUtil.ChangeToolbarButtonText(Toolbar1, "复制", "增加");
				
				UIUtil.ChangeToolbarButtonImage(Toolbar1,"增加", "..\\..\\images\\add.png");
			}

			// An Event in the query string comes from the confirmed delete's reload. It is moved
			// into session, and the form action is reset to the bare page so later postbacks do
			// not carry it again.
			if (Request.QueryString["Event"]!=null)
			{
				Session.Add("Event", Request.QueryString["Event"]);
				JSUtil.ExecuteBlock(this, "parameter_top.action=\"parameter_top.aspx\"");
			}

			if (Session["Event"]!=null)
			{
				switch (Session["Event"].ToString())
				{
					// After a search or filter is applied, that button turns into a "show all"
					// toggle, and the main frame is resubmitted so it reads the event.
					case "Search":
						Microsoft.Web.UI.WebControls.ToolbarButton tbSearch;
						tbSearch=UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
						if (tbSearch==null) 
							return;
						tbSearch.Text="全部";
						tbSearch.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].parameter_main");
						break;
					case "Filter":
						Microsoft.Web.UI.WebControls.ToolbarButton tbFilter;
						tbFilter=UIUtil.GetToolbarButtonByID(Toolbar1, "btnFilter");
						if (tbFilter==null) 
							return;
						tbFilter.Text="全部";
						tbFilter.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].parameter_main");
						break;
					case "Delete":
						// Holds the key array that the Delete button stored before asking for
						// confirmation.
						Delete((string[])Session["EventArg"]);
						// Switching to ShowAll makes the resubmitted main frame reload the full
						// list instead of repeating the delete.
						Session["Event"] = "ShowAll";
						JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].parameter_main");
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
			// Buttons are identified by their ToString text, "ToolbarButton - " followed by the
			// button id.
			if (sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
			}

			else if (sender.ToString()=="ToolbarButton - btnSearch")
			{
				Microsoft.Web.UI.WebControls.ToolbarButton tbSearch;

				tbSearch=UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
				if (tbSearch==null) 
					return;

				// The button toggles: with its default label it opens the search dialog, otherwise
				// it restores that label and asks the main frame to show everything. The filter
				// button below works the same way.
				if (tbSearch.Text=="搜索")
				{
					JSUtil.OpenDialog(this, "../UserManage/sys_user_search_dialog.aspx", 180, 120, "parameter_top");
				}   

				else
				{
					tbSearch.Text="搜索";
					tbSearch.ImageUrl="../../images/search.png";
					Session.Add("Event", "ShowAll");               
					JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].parameter_main");
				}
			}

			else if (sender.ToString()=="ToolbarButton - btnFilter")
			{
				Microsoft.Web.UI.WebControls.ToolbarButton tbFilter;

				tbFilter=UIUtil.GetToolbarButtonByID(Toolbar1, "btnFilter");
				if (tbFilter==null) 
					return;

				if (tbFilter.Text=="筛选")
				{
					JSUtil.OpenDialog(this, "../UserManage/parameter_filter_dialog.aspx", 350, 250, "parameter_top");
				}

				else
				{
					tbFilter.Text="筛选";
					tbFilter.ImageUrl="../../images/filter.png";
					Session.Add("Event", "ShowAll");
					JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].parameter_main");
				}
			}

			else if (sender.ToString()=="ToolbarButton - btnAdd")
			{
				// When a row is selected the add button acts as copy, and the "Copied" flag tells
				// the add dialog to start from the selection.
				if (Session["DataGridSelection"]!=null)
					Session.Add("Copied", "copy");    // 复制
				JSUtil.OpenDialog(this, "parameter_add_dialog.aspx", 250, 300, "parent.frames[\"frame_main\"].parameter_main");
			}

			else if (sender.ToString()=="ToolbarButton - btnEdit")
			{
				JSUtil.OpenDialog(this, "../UserManage/parameter_edit_dialog.aspx", 250, 300, "parent.frames[\"frame_main\"].parameter_main");
			}

			else if (sender.ToString()=="ToolbarButton - btnDelete")
			{
				string[] aKeyWords;
				// Splits the selected keys and stores them as EventArg, where Page_Load's Delete
				// case picks them up after the confirmation.
				string sKeyWords = (string)Session["DataGridSelection"];
				aKeyWords = (sKeyWords.Split(','));

				Session.Add("EventArg", aKeyWords);

				// The count of keys picks the prompt: message 1076 for one record, 1077 for
				// several.
				if (aKeyWords.GetUpperBound(0) == 0)
					JSUtil.Confirm(this, 
						          hexiedb.Info(1076),   // 确定要删除选中的记录吗?
						          "parent.frames[\"frame_top\"].parameter_top",
						          "parameter_top.aspx?Event=Delete");
				else
					JSUtil.Confirm(this, 
						hexiedb.Info(1077),   // 确定要删除选中的这些记录吗?
						"parent.frames[\"frame_top\"].parameter_top",
						"parameter_top.aspx?Event=Delete");
			}

			else if (sender.ToString()=="ToolbarButton - btnSetup")
			{
				JSUtil.OpenDialog(this, "../UserManage/sys_user_setup_dialog.aspx", 360, 250, "parent.frames[\"frame_main\"].parameter_main");
			}

			else if (sender.ToString()=="ToolbarButton - btnOutput")
			{
				Session.Add("Event", "Output");
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].parameter_main");
			}

			else if (sender.ToString()=="ToolbarButton - btnPrint")
			{
				Session.Add("Event", "Print");
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].parameter_main");
			}

			else if (sender.ToString() == "ToolbarButton - btnHelp")     //参数规则
			{
				// Help is looked up in order: a static page under the application's help folder,
				// then a database-registered help page, and otherwise message 1400 is shown.
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+ "\\help\\BaseInfo\\SoftwareInfo\\parameter.htm"))
				{
					JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/help/BaseInfo/SoftwareInfo/parameter.htm", 250);
					return;
				}
				if (DBUtil.IsHelpExists("BaseInfo/SoftwareInfo/parameter.aspx")) 
					JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/CommonPage/help.aspx?FileName=BaseInfo/SoftwareInfo/parameter.aspx", 250);
				else
					JSUtil.Alert(this, new ZenberiaDataBase().Info(1400));
			}
		}
	}
}
