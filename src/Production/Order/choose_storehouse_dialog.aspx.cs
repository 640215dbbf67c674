/*
 * Shows every warehouse in a grid and returns the double-clicked warehouse's code and name through
 * the session. Init wires the double-click handler and adds the two bound columns on every
 * request. ShowAll binds the rows from 仓储库存_仓库编号 on the first load only. The handler reads cells 0
 * and 1, sets the dialog's return value and closes the window.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Configuration;
using brametra.CustomControl;

namespace brametra.Production.Order
{
	/// <summary>
	/// choose_storehouse_dialog: 仓库选择（生产订单修改、重工计划、锁定订单维护的仓库框双击打开）。
	/// 双击一行把 {仓库编号, 仓库名称} 放入 Session["ArrStoreHouse"]，返回 "SubmitForm"，
	/// 如 choose_departmentID_main 对部门所做。
	/// </summary>
	public class choose_storehouse_dialog : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		private SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void ShowAll()
		{
			SqlCommand cmd=new SqlCommand();
			cmd.CommandText="SELECT 仓库编号,仓库名称 FROM 仓储库存_仓库编号 ORDER BY 仓库编号";
			cmd.Connection=sqlConnection1;
			sqlConnection1.Open();
			SqlDataReader dreader=cmd.ExecuteReader();
			// The grid binds straight from the reader, so the reader and the connection are closed
			// only after DataBind.
			DataGridPro1.DataSource=dreader;
			DataGridPro1.DataBind();
			dreader.Close();
			sqlConnection1.Close();
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				ShowAll();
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
			this.Init += new System.EventHandler(this.choose_storehouse_dialog_Init);
		}
		#endregion

		/// <summary>双击选择</summary>
		private void DblclickRowd(ref System.Web.UI.WebControls.DataGrid theDataGrid,int iMouseDblClickedRowIndex,int iMouseDblClickedColumnIndex)
		{
			string[] szText=new string[2];
			// Replace strips the &nbsp; that the grid renders for an empty cell, so a blank value
			// comes back as an empty string.
			szText[0]=DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex].Cells[0].Text.Trim().Replace("&nbsp;","");
			szText[1]=DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex].Cells[1].Text.Trim().Replace("&nbsp;","");
			Session["ArrStoreHouse"]=szText;
			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
			JSUtil.CloseWindow(this);
		}

		private void choose_storehouse_dialog_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.OnDblClick+=new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(DblclickRowd);
			if(!IsPostBack)
			{
				DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			}
			// Columns are rebuilt on every request in the same order as the query's fields, which
			// keeps cell 0 the code and cell 1 the name.
			string[] szCols={"仓库编号","仓库名称"};
			for(int i=0;i<szCols.Length;i++)
			{
				BoundColumn myBoundColumn=new BoundColumn();
				myBoundColumn.HeaderText=szCols[i];
				myBoundColumn.DataField=szCols[i];
				DataGridPro1.theDataGrid.Columns.Add(myBoundColumn);
			}
		}
	}
}
