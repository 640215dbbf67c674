/*
 * Lists purchase order numbers for a range held in session state and sends the chosen row to the
 * main frame. Page_Load runs the range query only when all three session keys are set, then clears
 * them and keeps just the type in ViewState. Init builds the single grid column and attaches the
 * selection handler. On a selection, the handler writes script that points the main frame's form
 * at the detail page, with the row key and saved type in the URL, and submits that form.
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
	/// consignment2_left 的摘要说明。
	/// </summary>
	public class consignment2_left : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Every ShowQueryResult call on this page instance uses this connection. Each call opens
		/// it and closes it again.
		/// </summary>
		private SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
	
		/// <summary>
		/// Binds the stored procedure's rows to the grid through a forward-only reader. An empty
		/// start or end bound is sent as the text "0", not as a database null.
		/// </summary>
		private void ShowQueryResult(string startordernum,string endordernum,string type)
		{
			
			SqlCommand myCommand = new SqlCommand("CG_consignment2_left_query", sqlConnection1);
			myCommand.CommandType = CommandType.StoredProcedure;
			// The timeout is in seconds, so the procedure gets six minutes instead of SqlCommand's
			// default of 30 seconds.
			myCommand.CommandTimeout = 360;
			
			myCommand.Parameters.Add("@startordernum", SqlDbType.NVarChar,9);
			if(startordernum.Equals(""))
			{
				myCommand.Parameters["@startordernum"].Value = "0";
			}
			else
			{
				myCommand.Parameters["@startordernum"].Value = startordernum;
			}
			
			myCommand.Parameters.Add("@endordernum", SqlDbType.NVarChar,9);
			if(endordernum.Equals(""))
			{
				myCommand.Parameters["@endordernum"].Value = "0";
			}
			else
			{
				myCommand.Parameters["@endordernum"].Value = endordernum;
			}
			

			myCommand.Parameters.Add("@type", SqlDbType.Int,1);
			myCommand.Parameters["@type"].Value = type;

			myCommand.Connection.Open();
			SqlDataReader myReader = myCommand.ExecuteReader();

			DataGridPro1.DataSource = myReader;
			DataGridPro1.DataBind();
			// DataBind has already read the reader to the end, so it can be closed here, before
			// its connection.
			myReader.Close();
			myCommand.Connection.Close();
		}

		/// <summary>
		/// Only the first selected row is used, even when several are selected. Cell 0 is the
		/// page's one bound column. With key A1 and saved type 2, the script sets the action to
		/// consignment2_main.aspx?leftkey=A1&amp;type=2.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[]  arr_bSelection, int iMouseClickedRowIndex)
		{
			Session["Event"]=null;
			// With nothing selected, the main frame keeps what it already shows.
			if (DataGridPro1.SelectedItemCount==0)return;
			string strLeftKey;
			int index=DataGridPro1.GetFirstSelectedItemIndex();
			strLeftKey=DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[index].Cells[0]);
			
			// The key is URL-encoded; the type is inserted as stored in ViewState.
			JSUtil.ExecuteStartup(this, string.Format("parent.frames[\"frame_main\"].consignment2_main.action=\"consignment2_main.aspx?leftkey={0}&type={1}\";", Server.UrlEncode(strLeftKey),this.ViewState["mytype"].ToString()));
			// Runs after the action is set, so the submit goes to the new URL.
			JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].consignment2_main");
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["mystartOrderNum"] != null && Session["myendOrderNum"] != null && Session["mytype"] != null)
			{
				// The type is kept in ViewState because the session copy is cleared below, and
				// later selection postbacks still need it.
				this.ViewState["mytype"] = Session["mytype"].ToString();
				ShowQueryResult(Session["mystartOrderNum"].ToString(),Session["myendOrderNum"].ToString(),Session["mytype"].ToString());
				// Clearing the keys means the query runs once per set of values; later loads skip
				// it.
				Session["mystartOrderNum"] = null;
				Session["myendOrderNum"] = null;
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
			this.Init += new System.EventHandler(this.consignment2_left_Init);
		}
		#endregion

		private void consignment2_left_Init(object sender, System.EventArgs e)
		{
			// Attached during Init so the handler is in place before postback events are raised.
			this.DataGridPro1.functionSelectedIndexChangedEventHandler+=new DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			
			BoundColumn boundColumn;
			string[] arrCaption = new string[]{ 
				"采购订单号",
};
			DataGridPro1.Align = DataGridPro.GridAlign.Full;
			for (int i=0 ; i <= arrCaption.GetUpperBound(0) ; i++) 
			{
				boundColumn = new BoundColumn();
				boundColumn.HeaderText = arrCaption[i];
				// The caption also serves as the DataField, so the procedure's result column must
				// carry exactly that name.
				boundColumn.DataField = arrCaption[i];
				this.DataGridPro1.theDataGrid.Columns.Add(boundColumn);
			}
		}
	}
}
