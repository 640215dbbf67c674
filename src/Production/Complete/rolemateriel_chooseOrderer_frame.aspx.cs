/*
 * Shows stock documents from the 仓储库存 header and detail tables in a grid and lets the user pick
 * one by double-clicking a row. Session["Event"] carries a one-shot command: "ShowAll" reruns the
 * full query, and "Search" filters by Session["EventArg"]. Each command is cleared after it runs.
 * Both queries share one connection that each method opens and closes itself. A double-click
 * stores the row's first cell in Session["ProductionID"], sets window.returnValue and closes the
 * window.
 */
namespace brametra.Production.Complete
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient ;
	
	public class rolemateriel_chooseOrderer_frame : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
	
		/// <summary>
		/// Built once per page instance from the BrametraSqlConnectionString setting. ShowAll and
		/// SearchResult each close it before returning, so both can run in one request; opening a
		/// connection that is already open would throw.
		/// </summary>
		private System.Data.SqlClient.SqlConnection sqlconnection1 = new SqlConnection( System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"] ) ;
		private void Page_Load(object sender, System.EventArgs e)
		{
		if( ! IsPostBack )
		{
		DataGridPro1.szColumnsWidth = "80,30" ;
		ShowAll();		} // end if

         // This check runs after the first-load ShowAll, so a pending "Search" on the first
         // request binds the grid a second time with filtered rows.
         if( Session["Event"] != null )
         {
		switch( Session["Event"].ToString() ) 
		{
			// 显示全部
		case "ShowAll":
			ShowAll();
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
			this.Init += new System.EventHandler(this.rolemateriel_chooseOrderer_frame_Init);

		}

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
			sqlCmd.CommandText = "  SELECT DISTINCT  仓储库存_业务主表.单据编号  as 交易代号,仓储库存_业务主表.单据日期 as 交易日期 , " ;
			sqlCmd.CommandText +=" 仓储库存_业务主表.业务编号 ,   仓储库存_业务主表.业务单位 as 厂商代号,  仓储库存_业务主表.状态 as 更新库存   " ;
			sqlCmd.CommandText +=" FROM 仓储库存_业务主表 ,      仓储库存_业务子表   " ;
			sqlCmd.CommandText +=" WHERE ( 仓储库存_业务子表.业务编号 = 仓储库存_业务主表.业务编号 ) and   " ;
			sqlCmd.CommandText +=" ( 仓储库存_业务子表.单据编号 = 仓储库存_业务主表.单据编号 )  " ;
			// Only type '8101' documents pass, with 有无订单 'R', 状态 OP or CL and 反冲类型 'N', and only
			// if a detail row has a 工序名称. DISTINCT folds the repeats that several such details
			// would give.
			sqlCmd.CommandText +=" and   ( 仓储库存_业务主表.业务编号 = '8101' ) and     ( 仓储库存_业务主表.有无订单 in ( 'R' ) ) and   "  ; 
			sqlCmd.CommandText +=" ( 仓储库存_业务主表.状态 in ( 'OP','CL' ) ) and ( 仓储库存_业务主表.反冲类型 = 'N' ) and "  ;
			sqlCmd.CommandText +=" (仓储库存_业务子表.工序名称 is not null )   ORDER BY 仓储库存_业务主表.单据编号          ASC"  ;	 
			sqlCmd.Connection = sqlconnection1 ;
			sqlconnection1.Open() ;
			System.Data.SqlClient.SqlDataReader dreader = sqlCmd.ExecuteReader() ;
			ShowDataGrid(dreader) ;
			dreader.Close() ;
			sqlconnection1.Close() ;
		}// end ShowAll
		

		// 按单据编号搜索
		private void SearchResult()
		{
			
			SqlCommand sqlCmd = new SqlCommand() ;
			sqlCmd.CommandText ="SELECT DISTINCT  仓储库存_业务主表.单据编号  as 交易代号,仓储库存_业务主表.单据日期 as 交易日期 , " ;
			sqlCmd.CommandText +=" 仓储库存_业务主表.业务编号 ,   仓储库存_业务主表.业务单位 as 厂商代号,  仓储库存_业务主表.状态 as 更新库存   " ;
			sqlCmd.CommandText +=" FROM 仓储库存_业务主表 ,      仓储库存_业务子表   " ;
			// This is the ShowAll query plus a substring match built on the server, so EventArg
			// "12" matches 单据编号 "A1203".
			sqlCmd.CommandText+= " WHERE ( 仓储库存_业务子表.业务编号 = 仓储库存_业务主表.业务编号 ) and (仓储库存_业务主表.单据编号 like '%' + @EventArg + '%' ) and"   ;
			sqlCmd.CommandText +=" ( 仓储库存_业务子表.单据编号 = 仓储库存_业务主表.单据编号 )  " ;
			sqlCmd.CommandText +=" and   ( 仓储库存_业务主表.业务编号 = '8101' ) and     ( 仓储库存_业务主表.有无订单 in ( 'R' ) ) and   "  ; 
			sqlCmd.CommandText +=" ( 仓储库存_业务主表.状态 in ( 'OP','CL' ) ) and ( 仓储库存_业务主表.反冲类型 = 'N' ) and "  ;
			sqlCmd.CommandText +=" (仓储库存_业务子表.工序名称 is not null )   ORDER BY 仓储库存_业务主表.单据编号          ASC"  ;
			// Session["EventArg"] must be set before this runs; a missing entry makes ToString
			// throw NullReferenceException. The term is sent as a parameter.
			sqlCmd.Parameters.Add( new SqlParameter( "@EventArg" , Session["EventArg"].ToString() ) ) ;
			sqlCmd.Connection = sqlconnection1 ;
			sqlconnection1.Open() ;
			System.Data.SqlClient.SqlDataReader dreader = sqlCmd.ExecuteReader() ;
			ShowDataGrid(dreader) ;
			dreader.Close() ;
			sqlconnection1.Close() ;
			Session["EventArg"] = null;
		}// end SearchResult

		
		private void DblclickRowd( ref System.Web.UI.WebControls.DataGrid theDataGrid , int iMouseDblClickedRowIndex , int iMouseDblClickedColumnIndex )
		{
		// Cell 0 is the first bound column, 交易代号, which is the aliased 单据编号. Session.Add below
		// replaces any earlier ProductionID.
		string strSelect = ((TableRow)DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex]).Cells[0].Text.Trim() ;
		Session.Add("ProductionID" , strSelect );
		
		JSUtil.ExecuteBlock( this , "window.returnValue='SubmitForm'" ) ;
		JSUtil.CloseWindow( this );
		}
		
		private void rolemateriel_chooseOrderer_frame_Init(object sender, System.EventArgs e)
		{
		DataGridPro1.OnDblClick +=new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler ( DblclickRowd);
		for(int i = 0 ; i < 4 ; i++)
		{
		BoundColumn boundColumn = new BoundColumn();
		// DataField reuses the header text, so each entry must equal a SELECT alias; 业务编号 is
		// selected but gets no column. The loop bound 4 must equal the array length.
		string[] strHeaderText = {"交易代号","交易日期","厂商代号","更新库存"};
		
		boundColumn.HeaderText = strHeaderText[i];
		boundColumn.DataField = strHeaderText[i];
		DataGridPro1.theDataGrid.Columns.Add(boundColumn);
		} 
		}

		#endregion
	}
}
