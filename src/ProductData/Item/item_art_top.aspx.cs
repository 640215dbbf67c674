/*
 * Top-frame toolbar of the process and tooling view, showing the current material number. Search
 * and Filter buttons toggle between opening their dialogs and a 全部 state. After a search or
 * filter, Session["Event"] switches the matching button into that state, and the main frame's form
 * is resubmitted. Pressing the button again resets it, sets Session["Event"] to "ShowAll" and
 * resubmits the main frame.
 */
namespace brametra.ProductData.Item
{
    using System;
    using System.Web;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using Microsoft.Web.UI.WebControls;

    using brametra;
    
    /// <summary>
    /// item_art_top 的摘要说明。
    /// </summary>
    public class item_art_top : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.TextBox txtMaterielNumber;
        protected System.Web.UI.WebControls.Label Label1;
        protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

        private void Page_Load(object sender, System.EventArgs e)
        {
			
			if ( this.Session["uid"] == null || this.Session["uid"].ToString() == "")
			{ 
				// 当客户端导航到一个非授权的网页，重定向到等待授权窗口
				this.Response.Redirect(this.Request.ApplicationPath+"/PleaseLogin.aspx");
				this.Response.End();
			}

            // Same precedence as the other item pages: EditID first, then the first key of
            // DataGridSelection.
            if (this.Page.IsPostBack==false)
            {
                if (this.Session["EditID"] != null)
                {
                    this.txtMaterielNumber.Text = this.Session["EditID"].ToString();
                }
                else if (this.Session["DataGridSelection"] != null)
                {
                    string[] MaterialNo = (string[])(this.Session["DataGridSelection"]);
                    this.txtMaterielNumber.Text = MaterialNo[0]; 
                }
            }
            //在初始化物料页面后初始化Toolbar状态，从物料编号查询传过来的ID值
            if (Session["Event"]!=null)
            {
                
                ToolbarButton Btn;
                // The event is not cleared here, so it remains in the session for the main frame
                // that is resubmitted next.
                switch(Session["Event"].ToString())
                {
                    // Button 0 now reads 全部, so the next click on it resets the view instead of
                    // opening the search dialog.
                    case "Search":
                        Btn = (ToolbarButton)this.Toolbar1.Items[0];
                        Btn.Text="全部";
                        Btn.ImageUrl="../../images/all.png";
                        //刷新工艺工装
                        JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].item_art_frame");
                        break;
                    case "Filter":
                        Btn = (ToolbarButton)this.Toolbar1.Items[1];
                        Btn.Text="全部";
                        Btn.ImageUrl="../../images/filter.png";
                        //刷新工艺工装
                        JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].item_art_frame");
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
            this.Toolbar1.ButtonClick += new EventHandler(Toolbar1_ButtonClick);
            this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

        private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
        {
            // Buttons are told apart by sender.ToString(), which yields "ToolbarButton - "
            // followed by the button ID.
            if (sender.ToString() == "ToolbarButton - btn_Exit")
            {

                JSUtil.CloseWindow(this);
                return;
            }	
            ToolbarButton tb1 = (ToolbarButton)this.Toolbar1.Items[0];
            if (sender.ToString() == "ToolbarButton - btn_Search")
            {
                  
                // The button text doubles as its state: 搜索 opens the dialog, and any other text
                // means a search is active and must be cleared.
                if (tb1.Text == "搜索")
                {
                    JSUtil.OpenDialog(this, "item_search_dialog.aspx", 320, 140, "parent.frames[\"frame_top\"].item_art_top");
                }
                else
                {
                    tb1.Text = "搜索";
                    tb1.ImageUrl = "../../images/search.png";
                    // Session.Add replaces any existing Event value.
                    this.Session.Add("Event","ShowAll");
                    JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].item_art_frame");
                }
                return;
            }
            if (sender.ToString() == "ToolbarButton - btn_Filter")
            {
                ToolbarButton tb3 = (ToolbarButton)this.Toolbar1.Items[1];
                if (tb3.Text == "筛选")
                {
                    // Unlike the search dialog, the filter dialog is given the target
                    // "item_art_top" with no frame path.
                    JSUtil.OpenDialog(this, "item_art_filter_dialog.aspx", 385, 320, "item_art_top");
                }
                else 
                {
                    tb3.Text="筛选";
                    tb3.ImageUrl="../../images/filter.png";
                    this.Session.Add("Event","ShowAll");
                    JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].item_art_frame");
                }
                return;
            }	
        }
    }
}
