/*
 * Lists distinct values of one chosen key (sales order number, planned completion date or material
 * number) from sales-order lines in state 'OP' or 'SH' whose material's plan method is not 'MPS',
 * within a start–end range. The range and key name arrive under the Session key
 * "ForeNo_search0401" as {start, end, column}. Init builds the single grid column from that array
 * before Load clears it. Clicking a row passes {column, value} through Session to search03 and
 * submits that frame.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;

namespace brametra.PlanManage.MrpSource
{
	/// <summary>
	///			search02 的摘要说明。
	/// </summary>
	public class search02 : System.Web.UI.Page
	{
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;

		protected brametra.CustomControl.DataGridPro DataGridPro1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);

			// 页面回传事件处理代码
			if(Session["ForeNo_search0401"] != null)
			{
				// Sets a flag that tells search03 to reset to an empty grid while this page shows
				// a new list.
				Session.Add("Fresh_search02","fresh");
				JSUtil.SubmitForm(this,"top.frames['frame03'].search03");
				// The array is moved to ViewState so later row clicks still know the column name,
				// and the Session entry is cleared so it is used only once.
				ViewState.Add("ForeNo_search0401",Session["ForeNo_search0401"]);
				Session["ForeNo_search0401"]					= null;
				Bind();
			}
			if(!IsPostBack)
			{
				FirstBind();
			}
		}

		#region Web Form 设计器生成的代码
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
			this.Init += new System.EventHandler(this.search02_Init);
			this.PreRender += new System.EventHandler(this.search02_PreRender); 
		}
		#endregion

		private void FirstBind()
		{
			DataTable theDataTable	= new DataTable();
			theDataTable.Columns.Add("销售订单号",typeof(string));

			DataGridPro1.DataSource	= theDataTable;
			DataGridPro1.DataBind();
		}

		private void Bind()
		{
			// With the LEFT JOIN, lines with no control record have a NULL plan method, and NULL
			// NOT IN ('MPS') is not true, so those lines are dropped as well.
			string sSQL					= @" SELECT DISTINCT 销售订单_订单子表.销售订单号 FROM 销售订单_订单子表 LEFT OUTER JOIN 物料档案_控制档案 ON  销售订单_订单子表.物料编号 = 物料档案_控制档案.物料编号 "
										+ " WHERE (物料档案_控制档案.计划方法 NOT IN ('MPS')) AND (销售订单_订单子表.状态 IN ('OP','SH')) AND (销售订单_订单子表.销售订单号 BETWEEN @Start AND @End) ORDER BY 销售订单_订单子表.销售订单号";
			
			string sSQL2				= @" SELECT DISTINCT 销售订单_订单子表.预完工日 FROM 销售订单_订单子表 LEFT OUTER JOIN 物料档案_控制档案 ON  销售订单_订单子表.物料编号 = 物料档案_控制档案.物料编号 "
										+ " WHERE (物料档案_控制档案.计划方法 NOT IN ('MPS')) AND (销售订单_订单子表.状态 IN ('OP','SH')) AND (销售订单_订单子表.预完工日 BETWEEN @Start AND @End) ORDER BY 销售订单_订单子表.预完工日";
			
			string sSQL3				= @" SELECT DISTINCT 销售订单_订单子表.物料编号 FROM 销售订单_订单子表 LEFT OUTER JOIN 物料档案_控制档案 ON  销售订单_订单子表.物料编号 = 物料档案_控制档案.物料编号 "
										+ " WHERE (物料档案_控制档案.计划方法 NOT IN ('MPS')) AND (销售订单_订单子表.状态 IN ('OP','SH')) AND (销售订单_订单子表.物料编号 BETWEEN @Start AND @End) ORDER BY 销售订单_订单子表.物料编号";
			
			string sSQLOK				= "";
			// Defaults used when ViewState has no range: empty bounds and the sales-order-number
			// query.
			string[] Ranaile			= {"","","销售订单号"};
			
			if(this.ViewState["ForeNo_search0401"] != null)
			{	
				try
				{
					Ranaile[0]			= ((string[])this.ViewState["ForeNo_search0401"])[0];
					Ranaile[1]			= ((string[])this.ViewState["ForeNo_search0401"])[1];
					Ranaile[2]			= ((string[])this.ViewState["ForeNo_search0401"])[2];
				}
				catch
				{
					return;
				}
			}
			
			// A column name other than the three known ones ends without binding, leaving the grid
			// as it was.
			switch(Ranaile[2])
			{
				case "销售订单号":		sSQLOK	= sSQL;		break;
				case "预完工日":			sSQLOK	= sSQL2;	break;
				case "物料编号":			sSQLOK	= sSQL3;	break;
				default:					
					return;
			}

			SqlConnection	myConn		= new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			try
			{
				myConn.Open();
				SqlCommand		myCmd		= new SqlCommand(sSQLOK,myConn);
				// Null bounds become empty strings; for {"SO001","SO050","销售订单号"} the first query
				// runs with @Start='SO001' and @End='SO050'.
				myCmd.Parameters.Add(new SqlParameter("@Start", (object)(Ranaile[0] == null ? "" : Ranaile[0])));
				myCmd.Parameters.Add(new SqlParameter("@End", (object)(Ranaile[1] == null ? "" : Ranaile[1])));
				// The grid consumes the reader during DataBind; the reader and its connection are
				// closed afterwards.
				SqlDataReader	myReader	= myCmd.ExecuteReader(CommandBehavior.SequentialAccess);
				DataGridPro1.DataSource		= myReader;
				DataGridPro1.DataBind();
				myReader.Close();
			}
			finally
			{
				myConn.Close();
			}
		}

		/// <summary>
		/// Does nothing when no row is selected or no range is stored; otherwise the value in cell
		/// 0 of the clicked row, paired with the column name, goes to search03 under
		/// "RowFiter_search03", a key that must match the one search03 reads.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
		{
			string[]	aRowFilter	= new string[2];
			if(	DataGridPro1.SelectedItemCount == 0 || 
				this.ViewState["ForeNo_search0401"] == null)
				return;
			aRowFilter[0]			= ((string[])this.ViewState["ForeNo_search0401"])[2];
			aRowFilter[1]			= DataGridPro1.GetCellValue(((TableRow)DataGridPro1.theDataGrid.Items[iMouseClickedRowIndex]).Cells[0]);
			Session.Add("RowFiter_search03",aRowFilter);
			JSUtil.SubmitForm(this,"top.frames['frame03'].search03");
		}

		/// <summary>
		/// Runs before Page_Load, so it can still read the Session array that Load later clears;
		/// the bound field must equal the name of the column the chosen query returns.
		/// </summary>
		private void search02_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.DisplayArrowMark	= true;

			//=================产生数据绑定列
			BoundColumn theColumn;
			string myGridColumn			= "销售订单号";
			if(Session["ForeNo_search0401"] != null)
				myGridColumn			= ((string[])Session["ForeNo_search0401"])[2];

			theColumn					= new BoundColumn();
			theColumn.HeaderText		= myGridColumn;
			theColumn.DataField			= myGridColumn;
			DataGridPro1.theDataGrid.Columns.Add(theColumn);	
		}

		/// <summary>
		/// Puts the posted ColumnHeader value back on the page as a hidden field, so it is posted
		/// again on the next round trip.
		/// </summary>
		private void search02_PreRender(object sender, System.EventArgs e)
		{
			RegisterHiddenField("ColumnHeader",Request["ColumnHeader"]);		
		}

	}
}
