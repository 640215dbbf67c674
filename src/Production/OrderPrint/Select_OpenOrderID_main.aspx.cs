/*
 * Shows approved production orders (table 生产控制_已审订单, type 'M' or 'C', status not '0') as distinct
 * order-number and line-number pairs in a grid, either all of them or only those whose order
 * number contains the text in Session["EventArg"]. The toolbar frame drives it through
 * Session["Event"]: on the next load "ShowAll" or "Search" runs the matching query and then clears
 * the flag, so it runs once. Double-clicking a row hands the chosen pair back to the opener
 * through Session["ProductionID"] and closes the window. The grid's columns are rebuilt in the
 * Init handler on every request.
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
	/// Summary description for Select_OpenOrderID_main.
	/// </summary>
	public class Select_OpenOrderID_main : System.Web.UI.Page
	{
        protected brametra.CustomControl.DataGridPro DataGridPro1;
        /// <summary>
        /// One connection shared by both query methods; each opens it before reading and closes it
        /// after binding.
        /// </summary>
        private System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(
            System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		/// <summary>
		/// The grid reads from the reader during DataBind, so this must be called while the reader
		/// and its connection are still open.
		/// </summary>
		private void ShowDataGrid(SqlDataReader dreader)
		{
			DataGridPro1.DataSource=dreader;
			DataGridPro1.DataBind();
		}
		private void ShowAll()
		{
			
			SqlCommand sqlCommand1 = new SqlCommand();
			// DISTINCT collapses repeated order and line pairs; the two selected column names
			// match the DataField of the bound columns built in Init.
			sqlCommand1.CommandText="SELECT DISTINCT 生产订单号,行号  FROM 生产控制_已审订单 where (类型='M' OR  类型='C') AND 状态<>'0' ORDER BY 生产订单号 ASC";  
                            
			sqlCommand1.Connection=this.sqlConnection1;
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

			sqlCommand1.CommandText="select distinct 生产订单号,行号  from  生产控制_已审订单 ";
			
			// The parameter is wrapped in '%' on both sides, so a search for "12" matches any
			// order number containing "12", such as "A0120"; the tab before 生产订单号 only separates
			// words in the SQL.
			sqlCommand1.CommandText =sqlCommand1.CommandText+ "where (类型='M' OR  类型='C') AND 状态<>'0' and\t生产订单号 like '%'+@EventArg+'%' ORDER BY 生产订单号 ASC";
			// Session["EventArg"] must already be set; calling ToString on a missing entry throws.
			sqlCommand1.Parameters.Add("@EventArg", SqlDbType.NVarChar).Value = Session["EventArg"].ToString();
			sqlConnection1.Open();
			SqlDataReader sqlDataReader1 = sqlCommand1.ExecuteReader();
			// set the SqlDataReader to DataGrid
			ShowDataGrid(sqlDataReader1);
			sqlDataReader1.Close();
			sqlConnection1.Close(); 
		}

		/// <summary>
		/// On the first request the grid is bound by ShowAll; if an event is also pending, the
		/// switch below binds it again.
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
						// Clearing the flag stops a later postback from repeating the query.
						Session["Event"] =null;
						break;
					case "Search":
						ShowSearchResult();
						Session["Event"] =null;
						break;
					// Other event values are left in the session untouched.
					default :
						break;
				}
			}

		}
		/// <summary>
		/// Cells 0 and 1 hold the order number and line number, in the column order added in Init.
		/// </summary>
		private void DblclickRowd(ref System.Web.UI.WebControls.DataGrid theDataGrid,int iMouseDblClickedRowIndex,int iMouseDblClickedColumnIndex)
		{
			
			String []str=new String[2];
			str[0]=(DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex]).Cells[0].Text.Trim();
			str[1]=(DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex]).Cells[1].Text.Trim();
			
			// Session.Add replaces any earlier value under the same key, so only the last
			// double-click counts.
			Session.Add("ProductionID",str);
			// The opener reads this return value; "SubmitForm" tells it to submit its form after
			// the window closes.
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
            // The double-click handler is attached on every request, postbacks included, before
            // the grid raises any events.
            DataGridPro1.OnDblClick += new DataGridPro.dlgtDblClickEventHandler(DblclickRowd);
            String[] theArray = { "生产订单号", "行号" };
            BoundColumn theColumn;

            // Only on the first request are the grid's stored selection and data-dictionary
            // settings cleared from the session.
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
            // Each header and data field is the raw column name, so they must stay in step with
            // the SELECT lists above.
            for (int i = 0; i < 2; i++)
            {
                theColumn = new BoundColumn();
                theColumn.HeaderText = theArray[i];
                theColumn.DataField = theArray[i];
                DataGridPro1.theDataGrid.Columns.Add(theColumn);
            }
        }
	}
}
