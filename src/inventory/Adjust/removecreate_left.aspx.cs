/*
 * Lists TFO records whose 状态 is OP or CL in a single-select grid, and drives the sibling frames
 * from that grid. Init builds the grid columns and strShowFileds on every request; Page_Load
 * depends on both to build its queries. After the first load, the list is rebuilt only when
 * Session["Event"] holds ShowAll, Search or Filter, and Session["EventArg"] supplies the search
 * text or filter clause. Selecting a row loads both main frames with the record number and
 * resubmits the top frame's form. Clearing the selection resets those frames.
 */
namespace brametra.inventory.Adjust
{
    using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;

	/// <summary>
	///		Summary description for removecreate_left.
	/// </summary>
	public class removecreate_left : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Order matters: index 0 is the record number read on selection, index 1 is the date
		/// formatted in search, and index 2 is the status mapped in ItemDataBound.
		/// </summary>
		protected string[] strShowFileds;

		
		private void Page_Load(object sender, System.EventArgs e)
		{
			if ((Session["uid"] == null) || (Session["uid"].ToString()==""))
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return ;
			}
			// Attached on every request, because event handlers are not kept across postbacks.
			DataGridPro1.theDataGrid.ItemDataBound += new DataGridItemEventHandler(this.DataGridPro1_ItemDataBound);			
			if (!this.Page.IsPostBack)
			{
				
                ShowAll();
			}

            DataGridPro1.functionSelectedIndexChangedEventHandler +=new CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			// Event is set to null once handled, so each request from another frame refreshes the
			// grid only once; unknown values stay in Session.
			if (Session["Event"] != null)
			{
                switch (Session["Event"].ToString())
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
                    default:
                        break;
                }
			}


		}

		//送入筛选结果
		private void ShowSearchResult()
		{
			//构造检索语句
			string strSQL;		
			
			// Joins the column names with commas, giving "Select  单据编号,单据日期,状态".
			strSQL = "Select  " + strShowFileds[0];
			for(int i=1;i<=strShowFileds.GetUpperBound(0);i++)
			{
                strSQL = strSQL + "," + strShowFileds[i];
			}
						
			// EventArg matches as a substring of the number, as a substring of the date converted
			// with style 20 (yyyy-mm-dd hh:mi:ss), or as the whole status after the labels are
			// mapped back, e.g. 未改库存 becomes OP.
			strSQL = strSQL + "   from  仓储库存_业务主表 where 业务编号='TFO' and  反冲类型<>'A' and  反冲类型<>'C'   and     (状态='OP' or 状态='CL')   and  (" + strShowFileds[0] + " like  " +"'%" + Session["EventArg"].ToString().Replace("'","''") + "%'";

			strSQL = strSQL + " or convert(char(19)," + strShowFileds[1] + ",20) like " +"'%" + Session["EventArg"].ToString().Replace("'","''") + "%'";
			strSQL = strSQL + " or " + strShowFileds[2] + " like " + "'"+ Session["EventArg"].ToString().Replace("未改库存","OP").Replace("已改库存","CL").Replace("'","''") +"'";
			strSQL = strSQL + ")";
			DBZenberia DB = new DBZenberia();			
			DB.ExecuteSelectCommand(strSQL,"仓储库存_业务主表");

			ShowDataGrid(DB.theDataSet.Tables["仓储库存_业务主表"]);

		}

        //送入筛选结果
        private void ShowFilterResult()
        {
            //构造检索语句
            string strSQL;

            strSQL = "Select  " + strShowFileds[0];
            for (int i = 1; i <= strShowFileds.GetUpperBound(0); i++)
            {
                strSQL = strSQL + "," + strShowFileds[i];
            }

            // EventArg is the clause from the filter frame, inserted unescaped; the parentheses
            // keep any "or" in it from breaking out of the fixed conditions.
            strSQL = strSQL + "   from  仓储库存_业务主表  where 业务编号='TFO' and  反冲类型<>'A' and  反冲类型<>'C'   and   (状态='OP' or 状态='CL')  and (" + Session["EventArg"].ToString() + ")";

            DBZenberia DB = new DBZenberia();

            DB.ExecuteSelectCommand(strSQL, "仓储库存_业务主表");

            ShowDataGrid(DB.theDataSet.Tables["仓储库存_业务主表"]);

        }		


		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			string strNumber;
			
			int iSelectedIndex = DataGridPro1.GetFirstSelectedItemIndex();
			// -1 means no row is selected.
			if (iSelectedIndex == -1)
			{
				Session.Remove("DataGridSelection");
                // The top frame is always reset, but the main frames are reloaded empty only when
                // EventArg does not equal the marker compared here; EventArg is then cleared in
                // both branches.
                JSUtil.ExecuteBlock(this, "parent.frames[\"frame_top\"].removecreate_top.action=\"removecreate_top.aspx?SelectionNumber={*null*}\";\n parent.frames[\"frame_top\"].removecreate_top.submit();");
				if (Session["EventArg"] == null || Session["EventArg"].ToString() != "Yes{************}")
				{
                    JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_top\"].location=\"removecreate_main_topShow.aspx\"");
                    JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].location=\"removecreate_main_downShow.aspx\"");
				}
				Session["EventArg"] = null;
				return ;			
			}
			Session["EventArg"] = null;
						
			// The cell holding the record number is found by looking up strShowFileds[0] among the
			// grid columns, so it does not depend on column position.
			int iColumn = UIUtil.GetIndex(DataGridPro1.theDataGrid.Columns,strShowFileds[0]);

            strNumber = DataGridPro1.theDataGrid.Items[iSelectedIndex].Cells[iColumn].Text;

            // The number is URL-encoded so that it passes intact in each frame's query string.
            JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_top\"].location=\"removecreate_main_topShow.aspx?strNumber=" + Server.UrlEncode(strNumber) + "\"");

            JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].location=\"removecreate_main_downShow.aspx?strNumber=" + Server.UrlEncode(strNumber) + "\"");

            JSUtil.ExecuteBlock(this, "parent.frames[\"frame_top\"].removecreate_top.action=\"removecreate_top.aspx?SelectionNumber=" + Server.UrlEncode(strNumber) + "\";\n parent.frames[\"frame_top\"].removecreate_top.submit();");

		}

		private void DataGridPro1_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
            // Cell 2 is the status column, given the column order that Init sets up.
            TableCell tableCell2 = e.Item.Cells[2];
            // Compared after Trim; only OP and CL are relabelled, and other text is shown as it
            // is.
            if (tableCell2.Text.Trim() == "OP")
            {
                tableCell2.Text = "未改库存";
            }

            if (tableCell2.Text.Trim() == "CL")
            {
                tableCell2.Text = "已改库存";
            }
		}


        private void ShowAll()
		{
			//构造检索语句
			string strSQL;		
			
			strSQL = "Select  " + strShowFileds[0];
			for(int i=1;i<=strShowFileds.GetUpperBound(0);i++)
			{
                strSQL = strSQL + "," + strShowFileds[i];
			}
				
			// Uses the same fixed conditions as the search and filter queries, with nothing added.
			strSQL = strSQL + "   from  仓储库存_业务主表  where 业务编号='TFO'  and  反冲类型<>'A' and  反冲类型<>'C'  and  (状态='OP' or 状态='CL')  ";

			DBZenberia DB = new DBZenberia();

			DB.ExecuteSelectCommand(strSQL,"仓储库存_业务主表");
			ShowDataGrid(DB.theDataSet.Tables["仓储库存_业务主表"]);

		}

		private void ShowDataGrid(DataTable DT)
		{
			// Every query result reaches the grid through this one binding point.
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
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.removecreate_left_Init);

		}
		#endregion

		/// <summary>
		/// Runs on every request, so the dynamically added columns exist before ViewState and
		/// postback events are processed; Align is set only on the first request.
		/// </summary>
		private void removecreate_left_Init(object sender, System.EventArgs e)
		{
			// 在此处放置初始化页的用户代码
						
			if (!this.Page.IsPostBack)
			{
				DataGridPro1.Align = CustomControl.DataGridPro.GridAlign.Full;
			}

			// One width per column, in the same order as strShowFileds.
			DataGridPro1.szColumnsWidth = "80,80,60";
			DataGridPro1.bAllowMultiSelection = false;

            strShowFileds = new string[] { "单据编号", "单据日期", "状态" };

			for(int i=0;i<=strShowFileds.GetUpperBound(0);i++)
			{
				BoundColumn col;
				
				col = new BoundColumn();
				col.HeaderText =strShowFileds[i];
				col.DataField =strShowFileds[i];

				if (i==1)
				{
					// "{0:d}" shows the date column, index 1, as a short date without the time.
					col.DataFormatString = "{0:d}";
				}


				DataGridPro1.theDataGrid.Columns.Add(col);
			}
		}

	}
}
