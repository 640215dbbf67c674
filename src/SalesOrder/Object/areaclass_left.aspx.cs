/*
 * Lists the distinct year, area number and product class combinations of the area-product table in
 * a single-select grid, and drives the sibling frames from it. Selecting a row copies its three
 * key values into text boxes and posts them, joined by semicolons, to the main and below frames,
 * and tells the top frame to enable edit and delete. A parent request with Event=Delete removes
 * the rows matching the posted key values. It then reloads the grid and resets the other frames to
 * an empty selection. The grid columns are created during Init, and ShowAll fills them on the
 * first load and on Event=ShowAll.
 */
namespace brametra.SalesOrder.Object
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	///		areaclass_left 的摘要说明。
	/// </summary>
	public class areaclass_left : System.Web.UI.Page
	{
		/// <summary>
		/// These three boxes carry the selected row's year, area number and product class from the
		/// selection post to a later Delete request. Page_Load blanks them after the request's
		/// event has been handled.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox SelectFirstData;
		protected System.Web.UI.WebControls.TextBox SelectSecondData;
		protected System.Web.UI.WebControls.TextBox SelectThirdData;
		/// <summary>
		/// The connection is opened only by Delete, and is closed before Delete returns.
		/// </summary>
		private System.Data.SqlClient.SqlConnection sqlConnection1=new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;

			}
			// The grid is bound only on the first request; on a postback it is rebound only
			// through EventDealWith.
			if (!IsPostBack)
			{
				ShowAll();
				
			}
			//给DataGrid选择改变时发生的事件 赋值
			DataGridPro1.functionSelectedIndexChangedEventHandler+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			//获取到父页的事件
			EventDealWith();
			// Clearing comes after EventDealWith, so a Delete still reads the key values posted
			// with this same request.
			SelectFirstData.Text="";
			SelectSecondData.Text="";
			SelectThirdData.Text="";
		}


		//获取到父页的事件
		private void EventDealWith()
		{
			if (Request.QueryString["Event"] !=null )
			{
				switch(Request.QueryString["Event"].ToString())
				{
					case "Delete": //删除
						// Resetting the form action drops the query string, so the next post from
						// this frame does not repeat the delete.
						JSUtil.ExecuteBlock(this,"areaclass_left.action=\"areaclass_left.aspx\"");
						if (Delete())
						{
							//重新显示区域数据
							ShowAll();
							JSUtil.ExecuteStartup(this, "parent.frames[\"frame_top\"].location=\"areaclass_top.aspx\";");
							// An empty strLeft is the case in which areaclass_main blanks its
							// fields.
							JSUtil.ExecuteStartup(this, string.Format("parent.frames[\"frame_main\"].areaclass_main.action=\"areaclass_main.aspx?strLeft={0}\";",""));
							JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].areaclass_main");
							JSUtil.ExecuteStartup(this, string.Format("parent.frames[\"frame_below\"].areaclass_below.action=\"areaclass_below.aspx?strLeft={0}\";",""));
							JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].areaclass_below");
						}
						break; 
					case "ShowAll":
						JSUtil.ExecuteBlock(this,"areaclass_left.action=\"areaclass_left.aspx\"");
						ShowAll();
						break;
				}
			}

		}
		
		//删除记录
		private bool Delete()
		{
			System.Data.SqlClient.SqlCommand sqlComm = new System.Data.SqlClient.SqlCommand();
			sqlComm.Connection=sqlConnection1;
			sqlConnection1.Open();
			// All three columns form the key, so every row with this year, area number and product
			// class is removed.
			sqlComm.CommandText="delete from 销售订单_地区商品 where  年=@Year and 地区编号=@AreaID and 商品代码=@ProductClass";
			sqlComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Year",SelectFirstData.Text));
			sqlComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@AreaID",SelectSecondData.Text));
			sqlComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@ProductClass",SelectThirdData.Text));
			try
			{
				sqlComm.ExecuteNonQuery();
				// The log entry is written only after the delete command has returned without an
				// exception.
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,302,null,"删除表“销售订单_地区商品”中记录成功！");
			}
			catch(Exception e)
			{
                // On failure the connection is closed before the method returns.
                sqlConnection1.Close();
                JSUtil.Alert(this,"删除记录出错，请重试！" + e.Message);
				return false;
			}
			sqlConnection1.Close();
			return true;
		}		
		
		//显示数据
		private void ShowAll()
		{
			
			//设置要查询的字段
			string[] strRows=new String[3];
			strRows[0] ="销售订单_地区商品.年  as   年度";
			strRows[1] ="销售订单_地区商品.地区编号  as 地区编号";
			strRows[2] ="销售订单_地区商品.商品代码  as  产品类别";
			
			// With three entries the loop yields select distinct followed by the aliased year,
			// area and class columns, separated by commas. The aliases must equal the DataField
			// names set in areaclass_left_Init, or the bound columns find no data.
			string strSql="select distinct "+strRows[0];
			for( int j=1;j<=strRows.GetUpperBound(0);j++)
			{
				strSql =strSql +","+strRows[j];
			}
			strSql+= "  from  销售订单_地区商品 " +
				"order by 销售订单_地区商品.年,销售订单_地区商品.地区编号,销售订单_地区商品.商品代码";
			DBZenberia theDB=new DBZenberia();
			theDB.ExecuteSelectCommand(strSql,"销售订单_地区商品");
			ShowDataGrid(theDB.theDataSet.Tables["销售订单_地区商品"]);
		}
		
		//显示数据
		private void ShowDataGrid(DataTable DT)
		{
			DataGridPro1.DataSource=DT;
			DataGridPro1.DataBind();
		}

		//给DataGrid1选择复选框改变时 发生的事件
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{

			string[] strTemp =new string[3];
			// With no row selected the keys are blanked and the other frames are left unchanged.
			if (DataGridPro1.SelectedItemCount == 0)
			{
				SelectFirstData.Text="";
				SelectSecondData.Text="";
				SelectThirdData.Text="";
				return;
			}
			int intIndex=DataGridPro1.GetFirstSelectedItemIndex();
			// Cells 0 to 2 follow the column order added in areaclass_left_Init: year, area
			// number, product class.
			strTemp[0]=DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[intIndex].Cells[0]);
			strTemp[1]=DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[intIndex].Cells[1]);
			strTemp[2]=DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[intIndex].Cells[2]);
			SelectFirstData.Text=strTemp[0].Trim();
			SelectSecondData.Text=strTemp[1].Trim();
			SelectThirdData.Text=strTemp[2].Trim();
			//显示区域的详细信息
			JSUtil.ExecuteStartup(this, "parent.frames[\"frame_top\"].location=\"areaclass_top.aspx?strLeft=Yes\";");
			// The cell values, not the trimmed box text, are joined with semicolons and
			// URL-encoded. For example, year 2005, area A01 and class P1 give strLeft 2005;A01;P1,
			// which areaclass_main splits back on ';'. The top frame receives strLeft=Yes.
			JSUtil.ExecuteStartup(this, "parent.frames[\"frame_main\"].areaclass_main.action=\"areaclass_main.aspx?strLeft="+Server.UrlEncode(strTemp[0]+";"+strTemp[1]+";"+strTemp[2])+"\";");
			JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].areaclass_main");

			JSUtil.ExecuteStartup(this, "parent.frames[\"frame_below\"].areaclass_below.action=\"areaclass_below.aspx?strLeft="+Server.UrlEncode(strTemp[0]+";"+strTemp[1]+";"+strTemp[2])+"\";");
			JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].areaclass_below");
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
			this.Init += new System.EventHandler(this.areaclass_left_Init);
		}
		#endregion

		private void areaclass_left_Init(object sender, System.EventArgs e)
		{
			
			//初始化标题
			string[] strTemp =new string[3];
			strTemp[0]="年度";
			strTemp[1]="地区编号";
			strTemp[2]="产品类别";
			
			//设置表格排列方式
			DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			//不允许选择多行
			DataGridPro1.bAllowMultiSelection=false;
			//给标题赋值
			for( int j=0;j<=strTemp.GetUpperBound(0);j++)
			{
				// The columns are added during Init, so they already exist when ShowAll binds the
				// table.
				BoundColumn newColumn=new BoundColumn();
				newColumn.HeaderText = strTemp[j];
				newColumn.DataField= strTemp[j];
				DataGridPro1.theDataGrid.Columns.Add(newColumn);
			}

		}



	}
}
