/*
 * Lists rows from CG_plan12_left_query for a start/end range left in session and sends a selected
 * row's key to the frame_main page. Page_Load runs the query once per session hand-off and then
 * clears the keys. The Init handler adds three columns and hooks the selection event. The
 * selection handler sets the plan12_main form's action with a URL-encoded leftkey and submits it.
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
	/// plan12_left 继承于 System.Web.UI.Page
	/// </summary>
	public class plan12_left : System.Web.UI.Page
	{

		/// <summary>
		/// The connection is created per page instance from the BrametraSqlConnectionString app
		/// setting and is opened and closed inside ShowQueryResult.
		/// </summary>
		System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		/// <summary>
		/// Binds the reader while the connection is open, then closes the reader and the
		/// connection.
		/// </summary>
		private void ShowQueryResult(string startnum, string endnum)
		{
			System.Data.SqlClient.SqlCommand oSqlCmd = new System.Data.SqlClient.SqlCommand("CG_plan12_left_query",sqlConnection1);
			oSqlCmd.CommandType = System.Data.CommandType.StoredProcedure;
			oSqlCmd.CommandTimeout = 360;

			/* 增加存储过程的参数 */
			oSqlCmd.Parameters.Add("@startnum", System.Data.SqlDbType.VarChar, 20);
			// An empty start or end bound is replaced by the text "0". For example, ("", "") sends
			// "0" for both parameters.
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


			sqlConnection1.Open();
			System.Data.SqlClient.SqlDataReader myDataReader = oSqlCmd.ExecuteReader();
			this.DataGridPro1.DataSource = myDataReader;
			this.DataGridPro1.DataBind();
			myDataReader.Close();
			sqlConnection1.Close();
		}


		/// <summary>
		/// Only the first selected row matters, and its cell 0 value becomes the key. The
		/// delegate's arguments are not read.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			Session["Event"] = null;	// redirect 会执行 Event，所以清空

			if(this.DataGridPro1.SelectedItemCount == 0)
				return;
			int iFirstSelectedItemIndex = this.DataGridPro1.GetFirstSelectedItemIndex();
			string szFirstSelectedItem = this.DataGridPro1.GetCellValue(this.DataGridPro1.theDataGrid.Items[iFirstSelectedItemIndex].Cells[0]);
			// Server.UrlEncode keeps characters such as & or spaces in the key from breaking the
			// leftkey query string.
			JSUtil.ExecuteStartup(this,string.Format("parent.frames[\"frame_main\"].plan12_main.action=\"plan12_main.aspx?leftkey={0}\";",Server.UrlEncode(szFirstSelectedItem)));
			JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].plan12_main");
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Both session keys must be non-null before ToString is called. Clearing them
			// afterwards stops postbacks from rerunning the range query.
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
			// InitializeComponent runs before base.OnInit so the Init handler is attached when
			// Init is raised.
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
			this.Init += new System.EventHandler(this.plan12_left_Init);
		}

		private void plan12_left_Init(object sender, System.EventArgs e)
		{
			this.DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			System.Web.UI.WebControls.BoundColumn column;
			string[] headers = {"物料编号","物料名称","物料规格"};
			DataGridPro1.Align=  brametra.CustomControl.DataGridPro.GridAlign.Full;
			for (int i = 0; i <= (int)headers.GetUpperBound(0); i++)
			{
				column = new System.Web.UI.WebControls.BoundColumn();
				column.HeaderText=headers[i];
				// Each column binds to a result field with the same name as its header.
				column.DataField= headers[i] ;				
				DataGridPro1.theDataGrid.Columns.Add(column);
			}
		}


		#endregion
	}
}
