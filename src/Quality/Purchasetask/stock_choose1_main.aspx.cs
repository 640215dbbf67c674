/*
 * Lists distinct rows of 仓储库存_调整子表 in DataGridPro1 and reacts to actions requested by the top
 * frame and dialogs through the session. Init resets the session field lists and builds five bound
 * columns. Load shows all rows on the first request, then runs ShowAll, ShowSearchResult or
 * ShowFilterResult according to Session["Event"], clearing it so the action runs once. Selecting a
 * row posts its first two cells to the top frame as SelectionNumber; double-clicking stores them
 * in Session["Oddnumber"] and closes the window.
 */
using System;
using System.Data;

using System.Configuration;

using System.Data.SqlClient;

namespace brametra.Quality.Purchasetask
{
    /// <summary>
    /// stock_choose1_main 的摘要说明。
    /// </summary>
    public class stock_choose1_main : System.Web.UI.Page
    {
        protected brametra.CustomControl.DataGridPro DataGridPro1;

 
 
        //state var


        protected string[] strs;

 
  

        //ui function

        private void ShowDataGrid(SqlDataReader dreader)
        {
            // Bound straight to the open reader; callers close the reader and connection only
            // after this returns, so binding must finish here.
            DataGridPro1.DataSource = dreader;
            DataGridPro1.DataBind();

        }

 
     

        /// <summary>
        /// Multi-selection is turned off in Init, so the first selected index is the current row;
        /// -1 means nothing is selected.
        /// </summary>
        private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
        {

            string[] Selection = new string[2];


            int currentRowIndex = DataGridPro1.GetFirstSelectedItemIndex();

            if(currentRowIndex==-1)
            {
                // Posts the {*null*} marker, which the top frame turns into a null selection,
                // disabling its 确定 button.
                JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].stock_choose1_top.action=\"stock_choose1_top.aspx?SelectionNumber={*null*}\";\n parent.frames[\"frame_top\"].stock_choose1_top.submit()");
                return;
            }

            // Cells 0 and 1 are 单据编号 and 行号, following the column order built in Init.
            Selection[0] = DataGridPro1.theDataGrid.Items[currentRowIndex].Cells[0].Text;
            Selection[1] = DataGridPro1.theDataGrid.Items[currentRowIndex].Cells[1].Text;





            // Joined with ';' and URL-encoded, e.g. A01 and 3 become "A01%3b3"; the top frame
            // splits the decoded value on ';'.
            JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].stock_choose1_top.action=\"stock_choose1_top.aspx?SelectionNumber=" + 
                Server.UrlEncode(Selection[0] + ";" + Selection[1]) + "\";\n parent.frames[\"frame_top\"].stock_choose1_top.submit()");
        

        }



        private void DataGridPro1_OnDblClick(ref System.Web.UI.WebControls.DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
        {





            string[] Selection = new string[2];


            // Uses the first selected row rather than the clicked row index passed in.
            int currentRowIndex = DataGridPro1.GetFirstSelectedItemIndex();

            Selection[0] = DataGridPro1.theDataGrid.Items[currentRowIndex].Cells[0].Text;
            Selection[1] = DataGridPro1.theDataGrid.Items[currentRowIndex].Cells[1].Text;
            // A DataGrid shows an empty cell as "&nbsp;", so this turns an empty 行号 back into "".
            Selection[1] = Selection[1].Replace("&nbsp;", "");



            // The two-element array (单据编号, 行号) is what the opener receives.
            Session.Add("Oddnumber",Selection);




            JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
            JSUtil.CloseWindow(this);
        }




        
 
        /// <summary>
        /// Selects five fixed columns, aliasing the last two to 委外单号 and 行号1 so they match the
        /// BoundColumn DataFields; "where 1=1" lets an optional strWhere be added with "and".
        /// </summary>
        private void ShowAll(string strWhere)
        {
            SqlCommand dcmd = new SqlCommand();
            dcmd.Connection = sqlConnection1;

            // Init always stores ShowFields, so this stops the query only if it was removed later
            // in the session.
            if(Session["ShowFields"]==null)
            {
                JSUtil.Alert(this,"显示字段为空！");
                return;
            }

            dcmd.CommandText = "SELECT distinct 仓储库存_调整子表.单据编号,仓储库存_调整子表.行号,仓储库存_调整子表.物料编号,仓储库存_调整子表.采购订单号 as 委外单号,仓储库存_调整子表.采购订单行号 as 行号1";



            dcmd.CommandText += " from 仓储库存_调整子表  where 1=1 " ;
            if(strWhere!="")
                dcmd.CommandText += " and " + strWhere ;


            sqlConnection1.Open();
            SqlDataReader dreader= dcmd.ExecuteReader();
            ShowDataGrid(dreader);
            dreader.Close();
            sqlConnection1.Close();

        }
 
  
        /// <summary>
        /// Same base query as ShowAll, plus a keyword match against any of the five columns.
        /// </summary>
        private void ShowSearchResult(string strWhere)
        {
            SqlCommand dcmd = new SqlCommand();
            dcmd.Connection = sqlConnection1;

            if(Session["ShowFields"]==null)
            {
                JSUtil.Alert(this,"显示字段为空！");
                return;
            }

            dcmd.CommandText = "SELECT distinct 仓储库存_调整子表.单据编号,仓储库存_调整子表.行号,仓储库存_调整子表.物料编号,仓储库存_调整子表.采购订单号 as 委外单号,仓储库存_调整子表.采购订单行号 as 行号1";



            dcmd.CommandText += " from 仓储库存_调整子表  where 1=1 " ;
            if(strWhere!="")
                dcmd.CommandText += " and " + strWhere ;



            dcmd.CommandText += "and( 仓储库存_调整子表.单据编号 like @EventArg " ;
            dcmd.CommandText += "or 仓储库存_调整子表.行号 like @EventArg " ;
            dcmd.CommandText += "or 仓储库存_调整子表.物料编号 like @EventArg " ;
            dcmd.CommandText += "or 仓储库存_调整子表.采购订单号 like @EventArg " ;


            dcmd.CommandText += "or 仓储库存_调整子表.采购订单行号 like @EventArg " ;


            dcmd.CommandText += ")";

            // One parameter serves all five LIKE tests: EventArg "A1" becomes %A1%, matching any
            // row with A1 in any of these columns.
            dcmd.Parameters.Add("@EventArg", SqlDbType.NVarChar).Value = "%" + Session["EventArg"].ToString() + "%";

            // Init removes OrderField, so ordering applies only once something else in the session
            // sets it.
            if(Session["OrderField"]!=null)
                dcmd.CommandText += " order by " + Session["OrderField"].ToString();

            sqlConnection1.Open();
            SqlDataReader dreader= dcmd.ExecuteReader();
            ShowDataGrid(dreader);
            dreader.Close();
            sqlConnection1.Close();

        }


        /// <summary>
        /// Same base query, narrowed by the clause the filter frame built and stored in
        /// Session["EventArg"].
        /// </summary>
        private void ShowFilterResult(string strWhere)
        {
            SqlCommand dcmd = new SqlCommand();
            dcmd.Connection = sqlConnection1;

            if(Session["ShowFields"]==null)
            {
                JSUtil.Alert(this,"显示字段为空！");
                return;
            }

            dcmd.CommandText = "SELECT distinct 仓储库存_调整子表.单据编号,仓储库存_调整子表.行号,仓储库存_调整子表.物料编号,仓储库存_调整子表.采购订单号 as 委外单号,仓储库存_调整子表.采购订单行号 as 行号1";

            dcmd.CommandText += " from 仓储库存_调整子表  where 1=1 " ;

            if (strWhere!="")
                dcmd.CommandText += " and " + strWhere ;

            // The clause text follows this table prefix directly, with its own connectors and
            // literals.
            dcmd.CommandText += "  and 仓储库存_调整子表. " + Session["EventArg"].ToString();

            if(Session["OrderField"]!=null)
                dcmd.CommandText += " order by " + Session["OrderField"].ToString();

            sqlConnection1.Open();
            SqlDataReader dreader= dcmd.ExecuteReader();
            ShowDataGrid(dreader);
            dreader.Close();
            sqlConnection1.Close();

        }

        private void Page_Load(object sender, System.EventArgs e)
        {

            if(Session["uid"]==null || Session["uid"].ToString()=="")
            {
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
                return;
            }


            // Handlers are attached on every Load so selection and double-click events from
            // DataGridPro1 reach this page on each postback.
            DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
            DataGridPro1.OnDblClick += new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(this.DataGridPro1_OnDblClick);

 
            // On the first request the session strWhere is fixed in ViewState for all later
            // queries, and every row is shown.
            if(!IsPostBack)
            {
                //init this page's session variable
                if(Session["strWhere"]!=null)
                    ViewState["strWhere"] = Session["strWhere"];
                else
                    ViewState["strWhere"] = "";

                ShowAll(ViewState["strWhere"].ToString());
            }


            //check sessions
            if(Session["Event"]!=null)
            {
                switch(Session["Event"].ToString())
                {
                    case "ShowAll":
                        ShowAll(ViewState["strWhere"].ToString());
                        Session["Event"] = null;
                        break;
                    case "Search":
                        ShowSearchResult(ViewState["strWhere"].ToString());
                        Session["Event"] = null;
                        break;
                    case "Filter":
                        ShowFilterResult(ViewState["strWhere"].ToString());
                        Session["Event"] = null;
                        break;
                    default:
                        break;
                }
            }

           return;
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
            this.Init += new System.EventHandler(this.stock_choose1_main_Init);

        }
        #endregion

        protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

 
 

        /// <summary>
        /// Runs on every request, including postbacks, resetting the session field lists and
        /// rebuilding the grid columns each time.
        /// </summary>
        private void stock_choose1_main_Init(object sender, System.EventArgs e)
        {
           

            DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
            // Single selection lets GetFirstSelectedItemIndex stand for the selected row in both
            // handlers.
            DataGridPro1.bAllowMultiSelection = false;


            //init session var

            Session.Remove("AllFields");
            Session.Remove("ShowFields");
            Session.Remove("OrderField");
            Session.Remove("NoOrderFields");
       

            strs = new string[5];
            strs[0] = "单据编号";
            strs[1] = "行号";
            strs[2] = "物料编号";
            strs[3] = "委外单号";
            strs[4] = "行号";


            Session.Add("AllFields",strs);
            Session.Add("ShowFields",strs);
            Session.Add("NoOrderFields","");



            DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;



            // One BoundColumn per header; for index 4 the DataField becomes 行号1, the alias the
            // queries give the second 行号 column, so the two columns stay distinct.
            for(int i=0;i<=strs.GetUpperBound(0);i++)
            {
                System.Web.UI.WebControls.BoundColumn column = new System.Web.UI.WebControls.BoundColumn();
                column.HeaderText = strs[i];
                column.DataField = strs[i];

                if(i==4)
                    column.DataField = "行号1";


                DataGridPro1.theDataGrid.Columns.Add(column);
            }
        }
  

    }

}
