/*
 * Left list of a master/detail screen. It shows distinct year, client ID and currency keys from
 * 销售订单_客户货币, and a click pushes the chosen key to the top, main and below frames. The selected key
 * is kept across requests in three text boxes, which Page_Load blanks after EventDealWith has used
 * them. The selection handler fills them again within the same request. Delete requests arrive as
 * a query-string Event, after which the other frames are reset to an empty selection.
 */
namespace brametra.SalesOrder.Object
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using System.Web.UI;
	using brametra.CustomControl;
	public class client_left : System.Web.UI.Page
	{
		/// <summary>
		/// Holds the selected row's year; together with the next two boxes it carries the key that
		/// Delete reads on the following postback.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox SelectFirstData;
		protected System.Web.UI.WebControls.TextBox SelectSecondData;
		protected System.Web.UI.WebControls.TextBox SelectThirdData;
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Session["uid"]==null || Session["uid"].ToString().Equals(""))
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			if (!IsPostBack)
			{
				ShowAll();
			}
			// Handlers on the control do not persist across requests, so this one is attached on
			// every load.
			DataGridPro1.functionSelectedIndexChangedEventHandler+=new CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			EventDealWith();
			// Cleared only after EventDealWith, so Delete has already read the posted key. A row
			// stays selected only if the selection handler sets the boxes again.
			SelectFirstData.Text="";
			SelectSecondData.Text="";
			SelectThirdData.Text="";
		}
		/// <summary>
		/// Acts on Event in the query string. Each branch first resets the form action to the bare
		/// URL so the next postback does not repeat the event.
		/// </summary>
		private void EventDealWith()
		{
			
			// 将更新数据加入数据库
			if(Request.QueryString["Event"]!=null)
			{
				switch(Request.QueryString["Event"].ToString())
				{
					case "Delete":
						JSUtil.ExecuteBlock(this,"client_left.action=\"client_left.aspx\"");
						// On success the list is reloaded, and the top frame is reloaded without
						// strLeft so edit and delete become disabled. The main and below frames
						// are submitted with an empty strLeft; string.Format("{0}","") yields "",
						// which client_main treats as clearing its fields.
						if (Delete())
						{
							ShowAll();
							JSUtil.ExecuteStartup(this,"parent.frames[\"frame_top\"].location=\"client_top.aspx\";");
							JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main\"].client_main.action=\"client_main.aspx?strLeft=" + string.Format("{0}","")+"\";");
							JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].client_main");
							JSUtil.ExecuteStartup(this,"parent.frames[\"frame_below\"].client_below.action=\"client_below.aspx?strLeft=" + string.Format("{0}","")+"\";");
							JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].client_below");
						}
						break;

					case "ShowAll":
						JSUtil.ExecuteBlock(this,"client_left.action=\"client_left.aspx\"");
						ShowAll();
						break;

					default:
						break;
				}
			}
			
		}
		
		/// <summary>
		/// Deletes every row matching the three posted values. A delete that matches no rows still
		/// counts as success and is logged. On an exception it closes the connection, alerts with
		/// the message and returns false, so the caller leaves the other frames as they were.
		/// </summary>
		private bool Delete()
		{
			SqlCommand myCommand=new SqlCommand();
			myCommand.Connection=sqlConnection1;
			sqlConnection1.Open();
			myCommand.CommandText = "delete from 销售订单_客户货币 where "
				+ " 年=@Year and 客户编号=@ClientID and 货币名称=@Currency";
			myCommand.Parameters.Add(new SqlParameter("@Year",SelectFirstData.Text));
			myCommand.Parameters.Add(new SqlParameter("@ClientID",SelectSecondData.Text));
			myCommand.Parameters.Add(new SqlParameter("@Currency",SelectThirdData.Text));
			try
			{
				myCommand.ExecuteNonQuery();
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,304,null,"删除表“销售订单_客户货币”中记录成功！");
			}
			catch(Exception err)
			{
				sqlConnection1.Close();
				JSUtil.Alert(this,"删除记录出错，请重试！"+err.Message);
				return false;
			}
			sqlConnection1.Close();
			return true;
		}

		/// <summary>
		/// The aliases name the result columns 年度, 客户编号 and 币别, matching the DataFields set in
		/// client_left_Init. DISTINCT collapses repeated keys, and rows come back ordered by year,
		/// client and currency.
		/// </summary>
		private void ShowAll()
		{
			string [] strs;
			strs=new string[3];
			strs[0]="销售订单_客户货币.年  as   年度";
			strs[1]="销售订单_客户货币.客户编号";
			strs[2]="销售订单_客户货币.货币名称  as  币别";
			string selectCmd="select distinct " + strs[0];
			for(int i=1;i<=strs.GetUpperBound(0);i++)
				selectCmd=selectCmd+","+strs[i];

			//不限制客户编号必须存在于“基础信息_客户档案”数据表
			selectCmd= selectCmd+ "  from  销售订单_客户货币 order by 销售订单_客户货币.年,销售订单_客户货币.客户编号,销售订单_客户货币.货币名称";
			DBZenberia myDB;
			myDB = new DBZenberia();
			// The result is read back from theDataSet under the same table name passed here.
			myDB.ExecuteSelectCommand(selectCmd,"销售订单_客户货币");
			ShowDataGrid(myDB.theDataSet.Tables["销售订单_客户货币"]);
		}

		private void ShowDataGrid(DataTable DT)
		{
				DataGridPro1.DataSource=DT;
				DataGridPro1.DataBind();
		}

		#region 事件处理方法
		/// <summary>
		/// With no selection the key boxes are blanked and nothing is sent to other frames.
		/// Otherwise the three cells are joined as year;client;currency and URL-encoded. For
		/// example, A, B and C give strLeft=A%3bB%3bC, which client_main splits on ';'. The boxes
		/// get trimmed values, but strLeft carries the untrimmed cell text.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			string [] strTemp = new string [3];

			if (0==DataGridPro1.SelectedItemCount)
			{
				SelectFirstData.Text="";
				SelectSecondData.Text="";
				SelectThirdData.Text="";
				return;
			}
			int iIndex = DataGridPro1.GetFirstSelectedItemIndex();
			strTemp[0]=DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[iIndex].Cells[0]);
			strTemp[1]=DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[iIndex].Cells[1]);
			strTemp[2]=DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[iIndex].Cells[2]);
			
			SelectFirstData.Text=strTemp[0].Trim();
			SelectSecondData.Text=strTemp[1].Trim();
			SelectThirdData.Text=strTemp[2].Trim();

			// strLeft=Yes is what makes client_top enable its edit and delete buttons.
			JSUtil.ExecuteStartup(this,"parent.frames[\"frame_top\"].location=\"client_top.aspx?strLeft=Yes\";");
			JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main\"].client_main.action=\"client_main.aspx?strLeft=" + Server.UrlEncode(strTemp[0]+";"+strTemp[1]+";"+strTemp[2])+"\";");
			JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].client_main");
			JSUtil.ExecuteStartup(this,"parent.frames[\"frame_below\"].client_below.action=\"client_below.aspx?strLeft=" + Server.UrlEncode(strTemp[0]+";"+strTemp[1]+";"+strTemp[2])+"\";");
			JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].client_below");
		}
		#endregion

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
			this.Init +=new EventHandler(client_left_Init);
		}

		/// <summary>
		/// Runs during Init on every request so the three bound columns exist before view state
		/// restores the grid; their DataFields must match the aliases in ShowAll.
		/// </summary>
		private void client_left_Init(object sender, EventArgs e)
		{
			string[] strs= new string[3];
			strs[0]="年度";
			strs[1]="客户编号";
			strs[2]="币别";
			this.DataGridPro1.Align=CustomControl.DataGridPro.GridAlign.Full;
			this.DataGridPro1.bAllowMultiSelection=false;
			for(int i=0;i<=strs.GetUpperBound(0);i++)
			{
				BoundColumn column = new BoundColumn();
				column.HeaderText = strs[i];
				column.DataField = strs[i];
				DataGridPro1.theDataGrid.Columns.Add(column);
			}
		}
		#endregion
		/// <summary>
		/// Used only by Delete, which opens and closes it itself.
		/// </summary>
		SqlConnection sqlConnection1=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
	}
}
