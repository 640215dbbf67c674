/*
 * A toolbar frame above the employee grid: it holds the current selection in ViewState and offers
 * confirm, exit, search and filter. The grid frame resubmits this page with SelectionNumber in the
 * query string. That value is split on ① into number and name, or cleared by the {*null*} marker,
 * and the confirm button is enabled only while a selection is held. Confirm copies the selection
 * into Session["thingNumber"] and closes the window with the return value SubmitForm. After a
 * search or filter has set Session["Event"], the matching button is relabelled 全部 and the grid
 * frame is resubmitted so that it runs the query. Pressing 全部 sets ShowAll and restores the
 * button.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.Office.document
{
    public class beonthemove_personnel_choose_top : System.Web.UI.Page
    {
        protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

        private void Page_Load(object sender, System.EventArgs e)
        {
            if (Session["uid"] == null || Session["uid"].ToString() == "")
            {

                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
            }

            //使Selection有东西（不是null）
            if (Request.QueryString["SelectionNumber"] != null && Request.QueryString["SelectionNumber"].ToString() != "")
            {
                // For example, "001①X" gives ["001","X"]; a value without ① gives a one-element
                // array.
                ViewState["Selection"] = Request.QueryString["SelectionNumber"].ToString().Split('①');
                // The marker check comes after the split and overrides its result with null.
                if (Request.QueryString["SelectionNumber"].ToString() == "{*null*}") ViewState["Selection"] = null;
                // Resets the form's action to the bare URL, so later toolbar postbacks do not
                // carry SelectionNumber again and restore an outdated selection.
                JSUtil.ExecuteBlock(this, "parent.frames[\"frame_top\"].beonthemove_personnel_choose_top.action=\"beonthemove_personnel_choose_top.aspx\"");
            }

            //如果Selection是null，也就是没有行被选，确定键不可按
            if (ViewState["Selection"] == null)
                UIUtil.EnableToolbarButton(Toolbar1, "确定", false);
            else
                UIUtil.EnableToolbarButton(Toolbar1, "确定", true);


            //按下了搜索或筛选按钮，将按钮改为“全部”
            if (Session["Event"] != null)
            {
                // The event is left in the session here; the grid frame, submitted below, acts on
                // it and clears it.
                string tempVar = Session["Event"].ToString();
                if (tempVar != null)
                {
                    ToolbarButton tb;
                    switch (tempVar)
                    {
                        case "Search":
                            tb = UIUtil.GetToolbarButtonByID(Toolbar1, "btn_Search");
                            // If the button is missing, the method returns without resubmitting
                            // the grid frame.
                            if (tb == null) return;
                            tb.Text = "全部";
                            tb.ImageUrl = "../../images/all.png";
                            // Submitting the grid frame's form makes that page read
                            // Session["Event"] and show the matching rows.
                            JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].beonthemove_personnel_choose_main");
                            break;
                        case "Filter":
                            tb = UIUtil.GetToolbarButtonByID(Toolbar1, "btn_Filter");
                            if (tb == null) return;
                            tb.Text = "全部";
                            tb.ImageUrl = "../../images/all.png";
                            JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].beonthemove_personnel_choose_main");
                            break;
                    }
                }
            }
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

        private void InitializeComponent()
        {
            Toolbar1.ButtonClick += new System.EventHandler(Toolbar1_ButtonClick);
            this.Load += new System.EventHandler(this.Page_Load);

        }

        #endregion

        private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
        {
            // Buttons are identified by comparing sender.ToString() with "ToolbarButton - "
            // followed by the button ID.
            if (sender.ToString() == "ToolbarButton - btn_Exit")
            {

                JSUtil.CloseWindow(this);
                return;
            }
            if (sender.ToString() == "ToolbarButton - btn_Confirm")
            {
                // Copies the array held in ViewState, which is null when no row is selected; in
                // that state the button is disabled.
                Session["thingNumber"] = ViewState["Selection"];
                JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");
                JSUtil.CloseWindow(this);
            }
            ToolbarButton tb;
            // Each of the search and filter buttons acts according to its label: the original
            // label opens a dialog, and any other label (全部) resets the list.
            if (sender.ToString() == "ToolbarButton - btn_Search")//查询按钮
            {
                tb = UIUtil.GetToolbarButtonByID(Toolbar1, "btn_Search");
                if (tb == null) return;
                //若按钮文字为“搜索”，点击后，弹出子窗口
                if (tb.Text == "搜索")
                {
                    // After this dialog, the Search branch of Page_Load acts when a later load
                    // finds Session["Event"] set to Search.
                    JSUtil.OpenDialog(this, "../../Quality/Purchasetask/stock_choose_search_dialog.aspx", 240, 180, "beonthemove_personnel_choose_top");

                }
                else//若按钮文字不为“搜索”，点击后，使用户可以重新选择查询
                {
                    tb.Text = "搜索";
                    tb.ImageUrl = "../../images/search.png";
                    //如果按下了“全部”，在ShowAll对应的分支上，会启用所有的显示
                    Session.Add("Event", "ShowAll");
                    //强制刷新frame_main
                    JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].beonthemove_personnel_choose_main");

                }
            }
            if (sender.ToString() == "ToolbarButton - btn_Filter")//筛选按钮
            {
                tb = UIUtil.GetToolbarButtonByID(Toolbar1, "btn_Filter");
                if (tb == null) return;
                //若按钮文字为“筛选”，点击后，弹出子窗口
                if (tb.Text == "筛选")
                {
                    // Passed to the filter dialog through the session: two column lists and the
                    // table name.
                    string[] strContext = new string[3];
                    strContext[0] = "员工编号,员工姓名,部门编号";

                    strContext[1] = "员工编号,员工姓名,部门编号";
                    strContext[2] = "基础信息_员工编号";

                    Session["strContext"] = strContext;

                    JSUtil.OpenDialog(this, "../../CommonUtility/xuUtility/filter.htm", 380, 310, "beonthemove_personnel_choose_top");

                }
                else//若按钮文字不为“筛选”，点击后，使用户可以重新选择筛选条件
                {
                    tb.Text = "筛选";
                    tb.ImageUrl = "../../images/filter.png";
                    //如果按下了“全部”，在ShowAll对应的分支上，会启用所有的显示
                    Session.Add("Event", "ShowAll");
                    //强制刷新frame_main
                    JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].beonthemove_personnel_choose_main");
                }
            }
        }

    }
}
