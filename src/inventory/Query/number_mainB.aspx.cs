/*
 * Shows the opening quantity and twelve period quantities for one material in one warehouse, read
 * from 仓储库存_期初仓库. The page acts only when number_top has stored a per-warehouse clause in
 * Session["strWhere"] and loaded this frame with Show=Yes. The clause is consumed and removed on
 * that load. The opening quantity goes back into the top frame's txtGroup by script, and 数量1 to
 * 数量12 fill TextBox1 to TextBox12.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.inventory.Query
{
	/// <summary>
	/// 数量联查  仓库数量
	/// </summary>
	public class number_mainB : System.Web.UI.Page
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
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}

			// A postback, a missing Show=Yes or an empty Session key leaves the boxes as rendered.
			// Nulling the key stops a reload from repeating the query.
			if(!Page.IsPostBack && Request.QueryString["Show"]!=null &&  Request.QueryString["Show"]=="Yes" && Session["strWhere"]!=null)
			{
				this.ShowContent(Session["strWhere"].ToString());
				Session["strWhere"]=null;
			}

		}

		private void ShowContent(string strWhere)
		{
			// The clause must include 仓库编号 as well as 物料编号, 年 and 月; number_top adds it when
			// DDLKind is at index 1.
			string strSql = "select 期初数量,数量1,数量2,数量3,数量4,数量5,数量6,数量7,数量8,数量9,数量10,数量11,数量12  from  仓储库存_期初仓库  where  "+strWhere;
			DBZenberia myDB = new DBZenberia();
			// A count above zero means at least one row; only row 0 is displayed.
			if(myDB.ExecuteSelectCommand(strSql,"仓储库存_期初仓库")>0)
			{
				DataTable theTable = myDB.theDataSet.Tables["仓储库存_期初仓库"];
				// Relies on a form named number_top in frame_top; the opening quantity is placed
				// inside a quoted script string.
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].document.number_top.txtGroup.value = '" + theTable.Rows[0]["期初数量"].ToString() + "'");
				TextBox1.Text = theTable.Rows[0]["数量1"].ToString();
				TextBox2.Text = theTable.Rows[0]["数量2"].ToString();
				TextBox3.Text = theTable.Rows[0]["数量3"].ToString();
				TextBox4.Text = theTable.Rows[0]["数量4"].ToString();
				TextBox5.Text = theTable.Rows[0]["数量5"].ToString();
				TextBox6.Text = theTable.Rows[0]["数量6"].ToString();
				TextBox7.Text = theTable.Rows[0]["数量7"].ToString();
				TextBox8.Text = theTable.Rows[0]["数量8"].ToString();
				TextBox9.Text = theTable.Rows[0]["数量9"].ToString();
				TextBox10.Text =theTable.Rows[0]["数量10"].ToString();
				TextBox11.Text =theTable.Rows[0]["数量11"].ToString();
				TextBox12.Text =theTable.Rows[0]["数量12"].ToString();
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
