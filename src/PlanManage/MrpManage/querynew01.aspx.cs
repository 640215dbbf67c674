/*
 * Handles the toolbar of a query page, picking the action from the text of the clicked button.
 * Exit closes the window. Help opens a local help file if present, else a database-listed help
 * page, else a message. Query sets the session flag "queryold01" to "Disp" and then submits the
 * querynew02 page in frame02.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.PlanManage.MrpManage
{
	/// <summary>
	/// querynew01 的摘要说明。
	/// </summary>
	public class querynew01 : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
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
			this.Toolbar1.ButtonClick +=new System.EventHandler(this.Toolbar1_ButtonClick);

			this.Load += new System.EventHandler(this.Page_Load);

		}

		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are matched on the exact text of sender.ToString(); a button whose text
			// matches none of these strings does nothing.
			if(sender.ToString()=="ToolbarButton - btnExit")   
			{
				JSUtil.CloseWindow(this);   
			}
			else if (sender.ToString() == "ToolbarButton - btnHelp")
			{
				// The file check builds a physical path with backslashes from the application
				// root, while the window below is opened with the same path as a forward-slash
				// URL.
				if (System.IO.File.Exists(this.Server.MapPath(this.Request.ApplicationPath)+"\\"+"help\\PlanManage\\MrpManage\\querynew.htm"))
				{
					JSUtil.OpenIEWindowRight(this , this.Request.ApplicationPath + "/" +"help/PlanManage/MrpManage/querynew.htm" , 250);
				}
				else if (DBUtil.IsHelpExists ("PlanManage/MrpManage/querynew.aspx"))
				{
					JSUtil.OpenIEWindowRight(this , this.Request.ApplicationPath + "/" + "CommonPage/Help.aspx?FileName=PlanManage/MrpManage/querynew.aspx" , 250);
				}
				else
				{
					ZenberiaDataBase hdb = new ZenberiaDataBase();
					JSUtil.Alert(this , hdb.Info(1400));
				}
			}
			else
			{
				if(sender.ToString()=="ToolbarButton - btnQuery")  
				{
					// The flag is placed in session before the form is submitted.
					Session.Add("queryold01" , "Disp") ;
					JSUtil.SubmitForm (this , "top.frames['frame02'].querynew02") ;
				}
			}
		}
	}
}
