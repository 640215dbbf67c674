/*
 * Shows the distinct production order numbers of unapproved orders (table 生产控制_未审订单, type 'M' or
 * 'C') in a one-column grid, either all of them or only those containing the text in
 * Session["EventArg"]. Session["Event"] chooses the query on load: "ShowAll" or "Search" runs once
 * and then the flag is cleared. Double-clicking a row stores that order number as a plain string
 * in Session["ProductionID"], sets the window's return value to "SubmitForm" and closes it. The
 * approved-order picker stores a two-element array under the same session key, so whatever reads
 * the key must expect the shape its picker writes.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;
using DataTransformService;
using CrystalDecisions.CrystalReports.Engine;

namespace brametra.Production.OrderPrint
{
	/// <summary>
	/// Summary description for Select_ProductionID_main.
	/// </summary>
	public class Select_ProductionID_main : System.Web.UI.Page
	{
        /// <summary>
        /// The grid control; its column is added in the Init handler on every request.
        /// </summary>
        protected brametra.CustomControl.DataGridPro DataGridPro1;
        private System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(
            System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		/// <summary>
		/// Binding reads from the open reader, so the connection must stay open until this returns.
		/// </summary>
		private void ShowDataGrid(SqlDataReader dreader)
		{
			DataGridPro1.DataSource=dreader;
			DataGridPro1.DataBind();
		}
		private void ShowAll()
		{
			
			SqlCommand sqlCommand1 = new SqlCommand();
			// Unlike the approved-order query, there is no status filter and only the order number
			// is selected.
			sqlCommand1.CommandText="SELECT DISTINCT 生产订单号  FROM 生产控制_未审订单 where (类型='M' OR  类型='C') ORDER BY 生产订单号 ASC";   
                            
			sqlCommand1.Connection=this.sqlConnection1;
			// Opened here and closed after the reader is closed, so each call holds the connection
			// only for the duration of one query.
			this.sqlConnection1.Open();
			SqlDataReader sqlDataReader1 = sqlCommand1.ExecuteReader();
			// set the SqlDataReader to DataGrid
			ShowDataGrid(sqlDataReader1);
			sqlDataReader1.Close();
			sqlConnection1.Close(); 
		}
		private void ShowSearchResult()
		{
			SqlCommand sqlCommand1 = new SqlCommand();
			sqlCommand1.Connection=this.sqlConnection1;

			sqlCommand1.CommandText="select distinct 生产订单号  from  生产控制_未审订单 ";
			
			// '%' on both sides makes this a substring match; the tab before 生产订单号 only separates
			// words in the SQL.
			sqlCommand1.CommandText =sqlCommand1.CommandText+ "where (类型='M' OR  类型='C') and\t生产订单号 like '%'+@EventArg+'%' ORDER BY 生产订单号 ASC";
			// Session["EventArg"] must be set before a "Search" event arrives, or ToString throws.
			sqlCommand1.Parameters.Add("@EventArg", SqlDbType.NVarChar).Value = Session["EventArg"].ToString();
			sqlConnection1.Open();
			SqlDataReader sqlDataReader1 = sqlCommand1.ExecuteReader();
			// set the SqlDataReader to DataGrid
			ShowDataGrid(sqlDataReader1);
			sqlDataReader1.Close();
			sqlConnection1.Close(); 
		}

		/// <summary>
		/// The first request shows the full list; a pending event below can then bind the grid a
		/// second time.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
			if(!IsPostBack)
			{

				DataGridPro1.szColumnsWidth="80,30";
				ShowAll();
			}
			if(Session["Event"]!=null)
			{
				switch (Session["Event"].ToString())
				{
					case "ShowAll":
						ShowAll();
						// Cleared so that later postbacks do not repeat the query.
						Session["Event"] =null;
						break;
					case "Search":
						ShowSearchResult();
						Session["Event"] =null;
						break;
					default :
						break;
				}
			}

		}
		private void DblclickRowd(ref System.Web.UI.WebControls.DataGrid theDataGrid,int iMouseDblClickedRowIndex,int iMouseDblClickedColumnIndex)
		{
			// Cell 0 is the only column, the order number; Trim drops padding from the rendered
			// text.
			String str=(DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex]).Cells[0].Text.Trim();
			
			
			// Session.Add replaces any earlier value under this key.
			Session.Add("ProductionID",str);
			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
			JSUtil.CloseWindow(this);		
		}

        #region Web Form Designer generated code
        override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
            this.Init += new System.EventHandler(this.Select_ProductionID_main_Init);
		}
		#endregion

        private void Select_ProductionID_main_Init(object sender, System.EventArgs e)
        {
            // Attached on every request so double-clicks raised on postback reach DblclickRowd.
            DataGridPro1.OnDblClick += new DataGridPro.dlgtDblClickEventHandler(DblclickRowd);
            String[] theArray = { "生产订单号" };
            BoundColumn theColumn;

            // Session keys used by the grid control are cleared only on the first request.
            if (!IsPostBack)
            {
                //清除已选择的DataGrid项(Session)
                Session.Remove("DataGridSelection");
                //清除数据字典中的设置(Session)
                Session.Remove("AllFields");
                Session.Remove("ShowFields");
                Session.Remove("KeyField");
                Session.Remove("OrderField");
                Session.Remove("NoOrderFields");


                DataGridPro1.Align = DataGridPro.GridAlign.Full;
            }

            // Header and data field are the raw column name, which must match the SELECT list.
            theColumn = new BoundColumn();
            theColumn.HeaderText = theArray[0];
            theColumn.DataField = theArray[0];
            DataGridPro1.theDataGrid.Columns.Add(theColumn);
        }
	}
}
