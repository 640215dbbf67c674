/*
 * Drives the toolbar frame of the department maintenance screen. It checks login, sizes the dialog
 * from the menu's stored settings, and switches between three toolbars: browsing (Toolbar1),
 * editing (Toolbar2) and adding (Toolbar3). Button handlers steer the sibling frames frame_main
 * and frame_left through injected scripts. They coordinate with those frames through session keys:
 * MenuID holds the selected department, and Event and EventArg carry a pending action. Page_Load
 * consumes a pending Event once, so the visible toolbar matches what another frame last did.
 */
using System;
using System.IO;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace brametra.BaseInfo.CorporationInfo
{
	/// <summary>
	/// unit_top 的摘要说明。
	/// </summary>
	public class unit_top : System.Web.UI.Page
	{
		protected System.Data.SqlClient.SqlConnection sqlConnection1;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar3;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar2;
		protected brametra.CustomControl.DialogDblMaxMin DialogDblMaxMin1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			#region 判断用户是否合法
			if(Session["uid"]==null || Session["uid"].ToString() == "")
			{
				// Without a uid, Session["uid"].ToString() below would throw, so the request is
				// sent to the login page first.
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			#endregion

			if(IsPostBack==false)
			{
				// Buttons are shown or hidden according to the user's rights for module 13, on
				// first load only.
				UIUtil.AdjustToolbar(Toolbar1,Session["uid"].ToString(),"13");//调整工具按钮显示

				//得到界面模块的尺寸
				Session["MenuID"] = null;
				// The stored size is a comma list. Only a list of exactly three parts whose last
				// is max switches the dialog to maximized. For example, "800,600,Max" gives width
				// 800, height 600, and left and top -1.
				if(Session["nMenuNO"]!=null)
				{
					string strMenuDialogSize = DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString());
					if(strMenuDialogSize!=null)
					{
						string[] strarr = strMenuDialogSize.Split(',');
						if(strarr.GetUpperBound(0)==2 && strarr[2].ToLower()=="max")
						{
							//是否Maximum这个参数
							DialogDblMaxMin1.IsDialogMax = true;

							DialogDblMaxMin1.DialogLeft = -1;
							DialogDblMaxMin1.DialogTop = -1;

							// A part that is not an integer leaves the control's current width or
							// height unchanged.
							try{DialogDblMaxMin1.DialogWidth=int.Parse(strarr[0]);}
							catch{}

							try{DialogDblMaxMin1.DialogHeight=int.Parse(strarr[1]);}
							catch{}
						}
					}
				}
			}


			// MenuID is cleared on first load, so edit and delete stay disabled until another
			// frame stores a selected department; the delete handler relies on MenuID being set.
			if(Session["MenuID"]==null)
			{
				UIUtil.EnableToolbarButton(Toolbar1,"修改",false);
				UIUtil.EnableToolbarButton(Toolbar1,"删除",false);
			}
			else
			{
				UIUtil.EnableToolbarButton(Toolbar1,"修改",true);
				UIUtil.EnableToolbarButton(Toolbar1,"删除",true);
			}

			if(Session["Event"] != null)
			{
				// Each recognized event is cleared after use so it affects only one load.
				// Editbrush leaves Toolbar3's visibility as it was, and unknown values stay in
				// session.
				switch(Session["Event"].ToString())
				{
					case "SelectMenu":
						Session["Event"] = null;
						Toolbar1.Visible  = true;
						Toolbar2.Visible  = false;
						Toolbar3.Visible  = false;
						break;
					case "Editbrush":
						Session["Event"] = null;
						Toolbar1.Visible  = false;
						Toolbar2.Visible  = true;
						break;
					case "brush":
						Session["Event"] = null;
						Toolbar3.Visible  = true;
						Toolbar1.Visible  = false;
						Toolbar2.Visible  = false;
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
			this.sqlConnection1 = new System.Data.SqlClient.SqlConnection();
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Toolbar3.ButtonClick += new System.EventHandler(this.Toolbar3_ButtonClick);
			this.Toolbar2.ButtonClick += new System.EventHandler(this.Toolbar2_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		/// <summary>
		/// Buttons are identified by the sender's ToString text, so renaming a button id changes
		/// which branch runs.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
			}
			else if(sender.ToString()== "ToolbarButton - btnHelp")
			{
				// Help is looked up first as a static page under the application folder, then as
				// an entry known to DBUtil, and otherwise the user is told none exists.
				if(File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\BaseInfo\\CorporationInfo\\unit.htm") == true)
				{
					JSUtil.OpenIEWindowRight(this,"../../help/BaseInfo/CorporationInfo/unit.htm",250);
				}
				else if(DBUtil.IsHelpExists("BaseInfo/CorporationInfo/unit.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=BaseInfo/CorporationInfo/unit.aspx",250);
				}
				else
				{
					JSUtil.Alert(this,"帮助不存在！");
				}
			}

			else if(sender.ToString() =="ToolbarButton - btnAdd")
			{
				Toolbar3.Visible  = true;
				Toolbar1.Visible  = false;
				Toolbar2.Visible  = false;
				// Convert.ToString turns a null MenuID into an empty string, so the add frame
				// still loads with no department selected.
				JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main\"].location=\"unit_add_frame.aspx?MenuID="+Server.UrlEncode(Convert.ToString(Session["MenuID"]))+"\"");
			}
			else if(sender.ToString() =="ToolbarButton - btnEdit")
			{
				Toolbar1.Visible  = false;
				Toolbar2.Visible  = true;
				Toolbar3.Visible  = false;
				JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main\"].location=\"unit_edit_frame.aspx?MenuID="+Server.UrlEncode(Convert.ToString(Session["MenuID"]))+"\"");
			}
			else if(sender.ToString() =="ToolbarButton - btnDelete")
			{
				// The confirmation appears only when GetSubMenuID returns the id, meaning the
				// department has no sub-departments; otherwise GetSubMenuID has already shown its
				// own alert.
				Session.Add("EventArg",Session["MenuID"].ToString());
				if(GetSubMenuID(Session["MenuID"].ToString())!="")
				{
					ZenberiaDataBase db1 = new ZenberiaDataBase();
					JSUtil.Confirm(this,db1.Info(1040),"parent.frames[\"frame_left\"].unit_left","unit_left.aspx?Event=DeleteMenu");
				}
				
			}
		}

		/// <summary>
		/// Leaves edit mode. Exit reloads the view page for the current department. Save flags
		/// UpdateMenu in session and submits the edit frame's form, which acts on that flag.
		/// </summary>
		private void Toolbar2_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString() =="ToolbarButton - btnEditExit")
			{
				Toolbar1.Visible  = true;
				Toolbar2.Visible  = false;
				Toolbar3.Visible  = false;
				JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main\"].location=\"unit_main.aspx?MenuID="+Server.UrlEncode(Convert.ToString(Session["MenuID"]))+"\"");
			}
			else if(sender.ToString() =="ToolbarButton - btnEditSave")
			{
				Toolbar1.Visible  = true;
				Toolbar2.Visible  = false;
				Toolbar3.Visible  = false;
				Session.Add("Event","UpdateMenu");
				Session.Add("EventArg",Session["MenuID"]);
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].unit_edit_frame");
			}
		}

		/// <summary>
		/// Same pattern as the edit toolbar, but Save flags AddMenu and submits the add frame's
		/// form.
		/// </summary>
		private void Toolbar3_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnAddExit")
			{
				Toolbar1.Visible  = true;
				Toolbar2.Visible  = false;
				Toolbar3.Visible  = false;
				JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main\"].location=\"unit_main.aspx?MenuID="+Server.UrlEncode(Convert.ToString(Session["MenuID"]))+"\"");
			}
			else if(sender.ToString() =="ToolbarButton - btnAddSave")
			{
				Session.Add("Event","AddMenu");
				Session.Add("EventArg",Session["MenuID"]);
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].unit_add_frame");
				Toolbar1.Visible  = true;
				Toolbar2.Visible  = false;
				Toolbar3.Visible  = false;
			}
		}

		//查询是否存在子部门
		private string GetSubMenuID(string MenuID)
		{
			sqlConnection1.ConnectionString = System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];

			SqlCommand cmd = new SqlCommand();
			cmd.Connection = sqlConnection1;
			
			// The prefix match counts the department itself plus every code that starts with it.
			// For example, MenuID "01" with rows 01, 0101 and 0102 gives 3, so any count above 1
			// means sub-departments exist.
			cmd.CommandText = "select  count(1) from 基础信息_部门编号 where 部门编号 like @MenuID + '%'";
			cmd.Parameters.Add(new SqlParameter("@MenuID", MenuID));

			sqlConnection1.Open();
			int intcount = (int)cmd.ExecuteScalar();
			if(intcount>1)
			{
				JSUtil.Alert(this,new ZenberiaDataBase().Info(1039));
				sqlConnection1.Close();
				return "";
			}
			sqlConnection1.Close();
			return MenuID;
		}
	}
}
