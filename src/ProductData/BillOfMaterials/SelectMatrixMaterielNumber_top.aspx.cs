/*
 * Toolbar frame of the matrix-material picker. While Search or Filter shows its normal label, a
 * click opens that button's dialog. Once the button reads 全部, a click restores the label, leaves
 * ShowAll in Session["xEvent"] and submits the main frame so it lists every row again. On load, a
 * pending Search or Filter event turns the matching button into 全部 and submits the main frame,
 * which runs the query and clears the event.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.ProductData.BillOfMaterials
{
	/// <summary>
	/// SelectMatrixMaterielNumber_top 的摘要说明。
	/// </summary>
	public class SelectMatrixMaterielNumber_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Without a non-empty uid in session, the user is sent to the login page and nothing
			// else runs.
			if(Session["uid"] == null ||Session["uid"].ToString()=="")
			{
				//没有登录，先登陆
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
			
			if(Session["xEvent"] != null)
			{
				switch(Session["xEvent"].ToString())
				{
					case "Search":
					{
						// If the toolbar has no such button, the event stays pending and the main
						// frame is not submitted.
						Microsoft.Web.UI.WebControls.ToolbarButton btn = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
						if (btn == null)  
							break;
						btn.Text="全部";
						btn.ImageUrl= "../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].SelectMatrixMaterielNumber_main");
					}
						break;
					case "Filter":
					{
						Microsoft.Web.UI.WebControls.ToolbarButton btn = UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
						if (btn == null)  
							break;
						btn.Text="全部";
						btn.ImageUrl= "../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].SelectMatrixMaterielNumber_main");}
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

		/// <summary>
		/// Buttons are told apart by the sender's string form, "ToolbarButton - " followed by the
		/// button ID.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, EventArgs e)
		{
			
			//退出事件
			if (sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
				return;
			}
		
			//搜索事件
			if (sender.ToString() == "ToolbarButton - btnSearch")
			{
				Microsoft.Web.UI.WebControls.ToolbarButton uiBtnSearch = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
				
				//弹出搜索界面
				if (uiBtnSearch.Text == "搜索")
				{
					JSUtil.OpenDialog(this,"main1user_search_dialog.aspx",220,96,"SelectMatrixMaterielNumber_top");
				}
				else
				{
					// The label doubles as the button's state: any label other than 搜索 means
					// search results are showing, and this click returns to the full list.
					uiBtnSearch.Text="搜索";
					uiBtnSearch.ImageUrl= "../../images/search.png";
					
					//激发右面的显示全部
					Session.Add("xEvent","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].SelectMatrixMaterielNumber_main");
				}
				return;
			}
			
			//筛选事件
			if (sender.ToString() == "ToolbarButton - btnFilter")
			{
				Microsoft.Web.UI.WebControls.ToolbarButton uiBtnFilter = UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
				if (uiBtnFilter.Text == "筛选")
				{
					JSUtil.OpenDialog(this,"main1user_filter_dialog.aspx",360,295,"SelectMatrixMaterielNumber_top");
				}
				else
				{
					uiBtnFilter.Text="筛选";
					uiBtnFilter.ImageUrl= "../../images/filter.png";
					
					//激发右面的显示全部
					Session.Add("xEvent","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].SelectMatrixMaterielNumber_main");
				}
			}
		}
	}
}
