/*
 * Shows the batch-note master rows of type 'P' (acceptance number, line number, material number,
 * batch number) in a single-select grid and drives the sibling frames from the selection. Init
 * builds the four bound columns on every request, and Load checks the login, binds all rows on the
 * first request, subscribes the selection handler and then runs any pending Session["Event"]
 * (ShowAll, Search or Filter) using Session["EventArg"]. A selection joins the row's four cells
 * into one key and emits script that reloads the two detail frames and submits the top frame's
 * form with that key.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;

namespace brametra.inventory.other
{
	public class purchaseno_left : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Column names in grid order; they must match the SELECT aliases, and the selection
		/// handler reads cells 0 to 3 in this order.
		/// </summary>
		protected string[] strShowFileds;
		private void Page_Load(object sender, System.EventArgs e)
		{
			//session超时，重定向
			if (Session["uid"] == null || Session["uid"].ToString()=="")
			{
				// The session check comes before any binding, so no query runs without a logged-in
				// uid.
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
		
			// The first request binds every row, and a pending event below may rebind the grid in
			// the same request.
			if (!Page.IsPostBack)
			{
				ShowAll();
			}
			//添加对事件的观察员
			DataGridPro1.functionSelectedIndexChangedEventHandler +=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			
			//处理事务，如查询、筛选、全部数据等,其结果是改变DataGrid1的数据表指向
			if (Session["Event"] != null)
			{
				// Each handled event is cleared so a later postback does not repeat it; an
				// unrecognised value stays in the session.
				switch(Session["Event"].ToString())
				{
                    case "ShowAll":
                        ShowAll();
                        Session["Event"] = null;
                        break;

					case "Search":
                        ShowSearchResult();
                        Session["Event"] = null;
                        break;

					case "Filter":
                        ShowFilterResult();
                        Session["Event"] = null;
                        break;
					
				}
			}
		}

		private void ShowSearchResult()
		{
            // Single quotes are doubled so the text stays inside the SQL literal, for example
            // O'Neil becomes O''Neil, and it is matched as a substring in any of the four columns.
            string strArg = Session["EventArg"].ToString().Replace("'", "''");
            string  strSql = "Select  验收单号,验收单行号 as 行号 ,物料编号 , 批次编号 as  批号 from  仓储库存_批号备注主表  where  编号类型 = 'P' "; 
            strSql = strSql + " and ( 验收单号 like '%" + strArg + "%'  or 验收单行号  like '%" + strArg + "%'";
            strSql = strSql + " or 物料编号 like '%" + strArg + "%'  or 批次编号 like  '%" + strArg + "%')";

			//从数据库读出新的数据表
			 DBZenberia theDB = new DBZenberia();
             theDB.ExecuteSelectCommand(strSql, "仓储库存_批号备注主表");
             ShowDataGrid(theDB.theDataSet.Tables["仓储库存_批号备注主表"]);
		}
		
		private void ShowFilterResult()
		{
            string strSql = "Select   验收单号,验收单行号 as 行号 ,物料编号 , 批次编号 as  批号 from  仓储库存_批号备注主表  where  编号类型 = 'P'";
            // EventArg is used as a ready-made condition expression, wrapped in parentheses and
            // ANDed with the type 'P' restriction.
            strSql = strSql + " and (" + Session["EventArg"].ToString() + ")";

			//从数据库读出新的数据表
			DBZenberia theDB = new DBZenberia();
            theDB.ExecuteSelectCommand(strSql, "仓储库存_批号备注主表");
            ShowDataGrid(theDB.theDataSet.Tables["仓储库存_批号备注主表"]);
		}

		//当选择行发生改变时处理的函数
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection,int iMouseClickedRowIndex)
		{
			// Multi-selection is off, so the first selected index is the only one, and -1 means
			// nothing is selected.
			int iFirstSelectedItemIndex = DataGridPro1.GetFirstSelectedItemIndex();
			string strNumber;

			if (iFirstSelectedItemIndex == -1)
			{	
				Session.Remove("DataGridSelection");	//移除session变量
				JSUtil.ExecuteBlock(this," parent.frames[\"frame_top\"].purchaseno_top.action=\"purchaseno_top.aspx?SelectionNumber={*null*}\";\n parent.frames[\"frame_top\"].purchaseno_top.submit();");
				// The detail frames are reset to their empty pages unless EventArg holds the
				// marker compared here; EventArg is cleared afterwards either way.
				if ((Session["EventArg"] == null) || (Session["EventArg"].ToString() != "Yes{************}"))
				{
					JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_top\"].location=\"purchaseno_main_topShow.aspx\"");
					JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].location=\"purchaseno_main_downShow.aspx\"");
				}
				Session["EventArg"] = null;
			}
			else
			{
				Session["EventArg"] = null;

                // The key is the four cells joined by '①', for example A1001, 2, M-7 and B3 give
                // "A1001①2①M-7①B3", and purchaseno_main_downShow splits it in this same order.
                strNumber = ((TableRow)DataGridPro1.theDataGrid.Items[iFirstSelectedItemIndex]).Cells[0].Text + "①" +
                         ((TableRow)DataGridPro1.theDataGrid.Items[iFirstSelectedItemIndex]).Cells[1].Text + "①" +
                         ((TableRow)DataGridPro1.theDataGrid.Items[iFirstSelectedItemIndex]).Cells[2].Text + "①" +
                         ((TableRow)DataGridPro1.theDataGrid.Items[iFirstSelectedItemIndex]).Cells[3].Text;

				// UrlEncode keeps '①' and any '&' or '=' in the key from breaking the query
				// string.
				JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_top\"].location=\"purchaseno_main_topShow.aspx?strNumber="+ Server.UrlEncode(strNumber) +"\"");
				JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].location=\"purchaseno_main_downShow.aspx?strNumber="+ Server.UrlEncode(strNumber) +"\"");
				// The form's action is rewritten before submitting so the top frame receives the
				// same key as SelectionNumber.
				JSUtil.ExecuteBlock(this, "parent.frames[\"frame_top\"].purchaseno_top.action=\"purchaseno_top.aspx?SelectionNumber=" + Server.UrlEncode(strNumber) +"\";\n parent.frames[\"frame_top\"].purchaseno_top.submit();");
			}
		}

        private void ShowAll()
        {
            //从数据库中读取出一个数据表，并显示它
            string strSql = "Select 验收单号,验收单行号 as 行号 ,物料编号 , 批次编号 as  批号 from  仓储库存_批号备注主表  where  编号类型 = 'P' ";
            // The table name passed to ExecuteSelectCommand must match the name used to read it
            // back from theDataSet.
            DBZenberia theDB = new DBZenberia();
            theDB.ExecuteSelectCommand(strSql, "仓储库存_批号备注主表");
            ShowDataGrid(theDB.theDataSet.Tables["仓储库存_批号备注主表"]);
        }

		
		//从一个表中联编控件
		private void ShowDataGrid(System.Data.DataTable DT)
		{
			//将数据表DT成DataGrid绑定
			DataGridPro1.DataSource = DT;
			DataGridPro1.DataBind();
		}

		#region Web Form Designer generated code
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
			this.Init += new System.EventHandler(this.purchaseno_left_Init);
		}
		#endregion
		
		/// <summary>
		/// Runs before Page_Load on every request, postbacks included, so the columns and settings
		/// are applied each time; only Align is limited to the first request.
		/// </summary>
		private void purchaseno_left_Init(object sender, System.EventArgs e)
		{
			//首次不回发，DataGrid的初始化状态
			if (!this.Page.IsPostBack)
			{				
				DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
			}
			DataGridPro1.szColumnsWidth = "80,48,100,60";
			DataGridPro1.bAllowMultiSelection = false;

            strShowFileds = new string[4];
            strShowFileds[0] = "验收单号";
            strShowFileds[1] = "行号";
            strShowFileds[2] = "物料编号";
            strShowFileds[3] = "批号";

			//DataGrid添加相应的列
			BoundColumn column;
			for(int i=0;i<=strShowFileds.GetUpperBound(0);i++)
			{
				column = new BoundColumn();
				column.HeaderText  = strShowFileds[i];
				column.DataField = strShowFileds[i];

				if ( i == 1 ) 
				{
					// The line number column gets "{0:d}", which shows an integer in plain
					// decimal, for example 7 as "7".
					column.DataFormatString ="{0:d}";
				}	
				DataGridPro1.theDataGrid.Columns.Add(column);
			}
		} 
	}
}
