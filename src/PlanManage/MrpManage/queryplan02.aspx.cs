/*
 * Lists sales order numbers or material IDs from the plan table that fall inside a range entered
 * in the queryplan0401 dialog, and hands a clicked row on to queryplan03. Page_Load consumes the
 * one-shot session keys queryplan04_title, queryplan04_type and queryplan04_data. The title picks
 * which grid is shown and bound, the type moves into ViewState so later postbacks still have it,
 * and the range is removed once read. Clicking a row writes queryplan03_* keys plus
 * queryplan04_type back to session and submits the queryplan03 form in frame03.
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
	public class queryplan02 : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;		//销售订单号
		protected brametra.CustomControl.DataGridPro DataGridPro2;		//物料编号

		/// <summary>
		/// Delegates do not survive between requests, so both grid handlers are attached again on
		/// every load.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			DataGridPro1.functionSelectedIndexChangedEventHandler+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			DataGridPro2.functionSelectedIndexChangedEventHandler+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro2_OnSelectionChanged);

			if (!IsPostBack)
			{
				// First request only: a zero-row table gives an empty grid until a range is
				// submitted.
				this.FirstBind();
			}

			//如果条件为销售订单
			if(Session["queryplan04_title"]!=null && Session["queryplan04_title"].Equals("销售订单"))
			{
				// This branch removes queryplan04_title, so the material check below fails on the
				// same request and at most one grid is bound per submitted query.
				DataGridPro1.Visible=true;
				DataGridPro2.Visible=false;

				//添加类型值到ViewState，将类型值清空
				this.ViewState.Add("queryplan04_type",Session["queryplan04_type"].ToString());
				// The type is copied to ViewState before its key is removed because the selection
				// handlers still need it on later postbacks.
				Session.Remove("queryplan04_type");
				Session.Remove("queryplan04_title");

				//绑定DataGridPro1控件
				this.BindPro1();
			}

			//如果条件为物料编号
			if(Session["queryplan04_title"]!=null && Session["queryplan04_title"].Equals("物料编号"))
			{
				DataGridPro1.Visible=false;
				DataGridPro2.Visible=true;

				//添加类型值到ViewState，将类型值清空
				this.ViewState.Add("queryplan04_type",Session["queryplan04_type"].ToString());
				Session.Remove("queryplan04_type");
				Session.Remove("queryplan04_title");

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
			this.Init += new System.EventHandler(this.queryplan02_Init);
		}
		#endregion

		///<summary>
		///显示空表
		///</summary>
		private void FirstBind()
		{
			DataTable table=new DataTable();
			table.Columns.Add("预测单号",typeof(string));
			DataGridPro1.DataSource=table;
			DataGridPro1.DataBind();
		}

		///<summary>
		///绑定DataGridPro1控件
		///</summary>
		private void BindPro1()
		{
			if(Session["queryplan04_data"]==null)
				return;

			string[] arrString=new string[2];
			// The session value must be a string array of at least two items; both bounds are
			// trimmed and the key is removed so the range is used once.
			arrString[0]=((string[])Session["queryplan04_data"])[0].Trim();
			arrString[1]=((string[])Session["queryplan04_data"])[1].Trim();
			Session.Remove("queryplan04_data");

			//建立数据库连接
			SqlConnection sqlConnection = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			sqlConnection.Open();

			// Both bounds are inclusive; the alias 销售订单号 is the DataField of the column added in
			// queryplan02_Init, so the two must stay in step.
			string sqlSelect="SELECT DISTINCT 预测单号 AS 销售订单号 FROM 计划管理_供需主表 WHERE 预测单号>=@Start AND 预测单号<=@End  ";
			if(ViewState["queryplan04_type"]!=null)
			{
				// M keeps 类型 0 or 2, P keeps 4 and W keeps 6; any other value, or no type in
				// ViewState, adds no filter. Each clause starts with AND and must come before the
				// ORDER BY appended below.
				switch(ViewState["queryplan04_type"].ToString())
				{
					case "M":
						sqlSelect+=" AND 类型 IN ('0','2') ";
						break;
					case "P":
						sqlSelect+=" AND 类型 ='4' ";
						break;
					case "W":
						sqlSelect+=" AND 类型 ='6' ";
						break;
				}
			}
			sqlSelect+=" ORDER BY 预测单号";

			SqlCommand sqlCommand=new SqlCommand(sqlSelect,sqlConnection);
			sqlCommand.Parameters.AddWithValue("@Start",arrString[0]);
			sqlCommand.Parameters.AddWithValue("@End",arrString[1]);
			try
			{
				// With CloseConnection, closing the reader also closes the connection. If reading
				// or binding throws, the error is swallowed and the grid keeps its previous
				// contents.
				DataGridPro1.DataSource=sqlCommand.ExecuteReader(CommandBehavior.CloseConnection);
				DataGridPro1.DataBind();
			}
			catch
			{
				sqlConnection.Close();
			}

			sqlConnection.Close();
		}

		///<summary>
		///绑定DataGridPro2控件
		///</summary>
		private void BindPro2()
		{
			if(Session["queryplan04_data"]==null)
				return;

			string[] arrString=new string[2];
			arrString[0]=((string[])Session["queryplan04_data"])[0].Trim();
			arrString[1]=((string[])Session["queryplan04_data"])[1].Trim();
			Session.Remove("queryplan04_data");


			//建立数据库连接
			SqlConnection sqlConnection = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			sqlConnection.Open();

			// The inner join drops materials with no row in 物料档案_基本档案; the two selected names are
			// the DataFields of DataGridPro2's columns.
			string sqlSelect="SELECT DISTINCT A.物料编号 ,B.物料名称 FROM 计划管理_供需主表 A,物料档案_基本档案 B WHERE A.物料编号=B.物料编号 AND  A.物料编号>=@Start AND A.物料编号<=@End  ";
			if(ViewState["queryplan04_type"]!=null)
			{
				switch(ViewState["queryplan04_type"].ToString())
				{
					case "M":
						sqlSelect+=" AND A.类型 IN ('0','2') ";
						break;
					case "P":
						sqlSelect+=" AND A.类型 ='4' ";
						break;
					case "W":
						sqlSelect+=" AND A.类型 ='6' ";
						break;
				}
			}
			sqlSelect+=" ORDER BY A.物料编号";

			SqlCommand sqlCommand=new SqlCommand(sqlSelect,sqlConnection);
			sqlCommand.Parameters.AddWithValue("@Start",arrString[0]);
			sqlCommand.Parameters.AddWithValue("@End",arrString[1]);
			try
			{
				DataGridPro2.DataSource=sqlCommand.ExecuteReader(CommandBehavior.CloseConnection);
				DataGridPro2.DataBind();
			}
			catch
			{
				sqlConnection.Close();
			}

			sqlConnection.Close();
		}

		///<summary>
		///处理DataGridPro1的事件
		///</summary>
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			// A click that leaves no row selected passes nothing on.
			if( DataGridPro1.SelectedItemCount == 0 )
			{
				return;
			}

			//获取选中行的预测单号
            string BillNo = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[iMouseClickedRowIndex].Cells[0]);
			
			// The first cell of the clicked row is sent on; queryplan03's Page_Load reads and
			// removes these three keys.
			Session.Add("queryplan03_title","订单号码");
			Session.Add("queryplan04_type",this.ViewState["queryplan04_type"].ToString());
			Session.Add("queryplan03_ForecastNo",BillNo);

			JSUtil.SubmitForm(this,"top.frames['frame03'].queryplan03");
		}

		///<summary>
		///处理DataGridPro2的事件
		///</summary>
		private void DataGridPro2_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			if(DataGridPro2.SelectedItemCount==0)
			{
				return ;
			}

			//获取选中行的物料编号
            string BillNo = DataGridPro1.GetCellValue(DataGridPro2.theDataGrid.Items[iMouseClickedRowIndex].Cells[0]);
	
			Session.Add("queryplan03_title","物料编号");
			Session.Add("queryplan04_type",this.ViewState["queryplan04_type"].ToString());
			Session.Add("queryplan03_MaterId",BillNo);

			JSUtil.SubmitForm(this,"top.frames['frame03'].queryplan03");
		}

		private void queryplan02_Init(object sender, System.EventArgs e)
		{
			// Columns are added in Init on every request so the grid's column set exists before
			// view state and postback data are processed.
			this.DataGridPro1.DisplayArrowMark = true;
			this.DataGridPro1.Align = DataGridPro.GridAlign.Full;
			System.Web.UI.WebControls.BoundColumn c0 = new System.Web.UI.WebControls.BoundColumn();
			c0.HeaderText = "销售订单号";
			c0.DataField = "销售订单号";
			this.DataGridPro1.theDataGrid.Columns.Add(c0);

			this.DataGridPro2.DisplayArrowMark = true;
			this.DataGridPro2.Align = DataGridPro.GridAlign.Full;
			c0 = new System.Web.UI.WebControls.BoundColumn();
			c0.HeaderText = "物料编号";
			c0.DataField = "物料编号";
			this.DataGridPro2.theDataGrid.Columns.Add(c0);
			c0 = new System.Web.UI.WebControls.BoundColumn();
			c0.HeaderText = "物料名称";
			c0.DataField = "物料名称";
			this.DataGridPro2.theDataGrid.Columns.Add(c0);
		}
	}

    
}
