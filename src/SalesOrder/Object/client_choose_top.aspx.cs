/*
 * Toolbar for the client pick dialog, paired with client_choose_main in a frame set. The two
 * frames coordinate through session keys and by submitting each other's forms. Confirm is enabled
 * only while Session["Selection"] holds a value. A search turns the search button into a show-all
 * button; pressing it again restores it and asks the main frame to list every row.
 */
namespace brametra.SalesOrder.Object
{
	using System;
	using System.Web;

	using Microsoft.Web.UI.WebControls;
	public class client_choose_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Session["uid"]==null || Session["uid"].ToString().Equals(""))
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			// Clearing on the first view stops a selection left from an earlier use of the dialog
			// from enabling confirm.
			if (!this.Page.IsPostBack)
			{
				Session["Selection"]=null;
			}
			if (Session["Selection"]==null)
			{
				UIUtil.EnableToolbarButton(Toolbar1,"确定",false);
			}
			else
			{
				UIUtil.EnableToolbarButton(Toolbar1,"确定",true);
			}
			//事件处理
			if( Session["Event"] != null )
			{
				ToolbarButton toolbarBtn;
				// This frame does not clear "Search"; the main frame clears it after running the
				// query that this submit triggers.
				switch(Session["Event"].ToString()) 
				{
					case "Search":
						toolbarBtn = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
						toolbarBtn.Text="全部";
						toolbarBtn.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].client_choose_main");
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

		/// <summary>
		/// The clicked button is identified by the text of sender.ToString(), so these ids must
		/// match the toolbar markup.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString().Equals("ToolbarButton - btnExit"))
			{
				JSUtil.CloseWindow(this);
			}

			if (sender.ToString().Equals("ToolbarButton - btnConfirm"))
			{
				// client_main reads Session["ClientID"], applies it and then removes it.
				Session["ClientID"]=Session["Selection"];
				//将代码写到客户端
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
			}

			if (sender.ToString().Equals("ToolbarButton - btnSearch"))
			{
				ToolbarButton toolbarBtn = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
				// The label decides the mode. The search label opens a 230 by 140 dialog that
				// posts back to this frame; any other label reverts the button and sends "ShowAll"
				// to the main frame.
				if (toolbarBtn.Text.Equals("搜索"))
				{
					string strUrl = "../../BaseInfo/UserManage/sys_user_search_dialog.aspx";
					JSUtil.OpenDialog(this,strUrl,230,140,"parent.frames[\"frame_top\"].client_choose_top");
				}
				else
				{
					toolbarBtn.Text="搜索";
					toolbarBtn.ImageUrl="../../images/search.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].client_choose_main");
				}
			}
		}
	}
}
