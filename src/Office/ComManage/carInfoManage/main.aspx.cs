/*
 * Lists registered vehicles in a grid and carries out refresh, delete and filter requests that
 * another frame leaves in Session["Event"]. Each load of a list stores the DataTable in ViewState,
 * so later postback handlers can turn grid row indexes back into 车辆序号 values. The selection
 * handler stores the checked rows' 车辆序号 values in ViewState for a later "DeleteRow" event. It also
 * sends the clicked row's 车辆序号 to the top1 frame. A double-click puts the 车辆序号 in Session and
 * opens the detail dialog.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Office.ComManage.carInfoManage
{
	/// <summary>
	/// 车辆信息管理的车辆列表（top1 的 "main" 框架）：top1 以 Session["Event"] 让它刷新、删除、筛选；
	/// 选中行的车辆序号交给 top1（strNumber），双击行看车辆详细信息（main_info）。
	/// </summary>
	public class main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		protected System.Data.DataTable DTable;
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		/// <summary>
		/// Shared by the full list and the filtered list; filter_Table appends its where clause and
		/// ordering to this text.
		/// </summary>
		private const string SelectString = " select 车辆序号, 号牌号码, 车辆类型, 厂牌型号, 核定载客, 发证日期, 车辆状态  from 协同办公_车辆登记表 ";

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!IsPostBack)
			{
				TableInit();
			}

			// Session["Event"] is checked on every load, postbacks included, because the other
			// frame triggers these actions by setting the value and reloading this page.
			if (Session["Event"] != null)
			{
				switch (Session["Event"].ToString())
				{
					case "ReInit":
					case "ShowAll":
						// Each event is removed before it is handled, so a later reload does not
						// run it again.
						Session.Remove("Event");
						TableInit();
						break;
					case "DeleteRow":
						Session.Remove("Event");
						if (this.ViewState["selectDeleteRows"] != null)
						{
							DeleteRow();
							TableInit();
						}
						break;
					case "Filter":
						Session.Remove("Event");
						if (Session["EventArg"] != null)
						{
							filter_Table();
							Session.Remove("EventArg");
						}
						break;
				}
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
			this.ID = "main";
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.main_Init);
		}
		#endregion

		// 条件查找并显示所有满足条件的记录
		private void filter_Table()
		{
			DBZenberia db = new DBZenberia();
			// Both lists are ordered by 车辆序号, which keeps grid row indexes in line with DTable row
			// indexes.
			string sqlString = SelectString + " where   ( " + DBUtil.ParameterizeFilter(Session["EventArg"].ToString(), db.theSqlSelectCommand) + " )  order by 车辆序号 ";
			db.ExecuteSelectCommand(sqlString, "车辆登记表");
			DTable = (DataTable)db.theDataSet.Tables["车辆登记表"];
			// Saved so the selection and double-click handlers can read the rows that are on
			// screen.
			ViewState["DTable"] = DTable;
			DataGridShow(DTable);
		}

		// 页面首次显示所有记录
		private void TableInit()
		{
			DBZenberia db = new DBZenberia();
			db.ExecuteSelectCommand(SelectString + " order by 车辆序号 ", "车辆登记表");
			DTable = (DataTable)db.theDataSet.Tables["车辆登记表"];
			DataGridShow(DTable);
			ViewState["DTable"] = DTable;
		}

		// 删除选中的车辆
		private void DeleteRow()
		{
			System.Data.SqlClient.SqlCommand me = new System.Data.SqlClient.SqlCommand();
			me.Connection = sqlConnection1;
			sqlConnection1.Open();
			string[] Rowvalue = (string[])ViewState["selectDeleteRows"];
			try
			{
				// Length - 1 skips the empty last element that the trailing comma leaves after
				// Split. For example, "5,9," gives ["5","9",""], so 5 and 9 are deleted. With
				// nothing checked, "" gives [""] and the loop does not run.
				for (int i = 0; i < (Rowvalue.Length - 1); i++)
				{
					me.CommandText = "  delete 协同办公_车辆登记表   where 车辆序号=@carSeq    ";
					me.Parameters.Clear();
					me.Parameters.AddWithValue("@carSeq", Rowvalue[i]);
					me.ExecuteNonQuery();
				}
			}
			catch (Exception ex)
			{
				// A failed delete shows an alert, and the rows after it are not deleted.
				JSUtil.Alert(this, ex.Message.ToString());
			}
			finally
			{
				sqlConnection1.Close();
			}
		}

		private void DataGridShow(DataTable DT)
		{
			DataGridPro1.DataSource = DT;
			DataGridPro1.DataBind();
		}

		// 打勾的行留作删除；点击的行的车辆序号交给 top1，供"修改"使用
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, Int32 iMouseClickedRowIndex)
		{
			String strRows = "";
			DTable = (DataTable)ViewState["DTable"];
			for (System.Int32 iRow = 0; iRow < arr_bSelection.Length; iRow++)
			{
				if (arr_bSelection[iRow])
				{
					strRows += (DTable.Rows[iRow]["车辆序号"]).ToString() + ",";
				}
			}
			// Replaced on every selection change, so a delete uses only the latest set of checked
			// rows.
			ViewState["selectDeleteRows"] = strRows.Split(new Char[] { ',' });

			// -1 means the change came without a row click, so top1 keeps its current strNumber.
			if (iMouseClickedRowIndex != -1)
			{
				string str = DTable.Rows[iMouseClickedRowIndex]["车辆序号"].ToString();
				JSUtil.ExecuteBlock(this, "parent.frames[\"top1\"].top1.action='top.aspx?strNumber=" + Server.UrlEncode(str) + "'");
			}
		}

		// 双击行：车辆详细信息（main_info_main 从 Session["RowInfo"] 取车辆序号）
		private void DataGridPro1_DblClick(ref System.Web.UI.WebControls.DataGrid theDataGrid, Int32 iMouseDblClickedRowIndex, Int32 iMouseDblClickedColumnIndex)
		{
			DTable = (DataTable)ViewState["DTable"];
			// The 车辆序号 goes through Session rather than the dialog URL.
			Session["RowInfo"] = DTable.Rows[iMouseDblClickedRowIndex]["车辆序号"].ToString();
			JSUtil.OpenDialog(this, "main_info.aspx", 600, 480);
		}

		private void main_Init(object sender, EventArgs e)
		{
			// The handlers are attached during Init on every request, so the grid's postback
			// events reach them.
			this.DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			this.DataGridPro1.OnDblClick += new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(this.DataGridPro1_DblClick);

			BoundColumn cln;
			string[] theColumnNames = { "号牌号码", "车辆类型", "厂牌型号", "核定载客", "发证日期", "车辆状态" };
			for (int i = 0; i < theColumnNames.Length; i++)
			{
				cln = new BoundColumn();
				cln.HeaderText = theColumnNames[i];
				cln.DataField = theColumnNames[i];
				// Shows the issue date without its time part.
				if (theColumnNames[i] == "发证日期")
					cln.DataFormatString = "{0:yyyy-MM-dd}";
				this.DataGridPro1.theDataGrid.Columns.Add(cln);
			}
		}
	}
}
