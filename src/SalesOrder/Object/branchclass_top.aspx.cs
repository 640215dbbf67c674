/*
 * Toolbar frame for the branchclass page set. Page_Load enables 修改 and 删除 only when strLeft=Yes,
 * which the list frame sends after a selection, and enables 放弃 only when EnablebtnGiveUp=Yes;
 * Request[] looks at the query string, form, cookies and server variables in turn. Each button
 * click is matched by the sender's text and turned into a startup call to a client-side function
 * of the same name, except exit and help.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.IO;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Security;
using Microsoft.Web.UI.WebControls;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using CrystalDecisions.Web;
using CrystalDecisions.ReportSource;

namespace brametra.SalesOrder.Object
{
	public class branchclass_top : Page
	{
		protected Toolbar Toolbar1;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			if ( Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect( Request.ApplicationPath +"/PleaseLogin.aspx");
				Response.End();
				return;
			}

			// Any value other than Yes, or no value, disables both buttons, so each load
			// recomputes the state instead of keeping it.
			if (Request["strLeft"] != null && Request["strLeft"].ToString() == "Yes")
			{
				UIUtil.EnableToolbarButton(Toolbar1, "修改", true );
				UIUtil.EnableToolbarButton(Toolbar1, "删除", true ); 
			}
			else
			{
				UIUtil.EnableToolbarButton(Toolbar1, "修改", false );
				UIUtil.EnableToolbarButton(Toolbar1, "删除", false ); 
			}

			if (Request["EnablebtnGiveUp"] != null && Request["EnablebtnGiveUp"].ToString() == "Yes")
				UIUtil.EnableToolbarButton(Toolbar1, "放弃", true ); 
			else
				UIUtil.EnableToolbarButton(Toolbar1, "放弃", false ); 
		}

		#region Web Form Designer generated code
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

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Matching relies on the button's ToString text, "ToolbarButton - " followed by its
			// id; renaming a button id means changing the string here too.
			if ( sender.ToString() == "ToolbarButton - btnExit" )
			{
				JSUtil.CloseParent(this);
                return; 
			}
			if ( sender.ToString() == "ToolbarButton - btnDelete" )
			{
				//执行删除操作
				JSUtil.ExecuteStartup(this, "btnDelete()");
				return; 
			}
			if ( sender.ToString() == "ToolbarButton - btnAdd" )
			{
				//执行添加操作
				JSUtil.ExecuteStartup(this, "btnAdd()");
				return;
			}
			if ( sender.ToString() == "ToolbarButton - btnSave" )
			{
				//执行保存操作
				JSUtil.ExecuteStartup(this, "btnSave()");
				return; 
			}
			if ( sender.ToString() == "ToolbarButton - btnEdit" )
			{
				//执行编辑操作
				JSUtil.ExecuteStartup(this, "btnEdit()");
				return;
			}
			if ( sender.ToString() == "ToolbarButton - btnGiveUp" )
			{
				//执行放弃操作
				JSUtil.ExecuteStartup(this, "btnGiveUp()");
				return; 
			}
			if ( sender.ToString() == "ToolbarButton - btnHelp" )
			{
                  // Help is looked up in three steps: a local help file under the application path
                  // first, then a help page if the database reports one for this page, else an
                  // alert with message 1400.
                  if (File.Exists( Server.MapPath(Request.ApplicationPath) + "\\" + "help\\SalesOrder\\Object\\branchclass.htm"))
                  {
                      JSUtil.OpenIEWindowRight(this, "../../help/SalesOrder/Object/branchclass.htm" , 250 );
                  }
                  else
                  {
                      if (DBUtil.IsHelpExists("SalesOrder/Object/branchclass.aspx"))
                          JSUtil.OpenIEWindowRight(this, "../../CommonPage/help.aspx?FileName=SalesOrder/Object/branchclass.aspx", 250);
                      else
                          JSUtil.Alert(this, (new ZenberiaDataBase()).Info(1400));
                  }
                  return;
			}
		}
	}
}
