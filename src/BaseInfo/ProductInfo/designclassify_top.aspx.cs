/*
 * Runs the toolbar frame of the design-classification screen and tells the main frame what to do
 * through session values. On each request it sets the toolbar buttons from the comma-separated
 * keys in Session["DataGridSelection"]. Toolbar clicks either open a dialog, or store an action
 * name in Session["Event"] and submit the main frame's form so that frame can act on it. Deleting
 * takes two requests: the Delete click saves the split keys in Session["EventArg"] and asks for
 * confirmation with a URL carrying Event=Delete. When this page is requested with that Event
 * value, Page_Load deletes the saved keys, sets the event to ShowAll and resubmits the main frame.
 */
namespace brametra.BaseInfo.ProductInfo
{
	using System;
	using System.Configuration;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using Microsoft.Web.UI.WebControls;
	using brametra.CustomControl;


	/// <summary>
	///		designclassify_top 的摘要说明。
	/// </summary>
	public class designclassify_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected brametra.CustomControl.DialogDblMaxMin DialogDblMaxMin1;
		/// <summary>
		/// Used only to supply the message text for the delete confirmations.
		/// </summary>
		protected ZenberiaDataBase hexiedb = new ZenberiaDataBase();

		public designclassify_top()
		{
		}

		/// <summary>
		/// Shared by Delete, which opens the connection and closes it again within one call.
		/// </summary>
		private SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		/// <summary>
		/// Deletes each design classification whose key equals an entry, reusing one command on one
		/// open connection. A failure shows an alert naming that key and moves on to the next key,
		/// and each success writes its own log entry.
		/// </summary>
		private void Delete(string[] KeyWords)
		{
            SqlCommand Mycommand = new SqlCommand();
			Mycommand.Connection = this.sqlConnection1;
			this.sqlConnection1.Open();

			// GetUpperBound(0) is Length-1, so every key is visited and an empty array runs no
			// iterations.
			for (int i=0; i <= KeyWords.GetUpperBound(0); i++)
			{
				Mycommand.CommandText = "delete from 物料档案_设计分类 where 设计分类=@KeyWord";
				// The command is reused, so the old parameter is cleared and each pass binds only
				// the current key.
				Mycommand.Parameters.Clear();
				Mycommand.Parameters.Add(new SqlParameter("@KeyWord", KeyWords[i]));
				try
				{
					Mycommand.ExecuteNonQuery();
					DBUtil.WriteLog(Session["uid"].ToString() , Request.UserHostAddress, 49,
						null,"删除设计分类成功！");
				}
				catch(Exception ex)
				{
					JSUtil.Alert(this, "删除设计分类" + KeyWords[i] + "出错！" + ex.Message);
				}

			}
			this.sqlConnection1.Close();
		}
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Without a logged-in uid the request is sent to the login page, and nothing below
			// runs.
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");				
				Response.End();
			}

			// 如果是第一次访问，做访问权限的控制
			if (!this.IsPostBack)
			{
				UIUtil.AdjustToolbar(Toolbar1, Session["uid"].ToString(), "49");	// "49"表示 物料分类 菜单
				// A first request starts with no selection, so the button block below disables
				// Edit and Delete.
				Session["DataGridSelection"] = null;

				if (Session["nMenuNO"] != null)
				{
					string szDialogSize = DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString());

					if (szDialogSize != null)
					{
						string[] strArrayTemp = szDialogSize.Split(',');
						// The menu's dialog size must have exactly three parts, the third being
						// "max" in any case; for example "800,600,Max" maximises the dialog with
						// width 800, height 600 and left/top -1.
						if (strArrayTemp.GetUpperBound(0) == 2 && 
							strArrayTemp[2].ToLower() == "max")
						{
							this.DialogDblMaxMin1.IsDialogMax = true;
							this.DialogDblMaxMin1.DialogLeft	  = -1;
							this.DialogDblMaxMin1.DialogTop	  = -1;
							
							try
							{
								// A part that is not a number leaves the dialog's current width or
								// height unchanged, because the parse error is swallowed.
								this.DialogDblMaxMin1.DialogWidth  =  Int32.Parse(strArrayTemp[0]);
							}
							catch{}

							try
							{
								this.DialogDblMaxMin1.DialogHeight =  Int32.Parse(strArrayTemp[1]);
							}
							catch{}
						}
					}
				}
			}
			
			// 根据所选择的元素个数来设置各按钮的enable属性,并变换“复制”增加“/复制!
			if (Session["DataGridSelection"] == null)
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnEdit", false);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", false);

				UIUtil.ChangeToolbarButtonText(Toolbar1, "复制", "增加");
				UIUtil.ChangeToolbarButtonImage(Toolbar1, "增加", "..\\..\\images\\add.png");
			}
			else
			{
				string[] arrTemp = Session["DataGridSelection"].ToString().Split(',');

				// No comma means one key, which enables both Edit and Delete and turns Add into
				// Copy. An empty selection string also splits into one element, so it takes this
				// branch. With "A01,A02" the upper bound is 1, and only Delete is enabled.
				if (arrTemp.GetUpperBound(0) == 0)
				{
					UIUtil.EnableToolbarButtonByID(Toolbar1, "btnEdit", true);
					UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", true);

					UIUtil.ChangeToolbarButtonText(Toolbar1, "增加", "复制");
					UIUtil.ChangeToolbarButtonImage(Toolbar1, "复制", "..\\..\\images\\copy.png");
				}
				else if (arrTemp.GetUpperBound(0)>0)
				{
					UIUtil.EnableToolbarButtonByID(Toolbar1, "btnEdit", false);
					UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", true);			

					UIUtil.ChangeToolbarButtonText(Toolbar1, "复制", "增加");
					UIUtil.ChangeToolbarButtonImage(Toolbar1, "增加", "..\\..\\images\\add.png");
				}
			}

			// Copies the requested event into the session so the switch below sees it. The script
			// then points the form's action back at the bare page, so later postbacks do not carry
			// the query string.
			if(Request.QueryString["Event"] != null)
			{
				Session.Add("Event", Request.QueryString["Event"]);
				JSUtil.ExecuteBlock(this, "designclassify_top.action=\"designclassify_top.aspx\"");
			}

			if (Session["Event"] != null)
			{
				switch(Session["Event"].ToString())
				{
					case "Search":

						ToolbarLabel mylabel;
						mylabel = UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
						// If the toolbar has no such button, the rest of Page_Load is skipped.
						if (mylabel == null)
							return;

						// The button is relabelled as show-all, so its next click clears the
						// condition instead of opening the dialog again.
						mylabel.Text = "全部";
						mylabel.ImageUrl = "../../images/all.png";

						JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].designclassify_main");
						break;

					case "Filter":
						ToolbarLabel mylabel2;
						mylabel2 = UIUtil.GetToolbarButtonByID(Toolbar1, "btnFilter");
						if (mylabel2 == null)
							return;

						mylabel2.Text = "全部";
						mylabel2.ImageUrl = "../../images/all.png";

						JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].designclassify_main");
						break;

					case "Delete":
						// Reads the key array that the Delete click stored; afterwards ShowAll
						// makes the main frame reload the full list.
						Delete((string[]) Session["EventArg"]);
						Session["Event"] = "ShowAll";
						JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].designclassify_main");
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
			this.ID = "designclassify_top";
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion


		/// <summary>
		/// Buttons are identified by the text of sender.ToString(), which has the form
		/// "ToolbarButton - &lt;id&gt;", so changing a button id means changing its string here.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// 退出
			if (sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
				return;
			}

			// 查询
			if (sender.ToString() == "ToolbarButton - btnSearch")
			{
				ToolbarButton btn;
				btn = UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
				// The search label means no search is active, so the dialog opens. Any other label
				// means a search is active, and the click restores the label and asks the main
				// frame for ShowAll.
				if (btn.Text == "搜索")
				{
					// 弹出搜索? 
					JSUtil.OpenDialog(this, "../UserManage/sys_user_search_dialog.aspx", 180, 120, 
						"designclassify_top");					
				}
				else
				{
					btn.Text = "搜索";
					btn.ImageUrl = "../../images/search.png";
					Session.Add("Event", "ShowAll");
					JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].designclassify_main");
				}
			}
			else if (sender.ToString() == "ToolbarButton - btnFilter")
			{
				// 显示全部
				ToolbarButton btn;
				btn = UIUtil.GetToolbarButtonByID(Toolbar1, "btnFilter");
				// Works the same way as Search, using the filter label and the filter dialog.
				if (btn.Text == "筛选")
				{
					JSUtil.OpenDialog(this, "designclassify_filter_dialog.aspx",350, 235, 
						"designclassify_top");						
				}
				else
				{
					btn.Text = "筛选";
					btn.ImageUrl = "../../images/filter.png";
					Session.Add("Event", "ShowAll");
					JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].designclassify_main");
				}
			}
			else if (sender.ToString() == "ToolbarButton - btnAdd")
			{
				// 增加
				JSUtil.OpenDialog(this, "designclassify_add_dialog.aspx", 
					240,180, "parent.frames[\"frame_main\"].designclassify_main");
			}
			else if (sender.ToString() == "ToolbarButton - btnEdit")
			{
				// 修改
				JSUtil.OpenDialog(this, "designclassify_edit_dialog.aspx",
					240,180,"parent.frames[\"frame_main\"].designclassify_main");
			}
			else if (sender.ToString() == "ToolbarButton - btnDelete")
			{
				// 删除
				
				// 获得选择元素个数
				string tmpString;
				string[] arrSelected;
				// Page_Load disables Delete when there is no selection, so this value is expected
				// to be set here.
				tmpString = Session["DataGridSelection"].ToString();
				arrSelected = tmpString.Split(',');

				// 保存选择元素
				Session.Add("EventArg", arrSelected);

				// A single key and several keys get different confirmation texts. Both send the
				// same URL with Event=Delete.
				if (arrSelected.GetUpperBound(0)==0)
					JSUtil.Confirm(this, hexiedb.Info(1183), 
						"parent.frames[\"frame_top\"].designclassify_top", 
						"designclassify_top.aspx?Event=Delete");
				else
					JSUtil.Confirm(this, hexiedb.Info(1184), 
						"parent.frames[\"frame_top\"].designclassify_top", 
						"designclassify_top.aspx?Event=Delete");
			}
			else if (sender.ToString() == "ToolbarButton - btnSetup")
			{
				// 设置
				JSUtil.OpenDialog(this, "../UserManage/sys_user_setup_dialog.aspx", 
					360, 250, "parent.frames[\"frame_main\"].designclassify_main");
			}
			else if (sender.ToString() == "ToolbarButton - btnOutput")
			{
				//Output, 保存Event为Output
				Session.Add("Event", "Output");
				// Output and Print only record the event; the main frame does the work when its
				// form is submitted.
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].designclassify_main");
			}
			else if (sender.ToString() == "ToolbarButton - btnPrint")
			{
				// 打印 
				Session.Add("Event", "Print");
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].designclassify_main");
			}
			else if (sender.ToString() == "ToolbarButton - btnHelp")
			{
				// Help is looked up in order: a static .htm file under the application folder,
				// then a help page registered in the database, otherwise an alert.
				if  ( System.IO.File.Exists( Server.MapPath("\\brametra") + "\\help\\BaseInfo\\ProductInfo\\designclassify.htm" ) )
				{
					JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/help/BaseInfo/ProductInfo/designclassify.htm", 250);
				}
				else if(DBUtil.IsHelpExists("BaseInfo/ProductInfo/designclassify.aspx") == true)
				{
					JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/CommonPage/help.aspx?FileName=BaseInfo/ProductInfo/designclassify.aspx", 250);
				}
				else
				{
					ZenberiaDataBase hdb=new ZenberiaDataBase();

					JSUtil.Alert(this, hdb.Info(1400));
				}
			}
		}

	}
}
