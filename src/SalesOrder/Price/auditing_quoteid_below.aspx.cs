/*
 * Shows the line items of one quote in a read-only grid. The Init handler builds fifteen bound
 * columns before Load runs, so ShowAll can bind a table whose column names match each DataField.
 * Page_Load copies the quote number from the session key strQuoteIDBelow into view state and
 * removes it from the session, so each handoff is used once. ShowAll then reads that number back
 * from view state and queries the item rows joined with their material data.
 */
namespace brametra.SalesOrder.Price
{
	using System;
	using System.Data;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using brametra.CustomControl;

	/// <summary>
	///	auditing_quoteid_below 的摘要说明。
	/// </summary>
	public class auditing_quoteidshow_below : System.Web.UI.Page
	{
		/// <summary>
		/// Built from the BrametraSqlConnectionString app setting when the page object is created.
		/// ShowAll opens it and closes it.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 =new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected brametra.CustomControl.DataGridPro DataGridPro1;


		private void ShowAll()
		{		
			System.Data.DataSet ds=new System.Data.DataSet();

			System.Data.DataTable dt;
			System.Data.SqlClient.SqlDataAdapter myDataAdapter=new System.Data.SqlClient.SqlDataAdapter();
			System.Data.SqlClient.SqlCommand myCommand=new System.Data.SqlClient.SqlCommand();
			myDataAdapter.SelectCommand=myCommand;
			myCommand.Connection=sqlConnection1;
			sqlConnection1.Open();
						
			string[] saFields; //SQL语句用到字段
			// Each entry becomes one select-list item, in order. 物料编号 is qualified and aliased
			// because both joined tables have that column, and the alias keeps the result name
			// equal to the grid's DataField.
			saFields=new string[]{"行号",
									 "销售订单_报价子表.物料编号  as  物料编号",      //外连接需指定表
									 "物料名称",
									 "物料规格",
									 "单位",
									 "折扣率",
									 "报价数量",
									 "报价单价",
									 "报价金额",
									 "税率",
									 "产品配制",
									 "含税单价",
									 "税额",
									 "价税合计",
									 "折扣金额"};

			// Joins the entries with commas; for entries {a, b, c} the text becomes "select
			// a,b,c".
			myCommand.CommandText="select "+saFields[0];
			for(int i=1;i<=saFields.GetUpperBound(0);i++)
			{
				myCommand.CommandText=myCommand.CommandText+","+saFields[i];
			}
			myCommand.CommandText+=" FROM  销售订单_报价子表 INNER JOIN  物料档案_基本档案 ON " +
				"销售订单_报价子表.物料编号 = 物料档案_基本档案.物料编号  where  报价单号=@QuoteID";
			// Page_Load sets this view state key just before it calls ShowAll, which is the only
			// caller.
			myCommand.Parameters.AddWithValue("@QuoteID",ViewState["strQuoteIDBelow"].ToString());

			myDataAdapter.Fill(ds);
												
			dt=ds.Tables[0];
			
			sqlConnection1.Close();

			DataGridPro1.DataSource=dt;
			DataGridPro1.DataBind();
			
		}


		private void Page_Load(object sender, System.EventArgs e)
		{
			// A missing or empty uid in the session sends the user to the login page, and nothing
			// else on the page runs.
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}

			// Rows are loaded only when a quote number was handed over. On requests without that
			// session key, no query is made.
			if(Session["strQuoteIDBelow"]!=null)
			{
				ViewState.Add("strQuoteIDBelow",Session["strQuoteIDBelow"].ToString());
				Session.Remove("strQuoteIDBelow");

				ShowAll();

			}//审核界面报价单号

			
		}

		#region OnInit
		/// <summary>
		/// InitializeComponent runs before base.OnInit, so the Init handler it attaches is already
		/// in place when base.OnInit raises Init.
		/// </summary>
		protected override void OnInit( EventArgs e )
		{
			InitializeComponent();
			base.OnInit( e );
		}
		
		/// <summary>
		///	设计器支持所需的方法 - 不要使用代码编辑器修改
		///	此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.auditing_quoteid_below_Init);
		}
		#endregion

		
		/// <summary>
		/// Runs during Init, so the columns exist before Load binds data. Row selection and
		/// multi-selection are both switched off.
		/// </summary>
		private void auditing_quoteid_below_Init(object sender, System.EventArgs e)
		{
			string[] saSelected;//被选择的列头
			saSelected=new string[]{"行号",
									 "物料编号",
									 "物料名称",
									 "物料规格",
									 "单位",
									 "折扣率",
									 "报价数量",
									 "报价单价",
									 "报价金额",
									 "税率",
									 "产品配制",
									 "含税单价",
									 "税额",
									 "价税合计",
									 "折扣金额"};

			BoundColumn theColumn;
			DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			DataGridPro1.bAllowMultiSelection=false;
			DataGridPro1.bAllowSelection=false;

			for(int i=0;i<=saSelected.GetUpperBound(0);i++)
			{
				theColumn=new BoundColumn();

				theColumn.HeaderText=saSelected[i];
				theColumn.DataField=saSelected[i];

				DataGridPro1.theDataGrid.Columns.Add(theColumn);
			}	
		}
	}
}
