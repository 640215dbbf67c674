/*
 * Handles the toolbar of a top frame. Exit closes the parent window, Query runs the client
 * function btnQuery(), and Help opens a static help file or a database help page, or alerts when
 * neither exists.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Office.publicInfo
{
	/// <summary>
	/// TrainTransport_top 的摘要说明。
	/// </summary>
public class TrainTransport_top : System.Web.UI.Page
{
	protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

	private void Page_Load(object sender, System.EventArgs e)
	{

	}

	#region Web 窗体设计器生成的代码
	protected override void OnInit(EventArgs e)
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
			Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
	}
	#endregion

	private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
	{
		if (sender.ToString()=="ToolbarButton - btnExit") //退出
		{
			// No return follows, but the later checks match other button IDs, so nothing else runs
			// for Exit.
			JSUtil.CloseParent(this);
		}

		if (sender.ToString()=="ToolbarButton - btnQuery") //查询
		{
			String script ="<script language=JavaScript>";
			script+="btnQuery()";
			script+="</script>";
			// Registers a startup script so btnQuery() runs in the browser once the page comes
			// back. The key includes the current time.
			this.RegisterStartupScript("areaaddwwt" + System.DateTime.Now.ToString(), script);	
		}

		if (sender.ToString()=="ToolbarButton - btnHelp") //帮助
		{
			// Checks for a static help file under the application path first, then a database help
			// entry. If neither exists, it alerts with ZenberiaDataBase's message for 1400.
			if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\Office\\publicInfo\\TrainTransport.htm"))
			{
				JSUtil.OpenIEWindowRight(this,"../../help/Office/publicInfo/TrainTransport.htm",250);
			}
			else
			{
				if(DBUtil.IsHelpExists("Office/publicInfo/TrainTransport.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,"../../CommonPage/help.aspx?FileName=Office/publicInfo/TrainTransport.aspx",250);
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
