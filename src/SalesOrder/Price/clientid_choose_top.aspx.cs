/*
 * Toolbar for the customer picker. Its search button toggles between "搜索" (open the search dialog)
 * and "全部" (show all again). It drives the main frame by setting Session["Event"] and submitting
 * that frame's form.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using System.Data.SqlClient;

namespace brametra.SalesOrder.Price
{
	/// <summary>
	/// clientid_choose_top 的摘要说明。
	/// </summary>
	public class clientid_choose_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			if ((Session["uid"]==null) || (Session["uid"].ToString()==""))
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			// While Session["Event"] is "Search", the button switches to "全部" and the main frame
			// is submitted to show the filtered rows; the main frame clears the event.
			if(Session["Event"]!=null)
			{
				switch (Session["Event"].ToString())
				{
					case "Search":
						ToolbarButton myButton1 = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
						myButton1.Text="全部";
						myButton1.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].clientid_choose_main");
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{   
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, EventArgs e)
		{
			if (sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
				return;
			}
			else if (sender.ToString()== "ToolbarButton - btnSearch")
			{
				ToolbarButton myButton = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
				if (myButton==null)
					return;
				
				if (myButton.Text=="搜索")
				{
					JSUtil.OpenDialog(this,"../../BaseInfo/SaleInfo/salefee_search_dialog.aspx",210,160,"clientid_choose_top");
					JSUtil.SubmitForm(this,"clientid_choose_top");
				}
				else 
				{
					// Switching back resets the button to search and asks the main frame for the
					// full list.
					myButton.Text="搜索";
					myButton.ImageUrl="../../images/search.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].clientid_choose_main");
				}
			}
		}
	}
}
