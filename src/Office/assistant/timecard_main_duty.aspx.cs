/*
 * Shows the logged-in user's clock registrations made since the start of today next to the slots
 * of schedule 排班设置编号 '1', adding a row for the next slot still open. It also marks late arrivals
 * and early leaves. ShowAll builds the table, and the ItemDataBound handler turns type codes and
 * the placeholder time into text as rows bind. Load then rewrites the time cells, but only on the
 * first request.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using brametra.CustomControl;

namespace brametra.Office.assistant
{
	/// <summary>
	/// timecard_main_duty 的摘要说明。
	/// </summary>
	public class timecard_main_duty : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		private void ShowDataGrid(DataTable DT)
		{
			DataGridPro1.DataSource = DT;
			DataGridPro1.DataBind();
		}
		private void ShowAll()
		{
			DBZenberia dbZenberia = new DBZenberia();
			string strCriteria = "select 上下班登记次序 as 登记次序,登记类型='',上下班登记时间 as 登记时间,规定时间=''";
			strCriteria += " from 协同办公_上下班登记";
			// ToShortDateString gives today's date with no time, so the bound starts at midnight.
			strCriteria += " where 用户帐号='" + Session["uid"].ToString().Replace("'","''") + "' and 上下班登记时间>='" + DateTime.Now.ToShortDateString() + "'";
			strCriteria += " order by 上下班登记次序 ASC";
			dbZenberia.ExecuteSelectCommand(strCriteria,"协同办公_上下班登记");
			DataTable dst = dbZenberia.theDataSet.Tables["协同办公_上下班登记"];

			strCriteria = "select 上下班规定时间1,上下班规定时间2,上下班规定时间3,上下班规定时间4,上下班规定时间5,上下班规定时间6,";
			strCriteria += "上下班登记类型1,上下班登记类型2,上下班登记类型3,上下班登记类型4,上下班登记类型5,上下班登记类型6";
			strCriteria += " from 协同办公_排班设置";
			strCriteria += " where 排班设置编号='1' ";
			dbZenberia.ExecuteSelectCommand(strCriteria,"协同办公_上下班登记_排班设置");
			DataTable dSetting = dbZenberia.theDataSet.Tables["协同办公_上下班登记_排班设置"];

			int iRows = dst.Rows.Count;
			int iCount = 1;
			for(int i=0;i<6;i++)
			{
				iCount = i+1;
				if(dSetting.Rows[0][i]==System.DBNull.Value)
				{
					iCount = i;
					break;
				}
			}
			// Only rows that have a slot get labels; the i-th registration of the day is matched
			// to slot i.
			for(int i=0;i<iRows && i<iCount;i++)
			{
				dst.Rows[i]["登记次序"] = "第" + Convert.ToString(i+1) + "次登记";
				dst.Rows[i]["登记类型"] = dSetting.Rows[0][i+6];
				dst.Rows[i]["规定时间"] = dSetting.Rows[0][i].ToString();
			}
			if( iRows >= iCount )
			{
				ShowDataGrid(dst);
				return;
			}
			// Adds a row for the next open slot only. Example: four slots and two registrations
			// give rows for slots 1 and 2 plus one for slot 3; slot 4 is not listed.
			dst.Rows.Add(dst.NewRow());
			dst.Rows[iRows]["登记次序"] = "第" + Convert.ToString(iRows+1) + "次登记";
			dst.Rows[iRows]["登记类型"] = dSetting.Rows[0][iRows+6];
			// This fixed time marks the row as not registered. The ItemDataBound handler turns its
			// rendered text "1900-1-1 0:00:00" into "未登记", so the two strings must stay in step.
			dst.Rows[iRows]["登记时间"] = "1900-1-1";
			dst.Rows[iRows]["规定时间"] = dSetting.Rows[0][iRows].ToString();
			ShowDataGrid(dst);
		}
		private void DataGridPro1_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			TableCell cellType = e.Item.Cells[1];
			TableCell cellTime = e.Item.Cells[3];
			// Cell indexes follow the column order set in Init: 1 is 登记类型, 2 is 规定时间 and 3 is
			// 登记时间.
			if( cellType.Text.Trim() == "1" )
				cellType.Text = "上班登记";
			if( cellType.Text.Trim() == "2" )
				cellType.Text = "下班登记";
			if( cellTime.Text == "1900-1-1 0:00:00" )
				cellTime.Text = "未登记";
		}
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Attached on every request, before ShowAll binds, so the type codes and placeholder
			// text are replaced as the rows are created.
			DataGridPro1.theDataGrid.ItemDataBound += new DataGridItemEventHandler(DataGridPro1_ItemDataBound);
			if( Session["uid"] == null || Session["uid"].ToString() == "" )
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			if( !IsPostBack )
			{
				ShowAll();
				if(DataGridPro1.theDataGrid.Items.Count < 1)return;
				for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
				{
					DataGridItem item = DataGridPro1.theDataGrid.Items[i];
					if(item.Cells[3].Text.Trim() != "未登记")
					{
						item.Cells[3].Text = DateTime.Parse(item.Cells[3].Text.Trim()).ToLongTimeString();
						// Cell 3 is first cut down to its time, then compared with the scheduled
						// time in cell 2. A 上班 time after it gets "   迟到", and a 下班 time before it
						// gets "   早退".
						if(item.Cells[1].Text.Trim() == "上班登记" && Convert.ToDateTime(item.Cells[3].Text.Trim()) > Convert.ToDateTime(item.Cells[2].Text.Trim()))
							item.Cells[3].Text = DateTime.Parse(item.Cells[3].Text.Trim()).ToLongTimeString() + "   迟到";
						if(item.Cells[1].Text.Trim() == "下班登记" && Convert.ToDateTime(item.Cells[3].Text.Trim()) < Convert.ToDateTime(item.Cells[2].Text.Trim()))
							item.Cells[3].Text = DateTime.Parse(item.Cells[3].Text.Trim()).ToLongTimeString() + "   早退";
					}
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
			this.Init += new System.EventHandler(this.timecard_main_duty_Init);
		}
		#endregion

		private void timecard_main_duty_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.bAllowSelection = false;
			if(!IsPostBack)DataGridPro1.Align = DataGridPro.GridAlign.Full;
			DataGridPro1.szColumnsWidth="80,80,80,100";
			String[] strs = new String [4];
			strs[0] = "登记次序";
			strs[1] = "登记类型";
			strs[2] = "规定时间";
			strs[3] = "登记时间";
			BoundColumn boundColumn;
			for(int i=0;i<=strs.GetUpperBound(0);i++)
			{
				boundColumn = new BoundColumn();
				boundColumn.HeaderText = strs[i];
				boundColumn.DataField = strs[i];
				DataGridPro1.theDataGrid.Columns.Add(boundColumn);
			}
		}
	}
}
