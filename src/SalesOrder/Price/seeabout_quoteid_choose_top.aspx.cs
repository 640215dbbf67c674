/*
 * Toolbar frame for the quote chooser that drives the main frame by setting Session["Event"] and
 * submitting frame_main's form. Its search button toggles between "搜索" and "全部". Clicking "搜索"
 * opens a search dialog and posts this page back; when Session["Event"] then holds "Search",
 * Page_Load relabels the button and submits the main frame, which filters its grid and clears the
 * event.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Microsoft.Web.UI.WebControls;
using brametra.CustomControl;

namespace brametra.SalesOrder.Price
{
	/// <summary>
	/// seeabout_quoteid_choose_top 的摘要说明。
	/// </summary>
	public class seeabout_seeabout_quoteid_choose_top : System.Web.UI.Page
	{
        protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

        //页面载入时
        private void Page_Load(object sender, System.EventArgs e)
        {		
			//判断是否合法登录
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
						
			// Session["Event"] is not cleared here, so the main frame, submitted next, still sees
			// "Search" and clears it itself.
			if(Session["Event"] != null)
			{
				switch(Session["Event"].ToString())
				{
					case "Search":
						ToolbarButton myButton = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
						myButton.Text = "全部";
						myButton.ImageUrl= "../../images/all.png";

						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].seeabout_quoteid_choose_main");
						break ;					
				}//switch
			}
		}//============================




        #region Web Form 设计器生成的代码
        protected override void OnInit(System.EventArgs e)
        {
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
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
            this.ID = "seeabout_quoteid_choose_top";            
            this.Load += new System.EventHandler(this.Page_Load);            
        }
        #endregion




		//---------------------------------------------------------------------------
        private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
        {			
			// Buttons are told apart by the string ToolbarButton.ToString returns, "ToolbarButton
			// - " followed by the button ID.
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);				
				return;
			}



		    //查询=============================
			if(sender.ToString()=="ToolbarButton - btnSearch")
			{
                ToolbarButton myButton1 = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
                if (myButton1 == null)
                {
                    return;
                }


                // The label holds the mode. "搜索" means every row is shown, so a click starts a
                // search. Any other label means results are filtered, so a click restores "搜索" and
                // sets "ShowAll" for the main frame.
                if (myButton1.Text == "搜索")
                {
                    JSUtil.OpenDialog(this, "../../BaseInfo/SaleInfo/salefee_search_dialog.aspx", 210, 160, "seeabout_quoteid_choose_top");                    
                    JSUtil.SubmitForm(this, "seeabout_quoteid_choose_top");                    
                    return;
                }
                else
                {
                    myButton1.Text = "搜索";
                    myButton1.ImageUrl = "../../images/search.png";
                    Session.Add("Event", "ShowAll");

                    JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].seeabout_quoteid_choose_main");
                }
			}

			
		}//============================================================






	}
}
