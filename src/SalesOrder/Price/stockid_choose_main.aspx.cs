/*
 * Lists every row of 仓储库存_仓库编号 (仓库编号, 仓库名称, 负责人) in a grid and returns the double-clicked 仓库编号
 * through Session["strStockID"]. ShowAll loads the rows on first load, or when Session["Event"] is
 * "ShowAll", and saves them in ViewState["tblShowBom"]. A "Search" event filters that saved copy
 * by the text in Session["EventArg"]. The Init handler builds the grid columns on every request
 * before any data is bound.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

using brametra;
using brametra.CustomControl;

namespace brametra.SalesOrder.Price
{
	/// <summary>
	/// stockid_choose_main 的摘要说明。
	/// </summary>
	public class stockid_choose_main : System.Web.UI.Page
	{
        protected brametra.CustomControl.DataGridPro DataGridPro1;
        /// <summary>
        /// Shared connection; ShowAll closes it before opening, so a connection left open does not
        /// make Open throw, and closes it again after Fill.
        /// </summary>
        protected SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]); //============================            
       
		
        //显示所有信息
        private void ShowAll()
        {
            
            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = sqlConnection1;          

            DataSet myDataSet = new DataSet();
            DataTable myDataTable;
            SqlDataAdapter sqlDataAdapter1 = new SqlDataAdapter();
            sqlDataAdapter1.SelectCommand = myCommand;
                                               
            // Joined with commas into "select 仓库编号,仓库名称,负责人"; these names must match the DataField
            // values set in stockid_choose_main_Init.
            string[] strArrFieldNames = {
                                           "仓库编号",
                                           "仓库名称",
                                           "负责人"                                           
                                      };

            myCommand.CommandText = "select " + strArrFieldNames[0];
            for (int i = 1; i <= (strArrFieldNames.GetUpperBound(0)); i++)
            {
                myCommand.CommandText = myCommand.CommandText + "," + strArrFieldNames[i];
            }
            myCommand.CommandText += " from  仓储库存_仓库编号  ";
                                               
            
            sqlConnection1.Close();
            sqlConnection1.Open();
            sqlDataAdapter1.Fill(myDataSet);
            myDataTable = myDataSet.Tables[0];
            sqlConnection1.Close();

            DataGridPro1.DataSource = myDataTable;
            DataGridPro1.DataBind();
           
            // Saved so that a search can filter the rows without running a new query.
            ViewState.Add("tblShowBom", myDataTable);
        }

        private void DataGridPro1_OnDblClick(ref System.Web.UI.WebControls.DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
        {
            int RowID = iMouseDblClickedRowIndex;
            // Reads the first cell, which holds 仓库编号 as long as that stays the first column added
            // in the Init handler.
            string strStockID = ((TableRow)DataGridPro1.theDataGrid.Items[RowID]).Cells[0].Text.Trim();            
            Session.Add("strStockID", strStockID);

            string szScript = "";
            // The script sets window.returnValue to 'SubmitForm' and closes the parent window; the
            // chosen code itself is passed only through Session.
            szScript += "window.returnValue='SubmitForm';\n";
            szScript += "window.parent.close()";

            JSUtil.ExecuteStartup(this, szScript);
        }


        //显示搜索结果
        private void ShowSearchResult()
        {
            // Returns without touching the grid when ShowAll has not stored a table.
            if (ViewState["tblShowBom"] == null)
            {
                return;
            }
            DataTable myDataTable = (DataTable)ViewState["tblShowBom"];

            string strSearch = null;
            bool blHasValue = false;
            
            if (Session["EventArg"] != null)
            {
                strSearch = Session["EventArg"].ToString();
            }
            
            // A row is kept when any column's text contains the search string and removed
            // otherwise. After RemoveAt the next row shifts into index i, and i-- makes the loop
            // check that index again: with rows A and B and A removed, B moves to index 0 and is
            // tested next.
            for (int i = 0; i < myDataTable.Rows.Count; i++)
            {
                blHasValue = false;
                for (int j = 0; j < myDataTable.Columns.Count; j++)
                {
                    if (myDataTable.Rows[i][j].ToString().IndexOf(strSearch) != -1)
                    {
                        blHasValue = true;
                        break;
                    }
                }
                if (blHasValue == false)
                {
                    myDataTable.Rows.RemoveAt(i);
                    i--;
                }
            }

            DataGridPro1.DataSource = myDataTable;
            DataGridPro1.DataBind();
        }


        //页面载入时
        private void Page_Load(object sender, System.EventArgs e)
        {		
			//判断是否合法登录
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}			
			
			// Attached on every request, because event delegates do not survive between requests.
			DataGridPro1.OnDblClick += new DataGridPro.dlgtDblClickEventHandler(DataGridPro1_OnDblClick);
			
			if(Page.IsPostBack == false)
			{	
                // Three widths, one per column in the order they are added.
                DataGridPro1.szColumnsWidth = "80,150,200";
				ShowAll();
			}
			
			if(Session["Event"] != null)
			{
				switch(Session["Event"].ToString())
				{
					// ShowAll returns right after reloading; both cases reset Session["Event"] so
					// the action runs only once.
					case "ShowAll":
						ShowAll();
						Session["Event"] = null;
						return;
					case "Search":
						ShowSearchResult();
						Session["Event"] = null;
						break ;					
				}
			}		

		}//===========================================



        #region Web Form 设计器生成的代码
        protected override void OnInit(System.EventArgs e)
        {
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器
        /// 修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {            
            this.Load += new System.EventHandler(this.Page_Load);
            this.Init += new System.EventHandler(this.stockid_choose_main_Init);
     
        }
        #endregion


     
        private void stockid_choose_main_Init(object sender, System.EventArgs e)
        {
            string[] strArrHeaderText = {   "仓库编号", 
                                            "仓库名称", 
                                            "负责人"
                                        };

            DataGridPro1.Align = DataGridPro.GridAlign.Full;
            DataGridPro1.bAllowMultiSelection = false;

            for (int i=0; i <= strArrHeaderText.GetUpperBound(0); i++)
            {

                // Added during Init on each request so the columns exist before view state is
                // restored and postback events run; the header text doubles as the DataField.
                BoundColumn myBoundColumn = new BoundColumn();
                myBoundColumn.HeaderText = strArrHeaderText[i];
                myBoundColumn.DataField = strArrHeaderText[i];

                DataGridPro1.theDataGrid.Columns.Add(myBoundColumn);
            }
            
        }

		
	}
}
