/*
 * Drives the toolbar frame for the 物料档案_物料单位 list and works with itemunit_main through Session and
 * cross-frame form submits. Page_Load checks the login. On a first load it sizes the dialog from
 * the menu's stored dialog size. It then enables or relabels toolbar buttons according to how many
 * keys Session["DataGridSelection"] holds. The click handler maps each button to a dialog, a
 * confirm prompt, or a Session["Event"] command followed by a submit of the main frame. Commands
 * that arrive as the Event query string, such as a confirmed Delete, are copied into Session and
 * acted on during the same Load.
 */
namespace brametra.BaseInfo.ProductInfo
{
	using System;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using CrystalDecisions.CrystalReports.Engine;
	using CrystalDecisions.Shared;

	/// <summary>
	///		itemunit_top 的摘要说明。
	/// </summary>
	public class itemunit_top : System.Web.UI.Page
	{
		/// <summary>
		/// The results of Info are used as the confirm and alert texts in the click handler.
		/// </summary>
		protected ZenberiaDataBase hexiedb = new ZenberiaDataBase();
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected brametra.CustomControl.DialogDblMaxMin DialogDblMaxMin1;
		/// <summary>
		/// Used only by Delete.
		/// </summary>
		System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		/// <summary>
		/// Deletes each key in turn on one open connection, reusing the command and clearing its
		/// parameters each time. A failing key is alerted and the loop moves on, so one error does
		/// not stop the rest; each success is logged against the session uid.
		/// </summary>
		private void Delete(string[] KeyWords)
		{
			System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand();
			cmd.Connection	= sqlConnection1;
			sqlConnection1.Open();			
			for (int i=0;i<=KeyWords.GetUpperBound(0);i++)
			{
				cmd.CommandText = "delete from 物料档案_物料单位 where 物料单位=@Key";
				cmd.Parameters.Clear();
				cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Key",KeyWords[i]));
				try
				{
					cmd.ExecuteNonQuery();
					DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,47,null,"删除物料单位成功！");
				}
				catch(Exception e)
				{
					JSUtil.Alert(this,"删除物料单位"+KeyWords[i]+"出错！"+e.Message);
				}
			}
			sqlConnection1.Close();
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if ( (Session["uid"] == null) || (Session["uid"].ToString().Equals("")) )
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			if (! IsPostBack)
			{
				// Toolbar buttons are adjusted for the current user on the first load only.
				UIUtil.AdjustToolbar(Toolbar1,Session["uid"].ToString(),"47");

				//清空对象名的选择状态
				Session["DataGridSelection"] = null;
				
				string	strDialogSize ;
				// The stored dialog size is a comma list. Only a three-part value whose third part
				// is max, in any case, switches to a maximized dialog: "800,600,max" gives width
				// 800 and height 600 with left and top set to -1.
				if (Session["nMenuNO"] != null)
				{
					strDialogSize  = DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString());
					if (strDialogSize != null)
					{
						string[] arrDialogSize = strDialogSize.Split(',');
						if ( (arrDialogSize.GetUpperBound(0) == 2) && (arrDialogSize[2].ToLower() == "max") )
						{
							this.DialogDblMaxMin1.IsDialogMax	= true;
							this.DialogDblMaxMin1.DialogLeft	= -1;
							this.DialogDblMaxMin1.DialogTop		= -1;
							// A part that does not parse leaves that dimension at the control's
							// current value.
							try
							{
								this.DialogDblMaxMin1.DialogWidth = int.Parse(arrDialogSize[0]);
							}
							catch{}
							try
							{
								this.DialogDblMaxMin1.DialogHeight = int.Parse(arrDialogSize[1]);
							}
							catch{}
						}
					}
				}
			}

			//检查是否有选中的对象
			//共有3种状态，没选中、单个选中、多个选中
			//没选中，则增加		可用  编辑、删除	不可用
			//单个选中，则复制		可用  编辑、删除	可用
			//多个选中，则增加		不可用(系统负担重)	可用  删除为可用
			if (Session["DataGridSelection"] == null)
			{
				//没选中
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",false);
				UIUtil.ChangeToolbarButtonText(Toolbar1,"复制","增加");
				UIUtil.ChangeToolbarButtonImage(Toolbar1,"增加","..\\..\\images\\add.png");
			}
			else
			{
				// The key list comes from itemunit_main's selection handler: one entry gives an
				// upper bound of 0, and several entries give more.
				string sSelect = Session["DataGridSelection"].ToString();
				string[] arrSelect = sSelect.Split(',');
				if (arrSelect.GetUpperBound(0) ==0)
				{
					//单个选中
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",true);
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",true);
					UIUtil.ChangeToolbarButtonText(Toolbar1,"增加","复制");
					UIUtil.ChangeToolbarButtonImage(Toolbar1,"复制","..\\..\\images\\copy.png");
				}
				else if (arrSelect.GetUpperBound(0) >0)
				{
					//多个选中
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",false);
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",true);
					UIUtil.ChangeToolbarButtonText(Toolbar1,"复制","增加");
					UIUtil.ChangeToolbarButtonImage(Toolbar1,"增加","..\\..\\images\\add.png");
				}
			}
			
			// A confirmed delete reloads this page with Event=Delete in the query string. It is
			// copied into Session, and the form's action is reset to the bare page URL so the next
			// postback does not carry the query string again.
			if (Request.QueryString["Event"] != null)
			{
				Session.Add("Event",Request.QueryString["Event"]);
				JSUtil.ExecuteBlock(this,"itemunit_top.action=\"itemunit_top.aspx\"");
			}

			// Search and Filter only switch their button to the show-all state and submit the main
			// frame; they leave Session["Event"] set for itemunit_main to run and clear.
			if (Session["Event"] != null)
			{
				switch (Session["Event"].ToString())
				{
					case "Search":
						Microsoft.Web.UI.WebControls.ToolbarButton tbb;
						tbb = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
						// If the button is missing, Load returns without submitting the main
						// frame.
						if (tbb	== null)
							return;
						tbb.Text	= "全部";
						tbb.ImageUrl= "../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].itemunit_main");
						break;

					case "Filter":
						tbb = UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
						if (tbb	== null)
							return;
						tbb.Text	= "全部";
						tbb.ImageUrl= "../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].itemunit_main");

						break;

					case "Delete":
						// EventArg holds the string array stored by the delete button handler.
						// After deleting, the event becomes ShowAll so the main frame reloads the
						// full list.
						this.Delete((string[])Session["EventArg"]);
						Session["Event"] = "ShowAll";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].itemunit_main");
						break;
				}
			}			
		}

		protected override void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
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
			this.ID = "itemunit_top";
			this.Load += new System.EventHandler(this.Page_Load);
		}

		/// <summary>
		/// Buttons are told apart by the sender's ToString text, which has the form ToolbarButton -
		/// followed by the button id.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
			}
			else if (sender.ToString() == "ToolbarButton - btnSearch")
			{
				Microsoft.Web.UI.WebControls.ToolbarButton tbb;
				tbb = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
				// The search button toggles. While its text is 搜索 it opens the search dialog;
				// otherwise it is in the show-all state set by Page_Load, so it restores itself
				// and asks the main frame to show all rows.
				if (tbb.Text == "搜索")
				{
					JSUtil.OpenDialog(this,"../UserManage/sys_user_search_dialog.aspx",180,120,"itemunit_top");
				}
				else
				{
					tbb.Text	= "搜索";
					tbb.ImageUrl= "../../images/search.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].itemunit_main");
				}
			}
			else if (sender.ToString() == "ToolbarButton - btnFilter")
			{
				Microsoft.Web.UI.WebControls.ToolbarButton tbb;
				tbb = UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
				// The filter button toggles the same way, between opening the filter dialog and
				// restoring the full list.
				if (tbb.Text == "筛选")
				{
					JSUtil.OpenDialog(this,"itemunit_filter_dialog.aspx",335,230,"itemunit_top");
				}
				else
				{
					tbb.Text	= "筛选";
					tbb.ImageUrl= "../../images/filter.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].itemunit_main");
				}
			}			
			else if (sender.ToString() == "ToolbarButton - btnAdd")
			{
				// Add and edit dialogs are given the main frame's form as their last argument,
				// while search and filter pass this page's form.
				JSUtil.OpenDialog(this,"itemunit_add_dialog.aspx",240,180,"parent.frames[\"frame_main\"].itemunit_main");
			}
			else if (sender.ToString() == "ToolbarButton - btnEdit")
			{
				JSUtil.OpenDialog(this,"itemunit_edit_dialog.aspx",240,180,"parent.frames[\"frame_main\"].itemunit_main");
			}
			else if (sender.ToString() == "ToolbarButton - btnDelete")
			{
				// Delete is only enabled while a selection exists, so DataGridSelection is
				// expected here. The split keys go into EventArg, and the confirm prompt uses
				// message 1175 for one key and 1176 for several before reloading this page with
				// Event=Delete.
				string sSelect = Session["DataGridSelection"].ToString();
				string[] arrSelect = sSelect.Split(',');
				Session.Add("EventArg",arrSelect);
				if (arrSelect.GetUpperBound(0) ==0)
				{
					JSUtil.Confirm(this,hexiedb.Info(1175),"parent.frames[\"frame_top\"].itemunit_top","itemunit_top.aspx?Event=Delete");	
				}
				else
				{
					JSUtil.Confirm(this,hexiedb.Info(1176),"parent.frames[\"frame_top\"].itemunit_top","itemunit_top.aspx?Event=Delete");	
				}
			}
			else if (sender.ToString() == "ToolbarButton - btnSetup")
			{
				JSUtil.OpenDialog(this,"../UserManage/sys_user_setup_dialog.aspx",360,250,"parent.frames[\"frame_main\"].itemunit_main");
			}
			else if (sender.ToString() == "ToolbarButton - btnOutput")
			{
				// Output and print are carried out by the main frame when it reads the event on
				// its postback.
				Session.Add("Event","Output");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].itemunit_main");
			}
			else if (sender.ToString() == "ToolbarButton - btnPrint")
			{
				Session.Add("Event","Print");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].itemunit_main");
			}
			else if (sender.ToString() == "ToolbarButton - btnHelp")
			{
				// Help first opens a static page under the site's help folder. Failing that, it
				// opens help.aspx if DBUtil.IsHelpExists reports an entry, and otherwise alerts
				// message 1400.
				string sPath = Server.MapPath(@"\brametra");
				if (System.IO.File.Exists(sPath+@"\help\BaseInfo\ProductInfo\itemunit.htm"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/help/BaseInfo/ProductInfo/itemunit.htm",250);
					return;
				}
				if (DBUtil.IsHelpExists("BaseInfo/ProductInfo/itemunit.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/CommonPage/help.aspx?"
						+"FileName="+"BaseInfo/ProductInfo/itemunit.aspx",250);
				}
				else
				{
					JSUtil.Alert(this,(new ZenberiaDataBase()).Info(1400));
				}
			}
		}
	}
}
