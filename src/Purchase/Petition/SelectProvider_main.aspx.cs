/*
 * Lets the user pick a provider from a grid. The list is read once, on the first request. A
 * double-click copies the clicked row's two cells into Session and closes the dialog with a return
 * value for its opener.
 */
using System;
using System.Data.SqlClient;
using System.Web.UI.WebControls;
using brametra.CustomControl;

namespace brametra.Purchase.Petition
{
	/// <summary>
	/// 供应商选择：列出供应商编号和简称，双击一行，把编号和简称放进 Session["mySelectedProvider"]、
	/// Session["mySelectedProviderShort"]（打开它的页面读这两个值），关闭对话框并让打开它的页面回发。
	/// 询价单录入的筛选对话框以 ../Petition/SelectProvider_dialog.aspx 打开它。
	/// </summary>
	public class SelectProvider_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		/// <summary>
		/// Rows come ordered by 供应商编号, and their columns bind by name to the two headers added in
		/// Init.
		/// </summary>
		private void ShowAll()
		{
			SqlCommand SqlQuery = new SqlCommand("select 供应商编号, 供应商简称 from 基础信息_供应商档案 order by 供应商编号", sqlConnection1);
			sqlConnection1.Open();
			SqlDataReader dreader = SqlQuery.ExecuteReader();
			DataGridPro1.DataSource = dreader;
			DataGridPro1.DataBind();
			dreader.Close();
			sqlConnection1.Close();
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
			if (!IsPostBack)
			{
				ShowAll();
			}
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.SelectProvider_main_Init);
		}
		#endregion

		/// <summary>
		/// Cells 0 and 1 follow the header order set in Init; the values are trimmed before they go
		/// into Session.
		/// </summary>
		private void DblclickRow(ref DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
		{
			Session.Add("mySelectedProvider", DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex].Cells[0]).Trim());
			Session.Add("mySelectedProviderShort", DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex].Cells[1]).Trim());
			// returnValue is set before the window closes, since the opener reads it only after
			// the dialog ends.
			JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");
			JSUtil.CloseWindow(this);
		}

		private void SelectProvider_main_Init(object sender, System.EventArgs e)
		{
			// The handler and columns are attached in Init so they exist before postback events
			// fire.
			DataGridPro1.OnDblClick += new DataGridPro.dlgtDblClickEventHandler(this.DblclickRow);
			string[] strHeaderText = {"供应商编号", "供应商简称"};
			for (int i = 0; i <= strHeaderText.GetUpperBound(0); i++)
			{
				BoundColumn column = new BoundColumn();
				column.HeaderText = strHeaderText[i];
				column.DataField = strHeaderText[i];
				DataGridPro1.theDataGrid.Columns.Add(column);
			}
			DataGridPro1.Align = DataGridPro.GridAlign.Full;
		}
	}
}
