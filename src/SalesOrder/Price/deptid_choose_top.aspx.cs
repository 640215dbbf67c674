/*
 * Toolbar frame of the department chooser that drives the grid frame by writing Session["Event"]
 * and submitting the grid frame's form. The search button toggles between a search state, which
 * opens a search dialog, and an all state, which asks the grid for every row. Exit closes the
 * parent window. When this page loads with Session["Event"] set to "Search", it switches the
 * button to the all state and submits the grid frame.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.SalesOrder.Price //销售订单的模块
{
	/// <summary>
	/// deptid_choose_top 的摘要说明。
	/// </summary>
	public class deptid_choose_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
        
		private void Page_Load(object sender, System.EventArgs e)
		{
            if (Session["uid"] == null || Session["uid"].ToString() == "")//如果用户没有登陆
            {
                Response.Redirect(Request.ApplicationPath+ "/PleaseLogin.aspx");
                Response.End();
            }

            //其他窗口搜索结果来的
            if (Session["Event"] != null)
            {
                //根据事件的类型进行处理
                switch (Session["Event"].ToString())
                {
                    // The event is not cleared here. deptid_choose_main reads it, runs the search
                    // and clears it, so the grid frame must be submitted after this page sets the
                    // button.
                    case "Search":
                        ToolbarButton btnSearch = UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
                        btnSearch.Text = "全部";
                        btnSearch.ImageUrl = "../../images/all.png";
                        JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].deptid_choose_main");
                        break;
                    default:
                        break;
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

        private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
        {
            // Buttons are told apart by the sender's ToString text, which is "ToolbarButton - "
            // followed by the button ID.
            if (sender.ToString() == "ToolbarButton - btnExit")
            {
                JSUtil.CloseParent(this);
                return;
            }
            if (sender.ToString() == "ToolbarButton - btnSearch")
            {
                ToolbarButton btnSearch = UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
                if (btnSearch == null)
                {
                    return;
                }
                //根据按钮的显示文本判断下一步要进行的操作
                if (btnSearch.Text == "搜索")
                {
                    // Two scripts are registered: one opens the dialog with this page's name, and
                    // one resubmits this frame, so Page_Load runs again and can act on the event
                    // left in the session.
                    JSUtil.OpenDialog(this, "../../BaseInfo/SaleInfo/salefee_search_dialog.aspx", 210, 160, "deptid_choose_top");
                    JSUtil.SubmitForm(this, "deptid_choose_top");
                }
                else
                {
                    // The button text decides the next action, so resetting it to 搜索 makes the
                    // next click open the search dialog again.
                    btnSearch.Text = "搜索";
                    btnSearch.ImageUrl = "../../images/search.png";
                    Session.Add("Event", "ShowAll");
                    JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].deptid_choose_main");
                }
            }
        }
	}
}
