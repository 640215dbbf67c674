/*
 * Grid frame listing forecast versions and material numbers. The first load binds an empty
 * two-column table. On postbacks, Page_Load checks two one-shot session keys: a saved version
 * lists every material of that version, and a start/end/version array lists materials in that
 * range. Clicking a row stores its version and material and submits the create03 form in frame03.
 */
namespace brametra.PlanManage.MpsSource
{
	using System;
	using System.Data;
	using System.Web;
	using System.Data.SqlClient;
	using brametra.CustomControl;
	using System.Web.UI.WebControls;

	/// <summary>
	/// 需求MPS-生产计划-生产计划-反向BOM指定的件数.aspx 的摘要说明。
	/// </summary>
	public class create02 : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			DataGridPro1.functionSelectedIndexChangedEventHandler +=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			// Binding an empty table on first load shows the headers with no rows.
			if (!IsPostBack)
			{
				VirtualBind();
			}
			else
			{
				// The saved-version key is checked first, so if both keys are set only DisplayAll
				// runs and the range array stays in session for a later postback.
				if (Session["Version_create03"] != null)  //执行“保存”操作后，重绑数据网格DataGridPro1，显示指定预测版本对应到所有物料的产品预测数据
				{
					string strVersion = Session["Version_create03"].ToString();  
					Session["Version_create03"] = null;  //清空Session["Version",以备下次使用
					DisplayAll(strVersion);  
				}
				else if(Session["MaterVersionArray_create0401"] != null)
				{
					string[] Condition = (string[])Session["MaterVersionArray_create0401"];
					Session["MaterVersionArray_create0401"] = null;
					DisplaySelect(Condition);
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
			// base.OnInit raises Init, so create02_Init must be attached by InitializeComponent
			// before this call.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.create02_Init);

		}
		#endregion

		/// <summary>
		/// 虚拟绑定数据网格
		/// </summary>
		private void VirtualBind()
		{          
			DataTable Table = new DataTable();
			Table.Columns.Add("预测版本",typeof(string));  
			Table.Columns.Add("物料编号",typeof(string));
			DataGridPro1.DataSource = Table; 
			DataGridPro1.DataBind();
		}
		
		/// <summary>
		/// 显示产品预测对应的所有物料
		/// </summary>
		private void DisplayAll(string version)
		{
			if(version == null)
				return;
			SqlConnection myConnection = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			SqlCommand myCommand = new SqlCommand(null,myConnection);
			myConnection.Open(); 
			try
			{
				myCommand.Parameters.Add("@version",SqlDbType.Char,9);
				myCommand.Parameters["@version"].Value =version;
				// DISTINCT leaves one row per version and material pair, however many forecast
				// rows share it.
				myCommand.CommandText = "SELECT DISTINCT 预测版本, 物料编号 FROM 计划管理_产品预测 WHERE 预测版本 = @version";
				DataGridPro1.DataSource= myCommand.ExecuteReader();  //执行数据填充
				DataGridPro1.DataBind();
			}
			catch(System.Exception ee)
			{
				// Only failures after the connection opens are turned into an alert, which carries
				// the full exception text.
				JSUtil.Alert(this,"取数据不成功!\n"+ee.ToString());
			}
			myConnection.Close();
		}

		private void DisplaySelect(string[] condition)
		{
			SqlConnection myConnection = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			SqlCommand myCommand = new SqlCommand(null,myConnection);
			myConnection.Open(); 
			try
			{
				myCommand.Parameters.Add("@version",SqlDbType.Char,9);
				myCommand.Parameters.Add("@startid",SqlDbType.Char,20);
				myCommand.Parameters.Add("@endid",SqlDbType.Char,20);
				// The array needs at least three elements: index 0 is the start material, 1 the
				// end and 2 the version. BETWEEN includes both ends, so start "A100" and end
				// "A200" also list A100 and A200.
				myCommand.Parameters["@startid"].Value =condition[0];
				myCommand.Parameters["@endid"].Value =condition[1];
				myCommand.Parameters["@version"].Value =condition[2];
				myCommand.CommandText = "SELECT DISTINCT 预测版本, 物料编号 FROM 计划管理_产品预测 WHERE 预测版本 = @version and (物料编号 between @startid AND @endid)";
				DataGridPro1.DataSource= myCommand.ExecuteReader();  //执行数据填充
				DataGridPro1.DataBind();
			}
			catch(System.Exception ee)
			{
				JSUtil.Alert(this,"取数据不成功!\n"+ee.ToString());
			}
			myConnection.Close();
		}
		/// <summary>
		/// 当DataGridPro1水平滚动条选择状态变化时，将所选产品预测存储起来，并跳转到create03对话框
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			string[] ChoosedData = new string[2];  //定义变量，存储选择的数据
			if (DataGridPro1.SelectedItemCount == 0)//没有数据被选
				return;   

			else
			{
				// The clicked index is reduced modulo the grid's page size to address the current
				// page; cell 0 is the version and cell 1 the material number.
				ChoosedData[0] = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[iMouseClickedRowIndex%DataGridPro1.theDataGrid.PageSize].Cells[0]) ;  //获得预测版本值
				ChoosedData[1] = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[iMouseClickedRowIndex%DataGridPro1.theDataGrid.PageSize].Cells[1]) ;  //获得物料编号值
				this.ViewState.Add("ChooseId",ChoosedData);
				Session.Add("content_create02",ChoosedData);  
				JSUtil.SubmitForm(this,"top.frames[\'frame03\'].create03");  
			}
		}
		
		private void create02_Init(object sender, System.EventArgs e)
		{
			// Columns are built on every request because the page is recreated each time; their
			// DataField names must match every query and VirtualBind's table.
			DataGridPro1.DisplayArrowMark = true;
			DataGridPro1.Align = DataGridPro.GridAlign.Full;
			BoundColumn myColumn = new BoundColumn();
			myColumn.HeaderText = "预测版本"; myColumn.DataField = "预测版本";
			DataGridPro1.theDataGrid.Columns.Add(myColumn);
			myColumn = new BoundColumn();
			myColumn.HeaderText = "物料编号"; myColumn.DataField = "物料编号";
			DataGridPro1.theDataGrid.Columns.Add(myColumn);
		}
	}
}
