/*
 * Top toolbar frame for the order display page. On each load it checks the login, and it handles
 * two toolbar buttons: one closes the parent window and one opens help.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using System.IO;
using System.Resources;	
namespace brametra.SalesOrder.Order
{
	public class auditing_saleordershow_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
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
			// The clicked button is recognised by its string form, which carries the button ID
			// after "ToolbarButton - ".
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
			}
			else if(sender.ToString()=="ToolbarButton - btnHelp")
            {				
			    // A static help page under the application's help folder is used first. If that
			    // file is missing, DBUtil is asked whether help for the page exists elsewhere; if
			    // it does not, an alert shows message 1400.
			    string strFilePath=Server.MapPath("\\brametra")+"\\help\\SalesOrder\\Order\\auditing.htm";
				//帮助文件路径
				if (File.Exists(strFilePath)) 
				{ 
		        JSUtil.OpenIEWindowRight(this,"../../help/SalesOrder/Order/auditing.htm",250);
				} 
				else 
				{
					if(!DBUtil.IsHelpExists("SalesOrder/Order/auditing.aspx"))
					{
					 JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));//未找到帮助文件！
					}
					else
					{
				  JSUtil.OpenIEWindowRight(this,"../../CommonPage/help.aspx?FileName=SalesOrder/Order/auditing.aspx",250);
                    }
				}
			}			
		}
	}

}
