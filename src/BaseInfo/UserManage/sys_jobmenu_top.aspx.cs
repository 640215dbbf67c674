/*
 * Toolbar page in the top frame, working with sys_jobmenu_main through shared Session keys. It
 * enables the Setup button only while Session["MenuID"] exists and opens the edit dialog when a
 * grid link passes a PositionID. Its button handler sets Session["Event"], then submits either its
 * own form or the main frame's form. That submit is how the requested action reaches the next
 * Page_Load.
 */
namespace brametra.BaseInfo.UserManage
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Configuration;
	using System.Data.SqlClient;
	using brametra.CommonUtility;
	using brametra.CustomControl;
	using Microsoft.Web.UI.WebControls;


	public class sys_jobmenu_top : System.Web.UI.Page
	{
		private System.Data.SqlClient.SqlConnection sqlConnection1=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected brametra.CustomControl.DialogDblMaxMin DialogDblMaxMin1;
		protected System.Web.UI.WebControls.Label Label1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath +"/PleaseLogin.aspx");
				Response.End();
			}
			if(!IsPostBack)
			{
				// Toolbar layout is adjusted only on first load, using the user id and "7".
				UIUtil.AdjustToolbar(this.Toolbar1,Session["uid"].ToString(),"7");
			}			
			// Runs on every request, so the button follows Session["MenuID"] after the main frame
			// submits this form.
			if(Session["MenuID"]==null)
			{
				UIUtil.EnableToolbarButton(Toolbar1,"设置",false);
			}
			else
			{
				UIUtil.EnableToolbarButton(Toolbar1,"设置",true);
			}
			if(!IsPostBack)
			{
				if(Request["PositionID"]!=null && Request["PositionID"]!="")
				{
					Session.Add("PositionID",Request["PositionID"]);
					JSUtil.OpenDialog(this,"sys_jobmenu_edit_dialog.aspx",340,320);
					return;
				}
				else
				{
					if(Session["nMenuNO"]!=null)
					{
						// The setting is expected as "width,height,max", e.g. "800,600,max" opens
						// the dialog maximized at 800×600; GetUpperBound(0)==2 means exactly three
						// parts, and a size that fails to parse keeps its default.
						string MyStr=DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString());
						if(MyStr!=null)
						{
							string[] MyStrs=MyStr.Split(',');
							if(MyStrs.GetUpperBound(0)==2 && MyStrs[2].ToLower()=="max")
							{
								DialogDblMaxMin1.IsDialogMax=true;
								DialogDblMaxMin1.DialogLeft=-1;
								DialogDblMaxMin1.DialogTop=-1;
								try{DialogDblMaxMin1.DialogWidth=Int32.Parse(MyStrs[0]);}
								catch{}
								try{DialogDblMaxMin1.DialogHeight=Int32.Parse(MyStrs[1]);}
								catch{}
							}
						}
					}
				}
			}
			// "Renew" is set by the button handler, which runs after Page_Load; it is handled on
			// the next postback that the handler's form submit causes.
			if(Session["Event"]!=null && Session["Event"].ToString()=="Renew")
			{
				Session.Remove("Event");
				GlobalUtil.ClearPageCache(Context);
				GlobalUtil.AutoGeneratePageCache(Context);
				Session.Add("Tip","YES");
			}
		}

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

		/// <summary>
		/// Buttons are identified by sender.ToString(), in the form "ToolbarButton - " followed by
		/// the button id.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnRenew")
			{
				//更新保存缓存文件
				JSUtil.OpenIEWindowCenter(this,"Tip_dialog.aspx",200,30);
				Session.Remove("Event");
				Session.Add("Event","Renew");
				JSUtil.SubmitForm(this);
			}
			else if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
			}
			else if(sender.ToString()=="ToolbarButton - btnSetup")
			{
				Session.Add("Event","Setup");
				// The main frame reads this menu id in Setup once its form is submitted.
				Session.Add("EventArg",Session["MenuID"]);
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].sys_jobmenu_main");
			}
			else if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				// Help is looked up in order: a static file first, then a database-registered
				// page, then message 1400.
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\BaseInfo\\UserManage\\sys_jobmenu.htm"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/help/BaseInfo/UserManage/sys_jobmenu.htm",250);
				}
				else if(DBUtil.IsHelpExists("BaseInfo/UserManage/sys_jobmenu.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=BaseInfo/UserManage/sys_jobmenu.aspx",250);
				}
				else
				{
					ZenberiaDataBase MyZenberiaDataBase=new ZenberiaDataBase();
					JSUtil.Alert(this,MyZenberiaDataBase.Info(1400));
				}
			}
		}


	}
}
