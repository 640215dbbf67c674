/*
 * Lists rows of 协同办公_邮编区号 in DataGridPro1, limited by Session["btnToolbar"]. The value "中国"
 * restricts 省份 to a fixed list of province names, "国际" restricts it to five continent names, and
 * any other value adds no restriction. AreaCode_main_Init fills strShowFields and adds one bound
 * column per field, and the three query methods reuse that array to build their select lists, so
 * it must be set before Page_Load runs. A first load shows all rows. A request carrying an Event
 * query value then shows the filter, search or full result, with the filter and search text taken
 * from Session["EventArg"].
 */
namespace brametra.Office.publicInfo {
    using System;
    using System.Data;
    using System.Web;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using System.Data.SqlClient;
    using brametra.CustomControl;

    /// <summary>
    /// AreaCode 的摘要说明。
    /// </summary>
    public class AreaCode_main : System.Web.UI.Page {
        /// <summary>
        /// Column names selected by every query and bound to the grid; filled during Init, and
        /// ShowSearchResult assumes at least three entries.
        /// </summary>
        protected string[] strShowFields;
        /// <summary>
        /// Opened and closed by ShowFilterResult and ShowSearchResult around each reader; ShowAll
        /// goes through DBZenberia instead and does not use it.
        /// </summary>
        protected System.Data.SqlClient.SqlConnection sqlConnection1 =new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

        protected brametra.CustomControl.DataGridPro DataGridPro1;

        private void Page_Load(object sender, System.EventArgs e) {
            if ( !IsPostBack) {
                ShowAll();
            }
            
            // Runs after the first-load ShowAll, so a first request that also carries Event binds
            // the grid twice and the later result is the one shown.
            if(Request.QueryString["Event"] != null){
                switch(Request.QueryString["Event"].ToString()){
                    case "Filter":
                        ShowFilterResult();
                        Session["Event"] = null;
                        break;
                    case "Search":
                        ShowSearchResult();
                        Session["Event"] = null;
                        break;
                    case "ShowAll":
                        ShowAll();
                        Session["Event"] = null;
                        break;
                }

                 
                // Resets the form action to the page without its query string, so later postbacks
                // do not carry the Event value and repeat the same query.
                JSUtil.ExecuteBlock( this,
                    "document.AreaCode_main.action = 'AreaCode_main.aspx'");
                
            }
            
            
        }
        
        /// <summary>
        /// Uses distinct, unlike the filter and search queries, so duplicate rows over the selected
        /// fields appear once; the result is read into a DataTable named 销售订单_地区商品 and bound from
        /// there.
        /// </summary>
        private void ShowAll() {
            //显示全部

            // 构建SQL查询语句
            string strSqlCommand = "select distinct " + this.strShowFields[0];
            // Appends fields 1 through the upper bound after field 0; with three fields this gives
            // "select distinct 省份,地区名称,邮政编码".
            for (int i = 1; i <= this.strShowFields.GetUpperBound(0); i++) {
                strSqlCommand = strSqlCommand + "," + this.strShowFields[i];
            }
            strSqlCommand = strSqlCommand + "  from  协同办公_邮编区号 ";
            if (Session["btnToolbar"] != null){
                if (Session["btnToolbar"].ToString() =="中国"){
                    strSqlCommand = strSqlCommand+ "where 省份 in ('安徽','河南','河北','湖南','湖北','江西','黑龙江','上海','广东','广西','北京','天津',";
                    strSqlCommand = strSqlCommand+ "'甘肃','云南','海南','贵州','福建','辽宁','江苏','吉林','内蒙古','宁夏','青海','山东',";
                    strSqlCommand = strSqlCommand+ "'四川','陕西','山西','台湾','香港','澳门','新疆','西藏','浙江','重庆')";
                }
                if (Session["btnToolbar"].ToString() =="国际"){ 
                    strSqlCommand = strSqlCommand+ "where 省份 in ('大洋洲','非洲','亚洲','欧洲','美洲')";
                }
            }
            strSqlCommand = strSqlCommand + "  order by 省份" ;
            DBZenberia dbZenberia = new DBZenberia();
            dbZenberia.ExecuteSelectCommand(strSqlCommand, "销售订单_地区商品");
            ShowDataGrid(dbZenberia.theDataSet.Tables["销售订单_地区商品"]);
        }
        
        private void ShowDataGrid(DataTable DT) {
            DataGridPro1.DataSource = DT;
            DataGridPro1.DataBind();
        }

       /// <summary>
       /// Session["EventArg"] must hold the filter text; if it is null the ToString call throws
       /// before any query runs.
       /// </summary>
       private void ShowFilterResult() {
            //根据上下文菜单的请求显示筛选结果

            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.Connection = this.sqlConnection1;            
            // Set the Text property of the Sqlcommand object.
            // Data is read only sequentially, in the forward direction.
            sqlCmd.CommandText = "select " + this.strShowFields[0];
            for (int i = 1; i <= this.strShowFields.GetUpperBound(0); i++) {
                sqlCmd.CommandText = sqlCmd.CommandText + "," +this.strShowFields[i];
            }
            sqlCmd.CommandText = sqlCmd.CommandText + " from  协同办公_邮编区号  ";
            if (Session["btnToolbar"] != null){
                if (Session["btnToolbar"].ToString() =="中国"){
                    sqlCmd.CommandText = sqlCmd.CommandText+ "where 省份 in ('安徽','河南','河北','湖南','湖北','江西','黑龙江','上海','广东','广西','北京','天津',";
                    sqlCmd.CommandText = sqlCmd.CommandText+ "'甘肃','云南','海南','贵州','福建','辽宁','江苏','吉林','内蒙古','宁夏','青海','山东',";
                    sqlCmd.CommandText = sqlCmd.CommandText+ "'四川','陕西','山西','台湾','香港','澳门','新疆','西藏','浙江','重庆')";
                }
                if (Session["btnToolbar"].ToString() =="国际"){ 
                    sqlCmd.CommandText = sqlCmd.CommandText+ "where 省份 in ('大洋洲','非洲','亚洲','欧洲','美洲')";
                }
            }   
            // The filter text and sqlCmd are passed to DBUtil.ParameterizeFilter, and its result
            // is wrapped in parentheses after the region clause.
            sqlCmd.CommandText = sqlCmd.CommandText + "and (" + DBUtil.ParameterizeFilter(Session["EventArg"].ToString(), sqlCmd) + ")";
            System.Data.SqlClient.SqlDataReader dreader;
            sqlConnection1.Open();
            // Only ExecuteReader is guarded: a malformed filter closes the connection, alerts the
            // user and returns, leaving Session["EventArg"] set.
            try{
                dreader = sqlCmd.ExecuteReader();
            }catch{
                sqlConnection1.Close();
                JSUtil.Alert(this, "筛选字符串格式错误！");
                return;
            }
            // The reader is bound while the connection is still open, since a SqlDataReader needs
            // its open connection; closing happens only after DataBind.
            ShowDataGrid(dreader);
            dreader.Close();
            Session["EventArg"] = null;
            sqlConnection1.Close();
        }       

        private void ShowSearchResult(){
              	
            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.Connection = this.sqlConnection1;           
            // Set the Text property of the Sqlcommand object.
            // Data is read only sequentially, in the forward direction.
            sqlCmd.CommandText = "select " + this.strShowFields[0];
            for (int i = 1; i <= this.strShowFields.GetUpperBound(0); i++) {
                sqlCmd.CommandText = sqlCmd.CommandText + "," + this.strShowFields[i];
            }
            sqlCmd.CommandText = sqlCmd.CommandText + " from  协同办公_邮编区号 ";
            if (Session["btnToolbar"] != null){
                if (Session["btnToolbar"].ToString() =="中国"){
                    sqlCmd.CommandText = sqlCmd.CommandText+ " where 省份 in ('安徽','河南','河北','湖南','湖北','江西','黑龙江','上海','广东','广西','北京','天津',";
                    sqlCmd.CommandText = sqlCmd.CommandText+ "'甘肃','云南','海南','贵州','福建','辽宁','江苏','吉林','内蒙古','宁夏','青海','山东',";
                    sqlCmd.CommandText = sqlCmd.CommandText+ "'四川','陕西','山西','台湾','香港','澳门','新疆','西藏','浙江','重庆')";
                }
                if (Session["btnToolbar"].ToString() =="国际"){ 
                    sqlCmd.CommandText = sqlCmd.CommandText+ "where 省份 in ('大洋洲','非洲','亚洲','欧洲','美洲')";
                }
            }   
            sqlCmd.CommandText = sqlCmd.CommandText + " and ( ";
            // Loops to one short of the upper bound and then appends strShowFields[2]; with three
            // fields this yields 省份 = @EventArg or 地区名称 = @EventArg or 邮政编码 = @EventArg, so a row
            // matches if any shown field equals the search text exactly.
            for (int i = 0; i < this.strShowFields.GetUpperBound(0); i++) {
                sqlCmd.CommandText = sqlCmd.CommandText + strShowFields[i]+ " = @EventArg or ";
            }
            sqlCmd.CommandText = sqlCmd.CommandText + strShowFields[2]+ " = @EventArg";
            sqlCmd.CommandText = sqlCmd.CommandText + ")";
            // The search text goes in as a parameter value rather than being concatenated into the
            // SQL string.
            sqlCmd.Parameters.Add(new SqlParameter("@EventArg", Session["EventArg"].ToString()));
            System.Data.SqlClient.SqlDataReader dreader ;
            sqlConnection1.Open();
            try{
                dreader = sqlCmd.ExecuteReader();
            }catch{
                sqlConnection1.Close();
                JSUtil.Alert(this, "搜索字符串格式错误！");
                return;
            }

            ShowDataGrid(dreader);
            dreader.Close();
            sqlConnection1.Close();
            Session["EventArg"] = null;
        }

        /// <summary>
        /// Overload used by the filter and search paths; the caller must keep the reader and its
        /// connection open through DataBind and close them afterwards.
        /// </summary>
        private void ShowDataGrid(System.Data.SqlClient.SqlDataReader dreader) {
            DataGridPro1.DataSource = dreader;
            DataGridPro1.DataBind();
        }


        #region Web 窗体设计器生成的代码
        override protected void OnInit(EventArgs e) {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            // InitializeComponent runs first so that AreaCode_main_Init is attached before
            // base.OnInit raises the Init event.
            base.OnInit(e);
        }
        
        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent() {    
            this.Load += new System.EventHandler(this.Page_Load);
            this.Init += new System.EventHandler(AreaCode_main_Init);
        }
        #endregion

        /// <summary>
        /// Columns are added on every request because they are created in code rather than declared
        /// in markup.
        /// </summary>
        private void AreaCode_main_Init(object sender, System.EventArgs e) {
            DataGridPro1.bAllowSelection = false;
            DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
            DataGridPro1.szColumnsWidth = "100,100,100,100,100";
            // The top frame sets btnToolbar on its first load, which may come after this frame's;
            // until then the 中国 fields are shown.
            {
                // Both branches assign the same three fields, so the grid columns do not depend on
                // btnToolbar.
                if (Convert.ToString(Session["btnToolbar"]) =="国际"){
                    this.strShowFields = new string[3];
                    this.strShowFields[0] = "省份";
                    this.strShowFields[1] = "地区名称";
                    this.strShowFields[2] = "邮政编码";
                }else{
                    this.strShowFields = new string[3];
                    this.strShowFields[0] = "省份";
                    this.strShowFields[1] = "地区名称";
                    this.strShowFields[2] = "邮政编码";
                }
            }
             
            // Each field becomes a BoundColumn whose header and DataField are the field name, so
            // the query result column names must match these exactly.
            for (int i = 0; i <= this.strShowFields.GetUpperBound(0); i++) {
                System.Web.UI.WebControls.BoundColumn ZenberiaColumn = new BoundColumn();

                ZenberiaColumn.HeaderText = this.strShowFields[i];
                ZenberiaColumn.DataField = this.strShowFields[i];
                DataGridPro1.theDataGrid.Columns.Add(ZenberiaColumn);
            }
        }
    }
}
