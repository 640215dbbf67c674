/*
 * Shows office-supply purchase requests in a grid, limited to the category whose name is '办公用品采购'.
 * On the first load, and on the "ShowAll" query event, ListH looks up that category number and
 * ShowAll lists every request in it. The "Filter" and "Search" events read text from
 * Session["EventArg"], add it to the query, bind the grid and then clear the session value. Init
 * builds six bound columns whose DataField names match the column aliases used in every query.
 * DTable is shared: ListH fills it with the category number, and the filter and search paths later
 * overwrite it with their results.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Configuration;

namespace brametra.Office.ComManage
{
	/// <summary>
	/// work_main_purchase_query 的摘要说明。
	/// </summary>
	public class work_main_purchase_query : System.Web.UI.Page
	{
		/// <summary>
		/// Holds ListH's category lookup, whose row 0, column 0 becomes the 类别 value in each WHERE
		/// clause; the filter and search paths replace it with their query results.
		/// </summary>
		protected DataTable DTable = new DataTable();
		protected DataTable Table = new DataTable();
		protected string[] strShowFields;
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Used only by the filter and search readers, and opened and closed inside each of those
		/// methods.
		/// </summary>
		protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(!this.Page.IsPostBack)
			{
				ShowAll();

				Session["btnToolbar"] = null;
			}

			// Checked on every request, including the first GET, so a first request with
			// Event=ShowAll runs ShowAll twice.
			if(Request.QueryString["Event"] != null)
			{
                #region
                switch (Request.QueryString["Event"].ToString())
				{
					case "Filter":
						ShowFilterResult();
						break;

					case "Search":
						ShowSearchResult();
						break;

					case "ShowAll":
						ShowAll();
						break;
				}

                // Points the form back at the page URL with no query string, so a later postback
                // does not carry the same Event again.
                JSUtil.ExecuteBlock(this , "work_main_purchase_query.action='work_main_purchase_query.aspx'");
                #endregion
            }
		}

		private void ShowDataGrid(DataTable DT)
		{
			DataGridPro1.DataSource = DT;

			DataGridPro1.DataBind();

			// Centres every cell in every bound row; the styles are added after DataBind because
			// the items only exist once binding is done.
			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
				for(int j=0;j<DataGridPro1.theDataGrid.Columns.Count;j++)
					DataGridPro1.theDataGrid.Items[i].Cells[j].Style.Add("TEXT-ALIGN","center");
		}

		private void ShowFilterResult()
		{
			// With no filter text the grid is not rebound and keeps whatever it showed before.
			if (Session["EventArg"] == null)
				return;
			ListH();

			strShowFields = new string[6];
			strShowFields[0] = "申请序号 as 申请单号";
			strShowFields[1] = "申请人";
			strShowFields[2] = "申请时间";
			strShowFields[3] = "申请部门";
			strShowFields[4] = "申请事由";
			strShowFields[5] = "审批否 as 审批情况";

			SqlCommand sqlCommand1 = new SqlCommand();
			sqlCommand1.Connection=sqlConnection1;

			// Builds "select 申请序号 as 申请单号,申请人,…,审批否 as 审批情况"; the aliases match the DataField
			// names set in Init.
			sqlCommand1.CommandText="select " + strShowFields[0];

			for(int j=1;j<=strShowFields.GetUpperBound(0);j ++)
				sqlCommand1.CommandText = sqlCommand1.CommandText + "," + strShowFields[j];

			sqlCommand1.CommandText += string.Format(" from  协同办公_事务申请 where 类别 ='{0}' and "
				 , DTable.Rows[0][0].ToString());

			// The filter text goes through DBUtil.ParameterizeFilter with this command, and the
			// result is wrapped in parentheses so any OR inside it stays under the category
			// condition.
			sqlCommand1.CommandText += "(" + DBUtil.ParameterizeFilter(Session["EventArg"].ToString(),sqlCommand1) + ")";
	
			string strSql=sqlCommand1.CommandText;
			
			sqlConnection1.Open();


			SqlDataReader myReader;

			// A malformed filter surfaces as an exception here; the connection is closed, an alert
			// is shown and Session["EventArg"] is left unchanged.
			try
			{
				myReader = sqlCommand1.ExecuteReader();//使用DataReader快速访问数据库
			}
			catch
			{
				sqlConnection1.Close();

				JSUtil.Alert(this , "筛选字符串格式错误！");

				return;
			}
			
			DBZenberia DBZenberia=new DBZenberia();

			// The same filter is passed through ParameterizeFilter with DBZenberia's select
			// command, and the same SQL text is then run into a DataSet that becomes DTable, while
			// the grid itself is bound from the reader.
			DBUtil.ParameterizeFilter(Session["EventArg"].ToString(),DBZenberia.theSqlSelectCommand);
			DBZenberia.ExecuteSelectCommand(strSql,"销售订单_地区商品");

			DTable = DBZenberia.theDataSet.Tables["销售订单_地区商品"];

			ShowDataGrid(myReader);
			
			myReader.Close();
			
			Session["EventArg"] = null;

			sqlConnection1.Close();
		}

		/// <summary>
		/// Binds straight from an open reader, so the reader must stay open until DataBind returns;
		/// the callers close it only afterwards.
		/// </summary>
		private void ShowDataGrid(SqlDataReader dreader)
		{
			DataGridPro1.DataSource = dreader;

			DataGridPro1.DataBind();
		}
		
		private void ShowSearchResult()
		{
			if (Session["EventArg"] == null)
				return;
			ListH();

			strShowFields = new string[6];
			strShowFields[0] = "申请序号 as 申请单号";
			strShowFields[1] = "申请人";
			strShowFields[2] = "申请时间";
			strShowFields[3] = "申请部门";
			strShowFields[4] = "申请事由";
			strShowFields[5] = "审批否 as 审批情况";

			SqlCommand sqlCommand1 = new SqlCommand();
			sqlCommand1.Connection=sqlConnection1;
			
			sqlCommand1.CommandText="select " + strShowFields[0];

			for(int j=1;j<=strShowFields.GetUpperBound(0);j ++)
				sqlCommand1.CommandText = sqlCommand1.CommandText + "," + strShowFields[j];

			sqlCommand1.CommandText += " from  协同办公_事务申请";

			// The search matches the text against six columns with OR'd LIKE conditions inside one
			// parenthesised group.
			sqlCommand1.CommandText += string.Format(" where  类别 ='{0}' and ( "
				, DTable.Rows[0][0].ToString());


			// Each single quote is doubled so the text stays inside the literal: for example, a'b
			// becomes '%a''b%'.
			sqlCommand1.CommandText = sqlCommand1.CommandText + "协同办公_事务申请.申请序号 like '%" + Session["EventArg"].ToString().Replace("'","''") + "%' or ";
			sqlCommand1.CommandText = sqlCommand1.CommandText + "申请人 like '%" + Session["EventArg"].ToString().Replace("'","''") + "%' or ";
			sqlCommand1.CommandText = sqlCommand1.CommandText + "申请时间 like '%" + Session["EventArg"].ToString().Replace("'","''") + "%' or ";
			sqlCommand1.CommandText = sqlCommand1.CommandText + "申请部门 like '%" + Session["EventArg"].ToString().Replace("'","''") + "%' or ";
			sqlCommand1.CommandText = sqlCommand1.CommandText + "审批否 like '%" + Session["EventArg"].ToString().Replace("'","''") + "%' or ";
			sqlCommand1.CommandText = sqlCommand1.CommandText + "申请事由 like '%" + Session["EventArg"].ToString().Replace("'","''") + "%' ) ";
	
			string strSql=sqlCommand1.CommandText;
			
			sqlConnection1.Open();
		

			SqlDataReader myReader;

			try
			{
				myReader = sqlCommand1.ExecuteReader();//使用DataReader快速访问数据库
			}
			catch
			{
				sqlConnection1.Close();

				JSUtil.Alert(this , "搜索字符串格式错误！");

				return;
			}
			
			
			DBZenberia DBZenberia=new DBZenberia();

			DBZenberia.ExecuteSelectCommand(strSql,"销售订单_地区商品");

			DTable = DBZenberia.theDataSet.Tables["销售订单_地区商品"];

			ShowDataGrid(myReader);
			
			myReader.Close();
			
			sqlConnection1.Close();

			Session["EventArg"] = null;
		}
		
		private void ListH()
		{
			#region 订单分类显示
			// DISTINCT returns one row per matching category number; callers read only the first
			// row.
			string strSql = " select distinct  类别编号 from 协同办公_事务类别 where 类别名称='办公用品采购'";
			DBZenberia DBZenberia01=new DBZenberia();

			DBZenberia01.ExecuteSelectCommand(strSql,"协同办公_事务类别");

			DTable = DBZenberia01.theDataSet.Tables["协同办公_事务类别"];
			#endregion
		}
		
		private void ShowAll()
		{
			ListH();

			#region
			strShowFields = new string[6];
			strShowFields[0] = "申请序号 as 申请单号";
			strShowFields[1] = "申请人";
			strShowFields[2] = "申请时间";
			strShowFields[3] = "申请部门";
			strShowFields[4] = "申请事由";
			strShowFields[5] = "审批否 as 审批情况";

			string strSql="";

			// When no category matches, "select top 0" still returns the six aliased columns with
			// no rows, so the bound columns find their fields.
			if(DTable.Rows.Count < 1) 
			{
				strSql="select top 0 " + strShowFields[0];

				for(int j=1;j<=strShowFields.GetUpperBound(0);j ++)
					strSql = strSql + "," + strShowFields[j];
			
				strSql += "  from  协同办公_事务申请  ";
			}
			else
			{					
				strSql="select  " + strShowFields[0];

				for(int j=1;j<=strShowFields.GetUpperBound(0);j ++)
					strSql = strSql + "," + strShowFields[j];
			
				strSql += "  from  协同办公_事务申请   where ";
				strSql += string.Format(" 类别 ='{0}'",DTable.Rows[0][0].ToString());
			}

			DBZenberia DBZenberia=new DBZenberia();

			DBZenberia.ExecuteSelectCommand(strSql,"协同办公_用品类别");

			ShowDataGrid(DBZenberia.theDataSet.Tables["协同办公_用品类别"]);
            #endregion
        }

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent runs before base.OnInit so the Init handler is attached before
			// the Init event is raised.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.work_main_purchase_query_Init);
		}
		#endregion

		private void work_main_purchase_query_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;

			// Six widths, one for each bound column added below.
			DataGridPro1.szColumnsWidth = "100,100,100,100,100,100";

			strShowFields = new string[6];
			strShowFields[0] = "申请单号";
			strShowFields[1] = "申请人";
			strShowFields[2] = "申请时间";
			strShowFields[3] = "申请部门";
			strShowFields[4] = "申请事由";
			strShowFields[5] = "审批情况";
			

			// Columns are added in Init on every request; each DataField is an alias name, so
			// "申请单号" shows 申请序号 from the queries.
			for(int j=0;j<=strShowFields.GetUpperBound(0);j++)
			{
				System.Web.UI.WebControls.BoundColumn dgBoundColumn=new System.Web.UI.WebControls.BoundColumn();

				dgBoundColumn.HeaderText=strShowFields[j];
				dgBoundColumn.DataField=strShowFields[j];
				DataGridPro1.theDataGrid.Columns.Add(dgBoundColumn);
			}
		}
	}
}
