/*
 * Lists the distinct year, area and product keys of the area-product table in a single-select grid
 * and drives the top, main and below frames of the same frameset. Page_Load turns away requests
 * without a session uid, fills the grid on first load, subscribes the row-selection handler, runs
 * any Event command from the query string and then blanks the three key text boxes. Selecting a
 * row copies its three cells into those boxes and reloads the other frames with that key. Delete
 * reads the same boxes as its parameters, so a key selected on one request is posted back for the
 * delete on the next.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;


namespace brametra.SalesOrder.Object   
{
	public class areaproduct_left : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox SelectFirstData;
		protected System.Web.UI.WebControls.TextBox SelectSecondData;
		protected System.Web.UI.WebControls.TextBox SelectThirdData;
		/// <summary>
		/// Columns and single selection are set up in areaproduct_left_Init; the selection event is
		/// attached in Page_Load.
		/// </summary>
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		/// <summary>
		/// One connection per page instance; Delete opens and closes it itself, while ShowAll reads
		/// through DBZenberia instead.
		/// </summary>
		SqlConnection sqlConnection1=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

	
		private void Page_Load(object sender, System.EventArgs e)
		{
			if( Session["uid"] == null || Session["uid"].ToString() =="")
			{
				Response.Redirect( Request.ApplicationPath + "/PleaseLogin.aspx" );
				Response.End();
				return;
			}

			// On postbacks the grid rows come back from view state, so the query runs only on
			// first load or when an Event command calls ShowAll.
			if ( !IsPostBack )			
			{
				ShowAll();				
			}
			
			// Attached on every request, postbacks included, because event subscriptions are not
			// kept between requests.
			DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			//对客户端发送过来的事件进行处理 。应放在Page_Load的最后一行 
			EventDealWith();
			
			//初始化详细数据文本框。应放在EventDealWith方法之后，ShowAll()方法之前
			SelectFirstData.Text="";
			SelectSecondData.Text="";
			SelectThirdData.Text="";

		}
		private void EventDealWith()
		{
			if(Request.QueryString["Event"]!=null)
			{
				switch(Request.QueryString["Event"].ToString())
				{	
					case "Delete":
						// Resets the client form's action to the bare page URL so the next submit
						// does not carry Event=Delete again and repeat the delete.
						JSUtil.ExecuteBlock(this,"areaproduct_left.action=\"areaproduct_left.aspx\"");
						// The other frames are refreshed only when the delete succeeded; on
						// failure Delete has already shown an alert.
						if(Delete())
						{
							// Rebinding drops the deleted key from the grid; the top frame reloads
							// without strLeft, which leaves its edit and delete buttons disabled.
							ShowAll();
							//刷新frame_top
							JSUtil.ExecuteStartup(this,"parent.frames[\"frame_top\"].location=\"areaproduct_top.aspx\";");
														
							//刷新frame_main
							JSUtil.ExecuteStartup(this,string.Format("parent.frames[\"frame_main\"].areaproduct_main.action=\"areaproduct_main.aspx?strLeft={0}\";",""));
							// An empty strLeft makes the main page clear its fields; the below
							// frame is sent the same empty value.
							JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].areaproduct_main");
							
							//刷新frame_below
							JSUtil.ExecuteStartup(this,string.Format("parent.frames[\"frame_below\"].areaproduct_below.action=\"areaproduct_below.aspx?strLeft={0}\";",""));
							JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].areaproduct_below");
						}
						break;
					case "ShowAll":
						JSUtil.ExecuteBlock(this,"areaproduct_left.action=\"areaproduct_left.aspx\"");
						ShowAll();						
						break;	

					default:
						break;
				}
			}	
		}
		/// <summary>
		/// Deletes the rows matching the year, area and product held in the three key boxes, passed
		/// as parameters rather than spliced into the SQL. Zero matching rows still returns true
		/// and is logged as a success; only an exception returns false, after an alert and closing
		/// the connection.
		/// </summary>
		private bool Delete()
		{
			//删除记录
			SqlCommand sqlDelete=new SqlCommand();
			sqlDelete.Connection=sqlConnection1;
			sqlConnection1.Open();
			sqlDelete.CommandText="delete from 销售订单_地区产品 where  年=@Year and 地区编号=@AreaID and 物料编号=@ProductID";
			sqlDelete.Parameters.Add(new SqlParameter("@Year",SelectFirstData.Text));
			sqlDelete.Parameters.Add(new SqlParameter("@AreaID",SelectSecondData.Text));
			sqlDelete.Parameters.Add(new SqlParameter("@ProductID",SelectThirdData.Text));
			try
			{
				sqlDelete.ExecuteNonQuery();
				//记录操作日志――删除成功
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,301,null,"删除表“销售订单_地区产品”中记录成功！");
			}
			catch(Exception exp)
			{
				JSUtil.Alert(this,"删除记录出错，请重试！"+exp.Message);
				sqlConnection1.Close();
				return false;
			}
			sqlConnection1.Close();

			return true;
		}
		/// <summary>
		/// Builds select distinct F0,F1,F2 from the table, ordered by year, area and product: the
		/// loop runs for i = 1 and 2, putting a comma before each field. The aliases 年度, 地区编号 and
		/// 产品编号 must equal the DataField names set in areaproduct_left_Init, or binding throws for
		/// a missing field.
		/// </summary>
		private void ShowAll()
		{
			string[] strFields = new string[] {
					 "销售订单_地区产品.年  as   年度", 
					 "销售订单_地区产品.地区编号  as 地区编号",
					 "销售订单_地区产品.物料编号  as  产品编号"};
			string strSql= "select distinct "+strFields[0]; 			 
			for (int i = 1; i <= strFields.GetUpperBound(0); i++)
				strSql = strSql + ',' + strFields[i];
			strSql=strSql+"  from  销售订单_地区产品 order by 销售订单_地区产品.年,销售订单_地区产品.地区编号,销售订单_地区产品.物料编号";

			DBZenberia dbh =new DBZenberia();
			dbh.ExecuteSelectCommand(strSql,"销售订单_地区产品");
								

			// The result is read back under the same table name that was passed to
			// ExecuteSelectCommand.
			ShowDataGrid(dbh.theDataSet.Tables["销售订单_地区产品"]);
		}	
		private void ShowDataGrid(DataTable DT)
		{
			DataGridPro1.DataSource=DT;
			DataGridPro1.DataBind();
		}
		
	
		#region 客户端双击某行响应方法
		/// <summary>
		/// Multi-selection is turned off in Init, so the first selected row is taken as the key.
		/// With nothing selected, the key boxes are cleared and the other frames are left as they
		/// are.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			string[] strTemp =new string[3];
			
			//在文本框中显示出来
			if(DataGridPro1.SelectedItemCount==0)
			{
				SelectFirstData.Text="";
				SelectSecondData.Text="";
				SelectThirdData.Text="";

				return;
			}

			int iIndex = DataGridPro1.GetFirstSelectedItemIndex();	

			//注意获取顺序与设置的列数一致
			strTemp[0]=DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[iIndex].Cells[0]);
			strTemp[1]=DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[iIndex].Cells[1]);
			strTemp[2]=DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[iIndex].Cells[2]);
			
			SelectFirstData.Text = strTemp[0].Trim();
			SelectSecondData.Text = strTemp[1].Trim();
			SelectThirdData.Text = strTemp[2].Trim();


			// strLeft=Yes makes the top frame enable its edit and delete buttons.
			JSUtil.ExecuteStartup(this,"parent.frames[\"frame_top\"].location=\"areaproduct_top.aspx?strLeft=Yes\";");

			// The untrimmed cell values are joined as year;area;product and URL-encoded, so cells
			// Y, A01 and P7 give strLeft=Y%3bA01%3bP7, which the main page splits back on ';'.
			JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main\"].areaproduct_main.action=\"areaproduct_main.aspx?strLeft="+Server.UrlEncode(strTemp[0]+";"+strTemp[1]+";"+strTemp[2])+"\";");
			JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].areaproduct_main");

			JSUtil.ExecuteStartup(this,"parent.frames[\"frame_below\"].areaproduct_below.action=\"areaproduct_below.aspx?strLeft="+Server.UrlEncode(strTemp[0]+";"+strTemp[1]+";"+strTemp[2])+"\";");
			JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].areaproduct_below");

		}
		#endregion

		#region Web Form 设计器生成的代码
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
			this.Init += new System.EventHandler(this.areaproduct_left_Init);

		}

		#endregion

		/// <summary>
		/// Columns are added on every request during Init, before view state is restored, because
		/// columns added in code are not persisted. Their DataField values must match the aliases
		/// in ShowAll, in the same order that the selection handler reads the cells.
		/// </summary>
		private void areaproduct_left_Init(object sender, System.EventArgs e)
		{	
			BoundColumn bc1;			
			//注意三个参数与表字段的实际顺序要一致
			string[] strLabel=new string[]{"年度","地区编号","产品编号"};;			     

			//必须为DataGridPro进行初始化
			this.DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;//注意GridAlign.Margin需要设置DataGridPro1.strMarginWidth= "0,15px,0,15px";
			this.DataGridPro1.bAllowMultiSelection=false;			

			//循环添加列
			for (int i = 0; i <= strLabel.GetUpperBound(0); i++)
			{
				bc1=new BoundColumn();
				bc1.HeaderText=strLabel[i];
				bc1.DataField=strLabel[i];
				DataGridPro1.theDataGrid.Columns.Add(bc1);
			}
		}
	}
}
