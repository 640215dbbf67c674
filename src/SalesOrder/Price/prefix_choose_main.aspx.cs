/*
 * Lists the document-number prefixes of group 'QUO' whose current number has not reached the end
 * number, and returns the double-clicked prefix in Session["strPrefixID"]. ShowAll first reads the
 * qualifying prefixes and then selects the four Cols columns for just those prefixes. It binds the
 * grid and stores the table in ViewState for ShowSearchResult to filter. Page_Load checks
 * Session["uid"], loads on the first request, then handles Session["Event"] and clears it. The
 * Init handler builds the grid columns from the same four names.
 */
namespace brametra.SalesOrder.Price {
	using System;
	using System.Configuration;
	using System.Data;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Web.UI;
	using brametra.CustomControl;
	
	/// <summary>
	/// Summary description for prefix_choose_main.
	/// </summary>
	public class prefix_choose_main : System.Web.UI.Page {
		/// <summary>
		/// Both queries use objSqlCommand, which is also the adapter's SelectCommand. Any
		/// parameters added for the first step are therefore sent with the Fill.
		/// </summary>
		private void ShowAll() {
			string[] Cols ;

            string strPrefix_1 = null ;
            string[] strPrefix;
            string sqlString = null ;
			
			SqlDataReader dr;
			SqlCommand objSqlCommand=new SqlCommand();
			objSqlCommand.Connection =sqlConnection1;

			DataSet myDataSet=new DataSet();
			DataTable tblShowBom ;
			SqlDataAdapter mySqlDataAdapter=new SqlDataAdapter();
			mySqlDataAdapter.SelectCommand=objSqlCommand;
			
			sqlConnection1.Close() ;
			sqlConnection1.Open() ;

            // ii flags the first row so the joined list has no leading comma. Rows Q1 and Q2 give
            // "Q1,Q2".
            int ii = 0 ;
            objSqlCommand.CommandText = "SELECT  B.前缀   FROM 系统数据_单据编号 B   where   (B.当前编号 <> B.结束编号)  and   B.组别='QUO'  ";
            dr = objSqlCommand.ExecuteReader();
            while (dr.Read())
            {
                if (ii == 0)
                {
                    strPrefix_1 = dr[0].ToString().Trim();
                }
                else
                {
                    strPrefix_1 = strPrefix_1 + "," + dr[0].ToString().Trim();
                }

                ii++;
            }

            // The reader is closed before Fill reuses the same connection, since the connection
            // cannot run another command while a reader is open.
            dr.Close();
            sqlConnection1.Close();

            // Builds one term per prefix, joined by "or". Because "and" binds tighter than "or",
            // each term stays a unit. "Q1,Q2" gives "前缀= @prefix0 and 组别='QUO' or 前缀=@prefix1 and
            // 组别='QUO'" with @prefix0=Q1 and @prefix1=Q2.
            if (strPrefix_1 != null)
            {
                strPrefix = strPrefix_1.Split(new char[1] { ',' });
                sqlString = " 前缀= @prefix0 and  组别='QUO' ";
                objSqlCommand.Parameters.Add(new SqlParameter("@prefix0", strPrefix[0]));
                for (int i = 1; i <= strPrefix.GetUpperBound(0); i++)
                {
                    sqlString = sqlString + "or 前缀=@prefix" + i + " and  组别='QUO' ";
                    objSqlCommand.Parameters.Add(new SqlParameter("@prefix" + i, strPrefix[i]));
                }
            }
			
			Cols=new string[]{"前缀","当前编号","说明","结束编号"};
			objSqlCommand.CommandText="select " + Cols[0] ;
            // When no prefix was found, "top 0" still returns an empty table with all four
            // columns. The grid can then bind and show headers only.
            if (sqlString == null)
            {
                objSqlCommand.CommandText = "select top 0 " + Cols[0];
            }
			for (int i=1;i<=Cols.GetUpperBound (0);i++){
				objSqlCommand.CommandText += "," + Cols[i] ;
			}
            if (sqlString == null)
            {
                objSqlCommand.CommandText += " from 系统数据_单据编号";
            }
            else
            {
                objSqlCommand.CommandText += string.Format(" from 系统数据_单据编号 where {0} ", sqlString);
            }
			
			sqlConnection1.Close() ;
			sqlConnection1.Open() ;
			mySqlDataAdapter.Fill(myDataSet);
			tblShowBom=myDataSet.Tables[0];
			sqlConnection1.Close() ;
			
			DataGridPro1.DataSource = tblShowBom ;
			DataGridPro1.DataBind() ;
			
			// Keeps the loaded table so a search on postback filters these rows rather than
			// querying again.
			this.ViewState.Add("tblShowBom",tblShowBom);
		}
		protected brametra.CustomControl.DataGridPro DataGridPro1;
	
	
		/// <summary>
		/// Stores the first cell of the double-clicked row in Session["strPrefixID"]. The script
		/// sets window.returnValue to 'SubmitForm' and closes the parent window.
		/// </summary>
		private void DataGridPro1_OnDblClick(ref DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex) {
			int row = iMouseDblClickedRowIndex ;
            string ColumnItem_ID1 =((TableRow)DataGridPro1.theDataGrid.Items[row]).Cells[0].Text.Trim().ToString() ;
            Session.Add("strPrefixID",ColumnItem_ID1);

			string script="";
			script += "window.returnValue='SubmitForm';\n";
			script +="window.parent.close()" ;
			JSUtil.ExecuteStartup (this,script);
		}
		private void ShowSearchResult() {
			
			if (this.ViewState["tblShowBom"] == null){
				return ;
			}
			DataTable tblShowBom=(DataTable)this.ViewState["tblShowBom"];
			
			string strSearchStr=null;
			bool bFound=false ;

			if (Session["EventArg"] != null) {
				strSearchStr=Session["EventArg"].ToString();	
			} 

			// Keeps rows where any column's string form contains the search text. After RemoveAt
			// the following row moves into index i, so i-- rechecks that index.
			for (int i=0;i<tblShowBom.Rows.Count ;i++){
				bFound=false ;
				for (int j=0;j<tblShowBom.Columns.Count ;j++){
					if (tblShowBom.Rows[i][j].ToString().IndexOf(strSearchStr) != -1 ){
						bFound = true ;
						break ;
					}
				}
				if (!bFound){
					tblShowBom.Rows.RemoveAt(i);
					i--;
				}
			}
		
			DataGridPro1.DataSource=tblShowBom;
			DataGridPro1.DataBind();
			
		}
		private void Page_Load(object sender, System.EventArgs e) {
			if (Session["uid"] == null  ||Session["uid"].ToString()==""){
				Response.Redirect (Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End () ;
				return ;
			}
			
			// The handler must be attached on every request; delegates are not restored on
			// postback.
			DataGridPro1.OnDblClick +=new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(DataGridPro1_OnDblClick);

			if (!IsPostBack){
				DataGridPro1.szColumnsWidth="60,80,180,80" ;
				ShowAll();
			}
			// Each event is handled once: clearing Session["Event"] stops later postbacks from
			// repeating it.
			if (Session["Event"] != null) {
				switch (Session["Event"].ToString()){
					case "ShowAll":
						ShowAll();
						Session["Event"]=null ;
						break ;
					case "Search":
						ShowSearchResult();
						Session["Event"]=null ;
						break ;								
				}
			}
		}

		protected SqlConnection sqlConnection1 =new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]) ;
		
		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e) {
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
		private void InitializeComponent() {    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.prefix_choose_main_Init);
		}
		#endregion

		/// <summary>
		/// Runs before Load on each request. Header text and DataField both come from Cols, which
		/// must match the names ShowAll selects.
		/// </summary>
		private void prefix_choose_main_Init(object sender, System.EventArgs e) {
			string[] Cols ;
			BoundColumn f ;

			Cols=new string[] {"前缀","当前编号","说明","结束编号"};

			DataGridPro1.Align=DataGridPro.GridAlign.Full;
			DataGridPro1.bAllowMultiSelection=false ;
			
			for (int i=0;i<=Cols.GetUpperBound (0);i++) {
				f=new BoundColumn  ();
				f.HeaderText =Cols[i];
				f.DataField =Cols[i];
				DataGridPro1.theDataGrid.Columns.Add (f);
			}

		}
	}
}
