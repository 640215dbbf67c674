/*
 * Holds the batch number selected in the main frame and handles the toolbar. The number arrives in
 * the SelectionNumber query string, is kept in ViewState and enables 确定 only while present; 确定
 * copies it to Session thingNumber and closes the window. Search opens a search dialog; a load
 * with Session Event Search switches the button to 全部 and submits the main frame, and pressing 全部
 * sets Event to ShowAll and submits it again.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

using brametra.CustomControl;

namespace brametra.Quality.Productiontask
{
	/// <summary>
	/// create_groupnumber_choose_top 的摘要说明。
	/// </summary>
	public class create_groupnumber_choose_top: System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1; 
		

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			if(Request.QueryString["SelectionNumber"]!=null && Request.QueryString["SelectionNumber"].ToString()!="" )
			{
				this.ViewState["thingNumber"]=Request.QueryString["SelectionNumber"];
				
				// {*null*} is the main frame's marker for no selection, so the stored number is
				// dropped.
				if(Request.QueryString["SelectionNumber"].ToString()=="{*null*}")
				{
					this.ViewState["thingNumber"]=null;
				}
				
				//重定向该Url到顶层窗体。
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].create_groupnumber_choose_top.action=\"create_groupnumber_choose_top.aspx\"");
			}

			if(this.ViewState["thingNumber"]==null)
			{
				UIUtil.EnableToolbarButton(Toolbar1,"确定",false );
			}
			else
			{
				UIUtil.EnableToolbarButton(Toolbar1,"确定",true );
			}

			//检查是否需要填充DataGrid
			if(Session["Event"]!=null)
			{
				// Event is not cleared here; the main frame clears it after running the query this
				// requests.
				switch(Session["Event"].ToString())
				{
					case "Search":
						Microsoft.Web.UI.WebControls.ToolbarButton btnSingleOrGroup=(Microsoft.Web.UI.WebControls.ToolbarButton)this.Toolbar1.Items[1];
						btnSingleOrGroup.Text="全部" ;
						btnSingleOrGroup.ImageUrl="../../images/all.png" ;
						
						//仿提交主窗体。
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].create_groupnumber_choose_main");
						break;
					default:
						break ;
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
			//取消按钮被按下
			if(sender.ToString()=="ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
				return;
			}

			//确定按钮被按下
			else if(sender.ToString()=="ToolbarButton - btnOK")
			{
				Session["thingNumber"]=this.ViewState["thingNumber"];
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
			}

			// Items[1] is the search button; its text, 搜索 or 全部, records whether a search result
			// is currently shown.
			Microsoft.Web.UI.WebControls.ToolbarButton btnSearch=(Microsoft.Web.UI.WebControls.ToolbarButton)this.Toolbar1.Items[1];
			//搜索按钮被按下
			if(sender.ToString()=="ToolbarButton - btnSearch")
			{
				if(btnSearch.Text=="搜索")
				{
					//调用搜索对话框。
					JSUtil.OpenDialog(this,"../Purchasetask/stock_choose_search_dialog.aspx",240,180,"create_groupnumber_choose_top") ;
				}
				else
				{
					btnSearch.Text="搜索" ;
					btnSearch.ImageUrl="../../images/search.png" ;
					//将event告诉主窗体，在主窗体中使用event变量判断是搜索还是显示全部。
					Session.Add("Event","ShowAll") ;
					//仿提交主窗体。
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].create_groupnumber_choose_main");
				}
			}

		}
	}
}
