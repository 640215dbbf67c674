/*
 * Controls the frame set's toolbar: it decides which buttons are enabled and turns server-side
 * button clicks into calls of client functions with the same names. Edit and delete are enabled
 * only on the load after the left frame sets Session["Toolbar"], or when Event=Delete is passed,
 * and the flag is cleared once read. The give-up button is enabled after any add, edit, save,
 * delete or exit click and on Event=GiveUp, and disabled after it is clicked.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.SalesOrder.Result
{
	public class areaproductgrade_top : System.Web.UI.Page
	{		
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"] == null || Session["uid"].ToString() =="" )
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			if(!IsPostBack)
			{
				// Give-up starts disabled on the first request.
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnGiveUp",false);
			}
			if(Session["Toolbar"]!=null ||( Request.QueryString["Event"] !=null && Request.QueryString["Event"].ToString()=="Delete"))
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",true);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",true);
				// Clearing the flag means a later load without a new selection disables edit and
				// delete again.
				Session["Toolbar"] = null;
				// Resets the form action so later postbacks drop the query string.
				JSUtil.ExecuteBlock(this,"areaproductgrade_top.action=\"areaproductgrade_top.aspx\"");

			}
			else
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",false);
			}
			if(Request.QueryString["Event"] !=null &&  Request.QueryString["Event"].ToString()=="GiveUp")
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnGiveUp",true);
				JSUtil.ExecuteBlock(this,"areaproductgrade_top.action=\"areaproductgrade_top.aspx\"");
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
			this.ID="areaproductgrade_top";
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		/// <summary>
		/// Buttons are told apart by the sender's string form, "ToolbarButton - " followed by the
		/// button ID. Each matching block emits a startup script calling the client function of
		/// that name.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnGiveUp",true);
			}						
			if(sender.ToString()=="ToolbarButton - btnDelete")
			{
				string strScript = "<script language=JavaScript>";
				strScript+="btnDelete()";
				strScript+="</script>";
				// The current time in the key keeps registrations distinct, because
				// RegisterStartupScript ignores a script registered under a key already used.
				this.RegisterStartupScript("areaproductdelete"+DateTime.Now.ToString(),strScript);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnGiveUp",true);
			}
			if(sender.ToString()=="ToolbarButton - btnAdd")
			{
				string strScript = "<script language=JavaScript>";
				strScript+="btnAdd()";
				strScript+="</script>";
				this.RegisterStartupScript("areaproductadd"+DateTime.Now.ToString(),strScript);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnGiveUp",true);
				
			}
			if(sender.ToString()=="ToolbarButton - btnSave")
			{
				string strScript = "<script language=JavaScript>";
				strScript+="btnSave()";
				strScript+="</script>";
				this.RegisterStartupScript("areaproductsave"+DateTime.Now.ToString(),strScript);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnGiveUp",true);				
			}
			if(sender.ToString()=="ToolbarButton - btnEdit")
			{
				string strScript = "<script language=JavaScript>";
				strScript+="btnEdit()";
				strScript+="</script>";
				this.RegisterStartupScript("areaproductedit"+DateTime.Now.ToString(),strScript);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnGiveUp",true);
				
			}
			if(sender.ToString()=="ToolbarButton - btnGiveUp")
			{
				string strScript = "<script language=JavaScript>";
				strScript+="btnGiveUp()";
				strScript+="</script>";
				this.RegisterStartupScript("areaproductgiveup"+DateTime.Now.ToString(),strScript);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnGiveUp",false);
				
			}

			if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				// Help is looked up in order: first a static file under the application's help
				// folder, then help that DBUtil reports as existing, and otherwise an alert whose
				// text comes from ZenberiaDataBase.
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\SalesOrder\\Result\\areaproductgrade.htm"))
				{
					JSUtil.OpenIEWindowRight(this,"../../help/SalesOrder/Result/areaproductgrade.htm" ,250);
					return;
				}
				if(DBUtil.IsHelpExists("SalesOrder/Result/areaproductgrade.aspx"))
				{
					JSUtil.OpenIEWindowRight(this, "../../CommonPage/help.aspx?FileName=SalesOrder/Result/areaproductgrade.aspx",250);
					return;
				}
				ZenberiaDataBase hdb = new ZenberiaDataBase();
				JSUtil.Alert(this,hdb.Info(1400));
			}				
		}		
	}
}
