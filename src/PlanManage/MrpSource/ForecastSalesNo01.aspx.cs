/*
 * Lookup dialog listing forecast numbers from the stored procedure pr_ForecastSalesNo and
 * returning the chosen one through Session. Init adds the single bound column. Every Load,
 * postbacks included, moves a row filter found in Session into ViewState, hooks the grid's click
 * and double-click handlers and rebinds. A click stores the first cell under "ForecastNo_input". A
 * double-click stores it and closes the window with return value "SubmitForm", as Confirm does;
 * Cancel closes without setting that value.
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
	/// ForecastSalesNo 的摘要说明。
	/// </summary>
	public class ForecastSalesNo01 : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		private void Page_Load(object sender, System.EventArgs e)
		{
			// The filter moves to ViewState and is cleared from Session, so later postbacks of
			// this page keep it and it is not picked up again on the next open.
			if(Session["RowFilterQueryString"]!=null)
			{
				this.ViewState.Add("RowFilterQueryString",Session["RowFilterQueryString"]);
				Session["RowFilterQueryString"]=null;
			}
			this.DataGridPro1.OnDblClick+=new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(this.DblClicking);
			this.DataGridPro1.functionSelectedIndexChangedEventHandler+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			// Both bounds are null, so both procedure parameters are sent as DBNull.
			this.BindData(null,null);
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
			this.Init += new System.EventHandler(this.ForecastSalesNo01_Init);

		}
		#endregion
		private void BindData(string strStartNo,string strEndNo)
		{
			// Without a filter in ViewState, only rows with status 'N' are shown.
			string strRowFilter="状态 IN ('N')";
			DataSet SalesNoDataSet=new DataSet();
			SalesNoDataSet.CaseSensitive =true;
			SqlDataAdapter SalesNoDataAdapter=new SqlDataAdapter(); 
			SqlConnection SalesNoConnection=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			SqlCommand myCommand=new SqlCommand("[pr_ForecastSalesNo]",SalesNoConnection); 
			SalesNoDataAdapter.SelectCommand=myCommand;
			myCommand.CommandType =System.Data.CommandType.StoredProcedure;
			
			SqlParameter paraStartNo=myCommand.Parameters.Add("@StartNo", System.Data.SqlDbType.NVarChar,9);
			SqlParameter paraEndNo=myCommand.Parameters.Add("@EndNo", System.Data.SqlDbType.NVarChar,9);
			
			// A null, empty or blank bound becomes DBNull; a non-blank start value is trimmed.
			if(strStartNo==null||strStartNo.Trim()==""){paraStartNo.Value=System.DBNull.Value;}
			else
			{paraStartNo.Value=strStartNo.Trim();}
			
			if(strEndNo==null||strEndNo.Trim()==""){paraEndNo.Value=System.DBNull.Value;}
			else
			{paraEndNo.Value=strEndNo;}
			SalesNoConnection.Open();
			try
			{
				SalesNoDataAdapter.Fill(SalesNoDataSet,"计划管理_预测销售");
			}
			catch
			{
				// If the fill fails, the grid is left unbound and the method returns after closing
				// the connection.
				SalesNoConnection.Close();
				return;
			}
            if(this.ViewState["RowFilterQueryString"]!=null)
            {
                strRowFilter=this.ViewState["RowFilterQueryString"].ToString();
            }

			// The filter applies to the table named in the Fill call; OriginalRows shows the rows
			// as they were filled.
			DataView SalesNoDataView=new DataView(SalesNoDataSet.Tables["计划管理_预测销售"],strRowFilter,null,DataViewRowState.OriginalRows);
			this.DataGridPro1.DataSource=SalesNoDataView;
			this.DataGridPro1.DataBind();

			SalesNoConnection.Close();
			return ;
		}

		private void DblClicking(ref System.Web.UI.WebControls.DataGrid theDataGrid,int iMouseDblClickedRowIndex,int iMouseDblClickedColumnIndex)
		{
			// Reads the first and only column of the double-clicked row; the column index is not
			// used.
			string strID=this.DataGridPro1.GetCellValue(this.DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex].Cells[0]);
			Session.Add("ForecastNo_input",strID);
			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
			JSUtil.CloseWindow(this);
		}

		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
		{
			// With no selection nothing is stored; otherwise the clicked row index is used.
			if (this.DataGridPro1.SelectedItemCount==0)
			{
				return;
			}
			string strID=this.DataGridPro1.GetCellValue(this.DataGridPro1.theDataGrid.Items[iMouseClickedRowIndex].Cells[0]);
			Session.Add("ForecastNo_input",strID) ;
		}

		private void ForecastSalesNo01_Init(object sender, System.EventArgs e)
		{
			this.DataGridPro1.Top=50;
			this.DataGridPro1.Height=0; 
			this.DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Bottom;

			// The grid's only column; its DataField must match the column name the procedure
			// returns.
			BoundColumn newColumn=new BoundColumn();
			newColumn.HeaderText="预测单号";
			newColumn.DataField="预测单号";
			this.DataGridPro1.theDataGrid.Columns.Add(newColumn);
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are matched on their exact ToString text.
			if(sender.ToString()=="ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
			}

			if(sender.ToString()=="ToolbarButton - btnConfirm")
			{
				// Closes with return value "SubmitForm"; the value a click stored earlier stays in
				// Session.
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
				
			}

		}
	}
}
