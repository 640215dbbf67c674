/*
 * Lists rows for a start/end range taken from session and passes the picked row's key to the page
 * in the sibling frame_main frame. Page_Load uses the mystartnum/myendnum pair once and calls
 * ShowQueryResult, which runs CG_plan11_left_query and binds the open reader to DataGridPro1. The
 * Init handler builds the three grid columns and wires the selection event before Load runs.
 * Selecting a row emits script that points the plan11_main form at plan11_main.aspx with the key
 * as leftkey and submits it.
 */
namespace brametra.Purchase.Query
{
	// C# using block
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	/// plan11_left 继承于 System.Web.UI.Page
	/// </summary>
	public class plan11_left : System.Web.UI.Page
	{

		/// <summary>
		/// Built from BrametraSqlConnectionString; opened and closed inside each ShowQueryResult
		/// call.
		/// </summary>
		System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		private void ShowQueryResult(string startnum, string endnum)
		{
			System.Data.SqlClient.SqlCommand oSqlCmd = new System.Data.SqlClient.SqlCommand("CG_plan11_left_query",sqlConnection1);
			oSqlCmd.CommandType = System.Data.CommandType.StoredProcedure;
			// The timeout is in seconds, so the query may run for up to six minutes before it
			// fails.
			oSqlCmd.CommandTimeout = 360;

			/* 增加存储过程的参数 */
			oSqlCmd.Parameters.Add("@startnum", System.Data.SqlDbType.VarChar, 20);
			if(startnum.Equals(""))
			{
				oSqlCmd.Parameters["@startnum"].Value = "0";
			}
			else
			{
				oSqlCmd.Parameters["@startnum"].Value = startnum;
			}
			oSqlCmd.Parameters.Add("@endnum", System.Data.SqlDbType.VarChar, 20);
			if(endnum.Equals(""))
			{
				oSqlCmd.Parameters["@endnum"].Value = "0";
			}
			else
			{
				oSqlCmd.Parameters["@endnum"].Value = endnum;
			}


			// The reader and connection are closed even if ExecuteReader or DataBind throws.
			sqlConnection1.Open();
			System.Data.SqlClient.SqlDataReader myDataReader = null;
			try
			{
				myDataReader = oSqlCmd.ExecuteReader();
				this.DataGridPro1.DataSource = myDataReader;
				this.DataGridPro1.DataBind();
			}
			finally
			{
				if(myDataReader != null)
					myDataReader.Close();
				sqlConnection1.Close();
			}
		}


		/// <summary>
		/// The event arguments are not used, because the selection is read from DataGridPro1
		/// itself. When several rows are selected, only the first is used, and cell 0 is the first
		/// bound column.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			Session["Event"] = null;	// redirect 会执行 Event，所以清空

			// With nothing selected, no script is emitted and the main frame keeps what it shows.
			if(this.DataGridPro1.SelectedItemCount == 0)
				return;
			int iFirstSelectedItemIndex = this.DataGridPro1.GetFirstSelectedItemIndex();
			string szFirstSelectedItem = this.DataGridPro1.GetCellValue(this.DataGridPro1.theDataGrid.Items[iFirstSelectedItemIndex].Cells[0]);
			// The key is URL-encoded into the action URL as leftkey.
			JSUtil.ExecuteStartup(this,string.Format("parent.frames[\"frame_main\"].plan11_main.action=\"plan11_main.aspx?leftkey={0}\";",Server.UrlEncode(szFirstSelectedItem)));
			// The action assignment is registered before this submit, so the post goes to the URL
			// that carries leftkey.
			JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].plan11_main");
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// The query runs only when both keys are set. It then clears them, so later requests
			// on this page, such as the postback from a row selection, do not run it again.
			if(Session["mystartnum"] != null && Session["myendnum"] != null)
			{
				ShowQueryResult(Session["mystartnum"].ToString(),Session["myendnum"].ToString());
				Session["mystartnum"] = null;
				Session["myendnum"] = null;
			}
		}

		#region Web Form 设计器生成的代码

		protected override void OnInit(EventArgs e)
		{
			// InitializeComponent must run before base.OnInit raises Init, or plan11_left_Init
			// would not be attached in time to build the columns.
			this.InitializeComponent();
			base.OnInit(e);
		}

		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.plan11_left_Init);
		}

		private void plan11_left_Init(object sender, System.EventArgs e)
		{
			this.DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			System.Web.UI.WebControls.BoundColumn column;
			string[] headers = {"物料编号","物料名称","物料规格"};
			DataGridPro1.Align=  brametra.CustomControl.DataGridPro.GridAlign.Full;
			// GetUpperBound(0) is the last index, so the loop adds one column per header, three in
			// all.
			for (int i = 0; i <= (int)headers.GetUpperBound(0); i++)
			{
				column = new System.Web.UI.WebControls.BoundColumn();
				column.HeaderText=headers[i];
				// DataField is the header text, so the procedure's result columns must carry
				// exactly these names.
				column.DataField= headers[i] ;				
				DataGridPro1.theDataGrid.Columns.Add(column);
			}
			this.DataGridPro1.szColumnsWidth = "120,180,180";
		}


		#endregion
	}
}
