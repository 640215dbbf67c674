/*
 * Collects a search text for whichever toolbar opened the dialog and passes it back through the
 * session, after a login check. OK stores Event "Search" and the text, then closes with
 * returnValue "SubmitForm". Cancel closes with nothing stored.
 */
using System;
namespace brametra.Production.Order
{
	public class search_frame : System.Web.UI.Page
	{

		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox txtSearch;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		#region 窗体加载
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"] == null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();return;
			}
		}
		#endregion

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
		/// 设计器支持所需的方法 - 不要使用代码编辑器
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		#region 工具栏
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
				return;
			}

			if(sender.ToString()=="ToolbarButton - btnOK")
			{
				Session.Add("Event","Search");
				//传递过滤条件
				Session.Add("EventArg",txtSearch.Text.Replace("'","''"));
				String js = "window.returnValue=\"SubmitForm\";";
				JSUtil.ExecuteBlock(this,js);
				JSUtil.CloseWindow(this);

				return;
			}
		}
		#endregion
	}
}
