/*
 * Toolbar frame for the record pages. Each load recomputes which buttons are enabled: Edit and
 * Delete only when strLeft=Yes, which the left frame sends when a row is selected, and Give-up
 * only when EnablebtnGiveUp=Yes. Clicks are told apart by the sender's ToString text. Delete, Add,
 * Save, Edit and Give-up each register a startup script calling the client function of the same
 * name. Exit closes the parent window. Help opens a static help file if one exists, otherwise the
 * database help page, otherwise an alert.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.IO;
using Microsoft.Web.UI.WebControls;

namespace brametra.SalesOrder.Object
{
	/// <summary>
	/// Summary description for personnelclass_top.
	/// </summary>
	public class personnelclass_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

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

		private void Page_Load(object sender, System.EventArgs e)
		{
			//////验证是否拥有权限
			if((Session["uid"]==null) || (Session["uid"].ToString()==""))
			{	
				// Without a non-empty uid in session the request is sent to the login page and the
				// button setup is skipped.
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}

			// Request[...] searches the query string, form, cookies and server variables, so
			// strLeft may arrive by any of them; any value other than "Yes" disables both buttons.
			if(Request["strLeft"]!=null && Request["strLeft"].ToString() == "Yes")
			{
				//修改
				UIUtil.EnableToolbarButton(Toolbar1,"修改",true);
				//删除
				UIUtil.EnableToolbarButton(Toolbar1,"删除",true);
			}
			else
			{
				UIUtil.EnableToolbarButton(Toolbar1,"修改",false);
				UIUtil.EnableToolbarButton(Toolbar1,"删除",false);
			}

			if(Request["EnablebtnGiveUp"]!=null && Request["EnablebtnGiveUp"].ToString() == "Yes")
			{
				//放弃
				UIUtil.EnableToolbarButton(Toolbar1,"放弃",true);
			}
			else
			{
				UIUtil.EnableToolbarButton(Toolbar1,"放弃",false);
			}

			
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Matching relies on ToolbarButton.ToString returning "ToolbarButton - " followed by
			// the button id; an id not listed here falls through every branch and does nothing.
			if (sender.ToString() =="ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
			}
			else if (sender.ToString() =="ToolbarButton - btnDelete")
			{
				string strScript ="<script language=JavaScript>";
				strScript += "btnDelete()";
				strScript += "</script>";
				// RegisterStartupScript ignores a second registration under a key it already
				// holds, so each button uses its own prefix, suffixed with the current time.
				RegisterStartupScript("personnelclassdelete" + System.DateTime.Now.ToString(),strScript);
			}
			else if (sender.ToString() =="ToolbarButton - btnAdd")
			{
				string strScript ="<script language=JavaScript>";
				strScript += "btnAdd()";
				strScript += "</script>";
				RegisterStartupScript("personnelclassadd" + System.DateTime.Now.ToString(),strScript);				
			}
			else if (sender.ToString() =="ToolbarButton - btnSave")
			{
				string strScript ="<script language=JavaScript>";
				strScript += "btnSave()";
				strScript += "</script>";
				RegisterStartupScript("personnelclasssave" + System.DateTime.Now.ToString(),strScript);				
			}
			else if (sender.ToString() =="ToolbarButton - btnEdit")
			{
				string strScript ="<script language=JavaScript>";
				strScript += "btnEdit()";
				strScript += "</script>";
				RegisterStartupScript("personnelclassedit" + System.DateTime.Now.ToString(),strScript);				
			}
			else if (sender.ToString() =="ToolbarButton - btnGiveUp")
			{
				string strScript ="<script language=JavaScript>";
				strScript += "btnGiveUp()";
				strScript += "</script>";
				RegisterStartupScript("personnelclassgiveup" + System.DateTime.Now.ToString(),strScript);	
			}

			else if (sender.ToString() =="ToolbarButton - btnHelp")
			{
				// Looks first for a static help page under the application's help folder, then for
				// a help entry registered in the database.
				if(File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\SalesOrder\\Object\\personnelclass.htm"))
					JSUtil.OpenIEWindowRight(this,"../../help/SalesOrder/Object/personnelclass.htm",250);					
				else
					if(DBUtil.IsHelpExists("SalesOrder/Object/personnelclass.aspx"))
					JSUtil.OpenIEWindowRight(this,"../../CommonPage/help.aspx?FileName=SalesOrder/Object/personnelclass.aspx",250);					
					else
				{
					ZenberiaDataBase brametra2 =new ZenberiaDataBase(); 
					// When neither help source exists, the alert shows the text that
					// ZenberiaDataBase.Info returns for 1400.
					JSUtil.Alert(this,brametra2.Info(1400));
				}
			}
		}
	}
}
