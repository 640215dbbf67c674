/*
 * Lists purchased materials (购制='P') in the upper-right frame and passes the selected rows to the
 * lower frame. Init rebuilds the grid columns from session field lists. Load binds data, hooks the
 * selection handler, and then runs one queued action from Session["Event"]. A search dialog queues
 * such an action by setting "Search" and the search text. When the selection changes, the
 * key-field values of the selected rows go into Session["DataGridSelection"] as a string array,
 * and the lower form is submitted.
 */
namespace brametra.ProductData.StandardCost
{
    using System;
    using System.Data;
    using System.Web;
    using System.Text;
    using System.Web.UI.WebControls;
    using brametra.CustomControl;
    using System.Web.UI.HtmlControls;
    using System.Configuration;
    using System.Data.SqlClient;

    /// <summary>
    /// Summary description for WebForm1.
    /// </summary>
    public class costedit_right_up : System.Web.UI.Page
    {
        #region 声明控件

        /// <summary>
        /// DataGridPro1's inner theDataGrid gets its BoundColumns from costedit_right_up_Init on
        /// every request, and the selection handler reads cells by column position.
        /// </summary>
        protected DataGridPro DataGridPro1;
        #endregion

        //声明数据库操作对象
        protected System.Data.SqlClient.SqlCommand theSqlSelectCommand = new System.Data.SqlClient.SqlCommand();
        protected System.Data.SqlClient.SqlCommand theSqlInsertCommand = new System.Data.SqlClient.SqlCommand();
        protected System.Data.SqlClient.SqlCommand theSqlDeleteCommand = new System.Data.SqlClient.SqlCommand();
        protected System.Data.SqlClient.SqlCommand theSqlUpdateCommand = new System.Data.SqlClient.SqlCommand();
        protected System.Data.SqlClient.SqlConnection theSqlConnection = new System.Data.SqlClient.SqlConnection();
        protected System.Data.SqlClient.SqlDataAdapter theSqlDataAdapter = new System.Data.SqlClient.SqlDataAdapter();
        protected DataSet theDataSet = new DataSet();

        /// <summary>
        /// On a first request, the materID query value limits the list to one category prefix.
        /// Actions queued in Session["Event"] run on any request after the login check.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            PrepareSqlOperation();
            if (!Page.IsPostBack)
            {
                if (Request["materID"] != null)
                {
                    this.ShowAll(Request["materID"].ToString());
                }
            }
            // The handler is attached again on every request, because event subscriptions made on
            // one page object do not carry over to the next request.
            DataGridPro1.functionSelectedIndexChangedEventHandler +=new DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);

            // authenticate here
            //throw away, if not logged
            if (Session["uid"] == null || Session["uid"].ToString() == "")
            {
                // Response.End stops the request here, so a caller with no uid never reaches the
                // queued actions below.
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
            }

            // session Check here
            if (Session["Event"] != null)
            {
                // Each case clears Session["Event"], so a queued action runs once. An unknown
                // value is left in place and is checked again on the next request. "CheckAll" only
                // clears the flag.
                switch (Session["Event"].ToString())
                {
                    case "ShowAll":
                        {
                            if (Request["materID"] != null)
                            {
                                this.ShowAll(Request["materID"].ToString());
                            }
                            Session["Event"] = null;
                            break;
                        }
                    case "Search":
                        {
                            this.ShowSearchResult();
                            Session["Event"] = null;
                            break;
                        }
                    case "Filter":
                        {
                            this.ShowFilterResult();
                            Session["Event"] = null;
                            break;
                        }
                    case "CheckAll":
                        {
                            Session["Event"] = null;
                            break;
                        }
                    case "Print":
                        {
                            Session["Event"] = null;
                            // The flag is cleared before Print runs, so a failure while building
                            // the print script cannot leave "Print" queued.
                            this.Print(DataGridPro1.theDataGrid);
                            break;
                        }
                    case "Output":
                        {
                            this.Output();
                            Session["Event"] = null;
                            break;
                        }
                    default:
                        break;
                }

            }

        }

        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
            this.Init += new System.EventHandler(this.costedit_right_up_Init);
        }

        //准备数据库操作
        private void PrepareSqlOperation()
        {
            // This works the same way as in the lower frame: one connection for all four commands.
            // The adapter opens and closes it itself during Fill.
            theSqlConnection.ConnectionString = System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];
            theSqlSelectCommand.Connection = theSqlConnection;
            theSqlInsertCommand.Connection = theSqlConnection;
            theSqlDeleteCommand.Connection = theSqlConnection;
            theSqlUpdateCommand.Connection = theSqlConnection;
            theSqlDataAdapter.SelectCommand = theSqlSelectCommand;
            theSqlDataAdapter.InsertCommand = theSqlInsertCommand;
            theSqlDataAdapter.DeleteCommand = theSqlDeleteCommand;
            theSqlDataAdapter.UpdateCommand = theSqlUpdateCommand;
        }
        //获取列表的基本查询
        protected int BaseTable(string Condition) 
        {
            // Returns 0 after filling "基本档案", and -1 when Fill throws. The exception is swallowed,
            // so callers see only the code.
            theSqlSelectCommand.CommandText="select 物料编号,物料名称,物料分类,物料规格,物料序号 from 物料档案_基本档案 where 购制='P' ";
            theSqlSelectCommand.Parameters.Clear();
            if (Condition!=null && Condition!="")
            {
                theSqlSelectCommand.CommandText = theSqlSelectCommand.CommandText+ " and 物料分类 like @Category";
                // The condition becomes a prefix match. For example, "01" is passed as "01%",
                // which matches categories 01, 0105 and 010A.
                theSqlSelectCommand.Parameters.Add(new SqlParameter("@Category", Condition + "%"));
            }
            try
            {
                theSqlDataAdapter.Fill(this.theDataSet,"基本档案");
            }
            catch
            {
                return -1;
            }
            return 0;
        }
        //显示列表
        protected void ShowAll(string Condition) 
        {
            // When BaseTable fails, nothing is bound and the grid keeps whatever it shows already.
            if (this.BaseTable(Condition)!=-1)
            {
                DataView dv = new DataView(this.theDataSet.Tables["基本档案"],null,null,DataViewRowState.CurrentRows);
                DataGridPro1.DataSource = dv;
                DataGridPro1.DataBind();
            }
        }
        //为datagrid控件增加选择变化时的处理函数

        private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
        {
            // With no selected rows, the stored selection is removed, so the lower frame loads
            // nothing when its form is next submitted. The top frame's form is submitted in that
            // case.
            if (this.DataGridPro1.SelectedItemCount == 0)
            {
                Session.Remove("DataGridSelection");
                JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].costedit_top");
                return;
            }

            //获得当前选择的所有行的物料编号列值
            string[] newString = new String[DataGridPro1.SelectedItemCount];
            int index,DataGridIndex;
            // The column position of the key field is looked up by name, because columns are
            // rebuilt from Session["ShowFields"] and their order can change. KeyField is 物料编号, as
            // set in Init.
            int fieldIndex = UIUtil.GetIndex(DataGridPro1.theDataGrid.Columns,Session["KeyField"].ToString());
            
            //获得第一个被选择的行
            index = DataGridPro1.GetFirstSelectedItemIndex();
            // The first and the following selected rows come from paired calls,
            // GetFirstSelectedItemIndex and then GetNextSelectedItemIndex, so they must stay in
            // this order.
            newString[0] = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[index].Cells[fieldIndex]);
            //获取其余被选择的行
            for(index = 1;index < newString.GetUpperBound(0)+1;index ++)
            {
                // The loop runs until GetUpperBound(0)+1, which equals the array length. For
                // example, with 3 selected rows it fills slots 1 and 2 after slot 0.
                DataGridIndex = DataGridPro1.GetNextSelectedItemIndex();
                
                newString[index] = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[DataGridIndex].Cells[fieldIndex]);
                
            }
            //添加选择到 session对象 ,重载右下框架
            Session.Add("DataGridSelection",newString);
            // Session.Add replaces any earlier array under this key. The lower frame uses only
            // element [0] as the material ID.
            JSUtil.SubmitForm(this, "parent.frames[\"frame_right_down\"].costedit_right_down");
        }
        //导出
        private void Output()
        {

            // The grid's source table is renamed and stored in Session["dtOutputSrc"] for the
            // Output.aspx page, which is opened in a modal dialog inside CommonPage/Frame.aspx.
            System.Data.DataTable dt = this.DataGridPro1.GenSourceTable();
            dt.TableName = "物料档案_基本档案";
            Session["dtOutputSrc"] = dt;
            string s = "<script language=javascript>";
            // The title is URL-encoded because it holds non-ASCII characters and is passed as a
            // query string value.
            s = s + "window.showModalDialog(\"" + "../../CommonPage/Frame.aspx?" + "sTitle=" + Server.UrlEncode("数据输出") + "&" + "sSrc=Output.aspx" + "\"";
            s += ", \"dialogArguments\", \"dialogHeight:300pxgffggffgfdddff;dialogWidth:500px;center:yes;unadorned:yes;resizable:yes;status:no\");";
            s += "</script>";
            Response.Write(s);
        }
        protected int ShowSearchResult()
        {
            // Returns 0 after binding the filtered view, and -1 when BaseTable fails. The search
            // text is matched anywhere in any of the five shown fields, and rows are sorted by
            // Session["OrderField"].
            string Filter = "";
            string Order = "";
            string Condition = "";
            if (Session["OrderField"] != null)
            {
                Order = Session["OrderField"].ToString();
            }
            if (Session["EventArg"] != null)
            {
                Condition = this.FormatSpecialString(Session["EventArg"].ToString());
            }
            // Convert(...,'System.String') turns each column into text, so LIKE also works on
            // non-text columns. For example, "12" matches 物料序号 values 12 and 312.
            Filter = Filter + "Convert(物料编号,'System.String') like '%" + Condition + "%' ";
            Filter = Filter + " or Convert(物料名称,'System.String') like '%" + Condition + "%' ";
            Filter = Filter + " or Convert(物料规格,'System.String') like '%" + Condition + "%' ";
            Filter = Filter + " or Convert(物料分类,'System.String') like '%" + Condition + "%' ";
            Filter = Filter + " or Convert(物料序号,'System.String') like '%" + Condition + "%' ";

            // Filtering happens in memory over the list reloaded with the same materID category as
            // the first load, so a search never leaves that category.
            if (this.BaseTable(Request["materID"]) == -1)
            {
                return -1;
            }

            // The table is emptied after binding.
            DataView dv = new DataView(this.theDataSet.Tables["基本档案"], Filter, Order, DataViewRowState.CurrentRows);
            DataGridPro1.DataSource = dv;
            DataGridPro1.DataBind();
            this.theDataSet.Tables["基本档案"].Clear();
            return 0;

        }
        protected int ShowFilterResult()
        {
            string Filter = "";
            string Order = "";
            if (Session["OrderField"] != null)
            {
                Order = Session["OrderField"].ToString();
            }
            if (Session["EventArg"] != null)
            {
                // Unlike a search, the session text is used unescaped as the DataView row filter,
                // so it must already be a valid filter expression, such as 物料分类 like '01%'.
                Filter = Session["EventArg"].ToString();
            }
            if (this.BaseTable(Request["materID"]) == -1)
            {
                this.theDataSet.Tables["基本档案"].Clear();
                return -1;
            }
            DataView dv = new DataView(this.theDataSet.Tables["基本档案"], Filter, Order, DataViewRowState.CurrentRows);
            DataGridPro1.DataSource = dv;
            DataGridPro1.DataBind();
            this.theDataSet.Tables["基本档案"].Clear();
            return 0;

        }
        private void Print(DataGrid theDataGrid)
        {

            // Builds a script that passes the visible column headers and the table title to a
            // client-side Print function. RegisterStartupScript emits it at the end of the form.
            string s = "<script language=javascript>";
            DataGridColumn col;
            string[] str = new String[theDataGrid.Columns.Count];
            int index = 0;
            for (int i = 0; i < theDataGrid.Columns.Count; i++)
            {
                col = theDataGrid.Columns[i];
                if (col.Visible == true)
                {
                    // Each entry is a quoted JavaScript string literal, so the joined result is a
                    // string-concatenation expression. index counts only the visible columns.
                    str[index++] = "\"<col colKey='" + col.HeaderText + "' colWidth='100' colSelect='block'/>\"";
                }
            }
            // Joining only the first index slots skips the unused null entries left by hidden
            // columns. For example, with 5 columns and 2 hidden, 3 entries are joined.
            string sColTag = String.Join("+", str, 0, index);
            s = s + "SetColWidth=" + sColTag + ";\n";
            s = s + "title1=\"物料档案_基本档案\";\n";
            s = s + "Print(\"物料档案_基本档案\");";
            s += "</script>";
            // The "_print" key makes the script register only once per page, even if Print were
            // called twice.
            this.RegisterStartupScript("_print", s);
        }

        //用于对表格标记重新初始化
        private void costedit_right_up_Init(object sender, System.EventArgs e)
        {
            // This runs before Page_Load, so the field lists and KeyField already exist when the
            // grid is bound and when selection changes are handled. A first request resets them to
            // the five material fields, all shown, with 物料编号 as the key.
            if (!Page.IsPostBack)
            {
                Session.Remove("DataGridSelection");
                Session.Remove("AllFields");
                Session.Remove("ShowFields");
                Session.Remove("KeyField");
                Session.Remove("OrderField");
                Session.Remove("NoOrderFields");

                string[] s = new string[5] { "物料编号", "物料名称", "物料规格", "物料分类", "物料序号" };
                Session.Add("AllFields", s);
                Session.Add("ShowFields", s);
                Session.Add("KeyField",s[0]);
                Session.Add("NoOrderFields", "");
                DataGridPro1.Align = DataGridPro.GridAlign.Full;
            }
            // Columns are added again on every request from Session["ShowFields"], so postbacks
            // see the same column layout. If the list is missing, the grid gets no columns.
            string[] newshowfields = (string[])Session["ShowFields"];
            if (newshowfields == null)
                return;
            for (int i = 0; i <= newshowfields.GetUpperBound(0); i++)
            {
                BoundColumn newcol1 = new BoundColumn();
                newcol1.HeaderText = newshowfields[i];
                newcol1.DataField = newshowfields[i];
                DataGridPro1.theDataGrid.Columns.Add(newcol1);
            }
        }


        #region 辅助方法：格式化特殊字符

        // 格式化特殊字符，以便让 SQL 能够接受
        protected string FormatSpecialString(String SpecialString)
        {
            // Escapes text for use inside a quoted DataView LIKE pattern. Special characters are
            // wrapped in brackets so they match literally, and single quotes are doubled so they
            // do not end the string.
            StringBuilder sb = new StringBuilder();
            sb.Append(SpecialString);

            // 注意替换次序
            sb.Replace("]", "?");

            // "]" was turned into "?" just before this, and "[" is handled next. Every bracket
            // added by the later replacements therefore stays untouched. For example, "a[1]"
            // becomes "a[1?" and then "a[[]1?".
            sb.Replace("[", "[[]");
            sb.Replace("~", "[~]");
            sb.Replace("(", "[(]");
            sb.Replace(")", "[)]");
            sb.Replace("#", "[#]");
            sb.Replace("\\", "[\\]");
            sb.Replace("/", "[/]");
            sb.Replace("=", "[=]");
            sb.Replace(">", "[>]");
            sb.Replace("<", "[<]");
            sb.Replace("+", "[+]");
            sb.Replace("-", "[-]");
            sb.Replace("*", "[*]");
            sb.Replace("%", "[%]");
            sb.Replace("&", "[&]");
            sb.Replace("|", "[|]");
            sb.Replace("^", "[^]");
            // A quote is doubled instead of bracketed, so "O'Neil" becomes "O''Neil" inside the
            // '%...%' literal.
            sb.Replace("'", "''");
            sb.Replace("\"", "[\"]");
            sb.Replace("\\n", "[\\n]");
            sb.Replace("\\t", "[\\t]");
            sb.Replace("\\r", "[\\r]");
            return (sb.ToString());

        }

        #endregion

    }
}
