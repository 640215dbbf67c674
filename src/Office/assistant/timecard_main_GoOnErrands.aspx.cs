/*
 * Lists attendance records with 考勤登记类型 '3' and 状态 '1' in a single-selection grid. It passes the
 * chosen row to the frame_top frame by rewriting the action of that frame's timecard_top form and
 * submitting it. Init fixes the column names and layout on every request. Load attaches the
 * selection handler, then binds the data on a first visit or when Session["Event"] is "ShowAll".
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
	/// timecard_main_GoOnErrands 的摘要说明。
	/// </summary>
	public class timecard_main_GoOnErrands : System.Web.UI.Page
	{
		/// <summary>
		/// Holds the column names set in Init. Once the grid columns exist, entry 1 is turned into
		/// a select expression, so the array serves as both the column list and the SQL text.
		/// </summary>
		private string[] strs;
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		private void ShowDataGrid(DataTable DT)
		{
			DataGridPro1.DataSource = DT;
			DataGridPro1.DataBind();
		}
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			string[] strSelection = new string[2];
			int iSelectIndex = DataGridPro1.GetFirstSelectedItemIndex();
			// With nothing selected, the top form receives SelectionNumber={*null*}.
			if( iSelectIndex == -1 )//reset
			{
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].timecard_top.action=\"timecard_top.aspx?SelectionNumber={*null*}\";"
					+"\n parent.frames[\"frame_top\"].timecard_top.submit()");
				return;
			}
			strSelection[0] = DataGridPro1.theDataGrid.Items[iSelectIndex].Cells[0].Text;
			// Cells 0 and 4 are the hidden 顺序编号 and 状态 columns. They are joined with "①" and
			// URL-encoded into one query value.
			strSelection[1] = DataGridPro1.theDataGrid.Items[iSelectIndex].Cells[4].Text;
			
			JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].timecard_top.action=\""
				+ "timecard_top.aspx?SelectionNumber=" + Server.UrlEncode(strSelection[0] + "①" +strSelection[1]) 
				+ "\";\n parent.frames[\"frame_top\"].timecard_top.submit()");
		}
		private void ShowAll()
		{
			string strCriteria = "select " + strs[0];
			for(int i=1;i<=strs.GetUpperBound(0);i++)
			{
				strCriteria = strCriteria + "," + strs[i];
			}
			strCriteria+= " from 协同办公_考勤登记";
			strCriteria += " where 协同办公_考勤登记.考勤登记类型='3' and 协同办公_考勤登记.状态='1'";
			DBZenberia dbZenberia = new DBZenberia();
			dbZenberia.ExecuteSelectCommand(strCriteria,"协同办公_考勤登记");
			ShowDataGrid(dbZenberia.theDataSet.Tables["协同办公_考勤登记"]);
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// The handler is attached on every load, before the login check, because each request
			// gets a new page instance.
			DataGridPro1.functionSelectedIndexChangedEventHandler +=
				new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);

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
			if( Session["Event"] != null )
			{	
				switch(Session["Event"].ToString())
				{
					case "ShowAll":
						ShowAll();
						Session["Event"] = null;
						break;
				}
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
			this.Init += new System.EventHandler(this.timecard_main_GoOnErrands_Init);
		}
		#endregion

		private void timecard_main_GoOnErrands_Init(object sender, System.EventArgs e)
		{
			if(!IsPostBack)DataGridPro1.Align = DataGridPro.GridAlign.Full;
			DataGridPro1.bAllowMultiSelection = false;
			DataGridPro1.szColumnsWidth="300,80,80";
			strs = new String [5];
			strs[0] = "顺序编号";
			strs[1] = "出差地区";
			strs[2] = "开始日期";
			strs[3] = "结束日期";
			strs[4] = "状态";
			BoundColumn boundColumn;
			for(int i=0;i<=strs.GetUpperBound(0);i++)
			{
				boundColumn = new BoundColumn();
				boundColumn.HeaderText = strs[i];
				boundColumn.DataField = strs[i];
				if(i == 0 || i== 4)boundColumn.Visible = false;
				if(i==2 || i== 3)
				{
					boundColumn.DataFormatString="{0:d}";
				}
				DataGridPro1.theDataGrid.Columns.Add(boundColumn);
			}
			// This is replaced only after the columns are built, so the header and DataField keep
			// the plain name 出差地区 while the query reads 处理事宜 under that alias.
			strs[1] = "协同办公_考勤登记.处理事宜 as 出差地区";
		}
	}
}
