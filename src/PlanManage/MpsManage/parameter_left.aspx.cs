/*
 * Lists, in a single-select grid, the items whose 物料档案_控制档案.计划方法 is 'MPS' and whose 计划员 matches
 * the logged-in user's 用户帐号. Selecting an item hands it to the right-hand frame. Init builds five
 * bound columns, each with a DataField equal to its header text, so the query's column names must
 * match those headers. On the first load the page wires the connection and adapter, fills the
 * table 基本档案 and binds it; if the fill fails, the page only shows an alert and skips binding.
 * Selecting a row stores its first cell in Session["DataGridSelection"] and submits the
 * frame_right form, where parameter_right picks the value up.
 */
namespace brametra.PlanManage.MpsManage
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using System.Configuration;
    using brametra.CustomControl;
	
	/// <summary>
	/// parameter 的摘要说明。
	/// </summary>
	public class parameter_left : System.Web.UI.Page
	{
        protected brametra.CustomControl.DataGridPro DataGridPro1;
	

        #region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit (e);
		}
		
		/// <summary>
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
            this.Load += new System.EventHandler(this.Page_Load);
            this.Init += new System.EventHandler(this.parameter_left_Init);
        }
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
		    if(Session["uid"]==null||Session["uid"].ToString()=="")
		    {
		        Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
		        Response.End();
		    }
			// The database is queried only on the first request; postbacks skip the query.
			if(!IsPostBack)
			{
				PrepareSqlOperation();
				try
				{
					BaseTable();
				}
				catch(System.Exception exp)
				{
					JSUtil.Alert(this,exp.Message.ToString());
					return;
				}
			
				Show();
			}
			// The handler is attached on every request, postbacks included, because event wiring
			// does not carry over from one request to the next.
			DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			
        }




        /// <summary>
        /// PrepareSqlOperation points all four commands at this one connection and plugs them into
        /// the adapter; only the select command is given SQL here.
        /// </summary>
        protected System.Data.SqlClient.SqlCommand theSqlSelectCommand=new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlInsertCommand=new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlDeleteCommand=new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlUpdateCommand=new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlConnection theSqlConnection = new System.Data.SqlClient.SqlConnection();
		protected System.Data.SqlClient.SqlDataAdapter theSqlDataAdapter=new System.Data.SqlClient.SqlDataAdapter();
		protected System.Data.DataSet theDataSet=new System.Data.DataSet();
		
		private void PrepareSqlOperation()//准备数据存取所需的.Net Framework数据提供程序
		{
			theSqlConnection.ConnectionString=ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];
			theSqlSelectCommand.Connection=theSqlConnection;
			theSqlInsertCommand.Connection=theSqlConnection;
			theSqlDeleteCommand.Connection=theSqlConnection;
			theSqlUpdateCommand.Connection=theSqlConnection;
		
			theSqlDataAdapter.SelectCommand=theSqlSelectCommand;
			theSqlDataAdapter.InsertCommand=theSqlInsertCommand;
			theSqlDataAdapter.DeleteCommand=theSqlDeleteCommand;
			theSqlDataAdapter.UpdateCommand=theSqlUpdateCommand;
		}

		private void BaseTable()
		{
			//输出所有使用MPS方法的物料
			theSqlSelectCommand.CommandText = "SELECT 物料档案_基本档案.物料编号, 物料档案_基本档案.物料名称,物料档案_基本档案.物料规格, 物料档案_基本档案.物料序号,"+
					"物料档案_基本档案.商品代码 FROM 物料档案_基本档案 INNER JOIN 物料档案_控制档案 ON 物料档案_基本档案.物料编号 = "+
					"物料档案_控制档案.物料编号 INNER JOIN 基础信息_员工编号 ON 物料档案_基本档案.计划员 = 基础信息_员工编号.员工编号  WHERE"+
					" (物料档案_控制档案.计划方法 = 'MPS') AND (基础信息_员工编号.用户帐号 = @uid) ORDER BY 物料档案_基本档案.物料编号 ";
			// Parameters are cleared first so that a repeated call does not add a second @uid.
			theSqlSelectCommand.Parameters.Clear();
			theSqlSelectCommand.Parameters.Add(new SqlParameter("@uid",Session["uid"].ToString()));
			
			try
			{
				// Fill opens and closes a closed connection by itself, and it puts the rows in a
				// table named 基本档案, which Show reads by that name.
				theSqlDataAdapter.Fill(theDataSet,"基本档案");
			}
			catch
			{
				// The real error is replaced by a fixed message, which Page_Load catches and shows
				// as an alert.
				throw new Exception("[物料档案_基本档案]取数据不成功,请和系统管理员联系");
			}

		}

		private void Show()
		{
			DataGridPro1.DataSource = theDataSet.Tables["基本档案"];
			DataGridPro1.DataBind();
		}

		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, System.Boolean[] arr_bSelection, int iMouseClickedRowIndex)
		{
			// With nothing selected, the stored selection is removed, and the right frame is not
			// resubmitted.
			if (DataGridPro1.SelectedItemCount == 0)
			{
				Session.Remove("DataGridSelection");
				return;
			}
			int index;
			string m_strMtrlExNo;
			index = DataGridPro1.GetFirstSelectedItemIndex();

			// Cell 0 is the 物料编号 column, the first header built in Init, so the item key is what
			// gets passed on.
			m_strMtrlExNo = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[index].Cells[0]);
			Session.Add("DataGridSelection",m_strMtrlExNo);
			// Submitting the right frame's form makes that page post back and read the session
			// value.
			JSUtil.SubmitForm(this,"parent.frames[\"frame_right\"].parameter_right");

		}

		private void parameter_left_Init(object sender, System.EventArgs e)
		{
			// Each name serves as both the header and the DataField, so it must equal a column
			// name returned by BaseTable.
			string[] headerTextArray = {"物料编号",
										   "物料名称",
										   "物料规格",
										   "物料序号",
										   "商品代码"
									   };

			DataGridPro1.Align = DataGridPro.GridAlign.Full;
			DataGridPro1.Attributes.CssStyle["backgroundColor"]="red";
			// Single selection means GetFirstSelectedItemIndex returns the only selected row.
			DataGridPro1.bAllowMultiSelection = false;
			for(int i=0;i<=headerTextArray.GetUpperBound(0);i++)
			{
				System.Web.UI.WebControls.BoundColumn boundColumn = new System.Web.UI.WebControls.BoundColumn();
				boundColumn.HeaderText = headerTextArray[i];
				boundColumn.DataField = headerTextArray[i];
				DataGridPro1.theDataGrid.Columns.Add(boundColumn);
			}
		}
	}
}
