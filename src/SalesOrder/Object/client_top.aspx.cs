/*
 * Toolbar frame for the client currency screen. Page_Load enables edit and delete only when
 * requested with strLeft=Yes, which client_left sends after a row is picked, and enables give-up
 * only with EnablebtnGiveUp=Yes. The add, save, edit, delete and give-up buttons do no server
 * work. Each registers a startup script calling a JavaScript function of the same name on the
 * returned page. Help opens a static page if one exists, otherwise a database-backed help page,
 * otherwise an alert.
 */
namespace brametra.SalesOrder.Object
{
	using System;
	using System.Web;
	using Microsoft.Web.UI.WebControls;
	public class client_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Session["uid"]==null || Session["uid"].ToString().Equals(""))
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			// Request[...] searches the query string, form, cookies and server variables, so a
			// posted field named strLeft also counts.
			if (Request["strLeft"]!=null && Request["strLeft"].ToString()=="Yes")
			{
				UIUtil.EnableToolbarButton(Toolbar1,"修改",true);
				UIUtil.EnableToolbarButton(Toolbar1,"删除",true);
			}
			else
			{
				UIUtil.EnableToolbarButton(Toolbar1,"修改",false);
				UIUtil.EnableToolbarButton(Toolbar1,"删除",false);
			}

			if (Request["EnablebtnGiveUp"]!=null && Request["EnablebtnGiveUp"].ToString()=="Yes")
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

		/// <summary>
		/// The button is identified by the text of sender.ToString(), so these ids must match the
		/// toolbar markup.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString().Equals("ToolbarButton - btnExit"))
			{
				JSUtil.CloseParent(this);
			}
			if (sender.ToString().Equals("ToolbarButton - btnDelete"))
			{
				string javaScript;
				javaScript = "<script language=JavaScript>";
				javaScript += "btnDelete()";
				javaScript += "</script>";
				// The complete script tag is built by hand because RegisterStartupScript writes
				// the string as given. Each button uses its own key prefix, since a second script
				// under an existing key is ignored.
				RegisterStartupScript("clientdelete" + System.DateTime.Now.ToString(),javaScript);
			}
			if (sender.ToString().Equals("ToolbarButton - btnAdd"))
			{
				string javaScript;
				javaScript = "<script language=JavaScript>";
				javaScript += "btnAdd()";
				javaScript += "</script>";
				RegisterStartupScript("clientadd" + System.DateTime.Now.ToString(),javaScript);
			}
			if (sender.ToString().Equals("ToolbarButton - btnSave"))
			{
				string javaScript;
				javaScript = "<script language=JavaScript>";
				javaScript += "btnSave()";
				javaScript += "</script>";
				RegisterStartupScript("clientsave" + System.DateTime.Now.ToString(),javaScript);
			}
			if (sender.ToString().Equals("ToolbarButton - btnEdit"))
			{
				string javaScript;
				javaScript = "<script language=JavaScript>";
				javaScript += "btnEdit()";
				javaScript += "</script>";
				RegisterStartupScript("clientedit" + System.DateTime.Now.ToString(),javaScript);
			}
			if (sender.ToString().Equals("ToolbarButton - btnGiveUp"))
			{
				string javaScript;
				javaScript = "<script language=JavaScript>";
				javaScript += "btnGiveUp()";
				javaScript += "</script>";
				RegisterStartupScript("clientgiveup" + System.DateTime.Now.ToString(),javaScript);
			}
			
			// Looks for a static help file under the application's help folder first, then asks
			// DBUtil whether stored help exists for this page.
			if (sender.ToString().Equals("ToolbarButton - btnHelp"))
			{
				if ( System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\SalesOrder\\Object\\client.htm") )
				{
					JSUtil.OpenIEWindowRight(this,"../../help/SalesOrder/Object/client.htm",250);
				}
				else
				{
					if (DBUtil.IsHelpExists("SalesOrder/Object/client.aspx"))
					{
						JSUtil.OpenIEWindowRight(this,"../../CommonPage/help.aspx?FileName=SalesOrder/Object/client.aspx",250);
					}
					else
					{
						// Otherwise alerts with the text ZenberiaDataBase.Info returns for this
						// code.
						JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
					}
				}
			}
		}
	}
}
