/*
 * Shows the currency rows whose 是否使用 is non-zero in a four-column DataGridPro grid and returns the
 * double-clicked one through Session. Columns are built in the Init handler from the same four
 * names that ShowAll selects. ShowAll queries the database, binds the grid and keeps the table in
 * ViewState for ShowSearchResult to filter. Page_Load checks Session["uid"], loads every row on
 * the first request, then handles Session["Event"] ("ShowAll" or "Search") and clears it.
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
	/// Summary description for lucrename_choose_main.
	/// </summary>
	public class lucrename_choose_main : System.Web.UI.Page {
		/// <summary>
		/// The select list is joined from Cols, so Cols here and in the Init handler must stay the
		/// same four names in the same order. Only rows with 是否使用 other than 0 are fetched.
		/// </summary>
		private void ShowAll() {
			string[] Cols ;
			SqlCommand objSqlCommand=new SqlCommand();
			objSqlCommand.Connection =sqlConnection1;

			DataSet myDataSet=new DataSet();
			DataTable tblShowBom ;
			SqlDataAdapter mySqlDataAdapter=new SqlDataAdapter();
			mySqlDataAdapter.SelectCommand=objSqlCommand;
			
			Cols=new string[]{"货币名称","货币符号","汇率位数","最大误差"};
			objSqlCommand.CommandText="select " + Cols[0] ;
			for (int i=1;i<=Cols.GetUpperBound (0);i++){
				objSqlCommand.CommandText += "," + Cols[i] ;
			}
            objSqlCommand.CommandText += " from  基础信息_货币种类  where  是否使用!=0 ";
			// Closing before Open avoids the exception Open raises on a connection that is still
			// open.
			sqlConnection1.Close() ;
			sqlConnection1.Open() ;
			mySqlDataAdapter.Fill(myDataSet);
			tblShowBom=myDataSet.Tables[0];
			sqlConnection1.Close() ;
			
			DataGridPro1.DataSource = tblShowBom ;
			DataGridPro1.DataBind() ;
			
			// Stores the full table so a search can filter it on postback without another query.
			this.ViewState.Add("tblShowBom",tblShowBom);
		}
		protected brametra.CustomControl.DataGridPro DataGridPro1;
	
	
		/// <summary>
		/// Joins the first two cells of the clicked row with " . ": a row with "X" in the first
		/// cell and "Y" in the second stores "X . Y" in Session["strLucreName"]. The script then
		/// sets window.returnValue to 'SubmitForm' and closes the parent window.
		/// </summary>
		private void DataGridPro1_OnDblClick(ref DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex) {
			int row = iMouseDblClickedRowIndex ;
            string ColumnItem_ID1 =((TableRow)DataGridPro1.theDataGrid.Items[row]).Cells[0].Text.Trim().ToString() + " . " + ((TableRow)DataGridPro1.theDataGrid.Items[row]).Cells[1].Text.Trim().ToString();
            Session.Add("strLucreName",ColumnItem_ID1);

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

			// Tests each column's string form for the search text and drops rows with no hit.
			// Because RemoveAt shifts later rows down one place, i-- makes the row now at index i
			// get tested instead of skipped.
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
			
			// The handler is re-attached on every request since delegates do not survive a
			// postback.
			DataGridPro1.OnDblClick +=new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(DataGridPro1_OnDblClick);

			if (!IsPostBack){
                DataGridPro1.szColumnsWidth = "100,100,80,80";
				ShowAll();
			}
			// Session["Event"] is set to null once handled, so the next postback does not rerun
			// the same action.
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
			this.Init += new System.EventHandler(this.lucrename_choose_main_Init);
		}
		#endregion

		/// <summary>
		/// Rebuilt on every request before Load. Each BoundColumn uses one Cols name as both header
		/// and DataField, so that name must match a column ShowAll selects.
		/// </summary>
		private void lucrename_choose_main_Init(object sender, System.EventArgs e) {
			string[] Cols ;
			BoundColumn f ;

			Cols=new string[] {"货币名称","货币符号","汇率位数","最大误差"};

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
