/*
 * Lists suppliers for a code range held in session state and sends the chosen supplier to the main
 * frame. Page_Load runs the range query only when the start, end and type session keys are all
 * set, then clears them and keeps the type in ViewState. Init builds three grid columns and
 * attaches the selection handler. On a selection, the handler writes script that points the main
 * frame's form at the detail page, with the first column's value and the type, and submits it.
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
	/// consignment4_left 的摘要说明。
	/// </summary>
	public class consignment4_left : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// This connection is shared by ShowQueryResult calls on this page instance and is opened
		/// and closed within each call.
		/// </summary>
		private SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		
		/// <summary>
		/// Binds the stored procedure's rows to the grid through a reader. The bounds are sized to
		/// eight characters, and an empty one is sent as the text "0", not a database null.
		/// </summary>
		private void ShowQueryResult(string startprovider,string endprovider,string type)
		{
			
			SqlCommand myCommand = new SqlCommand("CG_consignment4_left_query", sqlConnection1);
			myCommand.CommandType = CommandType.StoredProcedure;
			// In seconds: six minutes against SqlCommand's default of 30 seconds.
			myCommand.CommandTimeout = 360;
			
			myCommand.Parameters.Add("@startprovider", SqlDbType.NVarChar,8);
			if(startprovider.Equals(""))
			{
				myCommand.Parameters["@startprovider"].Value = "0";
			}
			else
			{
				myCommand.Parameters["@startprovider"].Value = startprovider;
			}
			
			myCommand.Parameters.Add("@endprovider", SqlDbType.NVarChar,8);
			if(endprovider.Equals(""))
			{
				myCommand.Parameters["@endprovider"].Value = "0";
			}
			else
			{
				myCommand.Parameters["@endprovider"].Value = endprovider;
			}
			

			myCommand.Parameters.Add("@type", SqlDbType.Int,1);
			myCommand.Parameters["@type"].Value = type;

			myCommand.Connection.Open();
			SqlDataReader myReader = myCommand.ExecuteReader();

			DataGridPro1.DataSource = myReader;
			DataGridPro1.DataBind();
			// DataBind has consumed the reader, so it is closed before the connection.
			myReader.Close();
			myCommand.Connection.Close();
		}

		/// <summary>
		/// Only the first selected row counts, and cell 0 holds the first of the three columns. For
		/// code V01 and type 3, the action becomes consignment4_main.aspx?leftkey=V01&amp;type=3.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[]  arr_bSelection, int iMouseClickedRowIndex)
		{
			Session["Event"]=null;
			// Nothing selected: the main frame stays as it is.
			if (DataGridPro1.SelectedItemCount==0)return;
			string strLeftKey;
			int index=DataGridPro1.GetFirstSelectedItemIndex();
			strLeftKey=DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[index].Cells[0]);
			
			// The key is URL-encoded; the type is inserted as kept in ViewState.
			JSUtil.ExecuteStartup(this, string.Format("parent.frames[\"frame_main\"].consignment4_main.action=\"consignment4_main.aspx?leftkey={0}&type={1}\";", Server.UrlEncode(strLeftKey),this.ViewState["mytype"].ToString()));
			// Follows the action change so the submit targets the new URL.
			JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].consignment4_main");
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["mystartProvider"] != null && Session["myendProvider"] != null && Session["mytype"] != null)
			{
				// The type is held in ViewState because the session copy is cleared below, and
				// later selection postbacks need it.
				this.ViewState["mytype"] = Session["mytype"].ToString();
				ShowQueryResult(Session["mystartProvider"].ToString(),Session["myendProvider"].ToString(),Session["mytype"].ToString());
				// Clearing the keys runs the query once per set of values; later loads skip it.
				Session["mystartProvider"] = null;
				Session["myendProvider"] = null;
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
			this.Init += new System.EventHandler(this.consignment4_left_Init);
		}
		#endregion

		private void consignment4_left_Init(object sender, System.EventArgs e)
		{
			// Attached in Init so it is ready before postback events are raised.
			this.DataGridPro1.functionSelectedIndexChangedEventHandler+=new DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			
			BoundColumn boundColumn;
			string[] arrCaption = new string[]{ 
				"供应商",
				"供应商简称",
				"供应商名称"
			};
			DataGridPro1.Align = DataGridPro.GridAlign.Full;
			for (int i=0 ; i <= arrCaption.GetUpperBound(0) ; i++) 
			{
				boundColumn = new BoundColumn();
				boundColumn.HeaderText = arrCaption[i];
				// Each caption is also the DataField, so the procedure's columns must bear these
				// exact names.
				boundColumn.DataField = arrCaption[i];
				this.DataGridPro1.theDataGrid.Columns.Add(boundColumn);
			}
		}
	}
}
