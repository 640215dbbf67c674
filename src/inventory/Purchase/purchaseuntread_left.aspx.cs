/*
 * Lists, in a single-select grid, the documents with business code 6303 whose status is OP or CL
 * and whose order flag is R, with the status rewritten as text. Other frames request a new listing
 * through Session["Event"]: ShowAll, Search with the typed text in EventArg, or Filter with a SQL
 * condition in EventArg. The event is cleared after use. Picking a row loads that number into the
 * header and detail Show frames and resubmits the top toolbar with it as SelectionNumber; an empty
 * selection sends them back to their blank state.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI.WebControls;
using brametra.CustomControl;

namespace brametra.inventory.Purchase
{
	/// <summary>
	/// 采购退货的单据列表（左框）：列出业务编号 6303、有订单（R）的未改库存和已改库存单据；顶部工具栏的
	/// 搜索、筛选和保存后的全部显示经 Session["Event"] 传来；选中一张单据时，表头和明细框显示它，
	/// 顶部工具栏记下它（修改、删除用）。写法同 directuntread_left。
	/// </summary>
	public class purchaseuntread_left : System.Web.UI.Page
	{
		protected DataGridPro DataGridPro1;
		/// <summary>
		/// Column names added by the Init handler, in the order that fixes each cell's position.
		/// </summary>
		protected string[] strShowFileds;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
			// Attached before any DataBind on every request, so every listing below gets its
			// status labels.
			DataGridPro1.theDataGrid.ItemDataBound += new DataGridItemEventHandler(DataGridPro1_ItemDataBound);
			if (!Page.IsPostBack)
				Show("", null);
			// Attached on every request, after the first-load listing, so row clicks that post
			// back are handled.
			DataGridPro1.functionSelectedIndexChangedEventHandler += new DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			if (Session["Event"] != null)
			{
				switch (Session["Event"].ToString())
				{
					case "ShowAll":
						Show("", null);
						Session["Event"] = null;
						break;
					case "Search":
						string s = Session["EventArg"].ToString();
						// @s is a substring match on the number or the date text; @state must
						// equal a stored status code.
						Show(" and (单据编号 like @s or convert(char(19),单据日期,20) like @s or 状态 like @state)", s);
						Session["Event"] = null;
						break;
					case "Filter":
						// The filter condition is inserted as text between parentheses, not as a
						// parameter.
						Show(" and (" + Session["EventArg"].ToString() + ")", null);
						Session["Event"] = null;
						break;
				}
			}
		}

		/// <summary>The documents, narrowed by a search value or by the filter dialog's clause.</summary>
		private void Show(string where, string search)
		{
			SqlDataAdapter da = new SqlDataAdapter("select 单据编号,单据日期,状态 from 仓储库存_业务主表 where 业务编号='6303' and (状态='OP' or 状态='CL') and upper(有无订单)='R'" + where,
				System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			if (search != null)
			{
				// The text is surrounded with % wildcards; for example, 07 searches for %07%.
				da.SelectCommand.Parameters.AddWithValue("@s", "%" + search + "%");
				// Users can type the displayed status label: 未改库存 turns into OP and 已改库存 into CL.
				da.SelectCommand.Parameters.AddWithValue("@state", search.Replace("未改库存", "OP").Replace("已改库存", "CL"));
			}
			DataTable dt = new DataTable();
			da.Fill(dt);
			DataGridPro1.DataSource = dt;
			DataGridPro1.DataBind();
		}

		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			// A result of -1 means nothing is selected.
			int iIndex = DataGridPro1.GetFirstSelectedItemIndex();
			if (iIndex == -1)
			{
				JSUtil.ExecuteBlock(this, "parent.frames[\"frame_top\"].purchaseuntread_top.action=\"purchaseuntread_top.aspx?SelectionNumber={*null*}\";\n parent.frames[\"frame_top\"].purchaseuntread_top.submit();");
				// The header and detail frames are reset to their empty Show pages unless EventArg
				// carries exactly this marker. EventArg is cleared in both cases.
				if (Session["EventArg"] == null || Session["EventArg"].ToString() != "Yes{************}")
				{
					JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_top\"].location=\"purchaseuntread_main_topShow.aspx\"");
					JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].location=\"purchaseuntread_main_downShow.aspx\"");
				}
				Session["EventArg"] = null;
				return;
			}
			Session["EventArg"] = null;
			// The number column is located by its header name, so a change in column order does
			// not break it.
			string strNumber = DataGridPro1.theDataGrid.Items[iIndex].Cells[UIUtil.GetIndex(DataGridPro1.theDataGrid.Columns, "单据编号")].Text;
			JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_top\"].location=\"purchaseuntread_main_topShow.aspx?strNumber=" + Server.UrlEncode(strNumber) + "\"");
			JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].location=\"purchaseuntread_main_downShow.aspx?strNumber=" + Server.UrlEncode(strNumber) + "\"");
			JSUtil.ExecuteBlock(this, "parent.frames[\"frame_top\"].purchaseuntread_top.action=\"purchaseuntread_top.aspx?SelectionNumber=" + Server.UrlEncode(strNumber) + "\";\n parent.frames[\"frame_top\"].purchaseuntread_top.submit();");
		}

		private void DataGridPro1_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
			// Index 2 is the status column, matching the third name in strShowFileds.
			TableCell strStatus = e.Item.Cells[2];
			if (strStatus.Text.Trim() == "OP")
				strStatus.Text = "未改库存";
			if (strStatus.Text.Trim() == "CL")
				strStatus.Text = "已改库存";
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
			this.Init += new System.EventHandler(this.purchaseuntread_left_Init);
		}
		#endregion

		private void purchaseuntread_left_Init(object sender, System.EventArgs e)
		{
			if (!Page.IsPostBack)
				DataGridPro1.Align = DataGridPro.GridAlign.Full;
			// The three columns are created on every request, ahead of view state restore, so
			// postbacks get the same columns. Widths are listed in column order.
			DataGridPro1.szColumnsWidth = "80,80,60";
			DataGridPro1.bAllowMultiSelection = false;
			strShowFileds = new string[] { "单据编号", "单据日期", "状态" };
			for (int i = 0; i < strShowFileds.Length; i++)
			{
				BoundColumn dbcl = new BoundColumn();
				dbcl.HeaderText = strShowFileds[i];
				dbcl.DataField = strShowFileds[i];
				// Index 1 is the date column and is shown in short date format.
				if (i == 1)
					dbcl.DataFormatString = "{0:d}";
				DataGridPro1.theDataGrid.Columns.Add(dbcl);
			}
		}
	}
}
