/*
 * Lists every distinct year, department and product-class combination from 销售订单_部门商品 in a
 * single-select grid and drives the sibling frames from it. Page_Load checks the session login,
 * binds the grid on the first request, hooks the selection handler, runs any Event action from the
 * query string, then clears the three key boxes. Selecting a row copies its three cells into those
 * boxes and posts the main and below frames with the keys joined by ';' in strLeft. A later
 * Event=Delete reads the boxes back to delete that row.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Security;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using CrystalDecisions.Web;
using CrystalDecisions.ReportSource;
using brametra.CustomControl;

namespace brametra.SalesOrder.Object
{
	public class branchclass_left : Page
	{
		protected TextBox SelectFirstData;
		protected TextBox SelectSecondData;
		protected TextBox SelectThirdData;
		protected DataGridPro DataGridPro1;

		/// <summary>
		/// One connection per page instance, opened and closed inside Delete only; the grid query
		/// goes through DBZenberia instead.
		/// </summary>
		private SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Every page in this frame set repeats this check; without a non-empty uid the request
			// ends after the redirect and nothing below runs.
			if ( Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect( Request.ApplicationPath +"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			if (!IsPostBack)
			{
				ShowAll();
			}

			// Event handlers are not kept between requests, so the selection handler is attached
			// again on every load, postbacks included.
			DataGridPro1.functionSelectedIndexChangedEventHandler += new DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);			
			EventDealWith();
			// Cleared only after EventDealWith has run, so a Delete still sees the posted keys;
			// moving these lines above the EventDealWith call would make Delete run with empty
			// keys.
			SelectFirstData.Text = "";
			SelectSecondData.Text = "";
			SelectThirdData.Text = "";

		}

		/// <summary>
		/// Only the values Delete and ShowAll are acted on; any other Event value, or none, does
		/// nothing.
		/// </summary>
		private void EventDealWith()
		{
			if (Request.QueryString["Event"] != null)
			{
				switch( Request.QueryString["Event"].ToString())
				{
					case "Delete":
						// Resets the form action to the bare page URL so the next postback does
						// not carry Event=Delete again.
						JSUtil.ExecuteBlock(this, "branchclass_left.action=\"branchclass_left.aspx\"" );
						if(  Delete() )
						{
							ShowAll();
							// After a delete the top frame loads without strLeft=Yes, which turns
							// its 修改 and 删除 buttons off, and the main and below frames are posted
							// an empty strLeft so that they clear their fields.
							JSUtil.ExecuteStartup(this,  "parent.frames[\"frame_top\"].location=\"branchclass_top.aspx\";" );
							JSUtil.ExecuteStartup(this,  String.Format("parent.frames[\"frame_main\"].branchclass_main.action=\"branchclass_main.aspx?strLeft={0}\";" , "")  );
							JSUtil.SubmitForm( this, "parent.frames[\"frame_main\"].branchclass_main");
							JSUtil.ExecuteStartup(this,  String.Format("parent.frames[\"frame_below\"].branchclass_below.action=\"branchclass_below.aspx?strLeft={0}\";" , "")  );
							JSUtil.SubmitForm( this, "parent.frames[\"frame_below\"].branchclass_below");
							return;
						}
						// A failed delete has already shown an alert inside Delete, so the grid
						// and the other frames are left as they were.
						break;
					case "ShowAll":	
						JSUtil.ExecuteBlock(this, "branchclass_left.action=\"branchclass_left.aspx\"" );
						ShowAll();
						break;
				}
			}
		}

		/// <summary>
		/// Deletes the rows matching the three posted keys, all bound as string parameters, and
		/// writes a log entry on success. Returns false after an alert when the command throws; the
		/// connection is closed on both paths.
		/// </summary>
		private bool Delete()
		{
			SqlCommand mycommand = new SqlCommand();
			mycommand.Connection = sqlConnection1;
			sqlConnection1.Open();

			mycommand.CommandText = "delete from 销售订单_部门商品 where  年=@year and 部门编号=@departmentID and 商品代码=@productClass";
			mycommand.Parameters.Add(new SqlParameter("@year", SelectFirstData.Text));
			mycommand.Parameters.Add(new SqlParameter("@departmentID", SelectSecondData.Text));
			mycommand.Parameters.Add(new SqlParameter("@productClass", SelectThirdData.Text));
			try
			{
				mycommand.ExecuteNonQuery();
				//记录日志
				DBUtil.WriteLog( Session["uid"].ToString(),
					Request.UserHostAddress,
					269,
					null,
					"删除表“销售订单_部门商品”中记录成功！" );
			}
			catch (Exception ex)
			{
				sqlConnection1.Close();
				JSUtil.Alert(this, "删除记录出错，请重试！" + ex.Message);
				return false;
			}
			sqlConnection1.Close();

			return true;
		}

		private void ShowAll()
		{
			string[] strSelectColumn = new string[3];
			// The aliases 年度 and 产品类别, together with the plain 部门编号 column, must equal the
			// DataField names set in branchclass_left_Init, or the bound columns find no data.
			strSelectColumn[0]= "销售订单_部门商品.年  as   年度";
			strSelectColumn[1]= "销售订单_部门商品.部门编号 ";
			strSelectColumn[2]= "销售订单_部门商品.商品代码  as  产品类别";
			
			//生成SQL语句
			string strSQL = "select distinct " +  strSelectColumn[0];
			// Joins the remaining columns with commas; with three entries i runs 1 to 2, giving
			// "select distinct col0,col1,col2".
			for (int i = 1; i <= strSelectColumn.GetUpperBound(0); i++)
			{
				strSQL = strSQL + "," + strSelectColumn[i];
			}
			strSQL += "  from  销售订单_部门商品 order by 销售订单_部门商品.年,销售订单_部门商品.部门编号,销售订单_部门商品.商品代码";
            
			DBZenberia	myZenberia= new DBZenberia();
			myZenberia.ExecuteSelectCommand(strSQL, "销售订单_部门商品");
			ShowDataGrid(myZenberia.theDataSet.Tables["销售订单_部门商品"]);
		}

		private void ShowDataGrid(DataTable DT)
		{
			DataGridPro1.DataSource= DT; 
			DataGridPro1.DataBind(); 
		}

		/// <summary>
		/// Only the first selected row is used, which matches the multi-selection setting made in
		/// Init. With no row selected, the keys are cleared and the other frames are left alone.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			string[] strValue = new string[3];
			if (DataGridPro1.SelectedItemCount == 0)
			{
				SelectFirstData.Text ="";
				SelectSecondData.Text = "";
				SelectThirdData.Text = "";
				return;
			}
			int i = DataGridPro1.GetFirstSelectedItemIndex();
			// Cells 0 to 2 follow the column order added in Init: year, department, product class.
			strValue[0] = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[i].Cells[0]);
			strValue[1] = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[i].Cells[1]);
			strValue[2] = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[i].Cells[2]);
			SelectFirstData.Text = strValue[0].Trim();
			SelectSecondData.Text = strValue[1].Trim();
			SelectThirdData.Text = strValue[2].Trim();

			// strLeft=Yes is what makes the top frame enable its edit and delete buttons.
			JSUtil.ExecuteStartup(this,  "parent.frames[\"frame_top\"].location=\"branchclass_top.aspx?strLeft=Yes\";" );
			// The untrimmed values are sent as "a;b;c", URL-encoded; branchclass_main splits this
			// on ';' back into year, department and product class.
			JSUtil.ExecuteStartup(this,  "parent.frames[\"frame_main\"].branchclass_main.action=\"branchclass_main.aspx?strLeft=" + Server.UrlEncode(strValue[0] + ";" + strValue[1] + ";" + strValue[2]) + "\";"  );
			JSUtil.SubmitForm( this, "parent.frames[\"frame_main\"].branchclass_main");

			JSUtil.ExecuteStartup(this,  "parent.frames[\"frame_below\"].branchclass_below.action=\"branchclass_below.aspx?strLeft=" + Server.UrlEncode(strValue[0] + ";" + strValue[1] + ";" + strValue[2]) + "\";"  );
			JSUtil.SubmitForm( this, "parent.frames[\"frame_below\"].branchclass_below");

		}

		#region Web 窗体设计器生成的代码



		override protected void OnInit(EventArgs e)
		{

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
			this.Init += new System.EventHandler(branchclass_left_Init);
					
		}
		#endregion

		/// <summary>
		/// Builds the three bound columns on each request, during Init; HeaderText and DataField
		/// share the same strings, so renaming a header also renames the field it binds to.
		/// </summary>
		private void branchclass_left_Init(object sender, System.EventArgs e)
		{
			BoundColumn myBoundColumn;
			string[] aryHeader = new string[3];
			aryHeader[0]="年度";
			aryHeader[1]="部门编号";
			aryHeader[2]="产品类别";
			//DataGridPro1
			DataGridPro1.Align = DataGridPro.GridAlign.Full;
			DataGridPro1.bAllowMultiSelection = false;
			for (int i=0 ; i <= aryHeader.GetUpperBound(0) ; i++)
			{
				myBoundColumn = new BoundColumn();
				myBoundColumn.HeaderText  = aryHeader[i];
				myBoundColumn.DataField = aryHeader[i];
				DataGridPro1.theDataGrid.Columns.Add(myBoundColumn);
			}
		}

	
	}
}
