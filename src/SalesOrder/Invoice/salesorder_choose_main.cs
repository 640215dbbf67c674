/*
 * Lists open shipment orders in the main frame of an order picker and passes the clicked order
 * number to the top frame through Session. Columns are added during Init; Page_Load binds all rows
 * on the first request and then serves the Session["Event"] values "ShowAll" and "Search". ShowAll
 * saves its result in ViewState["tblShowBom"], which ShowSearchResult filters without a new query.
 * A click stores the order number in Session["Selection"]; a double click writes
 * Session["SalesOrderID"] and closes the window.
 */
namespace brametra.SalesOrder.Invoice
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using brametra.CustomControl;
	using System.Data.SqlClient;

	/// <summary>
	/// salesorder_choose_main 的摘要说明。
	/// </summary>
	public class salesorder_choose_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Opened and closed around each fill in ShowAll.
		/// </summary>
		protected SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		#region 自定义方法

		private void ShowAll()
		{

			SqlDataAdapter dsCMD = new SqlDataAdapter();
			SqlCommand sqlCMD = new SqlCommand();
			DataSet theDataSet = new DataSet();
			sqlCMD.Connection = sqlConnection1;
			dsCMD.SelectCommand = sqlCMD;

			// DATENAME(mm, …) gives the month's name rather than its number, so 单据日期 becomes year,
			// month name and day joined by '-'; 客户信息 joins code and short name, e.g. "C01,ABC".
			string[] arr_fldsColumnName = new string[] {
				"销售订单号",				"DATENAME(yyyy, 单据日期) + '-' + DATENAME(mm, 单据日期) + '-' + DATENAME(day,单据日期)  AS  单据日期",
				"基础信息_客户档案.客户编号+','+基础信息_客户档案.客户简称  as  客户信息",				"销售订单_出货主表.状态"
			};
			// Each alias or bare column must match a DataField set in the Init handler;
			// 销售订单_出货主表.状态, for example, comes back named 状态.
			sqlCMD.CommandText = "select " + arr_fldsColumnName[0].ToString();
			for (int i = 1; i <= arr_fldsColumnName.GetUpperBound(0); i++)
			{
				sqlCMD.CommandText += "," + arr_fldsColumnName[i].ToString();
			}
			// Only rows whose 销售类型 starts with 'O' and whose 状态 is OP or SH are listed, and the
			// inner join drops orders with no matching 基础信息_客户档案 record.
			sqlCMD.CommandText += string.Format(" FROM  销售订单_出货主表  INNER JOIN   基础信息_客户档案  ON  基础信息_客户档案.客户编号= 销售订单_出货主表.客户编号    where( (substring(销售订单_出货主表.销售类型,1,1)) = 'O'  and ( 销售订单_出货主表.状态 in ('OP','SH') ))");

			// Close first, since SqlConnection.Open throws on a connection that is already open.
			sqlConnection1.Close();
			sqlConnection1.Open(); 
			dsCMD.Fill(theDataSet);
			DataTable dtShow = theDataSet.Tables[0];
			sqlConnection1.Close();

			// The query admits only the codes OP and SH, which are the two relabeled here for
			// display.
			for(int i=0;i<dtShow.Rows.Count;i++)
				if(dtShow.Rows[i]["状态"].ToString() =="OP")
				{
					dtShow.Rows[i]["状态"]="OP.已审核";
				}
				else if(dtShow.Rows[i]["状态"].ToString() == "SH")
				{
					dtShow.Rows[i]["状态"]="SH.出货未完";
				}



			DataGridPro1.DataSource= dtShow;
			DataGridPro1.DataBind();
			ViewState.Add("tblShowBom",dtShow);
}
		private void DataGridPro1_OnSelectionChanged(ref  System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			// 服务器端响应请求，需要三个参数，具体函数注释参考BrameTra.Web.UI.WebControls.DataGridPro源代码
			int iSelectedItemIndex = DataGridPro1.GetFirstSelectedItemIndex(); 
			// 销售订单号，如果选择多条，只取第一条
			System.String strSO;

			// -1 clears the selection, so the top frame leaves 确定 disabled after it is submitted
			// and reloads.
			if (iSelectedItemIndex == -1 )
			{
				// 取消选择则返回-1
				Session["Selection"]=null;
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].salesorder_choose_top");
			}
			else
			{
				strSO = DataGridPro1.theDataGrid.Items[iSelectedItemIndex].Cells[0].Text;
				// Empty grid cells render as "&nbsp;", which is stripped so an empty cell gives an
				// empty string.
				strSO = strSO.Replace("&nbsp;","");
				Session.Add("Selection",strSO);

				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].salesorder_choose_top");
			}
		}

		private void DataGridPro1_OnDblClick(ref  System.Web.UI.WebControls.DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
		{
			// 服务器端响应请求，需要三个参数，具体函数注释参考BrameTra.Web.UI.WebControls.DataGridPro源代码
			int iSelectedItemIndex = iMouseDblClickedRowIndex; 

			System.String strSO;
			// Trim removes surrounding whitespace only; the "&nbsp;" of an empty cell is removed
			// by the next line.
			strSO = DataGridPro1.theDataGrid.Items[iSelectedItemIndex].Cells[0].Text.Trim().ToString();
			strSO = strSO.Replace("&nbsp;","");
			// Written straight to the key that 确定 fills from Session["Selection"], so a double
			// click acts as select plus confirm.
			Session.Add("SalesOrderID",strSO);

			// 输出EXECUTE脚本段 
			System.Text.StringBuilder strExecSubmit = new System.Text.StringBuilder();

			strExecSubmit.Append("window.returnValue='SubmitForm';\n");	// 加载当前窗口提交事件
			strExecSubmit.Append("window.parent.close()");

			JSUtil.ExecuteStartup(this,strExecSubmit.ToString());     
		}

		/// <summary>
		/// Filters a copy of the saved table so it stays whole for later searches; a row stays if
		/// any column's text contains the key, compared case-sensitively, and an empty key keeps
		/// every row.
		/// </summary>
		private void ShowSearchResult()
		{
			// 检查是否有保存好的清单
			if(ViewState["tblShowBom"]==null)
				return;
			// 提取清单内容
			DataTable dtSearch = ((DataTable)ViewState["tblShowBom"]).Copy();
			
			string strSearchKey = null;
			bool bExist = false; // 匹配之后的标记状态

			if(Session["EventArg"]!=null)
				strSearchKey = Session["EventArg"].ToString();

			for(int i = 0; i < dtSearch.Rows.Count;i++)
			{
				bExist = false;
				for(int j = 0; j < dtSearch.Columns.Count;j++)
				{
					if(dtSearch.Rows[i][j].ToString().IndexOf(strSearchKey) != -1)
					{
						bExist = true;
						break;
					}
				}
				// 一条记录匹配完之后才作删除处理
				if(bExist == false)
				{
					// Step back because the following row shifts into index i; with rows A, B and
					// C and B removed at i=1, C is tested next at index 1.
					dtSearch.Rows.RemoveAt(i);
					i--;
				}
			}

			DataGridPro1.DataSource = dtSearch;
			DataGridPro1.DataBind();
		}

		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 用户检查
			if(Session["uid"]==null||Session["uid"].ToString()=="")
			{	
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			// 初始化事件处理当前页面
			DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			DataGridPro1.OnDblClick	+= new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(this.DataGridPro1_OnDblClick);
		

			// There is no schema pre-bind on this page; ShowAll runs directly on the first
			// request.
			if(!IsPostBack)
			{
				DataGridPro1.szColumnsWidth = "80,80,150,150,80";

				ShowAll();
			}

			// 响应菜单工具条的请求

			if(Session["Event"]!=null)
				switch(Session["Event"].ToString())
				{				
					case "ShowAll":
						ShowAll();
						// Cleared once handled so the next postback does not repeat it.
						Session["Event"]=null;
						break;
					case "Search":
						ShowSearchResult();	// 不需要再访问数据库，直接取上次保存的Table来获得结果		
						Session["Event"]=null;
						break;
				}
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			// 设计器支持所必需的
			InitializeComponent();
			// The Init handler is attached by InitializeComponent before base.OnInit raises Init.
			base.OnInit(e);

		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new EventHandler(salesorder_choose_main_Init);

		}
		#endregion

		/// <summary>
		/// Runs on every request before Page_Load. Column order sets the cell indexes, so 销售订单号
		/// must stay first for the click handlers that read Cells[0].
		/// </summary>
		private void salesorder_choose_main_Init(object sender, EventArgs e)
		{			
			System.Web.UI.WebControls.BoundColumn  theBoundColumn;
			
			string[] arr_strFldsShow = new string[]
				                           {
											   "销售订单号",
											   "单据日期",
											   "客户信息",
											   "状态"
											
				                           };

			DataGridPro1.Align = DataGridPro.GridAlign.Full;				// DataGridPro对齐方式：垂直
			DataGridPro1.bAllowMultiSelection = false;						// 是否允许多行选择（包含复选框选择和点选的判断）

			// 循环添加所有字段名作为表单的各个列标题，仅支持所有列宽相等排列
			for(int icounter=0;icounter<=arr_strFldsShow.GetUpperBound(0);icounter++)
			{
				theBoundColumn = new BoundColumn();
				theBoundColumn.HeaderText= arr_strFldsShow[icounter];
				theBoundColumn.DataField = arr_strFldsShow[icounter];
				DataGridPro1.theDataGrid.Columns.Add(theBoundColumn);
			}
		}
	}
}
