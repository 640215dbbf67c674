/*
 * Toolbar frame of the supplier-address picker. It enables its confirm button from
 * Session["Selection"], switches the search and filter buttons between their normal captions and
 * 全部, and drives the list frame by setting Session["Event"] and resubmitting it. Confirming copies
 * the selection into Session["thingNumber"], sets the dialog return value and closes the window.
 * Search and filter open dialogs that resubmit this frame; Page_Load then sees Session["Event"]
 * and passes the request on to the list frame.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using CrystalDecisions.Web;
using CrystalDecisions.ReportSource;


namespace brametra.inventory.Adjust
{
	/// <summary>
	///provideaddress_choose_top 的摘要说明。
	/// </summary>
	public class provideaddress_choose_top : System.Web.UI.Page
	{
		#region 服务器控件声明
        protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		#endregion

		#region 页面事件方法

		private void Page_Load(object sender, System.EventArgs e)
		{
            // A request without a logged-in user id is sent to the login page, and End stops the
            // rest of the page.
            if ((Session["uid"] == null)||(Session["uid"].ToString()==""))
            {
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
                return;
            }

            if (!Page.IsPostBack)
            {
                // The base clause is kept in ViewState so the filter button can put it back into
                // Session before opening its dialog. Selection is cleared so confirm starts out
                // disabled.
                if (Session["strWhere"]!=null)
                {
                    this.ViewState["strWhere"]=Session["strWhere"];
                }
                else
                {
                    this.ViewState["strWhere"]="";
                }
                Session["Selection"]=null;

            }
            // This runs on every load, so the confirm button follows whatever selection the list
            // frame last posted.
            if(Session["Selection"]==null)
            {
                UIUtil.EnableToolbarButton(Toolbar1,"确定",false);
            }
            else
            {
                UIUtil.EnableToolbarButton(Toolbar1,"确定",true);
            }

            // Search or Filter here means a dialog has finished. The button is relabelled 全部,
            // which turns it into a reset, and the list frame is resubmitted to run the query.
            // Session["Event"] is left set for the list frame to read and clear.
            if (Session["Event"]!=null)
            {
                ToolbarButton btn;
                switch (Session["Event"].ToString())
                {
                    case "Search":
                        // Items[1] is the search button and Items[2] the filter button; the click
                        // handler relies on the same positions.
                        btn=(ToolbarButton)this.Toolbar1.Items[1];
                        btn.Text="全部";
                        btn.ImageUrl="../../images/all.png";
                        JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].provideaddress_choose_main");
                        break;
                    case "Filter":
                        btn=(ToolbarButton)this.Toolbar1.Items[2];
                        btn.Text="全部";
                        btn.ImageUrl="../../images/all.png";
                        JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].provideaddress_choose_main");
                        break;
                }
            }
		}

		#endregion
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
            // Buttons are told apart by the sender's string form, which carries the button id
            // after "ToolbarButton - ".
            if (sender.ToString()=="ToolbarButton - btnExit")
            {
                JSUtil.CloseWindow(this);
                return;
            }

            if (sender.ToString()=="ToolbarButton - btnConfirm")
            {
                Session["thingNumber"]=Session["Selection"];
                // There is no return after confirm; the later checks compare against other ids and
                // so do nothing.
                JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
                JSUtil.CloseWindow(this);
            }

            ToolbarButton btnView=(ToolbarButton)this.Toolbar1.Items[1];
            if (sender.ToString()=="ToolbarButton - btnSearch")
            {
                // The caption gives the button's mode. 搜索 opens the search dialog; any other
                // caption, such as 全部 after a search, resets to the full list through
                // Session["Event"]="ShowAll".
                if(btnView.Text=="搜索")
                {
                    JSUtil.OpenDialog(this,"../Purchase/search_dialog.aspx",280,120,"parent.frames[\"frame_top\"].provideaddress_choose_top");
                }
                else
                {
                    btnView.Text="搜索";
                    btnView.ImageUrl="../../images/search.png";
                    Session.Add("Event","ShowAll");
                    JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].provideaddress_choose_main");
                }
            }

            ToolbarButton btnFilter=(ToolbarButton)this.Toolbar1.Items[2];
            if (sender.ToString()=="ToolbarButton - btnFilter")
            {
                if(btnFilter.Text=="筛选")
                {
                    // The value captured on first load is put back into Session before the filter
                    // dialog opens.
                    Session["strWhere"]=this.ViewState["strWhere"];
                    JSUtil.OpenDialog(this,"provideaddress_choose_filter.aspx",385,320,"parent.frames[\"frame_top\"].provideaddress_choose_top");
                }
                else
                {
                    // A reset restores only this button's caption; the search button keeps 全部 if
                    // it was set.
                    btnFilter.Text="筛选";
                    btnFilter.ImageUrl="../../images/filter.png";
                    Session.Add("Event","ShowAll");
                    JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].provideaddress_choose_main");
                }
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


	}
}
