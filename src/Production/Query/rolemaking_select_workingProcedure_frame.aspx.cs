/*
 * Lists every process route entry, code and name, ordered by code, and returns the double-clicked
 * row through session. The first request shows the full list. After that, a session "Event" of
 * "ShowAll" or "Search" reruns the matching query and is cleared. The Init handler adds the two
 * columns and hooks the double-click, which stores "code,name" under "selectMaterial", sets the
 * window return value and closes the window.
 */
using System;

using System.Configuration;
using System.Data.SqlClient ;
using System.Data ;
using System.Web ;
using System.Web.SessionState ;
using System.Web.UI.WebControls;
using Microsoft.Web.UI;
using System.Web.UI.HtmlControls;

namespace brametra.Production.Query
{
	/// <summary>
	/// rolemaking_select_workingProcedure_frame 的摘要说明。
	/// </summary>
	public class rolemaking_select_workingProcedure_frame : System.Web.UI.Page
	{
        protected brametra.CustomControl.DataGridPro DataGridPro1 ;

        //建立连接

        private SqlConnection sqlconnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);


        private void Page_Load(object sender, System.EventArgs e)
        {
            // 在此处放置用户代码以初始化页面
            if (!IsPostBack)
            {
                DataGridPro1.szColumnsWidth = "80,30" ;
            
                ShowAll() ;
               
            }
            // Values other than "ShowAll" and "Search" are ignored and left in session.
            if (Session["Event"]!=null) 
            {
                string strEvent = Session["Event"].ToString() ;
                switch(strEvent)
                {
                    case "ShowAll":
                        ShowAll() ;
                        Session["Event"]= null; 
                        break ;
                    case "Search":
                        SearchResult() ;
                        Session["Event"]=null;
                        break ;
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
            base.OnInit(e);
        }
		
        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {    
            this.Load += new System.EventHandler(this.Page_Load);
            this.Init += new System.EventHandler(this.rolemaking_select_workingProcedure_frame_Init);
        }
        #endregion
     


        /// <summary>
        /// The reader is bound while still open; callers close it and the connection only after
        /// this returns.
        /// </summary>
        private void ShowDataGrid(SqlDataReader dreader)
        {
            DataGridPro1.DataSource = dreader ;
            DataGridPro1.DataBind();
        }

        //显示所有
        private void ShowAll()
        {
           
            SqlCommand scommand = new SqlCommand() ;
            scommand.Connection = sqlconnection1; 
            // The connection is opened before the command text is set; only ExecuteReader needs it
            // open.
            sqlconnection1.Open() ;
            // The alias 工序代号 must match the DataField added in the Init handler.
            scommand.CommandText = " SELECT  工艺路线_工序隶属.工序编号 as 工序代号 ,工艺路线_工序隶属.工序名称 " +
                "  FROM 工艺路线_工序隶属 " +
                "     ORDER BY 工艺路线_工序隶属.工序编号         ASC  " ;

            SqlDataReader dreader = scommand.ExecuteReader() ;
            ShowDataGrid(dreader) ;
            dreader.Close() ;
            sqlconnection1.Close() ;
        }

        //搜索结果显示
        private void SearchResult()
        {
            //执行搜索语句
            SqlCommand scommand = new SqlCommand() ;
            scommand.CommandText = " SELECT  工艺路线_工序隶属.工序编号 as 工序代号 ,工艺路线_工序隶属.工序名称 " +
                "  FROM 工艺路线_工序隶属"   +

                "  where  工艺路线_工序隶属.工序编号 like @EventArg " +

                "   ORDER BY 工艺路线_工序隶属.工序编号         ASC  " ;
            // Matches any code containing the session text; for example, "05" finds "A0512".
            // Session "EventArg" must be present, as ToString on a missing entry throws.
            scommand.Parameters.Add("@EventArg", SqlDbType.NVarChar).Value = "%" + Session["EventArg"].ToString() + "%";
      
            scommand.Connection = sqlconnection1; 
            sqlconnection1.Open() ;
            SqlDataReader dreader = scommand.ExecuteReader() ;

            ShowDataGrid(dreader) ;
            dreader.Close() ;
            sqlconnection1.Close() ;

            // Cleared so a later search needs a new argument.
            Session["EventArg"]=null; 
        }

        //双击设置传递值给父窗体
        private void DblclickRowd(ref System.Web.UI.WebControls.DataGrid theDataGrid,int iMouseDblClickedRowIndex,int iMouseDblClickedColumnIndex)
        {    
            //得到行的数据进行传递

            string strRow = this.DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex].Cells[0].Text.Trim()
                          + "," + this.DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex].Cells[1].Text.Trim();
            // The value joins cells 0 and 1 with a comma: code "010" and name "Cut" give
            // "010,Cut". A comma inside either cell cannot be told apart from the separator.
            Session.Add("selectMaterial", strRow);      

            //设置返回值
            JSUtil.ExecuteBlock(this, "window.returnValue='SubmitForm'");

            //关闭本窗体
            JSUtil.CloseWindow(this);    
        
        }

        /// <summary>
        /// Runs in Init, before Page_Load binds data, and again on every request, since event
        /// handlers are not kept between requests.
        /// </summary>
        private void rolemaking_select_workingProcedure_frame_Init(object sender, System.EventArgs e)
        {
            DataGridPro1.OnDblClick+=new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(DblclickRowd) ;

            //添加表头
            string[] szHeaderTextList = {"工序代号","工序名称"} ;
            for(int i=0 ;i<szHeaderTextList.Length;i++)
            {
                BoundColumn theBoundColumn = new BoundColumn();
                theBoundColumn.HeaderText = szHeaderTextList[i];
                // Header text doubles as DataField, so it must equal a column alias in both
                // queries.
                theBoundColumn.DataField = szHeaderTextList[i];
                DataGridPro1.theDataGrid.Columns.Add(theBoundColumn);
            }
        }
	}
}
