/*
 * Lists purchase order numbers in a left frame and drives the main frame from the row the user
 * picks. On load it reads a start and end value left in session under mystartdocno and myenddocno.
 * It runs the CG_lock3_left_query stored procedure with them, binds the rows to DataGridPro1 and
 * clears both keys. Picking a row emits client script that points the main frame's lock3_main form
 * at lock3_main.aspx, with the picked order number in leftkey, and submits it.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;

namespace brametra.Purchase.Query
{
	public class lock3_left : System.Web.UI.Page
	{
		#region Init

		/// <summary>
		/// Initialize the DataGridPro
		/// </summary>
		private void lock3_left_Init(object sender, System.EventArgs e)
		{
			// Attached during Init, before postback events are raised, so row clicks reach
			// DataGridPro1_OnSelectionChanged.
			DataGridPro1.functionSelectedIndexChangedEventHandler+=new DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			string[] strHeader={"采购订单号"};
			DataGridPro1.Align=DataGridPro.GridAlign.Full;
			for (int i=0;i<=strHeader.GetUpperBound(0);i++) 
			{
				System.Web.UI.WebControls.BoundColumn column=new System.Web.UI.WebControls.BoundColumn();
				column.HeaderText=strHeader[i];
				// DataField equals the header text, so the stored procedure must return a column
				// named exactly like this header string.
				column.DataField=strHeader[i];
				DataGridPro1.theDataGrid.Columns.Add(column);	
			}		
		}

		override protected void OnInit(EventArgs e)
		{
			// InitializeComponent must run before base.OnInit, because base.OnInit raises Init and
			// lock3_left_Init has to be attached by then.
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.lock3_left_Init);
		}
		#endregion

		#region Event Handler
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			Session["Event"]=null;
			// With no row selected nothing is sent to the main frame.
			if(DataGridPro1.SelectedItemCount==0) return;
			string myDocno;
			int	iCount=DataGridPro1.GetFirstSelectedItemIndex();
			// Only the first selected row counts, and its first cell holds the order number.
			myDocno=DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[iCount].Cells[0]);
			// The value is URL-encoded so spaces or & in it survive inside the leftkey query
			// string.
			JSUtil.ExecuteStartup(this,string.Format("parent.frames[\"frame_main\"].lock3_main.action=\"lock3_main.aspx?leftkey={0}\";",Server.UrlEncode(myDocno)));
			JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].lock3_main");
		}
		#endregion

		#region Query Method
		/// <summary>
		/// 加锁管理查询
		/// </summary>
		SqlConnection sqlConnection1=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		private void ShowQueryResult(string startdocno,string enddocno)
		{
			SqlCommand sqlSelectCommand1=new SqlCommand("CG_lock3_left_query",sqlConnection1);
			sqlSelectCommand1.CommandType=CommandType.StoredProcedure;
			sqlSelectCommand1.CommandTimeout=360;

			// Document-number bounds hold up to 9 characters here, against 20 in the lock2 left
			// frame.
			sqlSelectCommand1.Parameters.Add("@startdocno",SqlDbType.NVarChar,9);
			if (startdocno.Equals(""))
			{
				// An empty bound is sent as the string "0", not NULL.
				sqlSelectCommand1.Parameters["@startdocno"].Value="0";
			} 
			else
			{
				sqlSelectCommand1.Parameters["@startdocno"].Value=startdocno;
			}

			sqlSelectCommand1.Parameters.Add("@enddocno",SqlDbType.NVarChar,9);
			if (enddocno.Equals(""))
			{
				sqlSelectCommand1.Parameters["@enddocno"].Value="0";
			} 
			else
			{
				sqlSelectCommand1.Parameters["@enddocno"].Value=enddocno;
			}

			sqlSelectCommand1.Connection.Open();
			SqlDataReader dataReader=sqlSelectCommand1.ExecuteReader();
			this.DataGridPro1.DataSource=dataReader;
			this.DataGridPro1.DataBind();
			dataReader.Close();
			sqlSelectCommand1.Connection.Close();
		}
		#endregion

		#region Page_Load使用方式
		private void Page_Load(object sender, System.EventArgs e)
		{
			// The query runs only when both keys are set, and clearing them afterwards keeps later
			// postbacks, such as row clicks, from rebinding the grid.
			if (Session["mystartdocno"] != null && Session["myenddocno"] != null)
			{
				ShowQueryResult(Session["mystartdocno"].ToString(),Session["myenddocno"].ToString());
				Session["mystartdocno"]=null;
				Session["myenddocno"]=null;
			}
		}
		#endregion

		protected brametra.CustomControl.DataGridPro DataGridPro1;
	}
}
