/*
 * Shows one material's opening amount, average cost and twelve amount fields. It does this only on
 * a first load with Show=Yes, taking the where clause from Session["strWhere"], which is used once
 * and then cleared. The opening amount and average cost are written into the top frame's money_top
 * form by script, and 金额1 to 金额12 fill TextBox1 to TextBox12.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.inventory.Query
{
	/// <summary>
	/// money_mainA 的摘要说明。
	/// </summary>
	public class money_mainA : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox TextBox12;
		protected System.Web.UI.WebControls.TextBox TextBox3;
		protected System.Web.UI.WebControls.TextBox TextBox5;
		protected System.Web.UI.WebControls.TextBox TextBox11;
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Web.UI.WebControls.TextBox TextBox10;
		protected System.Web.UI.WebControls.TextBox TextBox7;
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.TextBox TextBox9;
		protected System.Web.UI.WebControls.TextBox TextBox4;
		protected System.Web.UI.WebControls.TextBox TextBox6;
		protected System.Web.UI.WebControls.TextBox TextBox8;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (Session["uid"]==null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
	
			// All three conditions must hold, otherwise the boxes stay empty. Clearing the session
			// value means a reload shows nothing until it is set again.
			if ( ! this.Page.IsPostBack && Request.QueryString["Show"] != null 
				&& Request.QueryString["Show"] == "Yes" && Session["strWhere"] != null )
			{
				ShowContent(Session["strWhere"].ToString());
				Session["strWhere"] = null ;
			}
		}

		private void ShowContent(string strWhere)
		{
			string strSql ;
			
			// strWhere is appended verbatim, so it must be a complete condition over 仓储库存_期初物料.
			strSql = "select 期初金额,平均成本,金额1,金额2,金额3,金额4,金额5,金额6,金额7,金额8,金额9,金额10,金额11,金额12 " +
				" from  仓储库存_期初物料  where  " + strWhere ;

			DBZenberia db = new DBZenberia();

			if (db.ExecuteSelectCommand(strSql,"仓储库存_期初仓库") > 0)
			{
				DataTable DT = db.theDataSet.Tables["仓储库存_期初仓库"] ;

				// Only the first row is used. Its values are placed inside single-quoted script
				// strings that set txtGroup and txtAverage.
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].document.money_top.txtGroup.value = '" 
					+ DT.Rows[0]["期初金额"].ToString() + "'");
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].document.money_top.txtAverage.value = '" 
					+ DT.Rows[0]["平均成本"].ToString() + "'");

				// Each TextBoxN takes column 金额N of the same row.
				TextBox1.Text = DT.Rows[0]["金额1"].ToString() ;
				TextBox2.Text = DT.Rows[0]["金额2"].ToString() ;
				TextBox3.Text = DT.Rows[0]["金额3"].ToString() ;
				TextBox4.Text = DT.Rows[0]["金额4"].ToString() ;
				TextBox5.Text = DT.Rows[0]["金额5"].ToString() ;
				TextBox6.Text = DT.Rows[0]["金额6"].ToString() ;
				TextBox7.Text = DT.Rows[0]["金额7"].ToString() ;
				TextBox8.Text = DT.Rows[0]["金额8"].ToString() ;
				TextBox9.Text = DT.Rows[0]["金额9"].ToString() ;
				TextBox10.Text = DT.Rows[0]["金额10"].ToString() ;
				TextBox11.Text = DT.Rows[0]["金额11"].ToString() ;
				TextBox12.Text = DT.Rows[0]["金额12"].ToString() ;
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
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
