/*
 * Material lookup popup. Page_Load takes a select statement and a classification prefix from
 * session, keeps them in ViewState, and runs the query once both are present. Otherwise, on first
 * load, it shows an empty four-column grid. Clicking a row stores the first cell's value in
 * Session["publicMaterID"]. Double-clicking does the same, sets the window's return value and
 * closes the window. The grid columns are built in the Init handler, which runs before Load, so
 * the empty table and the query results both bind to the same four fields.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Web.UI.WebControls;
using System.Configuration;
using System.Web;
using brametra.CustomControl;
//注册客户端事件的命名空间
using System.Web.UI;
using System.Web.UI.HtmlControls;	
namespace brametra.PlanManage.MpsParameter
{
	public class materpublic03 : System.Web.UI.Page
	{
		/* 控件定义 */
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// ====== 双击处理函数注册 ======
			DataGridPro1.OnDblClick += new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(DblClicking);


			// 单、双击选取行 响应函数
			DataGridPro1.functionSelectedIndexChangedEventHandler += new DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);

			// ================

			DataGridPro1.theDataGrid.ToolTip = "双击可选择";


			if (Session["materpublicselect"] != null)
			{
				// Each session value is read once: it is copied to ViewState and the session key
				// is cleared, so later postbacks reuse the select text instead of picking up
				// session data left by another page.
				this.ViewState.Add("materpublicselect",Session["materpublicselect"]);
				Session["materpublicselect"] = null;
			}
			if (Session["materpublic02_materid"] != null)
			{
				this.ViewState.Add("materpublic02_materid",Session["materpublic02_materid"]);
				Session["materpublic02_materid"] = null;
			}
			// Both values are needed to query. The material id entry is then removed, so a
			// postback rebinds only when a new id arrives through session, while the select text
			// stays in ViewState.
			if (this.ViewState["materpublicselect"]!=null  && this.ViewState["materpublic02_materid"]!=null)
			{
				BindData (this.ViewState["materpublic02_materid"].ToString(),this.ViewState["materpublicselect"].ToString());
				this.ViewState.Remove ("materpublic02_materid");
			}
			if(!IsPostBack)
			{
				VirtualBind();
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
			this.Init += new System.EventHandler(this.materpublic03_Init);
		}
		#endregion

		// 显示初始虚结果集
		private void VirtualBind()
		{
			// 定义数据集
			string[] columns = {"物料编号", "物料名称", "物料规格", "供应形态"};

			DataTable dt = new DataTable();
			for(int i=0;i<=columns.GetUpperBound(0);i++) 
			{
				dt.Columns.Add(columns[i], typeof(string));
			}
			
			// 结果集绑定
			DataGridPro1.DataSource = dt;
			DataGridPro1.DataBind();
		}

		// 双击处理函数
		private void DblClicking(ref DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
		{
            // Both guards return silently when nothing is selected, so a double-click on an empty
            // grid never reaches Items.
            if (DataGridPro1.SelectedItemCount == 0)
            {
                return;
            }
            if (DataGridPro1.GetFirstSelectedItemIndex() == -1)
            {
                return;
            }
			// The first cell holds the material number, following the column order built in
			// materpublic03_Init.
			string code = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex].Cells[0]);
			this.Session.Add("publicMaterID",code);
			// window.returnValue has to be set before CloseWindow, since the window is gone
			// afterwards.
			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
			JSUtil.CloseWindow(this);
		}

		#region 单、双击选取行响应函数
		// 响应单、双击事件处理函数
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			if (DataGridPro1.SelectedItemCount == 0)
				return;
			if(DataGridPro1.GetFirstSelectedItemIndex() == -1)
				return;

			string code = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[iMouseClickedRowIndex].Cells[0]);
			Session.Add("publicMaterID",code);

			return;
		}
		#endregion

		#region 自定义功能子程序
		public void BindData(string Type,string Select)
		{
			// 1.创建连接
			SqlConnection sqlConn = new SqlConnection(ConfigurationSettings.AppSettings["brametraSqlConnectionString"]);
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = sqlConn;
			sqlConn.Open();
			// 3.给SQLCommand对象的CommandText属性设定一个连接字符串和select语句
			cmd.CommandText = Select +  " AND  物料档案_基本档案.物料分类 like @Type + '%' ORDER BY 物料档案_基本档案.物料编号";
			cmd.Parameters.Add("@Type", SqlDbType.NVarChar).Value = Type;
			try
			{
				// The reader is bound directly, so the connection stays open until DataBind has
				// read every row.
				DataGridPro1.DataSource = cmd.ExecuteReader();
				// 4.使用SqlDataReader的对象操作行内容
				DataGridPro1.DataBind();
			}
			catch (Exception ex)
			{
				sqlConn.Close();
				JSUtil.Alert(this, ex.ToString());
				return;
			}
			sqlConn.Close();
		}
		#endregion 

		private void materpublic03_Init(object sender, System.EventArgs e)
		{
			// 参数设置
			DataGridPro1.Align = DataGridPro.GridAlign.Full;

			// 定义数据集
			string[] columns = {"物料编号", "物料名称", "物料规格", "供应形态"};

			// 表格头
			BoundColumn bc;
			// GetUpperBound(0) is 3 for four headings, so four bound columns are added, each bound
			// to the data field named like its heading; query column names must match these
			// headings.
			for(int i=0;i<=columns.GetUpperBound(0);i++) 
			{
				bc = new BoundColumn();
				bc.HeaderText = columns[i];
				bc.DataField = columns[i];
				DataGridPro1.theDataGrid.Columns.Add(bc);
			}
		}
	}
}
