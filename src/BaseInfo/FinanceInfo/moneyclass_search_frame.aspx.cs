/*
 * Collects the text to search for in the currency grid. A request without a session uid is
 * redirected to the login page. OK stores Event = "Search" and the text as EventArg in the
 * session, sets window.returnValue to "SubmitForm" and closes the window. The main page then runs
 * ShowSearchResult on its next postback and clears the event. Cancel only closes the window.
 */
namespace brametra.BaseInfo.FinanceInfo
{
   using System;
   using System.Web;
   using System.Web.UI.WebControls;
   using System.Web.UI.HtmlControls;
   using Microsoft.Web.UI.WebControls;

   /// <summary>
   /// 货币种类的搜索框架
   /// </summary>
   public class moneyclass_search_frame : System.Web.UI.Page
   {
      protected System.Web.UI.WebControls.TextBox txtSearch;
      protected Microsoft.Web.UI.WebControls.Toolbar Toolbar;
      protected System.Web.UI.WebControls.Label Label1;

      private void Page_Load(object sender, System.EventArgs e)
      {
         // 检查是否登录,如果没有登录,则退出
         if ((Session["uid"] == null) || (Session["uid"].ToString() == ""))
         {
            Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
            Response.End();
         }
      }

      #region Web Form Designer generated code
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
         this.Toolbar.ButtonClick += new System.EventHandler(this.Toolbar_ButtonClick);
         this.Load += new System.EventHandler(this.Page_Load);
      }
      #endregion
      
      /// <summary>
      /// Buttons are told apart by the string sender.ToString() returns, "ToolbarButton - "
      /// followed by the button ID, so renaming btnOK or btnCancel stops the match. Any other
      /// button does nothing.
      /// </summary>
      private void Toolbar_ButtonClick(object sender, System.EventArgs e)
      {    
         // 当退出键被按下的时候,关闭窗体
         if (sender.ToString() == "ToolbarButton - btnCancel")
         {
            JSUtil.CloseWindow(this);
            return;
         }

         // 当确定按钮被按下的时候,将值存在Session中,关闭窗体
         if (sender.ToString() == "ToolbarButton - btnOK")
         {
            Session.Add("Event", "Search");
            Session.Add("EventArg", this.txtSearch.Text);
            JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\";");
            JSUtil.CloseWindow(this);             
         }
      }

   }
}
