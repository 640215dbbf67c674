/*
 * Toolbar of the department selection popup, shown in frame_top and working with
 * branch_choose_main in frame_main through session state. Confirm copies the row picked in the
 * grid from Session["Selection"] into Session["strDepartmentID"] and closes the window. The search
 * button toggles. While it is labelled 搜索 it opens a search dialog; with any other label it sets
 * Session["Event"] to ShowAll and resubmits the grid frame. A Search event seen on load relabels
 * the button 全部 and passes the event on to the grid frame.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;


namespace brametra.SalesOrder.Object
{
	/// <summary>
	/// branch_choose_top 的摘要说明。
	/// </summary>
	public class branch_choose_top : System.Web.UI.Page
	{
		//Toolbar控件
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

  
        #region 菜单事件
        private void Toolbar1_ButtonClick(object sender, EventArgs e) 
        {
            // The cases match the string sender.ToString() yields for each button, such as
            // ToolbarButton - btnExit.
            switch(sender.ToString())
            {
                //退出
                case "ToolbarButton - btnExit":
                    JSUtil.CloseWindow(this);
                    break;

                //选择
                case "ToolbarButton - btnConfirm":
                    Session["strDepartmentID"]=Session["Selection"];
                    JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
                    JSUtil.CloseWindow(this);
                    break;

                //搜索
                case "ToolbarButton - btnSearch":
                    ToolbarButton btnSearch=UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
                    if(btnSearch.Text=="搜索")
                    {
                        JSUtil.OpenDialog(this,"../../BaseInfo/UserManage/sys_user_search_dialog.aspx",320,140,"parent.frames[\"frame_top\"].branch_choose_top"); 
                    }
                    else
                    {
                        btnSearch.Text="搜索";
                        btnSearch.ImageUrl="../../images/search.png";
                        Session.Add("Event","ShowAll");
                        JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].branch_choose_main");
                    }
                    break;
            }
        }
        #endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			if(!this.Page.IsPostBack)
			{
				// A fresh popup starts with nothing selected, so Confirm begins disabled.
				Session["Selection"]=null;
			}
			if(Session["Selection"]==null)
				UIUtil.EnableToolbarButton(Toolbar1,"确定",false);
			else
				UIUtil.EnableToolbarButton(Toolbar1,"确定",true);

			if(Session["Event"]!=null)
			{
				ToolbarButton btnSearch;
				switch(Session["Event"].ToString())
				{
					case "Search":
						btnSearch=UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
						btnSearch.Text="全部";
						btnSearch.ImageUrl="../../images/all.png";
						// Session["Event"] is left set here; branch_choose_main runs the search
						// and clears the key when the submitted grid frame loads.
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].branch_choose_main");			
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器 
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
