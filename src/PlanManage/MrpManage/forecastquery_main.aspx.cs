/*
 * Shows forecast rows that match conditions chosen on the query's top page. At Init it builds
 * eleven bound grid columns. On Load it hooks the status-text formatter and points all adapter
 * commands at one connection. When the top page has left a condition Hashtable in session, Load
 * moves it into ViewState and calls ShowAll. ShowAll turns each non-blank condition into a
 * parameterised clause, fills the DataSet, marks rows failing the configuration test as deleted
 * and binds the rest to the grid.
 */
#region Using directives

using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;

#endregion

namespace brametra.PlanManage.MrpManage {
	/// <summary>
	/// 预测查询右侧
	/// </summary>
	public class forecastquery_main : System.Web.UI.Page {
		protected DataGridPro DataGridPro1;

		#region SelfDefinedVariable
		protected System.Data.SqlClient.SqlCommand theSqlSelectCommand= new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlInsertCommand= new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlDeleteCommand= new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlUpdateCommand= new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlConnection theSqlConnection= new System.Data.SqlClient.SqlConnection();
		protected System.Data.SqlClient.SqlDataAdapter theSqlDataAdapter= new System.Data.SqlClient.SqlDataAdapter();
		protected System.Data.DataSet theDataSet = new System.Data.DataSet();
		#endregion SelfDefinedVariable
		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e) {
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
		private void InitializeComponent() {
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.forecastquery_main_Init);

		}
		#endregion

		#region HexiEvent
		private void Page_Load(object sender, System.EventArgs e) {
			// The handler is attached on every request because event subscriptions are not kept
			// across postbacks.
			DataGridPro1.theDataGrid.ItemDataBound += new DataGridItemEventHandler(DataGridPro1_ItemDataBound);
			// 设定数据库连接字符串
			PrepareSqlOperation();
			// 汇集条件
			if(Session["forecastquery_top_Set01"] != null) {
				// Moving the conditions from session to ViewState makes them a one-time hand-off:
				// the grid is filled on the load after the top page submits, and later loads skip
				// ShowAll.
				ViewState.Add("forecastquery_main_Set01", Session["forecastquery_top_Set01"]);
				Session.Remove("forecastquery_top_Set01");
				ShowAll();
			}

		}

		private void PrepareSqlOperation() {
			theSqlConnection.ConnectionString = ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];
			// CaseSensitive makes string comparisons within the DataSet's tables case-sensitive.
			theDataSet.CaseSensitive = true;
			theSqlSelectCommand.Connection = theSqlConnection;
			theSqlInsertCommand.Connection = theSqlConnection;
			theSqlDeleteCommand.Connection = theSqlConnection;
			theSqlUpdateCommand.Connection = theSqlConnection;
			theSqlDataAdapter.SelectCommand = theSqlSelectCommand;
			theSqlDataAdapter.InsertCommand = theSqlInsertCommand;
			theSqlDataAdapter.DeleteCommand = theSqlDeleteCommand;
			theSqlDataAdapter.UpdateCommand = theSqlUpdateCommand;
		}

		private void ShowAll() {
			// A missing State key leaves null, so Int32.Parse throws. A ViewState entry that is
			// not a Hashtable fails the cast. Both cases land in the catch, which alerts and
			// returns before any query runs.
			Hashtable htParam = new Hashtable(11); // 记录查询参数
			int intState=0; // 存放状态
			// 数据准备
			// 先转状态：2002-6-14改捕获转换异常
			try {
				htParam["StartID"]=((Hashtable)this.ViewState["forecastquery_main_Set01"])["StartID"];
				htParam["EndID"]=((Hashtable)this.ViewState["forecastquery_main_Set01"])["EndID"];
				htParam["StartForecast"]=((Hashtable)this.ViewState["forecastquery_main_Set01"])["StartForecast"];
				htParam["EndForecast"]=((Hashtable)this.ViewState["forecastquery_main_Set01"])["EndForecast"];
				htParam["StartDate"]=((Hashtable)this.ViewState["forecastquery_main_Set01"])["StartDate"];
				htParam["EndDate"]=((Hashtable)this.ViewState["forecastquery_main_Set01"])["EndDate"];
				htParam["StartPrice"]=((Hashtable)this.ViewState["forecastquery_main_Set01"])["StartPrice"];
				htParam["EndPrice"]=((Hashtable)this.ViewState["forecastquery_main_Set01"])["EndPrice"];
				htParam["Maker"]=((Hashtable)this.ViewState["forecastquery_main_Set01"])["Maker"];
				htParam["State"]=((Hashtable)this.ViewState["forecastquery_main_Set01"])["State"];
				htParam["Confect"]=((Hashtable)this.ViewState["forecastquery_main_Set01"])["Confect"];
				intState = Int32.Parse(htParam["State"].ToString());
			} catch {
				JSUtil.Alert(this, "指定的转换无效,请重新再试");
				return;
			}
			// 组SQL Select语句
			string SQLSelect="SELECT 预测编号,行号, 物料编号, 产品配制, 需求数量, 需求日期, 制单人, 制单日期, 状态, 订单价值, 备注 FROM 计划管理_MRP预测 Where 预测编号 IS NOT NULL";
			// Parameters are cleared first because this command is a field that a previous fill
			// may have loaded.
			theSqlSelectCommand.Parameters.Clear();
			if (htParam["StartID"].ToString().Trim()!="") {
				SQLSelect = SQLSelect + " AND 物料编号 >= @StartID ";
				theSqlSelectCommand.Parameters.Add(new SqlParameter("@StartID", htParam["StartID"].ToString().Trim()));
			}
			if (htParam["EndID"].ToString().Trim()!="") {
				SQLSelect = SQLSelect + " AND 物料编号 <= @EndID ";
				theSqlSelectCommand.Parameters.Add(new SqlParameter("@EndID", htParam["EndID"].ToString().Trim()));
			}
			if (htParam["StartForecast"].ToString().Trim()!="") {
				SQLSelect = SQLSelect + " AND 预测编号 >= @StartForecast ";
				theSqlSelectCommand.Parameters.Add(new SqlParameter("@StartForecast", htParam["StartForecast"].ToString().Trim()));
			}
			if (htParam["EndForecast"].ToString().Trim()!="") {
				SQLSelect = SQLSelect + " AND 预测编号 <= @EndForecast ";
				theSqlSelectCommand.Parameters.Add(new SqlParameter("@EndForecast", htParam["EndForecast"].ToString().Trim()));
			}
			if (htParam["StartDate"].ToString().Trim()!="") {
				SQLSelect = SQLSelect + " AND 需求日期 >= @StartDate ";
				theSqlSelectCommand.Parameters.Add(new SqlParameter("@StartDate", htParam["StartDate"].ToString().Trim()));
			}
			if (htParam["EndDate"].ToString().Trim()!="") {
				SQLSelect = SQLSelect + " AND 需求日期 <= @EndDate ";
				theSqlSelectCommand.Parameters.Add(new SqlParameter("@EndDate", htParam["EndDate"].ToString().Trim()));
			}
			if (htParam["StartPrice"].ToString().Trim()!="") {
				SQLSelect = SQLSelect + " AND 订单价值 >= @StartPrice";
				theSqlSelectCommand.Parameters.Add(new SqlParameter("@StartPrice", htParam["StartPrice"].ToString().Trim()));
			}
			if (htParam["EndPrice"].ToString().Trim()!="") {
				SQLSelect = SQLSelect + " AND 订单价值 <= @EndPrice";
				theSqlSelectCommand.Parameters.Add(new SqlParameter("@EndPrice", htParam["EndPrice"].ToString().Trim()));
			}
			if (htParam["Maker"].ToString().Trim()!="") {
				SQLSelect = SQLSelect + " AND 制单人 = @Maker";
				theSqlSelectCommand.Parameters.Add(new SqlParameter("@Maker", htParam["Maker"].ToString().Trim()));
			}
			// State 0 means no status filter; any other parsed value is appended as an integer
			// literal.
			if (intState!=0)	{
				SQLSelect = SQLSelect + " AND 状态 = " + intState;
			}

			// 跟SqlDataAdapter的数据集连接
			theSqlSelectCommand.CommandText = SQLSelect;
			try {
				// A failed fill alerts and returns, leaving the grid unbound.
				theSqlDataAdapter.Fill(theDataSet,"计划管理_MRP预测");
			} catch (Exception) {
				JSUtil.Alert(this, "[计划管理_MRP预测]取数据不成功，重新再来。");
				return;
			}

			// 配制
			foreach(DataRow dr in theDataSet.Tables["计划管理_MRP预测"].Rows) {
				if(htParam["Confect"].ToString().Trim().Trim(new char[] {','}).Trim()!="" && !BlurCompare(htParam["Confect"].ToString().Trim().Trim(new char[] {','}), dr["产品配制"].ToString())) {
					dr.Delete();
				}
			}
			// 将像有数据邦定到 theDataGridPro
			DataGridPro1.DataSource = theDataSet.Tables["计划管理_MRP预测"];
			DataGridPro1.DataBind();
		}

		private void DataGridPro1_ItemDataBound(object sender, DataGridItemEventArgs e) {
			// Cell 8 is the status column because Init adds the columns in that order. Values 1, 2
			// and 3 get text labels, and anything else, including the header text, is left as it
			// is.
			switch(((TableRow)e.Item).Cells[8].Text.Trim()) {
				case "1":
					((TableRow)e.Item).Cells[8].Text="未确定";
					break;
				case "2":
					((TableRow)e.Item).Cells[8].Text="确定";
					break;
				case "3":
					((TableRow)e.Item).Cells[8].Text="下达";
					break;
			}
		}
		#endregion
		# region SelfDefinedFunction
		/// <summary>
		/// Returns true when every trimmed comma-separated entry of strSource appears among the
		/// trimmed entries of strObject. An empty strObject matches anything, and an empty
		/// strSource then matches nothing. Example: source "A,B" against object "B, A, C" is true,
		/// while source "A,D" is false because D is absent.
		/// </summary>
		private bool BlurCompare(string strSource, string strObject) {
			if(strObject.Trim()=="") {
				return true;
			}
			if(strSource.Trim()=="") {
				return false;
			}
			string[] astrSource = strSource.Split(',');
			string[] astrObject = strObject.Split(',');
			ArrayList arrListObject = new ArrayList();
			foreach(string object1 in astrObject) {
				arrListObject.Add(object1.Trim());
			}
			foreach(string source in astrSource) {
				if(arrListObject.Contains(source.Trim())==false) {
					return false;
				}
			}
			return true;
		}
		private void forecastquery_main_Init(object sender, System.EventArgs e) {
			string[] astrShowColumn = new string[] {
						"预测编号",
						"行号",
						"物料编号",
						"产品配制",
						"需求数量",
						"需求日期",
						"制单人",
						"制单日期",
						"状态",
						"订单价值",
						"备注"
					};
			DataGridPro1.Left = 8;
			DataGridPro1.Align = DataGridPro.GridAlign.Full;
			BoundColumn boundCol;
			// Each column's header and data field are the same name from the SELECT list, so this
			// array must match the query's column names. Adding the columns at Init means they
			// exist before Load binds data.
			for(int int1 = 0; int1 <= astrShowColumn.GetUpperBound(0); int1 ++) {
				boundCol = new BoundColumn();
				boundCol.HeaderText = astrShowColumn[int1];
				boundCol.DataField = astrShowColumn[int1];
				DataGridPro1.theDataGrid.Columns.Add(boundCol);
			}
		}
		#endregion
	}
}
