/*
 * Lists the rows of a two-column table in a DataGridPro grid and lets the user pick one by
 * double-clicking. The Init handler builds the grid's bound columns from the same names that
 * ShowAll selects. ShowAll fills the grid from the database and keeps the table in ViewState, and
 * ShowSearchResult narrows that stored table. Page_Load checks Session["uid"], shows all rows on
 * the first request, then acts on Session["Event"] and clears it.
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
	/// Summary description for groupitem_choose_main.
	/// </summary>
	public class groupitem_choose_main : System.Web.UI.Page {
		/// <summary>
		/// Builds "select c1,c2 FROM ..." from Cols, so any name added to Cols also needs a
		/// matching BoundColumn in the Init handler. The table goes to ViewState so a later search
		/// can filter it without another query.
		/// </summary>
		private void ShowAll() {
			string[] Cols ;
			SqlCommand objSqlCommand=new SqlCommand();
			objSqlCommand.Connection =sqlConnection1;

			DataSet myDataSet=new DataSet();
			DataTable tblShowBom ;
			SqlDataAdapter mySqlDataAdapter=new SqlDataAdapter();
			mySqlDataAdapter.SelectCommand=objSqlCommand;
			
			Cols=new string[]{"组群码","说明"};
			objSqlCommand.CommandText="select " + Cols[0] ;
			for (int i=1;i<=Cols.GetUpperBound (0);i++){
				objSqlCommand.CommandText += "," + Cols[i] ;
			}
			objSqlCommand.CommandText += " FROM  基础信息_备注主表  ";
			// Close comes first because Open throws on a connection that is already open.
			sqlConnection1.Close() ;
			sqlConnection1.Open() ;
			mySqlDataAdapter.Fill(myDataSet);
			tblShowBom=myDataSet.Tables[0];
			
			sqlConnection1.Close() ;
			
			DataGridPro1.DataSource = tblShowBom ;
			DataGridPro1.DataBind() ;
			
			this.ViewState.Add("tblShowBom",tblShowBom);
		}
		protected brametra.CustomControl.DataGridPro DataGridPro1;
	
	
		/// <summary>
		/// Puts the first cell's text of the double-clicked row into Session["strGroupItem"]. It
		/// then sets window.returnValue to 'SubmitForm' before closing the parent window, so the
		/// dialog's opener receives that value.
		/// </summary>
		private void DataGridPro1_OnDblClick(ref DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex) {
            int row = iMouseDblClickedRowIndex;
            string ColumnItem_ID1 =((TableRow)DataGridPro1.theDataGrid.Items[row]).Cells[0].Text.Trim().ToString() ;
            Session.Add("strGroupItem",ColumnItem_ID1);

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

			// A row is kept when the string form of any column contains the search text
			// (culture-sensitive IndexOf). Otherwise it is removed in place. After RemoveAt(i) the
			// next row shifts into index i, and i-- makes the loop test it: with rows A, B, C
			// where B fails, B is removed at i=1, C moves to 1, i drops to 0 and the loop returns
			// to 1.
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
			
			// This is attached on every request because event delegates are not kept across
			// postbacks.
			DataGridPro1.OnDblClick +=new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(DataGridPro1_OnDblClick);

			if (!IsPostBack){
				DataGridPro1.szColumnsWidth="120,345" ;
				ShowAll();
			}
			// Clearing Session["Event"] after handling stops a later postback from repeating the
			// same reload or search.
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
			this.Init += new System.EventHandler(this.groupitem_choose_main_Init);
		}
		#endregion

		/// <summary>
		/// Runs before Load on every request, so the grid has its columns before any DataBind. Each
		/// column's HeaderText and DataField are the same name taken from Cols.
		/// </summary>
		private void groupitem_choose_main_Init(object sender, System.EventArgs e) {
			string[] Cols ;
			BoundColumn f ;

			Cols=new string[] {"组群码","说明"};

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
