/*
 * Left-hand list frame of the confirmation screen: it fills a DataGridPro grid from stored
 * procedures and passes the selected row's document number to the two main frames. On the first
 * request the full list comes from CG_comeinconfirm_left_showall. When another page has left both
 * Session query conditions, they are moved into ViewState, removed from Session so they apply only
 * once, and used to rerun the list through CG_comeinconfirm_left_query. The grid's columns and
 * handlers are set up in the Init handler, so they are in place before Page_Load binds data.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace brametra.Purchase.Money
{
	/// <summary>
	/// comeinconfirm_left 的摘要说明。
	/// </summary>
	public class comeinconfirm_left : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox myState;
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// One connection serves the whole page instance. Each query opens it and closes it, and
		/// its reader must be closed before the next method reuses the connection.
		/// </summary>
		SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		void ShowAll()
		{
			SqlCommand sqlCmd = new SqlCommand("CG_comeinconfirm_left_showall",sqlConnection1);
			sqlCmd.CommandType = CommandType.StoredProcedure;
			sqlCmd.Connection.Open();
			SqlDataReader sqlDr = sqlCmd.ExecuteReader();
			DataGridPro1.DataSource= sqlDr;
			DataGridPro1.DataBind();		
			sqlDr.Close();
			sqlCmd.Connection.Close();
		}

		private void DataGridPro1_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
		}

		/// <summary>
		/// Selecting a row clears the shared "Event" so neither main frame treats the reload as a
		/// pending action. With nothing selected, the method stops there.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool [] arr_bSelection, int iMouseClickedRowIndex)
		{
			Session["Event"] = null;

			if( DataGridPro1.SelectedItemCount == 0 )
			{
				return;
			}
			string str_docno;
			int selecteddgrowindex = DataGridPro1.GetFirstSelectedItemIndex();

			// Only the first selected row is used. Cell 0 holds the document number, the first
			// column built in Init, and cell 2 holds the flag copied into myState.
			str_docno = DataGridPro1.GetCellValue(((TableRow)DataGridPro1.theDataGrid.Items[selecteddgrowindex]).Cells[0]);

			myState.Text = ((TableRow)DataGridPro1.theDataGrid.Items[selecteddgrowindex]).Cells[2].Text.ToString().Trim();
			// Each main frame's form action is rewritten to carry leftkey before it is submitted,
			// so both frames reload showing the same document.
			JSUtil.ExecuteStartup(this,string.Format("parent.frames[\"frame_main1\"].comeinconfirm_main1.action=\"comeinconfirm_main1.aspx?leftkey={0}\";",str_docno));
			JSUtil.SubmitForm(this, "parent.frames[\"frame_main1\"].comeinconfirm_main1" );

			JSUtil.ExecuteStartup(this,string.Format("parent.frames[\"frame_main2\"].comeinconfirm_main2.action=\"comeinconfirm_main2.aspx?leftkey={0}\";",str_docno));
			JSUtil.SubmitForm(this, "parent.frames[\"frame_main2\"].comeinconfirm_main2" );
		}

		private void ShowQueryResult(string strs1,string strs2)
		{
			SqlDataReader sqlDr;
			SqlCommand sqlCmd = new SqlCommand("CG_comeinconfirm_left_query",sqlConnection1);
			sqlCmd.CommandType = CommandType.StoredProcedure;
			// The filtered query may run long, so the timeout is raised to 360 seconds.
			sqlCmd.CommandTimeout = 360;

			// An empty start number is sent as "0" rather than as an empty string. The end number
			// below follows the same rule.
			sqlCmd.Parameters.Add("@startnum",SqlDbType.NVarChar,9);
			if(strs1.Equals(""))
			{
				sqlCmd.Parameters["@startnum"].Value = "0";
			}
			else
			{
				sqlCmd.Parameters["@startnum"].Value = strs1;
			}

			sqlCmd.Parameters.Add("@endnum",SqlDbType.NVarChar,9);
			if(strs2.Equals(""))
			{
				sqlCmd.Parameters["@endnum"].Value = "0";
			}
			else
			{
				sqlCmd.Parameters["@endnum"].Value = strs2;
			}

			sqlCmd.Connection.Open();
			sqlDr = sqlCmd.ExecuteReader();
			DataGridPro1.DataSource= sqlDr;
			DataGridPro1.DataBind();
			sqlDr.Close();
			sqlCmd.Connection.Close();
		}


		private void Page_Load(object sender, System.EventArgs e)
		{
			// Requests without a uid in Session are sent to the login page, and Response.End stops
			// the rest of the page from running.
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{    
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
			if(!IsPostBack)
			{
				ShowAll();
			}
			// Both conditions must be present. Once copied they are cleared, so the filtered query
			// runs for this request only, after any ShowAll binding on a first load.
			if(Session["myQueryCondition1"] != null && Session["myQueryCondition2"] != null)
			{
				ViewState["myQueryCondition1"] = Session["myQueryCondition1"].ToString();
				ViewState["myQueryCondition2"] = Session["myQueryCondition2"].ToString();
				Session["myQueryCondition1"] = null;
				Session["myQueryCondition2"] = null;
				ShowQueryResult(ViewState["myQueryCondition1"].ToString(),ViewState["myQueryCondition2"].ToString());
			}
		}


		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
		{
			//
			// 必需的 ASP.NET Web 窗体设计器支持。这个方法的内容
			// 不能用代码编辑器修改。
			//
			this.InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.comeinconfirm_left_Init);
		}
		#endregion

		/// <summary>
		/// Runs on every request before Page_Load, so the grid always has its handlers and three
		/// columns when it binds or handles a postback. Each header text is also the data field
		/// name, so both procedures must return columns with exactly these names.
		/// </summary>
		private void comeinconfirm_left_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.theDataGrid.ItemDataBound += new System.Web.UI.WebControls.DataGridItemEventHandler(this.DataGridPro1_ItemDataBound);
			DataGridPro1.functionSelectedIndexChangedEventHandler += new CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler (this.DataGridPro1_OnSelectionChanged);

			BoundColumn bdi_temp;
			string []strarr_columntext = new string[]{"验收单号", "单据日期", "应付标记"};
			DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
			for (int j = 0; j <= strarr_columntext.GetUpperBound(0); j++) 
			{
				bdi_temp = new BoundColumn();
				bdi_temp.HeaderText = strarr_columntext[j];
				bdi_temp.DataField = strarr_columntext[j];
				DataGridPro1.theDataGrid.Columns.Add(bdi_temp);
			}
		}
	}
}
