/*
 * Lookup dialog listing distinct forecast numbers from lines with status 'N' and returning the
 * choice through Session key "input13forecastno". Init wires the grid's click and double-click
 * handlers and its one column, and the query runs only on the first request. A click stores the
 * first selected row's value. A double-click stores it and closes with return value "SubmitForm",
 * as Confirm does, while Cancel closes without it.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
namespace brametra.PlanManage.MrpSource
{
	/// <summary>
	/// forecastno 的摘要说明。
	/// </summary>
	public class forecastno01 : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				Bind();
			}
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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.forecastno01_Init);

		}
		#endregion
		private void Bind()
		{
			// CloseConnection ties the connection to the reader; the Close call after DataBind
			// shuts it in any case.
			SqlConnection myConnection = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			myConnection.Open() ;

			SqlCommand myCommand = new SqlCommand("SELECT DISTINCT 预测单号 FROM 计划管理_预测销售 WHERE (状态 IN ('N'))",  myConnection) ;

			this.DataGridPro1.DataSource = myCommand.ExecuteReader(System.Data.CommandBehavior.CloseConnection); 
			this.DataGridPro1.DataBind();

			myConnection.Close();
		}

		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
		{
			if (this.DataGridPro1.SelectedItemCount==0)
			{
				return;
			}
			// Uses the first selected row rather than the clicked index; -1 ends the handler
			// without storing anything.
			int iIndex=this.DataGridPro1.GetFirstSelectedItemIndex();
			if(iIndex==-1)
			{
				return;
			}
			
			string strID=this.DataGridPro1.GetCellValue(this.DataGridPro1.theDataGrid.Items[iIndex].Cells[0]);
			Session.Add("input13forecastno",strID);
		}

		/// <summary>
		/// Does the same lookup as a click, then closes the dialog; the double-clicked indexes are
		/// not used.
		/// </summary>
		private void DblClicking(ref System.Web.UI.WebControls.DataGrid theDataGrid,int iMouseDblClickedRowIndex,int iMouseDblClickedColumnIndex)
		{
			if (this.DataGridPro1.SelectedItemCount==0)
			{
				return;
			}
			int iIndex=this.DataGridPro1.GetFirstSelectedItemIndex();
			if(iIndex==-1)
			{
				return;
			}
			
			string strID=this.DataGridPro1.GetCellValue(this.DataGridPro1.theDataGrid.Items[iIndex].Cells[0]);
			Session.Add("input13forecastno",strID);

			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
			JSUtil.CloseWindow(this);
		}


		private void forecastno01_Init(object sender, System.EventArgs e)
		{
			// Attached in Init on every request, before the page raises postback events, so clicks
			// on a postback reach these handlers.
			this.DataGridPro1.OnDblClick+=new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(this.DblClicking);
			this.DataGridPro1.functionSelectedIndexChangedEventHandler+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			this.DataGridPro1.Top=50;
			this.DataGridPro1.Height=0; 
			this.DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Bottom;

			// The grid's only column; its DataField matches the column the SELECT in Bind returns.
			BoundColumn newColumn=new BoundColumn();
			newColumn.HeaderText="预测单号";
			newColumn.DataField="预测单号";
			this.DataGridPro1.theDataGrid.Columns.Add(newColumn);
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are matched on their exact ToString text; any other button does nothing.
			switch(sender.ToString())
			{
				case "ToolbarButton - btnConfirm":
					JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
					JSUtil.CloseWindow(this);
					break;
				case "ToolbarButton - btnCancel":
					JSUtil.CloseWindow(this);
					break;
				default:
					break;
			}
		}
	}
}
