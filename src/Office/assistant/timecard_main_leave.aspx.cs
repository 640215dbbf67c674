/*
 * Lists leave requests and reports the selected one to the top frame. During Init,
 * timecard_main_leave_Init adds seven bound columns named by strs and then overwrites strs with
 * SQL select expressions aliased to those same names. ShowAll joins those expressions into a
 * query, loads the rows through DBZenberia and binds them to the grid. While rows bind, the status
 * codes become display text, and the selection handler turns that text back into codes before
 * posting the selection. A Session["Event"] of "ShowAll" reloads the list on a postback.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;

namespace brametra.Office.assistant
{
	/// <summary>
	/// 请假信息
	/// </summary>
	public class timecard_main_leave : System.Web.UI.Page
    {
        protected DataGridPro DataGridPro1;

        /// <summary>
        /// Holds column names during Init and SQL select expressions afterwards, so ShowAll must
        /// run only after Init has replaced them.
        /// </summary>
        string[] strs;

        private void ShowDataGrid(DataTable DT)
        {
            DataGridPro1.DataSource = DT;
            DataGridPro1.DataBind();
        }

        private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
        {
            string[] tmpStr = new string[3];
            // A value of -1 means no row is selected, so the top frame gets a null marker instead
            // of a record.
            int j = DataGridPro1.GetFirstSelectedItemIndex();
            if (j == -1)
            {
                JSUtil.ExecuteBlock(this, "parent.frames[\"frame_top\"].timecard_top.action=\"timecard_top.aspx?SelectionNumber={*null*}\";\n parent.frames[\"frame_top\"].timecard_top.submit()");
            }
            else
            {
                // Cell indexes follow the column order built in Init: cell 0 is the hidden 顺序编号,
                // cell 5 is 状态 and cell 6 is the hidden 状态1.
                tmpStr[0] = DataGridPro1.theDataGrid.Items[j].Cells[0].Text;
                // Reverses the text that ItemDataBound wrote into cell 5. For example, the
                // approved text becomes "1", and the cancel-request text becomes "3", a code the
                // query never returns in 批示标记.
                tmpStr[1] = DataGridPro1.theDataGrid.Items[j].Cells[5].Text.Replace("领导尚未批准", "0").Replace("领导已批准", "1").Replace("领导不批准", "2").Replace("申请销假", "3");
                tmpStr[2] = DataGridPro1.theDataGrid.Items[j].Cells[6].Text;
                // The three values are joined with ① and URL-encoded as one query value, for
                // example "12①1①1" for record 12, approved, 状态1 of 1.
                JSUtil.ExecuteBlock(this, "parent.frames[\"frame_top\"].timecard_top.action=\"timecard_top.aspx?SelectionNumber=" + Server.UrlEncode(tmpStr[0] + "①" + tmpStr[1] + "①" + tmpStr[2]) + "\";\n parent.frames[\"frame_top\"].timecard_top.submit()");
            }
        }

        private void DataGridPro1_ItemDataBound(object sender, DataGridItemEventArgs e)
        {
            //改变列表中的一行的状态栏
            TableCell td = e.Item.Cells[5];
            TableCell td1 = e.Item.Cells[6];
            // The checks run in order and each can overwrite the last. For example, 状态 "0" with
            // 状态1 "2" first shows the not-yet-approved text, then the cancel-request text. Status
            // "1" is only renamed when 状态1 is also "1", otherwise the raw "1" stays.
            if(td.Text.Trim() == "0")
            {
                td.Text = "领导尚未批准";
            }
            if(td.Text.Trim() == "1" && td1.Text.Trim() == "1")
            {
                td.Text = "领导已批准";
            }
            if (td.Text.Trim() == "2")
            {
                td.Text = "领导不批准";
            }
            if (td1.Text.Trim() == "2")
            {
                td.Text = "申请销假";
            }

        }
        private void ShowAll()
        {
            // Builds the select list from strs. Seven entries give GetUpperBound(0) = 6, so
            // indexes 1 to 6 are appended after index 0.
            string szSql = "select " + strs[0];
            for (int i = 1; i <= strs.GetUpperBound(0); i++)
                szSql = szSql + "," + strs[i];
            szSql = szSql + ",协同办公_考勤登记.请示领导帐号,基础信息_员工编号.用户帐号";
            szSql = szSql + " from 协同办公_考勤登记,基础信息_员工编号";
            // Keeps only records of 考勤登记类型 '2' whose 批示标记 is 0, 1 or 2, joined to the employee of
            // the requested leader.
            szSql = szSql + " where 协同办公_考勤登记.请示领导帐号=基础信息_员工编号.用户帐号 and 协同办公_考勤登记.考勤登记类型='2' and (协同办公_考勤登记.批示标记='0' or  协同办公_考勤登记.批示标记='1' or 协同办公_考勤登记.批示标记='2')";
            DBZenberia Conn = new DBZenberia();
            Conn.ExecuteSelectCommand(szSql, "协同办公_考勤登记");
            ShowDataGrid(Conn.theDataSet.Tables["协同办公_考勤登记"]);
        }
        private void Page_Load(object sender, System.EventArgs e)
        {
            // Handlers are attached on every request, including postbacks, because event wiring is
            // not kept between requests.
            DataGridPro1.functionSelectedIndexChangedEventHandler += new DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
            DataGridPro1.theDataGrid.ItemDataBound += new DataGridItemEventHandler(this.DataGridPro1_ItemDataBound);
            if (Session["uid"] == null || Session["uid"].ToString() == "")
            {
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                // Stops the page so nothing below runs without a session user.
                Response.End();
            }
            if (!IsPostBack)
                ShowAll();
            // This runs after the first-load bind, so a first load with the "ShowAll" event binds
            // twice. Clearing the value makes each event run once.
            if (Session["Event"] != null)
            {
                switch (Session["Event"].ToString())
                {
                    case "ShowAll":
                        ShowAll();
                        Session["Event"] = null;
                        break;
                }
            }
        }

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent must run before base.OnInit so that the Init handler is attached
		/// before Init is raised.
		/// </summary>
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
            this.Init += new EventHandler(timecard_main_leave_Init);
        }
        private void timecard_main_leave_Init(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                DataGridPro1.Align = DataGridPro.GridAlign.Full;
            }
            // Five widths match the five visible columns.
            DataGridPro1.bAllowMultiSelection = false;
            DataGridPro1.szColumnsWidth = "300,100,68,68,100";
            strs = new String[7];   // 默认包含 顺序编号 
            strs[0] = "顺序编号";
            strs[1] = "请假原因";
            strs[2] = "请示领导";
            strs[3] = "开始日期";
            strs[4] = "结束日期";
            strs[5] = "状态";
            strs[6] = "状态1";
            for (int i = 0; i < strs.GetUpperBound(0) + 1; i++)
            {
                BoundColumn btc = new BoundColumn();
                btc.HeaderText = strs[i];
                btc.DataField = strs[i];
                // Columns 0 and 6 stay bound but hidden, so their cells still carry values for the
                // selection handler.
                if (i == 0 || i == 6)
                {
                    btc.Visible = false;
                }
                if (i == 3 || i == 4)
                {
                    // Formats the start and end dates as short dates.
                    btc.DataFormatString = "{0:d}";
                }
                DataGridPro1.theDataGrid.Columns.Add(btc);
            }

            // Each alias matches the DataField set above, which lets the query results fill the
            // existing columns.
            strs[0] = "协同办公_考勤登记.顺序编号 as 顺序编号";
            strs[1] = "协同办公_考勤登记.处理事宜 as 请假原因";
            strs[2] = "基础信息_员工编号.员工姓名 as 请示领导";
            strs[3] = "协同办公_考勤登记.开始日期 as 开始日期";
            strs[4] = "协同办公_考勤登记.结束日期 as 结束日期";
            strs[5] = "协同办公_考勤登记.批示标记 as 状态";
            strs[6] = "协同办公_考勤登记.状态 as 状态1";
        }

		#endregion
    }
}
