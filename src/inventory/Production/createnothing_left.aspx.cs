/*
 * Lists the 仓储库存_业务主表 documents with business code 8101, 有无订单='S' and status OP or CL in a
 * single-select grid of number, date and status. The Init handler builds the grid columns from
 * strShowFileds, and every query uses the same array as its select list, so the order of the three
 * names matters. Page_Load reads Session["Event"] to show the full list, a search on
 * Session["EventArg"], or a filter whose condition is EventArg itself, then clears the event.
 * Selecting a row loads the show pages for that number and posts it to the toolbar frame.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra;
using brametra.CustomControl;
using System.Data.SqlClient;

namespace brametra.inventory.Production
{
	// createnothing_left: the list of 领料单(无订单) (business 8101), written after untreadnothing_left (business 8102).
	public class createnothing_left : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Serves both as the grid column DataFields and as the SELECT list; it is filled in
		/// createnothing_left_Init, which runs before Page_Load.
		/// </summary>
		protected string[] strShowFileds;	

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
			//和DataGridPro1的ItemDataBound事件关联，使显示的时候对"CL","OP"两个状态进行替换
			DataGridPro1.theDataGrid.ItemDataBound += new System.Web.UI.WebControls.DataGridItemEventHandler(DataGridPro1_ItemDataBound);
			// Only the first request loads the full list here; later loads rebind only when one of
			// the events below asks for it.
			if (!Page.IsPostBack)
			{
				ShowAll();
			}
			//和DataGridPro1的事件关联
			DataGridPro1.functionSelectedIndexChangedEventHandler += new CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			//查询或筛选后显示
			if(Session["Event"] != null)
			{
				switch(Session["Event"].ToString())
				{
					// Each case clears the event after running so the query is not repeated on the
					// next load.
					case "ShowAll":
						ShowAll();///全部显示
						Session["Event"]=null;
						break;
					case "Search":
						ShowSearchResult();//模糊查询
						Session["Event"]=null;
						break;
					case "Filter":
						ShowFilterResult();//筛选
						Session["Event"]=null;
						break;
				}
			}
		}

		private void ShowSearchResult()
		{
			string sqlText="Select  " + strShowFileds[0];  //存入查询字符串
			for(int i=1;i<=strShowFileds.GetUpperBound(0);i++)
			{
				sqlText += "," + strShowFileds[i];
			}
			// The search word matches the number as a substring, or the date written by convert
			// style 20 as yyyy-mm-dd hh:mi:ss, or the status. For the status, the shown labels are
			// turned back into codes (未改库存 becomes OP), and that comparison has no wildcards.
			string strKey = Session["EventArg"].ToString().Replace("'","''");
			sqlText += "   from  仓储库存_业务主表 where 业务编号='8101' and  有无订单='S' and     (状态='OP' or 状态='CL')   and  (";
			sqlText += strShowFileds[0]+ " like  '%" + strKey + "%'";
			sqlText += " or convert(char(19)," +strShowFileds[1]+",20) like '%" + strKey + "%'";
			sqlText += " or " +strShowFileds[2]+ " like '" + strKey.Replace("未改库存","OP").Replace("已改库存","CL") + "'";
			sqlText += ")" ;
			DBZenberia dbh = new DBZenberia();
			dbh.ExecuteSelectCommand(sqlText,"仓储库存_业务主表");
			ShowDataGrid(dbh.theDataSet.Tables["仓储库存_业务主表"]);
		}
		private void ShowFilterResult()
		{
			string sqlText="Select  " + strShowFileds[0];   //存储查询字符串
			for(int i=1;i<=strShowFileds.GetUpperBound(0);i++)
			{
				sqlText += "," + strShowFileds[i];
			}
			// EventArg is used as a complete SQL condition, wrapped in parentheses so any OR in it
			// stays inside the fixed restrictions.
			sqlText += "   from  仓储库存_业务主表  where 业务编号='8101' and  有无订单='S' and   (状态='OP' or 状态='CL')  and (" + Session["EventArg"].ToString() + ")";
			DBZenberia dbh = new DBZenberia();
			dbh.ExecuteSelectCommand(sqlText,"仓储库存_业务主表");
			ShowDataGrid(dbh.theDataSet.Tables["仓储库存_业务主表"]);
		}
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[]  arr_bSelection, int iMouseClickedRowIndex)
		{
			string strNumber;//单据编号
			// Multi-selection is off, so the first selected index is the only one; -1 means the
			// row was deselected.
			int nRowIndex = DataGridPro1.GetFirstSelectedItemIndex();
			if(nRowIndex == -1)
			{
				Session.Remove("DataGridSelection");
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].createnothing_top.action=\"createnothing_top.aspx?SelectionNumber={*null*}\";\n parent.frames[\"frame_top\"].createnothing_top.submit();");
				// When EventArg holds the Yes{************} marker, the main frames are left as
				// they are; otherwise they are reset to empty show pages. EventArg is cleared
				// either way, so the marker applies only once.
				if(Session["EventArg"]== null || Session["EventArg"].ToString() != "Yes{************}")
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"createnothing_main_topShow.aspx\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"createnothing_main_downShow.aspx\"");
				}
				Session["EventArg"] =null;
				return;
			}
			else
			{
				Session["EventArg"]= null;
				int nColIndex=UIUtil.GetIndex(DataGridPro1.theDataGrid.Columns,strShowFileds[0]);
				// The number is the rendered text of the 单据编号 cell, found through UIUtil.GetIndex
				// by that name.
				strNumber=((TableRow)DataGridPro1.theDataGrid.Items[nRowIndex]).Cells[nColIndex].Text;
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"createnothing_main_topShow.aspx?strNumber=" + Server.UrlEncode(strNumber) + "\"");
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"createnothing_main_downShow.aspx?strNumber=" + Server.UrlEncode(strNumber) + "\"");
				// Also posts the number to the toolbar frame as SelectionNumber.
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].createnothing_top.action=\"createnothing_top.aspx?SelectionNumber=" + Server.UrlEncode(strNumber) + "\";\n parent.frames[\"frame_top\"].createnothing_top.submit();");
			}
		}

		private void DataGridPro1_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
			// Cells[2] is the status column because strShowFileds puts 状态 third; only the shown
			// text changes.
			TableCell cell=e.Item.Cells[2];
			if(cell.Text.Trim()=="OP")
				cell.Text="未改库存";
			if(cell.Text.Trim()=="CL")
				cell.Text="已改库存";
		}
		/// <summary>
		/// 全部显示
		/// </summary>
		private void ShowAll()
		{
			string sqlText="Select  " + strShowFileds[0];  //存入查询字符串
			for(int i=1;i<=strShowFileds.GetUpperBound(0);i++)
			{
				sqlText += "," + strShowFileds[i];
			}
			sqlText += "   from  仓储库存_业务主表  where 业务编号='8101' and  有无订单='S' and     (状态='OP' or 状态='CL')  ";
			DBZenberia dbh = new DBZenberia();
			dbh.ExecuteSelectCommand(sqlText,"仓储库存_业务主表");
			ShowDataGrid(dbh.theDataSet.Tables["仓储库存_业务主表"]);
		}
		private void ShowDataGrid(System.Data.DataTable DT)
		{
			DataGridPro1.DataSource=DT;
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
			this.Init += new System.EventHandler(this.createnothing_left_Init);
		}
		#endregion

		private void createnothing_left_Init(object sender, System.EventArgs e)
		{
			if (!Page.IsPostBack)
			{
				// Align is set only on the first request; the settings and columns below are
				// applied on every request, postbacks included.
				DataGridPro1.Align=DataGridPro.GridAlign.Full;
			}
			DataGridPro1.szColumnsWidth="80,80,60";
			DataGridPro1.bAllowMultiSelection=false;
				
			strShowFileds=new string[3];
			strShowFileds[0]="单据编号";
			strShowFileds[1]="单据日期";
			strShowFileds[2]="状态";
			for(int i=0;i<=strShowFileds.GetUpperBound(0);i++)
			{
				BoundColumn bc=new BoundColumn();
				bc.HeaderText=strShowFileds[i];
				bc.DataField=strShowFileds[i];
				// Only the date column gets {0:d}, the short date pattern of the current culture.
				if(i==1)
					bc.DataFormatString="{0:d}";
				DataGridPro1.theDataGrid.Columns.Add(bc);
			}
		}
	}
}
