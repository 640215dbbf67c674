/*
 * Lists vehicle-use registrations in a DataGridPro grid by joining 协同办公_事务申请, 协同办公_用车申请,
 * 协同办公_用车申请明细表 and 协同办公_车辆登记表. The first request loads all rows. Later requests act on a one-shot
 * command in Session["Event"]: "ShowAll" reloads everything, and "Filter" runs a filtered query
 * with Session["EventArg"]. Both queries put the result in DTable and in ViewState. On a later
 * postback the double-click handler reads the table back to find the clicked row's 申请序号 and opens
 * useCarRegister.aspx in a modal dialog.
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
	/// main_Register 的摘要说明。
	/// </summary>
	public partial class main_Register : System.Web.UI.Page
	{
	
		/// <summary>
		/// Its columns are built in main_Register_Init, and its double-click event is handled by
		/// DblclickRowd.
		/// </summary>
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// A new page object is created for each request, so this field starts empty each time;
		/// only the copy saved in ViewState lasts between requests.
		/// </summary>
		protected System.Data.DataTable DTable;

		private void Page_Load(object sender, System.EventArgs e)
		{
            if (!IsPostBack)
            {
                Table_Init();
            }

            // The session entry is removed before acting, so each command runs on one request
            // only. On a first visit with a pending command, the table can be loaded twice.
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
                        // A "Filter" command with no argument only clears the command and leaves
                        // the grid as it was.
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
            // These are implicit inner joins, so each result row is one detail row of a request.
            // 申请序号 is selected even though it has no grid column, because DblclickRowd needs it.
            string sqlString = " select  协同办公_车辆登记表.号牌号码,   协同办公_用车申请.起始时间   , ";
			sqlString+=	"      协同办公_用车申请. 截止时间 ,协同办公_事务申请.申请部门   ,             ";
			sqlString+=	"      协同办公_事务申请.申请人 , 协同办公_用车申请明细表.主车人  ,  协同办公_事务申请. 申请序号              ";
			sqlString+=	"      from 协同办公_事务申请 ,协同办公_用车申请 ,协同办公_用车申请明细表  , 协同办公_车辆登记表  ";		
			sqlString+=	"      where  协同办公_事务申请.申请序号 =协同办公_用车申请.申请序号        ";
			sqlString+=	"      and 协同办公_用车申请.申请序号 = 协同办公_用车申请明细表.申请序号    ";
			sqlString+=	"      and 协同办公_车辆登记表.车辆序号 = 协同办公_用车申请明细表.车辆序号  ";
            // db must exist before the filter clause is built, because ParameterizeFilter is given
            // its select command.
            DBZenberia db = new DBZenberia();
			// The filter result is wrapped in parentheses so that an OR inside it stays a single
			// AND term after the join conditions.
			sqlString+=    "      and   ( " + DBUtil.ParameterizeFilter(Session["EventArg"].ToString(), db.theSqlSelectCommand) + " )                 ";
			sqlString +=	"      order by 协同办公_事务申请.申请序号                                  ";

            // The table name passed here is the key used to read the result back from theDataSet
            // below.
            db.ExecuteSelectCommand(sqlString, "协同办公_车辆登记表");

            // Empties a table loaded earlier in the same request, for example by Table_Init on a
            // first visit.
            if (DTable != null)
                DTable.Clear();

            DTable = (DataTable)db.theDataSet.Tables["协同办公_车辆登记表"];

            DataGridShow(DTable);

            // Saved so that DblclickRowd can map a grid row index back to its data row on a later
            // postback.
            ViewState.Add("DTable", DTable);
        }

        // 页面首次显示所有记录
        private void Table_Init()
        {
            string sqlString = " select  协同办公_车辆登记表.号牌号码,   协同办公_用车申请.起始时间   , ";

			sqlString +=	"      协同办公_用车申请. 截止时间 ,协同办公_事务申请.申请部门   ,   ";
			sqlString +=	"      协同办公_事务申请.申请人 , 协同办公_用车申请明细表.主车人  , 协同办公_事务申请. 申请序号 ";

			sqlString +=	"       from 协同办公_事务申请 ,协同办公_用车申请 ,协同办公_用车申请明细表  , 协同办公_车辆登记表  ";

			sqlString+=	"       where  协同办公_事务申请.申请序号 =协同办公_用车申请.申请序号  ";
			sqlString+=	"        and 协同办公_用车申请.申请序号 = 协同办公_用车申请明细表.申请序号   ";
			sqlString+=	"       and 协同办公_车辆登记表.车辆序号 = 协同办公_用车申请明细表.车辆序号 ";

			sqlString+=	"       order by 协同办公_事务申请.申请序号   ";

            DBZenberia db = new DBZenberia();
            db.ExecuteSelectCommand(sqlString, "协同办公_车辆登记表");

            if (DTable != null)
                DTable.Clear();

            DTable = (DataTable)db.theDataSet.Tables["协同办公_车辆登记表"];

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

		//行双击事件
		private void DblclickRowd(ref System.Web.UI.WebControls.DataGrid theDataGrid, Int32 iMouseDblClickedRowIndex, Int32 iMouseDblClickedColumnIndex)
		{
			// The field is empty on a postback, so the table saved by Table_Init or filter_Table
			// is read back. The row index is used directly, so grid order must match this table.
			DTable=(System.Data.DataTable)ViewState["DTable"];

			//申请序号
			string strRowNum = DTable.Rows[iMouseDblClickedRowIndex]["申请序号"].ToString();

			// With 申请序号 42 the script reads window.showModalDialog("useCarRegister.aspx?RowNum=" +
			// 42 ,42,...). The value is written unquoted as a script expression, appended to the
			// URL and also passed as the dialog argument.
			string strJs =  " window.showModalDialog(\"useCarRegister.aspx?RowNum=\" + " +
			
				strRowNum  +" ," + strRowNum +  ",\"dialogWidth:480px;dialogHeight:350px;help:no;unadorned:yes;resizable:yes;status:no\");";
			
			/// 调用类似对话框的子窗口显示详细定制
			JSUtil.ExecuteStartup(this,strJs);
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// base.OnInit raises the Init event, so InitializeComponent must run first for
			// main_Register_Init to be attached in time.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
            this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.main_Register_Init);
		}
		#endregion

		private void main_Register_Init(object sender, EventArgs e)
		{
			// The handler and columns are added on every request, postbacks included, because each
			// request gets a new page object.
			this.DataGridPro1.OnDblClick += new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(this.DblclickRowd);

			//增加column用的相关变量
			BoundColumn cln;

			//列的名称自行设置            
			string theColumnName;
			// Each name serves as both header and DataField, so it must exactly match a column
			// name returned by both queries.
			string[] theColumnNames = { "号牌号码", "起始时间", "截止时间", "申请部门", "申请人","主车人" };		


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
