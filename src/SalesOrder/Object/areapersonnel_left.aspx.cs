/*
 * Left frame of a frame-based editor for rows of 销售订单_地区人员, keyed by year, area number and
 * salesperson. It lists the distinct keys in a single-select grid and drives the other frames from
 * the chosen row. A selection copies the three key values into hidden text boxes, posts them
 * joined by ';' to the main and below frames, and tells the top frame to enable editing. A request
 * with Event=Delete reads those posted boxes, deletes the matching row, reloads the grid and
 * resets the other frames with an empty key. The grid columns built in Init must carry the same
 * names as the aliases in the select.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using brametra.CustomControl;

namespace brametra.SalesOrder.Object
{
	/// <summary>
	/// areapersonnel_left 的摘要说明。
	/// </summary>
	public class areapersonnel_left : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox SelectFirstData;
		protected System.Web.UI.WebControls.TextBox SelectSecondData;
		protected System.Web.UI.WebControls.TextBox SelectThirdData;
		private System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		/// <summary>
		/// Every request needs a logged-in user; without Session["uid"] the response is redirected
		/// and ended before any grid or database work.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			
			//未登录，请重新登录
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}

			if (!IsPostBack)
			{
				// The grid is filled on the first request; later requests reload it only through
				// the Delete or ShowAll events.
				ShowAll();
			}

			//绑定DataGridPro的事件
			DataGridPro1.functionSelectedIndexChangedEventHandler += new DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			
			// Runs before the hidden boxes are cleared below, because Delete reads the key values
			// that were posted in them.
			EventDealWith();

			// The boxes are emptied after event handling so a stale key is not posted with the
			// next request; the selection handler fills them again when a row is chosen.
			SelectFirstData.Text = "";
			SelectSecondData.Text = "";
			SelectThirdData.Text = "";
		}

		/// <summary>
		/// Dispatches on the Event query value; any other value, or none, does nothing. Each case
		/// first resets the form action to the bare page URL so the next post does not repeat the
		/// event.
		/// </summary>
		private void EventDealWith()
		{
			//处理要执行的事情
			if(Request.QueryString["Event"] != null)
			{
				switch(Request.QueryString["Event"].ToString())
				{
					case  "Delete":    
						JSUtil.ExecuteBlock(this,"areapersonnel_left.action=\"areapersonnel_left.aspx\"");
						if(Delete())
						{
							ShowAll();

							// After a delete nothing is selected, so the top frame is reloaded
							// without strLeft=Yes, which turns Edit and Delete off. The main frame
							// clears itself on the empty strLeft.
							JSUtil.ExecuteStartup(this, "parent.frames[\"frame_top\"].location=\"areapersonnel_top.aspx\";");

							JSUtil.ExecuteStartup(this, string.Format(
								"parent.frames[\"frame_main\"].areapersonnel_main.action=\"areapersonnel_main.aspx?strLeft={0}\";",
								""));
							JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].areapersonnel_main");

							JSUtil.ExecuteStartup(this, string.Format(
								"parent.frames[\"frame_below\"].areapersonnel_below.action=\"areapersonnel_below.aspx?strLeft={0}\";",
								""));
							JSUtil.SubmitForm(this, "parent.frames[\"frame_below\"].areapersonnel_below");
						}
						break; 
					case "ShowAll":     
						JSUtil.ExecuteBlock(this,"areapersonnel_left.action=\"areapersonnel_left.aspx\"");
						ShowAll();
						break; 
					default: 
						break; 
				} 
			}
		}


		
		/// <summary>
		/// Deletes the row whose year, area number and salesperson equal the posted hidden-box
		/// values, passed as parameters. Success is logged with the current user and client
		/// address. On failure the connection is closed, the error text is shown in an alert and
		/// false is returned, so the caller skips the refresh. A delete that matches no row still
		/// returns true.
		/// </summary>
		private bool Delete()
		{
			SqlCommand myCommand = new SqlCommand();
			myCommand.Connection = this.sqlConnection1;
			this.sqlConnection1.Open();
			myCommand.CommandText =
				"delete from 销售订单_地区人员 where  年=@Year and 地区编号=@AreaID and 销售员=@SalesID";
			myCommand.Parameters.Add(new SqlParameter("@Year", SelectFirstData.Text));
			myCommand.Parameters.Add(new SqlParameter("@AreaID", SelectSecondData.Text));
			myCommand.Parameters.Add(new SqlParameter("@SalesID", SelectThirdData.Text));

			//执行Sql,出错则提示
			try
			{
				int iRecordsAffected = myCommand.ExecuteNonQuery();
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,303,null, "删除表“销售订单_地区人员”中记录成功！");
			}
			catch(Exception error)
			{
				sqlConnection1.Close();
				JSUtil.Alert(this,"删除记录出错，请重试！"+error.Message.ToString());
				return false;
			}

			sqlConnection1.Close();
		

			return true;
		}

		/// <summary>
		/// Builds "select distinct ...年 as 年度,...地区编号 as 地区编号,...销售员 as 业务员编号", ordered by year,
		/// area and salesperson. The aliases are the DataField names of the grid columns made in
		/// Init, so renaming one side breaks the binding.
		/// </summary>
		private void ShowAll()
		{
			string[] strColumnNameArray = new string[3]; 
			strColumnNameArray[0] = "销售订单_地区人员.年  as   年度";
			strColumnNameArray[1] = "销售订单_地区人员.地区编号  as 地区编号";
			strColumnNameArray[2] = "销售订单_地区人员.销售员  as  业务员编号";

			string strCmd;
			strCmd  = "select distinct "+strColumnNameArray[0];
			// GetUpperBound(0) is 2 here, so the loop appends items 1 and 2 after a comma each.
			for(int i=1; i<=strColumnNameArray.GetUpperBound(0); i++)
				strCmd += ","+strColumnNameArray[i];

			strCmd += "  from  销售订单_地区人员 order by 销售订单_地区人员.年,销售订单_地区人员.地区编号,销售订单_地区人员.销售员";


			DBZenberia myDataSet=new DBZenberia();
			myDataSet.ExecuteSelectCommand(strCmd,"销售订单_地区人员");
			ShowDataGrid(myDataSet.theDataSet.Tables["销售订单_地区人员"]); 		
		}
		private void ShowDataGrid(System.Data.DataTable DT)
		{
			
			DataGridPro1.DataSource = DT;
			DataGridPro1.DataBind();

			return;
		}

		//表格选择项调用函数
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			string[] strTemp = new string[3];

			if(DataGridPro1.SelectedItemCount == 0)
			{
				SelectFirstData.Text = "";
				SelectSecondData.Text = "";
				SelectThirdData.Text = "";
				return;
			}

			int iSelectedRowIndex = DataGridPro1.GetFirstSelectedItemIndex();
			strTemp[0] = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[iSelectedRowIndex].Cells[0]);
			strTemp[1] = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[iSelectedRowIndex].Cells[1]);
			strTemp[2] = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[iSelectedRowIndex].Cells[2]);
			
			SelectFirstData.Text = strTemp[0].Trim();
			SelectSecondData.Text = strTemp[1].Trim();
			SelectThirdData.Text = strTemp[2].Trim();

			//更改菜单项
			JSUtil.ExecuteStartup(this, "parent.frames[\"frame_top\"].location=\"areapersonnel_top.aspx?strLeft=Yes\";");

			//打开编辑页面并传值
			JSUtil.ExecuteStartup(this, 
				"parent.frames[\"frame_main\"].areapersonnel_main.action=\"areapersonnel_main.aspx?strLeft="+Server.UrlEncode(strTemp[0]+";"+strTemp[1]+";"+strTemp[2])+"\";");
			JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].areapersonnel_main");

			JSUtil.ExecuteStartup(this, 
				"parent.frames[\"frame_below\"].areapersonnel_below.action=\"areapersonnel_below.aspx?strLeft="+Server.UrlEncode(strTemp[0]+";"+strTemp[1]+";"+strTemp[2])+"\";");
			JSUtil.SubmitForm(this, "parent.frames[\"frame_below\"].areapersonnel_below");

			return;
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.areapersonnel_left_Init);

		}
		#endregion

		#region 自定义程序段
		/// <summary>
		/// Runs on every request before the grid restores its state, adding one bound column per
		/// alias with the same header and data field. Single selection is set here.
		/// </summary>
		private void areapersonnel_left_Init(object sender, System.EventArgs e)
		{
			System.Web.UI.WebControls.BoundColumn myBoundColumn;

			string[] strColumnNameArray = new string[3]; 
			strColumnNameArray[0] = "年度"; 
			strColumnNameArray[1] = "地区编号"; 
			strColumnNameArray[2] = "业务员编号"; 

			DataGridPro1.Align=DataGridPro.GridAlign.Full;

			DataGridPro1.bAllowMultiSelection = false;

			for(int i=0; i<=strColumnNameArray.GetUpperBound(0); i++)
			{  
				myBoundColumn = new System.Web.UI.WebControls.BoundColumn();       
				myBoundColumn.HeaderText = strColumnNameArray[i];
				myBoundColumn.DataField = strColumnNameArray[i];

				DataGridPro1.theDataGrid.Columns.Add(myBoundColumn); 
			}
		}

		#endregion
		
	}
}
