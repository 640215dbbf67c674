/*
 * Lists vehicle fuel records from 协同办公_车辆油耗登记表 in a DataGridPro grid. The first request shows
 * every record. Later requests act on the one-shot command in Session["Event"]: "ShowAll" reloads,
 * and "Filter" filters with Session["EventArg"]. Each load stores the table in DTable and
 * ViewState. The selection handler reads it back and sends the clicked record's 编号 to the top1
 * frame.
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
	/// main_oil 的摘要说明。
	/// </summary>
	public partial class main_oil : System.Web.UI.Page
	{
	
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Filled anew on each request; the ViewState copy carries it to the selection handler.
		/// </summary>
		protected System.Data.DataTable DTable;

		private void Page_Load(object sender, System.EventArgs e)
		{
            if (!IsPostBack)
            {
                Table_Init();
            }

            // The command is removed before handling, so it runs on one request only.
            if (Session["Event"] != null)
            {

                switch (Session["Event"].ToString())                 // 命令DataGridPro1_Command用
                {
                    case "ShowAll":
                        Session.Remove("Event");
                        Table_Init();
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
		// 条件查找并显示所有满足条件的记录
        private void filter_Table()
        {
            // 编号 is selected even though no grid column shows it, because the selection handler
            // reads it.
            string sqlString = " select  日期 ,路码表读数, 里程数, 加油量 ,金额, 加油人 ,编号 ";

            sqlString +=	" from  协同办公_车辆油耗登记表  ";
            // db is created before the filter is built, because ParameterizeFilter is given its
            // select command.
            DBZenberia db = new DBZenberia();

            // Parenthesised so that the filter forms a single WHERE condition, even if it contains
            // OR.
            sqlString +=    " where   ( " + DBUtil.ParameterizeFilter(Session["EventArg"].ToString(), db.theSqlSelectCommand) + " )  ";

            // The result is read back below under this table name.
            db.ExecuteSelectCommand(sqlString, "车辆油耗登记表");

            // Clears a table loaded earlier in this request, such as on a first visit that also
            // has a pending command.
            if (DTable != null)
                DTable.Clear();

            DTable = (DataTable)db.theDataSet.Tables["车辆油耗登记表"];

            DataGridShow(DTable);

            // Saved so that the clicked row index can be resolved on a later postback.
            ViewState.Add("DTable", DTable);
        }

        // 页面首次显示所有记录
        private void Table_Init()
        {
            string sqlString = " select  日期 ,路码表读数, 里程数, 加油量 ,金额, 加油人 ,编号 ";

            sqlString +=	" from  协同办公_车辆油耗登记表  ";

            DBZenberia db = new DBZenberia();
            db.ExecuteSelectCommand(sqlString, "车辆油耗登记表");

            if (DTable != null)
                DTable.Clear();

            DTable = (DataTable)db.theDataSet.Tables["车辆油耗登记表"];

            DataGridShow(DTable);

            ViewState.Add("DTable", DTable);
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
	

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// base.OnInit raises Init after InitializeComponent has attached main_oil_Init.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
            this.ID = "main_oil";
            this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.main_oil_Init);
		}
		#endregion


		/// <summary>
		/// 复选框单击事件处理
		/// 注意：此部分代码参考Demo/CustomControls/Misc_WebCJ.WebForm_Dg_Pro.aspx
		/// </summary>
		/// <param name="theDataGrid">函数返回的datagrid各种属性</param>
		/// <param name="arr_bSelection">函数返回的被checkbox打上对勾的记录</param>
		/// <param name="iMouseClickedRowIndex">函数返回的数据集索引，opener参数</param>
		private void DataGridPro1_OnSelectionChanged( ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, Int32 iMouseClickedRowIndex)
		{		

			// The row index comes straight from the grid, so grid rows must be in the order of
			// this stored table.
			DTable=(System.Data.DataTable)ViewState["DTable"];

            // Only the 编号 of the clicked row is passed on, URL-encoded, as strNumber.
            string str = DTable.Rows[iMouseClickedRowIndex]["编号"].ToString();

            // Points top1 in the parent's top1 frame at top.aspx.
            JSUtil.ExecuteBlock(this, "parent.frames[\"top1\"].top1.action='top.aspx?strNumber=" + Server.UrlEncode(str) + "'");
				

		}

		private void main_oil_Init(object sender, EventArgs e)
		{
			// Attached on every request so that selection events are handled on postbacks.
			this.DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);

			//增加column用的相关变量
			BoundColumn cln;

			//列的名称自行设置            
			string theColumnName;
			// Each name serves as both header and DataField, so it must match a name in the select
			// lists.
			string[] theColumnNames = { "日期", "路码表读数", "里程数", "加油量", "金额","加油人" };		

			for(int i=0; i<theColumnNames.Length; i++)
			{
				theColumnName = theColumnNames[i];

				cln = new BoundColumn();
				cln.HeaderText = theColumnName;
				cln.DataField = theColumnName;
				this.DataGridPro1.theDataGrid.Columns.Add(cln);

			}

			

		}
	}
}
