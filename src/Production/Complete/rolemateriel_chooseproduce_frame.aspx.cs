/*
 * Lists production task operations (生产控制_任务工序 joined to 工艺路线_工序隶属) in a nine-column grid and lets
 * the user pick a row by double-click. Session["Event"] carries a one-shot "ShowAll" or "Search"
 * command, with the search term in Session["EventArg"]. Each query method opens and closes the
 * shared connection. A double-click copies all nine cells of the row into a string[] under
 * Session["Row_infor"], sets window.returnValue to 'SubmitForm' and closes the window.
 */
namespace brametra.Production.Complete
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient ;

	public class rolemateriel_chooseproduce_frame : System.Web.UI.Page
	{
	
		private System.Data.SqlClient.SqlConnection sqlconnection1 = new SqlConnection( System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"] ) ;
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		private void Page_Load(object sender, System.EventArgs e)
		{
		if( ! IsPostBack )
		{
		DataGridPro1.szColumnsWidth = "80,30" ;
		ShowAll();		} // end if

         // Runs after the first-load ShowAll, so a pending command on the first request binds
         // again. Clearing Session["Event"] in each case stops later postbacks from repeating it.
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
			this.Init += new System.EventHandler(this.rolemateriel_chooseproduce_frame_Init);

		}

		
		
		// 按生产订单号搜索
		private void SearchResult()
		{

			SqlCommand sqlCmd = new SqlCommand() ;			
			sqlCmd.CommandText = " SELECT  生产控制_任务工序.生产订单号 , 生产控制_任务工序.生产订单行号 , 生产控制_任务工序.工序名称 as 工序代号 , " ;
			sqlCmd.CommandText +=" 生产控制_任务工序.工序号 as 工序行号 ,生产控制_任务工序.生产数量  , 生产控制_任务工序.预计完工日 ,  " ;
			sqlCmd.CommandText +=" 生产控制_任务工序.物料编号  ,  工艺路线_工序隶属.工序编号 , 工艺路线_工序隶属.工序名称 as 料品代号     " ;
			sqlCmd.CommandText +="  FROM 生产控制_任务工序   ,工艺路线_工序隶属   " ;
			// Matches 生产订单号 as a substring, so EventArg "100" finds order "PO1005". The join keeps
			// only tasks whose 工序名称 equals a 工序编号 in 工艺路线_工序隶属.
			sqlCmd.CommandText +=  " WHERE 生产订单号 like '%' + @EventArg + '%' and 生产控制_任务工序.工序名称=工艺路线_工序隶属.工序编号"   ;
			// Rows sort by order number, order line, operation and operation number, the same as
			// in ShowAll.
			sqlCmd.CommandText +="  ORDER BY 生产控制_任务工序.生产订单号  ASC, 生产控制_任务工序.生产订单行号          ASC,    " ;
			sqlCmd.CommandText +="  生产控制_任务工序.工序名称         ASC,    生产控制_任务工序.工序号         ASC  "   ;
			// Needs Session["EventArg"]; a missing entry makes ToString throw. The entry is
			// cleared after the query.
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
			sqlCmd.CommandText = " SELECT  生产控制_任务工序.生产订单号 , 生产控制_任务工序.生产订单行号 , 生产控制_任务工序.工序名称 as 工序代号 , " ;
			sqlCmd.CommandText +=" 生产控制_任务工序.工序号 as 工序行号 , 生产控制_任务工序.生产数量 , 生产控制_任务工序.预计完工日 ,  " ;
			sqlCmd.CommandText +=" 生产控制_任务工序.物料编号  ,  工艺路线_工序隶属.工序编号 , 工艺路线_工序隶属.工序名称 as 料品代号  " ;
			sqlCmd.CommandText +=" FROM 生产控制_任务工序  ,工艺路线_工序隶属   where 生产控制_任务工序.工序名称=工艺路线_工序隶属.工序编号 " ;
			sqlCmd.CommandText +=" ORDER BY 生产控制_任务工序.生产订单号  ASC, 生产控制_任务工序.生产订单行号          ASC,    " ;
			sqlCmd.CommandText +=" 生产控制_任务工序.工序名称         ASC,           生产控制_任务工序.工序号         ASC  " ;
			sqlCmd.Connection = sqlconnection1 ;
			sqlconnection1.Open() ;
			System.Data.SqlClient.SqlDataReader dreader = sqlCmd.ExecuteReader() ;
			ShowDataGrid(dreader) ;
			dreader.Close() ;
			sqlconnection1.Close() ;
		}// end ShowAll

		private void rolemateriel_chooseproduce_frame_Init(object sender, System.EventArgs e)
		{
		DataGridPro1.OnDblClick +=new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler ( DblclickRowd);
		// The nine DataField names must equal the nine SELECT columns and aliases in the same
		// order, because the double-click handler reads cells by position. Cells[2] is 工序代号 (the
		// task's 工序名称) and Cells[8] is 料品代号 (the routing's 工序名称).
		for(int i = 0 ; i < 9 ; i++)
		{
		BoundColumn boundColumn = new BoundColumn();
		string[] strHeaderText = {"生产订单号","生产订单行号","工序代号","工序行号","生产数量","预计完工日","物料编号","工序编号","料品代号"};
		
		boundColumn.HeaderText = strHeaderText[i];
		boundColumn.DataField = strHeaderText[i];
		DataGridPro1.theDataGrid.Columns.Add(boundColumn);
		} 
		}

		private void DblclickRowd(ref System.Web.UI.WebControls.DataGrid theDataGrid , int iMouseDblClickedRowIndex , int iMouseDblClickedColumnIndex )
		{
				string strSelect = ((TableRow)DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex]).Cells[0].Text.Trim() ;
				string[] strRow_infor = new string[9]; 
				for(int i = 0 ; i < 9 ; i++)
				{
					// Copies cells 0 to 8. The bound 9 must not exceed the column count set up in
					// Init, or Cells[i] indexes past the row.
					strRow_infor[i] = ((TableRow)DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex]).Cells[i].Text.Trim();
				}// end for
		
				Session.Add("Row_infor" ,   strRow_infor										);

				JSUtil.ExecuteBlock( this , "window.returnValue='SubmitForm'" ) ;
				JSUtil.CloseWindow( this );
		}
		#endregion
	}
}
