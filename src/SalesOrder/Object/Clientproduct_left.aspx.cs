/*
 * Lists the distinct year, client, product and currency keys of the client-product table in a
 * single-select grid, and uses that grid to drive the sibling top, main and below frames. When a
 * row is selected, its four keys go into the hidden text boxes and are sent, joined by semicolons,
 * to the main and below frames. A later request with Event=Delete reads the posted boxes and
 * deletes that key. Page_Load clears the boxes after event handling, so a key lasts only one round
 * trip.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;

using brametra;

using brametra.CustomControl;

namespace brametra.SalesOrder.Object
{
	/// <summary>
	/// clientproduct_left 的摘要说明。
	/// </summary>
	public class clientproduct_left : System.Web.UI.Page
	{
		/// <summary>
		/// These carry the selected row's year, client ID, product ID and currency from the
		/// selection postback to the next request, where Delete uses them as its WHERE values.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox SelectFirstData;
		protected System.Web.UI.WebControls.TextBox SelectSecondData;
		protected System.Web.UI.WebControls.TextBox SelectThirdData;
		protected System.Web.UI.WebControls.TextBox SelectFourthData;
		protected brametra.CustomControl.DataGridPro DataGridPro1;

	    private SqlConnection sqlConnection1 = 
	        new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
				
		private void Page_Load(object sender, System.EventArgs e)
		{
            // 在此处放置用户代码以初始化页面
			#region 返回登陆页面
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();    //停止页面的执行，并引发EndRequest事件			
				return;
			}
			#endregion

			if(!IsPostBack)
			{
				ShowAll();
			}
			// This is subscribed on every request, postbacks included, because the grid raises its
			// selection event after Load and event handlers are not kept between requests.
			DataGridPro1.functionSelectedIndexChangedEventHandler +=
				new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
				
			//页面事件EventDealWith处理
			EventDealWith();		

			// This runs after EventDealWith has read the boxes, so Delete still sees the posted
			// key. The selection handler runs after Load and may fill the boxes again before
			// render.
			SelectFirstData.Text = "";
			SelectSecondData.Text = "";
			SelectThirdData.Text = "";
			SelectFourthData.Text = "";
		}
	
		#region EventDealWith
		private void EventDealWith()
		{
			//1、通过Request.QueryString["Event"]来截获对页面有何动作。
			if(Request.QueryString["Event"] != null)
			{
				//2、如果有Event参数的话，就根据这个参数值的不同来进行相应的动作
				switch (Request.QueryString["Event"].ToString())
				{
					// Resetting the form action drops the Event query string, so the next postback
					// from this frame does not repeat the delete.
					case "Delete" :
					{
						//删除某一记录后，显示所有记录
						JSUtil.ExecuteBlock(this,"clientproduct_left.action=\"clientproduct_left.aspx\"");
						// On success, the top frame reloads without strLeft, which turns off its
						// edit and delete buttons, and the main and below frames get an empty
						// strLeft so they clear. On failure, Delete has already shown the error
						// and nothing is refreshed.
						if(Delete() == true)
						{
							ShowAll();				
							JSUtil.ExecuteStartup(this,"parent.frames[\"frame_top\"].location=\"clientproduct_top.aspx\";");
							JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main\"].clientproduct_main.action=\"clientproduct_main.aspx?strLeft=" + "" + "\";");
							JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].clientproduct_main");
							JSUtil.ExecuteStartup(this,"parent.frames[\"frame_below\"].clientproduct_below.action=\"clientproduct_below.aspx?strLeft=" + "" + "\";");
							JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].clientproduct_below");
						}
						break;
					}
					case "ShowAll" :
					{
						JSUtil.ExecuteBlock(this,"clientproduct_left.action=\"clientproduct_left.aspx\"");
						ShowAll();
						break;
					}
				}								
			}
		}
		#endregion

  		#region 数据删除函数
		/// <summary>
		/// All four key values go in as parameters, and year goes in as text. On an exception it
		/// alerts the message and returns false, and no log entry is written.
		/// </summary>
		private bool Delete()
		{
			//定义存储删除语句的变量
			
			SqlCommand sql ;
			sql = new SqlCommand();
			sql.Connection = sqlConnection1;
			
			sqlConnection1.Open();
			sql.CommandText = @"delete from 销售订单_客户产品 where  年=@year and 客户编号=@clientid and 物料编号=@productid and 货币名称=@currency";
			sql.Parameters.Add(new SqlParameter("@year", SelectFirstData.Text));
			sql.Parameters.Add(new SqlParameter("@clientid", SelectSecondData.Text));
			sql.Parameters.Add(new SqlParameter("@productid", SelectThirdData.Text));
			sql.Parameters.Add(new SqlParameter("@currency", SelectFourthData.Text));
			
			try
			{
				//执行刚才组织好的sql
				sql.ExecuteNonQuery();
				
				DBUtil.WriteLog(Session["uid"].ToString(), Request.UserHostAddress, 305, 
					null, "删除表“销售订单_客户产品”中记录成功！");
			}
			catch ( Exception e )
			{
				JSUtil.Alert(this,"删除记录出错，请重试！" + e.Message );
				sqlConnection1.Close();
				return false;
			}
			
			sqlConnection1.Close();
			
			return true;

		}
		#endregion
		
		#region ShowAll
		/// <summary>
		/// The loop runs i = 1 to 3 (GetUpperBound of a four-element array) and appends ",expr"
		/// after expression 0. The aliases, and the unaliased client ID, must equal the DataField
		/// names set in clientproduct_left_Init, or binding that column breaks.
		/// </summary>
		private void ShowAll()
		{
			//定义将将作为查询中，Select后面的缀字符串的数组
			string [] strCatTemp = new string[4];
			strCatTemp[0] = "销售订单_客户产品.年  as   年度" ;
			strCatTemp[1] = "销售订单_客户产品.客户编号" ;
			strCatTemp[2] = "销售订单_客户产品.物料编号  as  产品编号" ;
			strCatTemp[3] = "销售订单_客户产品.货币名称  as  币别" ;

			string strSelectCommand = "select distinct " ;                   //分割字符串的缀字符串
			strSelectCommand = strSelectCommand + strCatTemp[0];			
			for(int i = 1;i <= strCatTemp.GetUpperBound(0);i++)
			{
				strSelectCommand = strSelectCommand + "," + strCatTemp[i];			
			}			
			strSelectCommand	= strSelectCommand	
								+ "  from  销售订单_客户产品 "
								+ " order by 销售订单_客户产品.年,销售订单_客户产品.客户编号,销售订单_客户产品.物料编号,销售订单_客户产品.货币名称";

			DBZenberia dbhexie = new DBZenberia();
			dbhexie.ExecuteSelectCommand(strSelectCommand, "销售订单_客户产品");

			ShowDataGrid(dbhexie.theDataSet.Tables["销售订单_客户产品"]);
		
		}
		#endregion
		
		#region ShowDataGrid
		private void ShowDataGrid(DataTable DT)
		{

			DataGridPro1.DataSource = DT;
			DataGridPro1.DataBind();
		
		}
		#endregion

		#region DataGridPro1_OnSelectionChanged
		/// <summary>
		/// With nothing selected, the key boxes are cleared. For a row Y, C1, P1, CUR, both frames
		/// receive strLeft as the URL-encoded "Y;C1;P1;CUR", which the main page splits on ';'. The
		/// URL uses the untrimmed cell texts, while the boxes get trimmed copies.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool [] arr_bSelection,  int iMouseClickedRowIndex)
		{
			string [] strTemp = new String[4];

			if(DataGridPro1.SelectedItemCount == 0)
			{
				SelectFirstData.Text = "";
				SelectSecondData.Text = "";
				SelectThirdData.Text = "";
				SelectFourthData.Text = "";

				return;
			}

            int iTemp = DataGridPro1.GetFirstSelectedItemIndex();
			strTemp[0] = DataGridPro1.GetCellValue( DataGridPro1.theDataGrid.Items[iTemp].Cells[0] );
			strTemp[1] = DataGridPro1.GetCellValue( DataGridPro1.theDataGrid.Items[iTemp].Cells[1] );
			strTemp[2] = DataGridPro1.GetCellValue( DataGridPro1.theDataGrid.Items[iTemp].Cells[2] );
			strTemp[3] = DataGridPro1.GetCellValue( DataGridPro1.theDataGrid.Items[iTemp].Cells[3] );
						
			SelectFirstData.Text = strTemp[0].Trim();
			SelectSecondData.Text = strTemp[1].Trim();
			SelectThirdData.Text = strTemp[2].Trim();
			SelectFourthData.Text = strTemp[3].Trim();

			//好象没有逻辑意义，但是不加上去的话显示不出来刷新条
			JSUtil.ExecuteStartup(this,"parent.frames[\"frame_top\"].location=\"clientproduct_top.aspx?strLeft=Yes\";");
			JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main\"].clientproduct_main.action=\"clientproduct_main.aspx?strLeft=" + Server.UrlEncode(strTemp[0] + ";" + strTemp[1] + ";" + strTemp[2] + ";" + strTemp[3]) + "\";");
			JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].clientproduct_main");
			JSUtil.ExecuteStartup(this,"parent.frames[\"frame_below\"].clientproduct_below.action=\"clientproduct_below.aspx?strLeft=" + Server.UrlEncode(strTemp[0] + ";" + strTemp[1] + ";" + strTemp[2] + ";" + strTemp[3]) + "\";");
			JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].clientproduct_below");
		}
		#endregion
	
		#region OnInit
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
			this.Init += new System.EventHandler(this.clientproduct_left_Init);
		}
		#endregion

		/// <summary>
		/// Columns are added in Init on every request, so they exist before view state and postback
		/// data are processed. Their order fixes the cell indexes 0-3 that the selection handler
		/// reads.
		/// </summary>
		private void clientproduct_left_Init(object sender, System.EventArgs e)
		{
			//动态得到DataGridPro中的列标
			string [] strArray = new String[4];
			strArray[0] = "年度";
			strArray[1] = "客户编号";
			strArray[2] = "产品编号";
			strArray[3] = "币别";

			DataGridPro1.Align = DataGridPro.GridAlign.Full;
			DataGridPro1.bAllowMultiSelection = false;
						
			for(int i = 0; i <= strArray.GetUpperBound(0);i++)
			{
				BoundColumn bcSubColumnName = new BoundColumn();
				bcSubColumnName.HeaderText = strArray[i];
				bcSubColumnName.DataField = strArray[i];
				DataGridPro1.theDataGrid.Columns.Add(bcSubColumnName);
			}
		}
	}
}
