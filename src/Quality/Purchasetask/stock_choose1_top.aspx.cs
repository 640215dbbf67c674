/*
 * Toolbar frame above stock_choose1_main that holds the current selection and starts search and
 * filter. The main frame posts SelectionNumber here; Page_Load splits it into
 * ViewState["Selection"] and enables 确定 only when a selection exists. Search and filter buttons
 * either open a dialog or, labelled 全部, set Event "ShowAll" and resubmit the main frame. When a
 * dialog has set Session["Event"], the next load relabels the matching button to 全部 and submits
 * the main frame, which runs the action and clears the event. OK copies the selection to
 * Session["OddNumber"] and closes the window.
 */
using System;

using System.Configuration;

using System.Data.SqlClient;

namespace brametra.Quality.Purchasetask
{
	/// <summary>
	/// Summary description for stock_choose1_top.
	/// </summary>
	public class stock_choose1_top : System.Web.UI.Page
	{

        protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

	

		


        private void Page_Load(object sender, System.EventArgs e)
        {
            if(Session["uid"]==null || Session["uid"].ToString()=="")
            {
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
            }


            // A value like "A01;3" becomes {"A01","3"}; the {*null*} marker clears the selection
            // instead.
            if(Request.QueryString["SelectionNumber"] != null)
            {
                if(Request.QueryString["SelectionNumber"].ToString() != "")
                {
                    ViewState["Selection"] = Request.QueryString["SelectionNumber"].ToString().Split(';');
                    if(Request.QueryString["SelectionNumber"].ToString() == "{*null*}")
                        ViewState["Selection"] = null;
                    // Resets the form action to the bare page, so later postbacks do not resend
                    // the old SelectionNumber.
                    JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].stock_choose1_top.action=\"stock_choose1_top.aspx\"");
                }
                
            }


            Microsoft.Web.UI.WebControls.ToolbarButton tbutton;
            // Without a selection the 确定 button is disabled, so OK cannot store an empty choice.
            if(ViewState["Selection"]== null)
            {
                UIUtil.EnableToolbarButton(Toolbar1,"确定",false);
            }
            else
            {
                UIUtil.EnableToolbarButton(Toolbar1,"确定",true);
            }

            // Session["Event"] is set by a dialog and cleared by the main frame; relabelling to 全部
            // makes the next click reset to ShowAll.
            if(Session["Event"]!=null)
            {
                switch(Session["Event"].ToString())
                {
                    case "Search":
                        tbutton = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
                        if(tbutton==null)
                            break;
                        tbutton.Text="全部";
                        tbutton.ImageUrl="../../images/all.png";
                        JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].stock_choose1_main");
			
                        break;
                    case "Filter":
                        tbutton = UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
                        if(tbutton==null)
                            break;
                        tbutton.Text="全部";
                        tbutton.ImageUrl="../../images/all.png";
                        JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].stock_choose1_main");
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


        protected ZenberiaDataBase hexiedb = new ZenberiaDataBase();
        SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

        private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
        {
            if (sender.ToString()=="ToolbarButton - btnCancel")
            {
                JSUtil.CloseWindow(this);
                return;
            }

            // Stores the selection array, or null, for the opener, then sets returnValue before
            // closing.
            if (sender.ToString()=="ToolbarButton - btnOK")
            {
                Session["OddNumber"] = ViewState["Selection"];
                JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
                JSUtil.CloseWindow(this);
            }
		
            Microsoft.Web.UI.WebControls.ToolbarButton tbutton;
		
            if (sender.ToString()=="ToolbarButton - btnSearch")
            {
                tbutton = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
                if(tbutton==null)
                    return;

                // The label holds the mode: 搜索 opens the search dialog; any other label resets to
                // 搜索 and asks the main frame for all rows.
                if(tbutton.Text=="搜索")
                {
                    JSUtil.OpenDialog(this,"../Purchasetask/stock_choose_search_dialog.aspx",240,180,"stock_choose1_top");
                    return;
                }
                else
                {
                    tbutton.Text="搜索";
                    tbutton.ImageUrl="../../images/search.png";
                    Session.Add("Event","ShowAll");
                    JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].stock_choose1_main");
                    return;
                }
            }
		

            if (sender.ToString()=="ToolbarButton - btnFilter")
            {
                tbutton = UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
                if(tbutton==null)
                    return;

                // The same toggle as search: 筛选 opens the filter dialog; otherwise the label
                // resets and the main frame is asked for all rows.
                if(tbutton.Text=="筛选")
                {
                    JSUtil.OpenDialog(this,"stock_choose1_filter_dialog.aspx",380,310,"stock_choose1_top");
                }
                else
                {
                    tbutton.Text="筛选";
                    tbutton.ImageUrl="../../images/filter.png";
                    Session.Add("Event","ShowAll");
                    JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].stock_choose1_main");

                }
            }

        }

 


	}
}
