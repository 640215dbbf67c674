/*
 * Runs the toolbar frame above the count-number grid. It receives the picked number through the
 * SelectionNumber query string, keeps it in ViewState and enables OK only while a number is held.
 * The Search and Filter buttons toggle between opening a dialog and showing all rows. They tell
 * the grid frame what to run through Session["Event"] and a submit of that frame's form. OK writes
 * the held number to Session["thingNumber"] and closes the window.
 */
namespace brametra.inventory.Check
{
    using System;
    using System.Data.SqlClient;
    using System.Web;
    using System.Web.UI.WebControls;
    using Microsoft.Web.UI.WebControls;
    using brametra.CustomControl;

    /// <summary>
    /// checknumber_choose_top 的摘要说明。
    /// </summary>
    public class checknumber_choose_top : System.Web.UI.Page
    {
        protected Toolbar Toolbar1;

        private void Page_Load(object sender, System.EventArgs e)
        {
            
            if(Session["uid"] == null || Session["uid"].ToString()=="")
            {
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
            }
            // The grid frame posts {*null*} when the selection was cleared, so that marker empties
            // the held value instead of being kept as a number.
            if(Request.QueryString["SelectionNumber"] != null && Request.QueryString["SelectionNumber"].ToString() != "")
            {
                this.ViewState["Selection"] = Request.QueryString["SelectionNumber"];
                if(Request.QueryString["SelectionNumber"].ToString() == "{*null*}")
                    this.ViewState["Selection"] = null;
                // The form action is reset to the bare page, so the next postback does not carry
                // the same SelectionNumber again and overwrite the ViewState value.
                JSUtil.ExecuteBlock(this,
                    "parent.frames[\"frame_top\"].checknumber_choose_top.action=\"checknumber_choose_top.aspx\""
                    );
            }
            if(this.ViewState["Selection"] == null)
                UIUtil.EnableToolbarButton(this.Toolbar1,"确定",false);
            else
                UIUtil.EnableToolbarButton(this.Toolbar1,"确定",true);


            // When Session["Event"] is Search or Filter, the matching button is relabelled 全部 so
            // its next click shows all rows. The grid frame is then submitted, so it reads the
            // event and clears it.
            if(Session["Event"] != null)
            {
                switch(Session["Event"].ToString())
                {
                    case "Search":
                        // Toolbar items are found by position: Items[1] is the search button and
                        // Items[2] the filter button. Reordering the toolbar changes which button
                        // both this switch and the click handler touch.
                        ToolbarButton item = (ToolbarButton) Toolbar1.Items[1];
                        item.Text = "全部";
                        item.ImageUrl = "../../images/all.png";
                        JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].checknumber_choose_main");
                        break;

                    case "Filter":
                        item = (ToolbarButton) Toolbar1.Items[2];
                        item.Text = "全部";
                        item.ImageUrl = "../../images/all.png";
                        JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].checknumber_choose_main");
                        break;
                }
            }
        }

        /// <summary>
        /// Buttons are told apart by their ToString text, which includes the button ID, so one
        /// click can match at most one of these tests.
        /// </summary>
        private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
        {
            if(sender.ToString()=="ToolbarButton - btnExit") //如果点击退出按钮

            {
                JSUtil.CloseWindow(this);
            }
            if(sender.ToString()=="ToolbarButton - btnOK") //如果点击确定按钮
            {
                Session["thingNumber"]=this.ViewState["Selection"];
                JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
                JSUtil.CloseWindow(this);
            }
            ToolbarButton item1 = (ToolbarButton) Toolbar1.Items[1];
            if(sender.ToString()=="ToolbarButton - btnSearch") //如果点击搜索/显示全部按钮
            {	
                // The button's own label is its state. 搜索 opens the search dialog aimed at this
                // frame; any other label (全部) restores 搜索 and asks the grid frame to show
                // everything.
                if(item1.Text=="搜索")
                {
                    JSUtil.OpenDialog(this,"../Purchase/search_dialog.aspx",280,120,"parent.frames[\"frame_top\"].checknumber_choose_top");
                }
                else
                {
                    item1.Text = "搜索";
                    item1.ImageUrl = "../../images/search.png";
                    Session.Add ("Event","ShowAll");
                    JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].checknumber_choose_main");
                }
            }

            ToolbarButton item2 = (ToolbarButton) Toolbar1.Items[2];
            if(sender.ToString()=="ToolbarButton - btnFilter") //如果点击筛选按钮
            {
                // The filter button follows the same toggle, keyed on 筛选, though its restored icon
                // is the search image.
                if(item2.Text=="筛选")
                    JSUtil.OpenDialog(this,"checknumber_choose_Filter_dialog.aspx",385,320,"parent.frames[\"frame_top\"].checknumber_choose_top");
                else
                {
                    item2.Text = "筛选";
                    item2.ImageUrl = "../../images/search.png";
                    
                    Session.Add ("Event","ShowAll");
                    JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].checknumber_choose_main");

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
            this.Toolbar1.ButtonClick += new EventHandler(this.Toolbar1_ButtonClick);
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion
    }
}
