/*
 * Toolbar frame of the shipment query page. Its toolbar buttons are told apart by the text of
 * sender.ToString(). Exit closes the parent window. OK sets Session["Event"] to "Query" and
 * submits the main frame's form, which starts the query there. Help opens a local help page when
 * one exists, then a database-backed help page, and otherwise shows a message.
 */
namespace brametra.SalesOrder.Invoice
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using System.IO;
	using Microsoft.Web.UI.WebControls;

	/// <summary>
	///		queryshipment_top 的摘要说明。
	/// </summary>
	public class queryshipment_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			//Put user code to initialize the page here
		}

		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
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
			//注册事件
			//工具条事件
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		#region 过程
		private void Toolbar1_ButtonClick(Object sender, EventArgs e)
		{
			// The comparisons match the full "ToolbarButton - " plus button ID text, so renaming a
			// button ID means changing these strings.
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
				return;
			}
			else if(sender.ToString() == "ToolbarButton - btnOK")
			{
				// The session flag must be set before the main frame posts, because that page
				// reads and clears it during its Page_Load.
				Session.Add("Event","Query");
				
				//传递session变量
				JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main\"].queryshipment_main.action=\"queryshipment_main.aspx\";");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].queryshipment_main");
			}
			else if(sender.ToString() == "ToolbarButton - btnHelp")
			{
				//帮助图标
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\SalesOrder\\Invoice\\queryshipment.htm"))
					JSUtil.OpenIEWindowRight(this,"../../help/SalesOrder/Invoice/queryshipment.htm",250);
				else if(DBUtil.IsHelpExists("SalesOrder/Invoice/queryshipment.aspx"))
					JSUtil.OpenIEWindowRight(this,"../../CommonPage/help.aspx?FileName=SalesOrder/Invoice/queryshipment.aspx",250);
				else
					JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
			}
		}
		#endregion
	}
}
