/*
 * Lists stock transaction documents of business code 8101 that have order flag 'R', status OP or
 * CL, reversal type 'N' and at least one detail line with a process name, and hands the
 * double-clicked document number back through session. Page_Load fills the grid on the first
 * request. It then acts on a session "Event" value set elsewhere, running ShowAll or SearchResult
 * and clearing the value. The Init handler builds the grid columns and hooks the double-click,
 * which stores "ProductionID", sets the window return value and closes the window.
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



namespace brametra.Production.Complete
{
	/// <summary>
	/// rolemateriel_chooseOrderer_frame1 的摘要说明。
	/// </summary>
	public class rolemateriel_chooseOrderer_frame1 : System.Web.UI.Page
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
            // Only "ShowAll" and "Search" are handled; any other value falls through the switch
            // and stays in session for later requests.
            if (Session["Event"]!=null) 
            {
                string strEvent = Session["Event"].ToString() ;
                switch(strEvent)
                {
                    case "ShowAll":
                        ShowAll() ;
                        // The event is cleared once handled, so the next postback of this frame
                        // does not reload the grid again.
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
            this.Init += new System.EventHandler(this.rolemateriel_chooseOrderer_frame_Init);
        }
        #endregion

        /// <summary>
        /// Binds straight from the open reader, so callers must keep the reader and connection open
        /// until this returns and close them afterwards.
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
            // Master and detail are joined on both 业务编号 and 单据编号, so a document with several
            // detail lines yields identical rows that DISTINCT folds into one. Each alias must
            // equal a DataField set in the Init handler; 业务编号 is selected but has no column.
            scommand.CommandText = "  SELECT DISTINCT  仓储库存_业务主表.单据编号  as 交易代号,仓储库存_业务主表.单据日期 as 交易日期 , "   ;
            scommand.CommandText +=" 仓储库存_业务主表.业务编号 ,   仓储库存_业务主表.业务单位 as 厂商代号,  仓储库存_业务主表.状态 as 更新库存   " ;
            scommand.CommandText += " FROM 仓储库存_业务主表 ,      仓储库存_业务子表   "  ;
            scommand.CommandText +=" WHERE ( 仓储库存_业务子表.业务编号 = 仓储库存_业务主表.业务编号 ) and   " ;
            scommand.CommandText +=" ( 仓储库存_业务子表.单据编号 = 仓储库存_业务主表.单据编号 )  " ;           
            scommand.CommandText +=" and   ( 仓储库存_业务主表.业务编号 = '8101' ) and     ( 仓储库存_业务主表.有无订单 in ( 'R' ) ) and   " ;
            scommand.CommandText +=" ( 仓储库存_业务主表.状态 in ( 'OP','CL' ) ) and ( 仓储库存_业务主表.反冲类型 = 'N' ) and " ;
            scommand.CommandText +=" (仓储库存_业务子表.工序名称 is not null )   ORDER BY 仓储库存_业务主表.单据编号          ASC" ; 
            scommand.Connection = sqlconnection1; 
            sqlconnection1.Open() ;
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
            scommand.CommandText ="SELECT DISTINCT  仓储库存_业务主表.单据编号  as 交易代号,仓储库存_业务主表.单据日期 as 交易日期 , "   ;
            scommand.CommandText +=" 仓储库存_业务主表.业务编号 ,   仓储库存_业务主表.业务单位 as 厂商代号,  仓储库存_业务主表.状态 as 更新库存   " ;
            scommand.CommandText += " FROM 仓储库存_业务主表 ,      仓储库存_业务子表   "  ;
            scommand.CommandText +=" WHERE ( 仓储库存_业务子表.业务编号 = 仓储库存_业务主表.业务编号 ) and (仓储库存_业务主表.单据编号 like @EventArg ) and" ;
            scommand.CommandText +=" ( 仓储库存_业务子表.单据编号 = 仓储库存_业务主表.单据编号 )  " ;           
            scommand.CommandText +=" and   ( 仓储库存_业务主表.业务编号 = '8101' ) and     ( 仓储库存_业务主表.有无订单 in ( 'R' ) ) and   " ;
            scommand.CommandText +=" ( 仓储库存_业务主表.状态 in ( 'OP','CL' ) ) and ( 仓储库存_业务主表.反冲类型 = 'N' ) and " ;
            scommand.CommandText +=" (仓储库存_业务子表.工序名称 is not null )   ORDER BY 仓储库存_业务主表.单据编号          ASC" ; 
            // The search text is wrapped in % on both sides, so "12" matches any document number
            // containing it, such as "A1203". Session "EventArg" must be set before a "Search"
            // event, because ToString on a missing entry throws.
            scommand.Parameters.Add("@EventArg", SqlDbType.NVarChar).Value = "%" + Session["EventArg"].ToString() + "%";
        
            scommand.Connection = sqlconnection1; 
            sqlconnection1.Open() ;
            SqlDataReader dreader = scommand.ExecuteReader() ;

            ShowDataGrid(dreader) ;
            dreader.Close() ;
            sqlconnection1.Close() ;

            Session["EventArg"]=null; 
        }

        //双击设置传递值给父窗体
        private void DblclickRowd(ref System.Web.UI.WebControls.DataGrid theDataGrid,int iMouseDblClickedRowIndex,int iMouseDblClickedColumnIndex)
        {    
            //得到行的数据进行传递

            string strRow = this.DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex].Cells[0].Text.Trim() ;
            // Cell 0 is the 交易代号 column, the document number; rolemateriel_choose_frame1 reads
            // this "ProductionID" entry on its next load.
            Session.Add("ProductionID", strRow);      

            //设置返回值
            JSUtil.ExecuteBlock(this, "window.returnValue='SubmitForm'");

            //关闭本窗体
            JSUtil.CloseWindow(this);    
        
        }

        /// <summary>
        /// Runs during Init, before Page_Load, so the columns exist before the first binding. The
        /// handler is attached on every request because event wiring is not kept between requests.
        /// </summary>
        private void rolemateriel_chooseOrderer_frame_Init(object sender, System.EventArgs e)
        {
            DataGridPro1.OnDblClick+=new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(DblclickRowd) ;

            //添加表头
            string[] szHeaderTextList = {"交易代号","交易日期","厂商代号","更新库存"} ;
            for(int i=0 ;i<szHeaderTextList.Length;i++)
            {
                BoundColumn theBoundColumn = new BoundColumn();
                theBoundColumn.HeaderText = szHeaderTextList[i];
                // DataField is the header text itself, so each header must equal a column alias in
                // both SELECT statements.
                theBoundColumn.DataField = szHeaderTextList[i];
                DataGridPro1.theDataGrid.Columns.Add(theBoundColumn);
            }
        }
	}
}
