/*
 * Lists document-number prefixes from 系统数据_单据编号 in a grid so the user can pick one by
 * double-clicking a row. ShowAll first gathers the QUO-group prefixes whose 当前编号 differs from
 * 结束编号, then selects the ORD-group rows with those same prefixes. It binds those rows to
 * DataGridPro1 and keeps the table in ViewState under "tblShowBom". On later requests Page_Load
 * reads Session["Event"]: "ShowAll" reloads from the database, and "Search" filters the stored
 * table by Session["EventArg"]. A double-click puts the row's first cell in
 * Session["strPrefixID"], sets window.returnValue to 'SubmitForm' and closes the parent window.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;
using brametra.CustomControl;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;


namespace brametra.SalesOrder.Price
{
	/// <summary>
	/// prefix_choose_main 的摘要说明。
	/// </summary>
	public class prefix1_choose_main : System.Web.UI.Page
	{
     
        protected brametra.CustomControl.DataGridPro DataGridPro1;
        /// <summary>
        /// One connection is shared by every query on the page, and each method closes it before
        /// opening it again.
        /// </summary>
        protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		/// <summary>
		/// Runs two queries on the same command: the first gathers the QUO prefixes, and the second
		/// reuses those prefixes as parameters to fetch the matching ORD rows.
		/// </summary>
		private void ShowAll()
		{

            //单据类型
            string strBillOrd = null;//报价
            string[] astrBillType1;
            // Remains null when no QUO prefix qualifies, and the field query then falls back to an
            // empty result.
            string strBillType1 = null;
            SqlDataReader sdr;
            SqlCommand selectCMD = new SqlCommand();
            selectCMD.Connection = this.sqlConnection1;
            DataSet myDataSet = new DataSet();
            DataTable myTable;
            // The adapter wraps selectCMD, so Fill below runs whatever CommandText and parameters
            // selectCMD holds at that moment.
            SqlDataAdapter myCommand = new SqlDataAdapter();
            myCommand.SelectCommand = selectCMD;
            // Closing first keeps Open from throwing when an earlier step left the connection
            // open.
            sqlConnection1.Close();
            sqlConnection1.Open();

            int j = 0;

            selectCMD.CommandText = "SELECT  B.前缀   FROM 系统数据_单据编号 B   where   (B.当前编号 <> B.结束编号)  and   B.组别='QUO'  ";
            sdr = selectCMD.ExecuteReader();
            while (sdr.Read())
            {
                // Builds a comma-joined list, so rows "A" and "B" give "A,B".
                if (j == 0)
                {
                    strBillOrd = sdr[0].ToString().Trim();
                  
                }
                else
                {
                    strBillOrd = strBillOrd + "," + sdr[0].ToString().Trim();
                  
                }
                j++;
            }
            sdr.Close();
            sqlConnection1.Close();

            if (strBillOrd != null)
            {
                astrBillType1 = strBillOrd.Split(',');
                // Each prefix adds its own parameter, and AND binds tighter than OR. For prefixes
                // A and B this gives "前缀=@prefix0 and 组别='ORD' or 前缀=@prefix1 and 组别='ORD'", with
                // @prefix0=A and @prefix1=B.
                strBillType1 = " 前缀= @prefix0 and  组别='ORD' ";
                selectCMD.Parameters.AddWithValue("@prefix0", astrBillType1[0]);
                for (int i = 1; i <= astrBillType1.GetUpperBound(0); i++)
                {
                    strBillType1 = strBillType1 + "or 前缀= @prefix" + i + " and    组别='ORD' ";
                    selectCMD.Parameters.AddWithValue("@prefix" + i, astrBillType1[i]);
                }
            }
            // These names must match the DataField values of the columns built in
            // prefix_choose_main_Init.
            string[] strFactoryType = new string[4] {"前缀","当前编号", "说明",  "结束编号" };


            selectCMD.CommandText = "select " + strFactoryType[0];
            if (strBillType1 == null)
            {
                // "top 0" still returns the four columns, so the grid binds with headers but no
                // rows.
                selectCMD.CommandText = "select top 0 " + strFactoryType[0];
            }

            // Appends the remaining names, giving "select 前缀,当前编号,说明,结束编号".
            for (int i = 1; i <= strFactoryType.GetUpperBound(0); i++)
            {
                selectCMD.CommandText = selectCMD.CommandText + "," + strFactoryType[i];
            }
            if (strBillType1 == null)
            {
                selectCMD.CommandText += " from 系统数据_单据编号";
            }
            else
            {
               
                    // The parameters added above are still on selectCMD, so the @prefixN
                    // placeholders in this clause are bound when the command runs.
                    selectCMD.CommandText += string.Format(" from 系统数据_单据编号 where {0} ", strBillType1);
                
            }
           
            sqlConnection1.Close();
            sqlConnection1.Open();

            // Fill leaves an already open connection open, which is why the connection is closed
            // explicitly afterwards.
            myCommand.Fill(myDataSet);
            myTable = myDataSet.Tables[0];
            sqlConnection1.Close();

            DataGridPro1.DataSource = myTable;
            DataGridPro1.DataBind();
            // Keeps the full result for ShowSearchResult, which filters it on a later postback
            // without querying again.
            this.ViewState.Add("tblShowBom", myTable);
        }

        private void DataGridPro1_OnDblClick(ref System.Web.UI.WebControls.DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
        {
   
               int iMouseDblClickedRowIndex_1 = iMouseDblClickedRowIndex;
               // Cell 0 is the 前缀 column, and it is what the page returns to its opener.
               String strFactoryID =((TableRow)DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex_1]).Cells[0].Text.Trim().ToString();

                Session.Add("strPrefixID", strFactoryID);

                string strScript;
                 
                strScript ="";
                // The opener reads 'SubmitForm' as the returned value once the window closes.
                strScript += "window.returnValue='SubmitForm';\n";
                strScript += "window.parent.close()";

                JSUtil.ExecuteStartup(this, strScript);


        }
        /// <summary>
        /// Keeps only the rows where some column's text contains Session["EventArg"] as a
        /// substring. Rows are removed from the very table stored in ViewState, so later searches
        /// start from the already filtered rows until ShowAll reloads.
        /// </summary>
        private void ShowSearchResult()
        {
            // Nothing has been bound yet, so there is nothing to filter.
            if (this.ViewState["tblShowBom"] == null) return;

            DataTable myTable = (DataTable)this.ViewState["tblShowBom"];

            String strEventArg = null;

            bool bFullMatch = false;

            if (Session["EventArg"] != null)
            {
                strEventArg = Session["EventArg"].ToString();
            }


            for (int i = 0; i < myTable.Rows.Count; i++)
            {
                bFullMatch = false;
                for (int j = 0; j < myTable.Columns.Count; j++)
                {
                    if (myTable.Rows[i][j].ToString().IndexOf(strEventArg) != -1)
                    {
                        bFullMatch = true;
                        break;
                    }
                }
                if (!bFullMatch)
                {
                    // After RemoveAt the next row shifts into index i, and i-- makes the loop test
                    // it. With rows "AB","CD" and the argument "C", row 0 is removed, i goes back
                    // to 0, and "CD" is kept.
                    myTable.Rows.RemoveAt(i);
                    i--;
                }
                
            }
            DataGridPro1.DataSource = myTable;
            DataGridPro1.DataBind();
        }


		private void Page_Load(object sender, System.EventArgs e)
		{
            // Without a logged-in uid the user is sent to the login page, and Response.End stops
            // the rest of the request.
            if ((Session["uid"] == null) || (Session["uid"].ToString() == ""))
            {
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
            }

         
            // Event delegates do not survive a postback, so the handler is attached on every
            // request.
            this.DataGridPro1.OnDblClick += new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(DataGridPro1_OnDblClick);

			//在此处放置用户代码以初始化页面
			if ( !IsPostBack )
			{
                // Four widths, one for each column built in the Init handler.
                DataGridPro1.szColumnsWidth = "60,80,180,80";
				ShowAll();
            }

			
			// The top frame sets Session["Event"]. Clearing it after use keeps a later postback
			// from repeating the action.
			if ( Session["Event"] != null )
			{
                String strEvent = Session["Event"].ToString();
                switch ( strEvent )
				{
                    case "ShowAll":
                        ShowAll();
                        Session["Event"] = null;
						return;

                    case "Search":
                        ShowSearchResult();
                        Session["Event"] = null;
						return;

				}
			}
        }

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent runs before base.OnInit so that the Init handler is attached before
		/// base.OnInit raises Init.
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
            this.ID = "prefix1_choose_main";
            this.Load += new System.EventHandler(this.Page_Load);
            this.Init += new System.EventHandler(this.prefix_choose_main_Init);

        }
		#endregion

        /// <summary>
        /// The columns are built at Init, before view state and postback events are processed. Each
        /// column's header and DataField are the same name.
        /// </summary>
        private void prefix_choose_main_Init(object sender, System.EventArgs e)
        {
            //设置表格位置
            DataGridPro1.Align = DataGridPro.GridAlign.Full;
            //设置是否允许多选
            DataGridPro1.bAllowMultiSelection = false;


            string[] strGridHeader = new string[4] {"前缀","当前编号","说明","结束编号"};
            for (int i = 0; i <= strGridHeader.GetUpperBound(0); i++)
            {
                BoundColumn myColumn;
                myColumn = new BoundColumn();
                myColumn.HeaderText = strGridHeader[i];
                myColumn.DataField = strGridHeader[i];
                DataGridPro1.theDataGrid.Columns.Add(myColumn);
            }

        }
    }
}
