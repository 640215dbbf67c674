/*
 * Handles the toolbar of the invoice page: each button is recognised by the sender's ToString text
 * and mapped to a client-side action. Save and Edit call script functions on the client. Query
 * opens the shipment range dialog aimed at the invoice_main form in frame_main. Help opens a
 * static help file when one exists under the application root, otherwise a database-backed help
 * page, otherwise a message.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.SalesOrder.Invoice
{
	/// <summary>
	/// invoice_top 的摘要说明。
	/// </summary>
	public class invoice_top : System.Web.UI.Page
	{
    protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		

		private void Page_Load(object sender, System.EventArgs e)
		{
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

    #region 事件响应函数开始
    /// <summary>
    /// Matching relies on ToString returning "ToolbarButton - " followed by the button id, so
    /// renaming a button id in the markup means changing the string here too.
    /// </summary>
    private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
    {
      //退出
      if(sender.ToString()==@"ToolbarButton - btnExit")
      {   
        JSUtil.CloseParent(this);
      }  


      //保存
      else if(sender.ToString()==@"ToolbarButton - btnSave")
      {
        JSUtil.ExecuteStartup(this,"btn_Save()");
      } 

      //编辑
      else if(sender.ToString()==@"ToolbarButton - btnEdit")
      {
        JSUtil.ExecuteStartup(this,"btn_Edit()");
      } 

      //查询
      else if(sender.ToString()==@"ToolbarButton - btnQuery")
      {
        JSUtil.OpenDialog(this,"shipment_query.aspx",340,240,@"parent.frames[""frame_main""].invoice_main");
      }

      else if(sender.ToString()==@"ToolbarButton - btnHelp")
			{   //帮助手册
				// The static file on disk is checked first and takes precedence over the database
				// help; the return skips the fallbacks.
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+@"\help\SalesOrder\Invoice\invoice.htm"))  
				{
					JSUtil.OpenIEWindowRight(this,@"../../help/SalesOrder/Invoice/invoice.htm",250); 
					return;
				}  
				if(DBUtil.IsHelpExists(@"SalesOrder/Invoice/invoice.aspx")) 
				{
					JSUtil.OpenIEWindowRight(this,@"../../CommonPage/help.aspx?FileName=SalesOrder/Invoice/invoice.aspx",250); 
				}
				else
				{
					ZenberiaDataBase db=new ZenberiaDataBase();
					JSUtil.Alert(this,db.Info(1400));    
				}             

			}    
     
    }
    #endregion 事件响应函数结束
	}
}
