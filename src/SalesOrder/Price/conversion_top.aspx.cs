/*
 * Handles the toolbar in the top frame of the conversion page. Exit closes the parent window. The
 * conversion button sets a Session flag and resubmits the form in the main frame. Help tries a
 * local help page first, then a page from the help database, and otherwise shows an alert.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using System.IO;
namespace brametra.SalesOrder.Price
{
	public class conversion_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;



		private void Page_Load(object sender, System.EventArgs e)
		{
			if((Session["uid"]==null)||(Session["uid"].ToString()==""))
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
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
			this.Toolbar1.ButtonClick+=new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
		#region 工具栏事件处理
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			//退出
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
			}
			else if(sender.ToString()=="ToolbarButton - btnConversion")
			{
				// The flag is set before the submit so that it is already in Session when the
				// postback from the main frame runs.
				Session.Add("strConversion","yes");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].conversion_main");
			}


			//如果命令是帮助命令:那么打开相应的帮助文件
			else if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				//如果从这个站点中可以找到帮助文件
				if(File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\SalesOrder\\Price\\conversion.htm"))
				{
					// The local file is looked for under the physical root of the application; the
					// help database is consulted only when that file is absent.
					JSUtil.OpenIEWindowRight(this,"../../help/SalesOrder/Price/conversion.htm",250);
				}
					//如果从帮助数据库中找到有这个命令
				else if(DBUtil.IsHelpExists("SalesOrder/Price/conversion.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,"../../CommonPage/help.aspx?FileName=SalesOrder/Price/conversion.aspx",250);
				}
					//如果没有找到相应的帮助文件
				else
				{
					ZenberiaDataBase zenberiaDBObj=new ZenberiaDataBase();
					// Message 1400 is shown when neither source has help for this page.
					JSUtil.Alert(this,zenberiaDBObj.Info(1400));
				}
			}			
		}
		#endregion
	}
}
