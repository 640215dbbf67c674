/*
 * Shows rows of 协同办公_公交线路 for one city in DataGridPro1, after sending visitors without a
 * Session["uid"] to the login page. buslinequery_main_Init defines the grid columns and then turns
 * two entries of strs into aliased expressions, so each query's select list returns columns named
 * like the bound fields. The first load shows the city from the SelectedCityName query value, or
 * 北京 when that value is absent or empty. A pending Session["Event"] of "Query" or "Filter" then
 * runs a station or line search or a free-form filter, and clears the event.
 */
namespace brametra.Office.publicInfo
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using brametra.CustomControl;
	

	/// <summary>
	/// buslinequery_main 的摘要说明。
	/// </summary>
	public class buslinequery_main : System.Web.UI.Page
	{
		/// <summary>
		/// Select-list expressions in grid column order; after Init, entries 0 and 3 are aliases
		/// rather than plain column names.
		/// </summary>
		private string[] strs;

		protected brametra.CustomControl.DataGridPro DataGridPro1;
		private void ShowDataGrid(System.Data.DataTable DT) 
		{
			DataGridPro1.DataSource = DT;
			DataGridPro1.DataBind();
		}

		/// <summary>
		/// Doubles single quotes so a value stays inside its quoted SQL literal, e.g. a'b becomes
		/// a''b; null passes through and concatenates as an empty string.
		/// </summary>
		private static string SqlQuote(string value)
		{
			return value == null ? null : value.Replace("'", "''");
		}

		//显示该城市的所有公交线路信息
		private void ShowEachBusLineforSelectedCity(string SelectedCityName) {
			string strSqlCommand = "select  " + this.strs[0];
			for (int i = 1; i <= this.strs.GetUpperBound(0); i++) {
				strSqlCommand = strSqlCommand + "," + this.strs[i];
			}
			strSqlCommand = strSqlCommand + " from 协同办公_公交线路" ;
			strSqlCommand = strSqlCommand + " where 城市='" + SqlQuote(SelectedCityName) +"'";
			DBZenberia dbZenberia = new DBZenberia();
			dbZenberia.ExecuteSelectCommand(strSqlCommand, "协同办公_公交线路");
			ShowDataGrid(dbZenberia.theDataSet.Tables["协同办公_公交线路"]);		
		}

		//显示北京市的所有公交线路信息
		private void ShowEachBusLineforBeiJing() {
			string strSqlCommand = "select  " + this.strs[0];
			for (int i = 1; i <= this.strs.GetUpperBound(0); i++) {
				strSqlCommand = strSqlCommand + "," + this.strs[i];
			}
			strSqlCommand = strSqlCommand + " from 协同办公_公交线路" ;
			strSqlCommand = strSqlCommand + " where 城市='北京'";
			DBZenberia dbZenberia = new DBZenberia();
			dbZenberia.ExecuteSelectCommand(strSqlCommand, "协同办公_公交线路");
			ShowDataGrid(dbZenberia.theDataSet.Tables["协同办公_公交线路"]);
		}

		//设定查询范围
		private void ShowQueryResult(string[] strMatter) {
			string strSqlCommand = "select  " + this.strs[0];
			for (int i = 1; i <= this.strs.GetUpperBound(0); i++) 
			{
				strSqlCommand = strSqlCommand + "," + this.strs[i];
			}
			strSqlCommand = strSqlCommand + " from 协同办公_公交线路";
			DBZenberia dbZenberia;
			// strMatter[0] picks the mode, [1] holds the city, and [2] and [3] hold the search
			// terms; accordingtostation needs both stations to occur anywhere in 线路途经站点, while
			// accordingtoline matches 公交线路编号 as a substring.
			if(strMatter[0] == "accordingtostation")
			{
				strSqlCommand = strSqlCommand + " where ( 线路途经站点 like '%" + SqlQuote(strMatter[2]) + "%' and 线路途经站点 like '%" + SqlQuote(strMatter[3]) + "%')" ;
			}
			else if(strMatter[0] == "accordingtoline")
			{
				strSqlCommand = strSqlCommand + " where 公交线路编号 like '%" + SqlQuote(strMatter[2]) + "%'" ;
			}
			strSqlCommand = strSqlCommand + " and 城市='" + SqlQuote(strMatter[1]) + "'";
			
			dbZenberia = new DBZenberia();
			dbZenberia.ExecuteSelectCommand (strSqlCommand, "协同办公_公交线路");
			ShowDataGrid(dbZenberia.theDataSet.Tables["协同办公_公交线路"]);
			// The empty-result alert is decided after binding, by counting the grid items.
			if (DataGridPro1.theDataGrid.Items.Count < 1){
				JSUtil.Alert(this,"没有符合条件的公交线路！");
			}

		}
		//筛选显示结果
		private void ShowFilterResult(string strID) 
		{
			string strSqlCommand = "select  " + this.strs[0];
			for (int i = 1; i <= this.strs.GetUpperBound(0); i++) 
			{
				strSqlCommand = strSqlCommand + "," + this.strs[i];
			}
			strSqlCommand = strSqlCommand + " from 协同办公_公交线路";
			strSqlCommand = strSqlCommand + " where 城市='" + SqlQuote(strID) + "'";
			DBZenberia dbZenberia = new DBZenberia();
			// The filter is built against the select command of the same DBZenberia instance that
			// then runs the query, so that instance must exist before this line.
			strSqlCommand = strSqlCommand + "and (" + DBUtil.ParameterizeFilter(Session["EventArg"].ToString(), dbZenberia.theSqlSelectCommand) + ")";
			// A failing query alerts and returns without rebinding the grid.
			try
			{
			dbZenberia.ExecuteSelectCommand(strSqlCommand, "协同办公_公交线路");
			}
			catch
			{
				JSUtil.Alert(this, "筛选字符串格式错误！");
				return;
			}
			ShowDataGrid(dbZenberia.theDataSet.Tables["协同办公_公交线路"]);
					
		}
		private void Page_Load(object sender, System.EventArgs e)
		{
			// An absent or empty uid ends the request with a redirect before any query runs.
			if (Session["uid"]==null || Session["uid"].ToString()==""){
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
			//显示
			if (!Page.IsPostBack) 
			{
				if (Request.QueryString["SelectedCityName"] != null
					&& Request.QueryString["SelectedCityName"].ToString()!=""	)
				{
					ShowEachBusLineforSelectedCity(Request.QueryString["SelectedCityName"]);
				}
				else
				{
					ShowEachBusLineforBeiJing();
				}
			}
			// Checked on first loads and on postbacks after the initial binding, so a pending
			// event's result replaces the first-load rows.
			if (Session["Event"] != null)
			{
				switch(Session["Event"].ToString()){
					case "Query":
						if(Session["strMatter"] != null
							&& Session["strMatter"].ToString()!=""	)
						{
							ShowQueryResult((string[])Session["strMatter"]);
						}
						// strMatter and Event are cleared even when no query ran, so a stale query
						// is not replayed on the next load.
						Session["strMatter"] = null;
						Session["Event"] = null;
						break;

					case "Filter":
						// The city comes from the cityselected query value, while the filter text
						// comes from Session["EventArg"].
						ShowFilterResult(Request.QueryString["cityselected"]);
						Session["Event"] = null;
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
			this.Init += new System.EventHandler(this.buslinequery_main_Init);


		}
		#endregion

		private void buslinequery_main_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.bAllowSelection = false;
			DataGridPro1.SetColumnTruncate(3,1000);
			DataGridPro1.Align=DataGridPro.GridAlign.Full;
			DataGridPro1.szColumnsWidth="50,65,65,600,65";
			this.strs = new string[5];
			this.strs[0] = "线路";
			this.strs[1] = "首班车时间";
			this.strs[2] = "末班车时间";
			this.strs[3] = "途经站点";
			this.strs[4] = "车型";
			for (int i = 0; i <= this.strs.GetUpperBound(0); i++) {
				System.Web.UI.WebControls.BoundColumn ZenberiaColumn = new BoundColumn();
				ZenberiaColumn.HeaderText = this.strs[i];
				ZenberiaColumn.DataField = this.strs[i];
				DataGridPro1.theDataGrid.Columns.Add(ZenberiaColumn);
			}
			// Renamed after the columns were added, so the DataFields stay 线路 and 途经站点 while the
			// select list reads 公交线路编号 as 线路 and 线路途经站点 as 途经站点, producing result columns with
			// exactly those bound names.
			this.strs[0] = "公交线路编号 as 线路";
			this.strs[3] = "线路途经站点 as 途经站点";
		}


	}
}
