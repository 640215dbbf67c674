/*
 * Lists office supplies by name and category in a DataGridPro, with purchase, request, issue and
 * stock figures. The grid's eight columns are created in the Init handler. On first load the full
 * list is bound. A query-string Event of Search, Filter or ShowAll then rebinds it, using text
 * held in Session["EventArg"] and an optional category name in Session["btnToolbar"]. Every bind
 * path stores its rows in DTable and then calls EditDataGridPro, which runs queries per row to
 * overwrite the placeholder total columns; it indexes DTable by grid row, so DTable must hold the
 * grid's rows in the same order.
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
	/// work_main_things 的摘要说明。
	/// </summary>
	public class work_main_things : System.Web.UI.Page
	{
		protected DataGridPro DataGridPro1;

		/// <summary>
		/// On a first request ShowAll binds before Eventdealwith runs, so a GET carrying an Event
		/// value binds the grid twice and the second result replaces the first; on postback only
		/// the event branch runs.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!IsPostBack)
			{
				ShowAll();
			}
			Eventdealwith();
		}
		private void Eventdealwith()
		{
			// Event values other than the three cases fall through the switch and leave the grid
			// as it is.
			if(Request.QueryString["Event"]!=null)
			{
				switch(Request.QueryString["Event"].ToString())
				{
					case "Search":
						ShowSearchResult();
						break;
					case "Filter":
						ShowFilterResult();
						break;
					case "ShowAll":
						ShowAll();
						break;
				}
			}
		}
		/// <summary>
		/// Does nothing unless Session["EventArg"] holds filter text; it clears that value after
		/// binding, and clears Session["btnToolbar"] once it has been applied.
		/// </summary>
		private void ShowFilterResult()
		{
			if (Session["EventArg"] == null)
				return;
			// 列名
			strShowFields = new string[8];
			strShowFields[0]=	"用品名称";
			strShowFields[1]=	"类别名称";
			// In T-SQL, alias=expression selects the constant 0 under the name 总采购数; the zero
			// columns are placeholders that EditDataGridPro overwrites, and their names match the
			// DataField values set in work_main_things_Init.
			strShowFields[2]=   "总采购数=0";
			strShowFields[3]=	"总采购金额=0";
			strShowFields[4]=	"总申请数=0";
			strShowFields[5]=   "总领用数=0";
			strShowFields[6]=	"总领用金额=0";
			strShowFields[7]=	"仓库数量 as 库存";
			SqlCommand cmd1 = new SqlCommand();
			cmd1.Connection = sqlConnection1;
			cmd1.CommandText = "select " + strShowFields[0];
			for(int i=1;i<=strShowFields.GetUpperBound(0);i++)
			{
				cmd1.CommandText = cmd1.CommandText + "," + strShowFields[i];
			}
			cmd1.CommandText += "  from 协同办公_用品库存,协同办公_用品登记,协同办公_用品采购子表,协同办公_用品类别  ";
			cmd1.CommandText += " where 协同办公_用品库存.用品编号=协同办公_用品登记.用品编号";
			cmd1.CommandText += " and 协同办公_用品库存.用品编号=协同办公_用品采购子表.用品编号";
			cmd1.CommandText += " and 协同办公_用品库存.类别编号=协同办公_用品类别.类别编号 ";
			if(Session["btnToolbar"]!=null && Session["btnToolbar"].ToString() != "")
			{
				// Quotes are doubled so the category name stays inside the SQL literal.
				cmd1.CommandText += String.Format("   and 协同办公_用品类别.类别名称='{0}'" , Session["btnToolbar"].ToString().Replace("'","''"));
				Session["btnToolbar"] = null;
			}
			// The filter text from DBUtil.ParameterizeFilter is wrapped in parentheses so an OR
			// inside it stays under the preceding AND conditions.
			cmd1.CommandText = cmd1.CommandText + " and (" + DBUtil.ParameterizeFilter(Session["EventArg"].ToString(),cmd1) + ")   order by 类别名称";

			//带格式化的查询语句
			string sqlstr1 = cmd1.CommandText;
			sqlConnection1.Open();
			SqlDataReader dreader1 ;
			try
			{
				// Running the query here is what tests the filter syntax: on failure an alert is
				// shown and the method returns before the grid, DTable or the session values are
				// changed.
				dreader1 = cmd1.ExecuteReader() ; //执行过滤后的SQL查询语句
			}
			catch		//filterstr过滤条件的格式可能不正确
			{
				JSUtil.Alert(this,"筛选字符串格式错误！");
				return;
			}
			DBZenberia Dbconn1 = new DBZenberia();
			// sqlstr1 is the same text as cmd1, so the filter is prepared again on Dbconn1's own
			// select command before that text runs there to fill DTable.
			DBUtil.ParameterizeFilter(Session["EventArg"].ToString(),Dbconn1.theSqlSelectCommand);
			Dbconn1.ExecuteSelectCommand(sqlstr1,"销售订单_地区商品");
			DTable = Dbconn1.theDataSet.Tables["销售订单_地区商品"];
			// Grid rows come from the reader and DTable from the second run of the same text;
			// EditDataGridPro relies on both yielding rows in the same order.
			ShowDataGrid(dreader1);
			dreader1.Close();
			Session["EventArg"] = null;
			sqlConnection1.Close();
			EditDataGridPro();
		}

		private void ShowDataGrid(SqlDataReader dreader)
		{
			// This overload only binds; unlike the DataTable overload it adds no centering or hand
			// cursor to the cells.
			DataGridPro1.DataSource = dreader;
			DataGridPro1.DataBind();
		}	
		/// <summary>
		/// Builds the same query as ShowFilterResult, but matches Session["EventArg"] with LIKE
		/// '%text%' against the category code or category name; unlike the filter path it leaves
		/// Session["btnToolbar"] set.
		/// </summary>
		private void ShowSearchResult()
		{
			if (Session["EventArg"] == null)
				return;
			strShowFields = new string[8];
			strShowFields[0]=	"用品名称";
			strShowFields[1]=	"类别名称";
			strShowFields[2]=   "总采购数=0";
			strShowFields[3]=	"总采购金额=0";
			strShowFields[4]=	"总申请数=0";
			strShowFields[5]=   "总领用数=0";
			strShowFields[6]=	"总领用金额=0";
			strShowFields[7]=	"仓库数量 as 库存";

			SqlCommand cmd1 = new SqlCommand();
			cmd1.Connection = sqlConnection1;
			cmd1.CommandText = "select " + strShowFields[0];
			for(int i=1;i<=strShowFields.GetUpperBound(0);i++)
			{
				cmd1.CommandText = cmd1.CommandText + "," + strShowFields[i];
			}
			cmd1.CommandText += "  from 协同办公_用品库存,协同办公_用品登记,协同办公_用品采购子表,协同办公_用品类别  ";
			cmd1.CommandText += " where 协同办公_用品库存.用品编号=协同办公_用品登记.用品编号";
			cmd1.CommandText += " and 协同办公_用品库存.用品编号=协同办公_用品采购子表.用品编号";
			cmd1.CommandText += " and 协同办公_用品库存.类别编号=协同办公_用品类别.类别编号 ";
			cmd1.CommandText = cmd1.CommandText + " and  ( 协同办公_用品类别.类别编号 like '%" + Session["EventArg"].ToString().Replace("'","''") + "%' or " ;
			cmd1.CommandText = cmd1.CommandText + "类别名称 like '%" + Session["EventArg"].ToString().Replace("'","''") + "%' ) " ;
			if(Session["btnToolbar"]!=null && Session["btnToolbar"].ToString() != "")
			{
				cmd1.CommandText += String.Format(" and  协同办公_用品类别.类别名称='{0}'" , Session["btnToolbar"].ToString().Replace("'","''"));
			}
			cmd1.CommandText += "  order by 类别名称";   

			//带格式化的查询语句
			string sqlstr1 = cmd1.CommandText;
			sqlConnection1.Open();
			SqlDataReader dreader1 ;
			try
			{
				dreader1 = cmd1.ExecuteReader() ; //执行过滤后的SQL查询语句
			}
			catch		//filterstr过滤条件的格式可能不正确
			{
				JSUtil.Alert(this,"搜索字符串格式错误！");
				return;
			}
			DBZenberia Dbconn1 = new DBZenberia();
			Dbconn1.ExecuteSelectCommand(sqlstr1,"销售订单_地区商品");
			DTable = Dbconn1.theDataSet.Tables["销售订单_地区商品"];
			ShowDataGrid( dreader1 );
			dreader1.Close();
			sqlConnection1.Close();
			Session["EventArg"] = null;
			EditDataGridPro();
		}

		//显示DataGridPro1
		private void ShowAll()
		{
			// 列名
			strShowFields = new string[8];
			strShowFields[0]=	"用品名称";
			strShowFields[1]=	"类别名称";
			strShowFields[2]=   "总采购数=0";
			strShowFields[3]=	"总采购金额=0";
			strShowFields[4]=	"总申请数=0";
			strShowFields[5]=   "总领用数=0";
			strShowFields[6]=	"总领用金额=0";
			strShowFields[7]=	"仓库数量 as 库存";
			// Only this path uses distinct, and the table bound to the grid is the same one kept
			// in DTable.
			string str1 = "select distinct " + strShowFields[0];
			for(int i=1;i<=strShowFields.GetUpperBound(0);i++)
			{
				str1 = str1 + "," + strShowFields[i];
			}
			str1 += "  from 协同办公_用品库存,协同办公_用品登记,协同办公_用品采购子表,协同办公_用品类别  ";
			str1 += " where 协同办公_用品库存.用品编号=协同办公_用品登记.用品编号";
			str1 += " and 协同办公_用品库存.用品编号=协同办公_用品采购子表.用品编号";
			str1 += " and 协同办公_用品库存.类别编号=协同办公_用品类别.类别编号 ";
			if(Session["btnToolbar"]!=null && Session["btnToolbar"].ToString() != "")
			{
				str1 += String.Format(" and  协同办公_用品类别.类别名称='{0}'" , Session["btnToolbar"].ToString().Replace("'","''"));
			}
			str1 += "  order by 类别名称";
			DBZenberia Dbconn = new DBZenberia();
			Dbconn.ExecuteSelectCommand(str1,"销售订单_地区商品");
			

			DTable = Dbconn.theDataSet.Tables["销售订单_地区商品"];
			ShowDataGrid( Dbconn.theDataSet.Tables["销售订单_地区商品"] );
			EditDataGridPro();
		}
		
		private void EditDataGridPro()
		{//对其中一些单元格作特殊处理,填入统计数据
			// For each grid row, three queries fill the total columns: item codes for the row's
			// name and category, summed quantities for the first code, then amounts from quantity
			// times unit price.
			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				// Each pass adds the name from DTable's first row, not row i, under the key
				// things.
				Session.Add("things",DTable.Rows[0][0].ToString());
				// Cell 0 becomes a bold element whose double-click calls the client function
				// db_Station().
				string resu = "<b style=\"COLOR: blue;WIDTH: 100%; HEIGHT: 100%;CURSOR: hand; TEXT-ALIGN: center\" ondblclick='db_Station()'> " + DataGridPro1.theDataGrid.Items[i].Cells[0].Text + "</b>";
				DataGridPro1.theDataGrid.Items[i].Cells[0].Text = resu;
				//根据用品名称和类别名称查询出用品编号
				string stri1 = " select distinct 协同办公_用品采购子表.用品编号";
                stri1 += "  from 协同办公_用品库存,协同办公_用品登记,协同办公_用品采购子表,协同办公_用品类别  ";
				stri1 += " where 协同办公_用品库存.用品编号=协同办公_用品登记.用品编号";
				stri1 += " and 协同办公_用品库存.用品编号=协同办公_用品采购子表.用品编号";
				stri1 += " and 协同办公_用品库存.类别编号=协同办公_用品类别.类别编号 ";
				// Name and category come from DTable row i; only the first code returned,
				// theDTable.Rows[0][0], is used below.
				stri1 += String.Format(" and 用品名称='{0}'" , DTable.Rows[i][0].ToString().Replace("'","''"));
				stri1 += String.Format(" and 类别名称='{0}'" , DTable.Rows[i][1].ToString().Replace("'","''"));
				
				stri1 += " order by 协同办公_用品采购子表.用品编号";
				DBZenberia Dbconn = new DBZenberia();
				Dbconn.ExecuteSelectCommand(stri1,"协同办公_用品类别");
				theDTable = Dbconn.theDataSet.Tables["协同办公_用品类别"];

				//根据用品编号统计出该用品总采购数,领用数和申请数
				stri1 = " select  distinct sum(数量),sum(领用数量),sum(申请数量) ";
				stri1 += " from 协同办公_用品采购子表,协同办公_用品登记 ";
				stri1 += " where 协同办公_用品采购子表.用品编号=协同办公_用品登记.用品编号";
				stri1 += String.Format(" and 协同办公_用品采购子表.用品编号='{0}'" , theDTable.Rows[0][0].ToString().Replace("'","''"));
				stri1 += " group by 协同办公_用品采购子表.用品编号";
				DBZenberia Dbconn1 = new DBZenberia();
				Dbconn1.ExecuteSelectCommand(stri1,"协同办公_用品采购子表");
				DTablew = Dbconn1.theDataSet.Tables["协同办公_用品采购子表"];
				DataGridPro1.theDataGrid.Items[i].Cells[2].Text = DTablew.Rows[0][0].ToString();
				DataGridPro1.theDataGrid.Items[i].Cells[4].Text = DTablew.Rows[0][2].ToString();
				DataGridPro1.theDataGrid.Items[i].Cells[5].Text = DTablew.Rows[0][1].ToString();
				//分别计算出总采购金额和总的领取金额
				stri1 = " select  distinct 数量,领用数量,单价 from 协同办公_用品采购子表,协同办公_用品登记 ";
				stri1 += " where 协同办公_用品采购子表.用品编号=协同办公_用品登记.用品编号";
				stri1 += String.Format(" and 协同办公_用品采购子表.用品编号='{0}'" , theDTable.Rows[0][0].ToString().Replace("'","''"));
				DBZenberia Dbconn2 = new DBZenberia();
				Dbconn2.ExecuteSelectCommand(stri1,"协同办公_用品采购子表");
				DTablewang = Dbconn2.theDataSet.Tables["协同办公_用品采购子表"];
				// An item with no purchase rows ends the whole method, so later grid rows keep
				// their zero placeholders.
				if(DTablewang.Rows.Count < 1)
					return;
				if(DTablewang.Rows.Count > 1)
				{
					double j = 0;
                    double w = 0;
					// Example: rows (10, 4, 2.5) and (6, 6, 3.0) give j = 10*2.5 + 6*3.0 = 43 and
					// w = 4*2.5 + 6*3.0 = 28; quantities are parsed as int and prices as double.
					for(int n=0;n<DTablewang.Rows.Count;n++)
					{
						j = j + (int.Parse(DTablewang.Rows[n][0].ToString()) * double.Parse(DTablewang.Rows[n][2].ToString()) );
						w = w + (int.Parse(DTablewang.Rows[n][1].ToString()) * double.Parse(DTablewang.Rows[n][2].ToString()) );
					}
					DataGridPro1.theDataGrid.Items[i].Cells[3].Text = j.ToString();
					DataGridPro1.theDataGrid.Items[i].Cells[6].Text = w.ToString();
				}
				else
				{
					// One row is the same sum reduced to a single product.
					DataGridPro1.theDataGrid.Items[i].Cells[3].Text = Convert.ToString( int.Parse(DTablewang.Rows[0][0].ToString()) * double.Parse(DTablewang.Rows[0][2].ToString()));
					DataGridPro1.theDataGrid.Items[i].Cells[6].Text = Convert.ToString(int.Parse(DTablewang.Rows[0][1].ToString()) * double.Parse(DTablewang.Rows[0][2].ToString()));
				}
			}
		}

		private void ShowDataGrid(DataTable DT)
		{
			DataGridPro1.DataSource = DT;
			DataGridPro1.DataBind();
			// Every cell of every bound row is centered and given a hand cursor.
			for(int n=0;n<DataGridPro1.theDataGrid.Items.Count;n++)
			{
				for(int m=0;m<DataGridPro1.theDataGrid.Columns.Count;m++)
				{
					DataGridPro1.theDataGrid.Items[n].Cells[m].Style.Add("TEXT-ALIGN","center");
					DataGridPro1.theDataGrid.Items[n].Cells[m].Style.Add("CURSOR","hand");
				}
			}
		}
		/// <summary>
		/// Rebuilt by each show method; in the Init handler it holds the plain column names,
		/// elsewhere the SQL select expressions.
		/// </summary>
		protected string[] strShowFields ;
		protected DataTable DTable = new DataTable();
		/// <summary>
		/// theDTable, DTablewang and DTablew are overwritten on each pass of EditDataGridPro's
		/// loop.
		/// </summary>
		protected DataTable theDTable = new DataTable();
		protected DataTable DTablewang = new DataTable();
		protected DataTable DTablew = new DataTable();
		/// <summary>
		/// Used only by the reader paths, which open and close it within the method.
		/// </summary>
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
			this.Init += new System.EventHandler(this.work_main_things_Init);
		}
		#endregion

		/// <summary>
		/// Runs during Init, before Page_Load, so the columns exist before any bind; each header
		/// and DataField equals a select alias, and the width string gives 100 for each of the
		/// eight columns.
		/// </summary>
		private void work_main_things_Init(object sender, System.EventArgs e)
		{
			// 格式化显示列表
			DataGridPro1.Align = DataGridPro.GridAlign.Full ;
			DataGridPro1.szColumnsWidth = "100,100,100,100,100,100,100,100";//指定列宽100显示
			// 添加列头
			strShowFields = new string[8];
			strShowFields[0]=	"用品名称";
			strShowFields[1]=	"类别名称";
			strShowFields[2]=   "总采购数";
			strShowFields[3]=	"总采购金额";
			strShowFields[4]=	"总申请数";
			strShowFields[5]=   "总领用数";
			strShowFields[6]=	"总领用金额";
			strShowFields[7]=	"库存";
			for(int i=0;i<=strShowFields.GetUpperBound(0);i++)
			{
				BoundColumn colTemp=new BoundColumn();
				colTemp.HeaderText =strShowFields[i];
				// 添加格式化
				colTemp.DataField=strShowFields[i];
				colTemp.HeaderStyle.CssClass = "CommonCenter";
				DataGridPro1.theDataGrid.Columns.Add(colTemp);
			}

		}
	}
}
