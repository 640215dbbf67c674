/*
 * Lists approved production-order lines in a double-clickable grid and hands the chosen order
 * number and line number back through the session. The Init handler wires the double-click
 * delegate and builds the six bound columns on every request. Page_Load fills the grid from
 * 生产控制_已审订单 on the first load only. The double-click handler reads the first two cells of the
 * clicked row, stores them, sets the dialog's return value and closes the window.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace brametra.Production.MaterielPrint
{
	/// <summary>
	/// choose_productionid_dialog 的表格：已审的生产订单行。双击一行时以
	/// Session["ProductionID"] = {生产订单号, 行号} 返回给打开它的页面（printstock_frame）。
	/// </summary>
	public class choose_productionid_frame : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		private System.Data.SqlClient.SqlConnection sqlconnection1=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"] == null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			if(!IsPostBack)
			{
				SqlCommand mycommand=new SqlCommand();
				mycommand.CommandText=" SELECT  生产订单号 , 行号 , 物料编号 , 生产数量 , 预开工日 , 预完工日 FROM 生产控制_已审订单 ";
				// Rows whose 状态 is '0' or '9' are left out. Sorting by order number and then line
				// number keeps each order's lines together.
				mycommand.CommandText+=" WHERE ( 状态 <> '0' ) and ( 状态 <> '9' ) ORDER BY 生产订单号 ASC, 行号 ASC ";
				mycommand.Connection=sqlconnection1;
				sqlconnection1.Open();
				SqlDataReader mydatareader=mycommand.ExecuteReader();
				// The grid binds straight from the open reader, so the reader and the connection
				// are closed only after DataBind returns.
				DataGridPro1.DataSource=mydatareader;
				DataGridPro1.DataBind();
				mydatareader.Close();
				sqlconnection1.Close();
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
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.choose_productionid_frame_Init);
		}
		#endregion

		private void choose_productionid_frame_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.OnDblClick+=new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(DblclickRowd);
			// The column order fixes the cell positions that DblclickRowd reads, so cell 0 is
			// 生产订单号 and cell 1 is 行号.
			string[] ColumnsName={"生产订单号","行号","物料编号","生产数量","预开工日","预完工日"};
			for(int i=0;i<ColumnsName.Length;i++)
			{
				BoundColumn dgCol=new BoundColumn();
				dgCol.HeaderText=ColumnsName[i];
				dgCol.DataField=ColumnsName[i];
				DataGridPro1.theDataGrid.Columns.Add(dgCol);
			}
		}

		private void DblclickRowd(ref System.Web.UI.WebControls.DataGrid theDataGrid,int iMouseDblClickedRowIndex,int iMouseDblClickedColumnIndex)
		{
			// The returned array always has two items, the order number first and the line number
			// second.
			string[] Production={DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex].Cells[0].Text.Trim(),
									DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex].Cells[1].Text.Trim()};
			Session.Add("ProductionID",Production);
			JSUtil.ExecuteBlock(this,"window.returnValue='SubmitForm'");
			JSUtil.CloseWindow(this);
		}
	}
}
