using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Microsoft.Web.UI.WebControls;
using System.IO;
namespace brametra.Purchase.Query
{
	/// <summary>
	/// Toolbar frame page; a button is identified only by the text of the sender's ToString.
	/// </summary>
	public class plan2_top : System.Web.UI.Page
	{

		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
	
		//页面装入响应函数
		private void Page_Load(object sender, System.EventArgs e)
		{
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

		///单击工具条按钮响应函数
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			//退出按钮单击时执行的代码
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				// Each branch matches the text "ToolbarButton - " plus the button id, so renaming
				// a button id silently disables its branch.
				JSUtil.CloseWindow(this);
				return;
			}
	
			//查询按纽单击时执行的代码
			if(sender.ToString()=="ToolbarButton - btnQuery")
			{
				// The query is started by registering a call to the client-side query() function
				// as startup script.
				JSUtil.ExecuteStartup(this,"query();");//直接写_formSubmit()被框架页面调用时出错
				return;
			}

			//帮助按纽单击时执行的代码
			if(sender.ToString()=="ToolbarButton - btnHelp")
			{				
				// A static help file under the application's help folder is tried first, then a
				// help page known to DBUtil. If neither exists, message 1400 is shown.
				if(File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\Purchase\\Query\\plan.htm"))
				{					
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/help/Purchase/Query/plan.htm",250);					
					return;
				}
				if(DBUtil.IsHelpExists("Purchase/Query/plan.aspx"))
				{					
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=Purchase/Query/plan.aspx",250);					
					return;
				}				
				JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
			}	
		}
	}
}
