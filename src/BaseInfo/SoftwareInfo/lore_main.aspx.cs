/*
 * Shows rows from one database table in a custom data grid and serves the list, search, filter,
 * print and export commands for it. On the first request the Init handler loads the field lists,
 * key field and ordering state into the session, and Page_Load lists every row. On a postback,
 * Page_Load reads a command name from Session["Event"] and runs the matching query or script
 * builder. Each query method builds SQL from the session field list, opens the shared connection
 * and passes the open reader to ShowDataGrid. When the grid selection changes, the selected rows'
 * key values are written to the session and the top frame's form is submitted.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using System.Data.SqlClient;
using brametra;

namespace brametra.BaseInfo.SoftwareInfo
{
    public class lore_main : System.Web.UI.Page
    {
        protected brametra.CustomControl.DataGridPro DataGridPro1;
        /// <summary>
        /// One connection per page request, shared by the three query methods; each opens it right
        /// before executing and closes it after the reader.
        /// </summary>
        private SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

        /// <summary>
        /// Rebuilds the grid columns from the reader's own field names, so they always match the
        /// select list just run, then binds. The reader must still be open here, because binding
        /// reads it forward-only.
        /// </summary>
        private void ShowDataGrid(SqlDataReader dreader)
        {
            //将DataGridColumns清空，然后重新新建绑定到数据集的列
            this.DataGridPro1.theDataGrid.Columns.Clear();
            // One bound column per result field, with header and data field both set to the field
            // name.
            for(int i=0;i<dreader.FieldCount;i++)
            {
                BoundColumn bColumn=new BoundColumn();
                bColumn.HeaderText=dreader.GetName(i);
                bColumn.DataField=dreader.GetName(i);
                bColumn.Visible=true;
                this.DataGridPro1.theDataGrid.Columns.Add(bColumn);		
            }

            // Binding consumes the reader; the caller closes it afterwards.
            this.DataGridPro1.DataSource=dreader;
            this.DataGridPro1.DataBind();				
        }

        private void ShowAll()
        {
            //取出将要输出的字段名

            string[] ShowFields=(string[])Session["ShowFields"];
            // Without a field list the user is alerted and no SQL is built.
            if(Session["ShowFields"]==null)
            {
                JSUtil.Alert(this,"显示字段为空！");
                return;
            }

            SqlCommand sqlCommand=new SqlCommand();

            // Builds the comma-separated select list: for {"a","b","c"} the loop runs for indexes
            // 1 and 2, giving "select a,b,c".
            sqlCommand.CommandText="select "+ShowFields[0];
            for(int i=1;i<=ShowFields.GetUpperBound(0);i++)
            {
                sqlCommand.CommandText=sqlCommand.CommandText+","+ShowFields[i];	
            }

            sqlCommand.CommandText=sqlCommand.CommandText+" from 系统数据_管理知识";


            // An order clause is added only when an order field is stored, and its text is
            // appended as it stands.
            if(	Session["OrderField"]!=null)
            {
                sqlCommand.CommandText=sqlCommand.CommandText+" order by "+Session["OrderField"].ToString();		
            }			

            // The connection is opened only after the command text is complete.
            sqlConnection1.Open();
            sqlCommand.Connection=sqlConnection1;

            SqlDataReader dreader=sqlCommand.ExecuteReader();	
            this.ShowDataGrid(dreader);	

            dreader.Close();
            sqlConnection1.Close();
        }

        /// <summary>
        /// Same select list as ShowAll, plus a where clause that matches the search text against
        /// every shown field.
        /// </summary>
        private void ShowSearchResult()
        {
            SqlCommand sqlCommand=new SqlCommand();

            sqlCommand.Connection=sqlConnection1;
            //取出将要输出的字段名
            if((Session["ShowFields"]==null))
            {
                JSUtil.Alert(this,"显示字段为空！");
                return;
            }


            string[] ShowFields=(string[])Session["ShowFields"];
            SqlDataReader dreader;

            sqlCommand.CommandText="select "+ShowFields[0];
            for(int i=1;i<=ShowFields.GetUpperBound(0);i++)
            {
                sqlCommand.CommandText=sqlCommand.CommandText+","+ShowFields[i];	
            }

            sqlCommand.CommandText=sqlCommand.CommandText+" from 系统数据_管理知识 ";

            //构造搜索语句
            sqlCommand.CommandText=sqlCommand.CommandText+"where "+ShowFields[0]+" like @EventArg ";
            // For fields a,b,c this gives "where a like @EventArg or b like @EventArg or c like
            // @EventArg", so one parameter is reused by every field.
            for(int i=1;i<=ShowFields.GetUpperBound(0);i++)
            {
                sqlCommand.CommandText=sqlCommand.CommandText+"or "+ShowFields[i]+" like @EventArg ";	
            }
            // The search text is wrapped in % wildcards for a substring match, e.g. "net" becomes
            // "%net%". Session["EventArg"] must be set before a search.
            sqlCommand.Parameters.Add(new SqlParameter("@EventArg","%"+Session["EventArg"].ToString()+"%"));


            if(	Session["OrderField"]!=null)
            {
                sqlCommand.CommandText=sqlCommand.CommandText+" order by "+Session["OrderField"].ToString();		
            }			


            sqlConnection1.Open();
            dreader=sqlCommand.ExecuteReader();
            this.ShowDataGrid(dreader);


            dreader.Close();
            sqlConnection1.Close();
        }

        /// <summary>
        /// The filter expression in Session["EventArg"] is turned into the where clause by
        /// DBUtil.ParameterizeFilter, which is also given the command.
        /// </summary>
        private void ShowFilterResult()
        {
            SqlCommand sqlCommand=new SqlCommand();

            sqlCommand.Connection=sqlConnection1;
            //取出将要输出的字段名
            if((Session["ShowFields"]==null))
            {
                JSUtil.Alert(this,"显示字段为空！");
                return;
            }


            string[] ShowFields=(string[])Session["ShowFields"];
            SqlDataReader dreader;

            sqlCommand.CommandText="select "+ShowFields[0];
            for(int i=1;i<=ShowFields.GetUpperBound(0);i++)
            {
                sqlCommand.CommandText=sqlCommand.CommandText+","+ShowFields[i];	
            }

            sqlCommand.CommandText=sqlCommand.CommandText+" from 系统数据_管理知识 ";

            //构造筛选语句
            sqlCommand.CommandText=sqlCommand.CommandText+"where "+DBUtil.ParameterizeFilter(Session["EventArg"].ToString(),sqlCommand);

            if(	Session["OrderField"]!=null)
            {
                sqlCommand.CommandText=sqlCommand.CommandText+" order by "+Session["OrderField"].ToString();		
            }			


            sqlConnection1.Open();

            // Any failure while executing is reported as a badly formed filter string, and the
            // method returns without binding.
            try
            {
                dreader=sqlCommand.ExecuteReader();
            }
            catch
            {
                JSUtil.Alert(this,"筛选字符串格式错误！");
                return;
            }

            this.ShowDataGrid(dreader);

            dreader.Close();
            sqlConnection1.Close();
        }

        /// <summary>
        /// The grid's data is turned into a table with GenSourceTable and passed on through the
        /// session under dtOutputSrc. The table is named after the table that was queried, and a
        /// script is written that opens a modal dialog framing Output.aspx.
        /// </summary>
        private void Output()
        {
            DataTable dtOutput=this.DataGridPro1.GenSourceTable();
            dtOutput.TableName="系统数据_管理知识";
            Session["dtOutputSrc"]=dtOutput;
            string strScript="<script language=javascript>";
            // The title is URL-encoded because non-ASCII text is placed in the query string.
            strScript+="window.showModalDialog(\"/brametra/CommonPage/Frame.aspx?sTitle="+Server.UrlEncode("数据输出")+"&sSrc=Output.aspx\", \"dialogArguments\", \"dialogHeight:300pxgffggffgfdddff;dialogWidth:500px;center:yes;unadorned:yes;resizable:yes;status:no\");";
            strScript+="</script>";

            Response.Write(strScript);			
        }

        /// <summary>
        /// Builds client script that sets SetColWidth to a col-element string for the visible
        /// columns, sets title1 and calls Print.
        /// </summary>
        private void Print(DataGrid theDataGrid)	
        {

            string strScript="<script language=javascript>";

            DataGridColumn tmpCol;
            String[] strArr=new String[theDataGrid.Columns.Count];
            int index=0;
            // Hidden columns are skipped, and index counts only the filled slots. With 3 columns
            // of which 2 are visible, strArr has 3 slots, index ends at 2, and only the first two
            // are joined.
            for(int i=0;i<theDataGrid.Columns.Count;i++)
            {
                tmpCol=theDataGrid.Columns[i];
                if(tmpCol.Visible==true)
                    strArr[index++] = "\"<col colKey='" + tmpCol.HeaderText + "' colWidth='100' colSelect='block'/>\"";
            }
            // Each piece is already a quoted JavaScript string, so joining with "+" makes one
            // concatenation expression in the script.
            String strCol=String.Join("+",strArr,0,index);
            strScript+="SetColWidth="+strCol+";\n";

            strScript+="title1=\"系统数据_管理知识\";\n";

            strScript+="Print(\"系统数据_管理知识\");";
            strScript+="</script>";

            // Registered as a startup script under the key "_print", so it runs when the returned
            // page loads.
            RegisterStartupScript("_print",strScript);
        }

        /// <summary>
        /// Collects the key field's cell text from each selected row, joins them with commas into
        /// DataGridSelection, then submits the top frame's form so it sees the new selection.
        /// </summary>
        private void DataGridEX1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
        {
            string strResult;
            int index=DataGridPro1.GetFirstSelectedItemIndex();
            // -1 means nothing is selected: the stored selection is cleared and the top frame is
            // still notified.
            if(index==-1)
            {
                Session.Remove("DataGridSelection");
                JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].lore_top");
                return;
            }
            // The key column is found by name among the grid columns, so it need not be the first
            // column.
            int iKeyIndex=UIUtil.GetIndex(DataGridPro1.theDataGrid.Columns,Session["KeyField"].ToString());
            strResult=DataGridPro1.theDataGrid.Items[index].Cells[iKeyIndex].Text;
            // GetNextSelectedItemIndex is called until it returns -1. Rows with keys 5 and 9
            // selected give "5,9".
            index=DataGridPro1.GetNextSelectedItemIndex();
            while(index!=-1)
            {
                strResult=strResult+","+DataGridPro1.theDataGrid.Items[index].Cells[iKeyIndex].Text;
                index=DataGridPro1.GetNextSelectedItemIndex();	
            }
            Session.Add("DataGridSelection",strResult);
            JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].lore_top");
        }

        private void Page_Load(object sender, System.EventArgs e)
        {
            // Without a logged-in user id the request is sent to the login page, and Response.End
            // stops the rest of the page.
            if( Session["uid"] == null || Session["uid"].ToString() == "" )
            {
                Response.Redirect( Request.ApplicationPath + "/PleaseLogin.aspx" );
                Response.End(); 
                return;
            }
            //添加DataGrid事件处理
            DataGridPro1.functionSelectedIndexChangedEventHandler+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridEX1_OnSelectionChanged);
            // On the first request the column widths are set and all rows are listed; commands are
            // handled only on postbacks.
            if(!this.IsPostBack)
            {
                ///调整DataGrid的列宽 


                UIUtil.ResetDataGridColumnWidth(DataGridPro1,23);
                this.ShowAll();	
                return;						
            }
            // Each handled case clears Session["Event"] so the same action does not run again on
            // the next postback. An unknown value stays set and does nothing.
            if(Session["Event"] !=null )
            {
                switch(Session["Event"].ToString())
                {

                    case "ShowAll":					
                        ShowAll();
                        Session["Event"]=null;
                        break;
                    case "Search":					
                        ShowSearchResult();
                        Session["Event"]=null;
                        break;
                    case "Filter":	
                        ShowFilterResult();
                        Session["Event"]=null;	
                        break;
                    // Print queries nothing; it uses the columns already in the grid.
                    case "Print":		
                        Session["Event"]=null;
                        Print(DataGridPro1.theDataGrid);
                        break;
                    case "Output":		
                        Output();
                        Session["Event"]=null;
                        break;
                }
            }
        }

        /// <summary>
        /// InitializeComponent attaches the Load and Init handlers before base.OnInit raises Init,
        /// so lore_main_Init runs in this same pass.
        /// </summary>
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
            this.Init += new System.EventHandler(this.lore_main_Init);

        }

        /// <summary>
        /// On the first request, all grid-related session keys are reset and the three fields
        /// become both the full and the shown field lists, with the first one as key and an empty
        /// no-order setting.
        /// </summary>
        private void lore_main_Init(object sender, System.EventArgs e)
        {
            //把所有相关信息放进Session中

            if(!this.IsPostBack)
            {
                Session.Remove("DataGridSelection");
                Session.Remove("AllFields");
                Session.Remove("ShowFields");
                Session.Remove("KeyField");
                Session.Remove("OrderField");
                Session.Remove("NoOrderFields");
                // The same array object is stored as both AllFields and ShowFields.
                string[] AllFields={"知识编号","知识标题","知识内容"};
                Session.Add("AllFields",AllFields);
                Session.Add("ShowFields",AllFields);
                Session.Add("KeyField",AllFields[0]);
                Session.Add("NoOrderFields","");
            
                this.DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
            }

            // Runs on postbacks too, so the grid has columns from the session list on every
            // request; ShowDataGrid clears and rebuilds them whenever a query runs.
            string[] ShowFields=(string[])Session["ShowFields"];
            for(int i=0;i<=ShowFields.GetUpperBound(0);i++)
            {
                BoundColumn bColumn=new BoundColumn();
                bColumn.HeaderText=ShowFields[i];
                bColumn.DataField=ShowFields[i];
                this.DataGridPro1.theDataGrid.Columns.Add(bColumn);	
            }
        }
    }
}
