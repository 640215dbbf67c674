/*
 * Lists one customer's sales order lines in the main frame of a two-frame picker and turns grid
 * clicks into Session values that the top frame reads. Grid columns are added in the Init handler;
 * Page_Load binds rows on the first request and then serves toolbar requests passed through
 * Session["Event"]. ShowAll queries the database and keeps the result in ViewState["tblShowBom"],
 * which ShowSearchResult filters without a new query. A click stores the order number and line
 * number in Session["Selection"] and submits the top frame; a double click writes them to
 * Session["SalesOrder2ID"] and closes the window.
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
	/// salesorder2_choose_main 的摘要说明。
	/// </summary>
	public class salesorder2_choose_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Built per page instance from the BrametraSqlConnectionString app setting; ShowAll opens
		/// and closes it around each fill.
		/// </summary>
		protected SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 用户检查
			if(Session["uid"]==null||Session["uid"].ToString()=="")
			{	
				// Without a logged-in uid the request is sent to the login page and processing
				// stops here.
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			// 初始化事件处理当前页面
			DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			// Both grid handlers are attached on every request, postbacks included, because the
			// page object and its delegates are rebuilt each time.
			DataGridPro1.OnDblClick	+= new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(this.DataGridPro1_OnDblClick);

			if(!IsPostBack)
			{
				DataGridPro1.szColumnsWidth = "80,80,150,150,80";

				// The empty schema is bound first; if Session["strWhere"] is missing, ShowAll
				// returns and that empty grid stays.
				DataGridPro_Init();
				ShowAll();
			}

			// 响应菜单工具条的请求

			if(Session["Event"]!=null)
				switch(Session["Event"].ToString())
				{				
					case "ShowAll":
						ShowAll();
						// Cleared once handled so a later postback does not repeat the same
						// action.
						Session["Event"]=null;
						break;
					case "Search":
						ShowSearchResult();	// 不需要再访问数据库，直接取上次保存的Table来获得结果		
						Session["Event"]=null;
						break;
				}
		}

		private void DataGridPro_Init()
		{
			// TOP 0 returns no rows but still yields the column names, so the grid can show its
			// headers before any data arrives.
			System.String strPro = "select top 0";

			strPro+="    销售订单_订单子表.销售订单号 ,";
			strPro+=" 	销售订单_订单子表.行号 AS 销售订单行号 ,";
			strPro+=" 	基础信息_订单子表.物料编号 ,";
			strPro+=" 	销售订单_订单子表.销售单位 ,";
			strPro+="    销售订单_订单子表.数量 AS 销售订单数量 ,";
			strPro+=" 	销售订单_出货主表.库存数量 AS 出货数量 ,";
			strPro+=" 	销售订单_出货主表.状态 ";
			strPro+="    FROM  销售订单_订单子表 ";

			DBZenberia theDBZenberia = new DBZenberia();
			try
			{
			// 根据查询条件串和指定的字段名执行查询
			theDBZenberia.ExecuteSelectCommand(strPro,"销售订单_订单子表");
			}
			catch
			{
				return;
			}
			DataTable dtShow = theDBZenberia.theDataSet.Tables["销售订单_订单子表"];

			DataGridPro1.DataSource= dtShow;
			DataGridPro1.DataBind();
		}


		private void ShowAll()
		{
			// Session["strWhere"] supplies the customer; without it nothing is queried and
			// ViewState["tblShowBom"] is not set, so a later search also does nothing.
			if(Session["strWhere"]==null)
				return;

			string[] arr_fldsColumnName = new string[] {
				"销售订单号","行号 AS 销售订单行号","物料编号",
				"销售单位","数量 AS 销售订单数量","库存数量 AS 出货数量",
				"状态"};

			SqlDataAdapter dsCMD = new SqlDataAdapter();
			SqlCommand sqlCMD = new SqlCommand();
			DataSet theDataSet = new DataSet();
			sqlCMD.Connection = sqlConnection1;
			dsCMD.SelectCommand = sqlCMD;

			// The array is joined with commas, e.g. "select 销售订单号,行号 AS 销售订单行号,物料编号,…"; the AS
			// aliases make the result names match the DataField values set in the Init handler.
			sqlCMD.CommandText = "select " + arr_fldsColumnName[0].ToString();
			for (int i = 1; i <= arr_fldsColumnName.GetUpperBound(0); i++)
			{
				sqlCMD.CommandText += "," + arr_fldsColumnName[i].ToString();
			}
			sqlCMD.CommandText += " FROM  销售订单_订单子表  where (客户编号=@CustomerID and (状态 not in( 'NA','CL' )))";
			// The customer value is passed as a parameter, taken from Session["strWhere"] through
			// GNUtil.GetPrePrefix.
			sqlCMD.Parameters.Add(new SqlParameter("@CustomerID", GNUtil.GetPrePrefix(Session["strWhere"].ToString())));

			// Close comes first because SqlConnection.Open throws if the connection is already
			// open, while Close on a closed one does nothing.
			sqlConnection1.Close();
			sqlConnection1.Open(); 
			dsCMD.Fill(theDataSet);
			DataTable dtShow = theDataSet.Tables[0];
			sqlConnection1.Close();

			// OP and SH get a readable suffix for display, e.g. "SH" becomes "SH.出货未完"; any other
			// code is shown unchanged.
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
			// The relabeled table is what gets saved, so later searches match the text the user
			// sees.
			ViewState.Add("tblShowBom",dtShow);


		}


		private void DataGridPro1_OnSelectionChanged(ref  System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			// 服务器端响应请求，需要三个参数，具体函数注释参考BrameTra.Web.UI.WebControls.DataGridPro源代码
			int iSelectedItemIndex = DataGridPro1.GetFirstSelectedItemIndex(); 
			// 销售订单号和销售订单行号，如果选择多条，只取第一条
			System.String[] arr_strSOle ;
			arr_strSOle = new String[2];

			// -1 means nothing is selected; a null Session["Selection"] makes the top frame
			// disable 确定 when it reloads.
			if (iSelectedItemIndex == -1 )
			{
				// 取消选择则返回-1
				Session["Selection"]=null;
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].salesorder2_choose_top");
			}
			else
			{
				// Cells 0 and 1 hold 销售订单号 and 销售订单行号 because of the column order added in Init;
				// an empty cell renders as "&nbsp;", so stripping it leaves an empty string.
				arr_strSOle[0] = DataGridPro1.theDataGrid.Items[iSelectedItemIndex].Cells[0].Text;
				arr_strSOle[0] =arr_strSOle[0].Replace("&nbsp;","");
				arr_strSOle[1] = DataGridPro1.theDataGrid.Items[iSelectedItemIndex].Cells[1].Text;
				arr_strSOle[1] =arr_strSOle[1].Replace("&nbsp;","");
				Session.Add("Selection",arr_strSOle);

				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].salesorder2_choose_top");
			}
		}

		private void DataGridPro1_OnDblClick(ref  System.Web.UI.WebControls.DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
		{
			// 服务器端响应请求，需要三个参数，具体函数注释参考BrameTra.Web.UI.WebControls.DataGridPro源代码
			int iSelectedItemIndex = iMouseDblClickedRowIndex; 

			// The double-clicked row is used directly, bypassing the selection, and the pair goes
			// straight to Session["SalesOrder2ID"], the key that 确定 in the top frame also fills.
			System.String[] arr_strSOle ;
			arr_strSOle = new String[2];
			arr_strSOle[0] = DataGridPro1.theDataGrid.Items[iSelectedItemIndex].Cells[0].Text.Trim().ToString();
			arr_strSOle[0] =arr_strSOle[0].Replace("&nbsp;","");
			arr_strSOle[1] = DataGridPro1.theDataGrid.Items[iSelectedItemIndex].Cells[1].Text.Trim().ToString();
			arr_strSOle[1] =arr_strSOle[1].Replace("&nbsp;","");
			Session.Add("SalesOrder2ID",arr_strSOle);

			// 输出EXECUTE脚本段 
			System.Text.StringBuilder strExecSubmit = new System.Text.StringBuilder();

			strExecSubmit.Append("window.returnValue='SubmitForm';\n");	// 加载当前窗口提交事件
			strExecSubmit.Append("window.parent.close()");

			JSUtil.ExecuteStartup(this,strExecSubmit.ToString());     
		}

		/// <summary>
		/// Rows are removed from a copy, so the table saved in ViewState stays whole for further
		/// searches.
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
					// A row is kept if any column's text contains the key; the test is
					// case-sensitive, and an empty key matches at index 0, so it keeps every row.
					if(dtSearch.Rows[i][j].ToString().IndexOf(strSearchKey) != -1)
					{
						bExist = true;
						break;
					}
				}
				// 一条记录匹配完之后才作删除处理
				if(bExist == false)
				{
					// After RemoveAt the next row moves into index i, so i steps back; e.g. with
					// rows A, B and C, B is removed at i=1, i returns to 0, and the loop then
					// tests C at index 1.
					dtSearch.Rows.RemoveAt(i);
					i--;
				}
			}

			DataGridPro1.DataSource = dtSearch;
			DataGridPro1.DataBind();
		}


		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			// 设计器支持所必需的
			InitializeComponent();
			// InitializeComponent must run before base.OnInit, which raises Init; otherwise the
			// column-building Init handler would be attached too late.
			base.OnInit(e);

		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new EventHandler(salesorder2_choose_main_Init);

		}
		#endregion

		/// <summary>
		/// Runs on every request, before Page_Load binds data; each DataField equals its header, so
		/// the bound table must carry columns with exactly these names.
		/// </summary>
		private void salesorder2_choose_main_Init(object sender, EventArgs e)
		{			
			System.Web.UI.WebControls.BoundColumn  theBoundColumn;
			
			string[] arr_strFldsShow = new string[]
				                           {
											   "销售订单号",
											   "销售订单行号",
											   "物料编号",
											   "销售单位",
											   "销售订单数量",
											   "出货数量",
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
