/*
 * Shows the product configurations stored in the "SeriesTable" session table in a grid, with
 * option IDs replaced by option names. Each load reads the level rule for codes and derives the
 * full code length from it. It then loads every option whose ID has that length and rewrites the
 * comma-separated 产品配制 of a session copy before binding. Grid columns are added in Init so that
 * they exist before binding.
 */
namespace brametra.ProductData.StandardCost
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Configuration;
	using System.Web.UI.WebControls;
	using brametra.CustomControl;

	public class reducecost_BOM_frame : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		protected DataTable SeriesTable = new DataTable();
		protected SqlCommand theSqlSelectCommand = new SqlCommand();
		protected SqlCommand theSqlInsertCommand = new SqlCommand();
		protected SqlCommand theSqlDeleteCommand = new SqlCommand();
		protected SqlCommand theSqlUpdateCommand = new SqlCommand();
		protected SqlConnection theSqlConnection = new SqlConnection();
		protected SqlDataAdapter theSqlDataAdapter = new SqlDataAdapter();
		protected DataSet theDataSet = new DataSet();
		/// <summary>
		/// Row i holds the digit width of level i and the running total of widths. Row 0 is zero,
		/// so the last row's second value is the full code length.
		/// </summary>
		protected int[][] arrEncodeRule; 

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			PrepareSqlOperation();
			// Must run before SeriesID, which reads arrEncodeRule.
			GetEncodeRule_FLBH() ;
			SeriesID();
			BindDataGridPro();
		}

		#region Web Form Designer generated code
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
			this.Init += new System.EventHandler(this.reducecost_BOM_frame_Init);
		}	
		#endregion

		private void PrepareSqlOperation()
		{
			// 准备数据库操作的 SQL 命令
			theSqlConnection.ConnectionString = ConfigurationSettings.AppSettings["BrametraSqlConnectionString"] ;
			theSqlSelectCommand.Connection = theSqlConnection ;
			theSqlInsertCommand.Connection = theSqlConnection ;
			theSqlDeleteCommand.Connection = theSqlConnection ;
			theSqlUpdateCommand.Connection = theSqlConnection ;

			// 为 DatataAdapter 准备 SQL 命令
			theSqlDataAdapter.SelectCommand = theSqlSelectCommand ;
			theSqlDataAdapter.InsertCommand = theSqlInsertCommand ;
			theSqlDataAdapter.DeleteCommand = theSqlDeleteCommand ;
			theSqlDataAdapter.UpdateCommand = theSqlUpdateCommand ;

		}


		private void GetEncodeRule_FLBH()
		{
			string EncodeRuleStr  = "";
			theSqlSelectCommand.CommandText = "Select 设置值 From 系统数据_参数规则 Where (参数编号='234')";
			theSqlDataAdapter.Fill(theDataSet,"产品系列编码级次");
			// Takes the first row of the result; an empty result makes Rows[0] throw out of
			// Page_Load.
			EncodeRuleStr = theDataSet.Tables["产品系列编码级次"].Rows[0][0].ToString();
			//再分割字符串获取级次结构
			arrEncodeRule   = new int[EncodeRuleStr.Length + 1][];
			for(int i=0;i<EncodeRuleStr.Length + 1;i++)
				arrEncodeRule[i] = new int[2];

			arrEncodeRule[0][0] = 0;
			arrEncodeRule[0][1] = 0;

			for(int i=1;i<EncodeRuleStr.Length + 1 ;i++)
			{
				// Each character is one level's width. For example, "2223" gives (0,0), (2,2),
				// (2,4), (2,6), (3,9), so full-length IDs have 9 characters.
				arrEncodeRule[i][0] = EncodeRuleStr[i-1] - '0';
				arrEncodeRule[i][1] = arrEncodeRule[i-1][1] + arrEncodeRule[i][0];
			}
			// Empties the rule table's rows so the shared DataSet can be filled with the option
			// table next.
			theDataSet.Clear();
		}

		protected void SeriesID()
		{
			// Loads only leaf options, whose IDs have the full code length taken from the last row
			// of arrEncodeRule.
			theSqlSelectCommand.CommandText = "Select distinct 选项编号 ,选项名称 from 特征选项_选项编号 where len( 选项编号) = " + arrEncodeRule[arrEncodeRule.GetUpperBound(0)][1] + " order by 选项编号 " ;
			try
			{
				theSqlDataAdapter.Fill(theDataSet,"选项名称");
			}
			catch(Exception error) 
			{
				JSUtil.Alert(this,"兄弟！对不起，[特征选项_选项编号]数据源有问题，请和系统管理员联系：" + error.Message.ToString()) ;
				return ;
			}
		}

		private void BindDataGridPro()
		{
			if (Session["SeriesTable"] !=null)
			{
				// Works on a copy, so the names never overwrite the IDs held in the session;
				// without a session table the grid stays unbound.
				SeriesTable = ((DataTable)Session["SeriesTable"]).Copy() ;   
				IDReplaceName(SeriesTable , theDataSet.Tables["选项名称"]);
				theDataSet.Clear();
				DataGridPro1.DataSource = SeriesTable;
				DataGridPro1.DataBind();
			}
		}

		/// <summary>
		/// Drops trailing commas, splits 产品配制 on commas, maps each ID to its name and rejoins the
		/// parts. For example, "01,02," becomes "name1,name2". An ID with no match becomes an empty
		/// entry, and Trim(',') removes empty entries only at the ends.
		/// </summary>
		private void IDReplaceName(DataTable tableSource , DataTable tableObject)
		{
			string strTemp;
			foreach(DataRow	 rowSource in tableSource.Rows)
			{
				strTemp = "";

				string[] strArray = Convert.ToString(rowSource["产品配制"]).TrimEnd(',').Split(',');
				for(int j=0; j<strArray.Length ;j++)
				{
					strTemp += FindName(strArray[j],tableObject) + ",";
				}
				rowSource["产品配制"] = strTemp.Trim(',');
			}
		}

		private string FindName(string ID , DataTable Table)
		{
			// The ID goes into the LIKE pattern unchanged, so % or _ in it act as wildcards. The
			// first matching row's name is returned, or "" when no row matches.
			string conditionStr = "Convert(选项编号,'System.String') like " + "'" + ID + "'";
			DataRow[] rows = Table.Select(conditionStr);
			foreach(DataRow row in rows)
			{
				string name = Convert.ToString(row["选项名称"]).Trim();
				return name;
			}
			return "";
		}

		/// <summary>
		/// Bound columns are created here, before Load, so they exist when BindDataGridPro binds.
		/// Row selection is switched off and the grid is set to full alignment.
		/// </summary>
		private void reducecost_BOM_frame_Init(object sender, System.EventArgs e) {
			// Datagrid取消选择
			string[] name = {"物料编号","产品系列","产品配制"} ;
			for(int i=0 ; i < name.GetUpperBound(0)+1 ; i ++)
			{
				BoundColumn boundColumn = new BoundColumn();
				boundColumn.HeaderText = name[i] ;
				boundColumn.DataField = name[i] ;
				DataGridPro1.theDataGrid.Columns.Add(boundColumn);		
			}		
			DataGridPro1.bAllowSelection = false;
			DataGridPro1.bAllowMultiSelection = false;
			DataGridPro1.Align = DataGridPro.GridAlign.Full;
		}
	}
}
