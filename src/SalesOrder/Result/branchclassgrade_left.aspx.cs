/*
 * Lists the distinct year, department number and product code combinations stored in 销售订单_部门商品 in
 * a single-select grid, and uses the chosen row to drive the main, below and top frames. On a
 * first request the grid is filled by ShowAll. On every request, Page_Load attaches the selection
 * handler and then runs EventDealWith, which acts on an Event query value of Delete or ShowAll.
 * Selecting a row copies its three cells into SelectFirstData, SelectSecondData and
 * SelectThirdData. Delete later reads those three boxes as its parameters, so a delete depends on
 * a row having been selected first.
 */
namespace brametra.SalesOrder.Result
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using System.Configuration;
	using System.Web.Security;
	using System.Configuration.Assemblies; 
	using System.Data.SqlTypes;


	/// <summary>
	/// 部门每月的商品折扣表左侧页
	/// </summary>
	public class branchclassgrade_left : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox TextBox3;
		protected System.Web.UI.WebControls.TextBox SelectFirstData;
		protected System.Web.UI.WebControls.TextBox SelectSecondData;
		protected System.Web.UI.WebControls.TextBox SelectThirdData;
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		/// <summary>
		/// One connection per page instance, built from the BrametraSqlConnectionString app
		/// setting; only Delete opens and closes it.
		/// </summary>
		SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		//页面加载事件
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				// Requests whose session has no uid, or an empty one, are sent to the login page
				// before anything else runs.
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
			// The grid is queried only on the first request; later requests requery only when
			// EventDealWith handles Delete or ShowAll.
			if( !IsPostBack) 
			{
				ShowAll();
			}

			// Event subscriptions do not survive between requests, so the handler has to be
			// attached again on every request.
			DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);

			// This runs before the boxes are cleared below, so Delete still sees the key posted
			// with this request.
			EventDealWith();

			// The key is cleared after event handling, so it does not persist on its own; only a
			// fresh selection fills it again.
			SelectFirstData.Text="";
			SelectSecondData.Text="";
			SelectThirdData.Text="";
		}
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
			this.Init += new System.EventHandler(this.branchclassgrade_left_Init);

		}
		#region 处理事件
		private void EventDealWith()
		{
			if(Request.QueryString["Event"] != null)
			{
				switch(Request.QueryString["Event"].ToString())
				{
					case "Delete":
					{
						// Resets the form action to the bare page URL, so the next postback does
						// not resend Event=Delete and repeat the delete.
						JSUtil.ExecuteBlock(this,"branchclassgrade_left.action=\"branchclassgrade_left.aspx\"");

						if(Delete())
						{						
							// After a successful delete, the grid is reloaded and the main and
							// below frames are posted with an empty strLeft, which tells the main
							// page to clear its fields.
							ShowAll();
							
							//清空右侧内容
							JSUtil.ExecuteStartup(this,string.Format("parent.frames[\"frame_main\"].branchclassgrade_main.action=\"branchclassgrade_main.aspx?strLeft={0}\";",""));
							JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].branchclassgrade_main");
                            JSUtil.ExecuteStartup(this,string.Format("parent.frames[\"frame_below\"].branchclassgrade_below.action=\"branchclassgrade_below.aspx?strLeft={0}\";",""));
							JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].branchclassgrade_below");
						}
					}
						break;
					case "ShowAll":
						JSUtil.ExecuteBlock(this,"branchclassgrade_left.action=\"branchclassgrade_left.aspx\"");
						ShowAll();
						break;
				}
			}
		}
		#endregion
		//删除信息
		private bool Delete()
		{
			SqlCommand sqlCommand1 = new SqlCommand();
			sqlCommand1.Connection = sqlConnection1;
			sqlConnection1.Open();
			// Removes every row matching the year, department and product code, so all rows
			// sharing that triple go at once.
			sqlCommand1.CommandText = "delete from 销售订单_部门商品 where  年=@Year and 部门编号=@DepartmentID and 商品代码=@ProductClass";
			sqlCommand1.Parameters.Add(new SqlParameter("@Year",SelectFirstData.Text));
			sqlCommand1.Parameters.Add(new SqlParameter("@DepartmentID",SelectSecondData.Text));
			sqlCommand1.Parameters.Add(new SqlParameter("@ProductClass",SelectThirdData.Text));
			
			// The connection is opened before the try, and each exit path closes it. A failure
			// shows the error message and returns false, so EventDealWith skips the refresh.
			try
			{
				sqlCommand1.ExecuteNonQuery();
				//增加日志记录
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,310,null,"删除表“销售订单_部门商品”中记录成功！");
			}
			catch(Exception s)
			{
				JSUtil.Alert(this,"删除记录出错，请重试！" + s.Message.ToString());
				sqlConnection1.Close();
				return false;
			}
			
			sqlConnection1.Close();
			return true ;
		}
		

		#region 显示出全部信息
		//显示出全部信息
		private void ShowAll()
		{
			// The aliases 年度 and 产品类别, and the column 部门编号, must match the DataField names set in
			// branchclassgrade_left_Init, where "年度:" becomes "年度" once the colon is removed.
			string[] fieldsName = new string[3];
			fieldsName[0] = "销售订单_部门商品.年  as   年度";
			fieldsName[1] = "销售订单_部门商品.部门编号 ";
			fieldsName[2] = "销售订单_部门商品.商品代码  as  产品类别";


			string strSql = "select distinct " + fieldsName[0];

			// Appends elements 1 and 2 after element 0, giving "select distinct 年度-col, 部门编号-col,
			// 产品类别-col from … order by" year, department, code.
			for(int j=1;j<=fieldsName.GetUpperBound(0);j++) 
			{
				strSql += "," + fieldsName[j];
			}

			strSql = strSql +"  from  销售订单_部门商品 order by 销售订单_部门商品.年,销售订单_部门商品.部门编号,销售订单_部门商品.商品代码";

			DBZenberia dbZenberia1 = new DBZenberia();
			// Fills a table with this name in theDataSet, and ShowDataGrid reads it back by the
			// same name.
			dbZenberia1.ExecuteSelectCommand(strSql,"销售订单_部门商品");	
			
			ShowDataGrid(dbZenberia1.theDataSet.Tables["销售订单_部门商品"]);				
		}
		#endregion

		#region 选择数据改变触发的事件
		//选择数据改变触发的事件
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			string[] rowResult = new string[3];

			// With nothing selected, the key boxes are emptied and no other frame is touched.
			if(DataGridPro1.SelectedItemCount==0) 
			{
				SelectFirstData.Text="";
				SelectSecondData.Text="";
				SelectThirdData.Text="";
				return;
			}
			
			// The top page reads this flag to enable Edit and Delete, then clears it. It must be
			// set before the top frame is submitted at the end of this method.
			Session.Add("Toolbar","btnEditDelete");

			//获取选中表格的时间值
			int theIndex = DataGridPro1.GetFirstSelectedItemIndex();

			// Cells 0, 1 and 2 follow the column order added in branchclassgrade_left_Init.
			rowResult[0] = DataGridPro1.GetCellValue(((TableRow)DataGridPro1.theDataGrid.Items[theIndex]).Cells[0]);//年度
			rowResult[1] = DataGridPro1.GetCellValue(((TableRow)DataGridPro1.theDataGrid.Items[theIndex]).Cells[1]);//部门编号
			rowResult[2] = DataGridPro1.GetCellValue(((TableRow)DataGridPro1.theDataGrid.Items[theIndex]).Cells[2]);//商品代码
		
			// Trimmed values are kept for Delete, while the frame URLs below are built from the
			// untrimmed cell values.
			SelectFirstData.Text = rowResult[0].Trim();
			SelectSecondData.Text = rowResult[1].Trim();
			SelectThirdData.Text = rowResult[2].Trim();

			//主窗口
			JSUtil.ExecuteStartup(this,string.Format("parent.frames[\"frame_main\"].branchclassgrade_main.action=\"branchclassgrade_main.aspx?strLeft={0}\";",
                Server.UrlEncode(rowResult[0] + ";" + rowResult[1] + ";"+ rowResult[2])));
			JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].branchclassgrade_main");

			JSUtil.ExecuteStartup(this,string.Format("parent.frames[\"frame_below\"].branchclassgrade_below.action=\"branchclassgrade_below.aspx?strLeft={0}\";",
                Server.UrlEncode(rowResult[0] + ";" + rowResult[1] + ";"+ rowResult[2])));
			JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].branchclassgrade_below");

			// The top frame is posted last, so it sees the Toolbar session flag set above.
			JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].branchclassgrade_top");
		}
		#endregion

		#region 显示出DataGrid信息
		//显示出DataGrid信息
		private void ShowDataGrid(DataTable DT)
		{
			DataGridPro1.DataSource = DT;
			DataGridPro1.DataBind();
		}
		#endregion

		private void branchclassgrade_left_Init(object sender, System.EventArgs e)
		{
			//Put user code to initialize the page here

			string[] strTemp = new string[3];

			strTemp[0] = "年度:";
			strTemp[1] = "部门编号:";
			strTemp[2] = "产品类别:";

			// Three columns of 50, 75 and 75 wide, with only one row selectable, which
			// GetFirstSelectedItemIndex relies on.
			DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
			DataGridPro1.szColumnsWidth = "50,75,75";
			DataGridPro1.bAllowMultiSelection = false;

			for(int i = 0;i <= strTemp.GetUpperBound(0);i++)
			{
				BoundColumn bcTemp = new BoundColumn();
				bcTemp.HeaderText = strTemp[i];
				// The DataField is the header with its colon removed, so it lines up with the
				// aliases produced by ShowAll.
				bcTemp.DataField = strTemp[i].Replace(":","");

				DataGridPro1.theDataGrid.Columns.Add(bcTemp);
			}
		}
	}
}
