/*
 * Manages the vehicle-type table 协同办公_车辆类型表: it lists, filters and deletes its rows through a
 * DataGridPro grid. Page_Load loads all rows on the first request and then runs the one-shot
 * command in Session["Event"]. "ReInit" and "ShowAll" reload the table, and "Filter" queries with
 * Session["EventArg"]. "DeleteRow" deletes the keys stored by the selection handler and then
 * reloads. The selection handler records the 类型型号 of each checked row in
 * ViewState["selectDeleteRows"] and sends the clicked row's values to the top1 frame. DTable
 * travels through ViewState between loading and the selection handler.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.Office.ComManage.carInfoManage
{
	/// <summary>
	/// main_carType 的摘要说明。
	/// </summary>
	/// 
	
	public partial class main_carType : System.Web.UI.Page
	{
	
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		protected System.Data.DataTable DTable;
	    /// <summary>
	    /// Built from the BrametraSqlConnectionString app setting for each page object; only
	    /// DeleteRow opens it.
	    /// </summary>
	    protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void Page_Load(object sender, System.EventArgs e)
		{
            if (!IsPostBack)
            {
                TableInit();
            }

            // The entry is removed before handling, so each command runs on one request only.
            if (Session["Event"] != null)
            {

                switch (Session["Event"].ToString())                 // 命令DataGridPro1_Command用
                {
                    case "ReInit":
                        Session.Remove("Event");
                        TableInit();
                        break;
                    case "DeleteRow":
                        Session.Remove("Event");

                        // 沿用onSelectionChanged的修改
                        if (this.ViewState["selectDeleteRows"] != null)
                        {
                            // The keys were saved by DataGridPro1_OnSelectionChanged on an earlier
                            // postback. The table is reloaded afterwards so the grid stops showing
                            // deleted rows.
                            DeleteRow();            // 执行删除命令
                            TableInit();
                        }
                        break;
                    case "ShowAll":
                        Session.Remove("Event");
                        TableInit();
                        break;
                    case "Filter":
                        Session.Remove("Event");
                        if (Session["EventArg"] != null)
                        {
                            filter_Table();
                            Session.Remove("EventArg");
                        }
                        break;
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
            // base.OnInit raises Init, so InitializeComponent must attach main_carType_Init before
            // this call.
            base.OnInit(e);
        }
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
            this.Load += new System.EventHandler(this.Page_Load);
            this.Init += new System.EventHandler(this.main_carType_Init);    
		}
		#endregion

        // 条件查找并显示所有满足条件的记录
        private void filter_Table()
        {
            string sqlString = " select 类型型号 , 类型名称  from 协同办公_车辆类型表  ";
            DBZenberia db = new DBZenberia();

            // The filter text goes through ParameterizeFilter with db's select command and is
            // parenthesised as one condition.
            sqlString +=    " where   ( " + DBUtil.ParameterizeFilter(Session["EventArg"].ToString(), db.theSqlSelectCommand) + " )  ";

            // The result is read back under this same name, "车辆类型表", which differs from the name
            // TableInit uses. Each method reads only the name it passed.
            db.ExecuteSelectCommand(sqlString, "车辆类型表");

            DTable = (DataTable)db.theDataSet.Tables["车辆类型表"];

            // ViewState is updated only when rows match. With no match the grid still shows the
            // empty result, but ViewState keeps the table saved before.
            if (DTable.Rows.Count > 0)
            {
                ViewState["DTable"] = DTable;               // 此方式传数据无大小限制
                DataGridShow(DTable);
            }
            else
                DataGridShow(DTable);
            return;
        }
        
        // 删除指定记录
        private void DeleteRow()
        {
            //////生成批量删除命令；
            System.Data.SqlClient.SqlCommand me = new System.Data.SqlClient.SqlCommand();
            // One command and one connection serve every deletion in the loop.
            me.Connection = sqlConnection1;
            sqlConnection1.Open();

            string[] Rowvalue = (string[])ViewState["selectDeleteRows"];

            // Length - 1 skips the empty last element that Split leaves after the trailing comma.
            // For example, {"A1","C3",""} deletes A1 and C3, and {""} from an empty selection
            // deletes nothing.
            for (int i = 0; i < (Rowvalue.Length - 1); i++)
            {
                try
                {
                    // The key goes in as the @typeNo parameter. Parameters are cleared first
                    // because the same command is reused on each pass.
                    me.CommandText = "  delete 协同办公_车辆类型表   where 类型型号=@typeNo    ";
                    me.Parameters.Clear();
                    me.Parameters.AddWithValue("@typeNo", Rowvalue[i]);
                    me.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // A failed deletion shows its message as a browser alert, and the loop
                    // continues with the next key.
                    JSUtil.Alert(this, ex.Message.ToString());
                }
            }
            sqlConnection1.Close();
        }

        // 页面首次显示所有记录
        private void TableInit()
        {
            string sqlString = " select 类型型号 , 类型名称  from 协同办公_车辆类型表  ";

            DBZenberia db = new DBZenberia();
            db.ExecuteSelectCommand(sqlString, "协同办公_车辆类型表");

            DTable = (DataTable)db.theDataSet.Tables["协同办公_车辆类型表"];

            DataGridShow(DTable);                                                  // 展现控件
            // Stores the full table so the selection handler can resolve row indexes after a
            // postback.
            ViewState["DTable"] = DTable;                                          // 此方式传数据无大小限制 
            // The row count is stored next to the table.
            ViewState["oldRowNum"] = DTable.Rows.Count;                            // 存放数据记录条数


        }
        #region DataGridShow 方法 说明
        /* 方法名：DataGridShow
         * 描述：把DataTable 中的数据展现到DataGridPro中
         * 参数：名为DT的DataTable
        */
        #endregion
        private void DataGridShow(DataTable DT)
        {
            DataGridPro1.DataSource = DT;
            DataGridPro1.DataBind();
        }
		/// <summary>
		/// 复选框单击事件处理
		/// 注意：此部分代码参考Demo/CustomControls/Misc_WebCJ.WebForm_Dg_Pro.aspx
		/// </summary>
		/// <param name="theDataGrid">函数返回的datagrid各种属性</param>
		/// <param name="arr_bSelection">函数返回的被checkbox打上对勾的记录</param>
		/// <param name="iMouseClickedRowIndex">函数返回的数据集索引，opener参数</param>
		private void DataGridPro1_OnSelectionChanged( ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, Int32 iMouseClickedRowIndex)
		{		
			// Collects the keys of checked rows as text ending in a comma.
			String strRows = "";

			// The selection flags refer to rows of the table last saved in ViewState.
			DTable = (DataTable)ViewState["DTable"];

			for(System.Int32 iRow=0; iRow<arr_bSelection.Length; iRow++)
			{
				if(arr_bSelection[iRow])
				{
					// Column 0 is 类型型号, the key DeleteRow matches on. Checking rows A1 and C3
					// gives "A1,C3,".
					strRows += (DTable.Rows[iRow][0]).ToString() + ",";
				}
			}

			//将各个被选中的记录键值保存到string数组中，以便批量删除时使用
			String[] Rowvalue = strRows.Split(new Char[]{','});   
			// This is replaced on every selection change, so it holds the latest set of checked
			// rows.
			ViewState["selectDeleteRows"]=Rowvalue;
				
			String strparams = "";

			//注意：目的表中各个列名应与原表中的一致
			if(iMouseClickedRowIndex!=-1)
			{
				// Joins every column value of the clicked row with a trailing comma, for example
				// "A1,Sedan,". The text is URL-encoded before it enters the query string.
				for(int j=0; j<DTable.Columns.Count; j++)
				{
					strparams += DTable.Rows[iMouseClickedRowIndex][j].ToString() + ",";
				}
				
				// Points top1 in the parent's top1 frame at top.aspx, with these values as
				// strNumber.
				JSUtil.ExecuteBlock(this,"parent.frames[\"top1\"].top1.action='top.aspx?strNumber="+Server.UrlEncode(strparams)+"'");
			}
		}

        private void main_carType_Init(object sender, EventArgs e)
        {
            // Attached on every request so that selection events are handled on postbacks.
            this.DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);

            //增加column用的相关变量
            BoundColumn cln;

            //列的名称自行设置            
            string theColumnName;
            // Header text and DataField are the same and must match the column names selected by
            // both queries.
            string[] ColumnNames = { "类型型号", "类型名称" };




            for (int i = 0; i < ColumnNames.Length; i++)
            {
                theColumnName = ColumnNames[i];

                cln = new BoundColumn();
                cln.HeaderText = theColumnName;
                cln.DataField = theColumnName;
                this.DataGridPro1.theDataGrid.Columns.Add(cln);

            }
       
        }
    }
}
