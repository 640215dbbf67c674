/*
 * Looks up supply/demand orders for one material and lists them in DataGridPro1. Page_Load first
 * serves the material picker. A Hidden1 value of "clicked" opens mater.aspx and stops, and a later
 * request that finds Session["ChooseMaterNo"] copies it into TextBox1 and stops. Otherwise a first
 * load binds an empty grid. When the toolbar frame has set Session["queryold01"] to "Disp", the
 * flag is cleared and Bind calls stored procedure pr_queryold0201, relabels order-type codes and
 * binds the result. queryold02_Init adds the grid columns before any binding.
 */
namespace brametra.PlanManage.MrpManage
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	using brametra.CustomControl;

	/// <summary>
	/// queryold02 的摘要说明。
	/// </summary>
	public class queryold02 : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox TextBox1;
		/// <summary>
		/// 变量
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;
		
		protected System.Web.UI.WebControls.CheckBoxList CheckBoxList1;

		protected brametra.CustomControl.DataGridPro DataGridPro1;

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
			this.Init += new System.EventHandler(this.queryold02_Init);

		}
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			this.TextBox1.Attributes.Add("ondblclick" ,"txtdblclick()")  ;
			// Hidden1 is cleared before the dialog opens, so the next request goes on to read the
			// choice instead of reopening it.
			if(Hidden1.Value.Equals("clicked"))
			{
				Hidden1.Value=null;
				JSUtil.OpenDialog(this,"../MrpSource/mater.aspx",680,480,"queryold02");
				return;
			}
			else if(Session["ChooseMaterNo"]!=null)
			{
				// Both picker branches return early, so a pending query flag stays set until a
				// later request.
				TextBox1.Text=Session["ChooseMaterNo"].ToString();
				Session["ChooseMaterNo"]=null;			
				return;
			}
			else
			{
				// The empty grid is bound only on a first load that hits neither picker branch.
				if(! Page.IsPostBack)
				{
					VirtualBind();
				}					
			}

			// 在此处放置用户代码以初始化页面

			if((Session["queryold01"]!=null)&&(Session["queryold01"].Equals("Disp")))
			{
				Session["queryold01"]=null;
				Bind();
			}

		}
		private void VirtualBind()
		{
			DataTable theDataSource = new DataTable();

			string[] array = {"令单形态","令单号码","行号","供需日期","令单原量","令单余量"};
			for(int i=0;i<array.Length;i++)
			{
				theDataSource.Columns.Add(array[i]);
			}
			DataGridPro1.DataSource = theDataSource;
			DataGridPro1.DataBind();
		}

		private void Bind()
		{
			// Connection, adapter and command are local to each call; nothing is kept in fields.
			string strConnection= System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];
			System.Data.SqlClient.SqlConnection theSqlConnection = new System.Data.SqlClient.SqlConnection(strConnection);
			theSqlConnection.Open();	
			
			System.Data.SqlClient.SqlDataAdapter theSqlDataAdapter = new System.Data.SqlClient.SqlDataAdapter();
			DataTable theDataTable = new DataTable();
			System.Data.SqlClient.SqlCommand theSqlSelectCommand = new System.Data.SqlClient.SqlCommand("[pr_queryold0201]", theSqlConnection);
			theSqlSelectCommand.CommandType = System.Data.CommandType.StoredProcedure;
			theSqlDataAdapter.SelectCommand = theSqlSelectCommand;


			// Declared VarChar(20), so a longer entry is cut to 20 characters when sent.
			System.Data.SqlClient.SqlParameter parameterid=theSqlSelectCommand.Parameters.Add("@id",SqlDbType.VarChar,20);
			parameterid.Value = TextBox1.Text.Trim();
			
			
			theSqlSelectCommand.Parameters.Add("@Y1",SqlDbType.Char,1);
			theSqlSelectCommand.Parameters.Add("@Y2",SqlDbType.Char,1);
			theSqlSelectCommand.Parameters.Add("@Y3",SqlDbType.Char,1);
			theSqlSelectCommand.Parameters.Add("@Y4",SqlDbType.Char,1);
			theSqlSelectCommand.Parameters.Add("@Y5",SqlDbType.Char,1);
			theSqlSelectCommand.Parameters.Add("@Y6",SqlDbType.Char,1);
			// Selected gives 'Y', unselected 'N'; e.g. with items 0 and 2 selected, @Y1='Y',
			// @Y2='N', @Y3='Y'.
			for (int i=1;i<=this.CheckBoxList1.Items.Count;i++)
			{
				if(this.CheckBoxList1.Items[i-1].Selected)
					theSqlSelectCommand.Parameters[string.Format("@Y{0}",i.ToString())].Value ='Y';
				else
					theSqlSelectCommand.Parameters[string.Format("@Y{0}",i.ToString())].Value ='N';
			}
			try
			{
				// The connection is opened by hand. Fill leaves an open connection open, so it
				// is closed here after a successful fill.
				theSqlDataAdapter.Fill(theDataTable);
				theSqlConnection.Close();
			}
			catch(Exception systemex)
			{
				JSUtil.Alert(this, systemex.ToString());
				// On failure the connection is closed and the exception text alerted, and the grid
				// is not rebound.
				theSqlConnection.Close();
				return;
			}
		
		
			foreach(DataRow theDataRow in theDataTable.Rows)
			{
				// Codes 6, 7, 0, 2, 1 and 3 become display labels; any other code, such as 4,
				// becomes null.
				switch ( theDataRow["令单形态"].ToString())
				{
					case "6":
						theDataRow["令单形态"] = "产销计划";
						break;
					case "7":
						theDataRow["令单形态"] = "销售订单";
						break;                       
					case "0":
						theDataRow["令单形态"] = "生产订单";
						break;
					case "2":
						theDataRow["令单形态"] = "委外令单";
						break;
					case "1":
						theDataRow["令单形态"] = "采购订单";
						break;
					case "3":
						theDataRow["令单形态"] = "锁定令单";
						break;
					default:
						theDataRow["令单形态"] = null;
						break;
				}
			}

			DataGridPro1.DataSource = theDataTable;
			DataGridPro1.DataBind();
		}

		/// <summary>
		/// Runs at Init on every request: it turns selection off, fixes the layout and adds one
		/// bound column per field. Those names must match the procedure's result columns and
		/// VirtualBind's table.
		/// </summary>
		private void queryold02_Init(object sender, System.EventArgs e)
		{
			this.DataGridPro1.bAllowMultiSelection=false;
			this.DataGridPro1.bAllowSelection =false;

			this.DataGridPro1.Top=80;
			this.DataGridPro1.Height=0;
			this.DataGridPro1.Align=DataGridPro.GridAlign.Bottom;

			System.Web.UI.WebControls.BoundColumn theBoundColumn;
			string[] DataFields ={"令单形态","令单号码","行号","供需日期","令单原量","令单余量"};
			for(int i=0;i<DataFields.Length;i++)
			{
				theBoundColumn = new System.Web.UI.WebControls.BoundColumn();
				theBoundColumn.HeaderText = DataFields[i];
				theBoundColumn.DataField = DataFields[i];
				this.DataGridPro1.theDataGrid.Columns.Add(theBoundColumn);

			}
		}
	}
}
