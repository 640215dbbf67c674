/*
 * Lists the schedule entries for one day in a grid and deletes the selected entry. On every load
 * the page rebuilds the day's time window from session year, month and day values. It then queries
 * 协同办公_日程安排 between those bounds, binds the grid, and rewrites the type and status cells for
 * display. Selecting a row copies its four visible cells into hidden text boxes. A later request
 * carrying event=Delete reads those boxes to delete the matching entry, along with message rows of
 * type '4' sent at its start time, and then lists again. strShowFields is filled at Init and
 * drives both the grid columns and the query.
 */
using System;
using System.ComponentModel;
using System.Data;
using brametra.CustomControl;
namespace brametra.Office.ComManage
{
	/// <summary>
	/// 日程安排查询列表页面。
	/// </summary>
	public class DayPlan_Query_main : System.Web.UI.Page
	{
	
		/// <summary>
		/// Column names shared by the grid's bound columns and the SELECT list. It is null until
		/// DayPlan_Query_main_Init fills it, so ShowAll depends on Init having run first.
		/// </summary>
		protected String[] strShowFields = null;
		/// <summary>
		/// SelectFirstData, SelectSecondData, SelectThirdData and SelectForthData hold the selected
		/// row's start date, end date, type label and content. They survive postbacks and are the
		/// only input to the delete branch.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox SelectFirstData;
		protected System.Web.UI.WebControls.TextBox SelectSecondData;
		protected System.Web.UI.WebControls.TextBox SelectThirdData;
		/// <summary>
		/// StartTimeID and EndTimeID hold the query window. UniteDate overwrites them from session
		/// on each load when year, month and day are all set.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox StartTimeID;
		protected System.Web.UI.WebControls.TextBox EndTimeID;
		protected System.Web.UI.WebControls.TextBox SelectForthData;
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// The handler is attached on every request because each request builds a new page
			// instance; without it a row selection would not reach
			// DataGridPro1_OnSelectionChanged.
			DataGridPro1.functionSelectedIndexChangedEventHandler += new DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			
			if(!IsPostBack)
			{
				SelectFirstData.Text = "";
				SelectSecondData.Text = "";
				SelectThirdData.Text = "";
				SelectForthData.Text ="";
			}

			// Deletion runs only when the query string says Delete and a row was selected earlier;
			// an empty SelectFirstData means there is nothing to delete.
			if(Request.QueryString["event"]!=null 
				&& Request.QueryString["event"] == "Delete"
				&& SelectFirstData.Text != "")
			{
				string strType="0";
				// The grid shows the type as a label (see Edit_DataGridPro1), so the label is
				// mapped back to the stored code: 工作事务 becomes 1, anything else becomes 0.
				if (SelectThirdData.Text.ToString()=="工作事务")
				{
					strType="1";
				}
				string strsqlCommand = "delete ";
				
				strsqlCommand += "  from  协同办公_日程安排 " ;
				// Embedded single quotes are doubled so each value stays inside its SQL string
				// literal. The row is matched on all four displayed values because the query
				// selects no key column.
				strsqlCommand += string.Format("where 开始日期='{0}' and 结束日期='{1}' and 事务类型='{2}'",SelectFirstData.Text.ToString().Replace("'","''"),SelectSecondData.Text.ToString().Replace("'","''"),strType);
				strsqlCommand += string.Format(" and  内容='{0}'",SelectForthData.Text.ToString().Replace("'","''"));
				DBZenberia dBZenberia = new DBZenberia();
				dBZenberia.ExecuteSelectCommand(strsqlCommand,"销售订单_地区商品");
				//删除数据库记录
				DBZenberia dBZenberiaSms= new DBZenberia();
				// Message rows of type '4' whose send time equals the entry's start date are
				// removed together with the schedule entry.
				String strSqlSms = "delete from 协同办公_短信息表  where ";
				strSqlSms +=string.Format(" 短信类型='4' and 发送时间='{0}'",SelectFirstData.Text.ToString().Replace("'","''"));
				dBZenberiaSms.ExecuteSelectCommand(strSqlSms,"协同办公_短信息表");
				SelectFirstData.Text = "";
				SelectSecondData.Text = "";
				SelectThirdData.Text = "";
				SelectForthData.Text = "";
				// Resets the form action to the page URL without a query string, so the next
				// postback does not carry event=Delete again.
				JSUtil.ExecuteBlock(this,"document.forms[0].action='DayPlan_Query_main.aspx'");
			}
			
			
			// Listing runs after any delete so the grid reflects it. DataGridPro_TOtable must
			// follow because it reads the freshly bound start and end cells.
			ShowAll();
			DataGridPro_TOtable();
		}
		/// <summary>
		/// Fills the status column (cell 4) for each row by comparing the end date (cell 1) and the
		/// start date (cell 0) with the current time. If the end has passed the status is 过期; if
		/// the start has passed but the end has not, it is 进行中; otherwise it is 未至. For example, at
		/// 10:00 a 09:00–11:00 entry is 进行中 and an 08:00–09:30 entry is 过期.
		/// </summary>
		private void DataGridPro_TOtable()
		{
			for (int i = 0; i < DataGridPro1.theDataGrid.Items.Count; i++)
			{
				string s1="";
				// Now is formatted and parsed back, so both sides of each comparison go through
				// the same DateTime.Parse rules. The cell text must parse, or Parse throws.
				s1 = System.DateTime.Now.ToString();
				if (DateTime.Parse(DataGridPro1.theDataGrid.Items[i].Cells[1].Text) < DateTime.Parse(s1))
				{
					DataGridPro1.theDataGrid.Items[i].Cells[4].Text="过期";
				}
				else if (DateTime.Parse(DataGridPro1.theDataGrid.Items[i].Cells[0].Text) < DateTime.Parse(s1))
				{
					DataGridPro1.theDataGrid.Items[i].Cells[4].Text="进行中";
				}
				else
				{
					DataGridPro1.theDataGrid.Items[i].Cells[4].Text="未至";
				}
			}

		}

		/// <summary>
		/// Builds the day window from session YearID, MonthID and TxtDayID; for example, 2010, 3
		/// and 7 give 2010-3-7 and 2010-3-7 23:59:59. If any key is missing, the boxes keep their
		/// posted values.
		/// </summary>
		private void UniteDate()
		{
			if (Session["YearID"]!=null && Session["MonthID"]!=null && Session["TxtDayID"]!=null)
			{
				StartTimeID.Text = Session["YearID"].ToString() + "-" + Session["MonthID"].ToString() + "-" + Session["TxtDayID"].ToString();
				EndTimeID.Text = Session["YearID"].ToString() + "-" + Session["MonthID"].ToString() + "-" + Session["TxtDayID"].ToString() + " 23:59:59";
			}
			else
			{
				return;
			}
		}


		private  void ShowAll()
		{
			UniteDate();
			String strSql;

			// Builds the select list from strShowFields. GetUpperBound(0) is 4, so the loop
			// appends indices 1 to 3, and index 4 (状态) is added as a constant column with the
			// value 未至, which DataGridPro_TOtable later overwrites for each row.
			strSql = "select distinct "+strShowFields[0];
			for(int i =1;i < strShowFields.GetUpperBound(0);i++)
				strSql = strSql + "," + strShowFields[i] ;
			strSql+=string.Format("," + strShowFields[4] + " = '{0}'","未至");
			strSql += "  from  协同办公_日程安排 ";
			// Both bounds are strict: an entry must start after the day's 00:00 and end before
			// 23:59:59, so an entry starting exactly at midnight is left out.
			strSql += string.Format(" where (开始日期 > '{0}')",System.DateTime.Parse(StartTimeID.Text.ToString()));
			strSql += string.Format(" and (结束日期 < '{0}') ",System.DateTime.Parse(EndTimeID.Text.ToString()));
			strSql+=" order by 开始日期";
			DBZenberia dbConnection = new DBZenberia();
			// The result is read back from theDataSet under the same table name passed here, so
			// the two names must match.
			dbConnection.ExecuteSelectCommand(strSql,"销售订单_地区商品");
			ShowDataGrid(dbConnection.theDataSet.Tables["销售订单_地区商品"]);
			// Clears the values stored by the TextChanged handlers after each listing.
			Session["StartTimeID"] = null;
			Session["EndTimeID"] = null;
			// Runs after binding because it rewrites the bound type cells.
			Edit_DataGridPro1();
			

		}


		/// <summary>
		/// Replaces the stored type code in cell 2 with its label: 1 becomes 工作事务 and any other
		/// value becomes 个人事务. The delete branch in Page_Load relies on this exact label to recover
		/// the code.
		/// </summary>
		private void Edit_DataGridPro1()
		{
			for (int i = 0; i < DataGridPro1.theDataGrid.Items.Count; i++)
			{
				if (DataGridPro1.theDataGrid.Items[i].Cells[2].Text=="1")
				{
					DataGridPro1.theDataGrid.Items[i].Cells[2].Text="工作事务";
				}
				else
				{
					DataGridPro1.theDataGrid.Items[i].Cells[2].Text="个人事务";
				}
			}
		}

		private void ShowDataGrid(DataTable DT)
		{
			DataGridPro1.DataSource = DT;
			DataGridPro1.DataBind();
		}

		
		/// <summary>
		/// With bAllowMultiSelection false, only the first selected row matters, and its four data
		/// cells are trimmed into the hidden boxes. An empty selection clears the boxes so no
		/// delete can run. Session Toolbar is set to btnEditDelete whenever a row is selected.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			string[] strTemp=new string[4];
			if(DataGridPro1.SelectedItemCount == 0)
			{
				SelectFirstData.Text = "";
				SelectSecondData.Text = "";
				SelectThirdData.Text = "";
				SelectForthData.Text = "";
				return ;
			}
			int i = DataGridPro1.GetFirstSelectedItemIndex();
			Session.Add("Toolbar","btnEditDelete"); 
			strTemp[0] = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[i].Cells[0]);
			strTemp[1] = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[i].Cells[1]);
			strTemp[2] = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[i].Cells[2]);
			strTemp[3] = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[i].Cells[3]);

			SelectFirstData.Text = strTemp[0].Trim();
			SelectSecondData.Text = strTemp[1].Trim();
			SelectThirdData.Text =strTemp[2].Trim();
			SelectForthData.Text =strTemp[3].Trim();

		
			
			
		}

		#region Web Form Designer generated code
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
			StartTimeID.TextChanged += new System.EventHandler(this.StartTimeID_TextChanged);
			EndTimeID.TextChanged += new System.EventHandler(this.EndTimeID_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.DayPlan_Query_main_Init);

		}
		#endregion

		private void DayPlan_Query_main_Init(object sender, System.EventArgs e)
		{
			// Runs at Init, before Page_Load, so the columns exist before ShowAll binds data and
			// strShowFields is ready for the query. Each column's header and DataField are the
			// same SQL column name, and the five widths line up with the five columns.
			DataGridPro1.Align = DataGridPro.GridAlign.Full;
			DataGridPro1.szColumnsWidth = "100,100,100,100,100";
			//不允许用户做多个选择
			DataGridPro1.bAllowMultiSelection = false;

			strShowFields = new String[5];
			strShowFields[0] = "开始日期";
			strShowFields[1] = "结束日期";
			strShowFields[2] = "事务类型";
			strShowFields[3] = "内容";
			strShowFields[4] = "状态";

			for(int k =0;k <= strShowFields.GetUpperBound(0) ;k++)
			{
				System.Web.UI.WebControls.BoundColumn boundgridcolumn = new System.Web.UI.WebControls.BoundColumn();
				boundgridcolumn.HeaderText = strShowFields[k];
				boundgridcolumn.DataField = strShowFields[k];
				DataGridPro1.theDataGrid.Columns.Add(boundgridcolumn);
			}


		}

		/// <summary>
		/// Both TextChanged handlers store the edited window bounds in session; ShowAll sets both
		/// keys back to null on each load.
		/// </summary>
		private void StartTimeID_TextChanged(object sender, System.EventArgs e)
		{
			Session["StartTimeID"] = StartTimeID.Text;
		}

		private void EndTimeID_TextChanged(object sender, System.EventArgs e)
		{
			Session["EndTimeID"] = EndTimeID.Text;
		}
	}
}
