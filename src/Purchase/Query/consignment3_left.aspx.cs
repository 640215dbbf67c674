/*
 * Lists sales order numbers for a range held in session state and sends the chosen row to the main
 * frame. Page_Load runs the range query only when the start, end and type session keys are all
 * set, then clears them and keeps the type in ViewState. Init builds the single grid column and
 * hooks the selection handler. On a selection, the handler emits script that sets the main frame
 * form's action to the detail page with the row key and type, then submits it.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using brametra;
using brametra.CustomControl;

namespace brametra.Purchase.Query
{
	/// <summary>
	/// consignment3_left 的摘要说明。
	/// </summary>
	public class consignment3_left : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// All ShowQueryResult calls on this page instance share this connection; each call opens
		/// and closes it.
		/// </summary>
		private SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		
		/// <summary>
		/// Streams the stored procedure's rows into the grid through a reader. An empty bound is
		/// passed as the text "0" rather than a database null.
		/// </summary>
		private void ShowQueryResult(string startsalesordernum,string endsalesordernum,string type)
		{
			
			SqlCommand myCommand = new SqlCommand("CG_consignment3_left_query", sqlConnection1);
			myCommand.CommandType = CommandType.StoredProcedure;
			// Timeout is in seconds: six minutes instead of SqlCommand's 30-second default.
			myCommand.CommandTimeout = 360;
			
			myCommand.Parameters.Add("@startsalesordernum", SqlDbType.NVarChar,9);
			if(startsalesordernum.Equals(""))
			{
				myCommand.Parameters["@startsalesordernum"].Value = "0";
			}
			else
			{
				myCommand.Parameters["@startsalesordernum"].Value = startsalesordernum;
			}
			
			myCommand.Parameters.Add("@endsalesordernum", SqlDbType.NVarChar,9);
			if(endsalesordernum.Equals(""))
			{
				myCommand.Parameters["@endsalesordernum"].Value = "0";
			}
			else
			{
				myCommand.Parameters["@endsalesordernum"].Value = endsalesordernum;
			}
			

			myCommand.Parameters.Add("@type", SqlDbType.Int,1);
			myCommand.Parameters["@type"].Value = type;

			myCommand.Connection.Open();
			SqlDataReader myReader = myCommand.ExecuteReader();

			DataGridPro1.DataSource = myReader;
			DataGridPro1.DataBind();
			// DataBind has read the reader to its end, so it is closed before the connection.
			myReader.Close();
			myCommand.Connection.Close();
		}

		/// <summary>
		/// Takes only the first selected row, reading its key from cell 0, the one bound column.
		/// For key S7 and saved type 1, the action becomes
		/// consignment3_main.aspx?leftkey=S7&amp;type=1.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[]  arr_bSelection, int iMouseClickedRowIndex)
		{
			Session["Event"]=null;
			// With no row selected, the main frame is left untouched.
			if (DataGridPro1.SelectedItemCount==0)return;
			string strLeftKey;
			int index=DataGridPro1.GetFirstSelectedItemIndex();
			strLeftKey=DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[index].Cells[0]);
			
			// Only the key is URL-encoded; the type goes in as stored.
			JSUtil.ExecuteStartup(this, string.Format("parent.frames[\"frame_main\"].consignment3_main.action=\"consignment3_main.aspx?leftkey={0}&type={1}\";", Server.UrlEncode(strLeftKey),this.ViewState["mytype"].ToString()));
			// Must follow the action change so the form posts to the new URL.
			JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].consignment3_main");
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["mystartsalesOrderNum"] != null && Session["myendsalesOrderNum"] != null && Session["mytype"] != null)
			{
				// Copied to ViewState because the session value is cleared below, and selection
				// postbacks later need it.
				this.ViewState["mytype"] = Session["mytype"].ToString();
				ShowQueryResult(Session["mystartsalesOrderNum"].ToString(),Session["myendsalesOrderNum"].ToString(),Session["mytype"].ToString());
				// Clearing the keys limits the query to one run per set of values; later loads
				// skip it.
				Session["mystartsalesOrderNum"] = null;
				Session["myendsalesOrderNum"] = null;
				Session["mytype"] = null;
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
			this.Init += new System.EventHandler(this.consignment3_left_Init);
		}
		#endregion

		private void consignment3_left_Init(object sender, System.EventArgs e)
		{
			// Hooked in Init so it exists before postback events are raised.
			this.DataGridPro1.functionSelectedIndexChangedEventHandler+=new DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			
			BoundColumn boundColumn;
			string[] arrCaption = new string[]{ 
				"销售订单号",
};
			DataGridPro1.Align = DataGridPro.GridAlign.Full;
			for (int i=0 ; i <= arrCaption.GetUpperBound(0) ; i++) 
			{
				boundColumn = new BoundColumn();
				boundColumn.HeaderText = arrCaption[i];
				// The caption doubles as the DataField, so the procedure must return a column with
				// exactly this name.
				boundColumn.DataField = arrCaption[i];
				this.DataGridPro1.theDataGrid.Columns.Add(boundColumn);
			}
		}
	}
}
