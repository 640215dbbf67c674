/*
 * Shows the logged-in user's clock-in and clock-out records as a grid. During Init, the schedule
 * row numbered '1' is read to build strField, which holds the column names: each slot's type plus
 * its required time. Bound columns are then added from those names. On load, a first request or a
 * session "Event" value picks one of three queries. Each query selects rows holding entry number 1
 * and then fetches that day's entries to fill the slot columns in order. After binding, times are
 * compared with each slot's required time to append late or early-leave markers.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using brametra.CustomControl;
using System.Data.SqlClient;

namespace brametra.Office.assistant
{
	/// <summary>
	/// timecard_main_DutyQuery 的摘要说明。
	/// </summary>
	public class timecard_main_DutyQuery : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		protected System.Web.UI.WebControls.TextBox txtStartDate;
		protected System.Web.UI.WebControls.TextBox txtEndDate;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		/// <summary>
		/// Index 0 is "日期". Indexes 1..n are slot headers made of the type, then the required time
		/// in full-width parentheses. The query, column-building and marking code all read it, so
		/// it must be built in Init before any of them run.
		/// </summary>
		string[] strField;
		private void ShowDataGrid(DataTable DT)
		{
			DataGridPro1.DataSource = DT;
			DataGridPro1.DataBind();
		}
		private void ShowAll()
		{
			DBZenberia dbZenberia = new DBZenberia();  
			string strCriteria="select  上下班登记时间 as 日期 ";
			int i;
			// Each slot adds an empty-string column named after its header. The result table
			// therefore has the date in column 0 and one column per slot, and these names match
			// the bound columns' DataField.
			for(i=1;i<=strField.GetUpperBound(0);i++)
			{
				strCriteria += ",'"+strField[i]+"'=''";
			}
			strCriteria += " from 协同办公_上下班登记";
			// Only entries numbered '1' are selected, so each result row stands for a date that
			// has a first entry.
			strCriteria +=" where 用户帐号='" + Session["uid"].ToString().Replace("'","''") + "' and 上下班登记次序='1'";
			strCriteria += " order by 上下班登记时间 ASC";
			dbZenberia.ExecuteSelectCommand(strCriteria,"协同办公_上下班登记");
			DataTable dst = dbZenberia.theDataSet.Tables["协同办公_上下班登记"];

			for(i=0;i<dst.Rows.Count;i++)
			{
				strCriteria="select 上下班登记次序,上下班登记时间";
				strCriteria += " from 协同办公_上下班登记";
				// Covers that date from midnight up to the next midnight. For example, a date of 3
				// May gives >= 3 May and < 4 May, both in the server's short date format.
				strCriteria +=" where 用户帐号='" + Session["uid"].ToString().Replace("'","''") + "' and (上下班登记时间>='"+DateTime.Parse(dst.Rows[i]["日期"].ToString()).ToShortDateString()+"'";
				strCriteria += " and 上下班登记时间<'"+DateTime.Parse(dst.Rows[i]["日期"].ToString()).AddDays(1).ToShortDateString()+"')";
				strCriteria += " order by 上下班登记次序 ASC";
				dbZenberia.ExecuteSelectCommand(strCriteria,"协同办公_上下班登记_上下班登记时间");//上下班登记
				DataTable dTemp = dbZenberia.theDataSet.Tables["协同办公_上下班登记_上下班登记时间"];
				for(int j=0;j<dTemp.Rows.Count;j++)
				{
					// The j-th entry of the day, ordered by sequence, goes into column j+1, since
					// column 0 holds the date.
					dst.Rows[i][j+1] = DateTime.Parse(dTemp.Rows[j]["上下班登记时间"].ToString()).ToLongTimeString();
				}
				// Slots with no entry get "未登记", which the marking step skips. For example, with 4
				// slots and 3 entries, only column 4 gets the placeholder.
				if( dTemp.Rows.Count < dst.Columns.Count-1 )
					for( int k=dTemp.Rows.Count+1;k<dst.Columns.Count;k++ )
						dst.Rows[i][k] = "未登记"; 

				// The same table name is reused for every date, so it is emptied before the next
				// date's query.
				dTemp.Clear();
			}
			ShowDataGrid(dst);
			DealWithDataGridProShow();
			
		}
		private void ShowSearchResult()
		{
			DBZenberia dbZenberia = new DBZenberia();
			string strCriteria="select  上下班登记时间 as 日期 ";
			int i;
			for(i=1;i<=strField.GetUpperBound(0);i++)
			{
				strCriteria += ",'"+strField[i]+"'=''";
			}
			strCriteria += " from 协同办公_上下班登记";
			strCriteria +=" where 用户帐号='" + Session["uid"].ToString().Replace("'","''") + "' and 上下班登记次序='1'";
			// Search narrows the first entries with a LIKE match of the session's EventArg against
			// the time column.
			strCriteria +=" and 上下班登记时间 like '%" + Session["EventArg"].ToString().Replace("'","''") + "%'";
			strCriteria += " order by 上下班登记时间 ASC";
			dbZenberia.ExecuteSelectCommand(strCriteria,"协同办公_上下班登记");
			DataTable dst = dbZenberia.theDataSet.Tables["协同办公_上下班登记"];

			for(i=0;i<dst.Rows.Count;i++)
			{
				strCriteria="select 上下班登记次序,上下班登记时间";
				strCriteria += " from 协同办公_上下班登记";
				strCriteria +=" where 用户帐号='" + Session["uid"].ToString().Replace("'","''") + "' and (上下班登记时间>='"+DateTime.Parse(dst.Rows[i]["日期"].ToString()).ToShortDateString()+"'";
				strCriteria += " and 上下班登记时间<'"+DateTime.Parse(dst.Rows[i]["日期"].ToString()).AddDays(1).ToShortDateString()+"')";
				strCriteria += " order by 上下班登记次序 ASC";
				dbZenberia.ExecuteSelectCommand(strCriteria,"协同办公_上下班登记_上下班登记时间");//上下班登记
				DataTable dTemp = dbZenberia.theDataSet.Tables["协同办公_上下班登记_上下班登记时间"];
				for(int j=0;j<dTemp.Rows.Count;j++)
				{
					dst.Rows[i][j+1] = DateTime.Parse(dTemp.Rows[j]["上下班登记时间"].ToString()).ToLongTimeString();
				}
				if( dTemp.Rows.Count < dst.Columns.Count-1 )
					for( int k=dTemp.Rows.Count+1;k<dst.Columns.Count;k++ )
						dst.Rows[i][k] = "未登记"; 

				dTemp.Clear();
			}
			ShowDataGrid(dst);
			DealWithDataGridProShow();
		}
		private void ShowFilterResult()
		{
			DBZenberia dbZenberia = new DBZenberia();
			string strCriteria="select  上下班登记时间 as 日期 ";
			int i;
			for(i=1;i<=strField.GetUpperBound(0);i++)
			{
				strCriteria += ",'"+strField[i]+"'=''";
			}
			strCriteria += " from 协同办公_上下班登记";
			strCriteria +=" where 用户帐号='" + Session["uid"].ToString().Replace("'","''") + "' and 上下班登记次序='1'";
			// Filter passes EventArg through DBUtil.ParameterizeFilter with this command's select
			// command and inserts the returned text as an extra condition.
			strCriteria +=" and (" + DBUtil.ParameterizeFilter(Session["EventArg"].ToString(),dbZenberia.theSqlSelectCommand) + ")";
			strCriteria += " order by 上下班登记时间 ASC";
			dbZenberia.ExecuteSelectCommand(strCriteria,"协同办公_上下班登记");
			DataTable dst = dbZenberia.theDataSet.Tables["协同办公_上下班登记"];

			for(i=0;i<dst.Rows.Count;i++)
			{
				strCriteria="select 上下班登记次序,上下班登记时间";
				strCriteria += " from 协同办公_上下班登记";
				strCriteria +=" where 用户帐号='" + Session["uid"].ToString().Replace("'","''") + "' and (上下班登记时间>='"+DateTime.Parse(dst.Rows[i]["日期"].ToString()).ToShortDateString()+"'";
				strCriteria += " and 上下班登记时间<'"+DateTime.Parse(dst.Rows[i]["日期"].ToString()).AddDays(1).ToShortDateString()+"')";
				strCriteria += " order by 上下班登记次序 ASC";
				dbZenberia.ExecuteSelectCommand(strCriteria,"协同办公_上下班登记_上下班登记时间");//上下班登记
				DataTable dTemp = dbZenberia.theDataSet.Tables["协同办公_上下班登记_上下班登记时间"];
				for(int j=0;j<dTemp.Rows.Count;j++)
				{
					dst.Rows[i][j+1] = DateTime.Parse(dTemp.Rows[j]["上下班登记时间"].ToString()).ToLongTimeString();
				}
				if( dTemp.Rows.Count < dst.Columns.Count-1 )
					for( int k=dTemp.Rows.Count+1;k<dst.Columns.Count;k++ )
						dst.Rows[i][k] = "未登记"; 

				dTemp.Clear();
			}
			ShowDataGrid(dst);
			DealWithDataGridProShow();
		}
		private void DealWithDataGridProShow()
		{
			// Nothing is marked when the grid is empty.
			if(DataGridPro1.theDataGrid.Items.Count < 1)return;
			for(int i=1;i<=strField.GetUpperBound(0);i++)
			{
				for(int j=0;j<DataGridPro1.theDataGrid.Items.Count;j++)
				{
					// Cell index i lines up with strField[i] because the columns were added in
					// that order.
					if(DataGridPro1.theDataGrid.Items[j].Cells[i].Text.Trim() != "未登记")
					{
						// The first two characters give the slot type, and Substring(3, Length-4)
						// drops the type, "（" and "）". For "上班（09:00:00）" (length 12),
						// Substring(3, 8) gives "09:00:00". Both sides parse to today's date, so
						// only the time of day is compared.
						if(strField[i].Substring(0,2) == "上班"  && (Convert.ToDateTime(DataGridPro1.theDataGrid.Items[j].Cells[i].Text.Trim()) >  Convert.ToDateTime(strField[i].Substring(3,strField[i].Length-4))))
							DataGridPro1.theDataGrid.Items[j].Cells[i].Text = DataGridPro1.theDataGrid.Items[j].Cells[i].Text.Trim() + "   迟到";	
						if(strField[i].Substring(0,2) == "下班" && Convert.ToDateTime(DataGridPro1.theDataGrid.Items[j].Cells[i].Text.Trim()) <  Convert.ToDateTime(strField[i].Substring(3,strField[i].Length-4)))
							DataGridPro1.theDataGrid.Items[j].Cells[i].Text = DataGridPro1.theDataGrid.Items[j].Cells[i].Text.Trim() + "   早退";	
					}
				}
			}
		}
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Without a uid in session, the user is sent to the login page and the request ends.
			if( Session["uid"] == null || Session["uid"].ToString() == "" )
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			if( !IsPostBack )
			{
				ShowAll();
			}
			
			// Another page sets Event. It is cleared after handling so it runs only once. On a
			// first request with an event, ShowAll runs and then the event's query rebinds the
			// grid.
			if( Session["Event"] != null && Session["Event"] != null)
				switch(Session["Event"].ToString())
				{
					case "ShowAll":
						ShowAll();
						Session["Event"] = null;
						break;
					case "Search":
						ShowSearchResult();
						Session["Event"] = null;
						break;
					case "Filter":
						ShowFilterResult();
						Session["Event"] = null;
						break;
				}
			
		}
		private void CreateDynamicDataGridHeader()
		{
			DBZenberia dbZenberia = new DBZenberia();
			string strCriteria = "select 上下班规定时间1,上下班规定时间2,上下班规定时间3,上下班规定时间4,上下班规定时间5,上下班规定时间6,";
			strCriteria += "上下班登记类型1,上下班登记类型2,上下班登记类型3,上下班登记类型4,上下班登记类型5,上下班登记类型6";
			strCriteria += " from 协同办公_排班设置";
			strCriteria += " where 排班设置编号='1' ";
			dbZenberia.ExecuteSelectCommand(strCriteria,"协同办公_上下班登记_排班设置");
			DataTable dst = dbZenberia.theDataSet.Tables["协同办公_上下班登记_排班设置"];
			int iCount=1;

			// iCount ends as the number of leading non-null required times. For example, if times
			// 1 to 4 are set and 5 is null, iCount is 4; if all six are set, iCount is 6.
			for(int i=0;i<6;i++)
			{
				iCount = i+1;
				if(dst.Rows[0][i]==System.DBNull.Value)
				{
					iCount = i;
					break;
				}
			}
			strField = new String[iCount+1];
			strField[0] = "日期";
			for(int i=1;i<=iCount;i++)
			{
				// Type i is in column i+5, after the six time columns. Its '1' becomes 上班 and its
				// '2' becomes 下班, and the required time is appended in long time format.
				strField[i] = dst.Rows[0][i+5].ToString().Trim().Replace("1","上班").Replace("2","下班")+ "（" + DateTime.Parse(dst.Rows[0][i-1].ToString().Trim()).ToLongTimeString() + "）";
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
			this.Init += new System.EventHandler(this.timecard_main_DutyQuery_Init);
		}
		#endregion

		private void timecard_main_DutyQuery_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.bAllowSelection = false;
			if(!IsPostBack)DataGridPro1.Align = DataGridPro.GridAlign.Full;
			DataGridPro1.szColumnsWidth="60,100,100,100,100,100,100";
			// Init runs on every request, including postbacks, so strField and the columns are
			// rebuilt each time before Page_Load uses them.
			CreateDynamicDataGridHeader();//执行

			BoundColumn boundColumn;
			for(int i=0;i<=strField.GetUpperBound(0);i++)
			{
				boundColumn = new BoundColumn();
				boundColumn.HeaderText = strField[i];
				// Each column binds to the query column with the same name. Column 0 shows the
				// date in short date format.
				boundColumn.DataField = strField[i];
				if( i==0)
				{
					boundColumn.DataFormatString="{0:d}";
				}
				DataGridPro1.theDataGrid.Columns.Add(boundColumn);
			}
		}
	}
}
