/*
 * Toolbar frame for the prefix chooser; it drives the main frame through Session["Event"] and form
 * submits. In search mode the Search button opens salefee_search_dialog and resubmits this page.
 * When Page_Load then finds Session["Event"] == "Search", it relabels the button "全部" and submits
 * the prefix1_choose_main form. Clicking in "全部" mode restores the button, sets Session["Event"]
 * to "ShowAll" and submits the main frame. The main frame clears the event.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using System.Data.SqlClient;

namespace brametra.SalesOrder.Price
{
	/// <summary>
	/// prefix_choose_top 的摘要说明。
	/// </summary>
	public class prefix11_choose_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
            if ((Session["uid"] == null) || (Session["uid"].ToString() == ""))
            {
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
            }

			ToolbarButton button;

			// The event is left in Session so that the main frame can act on it when its form is
			// submitted.
			if ( Session["Event"] != null )
			{
                String strEvent = Session["Event"].ToString();
                switch ( strEvent )
				{
					case "Search":
                        button = UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
                        button.Text = "全部";
                        button.ImageUrl = "../../images/all.png";
                        //点击搜索按钮后通知右面的FRAME
                        JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].prefix1_choose_main");
						return;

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
            this.ID = "prefix1_choose_top";
            this.Load += new System.EventHandler(this.Page_Load);

        }
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{

			// Buttons are identified by their ToString text, so these strings must match the
			// button IDs in the markup.
			string strSender = sender.ToString();
			if( strSender == "ToolbarButton - btnExit" )
			{
                JSUtil.CloseParent(this);
			}
			else if ( strSender == "ToolbarButton - btnSearch" )
			{
                ToolbarButton button = UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");

                if (button == null) return;

                // The button's label records which mode the page is in.
                if (button.Text == "搜索")
                {
                    JSUtil.OpenDialog(this, "../../BaseInfo/SaleInfo/salefee_search_dialog.aspx", 210, 160, "prefix1_choose_top");
                    JSUtil.SubmitForm(this, "prefix1_choose_top");
                }
                else
                {     
                    button.Text = "搜索";
                    button.ImageUrl = "../../images/search.png";

                    // Set before the submit so the main frame's Page_Load finds the event.
                    Session.Add("Event", "ShowAll");
                    JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].prefix1_choose_main");
                } 
			}
		}
	}
}
