/*
 * Shows the material list in the right-hand frame and carries out commands that other frames leave
 * in session state. Init resets this screen's session keys on first load and adds one bound column
 * per shown field on every request. On first load the grid is bound straight from the
 * UnconventionalMater procedure. On a postback, Page_Load refills theDataSet from
 * Base_Control_Employee and shows all rows, unless Session["Event"] names a pending action; the
 * switch then runs that action once and clears the event. Selecting a row stores its key in
 * mpsMaterID and resubmits the top frame's form.
 */
using System;
using System.Configuration;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Text;
namespace brametra.PlanManage.MpsManage {
    /// <summary>
    /// mpsedit_rightnew 摘要。
    /// </summary>
	public class mpsedit_rightnew : System.Web.UI.Page {
        #region 控件声明
        protected brametra.CustomControl.DataGridPro DataGridPro1;
        #endregion

        #region properties
        /// <summary>
        /// All four commands, the connection and the adapter are new for each request.
        /// PrepareSqlOperation ties them together, so it must run before DispTable or
        /// UnconventionalTable.
        /// </summary>
        protected System.Data.SqlClient.SqlCommand theSqlSelectCommand = new System.Data.SqlClient.SqlCommand();
        protected System.Data.SqlClient.SqlCommand theSqlInsertCommand = new System.Data.SqlClient.SqlCommand();
        protected System.Data.SqlClient.SqlCommand theSqlDeleteCommand = new System.Data.SqlClient.SqlCommand();
        protected System.Data.SqlClient.SqlCommand theSqlUpdateCommand = new System.Data.SqlClient.SqlCommand();
        protected System.Data.SqlClient.SqlConnection theSqlConnection = new System.Data.SqlClient.SqlConnection();
        protected System.Data.SqlClient.SqlDataAdapter theSqlDataAdapter = new System.Data.SqlClient.SqlDataAdapter();
        /// <summary>
        /// Holds only the table that DispTable fills on the current request. The Show methods build
        /// DataViews over it, so they find rows only after that fill has succeeded.
        /// </summary>
        protected System.Data.DataSet theDataSet = new DataSet();
        #endregion

        private void Page_Load(object sender, System.EventArgs e) {
            // Event subscriptions do not survive between requests, so the selection handler is
            // attached again on every Load.
            DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
        
            // Runs before any data access below: it reads the connection string from appSettings
            // and links the commands to the adapter.
            this.PrepareSqlOperation();
            if (!this.IsPostBack) {
                // A -1 result means an alert has already been queued, so the event switch is
                // skipped. On success the grid stays bound to the procedure's rows.
                if (this.UnconventionalTable() == -1)//如是异常物料
                {
                    return;
                }
            }
            else { //如非第一次加载页面，则重新读取“物料档案_基本档案”
                // Each postback has a new, empty theDataSet, so the table is fetched again before
                // any view can be built from it.
                if (this.DispTable() == -1) {
                    return;
                }
                //仅当其它功能未启动时才缺省地显示表格中所有记录。
                if (Session["Event"] == null) {
                    this.ShowAll();
                }
            }

            // Each recognised command is cleared from session so it runs only once. A value that
            // is not recognised stays in session and keeps stopping the default ShowAll above
            // until something replaces it.
            if (Session["Event"] != null) {
                //根据Event察看是否要进行调用DataGridPro1的方法
                switch (Session["Event"].ToString()) {
                        //复位查询条件，并显示表格中所有记录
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
                    case "Print":
                        Session["Event"] = null;
                        this.Print(DataGridPro1.theDataGrid);
                        break;
                    case "Output":
                        this.Output();
                        Session["Event"] = null;
                        break;
                    default:
                        break;
                }
            }
        }

        #region Web 窗体设计器生成的代码
        protected override void OnInit(EventArgs e) {
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent() {
            this.Load += new System.EventHandler(this.Page_Load);
            this.Init += new System.EventHandler(this.mpsedit_rightnew_Init);

        }
        #endregion
        /// <summary>
        /// Only wires objects together and never opens the connection. Fill opens and closes a
        /// closed connection by itself, while UnconventionalTable opens it by hand.
        /// </summary>
        private void PrepareSqlOperation(){
            this.theSqlConnection.ConnectionString = System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];

            this.theSqlSelectCommand.Connection = this.theSqlConnection;
            this.theSqlInsertCommand.Connection = this.theSqlConnection;
            this.theSqlDeleteCommand.Connection = this.theSqlConnection;
            this.theSqlUpdateCommand.Connection = this.theSqlConnection;

            this.theSqlDataAdapter.SelectCommand = this.theSqlSelectCommand;
            this.theSqlDataAdapter.InsertCommand = this.theSqlInsertCommand;
            this.theSqlDataAdapter.DeleteCommand = this.theSqlDeleteCommand;
            this.theSqlDataAdapter.UpdateCommand = this.theSqlUpdateCommand;
        }

        /// <summary>
        /// Binds the grid to a data reader and returns 0. If anything in the try block fails, it
        /// returns -1 after closing the connection and queuing an alert that includes the exception
        /// text.
        /// </summary>
        private int UnconventionalTable()
        {
            SqlCommand cmd = new SqlCommand();
            // A data reader needs a connection that is already open, unlike the adapter's Fill.
            this.theSqlConnection.Open();
            cmd.Connection = this.theSqlConnection;
            cmd.CommandText = "[UnconventionalMater]";
            cmd.CommandType = CommandType.StoredProcedure;
            // The current user id from Session["uid"] goes in as an 18-character NVarChar, so uid
            // must be present in session.
            SqlParameter parameter = cmd.Parameters.Add("@UserName", SqlDbType.NVarChar, 18);
            parameter.Value = Session["uid"].ToString();
            try{
                // The reader is consumed during DataBind, so it is closed only after binding and
                // before the connection.
                SqlDataReader reader = cmd.ExecuteReader(CommandBehavior.SequentialAccess);
                DataGridPro1.DataSource = reader;
                DataGridPro1.DataBind();
                reader.Close();
                this.theSqlConnection.Close();
            }
            catch (Exception ex){
                this.theSqlConnection.Close();
                JSUtil.Alert(this, "异常物料显示不成功,请和系统管理员联系." + ex.ToString());
                return -1;
            }
            return 0;
        }
        /// <summary>
        /// Fills the 物料档案_基本档案 table for the current user through the adapter's select command.
        /// Returns 0, or -1 after an alert that shows the exception.
        /// </summary>
        private int DispTable() {
                        this.theSqlSelectCommand.CommandText = "[Base_Control_Employee]";
                       this.theSqlSelectCommand.CommandType = CommandType.StoredProcedure;
            SqlParameter parameter =this.theSqlSelectCommand.Parameters.Add("@UserName", SqlDbType.NVarChar, 18);
            parameter.Value = Session["uid"].ToString();
            try {
                this.theSqlDataAdapter.Fill(this.theDataSet, "物料档案_基本档案");
            }
            catch (Exception ex) {
                this.theSqlConnection.Close();
                JSUtil.Alert(this, "从[物料档案_基本档案]取数据不成功，重新再来。" + ex.ToString());
                return -1;
            }
            return 0;
        }

        /// <summary>
        /// Builds a DataView RowFilter from the material criteria kept in session. For example,
        /// materID ABC and materType X give: 物料编号 &lt;&gt; '' and 物料编号 = 'ABC'  and 物料分类 = 'X'.
        /// </summary>
        private void ShowAll() {
            //初始化筛选条件
            string Filterstring = "物料编号 <> ''";
            // The start clause is true for every non-empty code, so each later condition can
            // simply be appended with " and ".
            string OrderField = null;
            
            //取查询条件
            if (Session["materID"] != null && Session["materID"].ToString().Trim()!="" && Session["materID"].ToString().Trim() != "全部"){
                // A blank value or 全部 adds no code condition. Single quotes are doubled so that
                // O'K becomes 'O''K' and stays inside the literal.
                Filterstring = Filterstring+" and 物料编号 = '" + Session["materID"].ToString().Trim().Replace("'", "''") + "' ";
            }
            if (Session["materDate"] != null && Session["materDate"].ToString().Trim() != "") {
                // The time column is converted to text and matched with a * on both sides, so any
                // part of its text matches; for example 2 matches any value containing 2.
                Filterstring = Filterstring + " and Convert(" + 
                    "上次MPS计算时间" 
                    + ",'System.String') like '*" +  Session["materDate"].ToString().Trim().Replace("'", "''")+ "*'";
            }
            if (Session["materPurchase"] != null && Session["materPurchase"].ToString().Trim() != "") {
                Filterstring =Filterstring + " and 购制 = '" +Session["materPurchase"].ToString().Trim().Replace("'", "''") + "'";
            }
            if (Session["materType"] != null && Session["materType"].ToString().Trim() != "") {
                Filterstring = Filterstring + " and 物料分类 = '" + Session["materType"].ToString().Trim().Replace("'", "''") + "'";
            }     
  
            //取排序列
            if (Session["OrderField"] != null) {
                // When OrderField is null, the view keeps the table's row order.
                OrderField = Session["OrderField"].ToString();
            }


            // CurrentRows leaves out rows marked as deleted, and the filter and sort are applied
            // when the view is built.
            DataView dv = new DataView(this.theDataSet.Tables["物料档案_基本档案"],Filterstring,OrderField,DataViewRowState.CurrentRows);

            //准备表格的数据源
            DataGridPro1.DataSource = dv;

            //绑定数据
            DataGridPro1.DataBind();
        }

        /// <summary>
        /// Passes Session["EventArg"] to the DataView unchanged as the filter expression, so
        /// whoever stores it must supply valid DataView filter syntax. Null shows all rows, and
        /// OrderField sorts the view as in ShowAll.
        /// </summary>
        private void ShowFilterResult() {
            //取查询条件
            string start = null;
            if (Session["StartMaterID"] != null) {
                start = Session["StartMaterID"].ToString();
            }
            string end = null;
            if (Session["EndMaterID"] != null) {
                end = Session["EndMaterID"].ToString();
            }

            //取排序列
            string OrderField;
            if (Session["OrderField"] != null) {
                OrderField = Session["OrderField"].ToString();
            }
            else {
                OrderField = null;
            }
            string Filterstring;
            if (Session["EventArg"] != null) {
                Filterstring = Session["EventArg"].ToString();
            }
            else {
                Filterstring = null;
            }

            DataView dv = new DataView(this.theDataSet.Tables["物料档案_基本档案"], Filterstring, OrderField, DataViewRowState.CurrentRows);

            //准备表格的数据源
            DataGridPro1.DataSource = dv;

            //绑定数据
            DataGridPro1.DataBind();
        }

        /// <summary>
        /// Matches the search text against five columns joined by OR, so a row matches if any one
        /// of them contains the text. Null EventArg shows all rows.
        /// </summary>
        private void ShowSearchResult() {
            //准备条件
            string Filterstring = null;
            string start= null;
            if (Session["StartMaterID"] != null) {
                start = Session["StartMaterID"].ToString();
            }
            string end=null;
            if (Session["EndMaterID"] != null) {
                end = Session["EndMaterID"].ToString();
            }          
            if (Session["EventArg"] != null) {

                // Each column is converted to text and tested with LIKE '*text*'.
                // FormatSpecialString makes wildcard and filter characters match literally, so a*b
                // becomes a[*]b and the clause reads like '*a[*]b*'.
                Filterstring = ("Convert(物料编号,'System.String') like '*" +
                        this.FormatSpecialString(Session["EventArg"].ToString().Trim()) + "*'");
                Filterstring = Filterstring + (" or Convert(物料名称,'System.String') like '*" + this.FormatSpecialString(Session["EventArg"].ToString().Trim()) + "*'");
                Filterstring = Filterstring + (" or Convert(物料规格,'System.String') like '*" + this.FormatSpecialString(Session["EventArg"].ToString().Trim()) + "*'");
                Filterstring = Filterstring + (" or Convert(物料序号,'System.String') like '*" + this.FormatSpecialString(Session["EventArg"].ToString().Trim()) + "*'");
                Filterstring = Filterstring + (" or Convert(物料分类,'System.String') like '*" + this.FormatSpecialString(Session["EventArg"].ToString().Trim()) + "*'");
            }
            else {
                Filterstring = null;
            }

            //取排序列
            if (Session["OrderField"] != null) {
                string OrderField = Session["OrderField"].ToString();
            }

            DataView dv = new DataView(this.theDataSet.Tables["物料档案_基本档案"], Filterstring, null, DataViewRowState.CurrentRows);

            //准备表格的数据源
            DataGridPro1.DataSource = dv;

            //绑定数据
            DataGridPro1.DataBind();
        }

        /// <summary>
        /// Hands the grid's current data to the shared export page through Session["dtOutputSrc"],
        /// then opens Frame.aspx with Output.aspx in a modal dialog.
        /// </summary>
        private void Output() {
            DataTable dt = DataGridPro1.GenSourceTable();

            //替换数据库表名称为中文表名
            dt.TableName = "物料档案_基本档案表";
            Session["dtOutputSrc"] = dt;
            //打开数据输出界面
            string extraScript = "<script language=javascript>";
            // The dialog title is non-ASCII text inside a query string, so it is URL-encoded.
            extraScript += "window.showModalDialog(\"../../CommonPage/Frame.aspx?sTitle="+Server.UrlEncode("数据输出")+"&sSrc=Output.aspx\", \"dialogArguments\", \"dialogHeight:300pxgffggffgfdddff;dialogWidth:500px;center:yes;unadorned:yes;resizable:yes;status:no\");";
            extraScript += "</script>";

            // Written directly into the response during Load, so the script appears before the
            // page's own markup.
            Response.Write(extraScript);

        }

        /// <summary>
        /// Registers a startup script that sets SetColWidth and title1 and then calls the
        /// client-side Print function. Startup registration makes it run after the page has loaded.
        /// </summary>
        private void Print(DataGrid theDataGrid) {
            string extraScript = "<script language=javascript>";
            DataGridColumn c;
            // The array is sized for every column, but j counts only the visible ones, and Join
            // uses just the first j entries. Two visible columns A and B give SetColWidth="<col
            // colKey='A' …/>"+"<col colKey='B' …/>".
            string[] strarr_col = new string[theDataGrid.Columns.Count];
            int j = 0;
            for (int i=0; i<theDataGrid.Columns.Count; i++){
                c = theDataGrid.Columns[i];
                if (c.Visible){
                    strarr_col[j++] = "\"<col colKey='" + c.HeaderText + "' colWidth='100' colSelect='block'/>\"";
                }
            }
            string tmp = String.Join("+", strarr_col, 0, j);
            extraScript += ("SetColWidth=" +tmp + ";\n");
            extraScript += "title1=\"物料档案_基本档案表\";\n";
            extraScript += "Print(\"物料档案_基本档案表\");";
            extraScript+="</script>";
            RegisterStartupScript("_print", extraScript);
        }
        /// <summary>
        /// Keeps Session["mpsMaterID"] matched to the grid selection and resubmits the top frame's
        /// form each time, so that frame's Page_Load can enable or leave off its work-order button.
        /// </summary>
        private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex){
            if (DataGridPro1.SelectedItemCount == 0){
                Session.Remove("mpsMaterID");
                JSUtil.SubmitForm(this, "top.frames[\"edit_top\"].mpsedit_top");
                return;
            }
            //确定物料编号列
            int index, rowIndex;
            // Finds the column whose header is the KeyField that Init sets to 物料编号. This is why
            // the setup dialog refuses to save without that column.
            index = UIUtil.GetIndex(DataGridPro1.theDataGrid.Columns, Session["KeyField"].ToString());
            //取第一个选定行号
            rowIndex = DataGridPro1.GetFirstSelectedItemIndex();
            //取选定行的关键字段值
            string materID = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[rowIndex].Cells[index]);
            //把物料编号写入会话对象
            Session.Add("mpsMaterID",materID);
            //通知顶部重载
            JSUtil.SubmitForm(this,"top.frames[\"edit_top\"].mpsedit_top");

        }
        /// <summary>
        /// Runs before Load, so the grid has its columns before any binding. On first load it
        /// clears the session keys used by this screen and its setup dialog, then sets the seven
        /// available and default columns.
        /// </summary>
        private void mpsedit_rightnew_Init(object sender, System.EventArgs e) {
            if (!this.IsPostBack){ //首次加载页面设置各类参数
                //首次加载页面删除额外的会话变量
                //“DataGridSelection”用于指定表格中的当前选定行，DataGridPro.Init()将自动跳到上次的选定行。
                Session.Remove("DataGridSelection");
                Session.Remove("mpsMaterID");
                Session.Remove("AllFields");
                Session.Remove("ShowFields");
                Session.Remove("KeyField");
                Session.Remove("OrderField");
                Session.Remove("NoOrderFields");
                Session.Remove("materID");
                Session.Remove("materPurchase");
                Session.Remove("materType");
                Session.Remove("materDate");
                //设置“物料档案_基本档案”有关参数
                string[] arr = new string[7];
                arr[0] = "物料编号";
                arr[1] = "物料名称";
                arr[2] = "物料规格";
                arr[3] = "物料序号";
                arr[4] = "物料分类";
                arr[5] = "商品代码";
                arr[6] = "上次MPS计算时间";
                Session.Add("AllFields", arr); //可显示列
                Session.Add("ShowFields",arr); //缺省显示列
                this.ViewState.Add("ShowFields",arr); //第一次加载时，保存表格初始化时的缺省列到“视图状态”。
                Session.Add("KeyField", arr[0]); //关键字段
                // An empty NoOrderFields means the setup dialog's FillOrderField finds no {*name*}
                // markers and offers every shown column for sorting.
                Session.Add("NoOrderFields","");
                DataGridPro1.Align = CustomControl.DataGridPro.GridAlign.Full;
                DataGridPro1.bAllowMultiSelection = false;
            }

            // On a postback ShowFields should always be present because first load sets it, so its
            // absence points to lost session state.
            if ((this.IsPostBack) && (Session["ShowFields"] == null)) {
                JSUtil.Alert(this,"连SESSION都不能保存，计算机出现大问题");
            }
            string[] strarr_ShowField;
            // If the session value is not a string array, the cast throws and the seven default
            // columns are used instead.
            try {
                strarr_ShowField = (string[])Session["ShowFields"];
            }
            catch {
                strarr_ShowField = new string[7];
                strarr_ShowField[0] = "物料编号";
                strarr_ShowField[1] = "物料名称";
                strarr_ShowField[2] = "物料规格";
                strarr_ShowField[3] = "物料序号";
                strarr_ShowField[4] = "物料分类";
                strarr_ShowField[5] = "商品代码";
                strarr_ShowField[6] = "上次MPS计算时间";
            }
            // Header text and data field are both the field name. Names in ShowFields must
            // therefore match columns returned by Base_Control_Employee, and Print and the
            // KeyField lookup rely on these headers.
            for (int i = 0; i < strarr_ShowField.Length; i++) {
                BoundColumn col = new BoundColumn();
                col.HeaderText = strarr_ShowField[i];
                col.DataField = strarr_ShowField[i];
                DataGridPro1.theDataGrid.Columns.Add(col);
            }
        }

        /// <summary>
        /// Makes text safe inside a DataView LIKE pattern by wrapping special characters in
        /// brackets, so they match literally. For example, 50%(a) becomes 50[%][(]a[)].
        /// </summary>
        protected string FormatSpecialString(string SpecialString) {
            StringBuilder strBuilder = new StringBuilder();
            strBuilder.Append(SpecialString);
            // ] and [ are replaced first, so the brackets added by later steps are not rewritten.
            // A ] becomes ?, which matches any single character.
            strBuilder.Replace("]", @"?");
            strBuilder.Replace("[", @"[[]");
            strBuilder.Replace("~", @"[~]");
            strBuilder.Replace("(", @"[(]");
            strBuilder.Replace(")", @"[)]");
            strBuilder.Replace("#", @"[#]");
            strBuilder.Replace("\\", @"[\]");
            strBuilder.Replace("/", @"[/]");
            strBuilder.Replace("=", @"[=]");
            strBuilder.Replace(">", @"[>]");
            strBuilder.Replace("<", @"[<]");
            strBuilder.Replace("+", @"[+]");
            strBuilder.Replace("-", @"[-]");
            strBuilder.Replace("*", @"[*]");
            strBuilder.Replace("%", @"[%]");
            strBuilder.Replace("&", @"[&]");
            strBuilder.Replace("|", @"[|]");
            strBuilder.Replace("^", @"[^]");
            // A quote becomes [''], so the pattern stays inside the single-quoted literal and
            // still matches one quote.
            strBuilder.Replace("'", @"['']");
            strBuilder.Replace("\"", @"[""]");
            strBuilder.Replace("\\n", @"[\n]");
            strBuilder.Replace("\\t", @"[\t]");
            strBuilder.Replace("\\r", @"[\r]");
            return strBuilder.ToString();
        }

     }
}
