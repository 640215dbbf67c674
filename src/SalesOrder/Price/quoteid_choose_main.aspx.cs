/*
 * Lists every quote with its customer in a grid and lets the user pick one by double-click for
 * query_top. On first load, ShowAll joins 销售订单_报价主表 with 基础信息_客户档案, turns each salesman code into
 * code and name through GetNameByID, binds the grid and keeps the table in ViewState. A
 * double-click stores the row's 报价单号 in Session["strQuoteID_Query"], where query_top picks it up,
 * and closes the dialog window. Session["Event"] chooses between reloading everything and
 * filtering the saved table by a search text.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Configuration;
using brametra.CustomControl;

namespace brametra.SalesOrder.Price
{
	/// <summary>
	/// 报价主表选择页面
	/// </summary>
	public class quoteid_choose_main : System.Web.UI.Page
	{
		/// <summary>
		/// Columns are created in saleman_choose_main_Init; their order makes cell 0 the 报价单号 that
		/// the double-click handler reads.
		/// </summary>
		protected DataGridPro DataGridPro1;
		protected SqlConnection sqlConnection1 = new SqlConnection( ConfigurationSettings.AppSettings["BrametraSqlConnectionString"] );
	
		//根据报员工编号返回姓名
		private string GetNameByID(string strID)
		{
            
			// Returns the trimmed 员工姓名 of the first matching row, or null when the 员工编号 is not
			// found.
			string strResult=null;
			
            SqlDataReader myReader;
			SqlCommand cmd= new SqlCommand();			
			cmd.Connection=sqlConnection1;
	
            // Close before Open lets the shared connection be reused whatever state it was left
            // in.
            sqlConnection1.Close();
            sqlConnection1.Open();
		
            cmd.CommandText= "select  员工姓名   from  基础信息_员工编号  where  员工编号=@EmployeeID"; 
            cmd.Parameters.Add(new SqlParameter("@EmployeeID", strID));
			
			myReader = cmd.ExecuteReader();
			
			if (myReader.Read() )
			{
				strResult= myReader[0].ToString().Trim();
			}

			myReader.Close();
            sqlConnection1.Close();
			
			return strResult;
		}



		private void ShowAll()
		{	
			
			SqlCommand cmd= new SqlCommand();			
			cmd.Connection=  sqlConnection1;
			DataSet myDataSet=new DataSet();	
            SqlDataAdapter myCommand = new SqlDataAdapter();
            myCommand.SelectCommand =   cmd ;
			
			// The aliases in this select list must match the grid's DataField names. The date is
			// rebuilt as text from DATENAME parts, and the month part comes out as the month name
			// in the server's language.
			string [] strSelect = { "报价单号" ,
                                    "DATENAME(yyyy, 报价日期) + '-' + DATENAME(mm, 报价日期) + '-' + DATENAME(day, 报价日期)  AS  报价日期",
                                    "基础信息_客户档案.客户编号+','+基础信息_客户档案.客户简称  as  客户信息",
                                    "销售员"    };

			cmd.CommandText ="select " + strSelect[0] ;
			// Appends each later item after a comma, giving select 报价单号,…,销售员.
			for (int i=1; i <= strSelect.GetUpperBound(0); i++ )
			{
				cmd.CommandText = cmd.CommandText + "," + strSelect[i];
			}

            sqlConnection1.Close();
            sqlConnection1.Open();

            // An inner join, so a quote whose 客户编号 has no row in 基础信息_客户档案 is left out.
            cmd.CommandText = cmd.CommandText +
            "  FROM  销售订单_报价主表  INNER JOIN  基础信息_客户档案  ON  基础信息_客户档案.客户编号= 销售订单_报价主表.客户编号 " ;


			myCommand.Fill(myDataSet);
            DataTable theDataTable = myDataSet.Tables[0];
            sqlConnection1.Close();

            //销售员编号转换成名字
            if (theDataTable != null && theDataTable.Rows.Count != 0)
            {

                // Runs one lookup per row. A code with a match becomes code plus name, so E01
                // becomes E01,<name>. Blank codes and codes without a match stay as they are.
                for (int i = 0; i < theDataTable.Rows.Count; i++)
                {
                    if (theDataTable.Rows[i]["销售员"].ToString().Trim() != "")
                    {
                        string strSaleman = GetNameByID(theDataTable.Rows[i]["销售员"].ToString().Trim());

                        if (strSaleman != null)
                        {
                            theDataTable.Rows[i]["销售员"] = theDataTable.Rows[i]["销售员"].ToString() + "," + strSaleman;
                        }
                    }

                } 
            }
		
		   DataGridPro1.DataSource = theDataTable ;
		   DataGridPro1.DataBind  ();


		   // Saved so ShowSearchResult can filter this table without querying again.
		   ViewState.Add("tblShowBom", theDataTable);


        }

        //双击响应函数
        private void DataGridPro1_OnDblClick(ref System.Web.UI.WebControls.DataGrid theDataGrid,
                                    int  iMouseDblClickedRowIndex,
                                    int  iMouseDblClickedColumnIndex)
        {

            int iRow = iMouseDblClickedRowIndex;

            // Cell 0 holds 报价单号 because that column is added first at Init.
            string strQuoteID = DataGridPro1.theDataGrid.Items[iRow].Cells[0].Text.Trim().ToString();


            Session.Add("strQuoteID_Query", strQuoteID);

            string sScript = "";
            // The dialog returns 'SubmitForm' to its opener, and the parent window holding this
            // frame is closed.
            sScript += "window.returnValue='SubmitForm';\n";
            sScript += "window.parent.close()";
            JSUtil.ExecuteStartup(this, sScript);


        }

		private void ShowSearchResult()
		{

			// Without a table saved by ShowAll there is nothing to filter.
			if (ViewState["tblShowBom"]==null)
				return;

			DataTable tblShowBom =(DataTable) ViewState["tblShowBom"];
			string strSearch=null;
			bool bFind=false;

			if (Session["EventArg"] != null )
			{
				strSearch=Session["EventArg"].ToString() ;
			}
			
			// A row stays if any column's text contains the search text; otherwise it is removed
			// and i steps back so the row that moves into slot i is checked next. Example: in rows
			// A, B, C, B is removed at i=1, i drops to 0, then returns to 1, where C now sits.
			for (int i=0; i< tblShowBom.Rows.Count;i++)
			{
				bFind = false;
				for (int j=0; j< tblShowBom.Columns.Count; j ++)
				{
					if (tblShowBom.Rows[i][j].ToString().IndexOf(strSearch) != -1)   //找到了
					{
						bFind = true;
						break;
					}
				}

				if  (bFind == false)   //没有找到，删去行
				{
					tblShowBom.Rows.RemoveAt(i);
					i=i-1;
				}
					
			}

			DataGridPro1.DataSource = tblShowBom ;
			DataGridPro1.DataBind  ();


		}


		private void Page_Load(object sender, System.EventArgs e)
		{
            //----------------------------------权限检验-------------------
            if ((Session["uid"] == null) || (Session["uid"].ToString() == ""))
            {

                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();

            }

            // The handler is added on every request, postbacks included, so double-clicks are
            // handled each time.
            DataGridPro1.OnDblClick += new DataGridPro.dlgtDblClickEventHandler(DataGridPro1_OnDblClick);


		   if (!IsPostBack)
		   {
               // Widths for the four columns, in the order they are created at Init.
               DataGridPro1.szColumnsWidth = "100,100,180,150"; 
               ShowAll();
		   }

          

 
           // ShowAll reloads from the database, while Search filters the saved table. The key is
           // cleared after handling so each action runs once.
           if ( Session["Event"] != null )
			{
              
				switch(Session["Event"].ToString())
				{
					//搜索
					case "ShowAll"  :
						ShowAll() ;		
                        Session["Event"] =null;
						break;
					//显示搜索结果
					case "Search"  :
                        ShowSearchResult();
                        Session["Event"] = null; 
						break;
				}
				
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
            this.ID = "quoteid_choose_main";
            this.Load += new System.EventHandler(this.Page_Load);
            this.Init += new System.EventHandler(this.saleman_choose_main_Init);

		}
		#endregion

		/// <summary>
		/// Runs at Init on every request and adds the four bound columns. Their DataField values
		/// must match the aliases in ShowAll's select list.
		/// </summary>
		private void saleman_choose_main_Init(object sender, System.EventArgs e)
		{
			
            string [] strConditions = { "报价单号" ,
                                        "报价日期",
                                        "客户信息",
                                        "销售员"    };
		
			
			DataGridPro1.Align =DataGridPro.GridAlign.Full;
			DataGridPro1.bAllowMultiSelection= false;

			BoundColumn myBoundColumn ;

            for (int i = 0; i <= strConditions.GetUpperBound(0); i++)
			{
				myBoundColumn = new BoundColumn();
				myBoundColumn.HeaderText=strConditions[i];
				myBoundColumn.DataField=strConditions[i];   
				DataGridPro1.theDataGrid.Columns.Add( (System.Web.UI.WebControls.BoundColumn) myBoundColumn);

			}

		}

	}
}
