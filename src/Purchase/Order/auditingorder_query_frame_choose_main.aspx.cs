/*
 * Main frame of the order chooser: a single-select grid of four 采购进货_订单主表 columns. "ShowAll" or
 * the first load lists rows in state 'NA' whose 采购类型 is not 'F'. "Search" lists rows where any
 * column contains Session["EventArg"]. Selecting a row stores its order number in
 * Session["Selection"] and resubmits the top frame so its OK button can enable. Double-clicking
 * stores the number in Session["strDepartmentID"], which the query dialog reads, and closes the
 * window.
 */
namespace brametra.Purchase.Order
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using brametra.CustomControl;
	using System.Data.SqlClient;
	using System.Configuration;

	/// <summary>
	///		auditingorder_query_frame_choose_main 的摘要说明。
	/// </summary>
	public class auditingorder_query_frame_choose_main : System.Web.UI.Page
	{
		protected SqlConnection sqlConnection1=new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Filled in Init on every request and used both for the grid columns and for the SELECT
		/// and WHERE lists, so no query can be built before Init has run.
		/// </summary>
		protected string[] strs;
		
		protected DataGridPro DataGridPro1;
		private void ShowSearchResult()
		{
			SqlCommand MyCommand=new SqlCommand();
			MyCommand.Connection = sqlConnection1;

			MyCommand.CommandText = "SELECT "+strs[0];
			for(int i=1;i<=strs.GetUpperBound(0);i++)
			{
				MyCommand.CommandText=MyCommand.CommandText+","+strs[i];
			}
			
			MyCommand.CommandText += "  from 采购进货_订单主表 where "+strs[0]+" like '%'+@EventArg+'%'";
			for(int i=1;i<=strs.GetUpperBound(0);i++)
			{
				MyCommand.CommandText += "  or "+strs[i]+" like '%'+@EventArg+'%'";
			}	
			MyCommand.Parameters.AddWithValue("@EventArg",Session["EventArg"].ToString());

			SqlDataReader myReader;
			sqlConnection1.Open();
			myReader = MyCommand.ExecuteReader();
			ShowDataGrid(myReader);
			myReader.Close();
			sqlConnection1.Close();
		}
		private void ShowDataGrid(SqlDataReader dataReader)
		{
			DataGridPro1.DataSource = dataReader;
			DataGridPro1.DataBind();
		}

		/// <summary>
		/// Same column list as the search, filtered to state 'NA' and type not 'F', and ordered by
		/// order number.
		/// </summary>
		private void ShowAll()
		{
			SqlCommand MyCommand = new SqlCommand();
			MyCommand.Connection = sqlConnection1;

			MyCommand.CommandText = "SELECT "+strs[0];
			for(int i=1;i<=strs.GetUpperBound(0);i++)
			{
				MyCommand.CommandText=MyCommand.CommandText+","+strs[i];				
			}	
			MyCommand.CommandText+="  from  采购进货_订单主表 ";
			MyCommand.CommandText+=" where ( 采购进货_订单主表.状态 = 'NA' ) and "+
				"         ( 采购进货_订单主表.采购类型 <> 'F' ) ";
			MyCommand.CommandText+=" order by 采购订单号";



			SqlDataReader myReader;
			sqlConnection1.Open();
			
			myReader = MyCommand.ExecuteReader();
			ShowDataGrid(myReader);
			myReader.Close();
			sqlConnection1.Close();
		}
		#region 行变化时
		/// <summary>
		/// GetFirstSelectedItemIndex returns -1 when no row is selected, and Selection is then
		/// cleared so the top frame disables OK. The "&amp;nbsp;" of an empty cell becomes "".
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
		{

			string strState;
			int SelectedItemIndex=DataGridPro1.GetFirstSelectedItemIndex();
			if (SelectedItemIndex==-1)
			{
				Session["Selection"]=null;
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].auditingorder_query_frame_choose_top");
				return;
			}

			strState=DataGridPro1.theDataGrid.Items[SelectedItemIndex].Cells[0].Text;
			strState=strState.Replace("&nbsp;","");
			Session.Add("Selection",strState);
			JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].auditingorder_query_frame_choose_top");
		}
		#endregion
		
		#region 双击时
		/// <summary>
		/// Uses the same Session key that auditingorder_query_frame reads to fill the chosen box.
		/// </summary>
		private void DataGridPro1_OnDblClick(ref DataGrid theDataGrid,int iMouseDblClickedRowIndex,int iMouseDblClickedColumnIndex)
		{
			string strDepartmentID;

			int SelectedItemIndex=DataGridPro1.GetFirstSelectedItemIndex();
			strDepartmentID=DataGridPro1.theDataGrid.Items[SelectedItemIndex].Cells[0].Text;
			strDepartmentID=strDepartmentID.Replace("&nbsp;","");
			Session.Add("strDepartmentID",strDepartmentID);
			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
			JSUtil.CloseWindow(this);
		}
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Delegates are not kept between requests, so both handlers are attached on every
			// load.
			DataGridPro1.functionSelectedIndexChangedEventHandler+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			DataGridPro1.OnDblClick+=new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(this.DataGridPro1_OnDblClick);
			if(!this.Page.IsPostBack)
			{
				ShowAll();
			}
			// "Search" and "ShowAll" are set by the top frame. The key is cleared once handled, so
			// it acts only once.
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					
					case "ShowAll":
						ShowAll();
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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.auditingorder_query_frame_choose_main_Init);

		}
		#endregion

		private void auditingorder_query_frame_choose_main_Init(object sender, System.EventArgs e)
		{
			// Single selection makes the first selected index the only one. The four widths match
			// the four columns added below.
			DataGridPro1.bAllowMultiSelection=false;
			DataGridPro1.szColumnsWidth="100,100,100,100";	
			if(!this.Page.IsPostBack)
			{
				DataGridPro1.Align=CustomControl.DataGridPro.GridAlign.Full;
			}
			strs=new string[4];
			strs[0]="采购订单号";
			strs[1]="输入日期";
			strs[2]="供应商";
			strs[3]="收料仓库";
			#region 将采购订单主表的字段名称遍历到datagrid中
			BoundColumn dgItemsColumn;
			for (int i=0; i <= strs.GetUpperBound(0); i++)
			{
				dgItemsColumn = new BoundColumn();
				dgItemsColumn.HeaderText = strs[i];
				dgItemsColumn.DataField = strs[i];
				DataGridPro1.theDataGrid.Columns.Add(dgItemsColumn);
			}
			#endregion
		}
	}
}
