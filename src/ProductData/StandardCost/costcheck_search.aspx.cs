/*
 * Search dialog page: after the login check, btnOK stores Event=Search and the raw text box
 * content as EventArg in Session, then sets window.returnValue and calls JSUtil.CloseWindow.
 * costcheck_main's ShowSearchResult turns that text into a substring filter, and btnCancel only
 * calls CloseWindow.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Resources;

using Microsoft.Web.UI.WebControls;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

namespace brametra.ProductData.StandardCost
{
	/// <summary>
	/// costcheck_search 的摘要说明。
	/// </summary>
	public class costcheck_search : System.Web.UI.Page
	{
  protected System.Web.UI.WebControls.Label label;
  protected System.Web.UI.WebControls.TextBox txtSearch;
  protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

  private void Page_Load(object sender, System.EventArgs e)
  {
   // 在此处放置用户代码以初始化页面
   if(Session["uid"]==null||Session["uid"].ToString()=="")
   {
    Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
    Response.End();
   }
      
  }
  /// <summary>
  /// btnCancel has no early return, so the btnOK test still runs, but the two sender strings
  /// differ, so at most one matches.
  /// </summary>
  private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
  {
   if(sender.ToString()=="ToolbarButton - btnCancel")
   {
    //关闭此窗口

    JSUtil.CloseWindow(this);

   }

   if(sender.ToString()=="ToolbarButton - btnOK")
   {
    Session.Add("Event","Search");
    // Quotes in the text are doubled later, in ShowSearchResult.
    Session.Add("EventArg",txtSearch.Text);
          
    JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
    JSUtil.CloseWindow(this);
   }

   return;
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
   this.Toolbar1.ButtonClick += new EventHandler(this.Toolbar1_ButtonClick);
   this.Load += new System.EventHandler(this.Page_Load);
  }
  #endregion

 }
}
