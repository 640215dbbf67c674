/*
 * Shows a stock-alarm list of office supplies whose approved but not yet registered request
 * quantity is above their alarm level. On first load, Init_ShowAll reads every item code and its
 * alarm level into DTable. It also reads the category code of '办公用品领用' into TableClass. IsNot then
 * checks each item; an item that is not over its limit has its code overwritten with "0" and is
 * counted in TableCount. ShowAll builds a query from the codes still left in DTable and binds it
 * to the grid, whose columns work_main_store_Init creates on every request.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;
namespace brametra.Office.ComManage
{
	/// <summary>
	/// work_main_store 的摘要说明。
	/// </summary>
	public class work_main_store : System.Web.UI.Page
	{
		protected DataGridPro DataGridPro1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Postbacks skip all queries; only the first request reads the database and binds the
			// grid.
			if (!IsPostBack)
			{
				// Init_ShowAll must run first, because ShowAll depends on the "0" markings in
				// DTable and on TableCount.
				Init_ShowAll();
				ShowAll();
			}
		}
		private void Init_ShowAll()
		{
			string str1 = " select  distinct 用品编号,库存报警  from 协同办公_用品库存 order by 用品编号";
			DBZenberia DBZenberia1 = new DBZenberia();
			DBZenberia1.ExecuteSelectCommand(str1,"协同办公_用品库存");
			// DTable keeps one row per distinct (code, alarm) pair, and its column 0 doubles as
			// the marker that ShowAll reads later.
			DTable = DBZenberia1.theDataSet.Tables["协同办公_用品库存"];
			str1 = " select distinct 类别编号 from 协同办公_事务类别 where 类别名称='办公用品领用' ";
			DBZenberia Dbconn = new DBZenberia();
			Dbconn.ExecuteSelectCommand(str1,"协同办公_事务类别");
			TableClass = Dbconn.theDataSet.Tables["协同办公_事务类别"];
			
			for(int i = 0 ; i < DTable.Rows.Count ; i++)
			{
				IsNot(i);
			}
		}
		private void IsNot(int i)
		{//判断用品已审批未登记的申请数量是否超过库存报警
			// Without the 办公用品领用 category no item is marked, so TableCount stays 0 and ShowAll
			// lists every item.
			if(TableClass.Rows.Count < 1)
				return;
			// The query sums the quantities requested for this item in applications of that
			// category that are approved (审批否='Y') but not registered (登记否='N'). The having clause
			// keeps a row only when that sum is above the alarm level, which must parse as an int
			// or int.Parse throws.
			string str = String.Format(" select sum(申请数量) as 申请数量 from 协同办公_用品申请 where 用品编号='{0}' and 申请序号 in " ,DTable.Rows[i][0].ToString().Replace("'","''"));
			str += String.Format(" (select 申请序号 from 协同办公_事务申请 where 类别='{0}' and 审批否='Y' and 登记否='N') " , TableClass.Rows[0][0].ToString().Replace("'","''"));
			str += String.Format(" group by 用品编号 having sum(申请数量)>'{0}' " , int.Parse(DTable.Rows[i][1].ToString()));
			DBZenberia Dbconn = new DBZenberia();
			Dbconn.ExecuteSelectCommand(str,"协同办公_事务申请");
			theDTable = Dbconn.theDataSet.Tables["协同办公_事务申请"];
			// Example with alarm level 10: pending requests of 4 and 5 sum to 9, no row comes
			// back, and the item is marked. Requests of 4 and 7 sum to 11, a row comes back, and
			// the code is kept.
			if(theDTable.Rows.Count < 1) //设置表示没有,否则表示有
			{
				TableCount ++;
				DTable.Rows[i][0] = "0";
			}
		}
		private void ShowAll()
		{
			// 列名
			strShowFields = new string[5];
			// Each entry is a T-SQL select item, and forms such as 待领用=0 or 相关申请单='无' produce
			// constant columns named by their alias. These aliases match the DataField of the
			// columns built in work_main_store_Init.
			strShowFields[0]=	"用品名称";
			strShowFields[1]=	"待领用=0";
			strShowFields[2]=   "库存报警 as 报警设置";
			strShowFields[3]=	"仓库数量 as 当前库存";
			strShowFields[4]=	"相关申请单='无'";
			string str1 = "select distinct " + strShowFields[0];
			for(int i=1;i<=strShowFields.GetUpperBound(0);i++)
			{
				str1 = str1 + "," + strShowFields[i];
			}
			str1 += "  from 协同办公_用品库存  ";
			// A TableCount of 0 means no item was marked, so every stock row is listed without a
			// where clause.
			if(TableCount < 1)
			{
				str1 = "select distinct " + strShowFields[0];
				for(int i=1;i<=strShowFields.GetUpperBound(0);i++)
				{
					str1 = str1 + "," + strShowFields[i];
				}
				str1 += "  from 协同办公_用品库存  ";
			}
			if(TableCount >= 1)
			{
				// When every item is under its limit, top 0 returns no rows but keeps the column
				// names, so the grid still binds.
				if(DTable.Rows.Count == TableCount)
				{//表示全部都没有
					str1 = "select top 0  " + strShowFields[0];
					for(int i=1;i<=strShowFields.GetUpperBound(0);i++)
					{
						str1 = str1 + "," + strShowFields[i];
					}
					str1 += "  from 协同办公_用品库存  ";
				}
				else
				{
					// k is where the scan resumes, so each pass appends the next unmarked code.
					// The first loop writes all but the last unmarked code, each followed by or,
					// and the second loop adds the last one. Example: codes A, B, C, D with B and
					// D marked give TableCount 2. One pass appends A and or, then C is added,
					// producing (用品编号='A' or 用品编号='C').
					int j = 0,k = 0;
					str1 += " where  (";
					for(int i=0; i<DTable.Rows.Count - TableCount - 1; i++)
					{
						for(j = k; j<DTable.Rows.Count; j++)
						{
							if(DTable.Rows[j][0].ToString() != "0" && DTable.Rows[j][0] != null)
							{
								str1 += String.Format(" 用品编号 ='{0}'  " , DTable.Rows[j][0].ToString().Replace("'","''"));
								k = j + 1;
								break;
							}
						}
						str1 += " or ";
					}
					for(int i=k; i<DTable.Rows.Count; i++)
					{//最后一个不用or语句
						if(DTable.Rows[i][0].ToString() != "0" && DTable.Rows[i][0] != null)
						{
							str1 += String.Format(" 用品编号 ='{0}'  " , DTable.Rows[i][0].ToString().Replace("'","''"));
							break;
						}
					}
					str1 += ")";
				}
			}
			DBZenberia Dbconn = new DBZenberia();
			Dbconn.ExecuteSelectCommand(str1,"销售订单_地区商品");

			ShowDataGrid( Dbconn.theDataSet.Tables["销售订单_地区商品"] );
			// Wraps each item name in blue bold text; double-clicking it calls the client function
			// db_Station().
			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				string resu = "<b style=\"COLOR: blue;WIDTH: 100%; HEIGHT: 100%;CURSOR: hand; TEXT-ALIGN: center\" ondblclick='db_Station()'> " + DataGridPro1.theDataGrid.Items[i].Cells[0].Text + "</b>";
				DataGridPro1.theDataGrid.Items[i].Cells[0].Text = resu;
			}
		}
		private void ShowDataGrid(DataTable DT)
		{
			DataGridPro1.DataSource = DT;
			DataGridPro1.DataBind();
			// Styles are set per cell, so every bound item must be centered after DataBind.
			for(int n=0;n<DataGridPro1.theDataGrid.Items.Count;n++)
			{
				for(int m=0;m<DataGridPro1.theDataGrid.Columns.Count;m++)
				{
					DataGridPro1.theDataGrid.Items[n].Cells[m].Style.Add("TEXT-ALIGN","center");
				}
			}
		}
		protected string[] strShowFields ;
		protected DataTable DTable = new DataTable();
		protected DataTable theDTable = new DataTable();
		protected DataTable TableClass = new DataTable();
		protected int TableCount = 0;
		protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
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
			this.Init += new System.EventHandler(this.work_main_store_Init);
		}
		#endregion

		/// <summary>
		/// Runs on every request before Page_Load, so the five columns already exist when ShowAll
		/// binds.
		/// </summary>
		private void work_main_store_Init(object sender, System.EventArgs e)
		{
			// 格式化显示列表
			DataGridPro1.Align = DataGridPro.GridAlign.Full ;
			DataGridPro1.szColumnsWidth = "100,100,100,100,100";//指定列宽100显示
			// 添加列头
			strShowFields = new string[5];
			strShowFields[0]=	"用品名称";
			strShowFields[1]=	"待领用";
			strShowFields[2]=   "报警设置";
			strShowFields[3]=	"当前库存";
			strShowFields[4]=	"相关申请单";
			for(int i = 0;i<=strShowFields.GetUpperBound(0);i++)
			{
				BoundColumn colTemp=new BoundColumn();
				colTemp.HeaderText =strShowFields[i];
				colTemp.HeaderStyle.CssClass = "CommonCenter";
				// 添加格式化
				colTemp.DataField=strShowFields[i];
				DataGridPro1.theDataGrid.Columns.Add(colTemp);
			}

		}
	}
}
