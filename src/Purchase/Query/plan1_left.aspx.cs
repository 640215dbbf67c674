/*
 * Lists document numbers in a range given through session and sends a chosen one to the page in
 * frame_main. Page_Load takes mystartdocno and myenddocno once, calls ShowQueryResult to run
 * CG_plan1_left_query into DataGridPro1, and clears both keys. The Init handler adds a single
 * bound column and attaches the selection event. A selection writes script that sets the
 * plan1_main form's action to plan1_main.aspx with the number as leftkey, then submits that form.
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
	/// plan1_left 继承于 System.Web.UI.Page
	/// </summary>
	public class plan1_left : System.Web.UI.Page
	{
		/// <summary>
		/// The connection is built once per page instance from the BrametraSqlConnectionString app
		/// setting, and ShowQueryResult opens and closes it on each call.
		/// </summary>
		System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		/// <summary>
		/// Both bounds are VarChar(9) parameters, and an empty bound is sent as "0". For example,
		/// ("", "") sends "0" and "0".
		/// </summary>
		private void ShowQueryResult(string startdocno, string enddocno)
		{
			System.Data.SqlClient.SqlCommand oSqlCmd = new System.Data.SqlClient.SqlCommand("CG_plan1_left_query",sqlConnection1);
			oSqlCmd.CommandType = System.Data.CommandType.StoredProcedure;
			// The timeout is in seconds, so it is six minutes.
			oSqlCmd.CommandTimeout = 360;

			/* 增加存储过程的参数 */
			oSqlCmd.Parameters.Add("@startdocno", System.Data.SqlDbType.VarChar, 9);
			if(startdocno.Equals(""))
			{
				oSqlCmd.Parameters["@startdocno"].Value = "0";
			}
			else
			{
				oSqlCmd.Parameters["@startdocno"].Value = startdocno;
			}
			oSqlCmd.Parameters.Add("@enddocno", System.Data.SqlDbType.VarChar, 9);
			if(enddocno.Equals(""))
			{
				oSqlCmd.Parameters["@enddocno"].Value = "0";
			}
			else
			{
				oSqlCmd.Parameters["@enddocno"].Value = enddocno;
			}


			// The reader is bound while the connection is open and closed before it; both are
			// closed even if ExecuteReader or DataBind throws.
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
		/// The handler ignores its arguments and asks DataGridPro1 for the selection. The first
		/// selected row's only column, cell 0, is the document number.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			Session["Event"] = null;	// redirect 会执行 Event，所以清空

			// With no row selected, nothing is sent to the main frame.
			if(this.DataGridPro1.SelectedItemCount == 0)
				return;
			int iFirstSelectedItemIndex = this.DataGridPro1.GetFirstSelectedItemIndex();
			string szFirstSelectedItem = this.DataGridPro1.GetCellValue(this.DataGridPro1.theDataGrid.Items[iFirstSelectedItemIndex].Cells[0]);
			// Server.UrlEncode keeps special characters in the number from breaking the query
			// string.
			JSUtil.ExecuteStartup(this,string.Format("parent.frames[\"frame_main\"].plan1_main.action=\"plan1_main.aspx?leftkey={0}\";",Server.UrlEncode(szFirstSelectedItem)));
			// This is registered after the action is set, so the submit goes to the URL that
			// carries leftkey.
			JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].plan1_main");
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// The query runs only when both keys are present. Clearing them means a later
			// postback, such as a selection, does not run the range query again.
			if(Session["mystartdocno"] != null && Session["myenddocno"] != null)
			{
				ShowQueryResult(Session["mystartdocno"].ToString(),Session["myenddocno"].ToString());
				Session["mystartdocno"] = null;
				Session["myenddocno"] = null;
			}
		}

		#region Web Form 设计器生成的代码

		protected override void OnInit(EventArgs e)
		{
			// InitializeComponent runs before base.OnInit, which raises Init, so plan1_left_Init
			// is attached in time to add the column.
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
			this.Init += new System.EventHandler(this.plan1_left_Init);
		}

		private void plan1_left_Init(object sender, System.EventArgs e)
		{
			this.DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			System.Web.UI.WebControls.BoundColumn column;
			string[] headers = {"销售订单号"};
			DataGridPro1.Align=  brametra.CustomControl.DataGridPro.GridAlign.Full;
			// GetUpperBound(0) is 0 here, so the loop runs once.
			for (int i = 0; i <= (int)headers.GetUpperBound(0); i++)
			{
				column = new System.Web.UI.WebControls.BoundColumn();
				column.HeaderText=headers[i];
				// The data field is the header text, so the procedure must return a column with
				// exactly that name.
				column.DataField= headers[i] ;				
				DataGridPro1.theDataGrid.Columns.Add(column);
			}
		}


		#endregion
	}
}
