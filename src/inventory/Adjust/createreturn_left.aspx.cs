/*
 * Lists return documents from 仓储库存_业务主表 in a single-select grid and uses the selected row to drive
 * the neighbouring frames. On Init the three field names are fixed and bound columns are built
 * from them. Page_Load then checks the session login, binds all rows on first load, and replays a
 * show-all, search or filter request passed in through Session["Event"], with its argument in
 * Session["EventArg"]. The three query methods build the same column list from strShowFileds and
 * differ only in their extra WHERE terms. Selecting a row reads its document number and reloads
 * the top, main-top and main-down frames with it; clearing the selection resets them.
 */
using System;
using System.Data;

using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.inventory.Adjust
{
	public class createreturn_left : System.Web.UI.Page
	{

        protected CustomControl.DataGridPro DataGridPro1;

        /// <summary>
        /// Filled in createreturn_left_Init, so it is null until Init has run. Its order sets the
        /// SELECT list and the grid columns, and it fixes the indexes that ShowSearchResult and
        /// ItemDataBound rely on, with index 2 as the status field.
        /// </summary>
        protected string[] strShowFileds;//datagridpro的数据绑定用，与DataTable的字段顺序一样

		private void Page_Load(object sender, System.EventArgs e)
		{			
            // A missing or empty uid counts as not logged in. Response.End stops the request, and
            // the return only guards the code after it.
            if (Session["uid"] == null || Session["uid"].ToString() == "")
            {
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
                return;
            }

            // Attached on every request, postbacks included, because event wiring is not kept
            // between requests; without it the status column would show the raw codes.
            DataGridPro1.theDataGrid.ItemDataBound += new DataGridItemEventHandler(this.DataGridPro1_ItemDataBound);

            if (this.Page.IsPostBack == false)  //页面第一次载入时，绑定数据
            {
                ShowAll();
            }
            DataGridPro1.functionSelectedIndexChangedEventHandler +=new CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);

            // Each handled event is cleared after it runs so a later postback does not repeat the
            // same query; unrecognised values stay in the session.
            if (Session["Event"] != null)//查询或过滤之后页面的刷新
			{
				switch(Session["Event"].ToString())
				{
					case "ShowAll":
						ShowAll();
						Session["Event"]=null;
						break;
					case "Search":
						ShowSearchResult();
						Session["Event"]=null;
						break;
					case "Filter":
						ShowFilterResult();
						Session["Event"]=null;
						break;
					default:
						break;
				}
			}

                    
		}
        
        private void ShowSearchResult()
        {
            string SQL;
            SQL = "Select  " + this.strShowFileds[0];
            for (int i = 1; i <= this.strShowFileds.GetUpperBound(0); i++)
            {
                SQL = SQL + "," + this.strShowFileds[i];
            }

            SQL = SQL + "   from  仓储库存_业务主表 where 业务编号='TFO' and  反冲类型='C'   and     (状态='OP' or 状态='CL')   and  (";
            // Single quotes are doubled so the text stays inside the SQL string literal. The
            // number and the date, formatted with convert style 20, are matched as substrings.
            SQL = SQL + this.strShowFileds[0] + " like " + " '%" + Session["EventArg"].ToString().Replace("'", "''") + "%'";
            SQL = SQL + " or convert(char(19)," + this.strShowFileds[1] + ",20) like " + " '%" + Session["EventArg"].ToString().Replace("'", "''") + "%'";
            SQL = SQL + " or " + this.strShowFileds[2];
            // The displayed status labels are first turned back into OP or CL, so searching for a
            // label shown in the grid matches the stored code. This term has no % wildcards, so it
            // needs an exact match.
            SQL = SQL + " like " + " '" + Session["EventArg"].ToString().Replace("未改库存","OP").Replace("已改库存","CL").Replace("'", "''") + "'";
            SQL = SQL + ")";
            DBZenberia db = new DBZenberia();
            db.ExecuteSelectCommand(SQL, "仓储库存_业务主表");
            ShowDataGrid(db.theDataSet.Tables["仓储库存_业务主表"]);
        }

        private void ShowFilterResult()
        {
            string SQL;
            SQL = "Select  " + this.strShowFileds[0];
            for (int i = 1; i <= this.strShowFileds.GetUpperBound(0); i++)
            {
                SQL = SQL + "," + this.strShowFileds[i];
            }

            // Session["EventArg"] is appended unchanged inside parentheses after the fixed
            // conditions, so it must be a complete SQL boolean expression over the table's
            // columns.
            SQL = SQL + "   from  仓储库存_业务主表  where 业务编号='TFO' and  反冲类型='C'  and   (状态='OP' or 状态='CL')  and (" + Session["EventArg"].ToString() + ")";

            DBZenberia db = new DBZenberia();
            db.ExecuteSelectCommand(SQL, "仓储库存_业务主表");
            ShowDataGrid(db.theDataSet.Tables["仓储库存_业务主表"]);
        }

        //选中某行时，改变editbox的字段为相应行的单号
        private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
        {
            string NUMBER;
            // Holds the value of GetFirstSelectedItemIndex. It is used below as a row index, and
            // -1 is treated as no selection.
            int iCheckedCount = DataGridPro1.GetFirstSelectedItemIndex();

            if (iCheckedCount == -1)
            {
                Session.Remove("DataGridSelection");
                JSUtil.ExecuteBlock(this, "parent.frames[\"frame_top\"].createreturn_top.action=\"createreturn_top.aspx?SelectionNumber={*null*}\";\n parent.frames[\"frame_top\"].createreturn_top.submit();");

                // The main frames are reset to their views without a number unless
                // Session["EventArg"] holds exactly the marker compared here.
                if (Session["EventArg"]==null|| Session["EventArg"].ToString() != "Yes{************}")
                {
                    JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_top\"].location=\"createreturn_main_topShow.aspx\"");
                    JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].location=\"createreturn_main_downShow.aspx\"");
                   
                }
                Session["EventArg"] = null;  //在DataGridPro1中定义的Session["EventArg"],必须是非Null，否则会一直执行上面的脚本
                 return;
            }
            Session["EventArg"] = null;  //在DataGridPro1中定义的Session["EventArg"],必须是非Null，否则会一直执行上面的脚本

            int cellFirstCol;
            // The column is found by its field name rather than assumed to be at index 0; that
            // cell's text in the selected row is the document number.
            cellFirstCol = UIUtil.GetIndex(DataGridPro1.theDataGrid.Columns, this.strShowFileds[0]);

            NUMBER = ((TableCell)((TableRow)DataGridPro1.theDataGrid.Items[iCheckedCount]).Cells[cellFirstCol]).Text;

            // The number is URL-encoded for each query string. Main-top and main-down receive it
            // as strNumber, and the top frame's form is resubmitted with it as SelectionNumber.
            JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_top\"].location=\"createreturn_main_topShow.aspx?strNumber=" + Server.UrlEncode(NUMBER) + "\"");
            JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].location=\"createreturn_main_downShow.aspx?strNumber=" + Server.UrlEncode(NUMBER) + "\"");

            JSUtil.ExecuteBlock(this, "parent.frames[\"frame_top\"].createreturn_top.action=\"createreturn_top.aspx?SelectionNumber=" + Server.UrlEncode(NUMBER) + "\";\n parent.frames[\"frame_top\"].createreturn_top.submit();");

        }

        private void DataGridPro1_ItemDataBound(object sender,DataGridItemEventArgs e)
        {
            // Index 2 is the status column. Only cells whose trimmed text is exactly OP or CL are
            // replaced with the labels that ShowSearchResult maps back.
            TableCell cellTemp = ((TableRow)e.Item).Cells[2];
            if ( cellTemp.Text.Trim() == "OP")
                 cellTemp.Text = "未改库存";
            if (cellTemp.Text.Trim() == "CL")
                cellTemp.Text = "已改库存";
        }


        private void ShowAll()//显示所有记录
        {
            string SQL;

            SQL = "Select  " + this.strShowFileds[0];
            for (int i = 1; i <= this.strShowFileds.GetUpperBound(0); i++)
            {
                SQL = SQL + "," + this.strShowFileds[i];
            }

            // Lists only rows where 业务编号 is TFO, 反冲类型 is C and 状态 is OP or CL; the search and
            // filter queries repeat this same base condition.
            SQL = SQL + "   from  仓储库存_业务主表  where 业务编号='TFO'  and  反冲类型='C'   and  (状态='OP' or 状态='CL')  ";
            
            DBZenberia db = new DBZenberia();
            db.ExecuteSelectCommand(SQL, "仓储库存_业务主表");
            ShowDataGrid(db.theDataSet.Tables["仓储库存_业务主表"]);
        }

        private void ShowDataGrid(System.Data.DataTable DT)
        {
            DataGridPro1.DataSource = DT;
            // Binding raises ItemDataBound for each item, which rewrites the status cells.
            DataGridPro1.DataBind();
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
            this.Init += new System.EventHandler(this.createreturn_left_Init);
		}
		#endregion

        /// <summary>
        /// Runs before Page_Load on every request, so the columns and strShowFileds exist before
        /// any query or selection handling. Alignment is set only on first load, while widths and
        /// selection mode are applied every time.
        /// </summary>
        private void createreturn_left_Init(object sender, System.EventArgs e)
        {
            if (this.Page.IsPostBack == false)  //页面第一次载入时，初始化部分控件
            {
                DataGridPro1.Align = CustomControl.DataGridPro.GridAlign.Full;
            }
            // The three widths follow the column order of strShowFileds.
            DataGridPro1.szColumnsWidth = "80,80,60";
            DataGridPro1.bAllowMultiSelection = false;

            this.strShowFileds = new string[3];
            this.strShowFileds[0] = "单据编号";
            this.strShowFileds[1] = "单据日期";
            this.strShowFileds[2] = "状态";

            //设置datagird用到的字段名和页头
            for (int i = 0; i <= this.strShowFileds.GetUpperBound(0); i++)
            {
                BoundColumn ListColumn = new BoundColumn();
                ListColumn.HeaderText = this.strShowFileds[i];
                ListColumn.DataField = this.strShowFileds[i];
                // Only the date column gets {0:d}, the current culture's short date pattern.
                if (i==1)
                {
                    ListColumn.DataFormatString="{0:d}";
                }
                DataGridPro1.theDataGrid.Columns.Add(ListColumn);
            }
        }
	}
}
