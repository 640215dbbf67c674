/*
 * Lists distinct material and forecast-version pairs that have open forecast lines in a material
 * range, and passes the clicked pair to closeorder03. A first request binds an empty two-column
 * table so the grid shows its headers. A postback queries only when a range array waits under
 * "idarray_closeorder0401", and consumes it. Selecting a row stores its two cells under
 * "content_closeorder02" and submits closeorder03 in frame03.
 */
namespace brametra.PlanManage.MpsSource
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	/// closeorder02 的摘要说明。
	/// </summary>
	/// 
	//**********************************************
	public class closeorder02 : System.Web.UI.Page
	{
		protected CustomControl.DataGridPro	DataGridPro1;

		//===========================================
		//   ↓↓↓辅助说明      
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Delegate subscriptions belong to the page instance, which is created anew for each
			// request, so the handler is attached on every load, postbacks included.
			DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			if( !IsPostBack )
			{
				VirtualBind( );
			}	
			else
			{
				if(Session["idarray_closeorder0401"] !=null) 
				{
					string[] arr=(string[])Session["idarray_closeorder0401"];
					// Clearing the key keeps later postbacks, such as the one a selection change
					// raises, from running the range query again.
					Session["idarray_closeorder0401"]=null;
					BindData(arr[0],arr[1]);					
				}											
			}
		}
		//   ↑↑↑辅助说明  //===========================================

		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		//===========================================
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{	
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.closeorder02_Init);

		}
		
		//===========================================
		//   ↓↓↓辅助说明      
		
		private void VirtualBind()
		{
			DataTable table = new DataTable();
			table.Columns.Add("物料编号",typeof(string));
			table.Columns.Add("预测版本",typeof(string));
			DataGridPro1.DataSource=table;
			DataGridPro1.DataBind();
		}
		//   ↑↑↑辅助说明  ===========================================	

		/*
		===========================================
		《辅助说明 begin》
		【函数说明】
		函数名：DataGridPro1_OnSelectionChanged
		函数说明：DataGridPro1选择后事件处理
		输入变量：theDataGrid DataGridPro1本身, 
			arr_bSelection actual states of check boxes in datagrid,
			iMouseClickedRowIndex row Index
		输出变量：无
		=============================================	
		*/		
		//===========================================
		//   ↓↓↓辅助说明      
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			string[] tagArray=new string[2];
			if(DataGridPro1.SelectedItemCount==0)
			{
				return;
			}			
			// The modulo treats the clicked index as counting across pages and maps it to a row of
			// the current page's Items: with PageSize 10, index 23 reads item 3. Cells 0 and 1 are
			// 物料编号 and 预测版本, in the order closeorder02_Init adds them.
			tagArray[0]=DataGridPro1.GetCellValue(((TableRow)DataGridPro1.theDataGrid.Items[iMouseClickedRowIndex%DataGridPro1.theDataGrid.PageSize]).Cells[0]);
			tagArray[1]=DataGridPro1.GetCellValue(((TableRow)DataGridPro1.theDataGrid.Items[iMouseClickedRowIndex%DataGridPro1.theDataGrid.PageSize]).Cells[1]);
			// closeorder03 reads this array as arr[1] for the version and arr[0] for the material.
			Session.Add("content_closeorder02",tagArray);
			JSUtil.SubmitForm(this,"parent.frames['frame03'].closeorder03");
		}
		//   ↑↑↑辅助说明  ===========================================

		/*
		===========================================
		《辅助说明 begin》
		【函数说明】
		函数名：BindData
		函数说明：打开连接、创建命令、绑定数据
		输入变量：物料号的起止范围
		=============================================	
		*/		
		//===========================================
		//   ↓↓↓辅助说明
		private void BindData(string start,string end)
		{
			System.Data.SqlClient.SqlConnection sqlCnn =	new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["brametraSqlConnectionString"]);
			System.Data.SqlClient.SqlCommand sqlCmd =		new System.Data.SqlClient.SqlCommand(null , sqlCnn);
			sqlCnn.Open();
			sqlCmd.Parameters.Add("@start",SqlDbType.NVarChar,20);
			sqlCmd.Parameters.Add("@end",SqlDbType.NVarChar,20);
			sqlCmd.Parameters["@start"].Value =start;
			sqlCmd.Parameters["@end"].Value =end;
			// BETWEEN includes both ends and compares the values as text, so the range follows the
			// database's string ordering. The inner join keeps only versions listed in 计划管理_计划参数,
			// and DISTINCT folds the many lines of one pair into a single row.
			sqlCmd.CommandText="SELECT DISTINCT 计划管理_产品预测.物料编号, 计划管理_产品预测.预测版本 FROM 计划管理_产品预测 INNER JOIN 计划管理_计划参数 ON 计划管理_产品预测.预测版本 = 计划管理_计划参数.预测版本 WHERE 计划管理_产品预测.状态='OP'  AND 计划管理_产品预测.物料编号 BETWEEN @start AND @end";
			DataGridPro1.DataSource=sqlCmd.ExecuteReader();
			DataGridPro1.DataBind();
			sqlCnn.Close();
		}
		//    ↑↑↑辅助说明  ===========================================	

		private void closeorder02_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.DisplayArrowMark=true;
			DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;

			BoundColumn col01;
			col01 = new BoundColumn();
			col01.HeaderText="物料编号";
			col01.DataField="物料编号";
			col01.HeaderStyle.CssClass="MustFillItem";	
			DataGridPro1.theDataGrid.Columns.Add(col01);

			col01 = new BoundColumn();
			col01.HeaderText="预测版本";
			col01.DataField="预测版本";
			DataGridPro1.theDataGrid.Columns.Add(col01);

		}
	}
}
