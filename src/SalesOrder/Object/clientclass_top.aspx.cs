/*
 * Drives the toolbar frame of the client-class screen. Page_Load enables edit and delete only when
 * strLeft=Yes, which the left frame sends after a row is selected, and enables give-up only when
 * EnablebtnGiveUp=Yes. Most toolbar clicks become a startup script that calls the matching page
 * function. Exit instead closes the parent window, and help opens a local help page, a stored help
 * page or an alert.
 */
using System;
using System.Web;
using System.IO;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;


namespace brametra.SalesOrder.Object
{
	/// <summary>
	/// clientclass_top 的摘要说明。
	/// </summary>
	public class clientclass_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
			// Request[...] searches the query string, form, cookies and server variables. Any
			// value other than exactly Yes disables the buttons.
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
			Toolbar1.ButtonClick+=new EventHandler(Toolbar1_ButtonClick);		
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, EventArgs e)
		{
			// Buttons are told apart by the sender's ToString text, so changing a button's ID
			// stops its branch from matching.
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
			}
			if(sender.ToString()=="ToolbarButton - btnDelete")
			{
				string strResult="<script language=JavaScript>";
				strResult+="btnDelete()";
				strResult+="</script>"  ;
				// Startup script keys must be unique within a page; the time suffix makes each
				// registration distinct.
				RegisterStartupScript("clientclassdelete"+ DateTime.Now.ToString() , strResult );
			}
			if(sender.ToString()=="ToolbarButton - btnAdd")
			{
				string strResult="<script language=JavaScript>";
				strResult+="btnAdd()";
				strResult+="</script>"  ;
				RegisterStartupScript("clientclassadd"+ DateTime.Now.ToString() , strResult );
			}
			if(sender.ToString()=="ToolbarButton - btnSave")
			{
				string strResult="<script language=JavaScript>";
				strResult+="btnSave()";
				strResult+="</script>"  ;
				RegisterStartupScript("clientclasssave"+ DateTime.Now.ToString() , strResult );
			}
			if(sender.ToString()=="ToolbarButton - btnEdit")
			{
				string strResult="<script language=JavaScript>";
				strResult+="btnEdit()";
				strResult+="</script>"  ;
				RegisterStartupScript("clientclassedit"+ DateTime.Now.ToString() , strResult );
			}
			if(sender.ToString()=="ToolbarButton - btnGiveUp")
			{
				string strResult="<script language=JavaScript>";
				strResult+="btnGiveUp()";
				strResult+="</script>"  ;
				RegisterStartupScript("clientclassgiveup"+ DateTime.Now.ToString() , strResult );
			}
			if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				// Help lookup order: a static file under help/SalesOrder/Object, then a help
				// record stored for the page, otherwise an alert with a message read from the
				// database.
				if(File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\SalesOrder\\Object\\clientclass.htm") )
				{
					JSUtil.OpenIEWindowRight(this,"../../help/SalesOrder/Object/clientclass.htm",250);
				}
				else
				{
					if(DBUtil.IsHelpExists("SalesOrder/Object/clientclass.aspx"))
					{
						JSUtil.OpenIEWindowRight(this,"../../CommonPage/help.aspx?FileName=SalesOrder/Object/clientclass.aspx",250);
					}
					else
					{
						JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
					}
				}
			}
		}
	}
}
