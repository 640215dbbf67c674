/*
 * Toolbar frame for the quote ID chooser. Exit closes the parent window, and Search toggles
 * between 搜索 and 全部. Clicking 搜索 opens the search dialog and resubmits this frame. Clicking 全部
 * resets the button and sets Session["Event"] to ShowAll before resubmitting quoteid_choose_main,
 * which then reloads all quotes. Page_Load switches the button to 全部 when a search is in effect.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.SalesOrder.Price
{
	/// <summary>
	/// 报价单号选择页面顶部工具条
	/// </summary>
	public class quoteid_choose_top : System.Web.UI.Page
	{
        protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
            //----------------------------------权限检验-------------------
            if ((Session["uid"] == null) || (Session["uid"].ToString() == ""))
            {

                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
            }

            // When Session["Event"] is "Search", the button shows 全部 and the list frame is
            // resubmitted. The key is left for quoteid_choose_main, whose Search case clears it
            // after filtering.
            if (Session["Event"] != null )
			{
					switch(Session["Event"].ToString())
					{
							//清除查询搜索，显示全部
						case "Search"  :
					
							ToolbarButton theToolbarButton = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
							theToolbarButton.Text="全部";
							theToolbarButton.ImageUrl="../../images/all.png";
							JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].quoteid_choose_main");	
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
            this.ID = "quoteid_choose_top";
            this.Load += new System.EventHandler(this.Page_Load);

        }
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			  			
			if (sender.ToString() == "ToolbarButton - btnExit")  
               {
                   JSUtil.CloseParent(this); //关闭主窗
                   return;
               }
			
			if (sender.ToString() == "ToolbarButton - btnSearch") 
               {
                   ToolbarButton theToolbarButton = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
                   if (theToolbarButton==null)
                       return;

				

                   // The button text is the search state: any text other than 搜索 counts as an
                   // active search, and clicking it resets to show all.
                   if (theToolbarButton.Text =="搜索" )
                   {
                       JSUtil.OpenDialog(this, "../../BaseInfo/SaleInfo/salefee_search_dialog.aspx",210,160, "quoteid_choose_top");
                       JSUtil.SubmitForm(this, "quoteid_choose_top");
                   }
                   else
                   {
                       theToolbarButton.Text ="搜索";
                       theToolbarButton.ImageUrl="../../images/search.png";
                       Session.Add("Event", "ShowAll" );
                       JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].quoteid_choose_main");

                   }
				
				return ;
               }


		
		}

	}
}
