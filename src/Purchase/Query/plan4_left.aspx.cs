/*
 * Fills a one-column grid of order numbers from the CG_plan4_left_query stored procedure and
 * passes the chosen number to the page in frame_main. Page_Load runs the query only when both
 * range values are in session, then removes them, so each pair is queried once. Init attaches the
 * grid's selection handler and builds the column. A row click emits script that points the
 * plan4_main form at plan4_main.aspx with the number in the leftkey query string and submits it,
 * which makes that page show the order's detail lines.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;


namespace brametra.Purchase.Query
{
	/// <summary>
	/// 采购计划执行情况(明细)
	/// </summary>
	public class plan4_left : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Opened and closed only inside ShowQueryResult; each page instance creates its own
		/// connection from the configured string.
		/// </summary>
		SqlConnection sqlConnection1=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
	
	
		/// <summary>
		/// 显示查询结果
		/// </summary>
		/// <param name="startdocno"></param>
		/// <param name="enddocno"></param>
		private void ShowQueryResult(string startdocno,string enddocno)
		{
			//***********************调用plan4_left_query***********************************
			///调用存储过程plan4_left_query
			SqlCommand sqlCommand1=new SqlCommand("CG_plan4_left_query",sqlConnection1);

			sqlCommand1.CommandType=CommandType.StoredProcedure;
			sqlCommand1.CommandTimeout = 360;

			///分配参数
			sqlCommand1.Parameters.Add("@startdocno",SqlDbType.NVarChar,9);

			// An empty bound is sent as the string "0", not as null. For example, start "" and end
			// "SO123" reach the procedure as "0" and "SO123". The declared size of 9 caps the
			// value that is sent.
			if(startdocno.Equals(""))
			{
				sqlCommand1.Parameters["@startdocno"].Value="0";
			}
			else
			{
				sqlCommand1.Parameters["@startdocno"].Value=startdocno;
			}
			
			sqlCommand1.Parameters.Add("@enddocno",SqlDbType.NVarChar,9);

			if(enddocno.Equals(""))
			{
				sqlCommand1.Parameters["@enddocno"].Value="0";
			}
			else
			{
				sqlCommand1.Parameters["@enddocno"].Value=enddocno;
			}
	
			sqlCommand1.Connection.Open();
			SqlDataReader sqlDataReader1;
			sqlDataReader1=sqlCommand1.ExecuteReader();
			
			///显示数据
			DataGridPro1.DataSource=sqlDataReader1;
			DataGridPro1.DataBind();
			// The reader is closed after DataBind has read its rows, and the connection is closed
			// after that.
			sqlDataReader1.Close();
			
			sqlCommand1.Connection.Close();
			//***********************调用plan4_left_query***********************************
		}

		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{	
			string strs1;
			int intindex;

			///当点击自动提交时清空Event值
			Session["Event"]=null;
			///行数为0时,返回
			if(DataGridPro1.SelectedItemCount==0)
			{
				return;
			}
			///选择第一行数据
			intindex=DataGridPro1.GetFirstSelectedItemIndex();
			// Cell 0 is the only bound column. It is read from the first selected row, even when
			// several rows are selected.
			strs1=DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[intindex].Cells[0]);
			//传递单据编号到右边框架页
			JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main\"].plan4_main.action=\"plan4_main.aspx?leftkey="+Server.UrlEncode(strs1)+"\";");
			JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].plan4_main");
			
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["mystartdocno"]!=null && Session["myenddocno"]!=null)
			{
				ShowQueryResult(Session["mystartdocno"].ToString(),Session["myenddocno"].ToString());
				Session["mystartdocno"]=null;
				Session["myenddocno"]=null;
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
			this.Init+=new EventHandler(plan4_left_Init);

		}
		#endregion
		private void plan4_left_Init(object sender, EventArgs e)
		{
			// Attached in Init, which runs on every request, because delegate wiring is not kept
			// between requests.
			DataGridPro1.functionSelectedIndexChangedEventHandler+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			
			BoundColumn myBoundColumn;
			string[] strs;

			// 为datagrid1增加表头
			strs=new String[1];
			strs[0]="销售订单号";
			
			DataGridPro1.Align=CustomControl.DataGridPro.GridAlign.Full;
			
			for (int i=0;i<=strs.GetUpperBound(0);i++)
			{
				myBoundColumn=new BoundColumn();
				myBoundColumn.HeaderText=strs[i];
				// DataField equals the header text, so the procedure must return a column with
				// exactly that name or DataBind throws.
				myBoundColumn.DataField=strs[i];
				DataGridPro1.theDataGrid.Columns.Add(myBoundColumn);
			}
		}
	}
}
