/*
 * Lists the distinct year, salesperson and product-code combinations of the 销售订单_人员商品 table in a
 * single-select grid, and drives the sibling frames from that list. Selecting a row copies its
 * three key cells into the three text boxes. It then emits startup script that reloads the top
 * frame with strLeft=Yes and resubmits the main and below frame forms with the keys joined by ';'.
 * A request carrying Event=Delete deletes the rows matching the text-box values posted with it,
 * rebinds the grid and clears the other frames. Page_Load blanks the boxes only after
 * EventDealWith has read them.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;

namespace brametra.SalesOrder.Object
{
	///<summary>
	///Summary description for personnelclass_left.
	///</summary>
	public class personnelclass_left : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox SelectFirstData;
		protected System.Web.UI.WebControls.TextBox SelectSecondData;
		protected System.Web.UI.WebControls.TextBox SelectThirdData;

		/// <summary>
		/// Opened only inside Delete; grid queries go through DBZenberia instead of this
		/// connection.
		/// </summary>
		private SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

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
			this.Init += new System.EventHandler(this.personnelclass_left_Init);

		}
		#endregion

		protected brametra.CustomControl.DataGridPro DataGridPro1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			//////验证是否拥有权限
			if((Session["uid"]==null) || (Session["uid"].ToString()==""))
			{	
				// Without a non-empty uid in session the request is sent to the login page and the
				// rest of Page_Load is skipped.
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
			if(!IsPostBack)
			{		
				// Only the first GET binds the grid here; on postback it is rebound only by the
				// ShowAll or Delete events.
				ShowAll();
			}
			// Delegate subscriptions do not survive between requests, so the selection handler is
			// attached again on every load.
			DataGridPro1.functionSelectedIndexChangedEventHandler += new DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			EventDealWith();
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
					case "ShowAll":
						// Pointing the form action back at the bare page drops the Event query
						// string, so the next postback does not repeat the event.
						JSUtil.ExecuteBlock(this,"personnelclass_left.action=\"personnelclass_left.aspx\"");
						ShowAll();
						break;
					case "Delete":
						JSUtil.ExecuteBlock(this,"personnelclass_left.action=\"personnelclass_left.aspx\"");
						// The grid and the other frames are refreshed only when the delete
						// succeeded; on failure Delete has already shown an alert.
						if(Delete()==true)
						{
							ShowAll();
							//操作调出的按钮
							JSUtil.ExecuteStartup(this,"parent.frames[\"frame_top\"].location=\"personnelclass_top.aspx\";");
							//clear mainframe & belowframe
							JSUtil.ExecuteStartup(this,string.Format("parent.frames[\"frame_main\"].personnelclass_main.action=\"personnelclass_main.aspx?strLeft={0}\";",""));
							// An empty strLeft makes the main frame's Page_Load blank its fields,
							// and the below frame is resubmitted the same way.
							JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].personnelclass_main");
							JSUtil.ExecuteStartup(this,string.Format("parent.frames[\"frame_below\"].personnelclass_below.action=\"personnelclass_below.aspx?strLeft={0}\";",""));
							JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].personnelclass_below");
						}
						break;
				}

			}

		}

		/// <summary>
		/// Deletes by the three posted key values, all passed as string parameters; returns true
		/// even when no row matched, and false after alerting when the command or the log write
		/// throws.
		/// </summary>
		private bool Delete()
		{
			SqlCommand myCommand=new SqlCommand();
			myCommand.Connection=this.sqlConnection1;
			this.sqlConnection1.Open();	
			myCommand.CommandText = "delete from 销售订单_人员商品 where  " + 
				" 年=@Year and 销售员=@SalesID and 商品代码=@ProductClass";
			myCommand.Parameters.Add(new SqlParameter("@Year",SelectFirstData.Text));
			myCommand.Parameters.Add(new SqlParameter("@SalesID",SelectSecondData.Text));
			myCommand.Parameters.Add(new SqlParameter("@ProductClass",SelectThirdData.Text));
			// The connection is closed in finally, also when the method returns on an exception.
			try
			{
				myCommand.ExecuteNonQuery();		
				// The log entry is written only after ExecuteNonQuery returned without throwing.
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,300,null,"删除表“销售订单_人员商品”中记录成功！");
			}
			catch(Exception error)
			{
				JSUtil.Alert(this,"删除记录出错，请重试！" + error.Message);
				return false;
			}
			finally
			{
				this.sqlConnection1.Close();
			}
			this.sqlConnection1.Close();
			return true;

		}

		/// <summary>
		/// Builds the query from the column list, giving for example "select distinct 销售订单_人员商品.年
		/// as 年度,销售订单_人员商品.销售员 as 业务员编号,销售订单_人员商品.商品代码 as 产品类别 from … order by …".
		/// </summary>
		private void ShowAll()
		{	
			string[] strDGColumn = new string[3];
			strDGColumn[0] = "销售订单_人员商品.年  as   年度";
			strDGColumn[1]= "销售订单_人员商品.销售员  as 业务员编号";
			strDGColumn[2]= "销售订单_人员商品.商品代码  as  产品类别";	
			string strSQLCommand="select distinct " + strDGColumn[0];
			
			// GetUpperBound(0) is 2, so indexes 1 and 2 are appended after the first column, each
			// preceded by a comma.
			for (int i=1; i<= strDGColumn.GetUpperBound(0);i++)
			{
				strSQLCommand =strSQLCommand  + "," + strDGColumn[i];
			}
			strSQLCommand =strSQLCommand + "  from  销售订单_人员商品 order by "+
				"销售订单_人员商品.年,销售订单_人员商品.销售员,销售订单_人员商品.商品代码";
			DBZenberia db=new DBZenberia();
			db.ExecuteSelectCommand(strSQLCommand,"销售订单_人员商品");
			// The aliases in the query must equal the DataField names set in
			// personnelclass_left_Init, or the bound columns find no data.
			ShowDataGrid(db.theDataSet.Tables["销售订单_人员商品"]);			

		}

		private void ShowDataGrid(DataTable DT)
		{
			DataGridPro1.DataSource = DT;	
			DataGridPro1.DataBind();
		}


		/// <summary>
		/// With multi-selection switched off, the first selected item is the only one; no selection
		/// blanks the three boxes and leaves the frames unchanged.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
				string[] strCell=new string[3];
			if(DataGridPro1.SelectedItemCount == 0)
			{			
				SelectFirstData.Text="";	
				SelectSecondData.Text="";
				SelectThirdData.Text="";		
				return;
			}			

			int iChosedItem = DataGridPro1.GetFirstSelectedItemIndex();
			// Cells 0 to 2 follow the column order added in Init: year, salesperson, product
			// class.
			strCell[0] =DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[iChosedItem].Cells[0]);	
			strCell[1] =DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[iChosedItem].Cells[1]);	
			strCell[2] =DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[iChosedItem].Cells[2]);	
			SelectFirstData.Text =strCell[0].Trim();	
			SelectSecondData.Text =strCell[1].Trim();
			SelectThirdData.Text =strCell[2].Trim();	
			//操作调出的按钮
			JSUtil.ExecuteStartup(this,"parent.frames[\"frame_top\"].location=\"personnelclass_top.aspx?strLeft=Yes\";");
			//reset mainframe
			JSUtil.ExecuteStartup(this,string.Format("parent.frames[\"frame_main\"].personnelclass_main.action=\"personnelclass_main.aspx?strLeft={0}\";",Server.UrlEncode(strCell[0] + ";" + strCell[1] + ";" + strCell[2])));
			JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].personnelclass_main");
			//reset belowframe
			JSUtil.ExecuteStartup(this,string.Format("parent.frames[\"frame_below\"].personnelclass_below.action=\"personnelclass_below.aspx?strLeft={0}\";",Server.UrlEncode(strCell[0] + ";" + strCell[1] + ";" + strCell[2])));
			JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].personnelclass_below");
		}

		/// <summary>
		/// Columns are added during Init so they exist on every request before the grid is bound or
		/// its state restored.
		/// </summary>
		private void personnelclass_left_Init(object sender, System.EventArgs e)
		{	
			BoundColumn NewColumn;
			string[] strColumn=new string[]{"年度","业务员编号","产品类别"};	
			//set
			DataGridPro1.Align = DataGridPro.GridAlign.Full;
			// Single selection keeps GetFirstSelectedItemIndex pointing at the one chosen row.
			DataGridPro1.bAllowMultiSelection =false;		
			for (int i = 0; i <= strColumn.GetUpperBound(0);i ++)
			{
				NewColumn = new BoundColumn();
				NewColumn.HeaderText = strColumn[i];
				NewColumn.DataField =strColumn[i];														
				DataGridPro1.theDataGrid.Columns.Add(NewColumn);
			}			
		}

		
	}
}
