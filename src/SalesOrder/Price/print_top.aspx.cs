/*
 * Toolbar frame for the print page. Exit closes the parent window. Print sets Session["strPrint"]
 * and submits the print_main form in frame_main, whose Page_Load then checks the bounds and builds
 * the report. Help opens the static file, then the database help, or else an alert.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using System.Data.SqlClient;

namespace brametra.SalesOrder.Price
{
	/// <summary>
	/// print_top 的摘要说明。
	/// </summary>
	public class print_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
            if ((Session["uid"] == null) || (Session["uid"].ToString() == ""))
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
			string strSender = sender.ToString();
			// Buttons are matched by their ToString text, which carries the button ID.
			if( strSender == "ToolbarButton - btnExit" )
			{
				JSUtil.CloseParent(this);
			}
			else if ( strSender == "ToolbarButton - btnPrint" )
			{
				// The Session flag must be set before the submit so that the main frame sees it on
				// its postback.
				Session.Add("strPrint", "yes");
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].print_main");
			}
            else if (strSender == "ToolbarButton - btnHelp")
            {

                // The fallback order is the file on disk, then database help, then the text
                // hs.Info gives for 1400.
                if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\SalesOrder\\Price\\print.htm"))
                {
                    JSUtil.OpenIEWindowRight(this, "../../help/SalesOrder/Price/print.htm", 250);
                }
                else if (DBUtil.IsHelpExists("SalesOrder/Price/print.aspx"))
                {
                    JSUtil.OpenIEWindowRight(this, "../../CommonPage/help.aspx?FileName=SalesOrder/Price/print.aspx", 250);
                }

                else
                {
                    ZenberiaDataBase hs = new ZenberiaDataBase();
                    JSUtil.Alert(this, hs.Info(1400));

                }
            }
		}
	}
}
