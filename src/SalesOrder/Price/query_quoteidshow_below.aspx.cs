/*
 * Shows the line items of one quotation in a read-only grid. Page_Load moves the quotation number
 * from the Session key strQuoteIDBelow into ViewState, then ShowAll runs a parameterised query and
 * binds the rows. The Init handler builds columns named after the select list's output names.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Configuration;
using System.Data.SqlClient;

namespace brametra.SalesOrder.Price
{
	/// <summary>
	/// Summary description for query_quoteidshow_below.
	/// </summary>
	public class query_quoteidshow_below : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		/// <summary>
		/// Joins the quotation detail table to the material master. 物料编号 is qualified and aliased
		/// because both tables have it.
		/// </summary>
		private void ShowAll()
		{
			string [] m_str;
			System.Data.DataSet myDataSet = new DataSet();
			System.Data.DataTable tblShow;
			System.Data.SqlClient.SqlDataAdapter sqlDataAdapter1 = new System.Data.SqlClient.SqlDataAdapter();
			System.Data.SqlClient.SqlCommand sqlCommand1 = new System.Data.SqlClient.SqlCommand();
			sqlDataAdapter1.SelectCommand = sqlCommand1;
			sqlCommand1.Connection = this.sqlConnection1;
			this.sqlConnection1.Open();
			m_str = new string[14] ;
			m_str[0] = "行号";
			m_str[1] = "销售订单_报价子表.物料编号  as  物料编号";
			m_str[2] = "物料名称";
			m_str[3] = "物料规格";
			m_str[4] = "单位";
			m_str[5] = "折扣率";
			m_str[6] = "报价数量";
			m_str[7] = "报价单价";
			m_str[8] = "报价金额";
			m_str[9] = "税率";
			m_str[10] = "含税单价";
			m_str[11] = "税额";
			m_str[12] = "价税合计";
			m_str[13] = "折扣金额"; 

			sqlCommand1.CommandText = "select "+m_str[0];

			for(int i=1;i <= m_str.GetUpperBound(0);i++)
			{
				sqlCommand1.CommandText = sqlCommand1.CommandText + "," + m_str[i];
			}

			sqlCommand1.CommandText = sqlCommand1.CommandText + " FROM  销售订单_报价子表 INNER JOIN  物料档案_基本档案 ON 销售订单_报价子表.物料编号 = 物料档案_基本档案.物料编号  where  报价单号=@QuoteID";
			// Requires the ViewState entry that Page_Load sets just before the call, because
			// ToString on a missing entry throws.
			sqlCommand1.Parameters.Add(new SqlParameter("@QuoteID", this.ViewState["strQuoteIDBelow"].ToString()));
			
			
			sqlDataAdapter1.Fill(myDataSet);
			tblShow = myDataSet.Tables[0];
			
			sqlConnection1.Close();

			this.DataGridPro1.DataSource = tblShow;
			this.DataGridPro1.DataBind();
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面

			if(Session["uid"]==null || Session["uid"].ToString()=="" )
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			

			// The key is consumed once. It is copied into ViewState and removed, so later requests
			// without it do not query again.
			if(Session["strQuoteIDBelow"] != null)
			{
				this.ViewState.Add("strQuoteIDBelow",Session["strQuoteIDBelow"].ToString());
				Session.Remove("strQuoteIDBelow");
				this.ShowAll();
			}
			
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.ID = "query_quoteidshow_below";
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.auditing_quoteid_below_Init);
		}
		#endregion

		/// <summary>
		/// Adds one bound column per output name of ShowAll's select, in the same order, and
		/// disables row selection.
		/// </summary>
		private void auditing_quoteid_below_Init(object sender, System.EventArgs e)
		{
			string [] m_str = new string [14];
			m_str[0] = "行号";
			m_str[1] = "物料编号";
			m_str[2] = "物料名称";
			m_str[3] = "物料规格";
			m_str[4] = "单位";
			m_str[5] = "折扣率";
			m_str[6] = "报价数量";
			m_str[7] = "报价单价";
			m_str[8] = "报价金额";
			m_str[9] = "税率";
			m_str[10] = "含税单价";
			m_str[11] = "税额";
			m_str[12] = "价税合计";
			m_str[13] = "折扣金额"; 
			this.DataGridPro1.Align = CustomControl.DataGridPro.GridAlign.Full;
			this.DataGridPro1.bAllowMultiSelection = false;
			// With selection off, rows in this grid can't be picked.
			this.DataGridPro1.bAllowSelection = false;

			for(int i=0;i <= m_str.GetUpperBound(0);i++)
			{
				System.Web.UI.WebControls.BoundColumn column = new BoundColumn();
				column.HeaderText =  m_str[i];
				column.DataField =  m_str[i];
				this.DataGridPro1.theDataGrid.Columns.Add(column);
			}
		}
	}
}
