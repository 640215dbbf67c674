/*
 * Fills the left frame's grid of order numbers and, when a row is picked, drives the two main
 * frames. The first request lists everything through one stored procedure. When a query range
 * waits in session under myQueryCondition1 and myQueryCondition2, it is moved into view state,
 * cleared from session and used to rebind the grid through a range procedure. A selection passes
 * the first cell's value to onofforder1_main1 in the query string and to onofforder1_main2 through
 * session, then submits both frames' forms. Columns and handlers are set up in Init, before Load
 * binds any data.
 */
namespace brametra.Purchase.Order
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	/// onofforder1_left 的摘要说明。
	/// </summary>
	public class onofforder1_left : System.Web.UI.Page
	{
		/// <summary>
		/// Shared by ShowAll and ShowQueryResult, each of which opens and closes it around one
		/// reader.
		/// </summary>
		private SqlConnection sqlConnection1 = new SqlConnection( System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"] );
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		private void ShowAll()
		{
			SqlCommand SP = new SqlCommand("CG_onofforder1_left_showall",this.sqlConnection1);
			SP.CommandType = CommandType.StoredProcedure;
			
			SP.Connection.Open();

			SqlDataReader theReader = SP.ExecuteReader();
			
			// The grid binds straight from the open reader, so the reader and connection may only
			// be closed after DataBind returns.
			DataGridPro1.DataSource = theReader;
			DataGridPro1.DataBind();

			theReader.Close();
			SP.Connection.Close();
		}

		#region ShowQueryResult ---->  显示查询结果
		private void ShowQueryResult(string strs1,string strs2)
		{

			SqlCommand QuereyResult = new SqlCommand("CG_onofforder1_left_query",this.sqlConnection1);
			QuereyResult.CommandType = CommandType.StoredProcedure;
			
			QuereyResult.Parameters.Add("@ordernum1", SqlDbType.NVarChar,9);
			// Empty bounds are sent as the string "0", the same convention as the query dialog.
			if(strs1.Equals(""))
			{
				QuereyResult.Parameters["@ordernum1"].Value = "0";
			}
			else
			{
				QuereyResult.Parameters["@ordernum1"].Value = strs1;
			}

			QuereyResult.Parameters.Add("@ordernum2", SqlDbType.NVarChar,9);
			if(strs2.Equals(""))
			{
				QuereyResult.Parameters["@ordernum2"].Value = "0";
			}
			else
			{
				QuereyResult.Parameters["@ordernum2"].Value = strs2;
			}
			
			
			QuereyResult.Connection.Open();

			SqlDataReader theReader = QuereyResult.ExecuteReader();
			
			DataGridPro1.DataSource = theReader;
			DataGridPro1.DataBind();

			theReader.Close();
			QuereyResult.Connection.Close();
		}
		#endregion

		private void DataGridPro1_ItemDataBound(object sender,DataGridItemEventArgs e)
		{
		}


		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			// Event is cleared on every selection change, even when no row ends up selected.
			Session["Event"] = null;
			// With no row selected the main frames are not refreshed and keep their current
			// content.
			if(DataGridPro1.SelectedItemCount==0)
			{
				return;
			}
			
			string storagenum;
			
			// With several rows selected, only the first one is used.
			int iSelIndex = this.DataGridPro1.GetFirstSelectedItemIndex();

			// Cell 0 is the single column built in Init, so it holds the order number.
			storagenum=this.DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[iSelIndex].Cells[0]);

			// main1 gets the key in its query string, where onofforder1_main1 reads it as leftkey.
			JSUtil.ExecuteStartup(this,String.Format("parent.frames[\"frame_main1\"].onofforder1_main1.action=\"onofforder1_main1.aspx?leftkey={0}\";",storagenum));
			JSUtil.SubmitForm(this,"parent.frames[\"frame_main1\"].onofforder1_main1");

			// main2 gets the same key through session instead of its URL.
			Session.Add("leftkey2",storagenum);
			
			JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main2\"].onofforder1_main2.action=\"onofforder1_main2.aspx\";");
			JSUtil.SubmitForm(this,"parent.frames[\"frame_main2\"].onofforder1_main2");
		
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// A request without a non-empty uid in session goes to the login page, and
			// Response.End stops the rest of the page.
			if(Session["uid"]==null || Session["uid"].ToString()=="" )
			{
				this.Response.Redirect(this.Request.ApplicationPath  + "/PleaseLogin.aspx");
				Response.End();
				return;
			}

			// On a first request that also carries a query range, ShowAll binds first and
			// ShowQueryResult then rebinds, so the grid ends up showing the range.
			if(!IsPostBack)
			{
				ShowAll();
			}

			// Both keys are needed; clearing them from session keeps a later postback from running
			// the same query again.
			if(Session["myQueryCondition1"]!=null && Session["myQueryCondition2"]!=null)
			{
				ViewState["myQueryCondition1"] = Session["myQueryCondition1"].ToString();
				ViewState["myQueryCondition2"] = Session["myQueryCondition2"].ToString();
				Session["myQueryCondition1"] = null;
				Session["myQueryCondition2"] = null;
				ShowQueryResult(ViewState["myQueryCondition1"].ToString(),ViewState["myQueryCondition2"].ToString());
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
			this.Init += new System.EventHandler(this.onofforder1_left_Init);
		}
		#endregion

		private void onofforder1_left_Init(object sender, System.EventArgs e)
		{
			// The ItemDataBound handler is attached but does nothing.
			DataGridPro1.theDataGrid.ItemDataBound +=new DataGridItemEventHandler(DataGridPro1_ItemDataBound);
			DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			BoundColumn bc;
			// Each name is used as both header and DataField, so both procedures must return a
			// column with exactly this name; each added name adds a column.
			string[] _param1 = new string[]{"采购订单号"};
			DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
			for(int i=0; i <= _param1.GetUpperBound(0); i++)
			{
				bc = new BoundColumn();
				bc.HeaderText = _param1[i];
				bc.DataField = _param1[i];

				DataGridPro1.theDataGrid.Columns.Add (bc);
			}
		}
	}
}
