/*
 * Top frame for choosing a business number and showing its transfer rows in the main frame. When
 * the posted HiddenCommon field equals 单据编号, Page_Load opens the trade_choose dialog and records
 * the pending pick in ViewState KindCommon. On a later load that finds both that marker and
 * Session["thingNumber"], the number is copied in and checked against 系统数据_业务控制, its description
 * is shown, and both markers are cleared. Query then loads exception_main.aspx with the number.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.inventory.Query
{
	/// <summary>
	/// exception_top 的摘要说明。
	/// </summary>
	public class exception_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox txtNumber;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtShow;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (Session["uid"]==null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}

			if ( ! this.Page.IsPostBack )
			{
				// Double-clicking the box calls the client function TextBoxCommon_OnDblClick with
				// 单据编号.
				txtNumber.Attributes.Add("OnDblClick","return TextBoxCommon_OnDblClick('单据编号')");
			}

			// This check comes before the HiddenCommon check and returns early, so a finished pick
			// is consumed instead of opening the dialog again.
			if ( Session["thingNumber"] != null && this.ViewState["KindCommon"] != null
				&& this.ViewState["KindCommon"].ToString() == "单据编号"  )
			{
				txtNumber.Text = Session["thingNumber"].ToString();
				// Validates and shows the description directly, then clears both markers so the
				// pick is applied once.
				txtNumber_TextChanged(null,null);
				Session["thingNumber"] = null ;
				this.ViewState["KindCommon"] = null ;
				return ;
			}
			
			if ( Request["HiddenCommon"] != null && Request["HiddenCommon"] == "单据编号"	)
			{
				JSUtil.OpenDialog(this,"trade_choose.aspx",280,480,"exception_top");
				this.ViewState["KindCommon"] = "单据编号";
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
			this.txtNumber.TextChanged += new System.EventHandler(this.txtNumber_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new EventHandler(this.exception_top_PreRender);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString() == "ToolbarButton - btnExit") 
			{
				JSUtil.CloseWindow(this);
				return;
			}

			if (sender.ToString() == "ToolbarButton - btnQuery") 
			{
				// An empty number is refused before the main frame is changed.
				if (txtNumber.Text.Trim() == "")
				{
					JSUtil.Alert(this,"交易单号不能为空！");
					return ;
				}
				
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main\"].location = \"exception_main.aspx?strNumber=" 
					+ txtNumber.Text + "\"");
				return ;
			}

			if (sender.ToString() == "ToolbarButton - btnHelp") 
			{
				if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\inventory\\Query\\exception.htm"))
					JSUtil.OpenIEWindowRight(this,"../../help/inventory/Query/exception.htm",250);
				else if (DBUtil.IsHelpExists("inventory/Query/exception.aspx"))
					JSUtil.OpenIEWindowRight(this,(Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=inventory/Query/exception.aspx"),250);
				else
					JSUtil.Alert(this,"帮助不存在！");
			}

		}

		private void exception_top_PreRender(object sender, EventArgs e)
		{
			// The hidden field is registered empty on every render, so it posts 单据编号 only when the
			// client sets it.
			RegisterHiddenField("HiddenCommon","");
		}

		private void txtNumber_TextChanged(object sender, System.EventArgs e)
		{
			if ( txtNumber.Text.Trim() == "")
				return ;

			string strSql = "select  业务说明 from  系统数据_业务控制 where  业务编号 = '" + txtNumber.Text.Replace("'","''") + "'";
			DBZenberia db = new DBZenberia();

			// A positive result counts as found, and the first column of the first row becomes the
			// description. Otherwise both boxes are cleared and an alert explains why.
			if (db.ExecuteSelectCommand(strSql,"系统数据_业务控制") > 0)
			{
				txtShow.Text = db.theDataSet.Tables["系统数据_业务控制"].Rows[0][0].ToString();
				return ;
			}

			txtNumber.Text = "";
			txtShow.Text ="" ;
			JSUtil.Alert(this,"业务编号不存在或不需要查询！");
		}
	}
}
