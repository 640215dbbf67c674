/*
 * Shows forecast numbers in a one-column grid, optionally limited to a start and end number, and
 * sends a clicked number to frame02. A two-element string array in Session["PreId_input0301"]
 * supplies the range. Load moves it into ViewState and fills the grid through stored procedure
 * pr_input0101. Clicking a row puts the first cell into Session["ChooseForecastNo"] and submits
 * input02 in frame02.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Drawing.Printing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using CrystalDecisions.CrystalReports.Engine; 
using System.Configuration;
using System.Web.Mail;
using DataTransformService;

namespace brametra.PlanManage.MrpSource
{
	/// <summary>
	/// input01 的摘要说明。
	/// </summary>
	public class input01 : System.Web.UI.Page
	{
		
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			DataGridPro1.functionSelectedIndexChangedEventHandler+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			// The range moves from Session to ViewState and the Session slot is cleared, so
			// postbacks of this page keep the same range while a new range can wait in Session.
			if(Session["PreId_input0301"]!=null)
			{this.ViewState.Add("PreId_input0301",Session["PreId_input0301"]);Session["PreId_input0301"]=null;}
			if(this.ViewState["PreId_input0301"]!=null)
			{
				string[] strSession=(string[])this.ViewState["PreId_input0301"];
				// Index 0 is the start number and index 1 the end number, so the array needs at
				// least two elements.
				Bind(strSession[0].Trim(),strSession[1].Trim());
			}
			else
			{Bind(null,null);}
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
			this.Init += new System.EventHandler(this.input01_Init);
		}
		#endregion

		private void Bind(string strStartNo,string strEndNo)
		{
			SqlConnection _con=new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			SqlCommand cmd=new SqlCommand("[pr_input0101]",_con);
			cmd.CommandType=CommandType.StoredProcedure;
			SqlParameter ps_StartNo=cmd.Parameters.Add("@StartNo",SqlDbType.NChar,9);
			SqlParameter ps_EndNo=cmd.Parameters.Add("@EndNo",SqlDbType.NChar,9);
			// Null or blank bounds are sent as DBNull, so with no stored range both parameters are
			// NULL.
			if (strStartNo==null||strStartNo.Trim()=="") {ps_StartNo.Value=DBNull.Value;} else {ps_StartNo.Value=strStartNo;}
			if (strEndNo==null||strEndNo.Trim()=="") {ps_EndNo.Value=DBNull.Value;} else {ps_EndNo.Value=strEndNo;}
			_con.Open();
			DataGridPro1.DataSource=cmd.ExecuteReader(CommandBehavior.CloseConnection);
			DataGridPro1.DataBind();	
			_con.Close();
		}

		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			//选择行改变时的操作
			if (DataGridPro1.SelectedItemCount==0) 
			{
				return;
			}
			else
			{
				
				string sId1;
				sId1=DataGridPro1.GetCellValue(((TableRow)DataGridPro1.theDataGrid.Items[iMouseClickedRowIndex]).Cells[0]);
				Session.Add("ChooseForecastNo",sId1);
				
				JSUtil.SubmitForm(this,"top.frames['frame02'].input02");
			}
		}

		private void input01_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.Top=50;
			DataGridPro1.Height=0;
			DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Bottom;

			BoundColumn cl;
				cl = new BoundColumn();
				// The DataField must match a column name returned by pr_input0101.
				cl.HeaderText = "预测单号";
				cl.DataField = "预测单号";
				DataGridPro1.theDataGrid.Columns.Add(cl);
		}
	}
}
