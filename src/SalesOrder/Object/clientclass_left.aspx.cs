/*
 * Lists the distinct year, client number, product class and currency combinations of table
 * 销售订单_客户商品 in a grid, and uses that grid to drive the sibling frames. On first load ShowAll binds
 * the grid. When a row is selected, the grid's selection event copies the row into four hidden
 * text boxes and reloads the top, main and below frames with that row as a semicolon-joined
 * strLeft. A later request carrying Event=Delete deletes the row named by the posted hidden boxes,
 * rebinds the grid and resets the other frames.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace brametra.SalesOrder.Object
{
	/// <summary>
	/// clientclass_left 的摘要说明。
	/// </summary>
	public class clientclass_left : System.Web.UI.Page
	{
		/// <summary>
		/// These four hidden boxes carry the selected row's year, client number, product class and
		/// currency between requests. Delete reads them from the posted form.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox SelectFirstData;
		protected System.Web.UI.WebControls.TextBox SelectSecondData;
		protected System.Web.UI.WebControls.TextBox SelectThirdData;
		protected System.Web.UI.WebControls.TextBox SelectFourthData;
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// One connection per page instance. Only Delete opens and closes it.
		/// </summary>
		SqlConnection sqlConnection1=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
			if (!IsPostBack)
			{
				ShowAll();
			}
			// Event handlers are not kept across requests, so the selection handler must be
			// attached again on every request, including postbacks.
			DataGridPro1.functionSelectedIndexChangedEventHandler+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			// Event handling must come before the boxes are cleared below, because Delete reads
			// the posted key from them.
			EventDealWith();
			// Postback events run after Load. Clearing the boxes here therefore means they reach
			// the page output with a value only when this request's selection event fills them
			// again.
			SelectFirstData.Text="";
			SelectSecondData.Text="";
			SelectThirdData.Text="";
			SelectFourthData.Text="";
		}

		private void EventDealWith()
		{
			if(Request.QueryString["Event"]!=null)
			{
				switch(Request.QueryString["Event"].ToString())
				{
					case "Delete":
						// The form's action is reset to the bare page URL, so later submits do not
						// repeat the Event query value.
						JSUtil.ExecuteBlock(this,"clientclass_left.action=\"clientclass_left.aspx\"");
						if(Delete())
						{
							ShowAll();
							// After a delete nothing is selected. The top frame loads without
							// strLeft=Yes, and the main and below frames are resubmitted with an
							// empty strLeft, which the main page treats as a request to clear its
							// boxes.
							JSUtil.ExecuteStartup(this,"parent.frames[\"frame_top\"].location=\"clientclass_top.aspx\";");
							JSUtil.ExecuteStartup(this,string.Format("parent.frames[\"frame_main\"].clientclass_main.action=\"clientclass_main.aspx?strLeft={0}\";","")); 
							JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].clientclass_main");
							JSUtil.ExecuteStartup(this,string.Format("parent.frames[\"frame_below\"].clientclass_below.action=\"clientclass_below.aspx?strLeft={0}\";","")); 
							JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].clientclass_below");
						}
						break;
					case "ShowAll":
						JSUtil.ExecuteBlock(this,"clientclass_left.action=\"clientclass_left.aspx\"");
						ShowAll();
						break;
					default:
						break;
				}
			}
		}

		private bool Delete()
		{
			//删除表“销售订单_客户商品”中记录
			SqlCommand myCommand = new SqlCommand();
			myCommand.Connection = sqlConnection1;
			sqlConnection1.Open();
			// Every row matching all four key columns is deleted. All four values are bound as
			// parameters taken from the hidden boxes.
			myCommand.CommandText = "delete from 销售订单_客户商品 where  年=@year and 客户编号=@clientID and 商品代码=@productClass and 货币名称=@currency";
			myCommand.Parameters.Add(new SqlParameter("@year",this.SelectFirstData.Text));
			myCommand.Parameters.Add(new SqlParameter("@clientID",this.SelectSecondData.Text));
			myCommand.Parameters.Add(new SqlParameter("@productClass",this.SelectThirdData.Text));
			myCommand.Parameters.Add(new SqlParameter("@currency",this.SelectFourthData.Text));
			try
			{
				myCommand.ExecuteNonQuery();
				// The log entry is written only when the delete did not throw. Any exception from
				// the command or from the log call closes the connection, shows an alert with its
				// message and returns false, so the grid is not refreshed.
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,306,null,"删除表“销售订单_客户商品”中记录成功！");
			}
			catch(Exception eer)
			{
				sqlConnection1.Close();
				JSUtil.Alert(this,"删除记录出错，请重试！" + eer.Message);
				return false;
			}
			sqlConnection1.Close();
			return true;
		}

		private void ShowAll()
		{
			// The aliases 年度, 产品类别 and 币别, plus the unaliased 客户编号, must match the DataField names
			// bound in clientclass_left_Init; otherwise the grid columns find no data.
			string[] arrColumns = new string[] {
												   "销售订单_客户商品.年  as   年度",
												   "销售订单_客户商品.客户编号",
												   "销售订单_客户商品.商品代码  as  产品类别",
												   "销售订单_客户商品.货币名称  as  币别"
											   };
			string strSQL = "select distinct " + arrColumns[0];
			// GetUpperBound(0) is 3, so after element 0 the loop appends elements 1 to 3, each
			// with a leading comma.
			for(int i=1;i<=arrColumns.GetUpperBound(0);i++)
			{
				strSQL += "," + arrColumns[i];
			}
			strSQL += "  from  销售订单_客户商品 order by 销售订单_客户商品.年,销售订单_客户商品.客户编号,销售订单_客户商品.商品代码,销售订单_客户商品.货币名称";
			DBZenberia dbhlp = new DBZenberia();
			// Results are stored in the helper's DataSet under this table name, and ShowDataGrid
			// reads them back by the same key.
			dbhlp.ExecuteSelectCommand(strSQL,"销售订单_客户商品");
			ShowDataGrid(dbhlp.theDataSet.Tables["销售订单_客户商品"]);
		}

		//在计算机下端的数据表格中显示数据。。
		private void ShowDataGrid(DataTable DT)
		{
			this.DataGridPro1.DataSource = DT;
			this.DataGridPro1.DataBind();
		}

		/// <summary>
		/// Only the first selected row is used, even when several rows are selected.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
		{
			//选中用来保存从数据表格中选出的被选中行的数据。
			string[] arr_str = new string[4];
			//如果当前没有被选中行，则应将存在在相关显示的文本框内的信息清空。
			if(DataGridPro1.SelectedItemCount == 0)
			{
				this.SelectFirstData.Text = "";
				this.SelectSecondData.Text = "";
				this.SelectThirdData.Text="";
				this.SelectFourthData.Text="";
				return;
			}
			//显示被选中行中保存的信息数据。
			int iIndex = DataGridPro1.GetFirstSelectedItemIndex();
			// Cells 0 to 3 follow the column order built in clientclass_left_Init: year, client
			// number, product class, currency.
			arr_str[0] = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[iIndex].Cells[0]);
			arr_str[1] = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[iIndex].Cells[1]);
			arr_str[2] = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[iIndex].Cells[2]);
			arr_str[3] = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[iIndex].Cells[3]);

			//将选中行的第一列的数据显示在第一个隐藏文本框内。
			SelectFirstData.Text = arr_str[0].Trim();
			//将选中行的第二列的数据显示在第二个隐藏文本框内。
			SelectSecondData.Text = arr_str[1].Trim();
			//将选中行的第三列的数据显示在第三个隐藏文本框内。
			SelectThirdData.Text = arr_str[2].Trim();
			//将选中行的第四列的数据显示在第四个隐藏文本框内。
			SelectFourthData.Text = arr_str[3].Trim();

			// strLeft=Yes makes the top frame enable its edit and delete buttons.
			JSUtil.ExecuteStartup(this,"parent.frames[\"frame_top\"].location=\"clientclass_top.aspx?strLeft=Yes\";");
			// The main and below frames get the untrimmed values joined by semicolons and
			// URL-encoded. For a row with cells Y, C, P and M the query value is Y;C;P;M, which
			// the main page splits back on ';'. Only the hidden boxes get the trimmed copies.
			JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main\"].clientclass_main.action=\"clientclass_main.aspx?strLeft=" + Server.UrlEncode(arr_str[0] + ";" + arr_str[1] + ";" + arr_str[2]+ ";" + arr_str[3]) + "\";"); 
			JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].clientclass_main");
			JSUtil.ExecuteStartup(this,"parent.frames[\"frame_below\"].clientclass_below.action=\"clientclass_below.aspx?strLeft=" + Server.UrlEncode(arr_str[0] + ";" + arr_str[1] + ";" + arr_str[2]+ ";" + arr_str[3]) + "\";");
			JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].clientclass_below");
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
			this.Init += new System.EventHandler(this.clientclass_left_Init);

		}
		#endregion

		/// <summary>
		/// Columns are added during Init, before view state loads, so the grid rebuilds the same
		/// four bound columns on every request.
		/// </summary>
		private void clientclass_left_Init(object sender, System.EventArgs e)
		{
			BoundColumn bc;
			string[] columnNames = new string[]{
												   "年度",
												   "客户编号",
												   "产品类别",
												   "币别"};
			DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			for(int i=0;i<=columnNames.GetUpperBound(0);i++)
			{
				bc = new BoundColumn();
				bc.HeaderText = columnNames[i];
				bc.DataField = columnNames[i];
				this.DataGridPro1.theDataGrid.Columns.Add(bc);
			}
		}
	}
}
