/*
 * Lists department supply-budget rows (department name, year-month, budget amount, amount actually
 * drawn) in a DataGridPro grid, read from the budget table left-joined to the department table.
 * Init builds one bound column per field name. The first load shows the current month's rows, and
 * every request then checks the "Event" query value to rerun the listing as a search, a filter or
 * the full list. Search and filter read their text from Session["EventArg"]. Double-clicking a row
 * puts its first two cells into Session["Selection"] and opens a detail dialog.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI.WebControls;
using Microsoft.Web.UI.WebControls;
using brametra.CustomControl;
namespace brametra.Office.ComManage
{
	/// <summary>
	/// work_main_branch 的摘要说明。
	/// </summary>
	public class work_main_branch : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		//定义变量，指定哪些栏位要显示
		protected string[] strShowFields;

		protected System.Data.DataTable DTable = new DataTable();
		protected System.Data.DataTable theDTable = new DataTable();
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void Page_Load(object sender, System.EventArgs e)
		{
			// The handler is attached on every request, postbacks included, so double-clicks
			// raised on a postback still reach this page.
			DataGridPro1.OnDblClick += new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(this.DataGridPro1_OnDblClick);
			//ShowForm
			if(!IsPostBack)
			{
				ShowAll();
				// Only a first load clears the selection; the double-click handler fills it again.
				Session["Selection"] = null;
			}
			
			//Event dealwith
			Eventdealwith(); 
			
		}

		/// <summary>
		/// This runs after the Load-time listing, so on a first load with an "Event" value in the
		/// query string the grid is bound twice and the event's result is what shows.
		/// </summary>
		private void Eventdealwith()
		{
			//Event dealwith
			if(Request.QueryString["Event"] != null)
			{
				switch(Request.QueryString["Event"].ToString())
				{
					//Search
					case "Search":
						ShowSearchResult();
						break;
					//Filter
					case "Filter":
						ShowFilterResult();
						break;
					//show all（做完SAVE/DELETE/CANCEL命令以后，一般需要ShowAll ）
					case "ShowAll":
						ShowAll();
						break;
				}
			}
		}
		
		private void ShowFilterResult()
		{
			if(Session["EventArg"] == null)
				return;
			// These names must match the DataField names bound in Init, or the grid's columns find
			// no data.
			strShowFields = new string[4];
			strShowFields[0] = "部门名称";
			strShowFields[1] = "年月";
			strShowFields[2] = "预算金额";
			strShowFields[3] = "实际领用金额";
			//执行操作
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = this.sqlConnection1;
			cmd.CommandText = "select " + strShowFields[0];
			
			// GetUpperBound(0) is 3 here, so the text becomes "select 部门名称,年月,预算金额,实际领用金额".
			for(int i = 1; i <= strShowFields.GetUpperBound(0); i++)
			{
				cmd.CommandText = cmd.CommandText +"," + strShowFields[i];
			}
			cmd.CommandText = cmd.CommandText + " from 协同办公_用品预算 left outer join 基础信息_部门编号 on (协同办公_用品预算.部门编号=基础信息_部门编号.部门编号)";
			// The session filter text is handed to DBUtil.ParameterizeFilter together with this
			// command, and the string it returns becomes the where clause.
			cmd.CommandText = cmd.CommandText + " where " + DBUtil.ParameterizeFilter(Session["EventArg"].ToString(),cmd);

			string strSql= cmd.CommandText;
			sqlConnection1.Open();
			SqlDataReader sdr;
			try
			{
				// If executing the command throws, the user gets an alert and nothing is bound.
				sdr = cmd.ExecuteReader();
			}
			catch
			{			
				JSUtil.Alert(this,"筛选字符串格式错误！");
				return;
			}
			
			DBZenberia db = new DBZenberia();
			DBUtil.ParameterizeFilter(Session["EventArg"].ToString(),db.theSqlSelectCommand);
			db.ExecuteSelectCommand(strSql,"销售订单_地区商品");
			DTable = db.theDataSet.Tables["销售订单_地区商品"];
			this.ShowDataGrid(sdr);
			sdr.Close();
			sqlConnection1.Close();
		}
		
		private void ShowDataGrid(SqlDataReader dreader)
		{
			// The reader is bound while still open; callers close it and the connection only after
			// this returns.
			DataGridPro1.DataSource = dreader;
			DataGridPro1.DataBind(); 
		}

		private void ShowSearchResult()
		{
			if(Session["EventArg"] == null)
				return;
			//你可以从Search event 传递过来的结果中选出你想要显示的栏位。也可以直接指定数据库表中
			//的栏位名字
			strShowFields = new string[4];
			strShowFields[0] = "部门名称";
			strShowFields[1] = "年月";
			strShowFields[2] = "预算金额";
			strShowFields[3] = "实际领用金额";
			//执行操作
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = this.sqlConnection1;
			cmd.CommandText = "select " + strShowFields[0];
			
			for(int i = 1; i <= strShowFields.GetUpperBound(0); i++)
			{
				cmd.CommandText = cmd.CommandText +"," + strShowFields[i];
			}
			// Single quotes are doubled so the term stays inside the quoted LIKE literals below;
			// for example a'b becomes a''b.
			string strArg = Session["EventArg"].ToString().Replace("'","''");
			cmd.CommandText = cmd.CommandText + " from 协同办公_用品预算 left outer join 基础信息_部门编号 on (协同办公_用品预算.部门编号=基础信息_部门编号.部门编号)";
			// Each of the four columns is matched with '%term%', and a row is returned if any of
			// them matches.
			cmd.CommandText = cmd.CommandText + " where " + " ( 部门名称 like " + "'%" + strArg + "%'" + " or ";
			cmd.CommandText = cmd.CommandText + "预算金额 like " + "'%" + strArg + "%'" + " or ";
			cmd.CommandText = cmd.CommandText + "实际领用金额 like " + "'%" + strArg + "%'" + " or ";
			cmd.CommandText = cmd.CommandText + "年月 like " + "'%" + strArg + "%'" + " ) ";

			string strSql= cmd.CommandText;
			sqlConnection1.Open();
			SqlDataReader sdr;
			try
			{
				sdr = cmd.ExecuteReader();
			}
			catch
			{			
				JSUtil.Alert(this,"搜索字符串格式错误！");
				return;
			}
			
			DBZenberia db = new DBZenberia();
			db.ExecuteSelectCommand(strSql,"销售订单_地区商品");
			DTable = db.theDataSet.Tables["销售订单_地区商品"];
			this.ShowDataGrid(sdr);
			sdr.Close();
			sqlConnection1.Close();
		}

		private void ShowAll()
		{
			//你可以从Search event 传递过来的结果中选出你想要显示的栏位。也可以直接指定数据库表中
			//的栏位名字
			strShowFields = new string[4];
			strShowFields[0] = "部门名称";
			strShowFields[1] = "年月";
			strShowFields[2] = "预算金额";
			strShowFields[3] = "实际领用金额";

			// Unlike search and filter, this listing uses distinct, so duplicate rows collapse
			// into one.
			string sql = "select distinct " + strShowFields[0];
			for(int i = 1; i <= strShowFields.GetUpperBound(0); i++)
			{
				sql = sql + "," + strShowFields[i];
			}

			sql = sql + " from 协同办公_用品预算 left outer join 基础信息_部门编号 on (协同办公_用品预算.部门编号=基础信息_部门编号.部门编号)";

			string sqlSelect1 = sql;
			string sqlWhere1 = " where 年月 like '{0}%'";
			// "yyyy-M-d" gives an unpadded month; splitting on '-' keeps the year and month parts,
			// so for a March day the pattern is the year followed by "-3%".
			sql = sqlSelect1 + string.Format(sqlWhere1,DateTime.Today.ToString("yyyy-M-d").Split('-')[0] + "-" + DateTime.Today.ToString("yyyy-M-d").Split('-')[1].Split('-')[0]);
			// A one-digit month also adds the zero-padded form, so March matches both "-3" and
			// "-03" stored year-months.
			if(DateTime.Today.ToString("yyyy-M-d").Split('-')[1].Split('-')[0].Length < 2)
			{
				string ymd = DateTime.Today.ToString("yyyy-M-d").Split('-')[0] + "-0" + DateTime.Today.ToString("yyyy-M-d").Split('-')[1].Split('-')[0];
				sql = sql + string.Format(" or 年月 like '{0}%'",ymd);
			}

			DBZenberia db = new DBZenberia();
			db.ExecuteSelectCommand(sql,"销售订单_地区商品");
			
			DataTable dtMain = db.theDataSet.Tables["销售订单_地区商品"];
			
			this.ShowDataGrid(dtMain);
		}

		private void ShowDataGrid(DataTable DT)
		{
			DataGridPro1.DataSource = DT;
			DataGridPro1.DataBind(); 

			// Styles can only be set on the items that DataBind has created, so this loop must
			// follow the bind.
			for(int i = 0; i < DataGridPro1.theDataGrid.Items.Count; i++)
			{
				for(int j = 0; j < DataGridPro1.theDataGrid.Columns.Count ; j ++)
				{
					((WebControl)DataGridPro1.theDataGrid.Items[i].Cells[j]).Style.Add("TEXT-ALIGN","center" );
					((WebControl)DataGridPro1.theDataGrid.Items[i].Cells[j]).Style.Add("CURSOR","hand" );
				}
			}
		}

		private void DataGridPro1_OnDblClick(ref System.Web.UI.WebControls.DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
		{
			string []str = new string[2];
			// Cells 0 and 1 hold the department name and year-month, following the column order
			// set up in Init.
			str[0] = DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex].Cells[0].Text;
			str[1] = DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex].Cells[1].Text;
			Session.Add("Selection",str);
			JSUtil.OpenDialog(this,"work_main_branch_particular.aspx",352,200);
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent subscribes work_main_branch_Init, so it must run before
			// base.OnInit raises the Init event.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.work_main_branch_Init);
		}
		#endregion

		private void work_main_branch_Init(object sender, System.EventArgs e)
		{
			//设定DataGridPro宽度为满屏幕(can choose NONE/HALF/FULL)
			DataGridPro1.Align = DataGridPro.GridAlign.Full;   
			//设置DataGridPro列的缺省宽度,可以改变数值
			//eg: "100,200,1000,...,500" ,至少要四个，宽度越大越好
			//这里随机定义一个
			DataGridPro1.szColumnsWidth = "100,100,100,100";

			// The columns are created during Init, before Load, so they exist whenever a later
			// step binds data.
			strShowFields = new string[4];
			strShowFields[0] = "部门名称";
			strShowFields[1] = "年月";
			strShowFields[2] = "预算金额";
			strShowFields[3] = "实际领用金额";

			//增加栏位标题
			//部门名称 年月 预算金额 实际领用金额 

			//动态加入每行数据的列定义，BoundColumn必须手工定义
			for(int i = 0; i <= strShowFields.GetUpperBound(0); i++)
			{
				BoundColumn dgc = new BoundColumn();
				dgc.HeaderText = strShowFields[i];
				// DataField must equal the selected column name for the BoundColumn to find its
				// value.
				dgc.DataField = strShowFields[i];
				DataGridPro1.theDataGrid.Columns.Add(dgc);
			}

		}
	}
}
