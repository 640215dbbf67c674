/*
 * Lists the 仓储库存_业务主表 records that have 业务编号 6301, status OP or CL and 有无订单 R in a single-select
 * grid, and drives the sibling frames from the selected row. Init builds one bound column per
 * entry of strShowFileds, and every query uses the same array as its select list. Page_Load sends
 * sessions without a uid to the login page and loads all rows on the first request. It then runs
 * any pending ShowAll, Search or Filter request passed in Session["Event"] and
 * Session["EventArg"]. Selecting a row posts its document number to the top frame and both main
 * frames.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;

namespace brametra.inventory.Purchase
{
	public class purchasetext_left : System.Web.UI.Page
	{
	
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Order matters: [0] is the document number, [1] the date and [2] the status, which
		/// ItemDataBound reads as Cells[2].
		/// </summary>
		protected string[] strShowFileds;
	    
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
						// This is attached on every request, so OP and CL are replaced by their
						// labels whenever the grid binds.
						DataGridPro1.theDataGrid.ItemDataBound += new DataGridItemEventHandler(DataGridPro1_ItemDataBound);
			if (!Page.IsPostBack)
			{
				ShowAll();
			}

			DataGridPro1.functionSelectedIndexChangedEventHandler +=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			

			// A handled event is cleared so it does not run again on the next postback; an
			// unrecognised value is left in the session.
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
				}
			} 
		}
		private void ShowSearchResult()
		{
			string strShow = "Select  " + strShowFileds[0];
			for (int i = 1; i <= strShowFileds.GetUpperBound(0); i++)
			{
				strShow = strShow + "," + strShowFileds[i];
			}
			strShow = strShow + "   from  仓储库存_业务主表 where 业务编号='6301' and    (状态='OP'  or 状态='CL') and upper(有无订单)='R' and ( "
				+ strShowFileds[0] + " like  '%" + Session["EventArg"].ToString().Replace("'", "''") + "%'";
			// SQL Server style 20 renders the date as year-month-day time text, so part of a date
			// can be matched with like.
			strShow = strShow + " or convert(char(19)," + strShowFileds[1] + ",20) like '%"
				+ Session["EventArg"].ToString().Replace("'", "''")
				+ "%'";

			// There are no wildcards here, so only a full status label matches: searching 已改库存
			// becomes CL and finds exactly that status.
			strShow = strShow + " or " + strShowFileds[2] + " like '" + Session["EventArg"].ToString().Replace("未改库存","OP").Replace("已改库存","CL").Replace("'", "''") + "')";

			DBZenberia dbhexie = new DBZenberia();
			dbhexie.ExecuteSelectCommand(strShow,"仓储库存_业务主表");
			ShowDataGrid(dbhexie.theDataSet.Tables["仓储库存_业务主表"]);
		}

		private void ShowFilterResult()
		{
			string strShow = "Select  " + strShowFileds[0];
			for (int i = 1; i <= strShowFileds.GetUpperBound(0); i++)
			{
				strShow = strShow + "," + strShowFileds[i];
			}

			// Here EventArg holds a whole condition, and the parentheses keep any OR in it inside
			// the fixed restrictions.
			strShow = strShow + "   from  仓储库存_业务主表  where 业务编号='6301' and   (状态='OP'  or 状态='CL') and upper(有无订单)='R' and (" + Session["EventArg"].ToString() + ")";
						
			DBZenberia dbhexie = new DBZenberia();
			dbhexie.ExecuteSelectCommand(strShow,"仓储库存_业务主表");
			ShowDataGrid(dbhexie.theDataSet.Tables["仓储库存_业务主表"]);
		}

		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
		{			
			//   获取 DataGrid 里边 被选中的行 的 编号
			int iItemIndex = DataGridPro1.GetFirstSelectedItemIndex();
			// A value of -1 means no row is selected, so the top frame is resubmitted with no
			// selection number.
			if (iItemIndex == -1)
			{
				Session.Remove("DataGridSelection");
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].purchasetext_top.action=\"purchasetext_top.aspx?SelectionNumber={*null*}\";\n "
																		+"parent.frames[\"frame_top\"].purchasetext_top.submit();");
				// The main frames are reset unless EventArg holds this exact marker value;
				// EventArg is cleared in either case.
				if (Session["EventArg"] == null || Session["EventArg"].ToString() != "Yes{************}")
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"purchasetext_main_topShow.aspx\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"purchasetext_main_downShow.aspx\"");				

				}
				Session["EventArg"] = null;

				return;
			}
			Session["EventArg"] = null;

			ViewState["RowNumber"] = iItemIndex;
			string strDataNumber;
			// The cell is found by looking up the document-number column's position in the grid
			// columns, not by a fixed index.
			int nColumn = UIUtil.GetIndex(DataGridPro1.theDataGrid.Columns,strShowFileds[0]);
			strDataNumber = DataGridPro1.theDataGrid.Items[iItemIndex].Cells[nColumn].Text;
			JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"purchasetext_main_topShow.aspx?strNumber=" + Server.UrlEncode(strDataNumber) + "\"");
			JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"purchasetext_main_downShow.aspx?strNumber=" + Server.UrlEncode(strDataNumber) + "\"");
			JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].purchasetext_top.action=\"purchasetext_top.aspx?SelectionNumber=" + Server.UrlEncode(strDataNumber) +"\";\n "
				+"parent.frames[\"frame_top\"].purchasetext_top.submit();");
			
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
			this.Init += new System.EventHandler(this.purchasetext_left_Init);

		}
		#endregion

		private void purchasetext_left_Init(object sender, System.EventArgs e)
		{

			// Only the alignment is limited to the first request. Columns are added again on every
			// request because dynamically added grid columns must exist before view state is
			// restored.
			if(!Page.IsPostBack)
				DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
			DataGridPro1.szColumnsWidth = "80,80,60";
			DataGridPro1.bAllowMultiSelection = false;
			strShowFileds = new string[3];
			strShowFileds[0] = "单据编号";
			strShowFileds[1] = "单据日期";
			strShowFileds[2] = "状态";
			BoundColumn bound;
			for (int i = 0; i <= strShowFileds.GetUpperBound(0); i++)
			{
				bound = new BoundColumn();
				bound.HeaderText = strShowFileds[i];
				bound.DataField = strShowFileds[i];
				if (i == 1)
				{
					// {0:d} shows only the short date and drops the time.
					bound.DataFormatString = "{0:d}";
				}
				DataGridPro1.theDataGrid.Columns.Add(bound);
			}		
		}

		private void DataGridPro1_ItemDataBound(object sender, DataGridItemEventArgs e)
		{

			// Header rows also pass through here, but their third cell reads 状态, so they are left
			// unchanged.
			TableCell tc=((TableRow)e.Item).Cells[2];
			if(tc.Text.Trim()=="OP")
				tc.Text="未改库存";
			if(tc.Text.Trim()=="CL")
				tc.Text="已改库存";

		}
		
		private void ShowAll()
		{
			string strDataShow = "Select  " + strShowFileds[0];
			for (int i=1; i<=strShowFileds.GetUpperBound(0); i++)
			{
				strDataShow = strDataShow + "," + strShowFileds[i];
			}
			strDataShow = strDataShow + "   from  仓储库存_业务主表  where 业务编号='6301' and   (状态='OP'  or 状态='CL') and upper(有无订单)='R'";
			DBZenberia dbhexie = new DBZenberia();
			dbhexie.ExecuteSelectCommand(strDataShow, "仓储库存_业务主表");
			ShowDataGrid(dbhexie.theDataSet.Tables["仓储库存_业务主表"]);
		}
		private void ShowDataGrid(DataTable DT)
		{
			DataGridPro1.DataSource = DT;
			DataGridPro1.DataBind();
		}
	}
}
