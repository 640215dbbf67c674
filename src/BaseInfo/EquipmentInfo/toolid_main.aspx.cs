/*
 * Serves the main frame of a tool-number page, showing rows of 工艺路线_工具编号 in a DataGridPro and
 * working from values that other frames put in Session. toolid_main_Init builds the grid columns
 * from Session["ShowFields"] on every request, since Init runs before Load. On first load,
 * Page_Load shows the rows whose 工具分类 matches Session["ToolID"]. On postback, it dispatches on
 * Session["Event"] to show, delete, search, filter, export or print, using Session["EventArg"] as
 * the argument. Row selections are written to Session["DataGridSelection"], and the top frame's
 * form is then submitted so it can read them.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using brametra.CustomControl;

namespace brametra.BaseInfo.EquipmentInfo
{
	/// <summary>
	/// toolid_main 的摘要说明。
	/// </summary>
    public class toolid_main : System.Web.UI.Page
    {
        /// <summary>
        /// One connection is shared by every method of the page; each method opens and closes it
        /// itself. SqlConnection.Open throws if the connection is already open, so these methods
        /// must run one after another and never nest.
        /// </summary>
        SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
        protected DataGridPro DataGridPro1;

        /// <summary>
        /// The reader must stay open until DataBind returns, because binding reads every row from
        /// it. Callers close it afterwards.
        /// </summary>
        private void ShowDataGrid(SqlDataReader dreader)
        {
            DataGridPro1.DataSource = dreader;
            DataGridPro1.DataBind();
        }

        private void ShowPart()
        {
            SqlCommand sqlCommand = new SqlCommand();
            sqlCommand.Connection = sqlConnection1;

            // Session["ToolID"] picks the condition. The value "firstload" uses LIKE '', which
            // matches only an empty 工具分类. An empty string matches every row, including NULL
            // categories. Any other value is a prefix match: for example, "AB" is bound as "AB%".
            sqlCommand.CommandText = @"select * from 工艺路线_工具编号 ";
            if (Session["ToolID"].ToString() == "firstload")
            {
                sqlCommand.CommandText += @"  where 工具分类 LIKE  '' ";
            }
            else if (Session["ToolID"].ToString().Length == 0)
            {
                sqlCommand.CommandText += @"  where 工具分类 LIKE  '%' or 工具分类 IS NULL ";
            }
            else
            {
                sqlCommand.CommandText += @" where 工具分类 LIKE @ToolID";
                sqlCommand.Parameters.Add("@ToolID", SqlDbType.NVarChar).Value = Session["ToolID"].ToString() + "%";
            }

            sqlConnection1.Open();
            SqlDataReader dreader;
            try
            {
                // If the query fails, the user gets an alert and the method returns without
                // binding the grid.
                dreader = sqlCommand.ExecuteReader();
            }
            catch
            {
                JSUtil.Alert(this, "筛选字符串格式错误！");
                return;
            }

            ShowDataGrid(dreader);
            dreader.Close();
            sqlConnection1.Close();
        }

        private void ShowSearchResult()
        {
            SqlCommand sqlCommand = new SqlCommand();
            sqlCommand.Connection = sqlConnection1;//工具编号、工具名称、工具规格、备注
            if (Session["ShowFields"] == null)
            {
                JSUtil.Alert(this, "显示字段为空！");
                return;
            }
            string[] ShowFieldArray = (string[])Session["ShowFields"];

            sqlCommand.CommandText = @"select " + ShowFieldArray[0];
            for (int i = 1; i <= ShowFieldArray.GetUpperBound(0); i++)
            {
                sqlCommand.CommandText = sqlCommand.CommandText + "," + ShowFieldArray[i];
            }
            sqlCommand.CommandText += @" from 工艺路线_工具编号 ";
            sqlCommand.CommandText = sqlCommand.CommandText + @" where " + ShowFieldArray[0] + @" like @SearchText ";
            for (int i = 1; i <= ShowFieldArray.GetUpperBound(0); i++)
            {
                sqlCommand.CommandText = sqlCommand.CommandText + " or " + ShowFieldArray[i] + " like @SearchText ";
            }
            sqlCommand.Parameters.Add("@SearchText", SqlDbType.NVarChar).Value = "%" + Session["EventArg"].ToString() + "%";
            if (Session["OrderField"] != null)
            {
                sqlCommand.CommandText = sqlCommand.CommandText + " order by " + Session["OrderField"].ToString();
            }

            sqlConnection1.Open();
            SqlDataReader dreader = sqlCommand.ExecuteReader();
            ShowDataGrid(dreader);
            dreader.Close();
            sqlConnection1.Close();
        }

        private void ShowFilterResult()
        {
            SqlCommand sqlCommand = new SqlCommand();
            sqlCommand.Connection = sqlConnection1;//工具编号、工具名称、工具规格、备注
            if (Session["ShowFields"] == null)
            {
                JSUtil.Alert(this, "显示字段为空！");
                return;
            }
            string[] ShowFieldArray = (string[])Session["ShowFields"];

            sqlCommand.CommandText = @"select " + ShowFieldArray[0];
            for (int i = 1; i <= ShowFieldArray.GetUpperBound(0); i++)
            {
                sqlCommand.CommandText = sqlCommand.CommandText + "," + ShowFieldArray[i];
            }
            sqlCommand.CommandText += @" from 工艺路线_工具编号 ";
            // DBUtil.ParameterizeFilter is given both the filter string from EventArg and the
            // command, and returns the condition that follows "where".
            sqlCommand.CommandText = sqlCommand.CommandText + "where " + DBUtil.ParameterizeFilter(Session["EventArg"].ToString(), sqlCommand);
            if (Session["OrderField"] != null)
            {
                sqlCommand.CommandText = sqlCommand.CommandText + " order by " + Session["OrderField"].ToString();
            }

            sqlConnection1.Open();
            SqlDataReader dreader;
            try
            {
                dreader = sqlCommand.ExecuteReader();
            }
            catch
            {
                JSUtil.Alert(this, "筛选字符串格式错误！");
                sqlConnection1.Close();
                return;
            }
            ShowDataGrid(dreader);
            dreader.Close();
            sqlConnection1.Close();
        }

        /// <summary>
        /// This runs for every bound item. ItemIndex -1 excludes the header and footer, and
        /// "&amp;nbsp;" is what the grid renders for an empty cell. The code assumes at least four
        /// columns, with the fourth one (Cells[3]) holding long text.
        /// </summary>
        private void DataGridPro1_ItemDataBound(object sender, DataGridItemEventArgs e)
        {
            #region 网评意见
            // 当为引用型字段时，将其转化为带有超级链接的链接地址（mzlink.aspx） 
            // 如果字段数量有变化，将需要修改此处 
            if ((e.Item.ItemIndex != -1) && (e.Item.Cells[3].Text != @"&nbsp;"))
            {
                string strShow = "";
                // Text of 12 characters becomes its first 8 plus "...". The link still carries the
                // full text, URL-encoded, so mzlink.aspx can show all of it.
                if (e.Item.Cells[3].Text.ToString().Length > 8)
                {
                    strShow = e.Item.Cells[3].Text.ToString().Substring(0, 8) + "...";
                }
                else
                {
                    strShow = e.Item.Cells[3].Text;
                }
                e.Item.Cells[3].Text = String.Format(@"<a href='mzlink.aspx?content={0}' target='_blank'>{1}</a>",
                    Server.UrlEncode(e.Item.Cells[3].Text.ToString()), strShow);
            }
            #endregion 网评意见
        }

        private void DeleteToolinfo(string[] KeyWords)
        {
            //先判断该记录是否在其他地方使用了，如在其他地方使用了，不能删除
            SqlCommand cmdAdj = new SqlCommand();
            cmdAdj.Connection = sqlConnection1;
            cmdAdj.Parameters.Add("@ToolNo", SqlDbType.NVarChar);
            sqlConnection1.Open();
            for (int i = 0; i <= KeyWords.GetUpperBound(0); i++)
            {
                cmdAdj.CommandText = @"select * from 工艺路线_工序工具 where 工具编号=@ToolNo";
                cmdAdj.Parameters["@ToolNo"].Value = KeyWords[i] == null ? "" : KeyWords[i];

                SqlDataReader dr = cmdAdj.ExecuteReader();
                // The while loop with break acts as a single check. If any 工艺路线_工序工具 row uses the
                // tool number, the user is alerted and the entry is set to null. The delete below
                // then runs with an empty key instead of that number.
                while (dr.Read())
                {
                    JSUtil.Alert(this, string.Format(
                        "{0}工具编号在其他地方已被使用，现不能删除。\n如果要删除的话，请先删除工艺文件中有关信息！",
                        KeyWords[i]));
                    KeyWords[i] = null;
                    break;
                }
                dr.Close();

                cmdAdj.CommandText = @"delete from 工艺路线_工具编号 where 工具编号=@ToolNo";
                cmdAdj.Parameters["@ToolNo"].Value = KeyWords[i] == null ? "" : KeyWords[i];
                try
                {
                    cmdAdj.ExecuteNonQuery();
                    // The log entry is written whenever the delete runs without an exception,
                    // whatever the number of rows affected.
                    DBUtil.WriteLog(Session["uid"].ToString(), Request.UserHostAddress, 369, null, "工具编号删除成功！");
                }
                catch (Exception err)
                {
                    JSUtil.Alert(this, "删除工具编号" + KeyWords[i] + "出错！" + err.Message);
                }
            }
            sqlConnection1.Close();
        }

        /// <summary>
        /// The table built from the grid is stored in Session["dtOutputSrc"] for Output.aspx, which
        /// opens in a modal dialog through Frame.aspx. Response.Write puts the script straight into
        /// the response.
        /// </summary>
        private void Output()
        {
            DataTable dtSrc = DataGridPro1.GenSourceTable();
            dtSrc.TableName = "工艺路线_工具编号";
            Session["dtOutputSrc"] = dtSrc;
            string strScript = "<script language=javascript>";
            strScript += "window.showModalDialog(\"/brametra/CommonPage/Frame.aspx?sTitle="
                + Server.UrlEncode("数据输出") + "&sSrc=Output.aspx\", \"dialogArguments\", "
                + "\"dialogHeight:300px;dialogWidth:500px;center:yes;unadorned:yes;resizable:yes;status:no\");";
            strScript += "</script>";
            Response.Write(strScript);
        }

        /// <summary>
        /// Only visible columns are collected, and j counts them, so Join uses just the first j
        /// entries. With visible columns A and B, SetColWidth becomes "&lt;col colKey='A'
        /// .../&gt;"+"&lt;col colKey='B' .../&gt;", a JavaScript string concatenation. The script
        /// then calls the client-side Print function.
        /// </summary>
        private void Print(DataGrid theDataGrid)
        {
            string strScript = "<script language=javascript>";
            DataGridColumn column;
            string[] prtColumn = new string[theDataGrid.Columns.Count];
            int j = 0;
            for (int i = 0; i < theDataGrid.Columns.Count; i++)
            {
                column = theDataGrid.Columns[i];
                if (column.Visible)
                {
                    prtColumn[j++] = "\"<col colKey='" + column.HeaderText + "' colWidth='100' colSelect='block'/>\"";
                }
            }
            string Result = string.Join("+", prtColumn, 0, j);
            strScript += "SetColWidth=" + Result + ";\n";
            strScript += "title1=\"工艺路线_工具编号\";\n";
            strScript += "Print(\"工艺路线_工具编号\");";
            strScript += "</script>";
            RegisterStartupScript("_print", strScript);
        }

        /// <summary>
        /// The key-field cell of each selected row is joined with commas: selected rows with keys
        /// T1 and T3 give "T1,T3". With no selection, the session entry is removed instead. In both
        /// cases the top frame's form is submitted so it picks up the change.
        /// </summary>
        private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
        {
            string strResult;
            int index;
            index = this.DataGridPro1.GetFirstSelectedItemIndex();
            if (index == -1)
            {
                Session.Remove("DataGridSelection");
                JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].toolid_top");
                return;
            }

            // KeyField names the column to read. toolid_main_Init sets it to the first field.
            int j = UIUtil.GetIndex(DataGridPro1.theDataGrid.Columns, Session["KeyField"].ToString());
            strResult = ((TableRow)DataGridPro1.theDataGrid.Items[index]).Cells[j].Text;
            index = this.DataGridPro1.GetNextSelectedItemIndex();

            while (index != -1)
            {
                strResult = strResult + "," + ((TableRow)DataGridPro1.theDataGrid.Items[index]).Cells[j].Text;
                index = this.DataGridPro1.GetNextSelectedItemIndex();
            }
            Session.Add("DataGridSelection", strResult);

            JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].toolid_top");
        }

        private void Page_Load(object sender, System.EventArgs e)
        {
            // 在此处放置用户代码以初始化页面
            if (Session["uid"] == null || Session["uid"].ToString() == "")
            {
                // Response.End stops the request here, so nothing below runs for a user who is not
                // logged in.
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
            }
            if (!IsPostBack)
            {
                UIUtil.ResetDataGridColumnWidth(this.DataGridPro1, 369);

                // The query string is read only when Session["ToolID"] already has a value. On the
                // very first visit it is replaced by "firstload", which shows an empty-category
                // result.
                if(Session["ToolID"] != null)
                {
                    if (Request.QueryString["ToolID"] != null)
                    {
                        Session.Add("ToolID", Request.QueryString["ToolID"].ToString());
                    }
                    if (Request.QueryString["ToolName"] != null)
                    {
                        Session.Add("ToolName", Request.QueryString["ToolName"].ToString());
                    }

                    // ClickTree is set and the top frame is resubmitted so it can react to the new
                    // ToolID and ToolName.
                    Session.Add("ClickTree", "true");
                    JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].toolid_top");
                }
                else
                {
                    Session.Add("ToolID", "firstload");
                }

                ShowPart();
            }
            else
            {
                // The selection handler is a plain delegate, not kept in view state, so it is
                // attached again on every postback.
                DataGridPro1.functionSelectedIndexChangedEventHandler += new DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
                if (Session["Event"] != null)
                {
                    switch (Session["Event"].ToString())
                    {
                        case "ShowTool":
                            ShowPart();
                            Session.Remove("Event");
                            break;
                        case "Delete":
                            // After deleting, Event becomes "ShowTool" and this frame's form is
                            // resubmitted. The next postback then redraws the grid without the
                            // deleted rows.
                            DeleteToolinfo((string[])Session["EventArg"]);
                            Session["Event"] = "ShowTool";
                            JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].toolid_main");
                            break;
                        case "Search":
                            ShowSearchResult();
                            Session["Event"] = null;
                            break;
                        case "Output":
                            this.Output();
                            Session["Event"] = null;
                            break;
                        case "Print":
                            Session["Event"] = null;
                            this.Print(DataGridPro1.theDataGrid);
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
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            // InitializeComponent must run before base.OnInit raises Init; otherwise
            // toolid_main_Init would not be attached in time.
            base.OnInit(e);
        }
		
        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {    
            this.Load += new System.EventHandler(this.Page_Load);
            this.Init += new System.EventHandler(this.toolid_main_Init);
        }
        #endregion

        /// <summary>
        /// Columns added in code are not kept between requests, so they are rebuilt here on every
        /// request before view state is loaded.
        /// </summary>
        private void toolid_main_Init(object sender, System.EventArgs e)
        {
            // 在此处放置初始化页面的用户代码
            DataGridPro1.theDataGrid.ItemDataBound += new DataGridItemEventHandler(DataGridPro1_ItemDataBound);
            if (!IsPostBack)
            {
                // 这是页面第一次载入
                // 在这里能显示的字段全部显示
                Session.Remove("DataGridSelection");
                Session.Remove("AllFields");
                Session.Remove("ShowFields");
                Session.Remove("KeyField");

                string[] arrFields =
                {
				"工具编号",
				"工具名称",
				"工具规格",
				"备注"
                                    };
                // The same array is stored as both AllFields and ShowFields, and its first field
                // becomes the key column.
                Session.Add("AllFields", arrFields);
                Session.Add("ShowFields", arrFields);
                Session.Add("KeyField", arrFields[0]);

                this.DataGridPro1.Align = DataGridPro.GridAlign.Full;
            }
            string[] ShowFields = (string[])Session["ShowFields"];
            // The column order follows ShowFields. The cell index used in
            // DataGridPro1_ItemDataBound depends on that order.
            for (int i = 0; i <= ShowFields.GetUpperBound(0); i++)
            {
                BoundColumn boundColumn = new BoundColumn();
                boundColumn.HeaderText = ShowFields[i];
                boundColumn.DataField = ShowFields[i];
                DataGridPro1.theDataGrid.Columns.Add(boundColumn);
            }
        }
    }
}
