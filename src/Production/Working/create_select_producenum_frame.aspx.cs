/*
 * Lists approved production orders of type C or M whose status is neither 0 nor 9 in a grid, and
 * lets the user pick one by double-clicking a row. Page_Load binds the full list on every request,
 * then acts on a command left in Session["Event"]: "ShowAll" binds everything again, and "Search"
 * binds only orders whose number contains Session["EventArg"]. The grid's columns are created in
 * the Init handler. The double-click handler hands the chosen order number and line back through
 * the session, then closes the window.
 */
using System;




using System.Data.SqlClient;


using System.Web;

using System.Web.SessionState;

using System.Web.UI;

using System.Web.UI.HtmlControls;

using System.Web.UI.WebControls;

using brametra.CustomControl;

using Microsoft.Web.UI.WebControls;



namespace brametra.Production.Working
{
	/// <summary>
	/// 创建和选择生产物料单数据表_frame 的摘要说明。
	/// </summary>
	public class create_select_producenum_frame : System.Web.UI.Page
	{
		protected  brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// One connection serves both queries, and each query opens and closes it. They must
		/// therefore run one after another, because opening a connection that is already open
		/// throws.
		/// </summary>
		private System.Data.SqlClient.SqlConnection sqlConnection1=new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		//显示数据的函数
		private void ShowDataGrid(System.Data.SqlClient.SqlDataReader dreader)
		{
			// The reader is bound while it is still open, and callers close it only after DataBind
			// has read every row.
			DataGridPro1.DataSource=dreader;
			DataGridPro1.DataBind();//显示数据
		}
		/// <summary>
		/// 添加实际子窗体的全部显示物料单处理函数
		/// 全部窗体  时调用
		/// </summary>
		private void ShowAll()
		{
			System.Data.SqlClient.SqlCommand myselectCommand=new System.Data.SqlClient.SqlCommand();
			myselectCommand.CommandText="SELECT  生产控制_已审订单.生产订单号 ,           生产控制_已审订单.行号 ,";
			myselectCommand.CommandText+="生产控制_已审订单.物料编号,           生产控制_已审订单.库存单位 ,";
			myselectCommand.CommandText+=" 生产控制_已审订单.生产数量 ,  生产控制_已审订单.预完工日 ,     生产控制_已审订单.生产部门  ";
			myselectCommand.CommandText+=" FROM 生产控制_已审订单";
			myselectCommand.CommandText+=" WHERE (生产控制_已审订单.类型 = 'C' or          ( 生产控制_已审订单.类型 = 'M') ) and          (( 生产控制_已审订单.状态 <> '0' ) and";
			myselectCommand.CommandText+="( 生产控制_已审订单.状态 <> '9' ) )";
			myselectCommand.CommandText+=" ORDER BY 生产控制_已审订单.生产订单号          ASC,           生产控制_已审订单.行号          ASC  ";
			
			myselectCommand.Connection=this.sqlConnection1;
			sqlConnection1.Open();
			System.Data.SqlClient.SqlDataReader tempreader=myselectCommand.ExecuteReader();
			
			ShowDataGrid(tempreader); 
			tempreader.Close();
			sqlConnection1.Close();
			
		}

		/// <summary>
		/// 添加实际子窗体的搜索生产订单处理函数
		/// 搜索窗体时调用
		/// </summary>
		private void ShowSearchResult()
		{
			System.Data.SqlClient.SqlCommand mySelectCommand=new System.Data.SqlClient.SqlCommand();
			mySelectCommand.Connection=this.sqlConnection1;
			mySelectCommand.CommandText="SELECT DISTINCT  生产订单号 ,生产控制_已审订单.行号, 生产控制_已审订单.物料编号,";
			mySelectCommand.CommandText+=" 生产控制_已审订单.库存单位 ,生产控制_已审订单.生产数量,生产控制_已审订单.预完工日 , 生产控制_已审订单.生产部门 FROM 生产控制_已审订单 ";
			mySelectCommand.CommandText=mySelectCommand.CommandText+ " where (类型='M' OR  类型='C') and (( 生产控制_已审订单.状态 <> '0' ) and( 生产控制_已审订单.状态 <> '9' ) ) and	生产订单号 like '%'+@EventArg+'%' ORDER BY 生产订单号 ASC";
			// Session["EventArg"] must be set before a search, or ToString on null throws. The
			// value is sent as a parameter and matched anywhere in the order number, so "12" finds
			// "A1203".
			mySelectCommand.Parameters.Add(new SqlParameter("@EventArg",Session["EventArg"].ToString()));
			
			sqlConnection1.Open();
			System.Data.SqlClient.SqlDataReader tempreader=mySelectCommand.ExecuteReader();
			
			ShowDataGrid(tempreader); 
			tempreader.Close();
			sqlConnection1.Close();
			
			// The search text is dropped after use, so each search needs a fresh value.
			Session.Remove("EventArg");
			
		}


		private void Page_Load(object sender, System.EventArgs e)
		{
			//在此处放置用户代码以初始化页面
			DataGridPro1.szColumnsWidth="80,30";
			// The full list is bound on every request. A pending event below may bind the grid
			// again over it.
			ShowAll();
				
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{				
					case "ShowAll":
						ShowAll();
						// Clearing the event keeps a later reload from repeating it.
						Session["Event"]=null;
						break;
				
					case "Search":
						ShowSearchResult();                     
						Session["Event"]=null;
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
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.create_select_producenum_frame_Init);
		}
		#endregion

		/// <summary>
		/// Cells 0 and 1 hold the order number and line, following the column order set in the Init
		/// handler. Session.Add overwrites earlier values, and the "SubmitForm" returnValue is left
		/// for the page that opened this window.
		/// </summary>
		private void DblclickRowd(ref DataGrid theDataGrid, int iMouseDblClickedRowIndex,  int iMouseDblClickedColumnIndex)
		{
			//建立一个lable 保存点击的物料订单号
			String szClickedRow_ProductNum =DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex].Cells[0].Text.Trim();
			String szClickedRow_RawId =DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex].Cells[1].Text.Trim();

			
			Session.Add("RawID",szClickedRow_RawId);

			Session.Add("ProductionID",szClickedRow_ProductNum);

			//关闭当前页面
			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
			JSUtil.CloseWindow(this);
		}
		private void create_select_producenum_frame_Init(object sender, EventArgs e)
		{
			// Columns are added in Init on every request, before Load binds. Each DataField must
			// match a column name returned by both queries.
			DataGridPro1.OnDblClick +=new DataGridPro.dlgtDblClickEventHandler(this.DblclickRowd);

			BoundColumn myiteam;
			string[] ColumnName={"生产订单号","行号","物料编号","库存单位","生产数量","预完工日","生产部门"};
			for(int i=0;i<ColumnName.Length;i++)
			{
				
				myiteam=new BoundColumn();
				myiteam.HeaderText=ColumnName[i];
				myiteam.DataField=ColumnName[i];
				DataGridPro1.theDataGrid.Columns.Add(myiteam);
			}
		}
	}
}
