/*
 * Lists the quotes whose 报价单号 has a row in 销售订单_报价跟催, with date, customer and salesperson, and
 * hands the double-clicked quote number back through Session. ShowAll queries every quote joined
 * to its customer. It then drops rows that InsUrgeByQuoteID does not find, expands each
 * salesperson code with GetNameByID, and saves the result in ViewState["tblShowBom"]. On later
 * requests Session["Event"] decides the work: "ShowAll" reloads, and "Search" filters the saved
 * table by Session["EventArg"]. A double click stores the quote number under
 * "strQuoteID_UrgeQuery" and closes the parent window.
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
	/// seeabout_quoteid_choose_main 的摘要说明。
	/// </summary>
    public class seeabout_quoteid_choose_main : System.Web.UI.Page
    {
        protected brametra.CustomControl.DataGridPro DataGridPro1;
        /// <summary>
        /// One connection object is shared by all three queries in the page, and each query opens
        /// and closes it around its own work.
        /// </summary>
        protected SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]); //============================            
       

        //根据员工编号返回员工姓名
        private string GetNameByID(string strID)
        {
            // Stays null when no employee row matches, so the caller can tell a missing name from
            // a found one; a found name is trimmed.
            string strName = null;
             
            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = sqlConnection1;
            // Close does nothing on a closed connection, while Open on an open one throws, so
            // Close-then-Open works whatever state earlier code left the shared connection in.
            sqlConnection1.Close();
            sqlConnection1.Open();
            myCommand.CommandText = "select  员工姓名   from  基础信息_员工编号  where  员工编号=@ID";
            // The code is passed as a parameter value rather than spliced into the SQL text.
            myCommand.Parameters.Add(new SqlParameter("@ID", strID));
            SqlDataReader myReader = myCommand.ExecuteReader();
            // Only the first returned row is read, so if several rows share the code, the first
            // one the server returns supplies the name.
            if (myReader.Read())
            {
                strName = myReader[0].ToString().Trim();
            }
            myReader.Close();
            sqlConnection1.Close();
            return strName;
        }


        //查看是否已经发送报价跟催
        private bool InsUrgeByQuoteID(string strQuoteID)
        {
            bool blStatus = false;
             
            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = sqlConnection1;
            sqlConnection1.Close();
            sqlConnection1.Open();
            myCommand.CommandText = "select   报价单号   from  销售订单_报价跟催   where   报价单号=@QuoteID";
            myCommand.Parameters.Add(new SqlParameter("@QuoteID", strQuoteID));
            SqlDataReader myReader = myCommand.ExecuteReader();
            // True only when a row exists and its 报价单号 is not blank after trimming; no row, or a
            // blank value, gives false.
            if (myReader.Read() && myReader[0].ToString().Trim() != "")
            {
                blStatus = true;
            }
            myReader.Close();
            sqlConnection1.Close();

            return blStatus;
        }



        //显示所有信息
        private void ShowAll()
        {
            
            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = sqlConnection1;          

            DataSet myDataSet = new DataSet();
            DataTable myDataTable;
            SqlDataAdapter sqlDataAdapter1 = new SqlDataAdapter();
            sqlDataAdapter1.SelectCommand = myCommand;
                                               
            // Each entry becomes one select item. The aliases 报价单号, 报价日期, 客户信息 and 销售员 must match
            // the DataField names set in saleman_choose_main_Init, or the bound columns find no
            // data.
            string[] strArrFieldNames = {
                                           " 销售订单_报价主表.报价单号  as  报价单号 ",
                                           "DATENAME(yyyy, 报价日期) + '-' + DATENAME(mm, 报价日期) + '-' + DATENAME(day, 报价日期)  AS  报价日期",
                                           "基础信息_客户档案.客户编号+','+基础信息_客户档案.客户简称  as  客户信息",    
                                           "销售员"
                                      };

            // The first item is written alone and the rest are prefixed with a comma, so four
            // entries give "select a,b,c,d" with no stray leading comma.
            myCommand.CommandText = "select " + strArrFieldNames[0];
            for (int i = 1; i <= (strArrFieldNames.GetUpperBound(0)); i++)
            {
                myCommand.CommandText = myCommand.CommandText + "," + strArrFieldNames[i];
            }
            
            //链接客户档案表得到客户编号+姓名
            sqlConnection1.Close();
            sqlConnection1.Open();
            // The INNER JOIN leaves out any quote whose 客户编号 has no row in the customer table.
            myCommand.CommandText +="  FROM  销售订单_报价主表  INNER JOIN  基础信息_客户档案  ON  基础信息_客户档案.客户编号= 销售订单_报价主表.客户编号  ";                                   
            sqlDataAdapter1.Fill(myDataSet);
            myDataTable = myDataSet.Tables[0];
            sqlConnection1.Close();

            //筛选出已经发送过报价跟催的报价单
            if (myDataTable != null && myDataTable.Rows.Count != 0)
            {
                // This issues one query per row, so n quotes cost n extra round trips. After
                // RemoveAt the next row shifts into index i, and i-- makes the loop test that
                // index again: with rows A, B, C and A removed, B moves to index 0 and is checked
                // next.
                for (int i = 0; i < myDataTable.Rows.Count; i ++)
                {
                    if (!InsUrgeByQuoteID(myDataTable.Rows[i][0].ToString().Trim()))
                    {
                        myDataTable.Rows.RemoveAt(i);
                        i--;
                    }
                }

                //查找销售员的名字
                for (int i = 0; i < myDataTable.Rows.Count; i++)
                {
                    // Blank codes are skipped. A code with a match becomes "code,name", so "E01"
                    // becomes "E01," followed by the found name. A code without a match stays
                    // unchanged.
                    if (myDataTable.Rows[i]["销售员"].ToString().Trim() != "")
                    {
                        string strName = GetNameByID(myDataTable.Rows[i]["销售员"].ToString().Trim());
                        if (strName != null)
                        {
                            myDataTable.Rows[i]["销售员"] = myDataTable.Rows[i]["销售员"].ToString() + ',' + strName;
                        }
                    }
                }
                
            }

            DataGridPro1.DataSource = myDataTable;
            DataGridPro1.DataBind();
                      
            // The filtered, name-expanded table is saved so ShowSearchResult can filter it on
            // later postbacks without querying again.
            ViewState.Add("tblShowBom", myDataTable);
        }

        private void DataGridPro1_OnDblClick(ref System.Web.UI.WebControls.DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
        {
            int RowID = iMouseDblClickedRowIndex;
            // Cells[0] is the first bound column, 报价单号, so the Init handler must keep that column
            // first.
            string strQuoteID = ((TableRow)DataGridPro1.theDataGrid.Items[RowID]).Cells[0].Text.Trim();            
            Session.Add("strQuoteID_UrgeQuery", strQuoteID);

            string szScript = "";
            // The script sets window.returnValue to 'SubmitForm' and closes the parent window; the
            // quote number itself travels only through Session.
            szScript += "window.returnValue='SubmitForm';\n";
            szScript += "window.parent.close()";

            JSUtil.ExecuteStartup(this, szScript);
        }


        //显示搜索结果
        private void ShowSearchResult()
        {
            // With no table saved by ShowAll there is nothing to filter, and the grid is left as
            // it is.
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
            
            // A row is kept when any column's ToString text contains the search string as a
            // substring, so dates and numbers match by their text. Rows without a match are
            // removed with the same i-- step as in ShowAll.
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
				// Response.End stops the request after the redirect, so no grid work runs without
				// a logged-in user.
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}			
			
			// Delegates are not kept between requests, so the double-click handler is attached on
			// every load, postbacks included.
			DataGridPro1.OnDblClick += new DataGridPro.dlgtDblClickEventHandler(DataGridPro1_OnDblClick);
			
			if(Page.IsPostBack == false)
			{				
				// Four widths, one per bound column in the order they are added.
				DataGridPro1.szColumnsWidth= "100,100,180,150";
				ShowAll();
			}
			
			// Each handled event is reset to null so the action runs once; the ShowAll case also
			// returns at once.
			if(Session["Event"] != null)
			{
				switch(Session["Event"].ToString())
				{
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
            // InitializeComponent runs first because base.OnInit raises Init, and the Init handler
            // that builds the grid columns must already be attached.
            base.OnInit(e);
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器
        /// 修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.ID = "seeabout_quoteid_choose_main";
            this.Load += new System.EventHandler(this.Page_Load);
            this.Init += new System.EventHandler(this.saleman_choose_main_Init);
     
        }
        #endregion       


        //----------------------------------------------------------------------------
        private void saleman_choose_main_Init(object sender, System.EventArgs e)
        {
            // The header texts double as DataField names, so they must equal the SQL aliases used
            // in ShowAll.
            string[] strArrHeaderText = { "报价单号", 
                                          "报价日期", 
                                          "客户信息",
                                          "销售员"
                                        };

            DataGridPro1.Align = DataGridPro.GridAlign.Full;
            DataGridPro1.bAllowMultiSelection = false;


            for (int i=0; i <= strArrHeaderText.GetUpperBound(0); i++)
            {

                // Columns are added during Init on every request, so the grid has its full column
                // set before view state is restored and postback events run.
                BoundColumn myBoundColumn = new BoundColumn();
                myBoundColumn.HeaderText = strArrHeaderText[i];
                myBoundColumn.DataField = strArrHeaderText[i];

                DataGridPro1.theDataGrid.Columns.Add(myBoundColumn);
            }

        }

	}
}
