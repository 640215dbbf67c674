/*
 * Drives the toolbar frame of the prefix dialog and passes commands to the list frame through the
 * session Event value and form submits. Search opens a search dialog and resubmits this frame.
 * When a later load finds Event set to Search, it relabels the button as show-all and submits the
 * list frame, which filters by the key. Pressing the button again resets its label and image, sets
 * Event to ShowAll and submits the list frame, which reloads every prefix.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;


namespace brametra.SalesOrder.Invoice
{
	/// <summary>
	/// prefix1_choose_top 的摘要说明。
	/// </summary>
	public class prefix11_choose_top : System.Web.UI.Page
	{
    protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		
    private void Page_Load(object sender, System.EventArgs e)
    {
      if( (Session["uid"] == null) || (Session["uid"].ToString() == "") )
      {
        Response.Redirect(Request.ApplicationPath + @"/PleaseLogin.aspx");
        Response.End();
      }       

      // Event is not cleared here; the list frame clears it after acting on it.
      if(Session["Event"] != null)
      {
          switch (Session["Event"].ToString() )
          {
            case "Search":
              //修改按钮显示
              ToolbarButton tbrbtSearch = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
              tbrbtSearch.Text = @"全部";
              tbrbtSearch.ImageUrl = @"../../images/all.png";

              JSUtil.SubmitForm(this,@"parent.frames[""frame_main""].prefix1_choose_main");
              break;
            default:
              break;
          }
      } 
    }

		#region Web Form 设计器生成的代码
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
      this.ID="prefix1_choose_top";
			this.Load += new System.EventHandler(this.Page_Load);
	  
		}
		#endregion

    //Toolbar1响应函数
    private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
    {
      //退出
      if(sender.ToString()==@"ToolbarButton - btnExit")
      {    
        JSUtil.CloseParent(this);
      }

      //搜索
      if(sender.ToString()==@"ToolbarButton - btnSearch")
      {
        ToolbarButton tbrbtSearch = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
        if(tbrbtSearch == null)
          return;
        // The button's text holds the state: the search label means no filter is active, and any
        // other text means a search result is showing.
        if(tbrbtSearch.Text == @"搜索")
        {
          JSUtil.OpenDialog(this,@"../../BaseInfo/SaleInfo/salefee_search_dialog.aspx",210,160,"prefix1_choose_top");  
          JSUtil.SubmitForm(this,"prefix1_choose_top");
        }
        else
        {
          // Restoring the label and image here returns the button to its search state for the next
          // click.
          tbrbtSearch.Text = @"搜索";
          tbrbtSearch.ImageUrl = "../../images/search.png";
          Session.Add("Event","ShowAll");
          JSUtil.SubmitForm(this,@"parent.frames[""frame_main""].prefix1_choose_main");
        }
      }
    }
	}
}
