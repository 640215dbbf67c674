/*
 * Lets the user pick one employee with a user account from 基础信息_员工编号, shown in a frame below a top
 * frame page. Init limits the grid to one selection and adds three fixed columns. Load lists all
 * such employees on the first request, then serves any ShowAll, Search or Filter event waiting in
 * the session and clears it. A single click sends the chosen number and name to the top frame's
 * form through its action URL. A double click stores them in the session and closes the dialog
 * with a return value.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Office.document
{
    public class beonthemove_personnel_choose_main : System.Web.UI.Page
    {
        protected brametra.CustomControl.DataGridPro DataGridPro1;

        #region private methord:
        private void ShowDataGrid(DataTable DT)
        {
            DataGridPro1.DataSource = DT;
            DataGridPro1.DataBind();
        }

        private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
        {
            //如果iSelectedIndex=-1，也就是没有行被选中。将上级页面的Selection session设为空
            if (DataGridPro1.GetFirstSelectedItemIndex() == -1)
            {

                // With no row selected, the top form is resubmitted with SelectionNumber={*null*},
                // the value this page sends to mean nothing is chosen.
                JSUtil.ExecuteBlock(this,
                    "parent.frames[\"frame_top\"].beonthemove_personnel_choose_top.action=\"beonthemove_personnel_choose_top.aspx?SelectionNumber={*null*}\";\n" +
                    " parent.frames[\"frame_top\"].beonthemove_personnel_choose_top.submit()");
                return;
            }
            //否则，将选中行的第一列（员工编号）与第二列（员工姓名）传到上层页面
            int iSelectedIndex = DataGridPro1.GetFirstSelectedItemIndex();
            // Cells 0 and 1 are the 员工编号 and 员工姓名 columns added in Init. Their text is joined by ①
            // and URL-encoded into SelectionNumber.
            string [] str=new string [2];
            str[0]=((TableRow)(DataGridPro1.theDataGrid.Items[iSelectedIndex])).Cells[0].Text;
            str[1]=((TableRow)(DataGridPro1.theDataGrid.Items[iSelectedIndex])).Cells[1].Text;

            JSUtil.ExecuteBlock(this,
                "parent.frames[\"frame_top\"].beonthemove_personnel_choose_top.action=\"beonthemove_personnel_choose_top.aspx?SelectionNumber=" + Server.UrlEncode(str[0] + "①" + str[1]) + "\";\n" +
                " parent.frames[\"frame_top\"].beonthemove_personnel_choose_top.submit()");

        }
        //当双击行时所要执行的动作
        private void DataGridPro1_OnDblClick(ref DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
        {
            string[] str = new string[2];
            // Uses the first selected row rather than the double-clicked index; the grid allows
            // only one selection.
            int index = DataGridPro1.GetFirstSelectedItemIndex();
            // Unlike the single-click path, &nbsp;, which a DataGrid renders for an empty cell, is
            // removed here.
            str[0] = ((TableRow)(DataGridPro1.theDataGrid.Items[index])).Cells[0].Text.Replace("&nbsp;", "");
            str[1] = ((TableRow)(DataGridPro1.theDataGrid.Items[index])).Cells[1].Text.Replace("&nbsp;", "");
            // Stored as a two-element array, number then name, under thingNumber before the dialog
            // closes with SubmitForm.
            Session.Add("thingNumber", str);
            JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");
            JSUtil.CloseWindow(this);

        }

        private void ShowAll()//初始化页面，显示所有有用户帐号的员工
        {
            // Only employees whose 用户帐号 is not empty are listed, ordered by number; search and
            // filter keep the same condition.
            string sql = "Select  员工编号,员工姓名,部门编号 from 基础信息_员工编号 where 用户帐号<>''";

            sql = sql + " order by 员工编号 ASC";
            DBZenberia DB = new DBZenberia();
            DB.ExecuteSelectCommand(sql, "基础信息_员工编号");
            ShowDataGrid(DB.theDataSet.Tables["基础信息_员工编号"]);
        }
        //搜索时，显示结果
        private void ShowSearchResult()
        {
            string sql = "Select  员工编号,员工姓名,部门编号 from 基础信息_员工编号";
            // Single quotes in the keyword are doubled before it is placed inside the like
            // literals; the keyword may match anywhere in the number, the name or the department
            // number.
            string arg = Session["EventArg"].ToString().Replace("'", "''");

            sql = sql + " where  用户帐号<>'' and  ( 员工编号  like  '%" + arg + "%' ";
            sql = sql + " or  员工姓名  like  '%" + arg + "%'  ";
            sql = sql + " or  部门编号  like  '%" + arg + "%'  ";
            sql = sql + ") order by 员工编号 ASC ";

            DBZenberia DB = new DBZenberia();
            DB.ExecuteSelectCommand(sql, "基础信息_员工编号");
            ShowDataGrid(DB.theDataSet.Tables["基础信息_员工编号"]);


        }

        //当筛选时，显示结果
        private void ShowFilterResult()
        {

            string sql = "Select  员工编号,员工姓名,部门编号 from 基础信息_员工编号";

            DBZenberia DB = new DBZenberia();
            // The filter clause is wrapped in parentheses so an or inside it stays under the 用户帐号
            // condition. DB is created before this text is built because ParameterizeFilter is
            // given its select command.
            sql = sql + " where 用户帐号<>'' and  (" + DBUtil.ParameterizeFilter(Session["EventArg"].ToString(), DB.theSqlSelectCommand) + ") order by 员工编号 ASC ";


            DB.ExecuteSelectCommand(sql, "基础信息_员工编号");
            ShowDataGrid(DB.theDataSet.Tables["基础信息_员工编号"]);


        }
        #endregion
        private void Page_Load(object sender, System.EventArgs e)
        {
            if (Session["uid"] == null || Session["uid"].ToString() == "")
            {

                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
                return;
            }
            // Both handlers are attached on every request, since handlers are not kept across
            // postbacks.
            DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
            DataGridPro1.OnDblClick += new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(DataGridPro1_OnDblClick);
            if (!IsPostBack)
            {
                ShowAll();
            }
            //按下了搜索、筛选或全部按钮，显示相应结果。
            if (Session["Event"] != null)
            {
                // This check runs on first requests too, so an event left in the session replaces
                // the list that ShowAll just bound.
                string tempVar = Session["Event"].ToString();
                if (tempVar != null)
                {

                    switch (tempVar)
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
            }
        }

        #region Web 窗体设计器生成的代码
        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            base.OnInit(e);
        }
        /// <summary>
        /// Column names set in Init; their order gives the cell positions 0, 1 and 2 that the
        /// selection handlers read.
        /// </summary>
        protected string[] strs;

        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
            this.Init += new System.EventHandler(this.beonthemove_personnel_choose_main_Init);

        }

        #endregion

        private void beonthemove_personnel_choose_main_Init(object sender, System.EventArgs e)
        {

            DataGridPro1.bAllowMultiSelection = false;
            DataGridPro1.szColumnsWidth = "100,140,100";
            if (!this.Page.IsPostBack)
                DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;

            strs = new string[3];
            strs[0] = "员工编号";
            strs[1] = "员工姓名";
            strs[2] = "部门编号";
            BoundColumn boundcolumn;
            // Columns are added on every request so the grid matches its saved column state on
            // postback.
            for (int i = 0; i <= strs.GetUpperBound(0); i++)
            {
                boundcolumn = new BoundColumn();
                boundcolumn.HeaderText = strs[i];
                boundcolumn.DataField = strs[i];
                DataGridPro1.theDataGrid.Columns.Add(boundcolumn);
            }
        }



    }
}
