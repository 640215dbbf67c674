/*
 * Lists the documents of one receiving job in a grid dialog and returns the double-clicked number
 * through Session["mySelectedAdjustNo"]. On the first request Page_Load picks a stored procedure
 * from whichever session flag the opener set. It keeps the procedure name in
 * ViewState["Procedure"] and binds its result with ShowAll. SelectAdjustNo_main_Init wires the
 * double-click handler and the three bound columns on every request.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI.WebControls;
using brametra.CustomControl;

namespace brametra.Purchase.Order
{
	/// <summary>
	/// 单号选择：应付款三个查询对话框（comeinconfirm_query_frame、comeinuntread_query_frame、
	/// directcomein_query_frame）双击起始/结束单号时以 SelectAdjustNo_dialog.aspx 打开它。列出打开它的页面
	/// 所在作业的单据（Session["comeinconfirm"] 验收单、Session["comeinuntread"] 验退单，否则直接收料单，
	/// 即各作业列表的 CG_..._left_showall），双击一行，把单号放进 Session["mySelectedAdjustNo"]，
	/// 关闭对话框并让打开它的页面回发。
	/// </summary>
	public class SelectAdjustNo_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void ShowAll()
		{
			// The procedure name comes from ViewState, so ShowAll must run after Page_Load has set
			// it.
			SqlCommand sqlCmd = new SqlCommand(ViewState["Procedure"].ToString(), sqlConnection1);
			sqlCmd.CommandType = CommandType.StoredProcedure;
			sqlConnection1.Open();
			SqlDataReader dreader = sqlCmd.ExecuteReader();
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
				// comeinconfirm is checked before comeinuntread, so if both flags are set the
				// acceptance procedure is used; with neither flag set, the direct-receipt
				// procedure is used.
				if (Session["comeinconfirm"] != null)
					ViewState["Procedure"] = "CG_comeinconfirm_left_showall";
				else if (Session["comeinuntread"] != null)
					ViewState["Procedure"] = "CG_comeinuntread_left_showall";
				else
					ViewState["Procedure"] = "CG_directcomein_left_showall";
				// 标记只用于这一次打开（取消时打开它的页面不会清掉它）
				Session["comeinconfirm"] = null;
				Session["comeinuntread"] = null;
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
			this.Init += new System.EventHandler(this.SelectAdjustNo_main_Init);
		}
		#endregion

		private void DblclickRow(ref DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
		{
			// Cell 0 holds the first bound column, 验收单号, and the number is trimmed before it goes
			// into the session.
			Session.Add("mySelectedAdjustNo", DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex].Cells[0]).Trim());
			// The returnValue "SubmitForm" makes the opener post back and read the stored number.
			JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");
			JSUtil.CloseWindow(this);
		}

		private void SelectAdjustNo_main_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.OnDblClick += new DataGridPro.dlgtDblClickEventHandler(this.DblclickRow);
			// The data fields equal the header texts, so each procedure must return columns with
			// exactly these names.
			string[] strHeaderText = {"验收单号", "单据日期", "应付标记"};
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
