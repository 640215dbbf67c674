/*
 * Lists vehicle state records from the database in a DataGridPro grid and reacts to commands
 * passed through session state. On first load, and on "ReInit" or "ShowAll", it reloads the full
 * table. "Filter" reruns the query with the session filter text, and "DeleteRow" deletes the rows
 * picked earlier and then reloads. The grid's selection handler stores the selected keys in view
 * state for a later delete and sends the clicked row's values to the frame top1. The loaded table
 * is kept in view state so later postbacks can map grid row indexes back to record keys.
 */
namespace brametra.Office.ComManage.carInfoManage
{
	using System;
	using System.Configuration;
	using System.Data;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using brametra.CustomControl;

	public class carState : System.Web.UI.Page
	{
		/// <summary>
		/// Only DeleteRow uses this connection, opening and closing it within that method.
		/// </summary>
		private System.Data.SqlClient.SqlConnection sqlConnection1=new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		protected System.Data.DataTable DTable;

		private void Page_Load(object sender, System.EventArgs e)
		{     
							
			if(!IsPostBack)
			{
				TableInit();
			}
			#region 判断Event事件

			// Each event is removed from session before it is handled, so one command runs only
			// once.
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					case "ReInit":
						Session.Remove("Event");
                        TableInit();
						break;

					case "DeleteRow":
						Session.Remove("Event");
						// Only the selection handler sets selectDeleteRows, so a delete with no
						// earlier selection does nothing.
						if(ViewState["selectDeleteRows"]!=null)
						{
                            DeleteRow();
                            TableInit();
						}
						break;

					case "ShowAll":
						Session.Remove("Event");
						TableInit();
						break;

					case "Filter":
						Session.Remove("Event");
                        if(Session["EventArg"]!=null)
						{
							filter_Table();
                            Session.Remove("EventArg");
						}
						break;
				}
			}
			#endregion
		}

        private void filter_Table()
        {
            string sqlstr;
            DBZenberia xsDB=new DBZenberia();
            sqlstr = " select 状态型号,状态名称,状态类型 from 协同办公_车辆状态管理   ";
            // The session filter text goes through DBUtil.ParameterizeFilter with the select
            // command and is wrapped in parentheses after WHERE.
            sqlstr =sqlstr+" where   ( "+DBUtil.ParameterizeFilter(Session["EventArg"].ToString(),xsDB.theSqlSelectCommand) +" )  ";

            xsDB.ExecuteSelectCommand(sqlstr,"车辆状态管理");
            DTable= xsDB.theDataSet.Tables["车辆状态管理"];
            // When the filter returns no rows, view state keeps the previous table while the grid
            // shows the empty result.
            if(DTable.Rows.Count>0)
            {
                base.ViewState["DTable"] = DTable;
                DataGridShow(DTable);
            }
            else
            {
                DataGridShow(DTable);
            }
        }

		private void DeleteRow()
		{
            SqlCommand command=new SqlCommand();

            command.Connection = sqlConnection1;
            sqlConnection1.Open();

			string[] ViewValue=(string[])ViewState["selectDeleteRows"];
            try
            {
                // The keys come from a comma-terminated string, so the last element is always
                // empty and is skipped. For example, "A,C," gives A, C, "" and runs two deletes,
                // while no selection gives just "" and runs none.
                for (int item = 0; item < ViewValue.Length - 1; item++)
                {
                    // Each delete has its own try, so one failure shows an alert and the remaining
                    // keys are still deleted.
                    try
                    {
                        command.CommandText = "  delete 协同办公_车辆状态管理   where 状态型号=@stateNumber  ";
                        command.Parameters.Clear();
                        command.Parameters.Add(new SqlParameter("@stateNumber", ViewValue[item]));
                        command.ExecuteNonQuery();
                    }
                    catch (System.Exception ep)
                    {
                        JSUtil.Alert(this, ep.Message.ToString());
                    }
                }
            }
            finally
            {
                // The connection is closed here even if the loop throws.
                sqlConnection1.Close();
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
			this.Init += new System.EventHandler(this.carState_Init);
		}
		#endregion
		private void TableInit()
		{
            string sqlstr;
            sqlstr = " select 状态型号,状态名称,状态类型 from 协同办公_车辆状态管理  ";
            DBZenberia xsDB=new DBZenberia();
            xsDB.ExecuteSelectCommand(sqlstr,"协同办公_车辆类型表");
            DTable= xsDB.theDataSet.Tables["协同办公_车辆类型表"];
            DataGridShow(DTable);
            base.ViewState["DTable"] = DTable;
            // oldRowNum records the row count of the full, unfiltered table.
            base.ViewState["oldRowNum"] = DTable.Rows.Count;        
		}

        private void DataGridShow(DataTable DT)
        {
            this.DataGridPro1.DataSource = DT;
            DataGridPro1.DataBind();
        }
       
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
		{
			string MouseClickedRowSelectedValue="";
            // Grid row indexes are read against the table in view state, so they match only while
            // the grid shows that table in the same row order.
            DTable = (DataTable)ViewState["DTable"];

            for (int item = 0; item < arr_bSelection.Length; item++)
            {
                if (arr_bSelection[item])
                {
                    // Column 0 is the state key that DeleteRow matches in its WHERE clause.
                    MouseClickedRowSelectedValue = MouseClickedRowSelectedValue + DTable.Rows[item][0].ToString() + ",";
                }
            }
            string[] ViewValue;
            ViewValue = MouseClickedRowSelectedValue.Split(new char[] { ',' });

            ViewState["selectDeleteRows"] = ViewValue;


            string itemValue = "";
            // A clicked index of -1 leaves the top1 frame unchanged.
            if (iMouseClickedRowIndex != -1)
            {
                for (int item = 0; item < DTable.Columns.Count; item++)
                {
                    itemValue = itemValue + DTable.Rows[iMouseClickedRowIndex][item].ToString() + ",";
                }
                // Every column value of the clicked row, each followed by a comma, is URL-encoded
                // and set as the strNumber query value of the form action in frame top1.
                JSUtil.ExecuteBlock(this, "parent.frames[\"top1\"].top1.action='top.aspx?" + "strNumber=" + Server.UrlEncode(itemValue) + "'");
            }		
		
		
		}

		private void carState_Init(object sender, System.EventArgs e)
		{
			// Init runs before Load, so the handler and columns are in place before TableInit
			// binds data.
			DataGridPro1.functionSelectedIndexChangedEventHandler+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
            System.Web.UI.WebControls.BoundColumn c;
            string[] strHeaderText = new string[] { "状态型号", "状态名称", "状态类型" };
            for (int item = 0; item < strHeaderText.Length; item++)
            {
                c = new BoundColumn();
                c.HeaderText = strHeaderText[item];
                // Each DataField equals its header text, which must match the column names used in
                // the select statements.
                c.DataField = strHeaderText[item];
                this.DataGridPro1.theDataGrid.Columns.Add(c);
            }
		}
	}
}
