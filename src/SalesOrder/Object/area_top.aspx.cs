/*
 * Runs the toolbar of the area screen's top frame. Page_Load decides which buttons are usable from
 * the request. strLeft=Yes, which area_left sends after a row is picked, enables the edit and
 * delete buttons, and EnablebtnGiveUp=Yes enables the give-up button; any other or missing value
 * disables them. A click on delete, add, save, edit or give-up only registers a startup script
 * calling the client function of the same name, so the real work happens in page script. Exit
 * closes the parent window and help opens a help page.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.IO;
using System.ComponentModel;

namespace brametra.SalesOrder.Object
{
	/// <summary>
	/// Summary description for area_top.
	/// </summary>
	public class area_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		#region [ Page_Load ]

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			//********************************************************
			//				Check If Valid User
			//********************************************************
			if(Session["uid"]==null||Session["uid"].ToString()=="") 
			{ 
                Response.Redirect(Request.ApplicationPath +"/PleaseLogin.aspx"); 
                Response.End(); 
                return;
			}

			// Request[...] searches the query string, form, cookies and server variables, so
			// either flag can arrive by any of these routes.
			if(Request["strLeft"]!=null)
			{
				if(Request["strLeft"].ToString()=="Yes")
				{
					UIUtil.EnableToolbarButton(this.Toolbar1,"修改",true);
					UIUtil.EnableToolbarButton(this.Toolbar1,"删除",true);
				}
				else
				{
					UIUtil.EnableToolbarButton(this.Toolbar1,"修改",false);
					UIUtil.EnableToolbarButton(this.Toolbar1,"删除",false);
				}
			}
			else
			{
				UIUtil.EnableToolbarButton(this.Toolbar1,"修改",false);
				UIUtil.EnableToolbarButton(this.Toolbar1,"删除",false);
			}

			if(Request["EnablebtnGiveUp"]!=null)
			{
				if(Request["EnablebtnGiveUp"].ToString()=="Yes")
				{
					UIUtil.EnableToolbarButton(this.Toolbar1,"放弃",true);
				}
				else
				{
					UIUtil.EnableToolbarButton(this.Toolbar1,"放弃",false);
				}
			}
			else
			{
				UIUtil.EnableToolbarButton(this.Toolbar1,"放弃",false);
			}
		}

		#endregion

		#region [ Web Form Designer generated code ]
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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}

		#endregion

		#region [ Toolbar1_ButtonClick ]

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
			}
			if(sender.ToString()=="ToolbarButton - btnDelete")
			{
				string processstring;
				//=================================
				processstring = "<script language=JavaScript>";
				processstring += "btnDelete()";
				processstring += "</script>";
				// The registered block runs when the rendered page loads in the browser, so the
				// page must define a client function btnDelete(). The other buttons below follow
				// the same pattern with their own functions.
				RegisterStartupScript("areadelete"+System.DateTime.Now.ToString(),processstring);
			}
			if(sender.ToString()=="ToolbarButton - btnAdd")
			{
				string processstring;
				//=================================
				processstring = "<script language=JavaScript>";
				processstring += "btnAdd()";
				processstring += "</script>";
				RegisterStartupScript("areaadd"+System.DateTime.Now.ToString(),processstring);
			}
			if(sender.ToString()=="ToolbarButton - btnSave")
			{
				string processstring;
				//=================================
				processstring = "<script language=JavaScript>";
				processstring += "btnSave()";
				processstring += "</script>";
				RegisterStartupScript("areasave"+System.DateTime.Now.ToString(),processstring);
			}
			if(sender.ToString()=="ToolbarButton - btnEdit")
			{
				string processstring;
				//=================================
				processstring = "<script language=JavaScript>";
				processstring += "btnEdit()";
				processstring += "</script>";
				RegisterStartupScript("areaedit"+System.DateTime.Now.ToString(),processstring);
				
			}
			if(sender.ToString()=="ToolbarButton - btnGiveUp")
			{
				string processstring;
				//=================================
				processstring = "<script language=JavaScript>";
				processstring += "btnGiveUp()";
				processstring += "</script>";
				RegisterStartupScript("areagiveup"+System.DateTime.Now.ToString(),processstring);
			}
			if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				// Help is first looked for as a static file under help\SalesOrder\Object in the
				// application folder. Next it is looked up as a help record keyed by the page
				// path. If both fail, an alert shows message 1400 from ZenberiaDataBase.Info.
				if(File.Exists(Server.MapPath(Request.ApplicationPath)+@"\help\SalesOrder\Object\area.htm"))
				{
					JSUtil.OpenIEWindowRight(this,"../../help/SalesOrder/Object/area.htm",250);
				}
				else
				{
					//如果帮助数据在系统类别中提示帮助文件不存在
					if(DBUtil.IsHelpExists("SalesOrder/Object/area.aspx")!=false)
					{
						JSUtil.OpenIEWindowRight(this,"../../CommonPage/help.aspx?FileName=SalesOrder/Object/area.aspx",250);

					}
					else //如果帮助数据在系统类别中提示请编辑帮助文件
					{
						ZenberiaDataBase myDB = new ZenberiaDataBase();
						string strMsg = myDB.Info(1400);
						JSUtil.Alert(this,strMsg);
					}
				}
			}
		}

		#endregion
	}
}
