/*
 * Toolbar frame of the address chooser. The Search button's label decides its mode. In search mode
 * a click opens the search dialog and resubmits this page. When a postback finds Event "Search",
 * the button is relabelled for showing everything and the main frame is submitted to filter. In
 * show-all mode a click restores the search label, sets Event "ShowAll" and submits the main frame
 * to reload.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Configuration;   //调用web.config文件
namespace brametra.SalesOrder.Order
{
	/// <summary>
	/// clientaddress_choose_top 的摘要说明。
	/// </summary>
	public class clientaddress_choose_top : Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		private void Page_Load(object sender, System.EventArgs e)
		{
			//页面安全验证
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					case "Search":
						// Event is not cleared here; clientaddress_choose_main clears it after
						// filtering.
						Microsoft.Web.UI.WebControls.ToolbarButton myButton=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
						myButton.Text="全部";
						myButton.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].clientaddress_choose_main");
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
			this.ID="clientaddress_choose_top";
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
			}
			else if(sender.ToString()=="ToolbarButton - btnSearch")
			{
				Microsoft.Web.UI.WebControls.ToolbarButton myButton=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
				if(myButton==null)
				{
					return;
				}
				else if(myButton.Text=="搜索")
				{
					JSUtil.OpenDialog(this,"../../BaseInfo/SaleInfo/salefee_search_dialog.aspx",210,160,"clientaddress_choose_top");
					// The submit brings this page back through Page_Load, where an Event of
					// "Search" triggers the filter.
					JSUtil.SubmitForm(this,"clientaddress_choose_top");
				}
				else
				{
					myButton.Text="搜索";
					myButton.ImageUrl="../../images/search.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].clientaddress_choose_main");
				}
			}				
		}
	}
}
