/*
 * The toolbar frame of the prefix picker, working with frame_main's purchase_pre_main through
 * Session Event. Exit closes the parent window. The search button opens search_dialog.aspx while
 * it reads 搜索, and otherwise resets itself and asks the main frame for all rows. When Event is
 * "Search", this frame relabels the button 全部 and submits the main frame, which runs the search
 * and clears Event.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Production.Order
{
	public class purchase_pre_top : System.Web.UI.Page
	{
		#region  DataMember 
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		#endregion
		private void Page_Load(object sender, System.EventArgs e)
		{
			#region   权限部分
			if(Session["uid"] == null  || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			#endregion		
			// Event is left set here so the main frame can act on it.
			if (Session["Event"] != null)
			{
				switch (Session["Event"].ToString())
				{
					case "Search":
                        Microsoft.Web.UI.WebControls.ToolbarButton tbSearch = UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
						((Microsoft.Web.UI.WebControls.ToolbarLabel)tbSearch).Text     = "全部";
                        ((Microsoft.Web.UI.WebControls.ToolbarLabel)tbSearch).ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].purchase_pre_main");
						break;
				
					default:
						break;
				}
			}
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString()== "ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
				return ;
			}
		
			if (sender.ToString()== "ToolbarButton - btnSearch")
			{
                Microsoft.Web.UI.WebControls.ToolbarButton tb = UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
				if ( tb==null)
					return ;
				// The label is the button's state: 搜索 opens the dialog, while 全部 resets the label,
				// sets Event to "ShowAll" and submits the main frame.
				if (((Microsoft.Web.UI.WebControls.ToolbarLabel)tb).Text=="搜索")
				{
					JSUtil.OpenDialog(this,"search_dialog.aspx",230,140,"purchase_pre_top");
					JSUtil.SubmitForm(this,"purchase_pre_top");
				}
				else
				{
					((Microsoft.Web.UI.WebControls.ToolbarLabel)tb).Text     = "搜索";
                    ((Microsoft.Web.UI.WebControls.ToolbarLabel)tb).ImageUrl = "../../images/search.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].purchase_pre_main");
				}
				return ;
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

	}
}
