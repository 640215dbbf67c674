/*
 * Shows the material lines of one production task step: items, batch, required, drawn and
 * outstanding quantities, and item names. Users without a session uid are sent to the login page.
 * When the query string carries strNum as "order,line,process", the parts are kept in ViewState,
 * queried through DBZenberia and bound to the grid. The frame's action is then reset to
 * strNum=null. A session Event of "cancle" clears that state and closes the window.
 */
using System;

using System.Configuration;
using System.Data.SqlClient ;
using System.Data ;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Production.Query
{
	/// <summary>
	/// rolemateriel_b 的摘要说明。
	/// </summary>
	public class rolemateriel_b : System.Web.UI.Page
	{    
        protected brametra.CustomControl.DataGridPro DataGridPro1;

        //建立连接
        private SqlConnection sqlconnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);    

        /// <summary>
        /// Filled by DataGrid_Init and also saved in ViewState.
        /// </summary>
        protected System.Data.DataTable DTable;

        private void Page_Load(object sender, System.EventArgs e)
        {
            if (Session["uid"]==null || Session["uid"].ToString()=="")
            {
                Response.Redirect(this.Request.ApplicationPath+"/PleaseLogin.aspx");   
                // Ends the response after the redirect, so no further code on this page runs for a
                // user without a uid.
                Response.End();
            }
            // The literal text "null" is treated like a missing value; it is what the reset at the
            // end of this block writes into the action.
            if((this.Request.QueryString["strNum"] != null)
                &&(this.Request.QueryString["strNum"] !="null")
                )
            {   string strNum = this.Request.QueryString["strNum"];      
       
                string[] str =strNum.Split(',');           

                this.ViewState.Add("Number_of_produce",str);

                DataGrid_Init();

                JSUtil.ExecuteBlock(this,"parent.frames['frame_b'].action='rolemateriel_b.aspx?strNum=null';");

             }



            if (Session["Event"]!=null) 
            {
                string strEvent = Session["Event"].ToString() ;
                switch(strEvent)
                {
                    case "cancle":
                        Session.Remove("Event") ;
                        this.ViewState.Remove("Number_of_produce");

                        //关闭主窗体
                        JSUtil.CloseWindow(this);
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
            this.Init += new System.EventHandler(this.rolemateriel_b_Init);
        }
        #endregion


        private void DataGrid_Init()
        { 
            if (this.ViewState["Number_of_produce"]!=null)
            {
                string[] str = (string[])ViewState["Number_of_produce"];

               
                string strsql2 = " SELECT  生产控制_任务用料.子项编号 as 料品代号, 生产控制_任务用料.父项编号 ,   生产控制_任务用料.批次编号 , ";
                strsql2 += "  生产控制_任务用料.数量1 as 应领量,  生产控制_任务用料.数量2 as 已领量, ";
                // Outstanding quantity is computed in SQL as required minus drawn; 10 required and
                // 4 drawn give 6.
                strsql2 += " 未领量 = 生产控制_任务用料.数量1-生产控制_任务用料.数量2,  物料档案_基本档案.物料名称 as 料品名称" ;
                strsql2 += "     FROM 生产控制_任务用料 , 物料档案_基本档案   "; 
                strsql2 +="WHERE ( 生产控制_任务用料.子项编号 = 物料档案_基本档案.物料编号) and    " ;
                // Each single quote is doubled so the value stays inside its SQL string literal;
                // A'1 becomes A''1.
                strsql2 += "( ( 生产控制_任务用料.生产订单号= '" + str[0].ToString().Replace("'", "''") +"' ) and " +
                    "( 生产控制_任务用料.生产订单行号= '"+ str[1].ToString().Replace("'", "''") + "' ) and  "   ;
                strsql2 +=  "( 生产控制_任务用料.工序名称= '"+ str[2].ToString().Replace("'", "''") + "' ) ) ORDER BY 生产控制_任务用料.父项编号          ASC,           生产控制_任务用料.批次编号          ASC"    ;
                 

                //填充进dataset

                DBZenberia db =new DBZenberia();              
                 db.ExecuteSelectCommand(strsql2, "任务工序_工序隶属");
                DTable = db.theDataSet.Tables["任务工序_工序隶属"];

                this.ViewState.Add("DTable",DTable) ;

                DataGridShow(DTable);

             }

        }

        private void DataGridShow(DataTable DT)
        {
            DataGridPro1.DataSource = DT ;
            DataGridPro1.DataBind();
        
        }

        /// <summary>
        /// Columns are added on every request in Init. Each header doubles as DataField, so it must
        /// match a column alias in the query.
        /// </summary>
        private void rolemateriel_b_Init(object sender, System.EventArgs e)
        {
            //添加表头
            string[] szHeaderTextList = {"料品代号","批次编号","应领量","已领量","未领量","料品名称"} ;
            for(int i=0 ;i<szHeaderTextList.Length;i++)
            {
                BoundColumn theBoundColumn = new BoundColumn();

                theBoundColumn.HeaderText = szHeaderTextList[i];

                theBoundColumn.DataField = szHeaderTextList[i];

                DataGridPro1.theDataGrid.Columns.Add(theBoundColumn);
            
            }
        }

    }
}
