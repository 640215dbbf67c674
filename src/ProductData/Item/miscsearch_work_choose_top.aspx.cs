/*
 * Toolbar frame above the employee picker. Items[0] toggles between two states: 搜索 opens
 * item_search_dialog.aspx, and 全部 restores the full list by setting Session["Event"] to "ShowAll"
 * and submitting the main frame's form. When a load finds "Search" pending, the button switches to
 * 全部 and the main frame is submitted so it runs the search. The main frame, not this one, clears
 * the key.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.ProductData.Item
{
	public class miscsearch_work_choose_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"]==null||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}

			if (Session["Event"]!=null)
			{
				switch (Session["Event"].ToString())
				{
					case "Search":
						ToolbarButton buttonx=(ToolbarButton)this.Toolbar1.Items[0];
						buttonx.Text="全部";
						buttonx.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].miscsearch_work_choose_main");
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
			// Buttons are told apart by the sender's ToString text, which includes the button ID.
			// btn_Exit just closes the dialog window.
			if(sender.ToString()=="ToolbarButton - btn_Exit")
			{
				JSUtil.CloseWindow(this);
				return;
			}
			ToolbarButton button=(ToolbarButton)this.Toolbar1.Items[0];
			if(sender.ToString()=="ToolbarButton - btn_Search")
			{
				if(button.Text=="搜索")
				{
					JSUtil.OpenDialog(this,"item_search_dialog.aspx",320,140,"parent.frames[\"frame_top\"].miscsearch_work_choose_top");
				}
				else
				{
					button.Text="搜索";
					button.ImageUrl="../../images/search.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].miscsearch_work_choose_main");
				}
				return;
			}
		}

	}
}
