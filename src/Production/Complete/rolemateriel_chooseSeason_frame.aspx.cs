/*
 * Lists reason codes (原因码 and 说明 from 基础信息_原因码表) in a grid and lets the user pick one by
 * double-click. Session["Event"] carries a one-shot command: "ShowAll" rebinds every code, and
 * "Search" filters by Session["EventArg"]. Each command is cleared after it runs. A double-click
 * stores the code in Session["Row_infor"] as one string, sets window.returnValue to 'SubmitForm'
 * and closes the window.
 */
namespace brametra.Production.Complete
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient ;

	public class rolemateriel_chooseSeason_frame : System.Web.UI.Page
	{
	
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		/// <summary>
		/// Each query method opens and closes this connection itself, so their calls must not
		/// overlap.
		/// </summary>
		private System.Data.SqlClient.SqlConnection sqlconnection1 = new SqlConnection( System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"] ) ;
		private void Page_Load(object sender, System.EventArgs e)
		{
		if( ! IsPostBack )
		{
		DataGridPro1.szColumnsWidth = "80,30" ;
		ShowAll();		} // end if

         // Checked after the first-load ShowAll, so a pending command on the first request binds
         // the grid again.
         if( Session["Event"] != null )
         {
		switch( Session["Event"].ToString() ) 
		{
			// 显示全部
		case "ShowAll":
			ShowAll( );
			Session["Event"] = null;
			break ;

		
			// 搜索
		case "Search":
			SearchResult( );
			Session["Event"] = null;
		
			break;
			
			// default
		default:
			break;
		} // end switch

		} // end if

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
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.rolemateriel_chooseSeason_frame_Init);

		}

		
		
		// 按条件搜索原因码
		private void SearchResult()
		{

			SqlCommand sqlCmd = new SqlCommand() ;			
			sqlCmd.CommandText = " SELECT  基础信息_原因码表.原因码 ,           基础信息_原因码表.说明    " ;
			sqlCmd.CommandText +=" FROM 基础信息_原因码表  " ;
			// Filters on the reason code column of the reason-code table.
			sqlCmd.CommandText +=  " WHERE 基础信息_原因码表.原因码 like '%' + @EventArg + '%'"  +" ORDER BY 基础信息_原因码表.原因码          ASC";
			// Requires Session["EventArg"]; a missing entry makes ToString throw
			// NullReferenceException.
			sqlCmd.Parameters.Add( new SqlParameter( "@EventArg" , Session["EventArg"].ToString() ) ) ;
			sqlCmd.Connection = sqlconnection1 ;
			sqlconnection1.Open() ;
			System.Data.SqlClient.SqlDataReader dreader = sqlCmd.ExecuteReader() ;
			ShowDataGrid(dreader) ;
			dreader.Close() ;
			sqlconnection1.Close() ;
			Session["EventArg"] = null;
		}// end SearchResult

		//=========================================================================
		// 自定义函数 ： ShowDataGrid
		//    功能  ： 用来显示datagrid 
		//-------------------------------------------------------------------------
		private void ShowDataGrid(System.Data.SqlClient.SqlDataReader dreader)
		{
			DataGridPro1.DataSource = dreader ;		
			DataGridPro1.DataBind();

		} // end ShowDataGrid

		private void ShowAll()
		{ 
			SqlCommand sqlCmd = new SqlCommand() ;
			sqlCmd.CommandText = " SELECT  基础信息_原因码表.原因码 ,           基础信息_原因码表.说明    " ;
			sqlCmd.CommandText +=" FROM 基础信息_原因码表    ORDER BY 基础信息_原因码表.原因码          ASC  " ;
			
			sqlCmd.Connection = sqlconnection1 ;
			sqlconnection1.Open() ;
			System.Data.SqlClient.SqlDataReader dreader = sqlCmd.ExecuteReader() ;
			ShowDataGrid(dreader) ;
			dreader.Close() ;
			sqlconnection1.Close() ;
		}// end ShowAll
		
		private void DblclickRowd( ref System.Web.UI.WebControls.DataGrid theDataGrid , int iMouseDblClickedRowIndex , int iMouseDblClickedColumnIndex )
		{
		string strSelect = ((TableRow)DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex]).Cells[0].Text.Trim() ;
		// Row_infor holds a string here but a string[] in the production-order frame, so a reader
		// must know which page set it. Session.Add replaces any earlier value.
		Session.Add("Row_infor" , strSelect                                           );
		
		JSUtil.ExecuteBlock( this , "window.returnValue='SubmitForm'" ) ;
		JSUtil.CloseWindow( this );
		}

		private void rolemateriel_chooseSeason_frame_Init(object sender, System.EventArgs e)
		{
		DataGridPro1.OnDblClick +=new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler ( DblclickRowd);
		// DataField reuses the header text, so each name must match a SELECT column exactly; the
		// loop bound 2 must equal the array length.
		for(int i = 0 ; i < 2 ; i++)
		{
		BoundColumn boundColumn = new BoundColumn();
		string[] strHeaderText = {"原因码","说明"};
		
		boundColumn.HeaderText = strHeaderText[i];
		boundColumn.DataField = strHeaderText[i];
		DataGridPro1.theDataGrid.Columns.Add(boundColumn);
		} 
		}
		#endregion
	}
}
