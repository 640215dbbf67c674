/*
 * Lists open sales orders in a single-select grid and, when a row is clicked, passes that order
 * number to sibling frames. The grid's three bound columns are built during Init. Their DataField
 * names must match the query's column aliases plus the extra 状态 column that ShowAll appends.
 * Page_Load sends users without a session uid to the login page, binds the grid only on the first
 * request, and attaches the selection handler on every request.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using brametra.CustomControl;

namespace brametra.SalesOrder.Order
{
	/// <summary>
	/// rework_left 的摘要说明。
	/// </summary>
	public class rework_left : System.Web.UI.Page
	{
		protected SqlConnection sqlConnection1=new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		#region 显示销售订单的主表信息

		private void ShowAll()
		{
			//读取销售订单的主表信息
			string[] strColNames=new string[]{"销售订单号"
												 ,"DATENAME(yyyy, 单据日期) + '-' + DATENAME(mm, 单据日期) + '-' + DATENAME(day, 单据日期)  AS  单据日期"
											 };

			DataSet ds = new DataSet();
			SqlDataAdapter da=new SqlDataAdapter();
		
			SqlCommand sql=new SqlCommand();
			da.SelectCommand=sql;
			sql.Connection = sqlConnection1;

			sqlConnection1.Open();
			// Joins the column expressions with commas, giving "select 销售订单号,DATENAME(...) AS
			// 单据日期".
			sql.CommandText="select "+strColNames[0];
			for(int i=1;i<=strColNames.GetUpperBound(0);i++)
            {
				sql.CommandText=sql.CommandText+","+strColNames[i];
            }

			sql.CommandText=sql.CommandText+"  FROM  销售订单_订单主表   where  销售订单_订单主表.状态='OP ' and  销售分析='N' ";
			
			da.Fill(ds);
				
			DataTable dtShow=ds.Tables[0];
			sqlConnection1.Close();

			// The new column lands at index 2 because the query returns exactly two columns, which
			// is why the loop writes Rows[i][2].
			dtShow.Columns.Add(new DataColumn("状态",typeof(string)));
            for (int i = 0; i < dtShow.Rows.Count; i++)
            {
                // Every row gets the same label because the query returns only rows whose status
                // is 'OP '.
                dtShow.Rows[i][2] = "OP.已审核";
            }



            // The table is kept in ViewState only when it has rows, but the grid is bound either
            // way.
            if (dtShow != null && dtShow.Rows.Count != 0)
			{
				ViewState.Add("dtShow",dtShow);
			}

			DataGridPro1.DataSource=dtShow;
			DataGridPro1.DataBind();

		}




		#endregion


		#region 在上方页显示，选择的单据号,使之可以进行查看




		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection , int iMouseClickedRowIndex) 
		{
			int iIndex=iMouseClickedRowIndex;
			// An index of -1 means no row was clicked, so the session and the frames are left
			// unchanged.
			if(iIndex==-1)
				return;

			// Cell 0 holds the order number, because 销售订单号 is the first column that Init adds.
			string strSelect=DataGridPro1.theDataGrid.Items[iIndex].Cells[0].Text.ToString().Trim();

			// The same order number is stored under two session keys, one named for the main frame
			// and one for the below frame.
			Session.Add("strSelectMain",strSelect);
			Session.Add("strSelectBelow",strSelect);

			Session.Add("strEnableButton","yes");

			// First submits the top frame's form, then points the main and below frames at their
			// pages so they reload with the new selection.
			JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].rework_top");

			JSUtil.ExecuteStartup(this," this.parent.document.frames[\"frame_main\"].location=\"rework_main.aspx\"");
			JSUtil.ExecuteStartup(this," this.parent.document.frames[\"frame_below\"].location=\"rework_below.aspx\"");

		}
	
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
		
			if(Session["uid"]==null||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			


			if (!IsPostBack)
			{
				// Three widths, one for each bound column in the order Init adds them.
				DataGridPro1.szColumnsWidth="70,70,60"; 
				//默认宽度 
			
				ShowAll();
			}
			
			// Attached on every request, including postbacks, because event subscriptions are not
			// kept between requests.
			this.DataGridPro1.functionSelectedIndexChangedEventHandler+= new DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);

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
			this.Init += new System.EventHandler(this.rework_left_Init);

		}
		#endregion

		private void rework_left_Init(object sender, System.EventArgs e)
		{
			System.Web.UI.WebControls.BoundColumn dgcol;


			string[] colwidth=new string[]{"销售订单号","单据日期","状态"};

			

			DataGridPro1.Align=DataGridPro.GridAlign.Full;
			DataGridPro1.bAllowMultiSelection=false;

			// HeaderText and DataField share each name, so the headers show the raw column names.
			for(int i=0;i<=colwidth.GetUpperBound(0);i++)
			{
				dgcol = new BoundColumn();
				dgcol.HeaderText=colwidth[i];
				dgcol.DataField=colwidth[i];
				DataGridPro1.theDataGrid.Columns.Add(dgcol);
			}

		}
	}
}
