/*
 * Runs the toolbar frame of the lock query and points the main and left frames at the page pair
 * for the chosen query kind. On load, Session["Para"] is read as a string array: element 0 names
 * the kind (sales order, material number or production order), and elements 1 and 2 are passed to
 * the left frame as FW1 and FW2. The Query button opens querylock_dialog.aspx as a modal window
 * and submits this page when it returns "SubmitForm", so this load logic runs again. Help looks
 * for a static page, then a help entry in the database, and otherwise shows message 1400.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using brametra.CustomControl;
using Microsoft.Web.UI.WebControls;


namespace brametra.Production.OrderPrint
{
	/// <summary>
	/// Summary description for querylock_top.
	/// </summary>
	public class querylock_top : System.Web.UI.Page
	{
        protected Toolbar Toolbar1;

		
		private void Page_Load(object sender, System.EventArgs e)
		{
			//销售订单号
			if(Session["Para"]!=null)
			{
				// Session["Para"] must hold at least three elements whenever element 0 matches one
				// of these labels, since elements 1 and 2 are read too; a kind that matches no
				// label leaves both frames as they are.
				if(((String[])Session["Para"])[0]== "销售订单号码")
				{
					// The main frame is loaded first, with only the kind in OorC, which the main
					// page keeps in ViewState. Values are URL-encoded so the Chinese labels
					// survive in the query string.
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main\"].location=\"querylock_main_sale.aspx?OorC="+Server.UrlEncode(((String[])Session["Para"])[0])+"\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_left\"].location=\"querylock_left_sale.aspx?OorC="+Server.UrlEncode(((String[])Session["Para"])[0])+
						"&FW1="+Server.UrlEncode(((String[])Session["Para"])[1])+"&FW2="+Server.UrlEncode(((String[])Session["Para"])[2])+
						"\"");
				}

				//物料编号
				if(((String[])Session["Para"])[0]== "物料编号")
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main\"].location=\"querylock_main_stuff.aspx?OorC="+Server.UrlEncode(((String[])Session["Para"])[0])+"\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_left\"].location=\"querylock_left_stuff.aspx?OorC="+Server.UrlEncode(((String[])Session["Para"])[0])+
						"&FW1="+Server.UrlEncode(((String[])Session["Para"])[1])+"&FW2="+Server.UrlEncode(((String[])Session["Para"])[2])+
						"\"");
				}

				//生产订单号码
				if(((String[])Session["Para"])[0]== "生产订单号码")
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main\"].location=\"querylock_main_orderid.aspx?OorC="+Server.UrlEncode(((String[])Session["Para"])[0])+"\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_left\"].location=\"querylock_left_orderid.aspx?OorC="+Server.UrlEncode(((String[])Session["Para"])[0])+
						"&FW1="+Server.UrlEncode(((String[])Session["Para"])[1])+"&FW2="+Server.UrlEncode(((String[])Session["Para"])[2])+
						"\"");
				}

			}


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
			// Clears the shared event flag before closing the parent window, so a pending event
			// does not carry over to the next picker.
			if(sender.ToString( )=="ToolbarButton - btnExit")
			{
				Session.Remove("Event");   
				JSUtil.CloseParent(this);
			}
			if(sender.ToString( )=="ToolbarButton - btnHelp")
			{
				// First choice is a static help page under the application's physical root.
				if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) +"\\help\\Production\\OrderPrint\\querylock.htm"))
                    JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/help/Production/OrderPrint/querylock.htm", 250);
				else
				{
					// Falls back to a help entry looked up in the database by page path.
					if(DBUtil.IsHelpExists("Production/OrderPrint/querylock.aspx"))
                        JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=Production/OrderPrint/querylock.aspx", 250);
					else
					{
						// Neither form of help exists, so a database message is shown instead.
						ZenberiaDataBase DataBase=new ZenberiaDataBase();
						JSUtil.Alert(this,DataBase.Info(1400));
					}
				}
			}
            if (sender.ToString() == "ToolbarButton - btnQuery")
            {
                String JSScript;
                // The modal dialog's return value is stored in retValue; the form named
                // querylock_top is submitted only when it equals "SubmitForm", and a cancelled
                // dialog does nothing.
                JSScript = "retValue=window.showModalDialog(\"querylock_dialog.aspx\",null,\"dialogWidth:370px;dialogHeight:230px;help:no;unadorned:yes;resizable:no;status:no;edge:raised;center:yes\");\n";
                JSScript = JSScript + "   if(retValue!=null && retValue==\"SubmitForm\")\n";
                JSScript = JSScript + "        querylock_top.submit();\n";
                JSUtil.ExecuteBlock(this, JSScript);
            }
        }

    }
}
