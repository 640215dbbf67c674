/*
 * Runs the toolbar in the top frame: request values decide which buttons are usable, and clicks
 * become client script calls. strLeft=Yes, sent when a row is chosen on the left, enables 修改 and
 * 删除. EnablebtnGiveUp=Yes enables 放弃. Without these flags those buttons are disabled. Exit closes
 * the parent and help opens a help page; every other button registers startup script calling the
 * client function named after it.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Microsoft.Web.UI.WebControls;

namespace brametra.SalesOrder.Object
{
	/// <summary>
	/// personnelproduct_top 的摘要说明。
	/// </summary>
	public class personnelproduct_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect (Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return ;
			}
			// Request[...] looks in the query string and the form as well, so either one can carry
			// the flag.
			if(Request["strLeft"]!=null && Request["strLeft"].ToString()=="Yes")
			{
				UIUtil.EnableToolbarButton(Toolbar1,"修改",true);
				UIUtil.EnableToolbarButton(Toolbar1,"删除",true);
			}
			else
			{
				UIUtil.EnableToolbarButton(Toolbar1,"修改",false);
				UIUtil.EnableToolbarButton(Toolbar1,"删除",false);
			}
			if(Request["EnablebtnGiveUp"]!=null && Request["EnablebtnGiveUp"].ToString()=="Yes")
			{
				UIUtil.EnableToolbarButton(Toolbar1,"放弃",true);
			}
			else
			{
				UIUtil.EnableToolbarButton(Toolbar1,"放弃",false);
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

			// Buttons are told apart by the sender's string form, "ToolbarButton - " followed by
			// the button id.
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
			}
			else if(sender.ToString() == "ToolbarButton - btnDelete")
			{
					string strscript="<script language=JavaScript>";
					strscript+="btnDelete()";
					strscript+="</script>";
					// Appending DateTime.Now to the key keeps it from matching an earlier
					// registration, since a repeated startup script key is ignored.
					RegisterStartupScript("personnelproductdelete"+DateTime.Now.ToString() ,strscript);
			}
			else if(sender.ToString() == "ToolbarButton - btnAdd")
			{
				string strscript="<script language=JavaScript>";
				strscript+="btnAdd()";
				strscript+="</script>";
				RegisterStartupScript("personnelproductadd"+DateTime.Now.ToString() ,strscript);
			}
			else if(sender.ToString() == "ToolbarButton - btnSave")
			{
				string strscript="<script language=JavaScript>";
				strscript+="btnSave()";
				strscript+="</script>";
				RegisterStartupScript("personnelproductsave"+DateTime.Now.ToString() ,strscript);
			}
			else if(sender.ToString() == "ToolbarButton - btnEdit")
			{
				string strscript="<script language=JavaScript>";
				strscript+="btnEdit()";
				strscript+="</script>";
				RegisterStartupScript("personnelproductedit"+DateTime.Now.ToString() ,strscript);
			}
			else if(sender.ToString() == "ToolbarButton - btnGiveUp")
			{
				string strscript="<script language=JavaScript>";
				strscript+="btnGiveUp()";
				strscript+="</script>";
				RegisterStartupScript("personnelproductgiveup"+DateTime.Now.ToString() ,strscript);
			}
			else if(sender.ToString() == "ToolbarButton - btnHelp")
			{	
				// Help is looked up in order: first a static page under help in the application
				// folder, then a help entry known to the database. The first one found opens
				// through OpenIEWindowRight, and the return skips the rest.
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\SalesOrder\\Object\\personnelproduct.htm" )==true)
				{
					JSUtil.OpenIEWindowRight(this,"../../help/SalesOrder/Object/personnelproduct.htm",250);
					return ; 
				}
				if(DBUtil.IsHelpExists("SalesOrder/Object/personnelproduct.aspx" )==true)
				{
					JSUtil.OpenIEWindowRight(this,"../../CommonPage/help.aspx?FileName=SalesOrder/Object/personnelproduct.aspx",250);
					return ; 
				}
				ZenberiaDataBase DBTemp=new ZenberiaDataBase();
				// When neither help source exists, the user is alerted with the text DBTemp.Info
				// returns for 1400.
				JSUtil.Alert(this,DBTemp.Info(1400));
				

			}

		}

	}
}
