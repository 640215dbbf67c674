/*
 * Lists quotes whose state is 2 in a grid and, when a row is clicked, passes that quote number to
 * the other frames through Session. Init builds five bound columns whose DataField names match
 * ShowAll's column aliases, plus a status column that ShowAll adds in memory. The first
 * non-postback Load fills the grid. The selection handler stores the quote number, has the top
 * frame's form submitted, and reloads the main and below frames so rework_main.aspx can pick up
 * the number.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;

using Microsoft.Web.UI.WebControls;
using brametra.CustomControl;

namespace brametra.SalesOrder.Price
{
	/// <summary>
	/// rework_left 的摘要说明。
	/// </summary>
	public class rework_left : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		
		#region method
		private void ShowAll()
		{
			string[]			strFieldsArray = {"报价单号","DATENAME(yyyy, 报价日期) + '-' + DATENAME(mm, 报价日期) + '-' + DATENAME(day, 报价日期)  AS  报价日期","基础信息_客户档案.客户编号+'.'+基础信息_客户档案.客户简称  as  客户信息"
										 ,"DATENAME(yyyy, 跟催日期) + '-' + DATENAME(mm, 跟催日期) + '-' + DATENAME(day, 跟催日期)  AS  跟催日期"};
			DataSet				dS = new DataSet();
			DataTable			dtMain;
	
			SqlDataAdapter		MyCommand = new SqlDataAdapter();
			SqlCommand			myCommand = new SqlCommand();
			
			MyCommand.SelectCommand = myCommand;
			myCommand.Connection = sqlConnection1;
			sqlConnection1.Open();

			myCommand.CommandText = "select "+strFieldsArray[0]; 
			// GetUpperBound(0) is 3 for the four entries, so items 1 to 3 are appended after item
			// 0 as a comma-separated select list.
			for (int i=1;i<=strFieldsArray.GetUpperBound(0);i++)
			{
				myCommand.CommandText += "," + strFieldsArray[i];
			}
			myCommand.CommandText += "  FROM  销售订单_报价主表  INNER JOIN  基础信息_客户档案  ON  基础信息_客户档案.客户编号= 销售订单_报价主表.客户编号  where  销售订单_报价主表.状态=2 ";
			MyCommand.Fill(dS);
			dtMain = dS.Tables[0];
			sqlConnection1.Close();

			//下面三行为给DataTable增加一个值为“2.已审核”的状态列，并作为DataGridPro 的数据源
			dtMain.Columns.Add(new DataColumn("状态",typeof(string)));
			for (int i=0;i<dtMain.Rows.Count;i++)
			{
				// The select yields four columns (indices 0 to 3), so the added 状态 column is index
				// 4; every row gets the same text because the where clause admits only state 2.
				dtMain.Rows[i][4] = "2.已审核";
			}

			if(dtMain != null && dtMain.Rows.Count != 0)
			{
				ViewState.Add("dtShow", dtMain);
			}

			DataGridPro1.DataSource = dtMain;
			DataGridPro1.DataBind();
		}

		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid,bool[]  arr_bSelection, int iMouseClickedRowIndex)
		{
			int							iSelectedRowIndex = 0;
			string						strSelectMain;

			iSelectedRowIndex = iMouseClickedRowIndex;
			// -1 means no row was clicked, so nothing is stored or reloaded.
			if (iSelectedRowIndex == -1)
			{
				return;
			}

			// Cell 0 holds 报价单号 because it is the first column added in rework_left_Init.
			strSelectMain = DataGridPro1.theDataGrid.Items[iSelectedRowIndex].Cells[0].Text.ToString().Trim();//报价单号
			Session.Add("strSelectMain", strSelectMain);
			// rework_main.aspx removes strSelectMain after reading it, and that removal does not
			// touch this separate copy.
			Session.Add("strSelectBelow", strSelectMain);

			Session.Add("strEnableButton", "yes");

			JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].rework_top");
			// The Session values are set before these scripts run, so the reloaded
			// rework_main.aspx and rework_below.aspx see them.
			JSUtil.ExecuteStartup(this, @" this.parent.document.frames[""frame_main""].location=""rework_main.aspx""");
			JSUtil.ExecuteStartup(this, @" this.parent.document.frames[""frame_below""].location=""rework_below.aspx""");
		}
		#endregion

		#region event handling
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				// A request without a non-empty uid in Session goes to the login page before any
				// query runs.
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			if (!IsPostBack)
			{
				DataGridPro1.szColumnsWidth = "70,70,80,70,60";
				ShowAll();
			}

			// Handler attachments do not survive between requests, so this one is redone on every
			// load, postbacks included.
			DataGridPro1.functionSelectedIndexChangedEventHandler += new DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
		}
		#endregion

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent hooks Init before base.OnInit raises it, so rework_left_Init
			// runs here and the columns exist before Load.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.rework_left_Init);

		}
		#endregion

		private void rework_left_Init(object sender, System.EventArgs e)
		{
			string[]				strHearderTextArray = {"报价单号","报价日期","客户信息","跟催日期","状态"}; 
			BoundColumn				bdColumn;

			DataGridPro1.Align = DataGridPro.GridAlign.Full;			
			DataGridPro1.bAllowMultiSelection = false;

			for(int m = 0;m <= strHearderTextArray.GetUpperBound(0);m++)
			{
				bdColumn = new BoundColumn();
				bdColumn.HeaderText = strHearderTextArray[m];
				bdColumn.DataField = strHearderTextArray[m];
				DataGridPro1.theDataGrid.Columns.Add(bdColumn);
			}
		}
	}
}
