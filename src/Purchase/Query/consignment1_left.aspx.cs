/*
 * Lists the materials in a chosen range in a grid, and when a row is selected, has the main frame
 * show that material's details. The range and type are read once from session keys that
 * consignment_frame sets for its first tab. After use they are cleared, and the type is copied to
 * ViewState so later row selections can still send it. At Init the grid columns are built and the
 * selection handler is attached.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using brametra.CustomControl;

namespace brametra.Purchase.Query
{
	/// <summary>
	/// consignment1_left 的摘要说明。
	/// </summary>
	public class consignment1_left : System.Web.UI.Page
	{
		/// <summary>
		/// Each page instance has its own connection; ShowQueryResult opens it and closes it again
		/// around a single query.
		/// </summary>
		SqlConnection sqlConnection1=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected brametra.CustomControl.DataGridPro DataGridPro1;
	

		private void ShowQueryResult(string startmaterialnum, string endmaterialnum, string type)
		{
			SqlCommand sqlCommand1 =new SqlCommand("CG_consignment1_left_query",sqlConnection1);
			sqlCommand1.CommandType = System.Data.CommandType.StoredProcedure;
			sqlCommand1.CommandTimeout = 360;
			sqlCommand1.Parameters.Add("@startmaterialnum",System.Data.SqlDbType.VarChar,20);
			// An empty start or end material is sent as the text "0", not as DBNull, so the stored
			// procedure must treat "0" as "no bound".
			if (startmaterialnum.Equals(""))
			{
				sqlCommand1.Parameters["@startmaterialnum"].Value = "0";
			}
			else
			{
				sqlCommand1.Parameters["@startmaterialnum"].Value=startmaterialnum;
			}
			
			sqlCommand1.Parameters.Add("@endmaterialnum",System.Data.SqlDbType.VarChar,20);
			if (endmaterialnum.Equals(""))
			{
				sqlCommand1.Parameters["@endmaterialnum"].Value = "0";
			}
			else
			{
				sqlCommand1.Parameters["@endmaterialnum"].Value = endmaterialnum;
			}
			
			sqlCommand1.Parameters.Add("@type",System.Data.SqlDbType.Int);
			// type arrives as text, for example "1" from SelectedIndex+1 on the frame page, and is
			// assigned to an Int parameter.
			sqlCommand1.Parameters["@type"].Value = type;
			sqlCommand1.Connection.Open();
			// The grid is bound straight to the open reader, so the binding must read all rows
			// before the reader and the connection are closed on the next lines.
			SqlDataReader sqlDataReader1=sqlCommand1.ExecuteReader();
			this.DataGridPro1.DataSource=sqlDataReader1;
			this.DataGridPro1.DataBind();
			sqlDataReader1.Close();
			sqlCommand1.Connection.Close();
		}
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[]         arr_bSelection,int  iMouseClickedRowIndex)
		{
			// Session["Event"] is cleared on every selection change, including when nothing is
			// selected.
			Session["Event"] = null;
			if (DataGridPro1.SelectedItemCount == 0)
				return;

			string strs;
			// Only the first selected row counts; the material number comes from its first cell,
			// the "物料编号" column.
			int i = DataGridPro1.GetFirstSelectedItemIndex();
			strs = DataGridPro1.GetCellValue(((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0]);
			// Sets the main frame's form action to consignment1_main.aspx, with the URL-encoded
			// material as leftkey and the type. The next line then submits that form. The type
			// comes from ViewState because the session copy was nulled on the load that ran the
			// query.
			JSUtil.ExecuteStartup(this,string.Format("parent.frames[\"frame_main\"].consignment1_main.action=\"consignment1_main.aspx?leftkey={0}&type={1}\";", HttpUtility.UrlEncode(strs),HttpUtility.UrlEncode(ViewState["mytype"].ToString())));
			JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].consignment1_main");
		}

		private void Page_Load(object sender, System.EventArgs e)
		{																	
			// The query runs only when all three keys are present. Since they are nulled right
			// after use, later postbacks such as row selections do not query again.
			if (Session["mystartMaterialNum"] != null &&
				Session["myendMaterialNum"] != null &&
				Session["mytype"] !=null)
			{
				ViewState["mytype"] = Session["mytype"].ToString();
				ShowQueryResult(Session["mystartMaterialNum"].ToString(), Session["myendMaterialNum"].ToString(),Session["mytype"].ToString());
				Session["mystartMaterialNum"] = null;
				Session["myendMaterialNum"] = null;
				Session["mytype"] = null;
			}
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent must run before base.OnInit, or consignment1_left_Init would be
		/// subscribed too late to be raised.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new EventHandler(this.consignment1_left_Init);
		}
		#endregion

		private void consignment1_left_Init(object sender, EventArgs e)
		{
			// Attaches the selection handler and builds the columns during Init, so they exist
			// before view state and postback events are processed.
			DataGridPro1.functionSelectedIndexChangedEventHandler += new DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			BoundColumn myBoundColumn;
			string[] myStr={"物料编号","物料名称","物料规格" };
			DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
			for (int i = 0; i <= myStr.GetUpperBound(0); i++)
			{
				myBoundColumn = new BoundColumn();
				myBoundColumn.HeaderText = myStr[i];
				// The header text doubles as the DataField, so the stored procedure's result
				// columns must carry exactly these names.
				myBoundColumn.DataField = myStr[i];
				DataGridPro1.theDataGrid.Columns.Add(myBoundColumn);
			}
			// Three widths, one per column in the order of myStr.
			DataGridPro1.szColumnsWidth = "100,180,180";
		}
	}
}
