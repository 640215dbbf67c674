/*
 * Lists MPS materials whose planned availability is negative within each material's time-fence
 * window. Page_Load fills three tables through one shared adapter and select command: control
 * records, negative-availability plan rows and material base records. Each is filtered by session
 * keys written by the left frame. AvailabeRecord joins the three tables into a new "异常物料表", and
 * that table is bound to the grid. Init builds the grid columns from the session key ShowFields
 * before the data is bound. Selecting a row stores its material id in mpsMaterID and re-posts the
 * plan_top frame.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra;
using System.Data.SqlClient;
using System.Configuration;

namespace brametra.PlanManage.MpsManage
{
	/// <summary>
	/// mpsplan_right 的摘要说明。
	/// </summary>
	public class mpsplan_right : System.Web.UI.Page
	{
		
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// The table methods below share this one command. Each resets CommandText and calls
		/// Parameters.Clear, so a parameter from a previous query does not linger.
		/// </summary>
		protected System.Data.SqlClient.SqlCommand theSqlSelectCommand=new	SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlInsertCommand=new	SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlDeleteCommand=new	SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlUpdateCommand=new	SqlCommand();
		/// <summary>
		/// The connection has no connection string until PrepareSqlOperation runs, so that method
		/// must run before any Fill.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection theSqlConnection=new	SqlConnection();
		protected System.Data.SqlClient.SqlDataAdapter theSqlDataAdapter =new SqlDataAdapter();
		
		protected DataSet theDataSet = new DataSet();

		private void Page_Load(object sender, System.EventArgs e)
		{

			// The handler is attached on every load, because each request creates a new page
			// object.
			this.DataGridPro1.functionSelectedIndexChangedEventHandler+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			// The order matters. The connection is set up first, then all three tables are filled,
			// because AvailabeRecord reads each of them by name.
			PrepareSqlOperation();
			
			//有需求的物料的控制档案,物料档案
			MaterControlTable();
			MainPlanTable();
			MaterBaseTable();				

			AvailabeRecord();


			
			DataGridPro1.DataSource = theDataSet.Tables["异常物料表"];
			DataGridPro1.DataBind();

			// Clear removes rows but keeps the tables and relations in the DataSet.
			theDataSet.Clear();
		
		}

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
			this.Init += new System.EventHandler(this.mpsplan_right_Init);

		}
		#endregion
		/// <summary>
		/// 数据准备
		/// </summary>
		private void PrepareSqlOperation()
		{
			theSqlConnection.ConnectionString=System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];
			theSqlSelectCommand.Connection=theSqlConnection;
			theSqlInsertCommand.Connection=theSqlConnection;
			theSqlDeleteCommand.Connection=theSqlConnection;
			theSqlUpdateCommand.Connection=theSqlConnection;

			theSqlDataAdapter.SelectCommand = theSqlSelectCommand;
			theSqlDataAdapter.InsertCommand = theSqlInsertCommand;
			theSqlDataAdapter.DeleteCommand = theSqlDeleteCommand;
			theSqlDataAdapter.UpdateCommand = theSqlUpdateCommand;
		}

		/// <summary>
		/// 有用的物料控制档案
		/// </summary>
		private void MaterControlTable()
		{	
			// The base WHERE clause lets each optional filter be appended with "and". Filter
			// values are passed as parameters, not spliced into the SQL.
			theSqlSelectCommand.CommandText = "select 物料编号,需求时界,计划时界 from 物料档案_控制档案 where 计划方法 = 'MPS' ";
			theSqlSelectCommand.Parameters.Clear();

			if( Session["mpsplan_materID"] != null && Session["mpsplan_materID"].ToString().Trim() != "")
			{
				theSqlSelectCommand.CommandText += " and  物料编号 = @materID";
				theSqlSelectCommand.Parameters.Add(new SqlParameter("@materID", Session["mpsplan_materID"].ToString().Trim()));
			}
			if( Session["mpsplan_preTime"] != null && Session["mpsplan_preTime"].ToString().Trim() != "")
			{
				theSqlSelectCommand.CommandText += " and 上次MPS计算时间 = @preTime";
				theSqlSelectCommand.Parameters.Add(new SqlParameter("@preTime", Session["mpsplan_preTime"].ToString().Trim()));
			}
			theSqlSelectCommand.CommandText += "  order by 物料编号";

			try
			{
				// Fill opens and closes the connection itself. On failure the exception text is
				// shown in an alert, and the page carries on.
				theSqlDataAdapter.Fill(theDataSet, "物料档案_控制档案");
			}
			catch(Exception ex)
			{
				JSUtil.Alert(this,"[物料档案_控制档案]数据源有问题，请和管理员联系。"+ex.ToString());
			}
		}


		/// <summary>
		/// 有库存不足量的物料主生产计划
		/// </summary>
		private void MainPlanTable()
		{	
			// Only rows with negative 预计可用量 are loaded. The material id is the only session filter
			// applied here. Category and make/buy filters take effect through the base table in
			// AvailabeRecord.
			theSqlSelectCommand.CommandText = "select 物料编号,需求日期 from 计划管理_主生产计划 where 预计可用量 < 0 ";
			theSqlSelectCommand.Parameters.Clear();

			if( Session["mpsplan_materID"] != null && Session["mpsplan_materID"].ToString().Trim() != "")
			{
				theSqlSelectCommand.CommandText += " and  物料编号 = @materID";
				theSqlSelectCommand.Parameters.Add(new SqlParameter("@materID", Session["mpsplan_materID"].ToString().Trim()));
			}
			theSqlSelectCommand.CommandText += " order by 物料编号";
			try
			{
				theSqlDataAdapter.Fill(theDataSet, "计划管理_主生产计划");
			}
			catch(Exception ex)
			{
				JSUtil.Alert(this,"[计划管理_主生产计划]数据源有问题，请和管理员联系。"+ex.ToString());
			}
		}


		/// <summary>
		/// 有库存不足量的物料
		/// </summary>
		private void MaterBaseTable()
		{
			// "is not null" gives a WHERE clause, so the optional filters can be appended with
			// "and".
			theSqlSelectCommand.CommandText = "select 物料编号,物料名称,物料规格,物料序号,物料分类 from 物料档案_基本档案  where 物料编号 is not null  ";		
			theSqlSelectCommand.Parameters.Clear();
			if( Session["mpsplan_materID"] != null && Session["mpsplan_materID"].ToString().Trim() != "")
			{
				theSqlSelectCommand.CommandText += " and  物料编号 = @materID";
				theSqlSelectCommand.Parameters.Add(new SqlParameter("@materID", Session["mpsplan_materID"].ToString().Trim()));
			}
			if( Session["mpsplan_materType"] != null && Session["mpsplan_materType"].ToString().Trim() != "")
			{
				theSqlSelectCommand.CommandText += " and 物料分类 = @materType";
				theSqlSelectCommand.Parameters.Add(new SqlParameter("@materType", Session["mpsplan_materType"].ToString().Trim()));
			}
			if( Session["mpsplan_isManu"] != null && Session["mpsplan_isManu"].ToString().Trim() != "")
			{
				theSqlSelectCommand.CommandText += " and 购制 = @isManu";
				theSqlSelectCommand.Parameters.Add(new SqlParameter("@isManu", Session["mpsplan_isManu"].ToString().Trim()));
			}
			theSqlSelectCommand.CommandText += " order by 物料编号";			
			
			try
			{
				theSqlDataAdapter.Fill(theDataSet, "物料档案_基本档案");
			}
			catch(Exception ex)
			{
				JSUtil.Alert(this,"[物料档案_基本档案]数据源有问题，请和管理员联系。"+ex.ToString());
			}
		}

		/// <summary>
		/// The result holds one row per control record that has at least one plan row dated inside
		/// its window and a matching base record. The row's values are copied from the base record.
		/// </summary>
		private void AvailabeRecord()
		{
			DataTable dt = new DataTable("异常物料表");
					
			// If either the control or base table is empty, a table with the same five column
			// names, typed as string, is added, so the grid can still bind its headers.
			if(theDataSet.Tables["物料档案_控制档案"].Rows.Count <=0 || theDataSet.Tables["物料档案_基本档案"].Rows.Count <=0)
			{
				dt.Columns.Add("物料编号",Type.GetType("System.String"));
				dt.Columns.Add("物料名称",Type.GetType("System.String"));
				dt.Columns.Add("物料规格",Type.GetType("System.String"));
				dt.Columns.Add("物料序号",Type.GetType("System.String"));
				dt.Columns.Add("物料分类",Type.GetType("System.String"));
				
				theDataSet.Tables.Add(dt);
				return;
			}
			
			// Column types are copied from the base table, so values assigned from base rows keep
			// their types.
			dt.Columns.Add("物料编号",theDataSet.Tables["物料档案_基本档案"].Columns["物料编号"].DataType);
			dt.Columns.Add("物料名称",theDataSet.Tables["物料档案_基本档案"].Columns["物料名称"].DataType);
			dt.Columns.Add("物料规格",theDataSet.Tables["物料档案_基本档案"].Columns["物料规格"].DataType);
			dt.Columns.Add("物料序号",theDataSet.Tables["物料档案_基本档案"].Columns["物料序号"].DataType);
			dt.Columns.Add("物料分类",theDataSet.Tables["物料档案_基本档案"].Columns["物料分类"].DataType);

			// Both relations use false (no constraints), so duplicate or unmatched material ids do
			// not throw. rlsCtr links each control record to its plan rows, and rlsBse links each
			// base record to its control record.
			DataRelation rlsCtr = theDataSet.Relations.Add("rlsCtr",theDataSet.Tables["物料档案_控制档案"].Columns["物料编号"],theDataSet.Tables["计划管理_主生产计划"].Columns["物料编号"],false);
			DataRelation rlsBse = theDataSet.Relations.Add("rlsBse",theDataSet.Tables["物料档案_基本档案"].Columns["物料编号"],theDataSet.Tables["物料档案_控制档案"].Columns["物料编号"],false);

			foreach(DataRow crow in theDataSet.Tables["物料档案_控制档案"].Rows)
			{
				foreach(DataRow mrow in crow.GetChildRows("rlsCtr"))
				{
						
					//大于0表需求时界，小于0表计划时界
					double	xuQiu = Convert.ToInt32(crow["需求时界"]) * 7;
					double	jihua = Convert.ToInt32(crow["计划时界"]) * 7;

					if( (System.Convert.ToDateTime(mrow["需求日期"]).CompareTo(SundayOfWeek().AddDays(xuQiu)) >=0) && ( System.Convert.ToDateTime(mrow["需求日期"]).CompareTo(SaturdayOfWeek().AddDays(jihua)) <=0 ))
					{
						// A parent exists only if the base query, with its category and 购制
						// filters, returned this material. These filters therefore drop materials
						// at this point.
						if(crow.GetParentRow("rlsBse") != null)
						{
							DataRow row = dt.NewRow();
							
							row["物料编号"] = crow.GetParentRow("rlsBse")["物料编号"];
							row["物料名称"] = crow.GetParentRow("rlsBse")["物料名称"];
							row["物料规格"] = crow.GetParentRow("rlsBse")["物料规格"];
							row["物料序号"] = crow.GetParentRow("rlsBse")["物料序号"];
							row["物料分类"] = crow.GetParentRow("rlsBse")["物料分类"];
							
							dt.Rows.Add(row);
							// The loop stops at the first plan row inside the window, so each
							// control record adds at most one row.
							break;
						}
					}
				}
			}
			
			// The source tables are emptied once the result is built. Only the result table
			// carries data to the grid.
			theDataSet.Tables["物料档案_控制档案"].Clear();
			theDataSet.Tables["计划管理_主生产计划"].Clear();
			theDataSet.Tables["物料档案_基本档案"].Clear();

			theDataSet.Tables.Add(dt);		
		}


		/// <summary>
		/// Returns the Saturday that ends the current Sunday-to-Saturday week. On a Saturday it
		/// returns today, and on a Sunday it returns today+6.
		/// </summary>
		System.DateTime SaturdayOfWeek()
		{
			if (System.DateTime.Today.DayOfWeek.Equals(DayOfWeek.Sunday))
				return System.DateTime.Today.AddDays(6);
			else if (System.DateTime.Today.DayOfWeek.Equals(DayOfWeek.Monday))
				return System.DateTime.Today.AddDays(5);
			else if (System.DateTime.Today.DayOfWeek.Equals(DayOfWeek.Tuesday))
				return System.DateTime.Today.AddDays(4);
			else if (System.DateTime.Today.DayOfWeek.Equals(DayOfWeek.Wednesday))
				return System.DateTime.Today.AddDays(3);
			else if (System.DateTime.Today.DayOfWeek.Equals(DayOfWeek.Thursday))
				return System.DateTime.Today.AddDays(2);
			else if (System.DateTime.Today.DayOfWeek.Equals(DayOfWeek.Friday))
				return System.DateTime.Today.AddDays(1);
			else if (System.DateTime.Today.DayOfWeek.Equals(DayOfWeek.Saturday))
				return System.DateTime.Today;
			return System.DateTime.Today;
		}

		/// <summary>
		/// Returns the Sunday that starts the current week. On a Sunday it returns today, and on a
		/// Saturday it returns today-6.
		/// </summary>
		System.DateTime SundayOfWeek()
		{
			if (System.DateTime.Today.DayOfWeek.Equals(DayOfWeek.Sunday))
				return System.DateTime.Today;
			else if (System.DateTime.Today.DayOfWeek.Equals(DayOfWeek.Monday))
				return System.DateTime.Today.AddDays(-1);
			else if (System.DateTime.Today.DayOfWeek.Equals(DayOfWeek.Tuesday))
				return System.DateTime.Today.AddDays(-2);
			else if (System.DateTime.Today.DayOfWeek.Equals(DayOfWeek.Wednesday))
				return System.DateTime.Today.AddDays(-3);
			else if (System.DateTime.Today.DayOfWeek.Equals(DayOfWeek.Thursday))
				return System.DateTime.Today.AddDays(-4);
			else if (System.DateTime.Today.DayOfWeek.Equals(DayOfWeek.Friday))
				return System.DateTime.Today.AddDays(-5);
			else if (System.DateTime.Today.DayOfWeek.Equals(DayOfWeek.Saturday))
				return System.DateTime.Today.AddDays(-6);

			return System.DateTime.Today;
		}


		#region Event Handle
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
		{
			//没有选中行时
			if(DataGridPro1.SelectedItemCount==0)
			{
				Session.Remove("mpsMaterID");	
				JSUtil.SubmitForm(this,"parent.frames[\"plan_top\"].mpsplan_top");
				return;
			}
			// The column of KeyField (物料编号, set in Init) is located, and its cell is read from the
			// first selected row. Multi-selection is off, so that row is the only selected row.
			int iIndex = UIUtil.GetIndex(this.DataGridPro1.theDataGrid.Columns,Session["KeyField"].ToString());
			int	indexSelect=this.DataGridPro1.GetFirstSelectedItemIndex();

			string sCellValue = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[indexSelect].Cells[iIndex]);		
		
			Session.Add("mpsMaterID",sCellValue);

			JSUtil.SubmitForm(this,"parent.frames[\"plan_top\"].mpsplan_top");

		}
		#endregion

		private void mpsplan_right_Init(object sender, System.EventArgs e)
		{
			// The first request resets the grid's session settings and defines the five shown
			// fields. AllFields, ShowFields and KeyField all derive from this one array.
			if(! IsPostBack)
			{
				//reset  the filter and search condition
				Session.Remove("DataGridSelection");
				Session.Remove("mpsMaterID");
				Session.Remove("AllFields");
				Session.Remove("ShowFields");
				Session.Remove("KeyField");
				Session.Remove("OrderField");
				Session.Remove("NoOrderFields");

				string [] showHeader= new string[]{"物料编号","物料名称","物料规格","物料序号","物料分类"};
				Session.Add("AllFields",showHeader);
				Session.Add("ShowFields",showHeader);
				this.ViewState.Add("ShowFields",showHeader);
				Session.Add("KeyField",showHeader[0]);
				Session.Add("NoOrderFields","");
				
				this.DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
				this.DataGridPro1.bAllowMultiSelection=false;
			}
			if(IsPostBack)
			{
				// If the session has lost ShowFields on a postback, an alert is shown and the
				// method returns before any columns are added.
				if(Session["ShowFields"]==null)
				{
					JSUtil.Alert(this,"连SESSION都不能保存，计算机出现大问题");
					return;
				}
			}
			string[]  showHeader1  = (string[])Session["ShowFields"];
			// Columns are added on every request, postbacks included, before Page_Load binds the
			// data. Each column's header and data field use the same name.
			for (int i=0;i<showHeader1.Length;i++)
			{
				System.Web.UI.WebControls.BoundColumn boundColumn  = new System.Web.UI.WebControls.BoundColumn ();
				boundColumn.HeaderText=showHeader1[i];
				boundColumn.DataField=showHeader1[i];
				this.DataGridPro1.theDataGrid.Columns.Add(boundColumn);
			}

		}

	}
}
