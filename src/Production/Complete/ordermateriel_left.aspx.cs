/*
 * Lists the issue documents of business code 8101 whose detail lines name a process, for the
 * "start,end" document range passed in the TJ query value, in a selectable grid. Init adds the
 * three bound columns and hooks up the selection handler. Every Load, postback or not, reruns the
 * query and binds the grid again. Selecting a row joins its cell texts with commas and sends them
 * to the top and main_T frames, and keeps every row's first cell in Session["DataGridItems"].
 */
namespace brametra.Production.Complete
{
	using System;
	using System.Data;
	using System.Configuration;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient ;
	using brametra.CustomControl;
	using System.Security.Cryptography;
	using Microsoft.Web.UI.WebControls;
 

	/// <summary>
	/// ordermateriel_left 的摘要说明。
	/// </summary>
	public class ordermateriel_left : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1 ;
        /// <summary>
        /// Opened and closed inside ShowEditLock_M around each query.
        /// </summary>
        private SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		#region Web 窗体设计器生成的代码

		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
		 
			if ( Request.QueryString["strNumber"] != null && Request.QueryString["strNumber"] == "true")
			{
				// With strNumber=true the grid is refreshed and the form's action is pointed at
				// strNumber=null, so later postbacks take the path below.
				ShowEditLock_M();
				JSUtil.ExecuteBlock(this,"window.document.ordermateriel_left.action=\"ordermateriel_left.aspx?strNumber=null\";");
			


				return ; 
			}
			

			if(!IsPostBack)
			{
				ShowEditLock_M();
			}
			else
			{
				ShowEditLock_M();
				 
			}
			 
			
				
		}


		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.ordermateriel_left_Init);

		}
		#endregion

	
		private void ShowEditLock_M()
		{
			SqlCommand Command = new SqlCommand() ;
			SqlDataReader DataRead ;
 
				if(Request.QueryString["TJ"] != null)
				{
					// TJ holds "start,end". An empty end, as in "A00000001,", selects the 1=2
					// query, which returns no rows.
					string [] dellist = Request.QueryString["TJ"].Split(',') ;
	 
					 
					if(dellist[1] == "")
					{
						 
						 Command.CommandText=" SELECT DISTINCT  仓储库存_业务主表.业务编号 , 仓储库存_业务主表.单据编号 as 领料代号 , "
							 +" 仓储库存_业务主表.单据日期 as 领料日期 ,  仓储库存_业务主表.状态  "
							 +"FROM   仓储库存_业务主表 ,"
							 +"   仓储库存_业务子表 "
							 +"WHERE 1=2";
								   
					}
					else
					{
						Command.CommandText=" SELECT DISTINCT  仓储库存_业务主表.业务编号 , 仓储库存_业务主表.单据编号 as 领料代号 , "
							+"仓储库存_业务主表.单据日期  as 领料日期 ,  仓储库存_业务主表.状态  "
							+"FROM   仓储库存_业务主表 ,"
							+"   仓储库存_业务子表 "
							+"WHERE ( 仓储库存_业务子表.业务编号 = 仓储库存_业务主表.业务编号 ) and    "
							+"( 仓储库存_业务子表.单据编号 = 仓储库存_业务主表.单据编号 ) and     "
						    +"( ( 仓储库存_业务主表.业务编号 = '8101' ) and ( 仓储库存_业务子表.工序名称 is not null ) and  "
						    +"( 仓储库存_业务主表.单据编号 >= @startno ) and      ( 仓储库存_业务主表.单据编号 <= @endno ) )   "
						   
						    +"ORDER BY 仓储库存_业务主表.业务编号    ASC,    仓储库存_业务主表.单据编号    ASC  ";
						// Start and end are compared as strings against 单据编号, so
						// "A00000001,A00000050" selects the same-width numbers between them.
						Command.Parameters.Add("@startno",SqlDbType.NVarChar).Value = dellist[0];
						Command.Parameters.Add("@endno",SqlDbType.NVarChar).Value = dellist[1];
				   
					} 
				}

				else
				{

					// Without TJ, this query returns no rows and the grid stays empty.
					Command.CommandText=  " SELECT DISTINCT  生产控制_任务工序.生产订单号 , 生产控制_任务工序.生产订单行号   "
						+" FROM 生产控制_任务工序 "
						+"WHERE 1=2"; 

				}
			
			//进行连接数据库
			Command.Connection = sqlConnection1 ;
			sqlConnection1.Open();
			DataRead = Command.ExecuteReader();
			ShowDataGrid( DataRead );
			DataRead.Close() ;
			sqlConnection1.Close() ;  
		
		}
		private void ShowDataGrid(System.Data.SqlClient.SqlDataReader dreader)
		{
			DataGridPro1.DataSource = dreader ;
			DataGridPro1.DataBind();

		}
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			string strItem = null ;
			int index ;
			int i = 0;

			// i is local and starts at 0, so only the first selected row is used, even when
			// several rows are selected.
			if ( DataGridPro1.SelectedItemCount == 0 ) 
			{
				Session.Remove("DataGridSelection") ; 
				return;
			}
			else
			{
				if ( i == 0 )
				{
					index = DataGridPro1.GetFirstSelectedItemIndex() ;
					i++;
				}
				else
					index = DataGridPro1.GetNextSelectedItemIndex() ;

			} 
			
			if ( index >=0 )
			{
				// strItem holds every cell of the row, each followed by a comma, e.g.
				// "A00000001,<date>,OP,". It is URL-encoded before it goes into the frame URLs.
				for ( int j = 0 ; j < DataGridPro1.theDataGrid.Columns.Count ; j ++ )
				{
					strItem = strItem  + ((TableRow)DataGridPro1.theDataGrid.Items[index]).Cells[j].Text.Trim() + "," ;
				}

				// Gets one entry per grid row: the row's first cell text plus a comma.
				string[] strItems = new string[DataGridPro1.theDataGrid.Items.Count] ;

				for ( int m = 0 ; m <  DataGridPro1.theDataGrid.Items.Count ; m++ )
				{
					strItems[m] = ((TableRow)DataGridPro1.theDataGrid.Items[m]).Cells[0].Text.Trim() + "," ;
				}

				Session.Add("DataGridItems",strItems) ;
				
				JSUtil.ExecuteBlock(this,"parent.frames['frame_top'].location='ordermateriel_top.aspx?strNumber=" + Server.UrlEncode(strItem) + "'");
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_T\"].location=\"ordermateriel_main_T.aspx?strNumber=" + Server.UrlEncode(strItem) + "\"");
				 
				 
			}
		}

		private void ordermateriel_left_Init(object sender, System.EventArgs e)
		{
			// The handler and columns are set up in Init, before Load binds the reader. Each
			// DataField must match one of the query's column aliases.
			DataGridPro1.functionSelectedIndexChangedEventHandler += new DataGridPro.delegateSelectedIndexChangedEventHandler( DataGridPro1_OnSelectionChanged ) ; 
			
			BoundColumn MyDataColumn;
			string[] HeaderTextList = {"领料代号","领料日期","状态"} ;
			if (!IsPostBack) 
			{
				// The alignment is set only on the first request.
				DataGridPro1.Align = DataGridPro.GridAlign.Full ;
			}
			for (int i=0;i<HeaderTextList.Length;i++) 
			{
				MyDataColumn=new BoundColumn();
				MyDataColumn.HeaderText=HeaderTextList[i];
				MyDataColumn.DataField=HeaderTextList[i];
				MyDataColumn.HeaderStyle.CssClass = "MustFillItem";

				DataGridPro1.theDataGrid.Columns.Add(MyDataColumn);
			

			}
		}


	}
}
