using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.ProductData.Item
{
	/// <summary>
	/// Toolbar frame of the item number picker; it holds the confirm, search and exit buttons.
	/// </summary>
	public class item_right_edit_number_choose_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"]==null||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			//如果是刚进入，删除选择
			if(this.IsPostBack==false)
			{
				// A fresh load clears any selection left over from an earlier use of the dialog.
				Session["Selection"]=null;
			}

			// The confirm button is enabled only while the main frame has put a selection in
			// Session.
			if(Session["Selection"]==null)
			{
				UIUtil.EnableToolbarButton(this.Toolbar1,"确定",false);
			}
			else
			{
				UIUtil.EnableToolbarButton(this.Toolbar1,"确定",true);
			}

			//特殊处理
			if (Session["Event"]!=null)
			{
				switch (Session["Event"].ToString())
				{
					case "Search":
						// Here the search button is Items[1], not Items[0] as in the employee
						// picker.
						ToolbarButton buttonx=(ToolbarButton)this.Toolbar1.Items[1];
						buttonx.Text="全部";
						buttonx.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].item_right_edit_number_choose_main");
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

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			//退出
			if(sender.ToString()=="ToolbarButton - btn_Exit")
			{
				JSUtil.CloseWindow(this);
				return;
			}
			//确认
			if(sender.ToString()=="ToolbarButton - btn_Confirm")
			{
				// Confirm copies the pending selection into Session["MatterNumber"], which the
				// caller reads after the dialog closes.
				Session["MatterNumber"]=Session["Selection"];
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
			}
			//搜索
			ToolbarButton button=(ToolbarButton)this.Toolbar1.Items[1];
		

			// After confirm there is no return, so control falls through to the search check,
			// which a confirm click does not match.
			if (sender.ToString()=="ToolbarButton - btn_Search")
			{
				if (button.Text=="搜索") 
				{
					JSUtil.OpenDialog(this,"item_search_dialog.aspx",320,140,"parent.frames[\"frame_top\"].item_right_edit_number_choose_top");
				}
				else
				{
					button.Text="搜索";
					button.ImageUrl="../../images/search.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].item_right_edit_number_choose_main");
				}
				return;
			}
		}

	}
}
