/*
 * Shows the plan lines behind the item clicked in queryplan02: either every line of one forecast
 * number or every line for one material ID. Page_Load reads the session keys queryplan02 writes,
 * copies the type and the key value into ViewState, removes them from session and binds the
 * matching grid. Both grids are display-only. Their bound columns, created in queryplan03_Init,
 * must carry the same names as the SQL aliases.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;
using System.Data.SqlClient;
using System.Configuration;
using DataTransformService;
using System.Web.Services;

namespace brametra.PlanManage.MrpManage
{
	public class queryplan03 : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;		//根据销售订单显示
		protected brametra.CustomControl.DataGridPro DataGridPro2;		//根据物料编号显示

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (!IsPostBack)
			{
				this.FirstBind();
			}

			//如果条件为订单号码
			if(Session["queryplan03_title"]!=null && Session["queryplan03_title"].Equals("订单号码"))
			{
				// Removing queryplan03_title inside this branch keeps the material check below
				// from also running, so one grid is bound per click in queryplan02.
				DataGridPro1.Visible=true;
				DataGridPro2.Visible=false;

				//添加类型值到ViewState，将类型值清空
				this.ViewState.Add("queryplan03_type",Session["queryplan04_type"].ToString());
				// Both values are read with ToString unchecked, so queryplan02 must put them in
				// session together with the title.
				this.ViewState.Add("queryplan03_ForecastNo",Session["queryplan03_ForecastNo"].ToString());
				Session.Remove("queryplan03_ForecastNo");
				Session.Remove("queryplan04_type");
				Session.Remove("queryplan03_title");

				//绑定DataGridPro1控件
				this.BindPro1();
			}

			//如果条件为物料编号
			if(Session["queryplan03_title"]!=null && Session["queryplan03_title"].Equals("物料编号"))
			{
				DataGridPro1.Visible=false;
				DataGridPro2.Visible=true;

				//添加类型值到ViewState，将类型值清空
				this.ViewState.Add("queryplan03_type",Session["queryplan04_type"].ToString());
				this.ViewState.Add("queryplan03_MaterId",Session["queryplan03_MaterId"].ToString());
				Session.Remove("queryplan03_MaterId");
				Session.Remove("queryplan04_type");
				Session.Remove("queryplan03_title");

				//绑定DataGridPro2控件
				this.BindPro2();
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
		
		///<summary>
		///设计器支持所需的方法 - 不要使用代码编辑器修改
		///此方法的内容。
		///</summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.queryplan03_Init);
		}
		#endregion

		///<summary>
		///显示空表
		///</summary>
		private void FirstBind()
		{
			//创建表
			DataTable table=new DataTable();
			string[] arrString={"行号","物料编号","审核日期","需求日期","建议计划量","修改计划量","物料名称"};
			for(int i=0;i<arrString.Length;i++)
				table.Columns.Add(arrString[i],typeof(string));

			//绑定datagrid控件
			DataGridPro1.DataSource=table;
			DataGridPro1.DataBind();
		}

		///<summary>
		///绑定DataGridPro1控件
		///</summary>
		private void BindPro1()
		{
			//建立数据库连接
			SqlConnection sqlConnection = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			sqlConnection.Open();

			// The left join with 销售订单_订单子表 matches on order number and line number, so each plan
			// line pairs with at most its own order line; DISTINCT collapses only rows that are
			// identical in every column.
			string sqlSelect="SELECT DISTINCT a.预测单号, COALESCE (b.行号, a.预测行号) AS 行号, a.物料编号,a.预开工日 AS 审核日期, a.预完工日 AS 需求日期, a.建议计划量, a.修改计划量, c.物料名称,c.低位代码 FROM 计划管理_供需主表 a LEFT OUTER JOIN  销售订单_订单子表 b ON a.预测单号 = b.销售订单号 AND a.预测行号 = b.行号 INNER JOIN  物料档案_基本档案 c ON a.物料编号 = c.物料编号 where a.预测单号=@ForecastNo ";
			// 行号 is the order line's number when a matching order line exists and the plan's 预测行号
			// otherwise. The type filter works as in queryplan02: M, P and W narrow 类型, and
			// anything else leaves all types.
			if(ViewState["queryplan03_type"]!=null)
			{
				switch(ViewState["queryplan03_type"].ToString())
				{
					case "M":
						sqlSelect+=" AND a.类型 IN ('0','2') ";
						break;
					case "P":
						sqlSelect+=" AND a.类型 ='4' ";
						break;
					case "W":
						sqlSelect+=" AND a.类型 ='6' ";
						break;
				}
			}
            // 低位代码 is selected only so it can be used here: with SELECT DISTINCT every ORDER BY
            // expression must also be in the select list, which is also why the COALESCE
            // expression is repeated exactly. Rows sort by number, then by line, then by higher
            // 低位代码 first.
            sqlSelect+=" ORDER BY a.预测单号, COALESCE (b.行号, a.预测行号), c.低位代码 DESC, a.物料编号";

			SqlCommand sqlCommand=new SqlCommand(sqlSelect,sqlConnection);
			sqlCommand.Parameters.AddWithValue("@ForecastNo",this.ViewState["queryplan03_ForecastNo"].ToString());
			try
			{
				// Without CloseConnection the reader does not own the connection; it is closed
				// explicitly after binding, or in the catch, which swallows the error and returns.
				DataGridPro1.DataSource=sqlCommand.ExecuteReader();
				DataGridPro1.DataBind();
			}
			catch
			{
				sqlConnection.Close();
				return;
			}

			sqlConnection.Close();
		}

		///<summary>
		///绑定DataGridPro2控件
		///</summary>
		private void BindPro2()
		{
			//建立数据库连接
			SqlConnection sqlConnection = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			sqlConnection.Open();

			// There is no DISTINCT here, so every plan line of the material is listed; 物料编号 is
			// selected but has no column in DataGridPro2.
			string sqlSelect="SELECT A.预测单号 AS 销售单号, COALESCE (B.行号, A.预测行号) AS 行号, A.物料编号,A.预开工日 AS 审核日期, A.预完工日 AS 需求日期, A.建议计划量, A.修改计划量 FROM 计划管理_供需主表 A LEFT OUTER JOIN 销售订单_订单子表 B ON A.预测单号 = B.销售订单号 AND A.预测行号 = B.行号 WHERE A.物料编号 = @MaterId ";
			if(ViewState["queryplan03_type"]!=null)
			{
				switch(ViewState["queryplan03_type"].ToString())
				{
					case "M":
						sqlSelect+=" AND a.类型 IN ('0','2') ";
						break;
					case "P":
						sqlSelect+=" AND a.类型 ='4' ";
						break;
					case "W":
						sqlSelect+=" AND a.类型 ='6' ";
						break;
				}
			}
            sqlSelect+=" ORDER BY a.预测单号, COALESCE (b.行号, a.预测行号),  a.物料编号";

			SqlCommand sqlCommand=new SqlCommand(sqlSelect,sqlConnection);
			sqlCommand.Parameters.AddWithValue("@MaterId",this.ViewState["queryplan03_MaterId"].ToString());
			try
			{
				DataGridPro2.DataSource=sqlCommand.ExecuteReader();
				DataGridPro2.DataBind();
			}
			catch
			{
				sqlConnection.Close();
				return;
			}

			sqlConnection.Close();
		}

		/// <summary>
		/// Selection is turned off on both grids, so this page only displays results and raises no
		/// selection events.
		/// </summary>
		private void queryplan03_Init(object sender, System.EventArgs e)
		{
			//禁止选择
			this.DataGridPro1.bAllowSelection=false;
			this.DataGridPro1.bAllowMultiSelection=false;
			this.DataGridPro2.bAllowSelection=false;
			this.DataGridPro2.bAllowMultiSelection=false;

			// These header names double as DataFields and match BindPro1's column aliases;
			// FirstBind uses the same list for its empty table.
			string[] arrString={"行号","物料编号","审核日期","需求日期","建议计划量","修改计划量","物料名称"};
			this.DataGridPro1.Align = DataGridPro.GridAlign.Full;
			for(int i=0;i<=arrString.GetUpperBound(0);i++)
			{
				System.Web.UI.WebControls.BoundColumn c0 = new System.Web.UI.WebControls.BoundColumn();
				c0.HeaderText = arrString[i];
				c0.DataField = arrString[i];
				this.DataGridPro1.theDataGrid.Columns.Add(c0);
			}

			// DataGridPro2 shows 销售单号, the alias BindPro2 gives to 预测单号.
			arrString=new string[]{"销售单号","行号","审核日期","需求日期","建议计划量","修改计划量"};
			this.DataGridPro2.Align = DataGridPro.GridAlign.Full;
			for(int i=0;i<=arrString.GetUpperBound(0);i++)
			{
				System.Web.UI.WebControls.BoundColumn c0 = new System.Web.UI.WebControls.BoundColumn();
				c0.HeaderText = arrString[i];
				c0.DataField = arrString[i];
				this.DataGridPro2.theDataGrid.Columns.Add(c0);
			}
		}
	}

    
}
