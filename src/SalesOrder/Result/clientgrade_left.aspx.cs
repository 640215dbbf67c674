/*
 * Lists the distinct year, client ID and currency keys of the 销售订单_客户货币 table in a grid for the
 * left frame of a frameset, and deletes the selected key. Selecting a row copies its three cells
 * into SelectFirstData, SelectSecondData and SelectThirdData. It then joins them into a strLeft
 * query value and reposts the main and below frames with it. Last it reposts the top frame, with
 * Session["Toolbar"] set so that page enables Edit and Delete. A Delete event reads the three
 * boxes as the key, removes matching rows, reloads the grid and posts both frames an empty strLeft
 * so they clear.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace brametra.SalesOrder.Result
{
	/// <summary>
	/// 客户年度货币折算 的摘要说明。
	/// </summary>
	public class clientgrade_left : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox SelectFirstData;
		protected System.Web.UI.WebControls.TextBox SelectSecondData;
		protected System.Web.UI.WebControls.TextBox SelectThirdData;
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// The connection is opened and closed inside Delete only; ShowAll reads through DBZenberia
		/// instead.
		/// </summary>
		private System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent must run before base.OnInit, because base.OnInit raises Init and
			// the Init handler that builds the grid columns is only attached inside
			// InitializeComponent.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new EventHandler(this.clientgrade_left_Init);
		}
		#endregion
        
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Every request, postbacks included, needs a non-empty Session["uid"]; Delete also
			// writes it to the log as the user ID.
			if(Session["uid"] == null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				// Response.End stops the page here, so no grid, event or frame script runs for a
				// user who is not logged in.
				Response.End();
				return;
			}

			if (!IsPostBack)
			{
				// The grid is filled here on first load only; on postbacks it is refilled only by
				// a ShowAll event or a successful Delete.
				ShowAll();
			}

			//----------------- 对 DataGrid 绑定响应事件 ------------
			DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
		
			// Events run before the three selection boxes are cleared, so Delete still sees the
			// key values posted back with this request; after this the boxes are emptied and
			// refilled only by the selection handler.
			EventDealWith();			//事件进入口
			SelectFirstData.Text = "";
			SelectSecondData.Text = "";
			SelectThirdData.Text = "";
		}

		//=========================================================
		//								事件处理函数
		//=========================================================
		private void EventDealWith()
		{
			if(Request.QueryString["Event"]!=null)
			{
				switch(Request.QueryString["Event"].ToString())
				{
					case "Delete":						//删除
						// Resets the form action to the bare page URL so the next postback from
						// this frame no longer carries Event=Delete.
						JSUtil.ExecuteBlock(this,"clientgrade_left.action=\"clientgrade_left.aspx\"");	
						// On a failed delete the grid and the other frames are left as they are;
						// Delete has already shown the error.
						if(!Delete()) break;
						ShowAll();
						// An empty strLeft makes clientgrade_main clear its fields, since the
						// deleted key no longer exists.
						JSUtil.ExecuteStartup(this,string.Format(@"parent.frames[""frame_main""].clientgrade_main.action=""clientgrade_main.aspx?strLeft={0}"";",""));
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].clientgrade_main");
						JSUtil.ExecuteStartup(this,string.Format(@"parent.frames[""frame_below""].clientgrade_below.action=""clientgrade_below.aspx?strLeft={0}"";",""));
						JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].clientgrade_below");
						break;
					case "ShowAll":						//显示
						JSUtil.ExecuteBlock(this,"clientgrade_left.action=\"clientgrade_left.aspx\"");				
						ShowAll();
						break;
				}
			}
		}
	
		//---------------------------------------------------------
		//	名称:Delete
		//	功能:在数据库中删除指定记录
		//  参数:无
		//	返回:bool,成功返回true		
		//---------------------------------------------------------	
		private bool Delete()
		{
			// Deletes every row whose year, client ID and currency equal the three selection
			// boxes, with the values bound as parameters so no quoting is needed. It alerts the
			// user and returns false if the command throws. Otherwise it returns true, even when
			// no row matched.
			System.Data.SqlClient.SqlCommand mySqlCommand = new System.Data.SqlClient.SqlCommand();
			mySqlCommand.Connection = this.sqlConnection1;
			sqlConnection1.Open();
			mySqlCommand.CommandText = @"delete from 销售订单_客户货币 where  年=@Year and 客户编号=@ClientID and 货币名称=@Currency";
			mySqlCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Year",SelectFirstData.Text));
			mySqlCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@ClientID",SelectSecondData.Text));
			mySqlCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Currency",SelectThirdData.Text));
			try
			{
				mySqlCommand.ExecuteNonQuery();	
				// The log entry is written only after ExecuteNonQuery returns without an
				// exception.
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,310,null,"删除表“销售订单_客户货币”中记录成功！");
			}
			catch(System.Exception ee)
			{
				JSUtil.Alert(this,"删除记录出错，请重试！"+ee.Message);
				// The connection is closed on both paths before returning.
				sqlConnection1.Close();
				return false;
			}
			sqlConnection1.Close();
			return true;	
		}

		private void ShowAll()
		{

			// Builds "select distinct 年 as 年度, 客户编号, 货币名称 as 币别 from 销售订单_客户货币 order by" year,
			// client and currency. The loop runs from 1 to GetUpperBound(0) = 2, so items 1 and 2
			// each get a leading comma. The aliases must match the DataField names set in
			// clientgrade_left_Init, or the bound columns find no data.
			string[] ColumnA = new string[3];

			ColumnA[0] = "销售订单_客户货币.年  as   年度";
			ColumnA[1] = "销售订单_客户货币.客户编号";		
			ColumnA[2] = "销售订单_客户货币.货币名称  as  币别";		
		
			string theDataSqlString;
			int i;

			theDataSqlString = "select distinct " + ColumnA[0];
			for (i=1;i<=ColumnA.GetUpperBound(0);i++)
			{
				theDataSqlString = theDataSqlString + "," + ColumnA[i];      
			}
			theDataSqlString = theDataSqlString + "  from  销售订单_客户货币 order by 销售订单_客户货币.年,销售订单_客户货币.客户编号,销售订单_客户货币.货币名称";
			DBZenberia dbZenberia1 = new DBZenberia();
			dbZenberia1.ExecuteSelectCommand(theDataSqlString,"销售订单_客户货币");
			ShowDataGrid(dbZenberia1.theDataSet.Tables["销售订单_客户货币"]);
		}

		//----------------------------------------------------
		//
		// 名称：ShowDataGrid
		// 功能：显示 DataGrid 内容
		// 参数：参数类型                 参数说明
		//	    DataTable DT              DataTable 对象
		//
		//-----------------------------------------------------
		private void ShowDataGrid(DataTable DT)
		{
			DataGridPro1.DataSource = DT;
			DataGridPro1.DataBind();			
		}

		//----------------------------------------------------
		//
		// 名称：DataGridPro1_OnSelectionChanged
		// 功能：系统自定义的响应 DataGrid 行选择改变的响应事件
		//
        //-----------------------------------------------------
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid Grid,bool[] MySelect,int index)
		{
			
			// Only the first selected row is used even if several are selected; cells 0 to 2
			// follow the column order built in clientgrade_left_Init.
			string[] MyStr = new string[3];
			
			if(DataGridPro1.SelectedItemCount == 0)
			{
				SelectFirstData.Text = "";
				SelectSecondData.Text = "";
				SelectThirdData.Text = "";
				return ;
			}
			int i = DataGridPro1.GetFirstSelectedItemIndex();
			// clientgrade_top reads and clears Session["Toolbar"], and enables Edit and Delete
			// while it is set.
			Session.Add("Toolbar","btnEditDelete");
			MyStr[0] = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[i].Cells[0]);
			MyStr[1] = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[i].Cells[1]);
			MyStr[2] = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[i].Cells[2]);

			SelectFirstData.Text = MyStr[0].Trim();      	
			SelectSecondData.Text = MyStr[1].Trim();        
			SelectThirdData.Text = MyStr[2].Trim();       	

			// The three raw cell values are joined with ';' and URL-encoded, so year Y, client C
			// and currency M post strLeft=Y;C;M, which clientgrade_main splits back into three
			// parts.
			JSUtil.ExecuteStartup(this,@"parent.frames[""frame_main""].clientgrade_main.action=""clientgrade_main.aspx?strLeft=" + Server.UrlEncode(MyStr[0]+";"+MyStr[1]+";"+MyStr[2]) + "\";");
			JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].clientgrade_main");

			JSUtil.ExecuteStartup(this,@"parent.frames[""frame_below""].clientgrade_below.action=""clientgrade_below.aspx?strLeft=" +Server.UrlEncode(MyStr[0]+";"+MyStr[1]+";"+MyStr[2]) +"\";");
			JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].clientgrade_below");

			// The top frame is reposted last, after Session["Toolbar"] was set, so its toolbar
			// reflects the new selection.
			JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].clientgrade_top");

		}

		/// <summary>
		/// Adds one bound column per header, each bound to the field of the same name; this runs
		/// during Init so the columns exist before Load binds data.
		/// </summary>
		private void clientgrade_left_Init(object sender, EventArgs e)
		{
			//----------------- 生成 DataGrid 表头 ------------			
			string[] str = new string[3]; 
			
			str[0] = "年度";
			str[1] = "客户编号";
			str[2] = "币别";

			DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
			for(int j=0;j<=str.GetUpperBound(0);j++)				//构造DataGrid表头列
			{
				System.Web.UI.WebControls.BoundColumn dgCol1 =new System.Web.UI.WebControls.BoundColumn();
				dgCol1.HeaderText = str[j];
				dgCol1.DataField = str[j];
				DataGridPro1.theDataGrid.Columns.Add(dgCol1);
			}
		}
	}
}
