/*
 * Builds a filter clause in a popup dialog and returns it to the opener. Page_Load restores the
 * clause from view state and checks for a logged-in user. On first load it fills ddlField from
 * session "ShowFields", skipping names found in "NoOrderFields". Toolbar buttons do four things:
 * append one condition per Add, switch between typed entry and a list of existing values, clear
 * the clause, or, on OK, test the clause with a "top 0" query before passing it back through
 * session "Event" and "EventArg". SearchFields and theDBCenter find the owning table and type of
 * the chosen field. All queries share sqlConnection1, which each method opens and closes itself.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
namespace brametra.ProductData.Item
{
    public class miscsearch_filter_frame : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.DropDownList ddlOperator;
        protected System.Web.UI.WebControls.DropDownList ddlField;
        protected System.Web.UI.WebControls.DropDownList ddlLogic;
        protected System.Web.UI.WebControls.TextBox txtFilterValue;
        protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
        protected System.Web.UI.WebControls.TextBox txtFilterClause;
        protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

        /// <summary>
        /// Both members read the same connection string; theDBCenter is used only to look up a
        /// field's type, while sqlConnection1 serves every query on the page.
        /// </summary>
        protected DatabaseCenter theDBCenter = new DatabaseCenter(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
        protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

        private void Page_Load(object sender, System.EventArgs e) {
            // Restored before the login check so that each request rebuilds the clause text from
            // view state; Add appends to this restored text.
            txtFilterClause.Text=Convert.ToString(ViewState["FilterClause"]);
            if (Session["uid"] == null || Session["uid"].ToString() == "") {
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
                return;
            }
			
            if (!this.Page.IsPostBack){
                string[] Fields = (string[])Session["ShowFields"];
				
                // IndexOf is a substring test against the "{*name*}" string that miscsearch_main
                // builds, so any field whose name appears inside that string is skipped.
                for (int i = 0; i <= Fields.GetUpperBound(0); i++)
                    if (Session["NoOrderFields"].ToString().IndexOf(Fields[i]) == -1)
                    {
                        ListItem Item = new ListItem(Fields[i],Fields[i]);
                        ddlField.Items.Add(Item);
                    }
            }
        }

        private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
        {
            string theValueString="";
            // Buttons are told apart by the sender's string form, so each comparison depends on
            // the toolbar button's ID.
            if (sender.ToString() == "ToolbarButton - btnCancel") {
                JSUtil.CloseWindow(this);
                return;
            }

            if (sender.ToString() == "ToolbarButton - btnAdd") {
                // The value comes from the text box in typed mode and from the selected member in
                // list mode; an empty value shows message 1511 and appends nothing.
                if (txtFilterValue.Visible)
                    theValueString=txtFilterValue.Text.Trim();
				else
					if (ddlFieldMembers.SelectedIndex != -1)
						theValueString=ddlFieldMembers.SelectedItem.Value;
				
                if (theValueString=="") {
                    JSUtil.Alert(this,new ZenberiaDataBase().Info(1511));
                    return;
                }

                // Doubling single quotes keeps the value inside the quoted literal added below,
                // e.g. O'Neil becomes O''Neil.
                theValueString=theValueString.Replace("'","''");
				
                string[] tableName=(string[])Session["tableName"];
                string findTablename="";
                // Takes the first session table whose columns, from index 1 on, include the chosen
                // field; if none matches, 物料档案_基本档案 is assumed.
                for (int i = 0; i <= tableName.GetUpperBound(0); i++) {
                    findTablename = SearchFields(ddlField.SelectedItem.Text,tableName[i]);
                    if (findTablename != "") break;
                }
					
                if (findTablename=="")
                    findTablename="物料档案_基本档案";
					
                Type theFieldType=theDBCenter.GetTableFieldType(ddlField.SelectedItem.Text,findTablename);

                // "包含" is allowed only on string fields. For those, the next step wraps the value
                // in percent signs, e.g. abc becomes %abc%.
                if ((ddlOperator.SelectedItem.Text == "包含") && (theFieldType != Type.GetType("System.String")))
				{
                    JSUtil.Alert(this,"包含只能为字符串型");
                     return;
				}
					
                // 计算是否为包含，如果计算为包含，则将前后加"%";
                if ((ddlOperator.SelectedItem.Text == "包含") && (theFieldType == Type.GetType("System.String")))
                    theValueString="%"+theValueString+"%";
				
                // The first toolbar item is enabled once a condition exists; btnClear disables it
                // again.
                if (!Toolbar1.Items[0].Enabled) Toolbar1.Items[0].Enabled=true;

                string fieldName=this.ddlField.SelectedItem.Text;
				
                // 物料编号 is qualified with its table because more than one of the joined tables may
                // carry a column of that name.
                if (fieldName=="物料编号")
                    fieldName="物料档案_基本档案.物料编号";

                // Each condition is the logic choice's value, then the field name, then the
                // operator's value, then the value.
                txtFilterClause.Text=txtFilterClause.Text + this.ddlLogic.SelectedItem.Value + fieldName + this.ddlOperator.SelectedItem.Value ;

                // String and date values are quoted and followed by " \n"; other types are
                // appended bare, e.g. a numeric field compared with 5 ends in "5" with no quotes
                // or newline.
                if ((theFieldType == Type.GetType("System.String")) || (theFieldType == Type.GetType("System.DateTime")))
                    txtFilterClause.Text +="'" + theValueString + "' \n";
				else
					txtFilterClause.Text +=theValueString;
                // Saving to view state lets the clause survive the next postback, because
                // Page_Load copies it back into the text box.
                ViewState["FilterClause"]=txtFilterClause.Text;
				
                // Index 0 is the logic choice used only before the first condition; later
                // conditions default to index 1.
                if (ddlLogic.SelectedIndex == 0) ddlLogic.SelectedIndex =1;
            }

            if (sender.ToString() == "ToolbarButton - btnChoose") {
                Microsoft.Web.UI.WebControls.ToolbarButton theButton;

                // Items[2] is the choose/edit toggle, and its Text records the current mode.
                // Entering list mode calls ddlField_SelectedIndexChanged directly so the member
                // list matches the selected field.
                theButton=(Microsoft.Web.UI.WebControls.ToolbarButton)Toolbar1.Items[2];

                if (theButton.Text =="选择") {
                    theButton.Text="编辑";
                    theButton.ImageUrl="../../images/edit.png";
                    this.txtFilterValue.Visible=false;
                    this.ddlFieldMembers.Visible=true;
                    ddlField_SelectedIndexChanged(null , null);
                }
				else
				{
                    theButton.Text="选择";
                    theButton.ImageUrl="../../images/choose.png";
                    this.txtFilterValue.Visible=true;
                    this.ddlFieldMembers.Visible=false;
                }
            }

            // Clear returns the page to its initial state: empty clause and view state, first
            // toolbar item disabled, logic back at index 0.
            if (sender.ToString() == "ToolbarButton - btnClear") {
                txtFilterClause.Text="";
                ViewState["FilterClause"]="";
                Toolbar1.Items[0].Enabled=false;
                ddlLogic.SelectedIndex=0;
            }

            if (sender.ToString() == "ToolbarButton - btnOK") {
                SqlCommand sqlCommand1 = new SqlCommand();
                sqlCommand1.Connection=this.sqlConnection1;
                SqlDataReader dataReader;
                string[] tableName=(string[])Session["tableName"];

                // 检测语法是否正确。
                sqlCommand1.CommandText="select top 0 物料档案_基本档案.物料编号  from  " +tableName[0];

                for (int i = 1; i <= tableName.GetUpperBound(0); i++)
                    sqlCommand1.CommandText=sqlCommand1.CommandText +","+ tableName[i];

                int ifFind=0;
					
                for(int i=0;i<=tableName.GetUpperBound(0);i++)
                    if (tableName[i]=="物料档案_基本档案")
                        ifFind=1;
					
                if (ifFind !=1)
                    sqlCommand1.CommandText+= ",物料档案_基本档案 ";

                // 物料档案_控制档案 is joined when SqlWhereIF mentions " 计划方法='". ifFind is reused here,
                // and only a match in this loop sets it to 2.
                if ((Session["SqlWhereIF"] != null) && (Session["SqlWhereIF"].ToString()).IndexOf(" 计划方法='") !=-1 )
				{
                    for(int i=0;i<=tableName.GetUpperBound(0);i++)
                        if (tableName[i]=="物料档案_控制档案")
                            ifFind=2;
					
                    if (ifFind !=2)
                        sqlCommand1.CommandText+= ",物料档案_控制档案";
				}
                sqlCommand1.CommandText=sqlCommand1.CommandText + "  where ";
					
                this.sqlConnection1.Open();
					
                try {
                    // ParameterizeFilter runs inside the try, so its errors and SQL errors both
                    // raise the same alert with the exception text; the connection is then closed
                    // and the dialog stays open.
                    sqlCommand1.CommandText+=DBUtil.ParameterizeFilter(txtFilterClause.Text,sqlCommand1);
                    dataReader=sqlCommand1.ExecuteReader();
                }
                catch(Exception myErr) {
                    JSUtil.Alert(this,"筛选字符串格式错误！"+myErr.Message);
                    this.sqlConnection1.Close();
                    return;
                }
					
                dataReader.Close();
                this.sqlConnection1.Close();
					
				
                // 发送信息。
                Session.Add("Event","Filter");
                Session.Add("EventArg",txtFilterClause.Text);
                
                JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
                JSUtil.CloseWindow(this);
            }
        }

        /// <summary>
        /// Fills ddlFieldMembers with the distinct values of the chosen field across the session
        /// tables, limited by SqlWhereIF and sorted by the field. It does nothing in typed mode.
        /// </summary>
        private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (!ddlFieldMembers.Visible) return;
			
            SqlCommand sqlCommand1 = new SqlCommand();
            sqlCommand1.Connection=this.sqlConnection1;
            SqlDataReader dataReader;
            string fieldName=this.ddlField.SelectedItem.Text;
			
            if (fieldName=="物料编号")
				fieldName=" 物料档案_基本档案.物料编号 as 物料编号  ";
				
            sqlCommand1.CommandText="select distinct " + fieldName;
            string[] tableName=(string[])Session["tableName"];

            sqlCommand1.CommandText=sqlCommand1.CommandText + "  from  " +tableName[0];
            for (int i = 1; i <= tableName.GetUpperBound(0); i++)
                sqlCommand1.CommandText=sqlCommand1.CommandText +","+ tableName[i];
				
            int ifFind=0;
					
            for(int i=0;i<=tableName.GetUpperBound(0);i++)
                if (tableName[i]=="物料档案_基本档案")
                    ifFind=1;
					
            if (ifFind !=1)
                sqlCommand1.CommandText+= ",物料档案_基本档案 ";
				
            if ((Session["SqlWhereIF"] != null) && (Session["SqlWhereIF"].ToString()).IndexOf(" 计划方法='") !=-1 )
			{
				for(int i=0;i<=tableName.GetUpperBound(0);i++)
					if (tableName[i]=="物料档案_控制档案")
						ifFind=2;
				
				if (ifFind !=2)
					sqlCommand1.CommandText+= ",物料档案_控制档案";
			}
            if ((Session["SqlWhereIF"] != null) && (Session["SqlWhereIF"].ToString() != "")) 
                sqlCommand1.CommandText= sqlCommand1.CommandText + " where  " + Session["SqlWhereIF"].ToString() + " order by " + this.ddlField.SelectedItem.Text;
            else
                sqlCommand1.CommandText=sqlCommand1.CommandText + "  order by " + this.ddlField.SelectedItem.Text;
				
            this.sqlConnection1.Open();
            dataReader=sqlCommand1.ExecuteReader();
            this.ddlFieldMembers.Items.Clear();
            // Boolean columns come back as "True" or "False" and are listed as "1" or "0", so a
            // chosen member fits a bit comparison; all other values are listed as their text.
            string  bMtoInt="";

            while (dataReader.Read()) {
                if (dataReader[0].ToString()=="True")
                    bMtoInt="1";
				
                if (dataReader[0].ToString()=="False")
                    bMtoInt="0";
					
                if ((dataReader[0].ToString()=="True") || (dataReader[0].ToString()=="False"))
                    ddlFieldMembers.Items.Add(bMtoInt);
                else
                    ddlFieldMembers.Items.Add(dataReader[0].ToString());
            }
			
            dataReader.Close();
            this.sqlConnection1.Close();
        }

        /// <summary>
        /// Returns tableName when sz exactly matches a column name from index 1 on (column 0 is
        /// never checked); otherwise returns "". The "top 0" query reads only the schema.
        /// </summary>
        private string SearchFields(string sz,string tableName)
        {
            SqlCommand sqlCommand1 = new SqlCommand();
            sqlCommand1.Connection=this.sqlConnection1;
            sqlCommand1.CommandText="select  top 0 * from  " + tableName;
            this.sqlConnection1.Open();
            SqlDataReader dataReader;
            string reStr="";

            dataReader=sqlCommand1.ExecuteReader();

            for (int i = 1; i < dataReader.FieldCount; i++)
                if (sz==dataReader.GetName(i)) 
                    reStr=tableName;
			
            dataReader.Close();
            this.sqlConnection1.Close();

            return reStr;
        }

        #region Web Form Designer generated code
        /// <summary>
        /// InitializeComponent must run before base.OnInit so the Load and ButtonClick handlers are
        /// attached in time.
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
            this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
            this.ddlField.SelectedIndexChanged  += new System.EventHandler(this.ddlField_SelectedIndexChanged);
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }
}
