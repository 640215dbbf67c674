/*
 * Shows a grid of rows from the tables in session "tableName", driven by a one-shot session
 * "Event" that companion dialogs set; the filter frame above sets "Filter". Init manages the
 * columns. On the first request it clears the session keys. On a postback where "tableName" has
 * changed, it reads each table's columns, stores the merged list as "AllFields" and "ShowFields",
 * and sets "NoOrderFields" and "KeyField". On every postback it then adds one BoundColumn per
 * shown field. Page_Load dispatches the event to a show, print or output method and clears it.
 * ShowAll, ShowSearchResult and ShowFilterResult share one select/from layout and differ only in
 * their where clause.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using brametra;
using brametra.CustomControl;
using brametra.CommonPage;
namespace brametra.ProductData.Item
{
    /// <summary>
    /// 数据筛选界面。
	/// 主要针对基本物料档案，
	/// 将进行全面的筛选和全表显示。
    /// </summary>
    public class miscsearch_main : System.Web.UI.Page
    {
        /// <summary>
        /// DataGridPro1 receives its columns in miscsearch_main_Init and its rows through
        /// ShowDataGrid.
        /// </summary>
        protected brametra.CustomControl.DataGridPro DataGridPro1;
        protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

        private void Page_Load(object sender, System.EventArgs e)
        {
            if (Session["uid"] == null || Session["uid"].ToString() == "") {
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
                return;
            }

            // Event is cleared so a later postback does not repeat the action; for Search and
            // Filter it is cleared before the query runs.
            if (Session["Event"] != null) {
                switch (Session["Event"].ToString()) {
                    case "ShowAll":
                        ShowAll();
                        Session["Event"] = null;
                        break;
                    case "Search":
                        Session["Event"] = null;
                        ShowSearchResult();
                        break;
                    case "Filter":
                        Session["Event"] = null;
                        ShowFilterResult();
                        break;
                    case "Print":
                        Print(DataGridPro1.theDataGrid);
                        Session["Event"] = null;
                        break;
                    case "Output":
                        Output();
                        Session["Event"] = null;
                        break;
                }
            }
        }

        // 显示符合过滤条件的列表。
        private void ShowFilterResult()
        {
            SqlCommand cmdSql = new SqlCommand();
            cmdSql.Connection=this.sqlConnection1;
            SqlDataReader dataReader;
            // The list is copied so that adding the 物料编号 alias does not change the array stored in
            // session.
            string[] showFields=(string[])Session["ShowFields"];
            string[] tableName=(string[])Session["tableName"];
            string[] tempFields= new string[showFields.GetUpperBound(0)+1];

            for (int i = 0; i <= showFields.GetUpperBound(0); i++ ) 
                tempFields[i]=showFields[i];
			
            for (int i = 0; i <= tempFields.GetUpperBound(0); i++ ) 
            {
                // 物料编号 is qualified with the first table and aliased back to its bare name, so the
                // grid column's DataField still matches.
                if (tempFields[i] == "物料编号")
                    tempFields[i] = tableName[0] + "."+ tempFields[i] + " as 物料编号";
				
            }
            cmdSql.CommandText="select " + tempFields[0];
            for (int i = 1; i <= tempFields.GetUpperBound(0); i++)
                cmdSql.CommandText=cmdSql.CommandText + "," + tempFields[i];
			
            cmdSql.CommandText=cmdSql.CommandText + "  from  " +tableName[0];
            for (int i = 1; i <= tableName.GetUpperBound(0); i++)
                cmdSql.CommandText=cmdSql.CommandText + "," + tableName[i];
					
            // Joins 物料档案_基本档案 and, when needed, 物料档案_控制档案 by the same rule the filter frame uses
            // for its syntax check.
            int ifFind=0;
					
            for(int i=0;i<=tableName.GetUpperBound(0);i++)
                if (tableName[i]=="物料档案_基本档案")
                    ifFind=1;
					
            if (ifFind !=1)
                cmdSql.CommandText+= ",物料档案_基本档案";
				
            if ((Session["SqlWhereIF"] != null) && (Session["SqlWhereIF"].ToString()).IndexOf(" 计划方法='") !=-1 )
            {
                for(int i=0;i<=tableName.GetUpperBound(0);i++)
                    if (tableName[i]=="物料档案_控制档案")
                        ifFind=2;
					
                if (ifFind !=2)
                    cmdSql.CommandText+= ",物料档案_控制档案";
            }

            // SqlWhereIF and the clause built in the filter frame are each wrapped in parentheses
            // and joined with "and", so an "or" inside either one stays within its own group.
            if ((Session["SqlWhereIF"] != null) && (Session["SqlWhereIF"].ToString() != ""))
                cmdSql.CommandText=cmdSql.CommandText+ " where (" + Session["SqlWhereIF"].ToString() + ") and (" + DBUtil.ParameterizeFilter(Session["EventArg"].ToString(), cmdSql) + ")";
            else
                cmdSql.CommandText=cmdSql.CommandText+ " where  (" + DBUtil.ParameterizeFilter(Session["EventArg"].ToString(), cmdSql) + ")";
				
            // OrderField is appended to the SQL exactly as stored.
            if (Session["OrderField"] != null)
                cmdSql.CommandText=cmdSql.CommandText +"   order by  "+ Session["OrderField"];
				
            this.sqlConnection1.Open();
            dataReader=cmdSql.ExecuteReader();
            // This first run only checks for rows and shows message 1608 if there are none; the
            // query then runs again, and the grid is bound even when empty.
            if (!dataReader.Read())	
				JSUtil.Alert(this,new ZenberiaDataBase().Info(1608));
				
            dataReader.Close();
            dataReader=cmdSql.ExecuteReader();
            ShowDataGrid(dataReader);
            dataReader.Close();
            this.sqlConnection1.Close();
        }
        /// <summary>
        /// Returns the index of the first exact match, or -1 if there is none.
        /// </summary>
        private int SearchIndex(string[] srArray , string sr)
        {
            for (int i =0 ;i <= srArray.GetUpperBound(0) ; i++)
            {
                if (srArray[i] == sr)
                    return i;
            }
            return -1;
        }
        /// <summary>
        /// For each column of szTableName whose type is money or smalldatetime and whose bare name
        /// appears in stArray, replaces the first matching entry with
        /// convert(varchar(255),[table].column) so it can be matched with "like". Only the schema
        /// is read.
        /// </summary>
        private void changArrayValue(ref string[] stArray ,string szTableName)
        {
            SqlCommand cmdSql  = new SqlCommand();
            cmdSql.Connection = this.sqlConnection1;
            cmdSql.CommandText = string.Format("Select Top 0 * From {0}" , szTableName);
            this.sqlConnection1.Open();
            SqlDataReader dataReader = cmdSql.ExecuteReader();
            for (int i =0 ;i < dataReader.FieldCount ; i++)
            {
                int index = SearchIndex(stArray , dataReader.GetName(i));
                if (((index != -1 ) &&
                    ((dataReader.GetDataTypeName(i) == "money")
                    ||
                    (dataReader.GetDataTypeName(i) == "smalldatetime")
                    )))                    
                    stArray[index] = "convert(varchar(255),[" + szTableName + "]." + dataReader.GetName(i) + ")";
            }
            dataReader.Close();
            this.sqlConnection1.Close();
        }
        // 显示符合Search条件的列表。
        private void ShowSearchResult()
        {
            SqlCommand cmdSql = new SqlCommand();
            cmdSql.Connection = this.sqlConnection1;
            SqlDataReader dataReader;
            string[] showFields=(string[])Session["ShowFields"];
            string[] tableName=(string[])Session["tableName"];
            string[] tempFields= new string[showFields.GetUpperBound(0)+1];
            int i;

            for (i = 0; i <= showFields.GetUpperBound(0); i++ ) 
                tempFields[i]=showFields[i];
			
            for (i = 0; i <= tempFields.GetUpperBound(0); i++ ) 
            {
                if (tempFields[i] == "物料编号")
                    tempFields[i] = tableName[0] + "."+ tempFields[i] + " as 物料编号";
				
            }
            cmdSql.CommandText ="select " + tempFields[0];
            for (i = 1; i <= tempFields.GetUpperBound(0); i++)
                cmdSql.CommandText +="," + tempFields[i];
			
            cmdSql.CommandText +="  from  " +tableName[0];
            for (i = 1; i <= tableName.GetUpperBound(0); i++)
                cmdSql.CommandText +="," + tableName[i];
					
            int ifFind=0;
					
            for(i=0;i<=tableName.GetUpperBound(0);i++)
                if (tableName[i]=="物料档案_基本档案")
                    ifFind=1;
					
            if (ifFind !=1)
                cmdSql.CommandText+= ",物料档案_基本档案";
				
            if ((Session["SqlWhereIF"] != null) && (Session["SqlWhereIF"].ToString()).IndexOf(" 计划方法='") !=-1 )
            {
                for(i=0;i<=tableName.GetUpperBound(0);i++)
                    if (tableName[i]=="物料档案_控制档案")
                        ifFind=2;
					
                if (ifFind !=2)
                    cmdSql.CommandText+= ",物料档案_控制档案";
            }

            // tempFields is rebuilt without the "as" alias, which cannot appear in a where clause;
            // 物料编号 is qualified with 物料档案_基本档案 instead.
            for ( i = 0;i <= showFields.GetUpperBound(0);i++)
            {
                if (showFields[i]=="物料编号") 
                    tempFields[i]="物料档案_基本档案." + showFields[i];
                else
                    tempFields[i]= showFields[i];
            }

            for ( i = 0;i <= tableName.GetUpperBound(0);i++)
            {
                changArrayValue(ref tempFields , tableName[i]);
            }

            // The search text becomes a parameter wrapped in percent signs, e.g. 螺 gives %螺%, and
            // every shown field is compared with it.
            cmdSql.Parameters.Add("@SearchValue", SqlDbType.NVarChar).Value = "%" + Session["EventArg"].ToString() + "%";

            // The opening parenthesis here is closed after the "or" loop; with fields A and B the
            // result is "(A like @SearchValue or B like @SearchValue)".
            if ((Session["SqlWhereIF"] != null) && (Session["SqlWhereIF"].ToString() != "")) 
                cmdSql.CommandText= cmdSql.CommandText+ " where  (" + Session["SqlWhereIF"].ToString() + ") and (" +tempFields[0] + " like @SearchValue" ;
            else
                cmdSql.CommandText+=" where  (" + tempFields[0] + " like @SearchValue" ;

            for (i = 1; i <= tempFields.GetUpperBound(0); i++)
                cmdSql.CommandText += " or " + tempFields[i] +" like @SearchValue";
				
            cmdSql.CommandText +=")";
				
            if (Session["OrderField"] != null)
                cmdSql.CommandText=cmdSql.CommandText +"   order by  "+ Session["OrderField"];
				
            this.sqlConnection1.Open();
            dataReader=cmdSql.ExecuteReader();
            // With no rows, a message is shown and the method returns without binding the grid.
            if (!dataReader.Read())	
            {
                JSUtil.Alert(this,new ZenberiaDataBase().Info(1608));
                dataReader.Close();
                this.sqlConnection1.Close();
                return;
            }
				
            dataReader.Close();
            dataReader=cmdSql.ExecuteReader();
            ShowDataGrid(dataReader);
            dataReader.Close();
            this.sqlConnection1.Close();

        }

        //Show all to browse
        private void ShowAll()
        {
            SqlCommand cmdSql = new SqlCommand();
            cmdSql.Connection=this.sqlConnection1;
            SqlDataReader dataReader;
            string[] showFields=(string[])Session["ShowFields"];
            string[] tableName=(string[])Session["tableName"];
            string[] tempFields= new string[showFields.GetUpperBound(0)+1];
            int i;

            for (i = 0; i <= showFields.GetUpperBound(0); i++ ) 
                tempFields[i]=showFields[i];
			
            for (i = 0; i <= tempFields.GetUpperBound(0); i++ ) 
            {
                if (tempFields[i] == "物料编号")
                    tempFields[i] = tableName[0] + "."+ tempFields[i] + " as 物料编号";
				
            }
            cmdSql.CommandText="select " + tempFields[0];
            for (i = 1; i <= tempFields.GetUpperBound(0); i++)
                cmdSql.CommandText=cmdSql.CommandText + "," + tempFields[i];
			
            cmdSql.CommandText=cmdSql.CommandText + "  from  " +tableName[0];
            for (i = 1; i <= tableName.GetUpperBound(0); i++)
                cmdSql.CommandText=cmdSql.CommandText + "," + tableName[i];
					
            int ifFind=0;
					
            for(i=0;i<=tableName.GetUpperBound(0);i++)
                if (tableName[i]=="物料档案_基本档案")
                    ifFind=1;
					
            if (ifFind !=1)
                cmdSql.CommandText+= ",物料档案_基本档案";
				
            if ((Session["SqlWhereIF"] != null) && (Session["SqlWhereIF"].ToString()).IndexOf(" 计划方法='") !=-1 )
            {
                for(i=0;i<=tableName.GetUpperBound(0);i++)
                    if (tableName[i]=="物料档案_控制档案")
                        ifFind=2;
					
                if (ifFind !=2)
                    cmdSql.CommandText+= ",物料档案_控制档案";
            }

            if ((Session["SqlWhereIF"] != null) && (Session["SqlWhereIF"].ToString() != "")) 
                cmdSql.CommandText+=" where " + Session["SqlWhereIF"].ToString();
				
            if (Session["OrderField"] != null)
                cmdSql.CommandText=cmdSql.CommandText +"   order by  "+ Session["OrderField"];
				
            this.sqlConnection1.Open();

            dataReader=cmdSql.ExecuteReader();
            if (!dataReader.Read())	
                JSUtil.Alert(this,new ZenberiaDataBase().Info(1608));

            dataReader.Close();
            dataReader=cmdSql.ExecuteReader();
            ShowDataGrid(dataReader);
            dataReader.Close();
            this.sqlConnection1.Close();
        }

        /// <summary>
        /// The reader is bound directly, so the caller must keep both the reader and the connection
        /// open until this returns.
        /// </summary>
        private void ShowDataGrid(SqlDataReader dr)
        {
            DataGridPro1.DataSource = dr;
            DataGridPro1.DataBind();
        }

        /// <summary>
        /// Stores the grid's source table in session "dtOutputSrc" and writes script that opens
        /// Frame.aspx modally with Output.aspx as its content; the dialog title is URL-encoded.
        /// </summary>
        private void Output()
        {
            DataTable dt = DataGridPro1.GenSourceTable();
            dt.TableName = "物料档案";
            Session["dtOutputSrc"] = dt;

            string strRet = "<script language=javascript>";
            strRet += "window.showModalDialog(\"/brametra/CommonPage/Frame.aspx?sTitle="
                + Server.UrlEncode("数据输出") + "&sSrc=Output.aspx\", "
                + "\"dialogArguments\", \""
                + "dialogHeight:300px;"
                + "dialogWidth:500px;"
                + "center:yes;"
                + "unadorned:yes;"
                + "resizable:yes;"
                + "status:no\");";
            strRet += "</script>";
            Response.Write(strRet);
        }

        /// <summary>
        /// Builds a script that joins one &lt;col&gt; string per visible column, each 100 wide,
        /// with "+" so the browser concatenates them. For example, 3 visible columns out of 5 fill
        /// colSelect[0..2], and the join covers only those.
        /// </summary>
        private void Print(DataGrid theDataGrid)
        {
            string strRet = "<script language=javascript>";
            DataGridColumn dgc;
            string[] colSelect = new string[theDataGrid.Columns.Count];
            int index = 0;

            for(int i = 0; i < theDataGrid.Columns.Count; i ++)
            {
                dgc = theDataGrid.Columns[i];

                if(dgc.Visible == true)
                {
                    colSelect[index ++] = "\"" + "<col colKey='" + dgc.HeaderText + "' colWidth='100' colSelect='block'/>" + "\"";
                }
            }
            string colSelectstr = String.Join("+", colSelect, 0, index);
            strRet += "SetColWidth=" + colSelectstr + ";\n";
            strRet += "title1=\"物料档案\";\n";
            strRet += "Print(\"物料档案\");";
            strRet += "</script>";

            // Registered as a startup script under the key "_print", so it runs after the page
            // markup loads.
            RegisterStartupScript("_print", strRet);
        }

        #region Web Form Designer generated code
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
            this.Init += new System.EventHandler(this.miscsearch_main_Init);

        }
        #endregion

        /// <summary>
        /// Turns off row selection. On the first request it clears the session keys that the
        /// filter, search and dialog pages use.
        /// </summary>
        private void miscsearch_main_Init(object sender, System.EventArgs e)
        {
            DataGridPro1.bAllowSelection=false;
			
            if (!this.Page.IsPostBack) {
                DataGridPro1.Align=CustomControl.DataGridPro.GridAlign.Full;
                Session.Remove("OrderField");
                Session["CopyTableName"]=null;
                Session.Remove("AllFields");
                Session.Remove("ShowFields");
                Session.Remove("KeyField");
                Session["tableName"]=null;
                Session["Event"]=null;
            }
			else
			{
				// != on session objects compares references, so only a new array instance assigned
				// to "tableName" triggers the rebuild.
				if ((Session["tableName"]!=null) && (Session["CopyTableName"] != Session["tableName"]))
				{
					Session["CopyTableName"] = Session["tableName"];

					string[] tableName = (string[])Session["tableName"];

					// 获得数据表名。
					Session.Remove("AllFields");
					Session.Remove("ShowFields");
					Session.Remove("OrderField");
					Session["NoOrderFields"]="";
					Session.Remove("KeyField");
                
					string[] showFields = new string[1]; 


					for (int i=0; i<= tableName.GetUpperBound(0); i++) {
						string[] fieldNames;
						GetFields(out fieldNames, tableName[i]);
						// Appends the current string plus a "{*name*}" marker for each table's
						// last field, so earlier content is repeated, e.g. after two tables
						// "{*x*}{*x*}{*y*}".
						Session["NoOrderFields"]+=Session["NoOrderFields"] + "{*" + fieldNames[fieldNames.GetUpperBound(0)] + "*}";
						// For the first table: if 物料档案_基本档案 is in the list, its fields are used as
						// they are. Otherwise 物料编号, 物料名称 and 物料序号 come first, followed by
						// fieldNames from index 1; with 4 names that gives an array of 6.
						if (i==0) {
							// 首先检测基本数据是否包含物料基本档案表。
							int ifFind=0;
					
							for(int j=0;j<=tableName.GetUpperBound(0);j++)
								if (tableName[j]=="物料档案_基本档案")
									ifFind=1;

							// 将主表的数据库放在前面
							if (ifFind == 1 )
							{
								showFields = new string[fieldNames.GetUpperBound(0)+1];

								for (int j=0; j<=fieldNames.GetUpperBound(0);j++)
									showFields[j] = fieldNames[j];

							}
							else
							{
								showFields = new string[fieldNames.GetUpperBound(0)+3];

								showFields[0]="物料编号";
								showFields[1]="物料名称";
								showFields[2]="物料序号";

								for (int j=1; j<=fieldNames.GetUpperBound(0);j++)
									showFields[j+2] = fieldNames[j];

							}
						}
						else
						{
							// 首先计数
							string[] tempFields = new string[showFields.GetUpperBound(0)+1];
							for (int j=0;j<=showFields.GetUpperBound(0);j++)
								tempFields[j]=showFields[j];

							// Later tables add their fields from index 1 on, e.g. 5 existing
							// fields plus 4 names gives 8 entries.
							showFields = new string[tempFields.GetUpperBound(0)+fieldNames.GetUpperBound(0)+1];

							int incIndex=0;

							for (int j=0;j<=tempFields.GetUpperBound(0);j++)
								showFields[incIndex++]=tempFields[j];

							for (int j=1;j<=fieldNames.GetUpperBound(0);j++) 
								showFields[incIndex++]=fieldNames[j];
						}
					}

					// 记录一个表供滤嘴使用。
					Session.Add("AllFields",showFields);
					Session.Add("ShowFields",showFields);

					// 初始检索指针是第一个可搜索的项。
					Session.Add("KeyField",showFields[0]);
				}

				// Dynamically added columns must be recreated on each postback; this step relies
				// on "ShowFields" having been set for the current tables.
				string[] theShowFields = (string[])Session["ShowFields"];
				for (int i = 0; i <= theShowFields.GetUpperBound(0); i ++)
				{
					BoundColumn bColTemp = new BoundColumn();
					bColTemp.HeaderText = theShowFields[i];
					bColTemp.DataField = theShowFields[i];
					DataGridPro1.theDataGrid.Columns.Add(bColTemp);
				}
			}


        }

        /// <summary>
        /// Get Fields
        /// </summary>
        /// <param name="sz">field names</param>
        /// <param name="tableName">tableName</param>
        private void GetFields(out string[] sz , string tableName)
        {
            //语句结构
            SqlCommand sqlCommand1 = new SqlCommand();
            sqlCommand1.Connection=this.sqlConnection1;
            sqlCommand1.CommandText="select  top 0 * from  " + tableName;
            this.sqlConnection1.Open();
            SqlDataReader dataReader;

            dataReader=sqlCommand1.ExecuteReader();
            sz = new string[dataReader.FieldCount - 1];

            for (int i = 1; i < dataReader.FieldCount; i++)
                sz[i-1] = dataReader.GetName(i);
			
            dataReader.Close();
            this.sqlConnection1.Close();
        }

    }
}
