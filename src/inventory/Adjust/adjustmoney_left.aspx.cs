/*
 * Runs the left-frame list of ADJI adjustment documents in status OP or CL, read from 仓储库存_调整主表
 * into a single-select DataGridPro. The Init handler fills strShowFileds and builds the grid
 * columns from it before Page_Load uses the same array to build every SELECT. Page_Load shows all
 * rows on first load, then reacts to Session["Event"] (ShowAll, Search, Filter) and clears it.
 * Selecting a row loads that document's show pages into the two main frames, and clearing the
 * selection blanks them.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;

namespace brametra.inventory.Adjust
{
	/// <summary>
	/// adjustmoney_left 的摘要说明。
	/// </summary>
	public class adjustmoney_left : System.Web.UI.Page
	{
		/// <summary>
		/// strShowFileds is filled in the Init handler: index 0 is the document number column and
		/// index 1 the date column. The select lists, the search conditions and the selected-row
		/// lookup all depend on this order.
		/// </summary>
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		protected string[] strShowFileds;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"] == null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath +"/PleaseLogin.aspx");
				Response.End();
				return;
			}

			// On first load the full list is bound. On postbacks the grid only rebinds when an
			// Event below asks for it.
			if (!Page.IsPostBack)
			{
				ShowAll();
			}

			//
			// Assign event handler to respond to row selections    
			//
			DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);

			// Each recognised event rebinds the grid and then sets Session["Event"] to null, so
			// the same refresh does not repeat on the next postback.
			if (Session["Event"] != null)
			{
				if (Session["Event"].ToString() == "ShowAll")
				{	
					ShowAll();
					Session["Event"] = null;
					return;
				}
				if (Session["Event"].ToString() == "Search")
				{	ShowSearchResult();
					Session["Event"] = null;
					return;
				}
				if (Session["Event"].ToString() == "Filter")
				{	ShowFilterResult();
					Session["Event"] = null;
					return;
				}

			}

		}
		/// <summary>
		/// Session["EventArg"] holds the search text, with its single quotes doubled. A row matches
		/// when the text appears anywhere in its document number or in its formatted date; for
		/// example, 12 matches number X120 as well as any date whose text contains 12.
		/// </summary>
		private void ShowSearchResult()
		{
			string strSql="Select  " + strShowFileds[0];
			for(int i=1;i<=strShowFileds.GetUpperBound(0);i++)
			{
				strSql = strSql + "," + strShowFileds[i];
			}
			strSql = strSql + "   from  仓储库存_调整主表"
				+ " where 业务编号='ADJI'    and     (状态='OP' or 状态='CL')   and  ("
				+ strShowFileds[0] + " like  '%" + Session["EventArg"].ToString().Replace("'","''") + "%'";
			// SQL Server's convert style 20 turns the date into yyyy-mm-dd hh:mi:ss text, so the
			// LIKE pattern is compared against that layout and not the grid's short-date display.
			strSql = strSql + " or convert(char(19)," + strShowFileds[1] + ",20) like '%" + Session["EventArg"].ToString().Replace("'","''") + "%'";
			strSql = strSql + ")";
			DBZenberia dbhexie = new DBZenberia();
			dbhexie.ExecuteSelectCommand(strSql,"仓储库存_调整主表");
			ShowDataGrid(dbhexie.theDataSet.Tables["仓储库存_调整主表"]);
		}


		/// <summary>
		/// Session["EventArg"] is appended whole inside parentheses, so it has to be a complete
		/// boolean SQL condition over the table's columns.
		/// </summary>
		private void ShowFilterResult()
		{
			string strSql="Select  " + strShowFileds[0];
			for(int i=1;i<=strShowFileds.GetUpperBound(0);i++)
			{
				strSql = strSql + "," + strShowFileds[i];
			}
			strSql = strSql + "   from  仓储库存_调整主表"
				+ "  where 业务编号='ADJI'   and   (状态='OP' or 状态='CL')  and (" 
				+ Session["EventArg"].ToString() + ")";
			DBZenberia dbhexie = new DBZenberia();
			dbhexie.ExecuteSelectCommand(strSql,"仓储库存_调整主表");
			ShowDataGrid(dbhexie.theDataSet.Tables["仓储库存_调整主表"]);

		}

		/// <summary>
		/// Only the first selected row is used, which matches bAllowMultiSelection being false. The
		/// chosen number is passed URL-encoded to the show pages.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			string m_strID;
			
			int iFirstSelectedItemIndex = DataGridPro1.GetFirstSelectedItemIndex();
			// An index of -1 means nothing is selected. The stored selection is removed, and
			// unless EventArg carries one particular marker value, both main frames are reset to
			// their empty show pages.
			if ( iFirstSelectedItemIndex == -1 )
			{
				Session.Remove("DataGridSelection");
				if (Session["EventArg"] == null || Session["EventArg"].ToString() != "Yes{************}")
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"adjustmoney_main_topShow.aspx\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"adjustmoney_main_downShow.aspx\"");
				}
				Session["EventArg"] = null;
				return;
			}
			Session["EventArg"] = null;
			// The cell is found by the column whose name is strShowFileds[0], not by a fixed
			// position, so the lookup keeps working if the grid's column order changes.
			int iIndex=UIUtil.GetIndex(DataGridPro1.theDataGrid.Columns,strShowFileds[0]);
			m_strID = DataGridPro1.theDataGrid.Items[iFirstSelectedItemIndex].Cells[iIndex].Text;
			JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\""
				+ "adjustmoney_main_topShow.aspx?strNumber=" + Server.UrlEncode(m_strID) + "\"");
			JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\""
				+ "adjustmoney_main_downShow.aspx?strNumber=" + Server.UrlEncode(m_strID) + "\"");
			
		}

		//显示所有    
		private void ShowAll()
		{
			string strSql="Select  " + strShowFileds[0];
			for(int i=1;i<=strShowFileds.GetUpperBound(0);i++)
			{
				strSql = strSql + "," + strShowFileds[i];
			}
			strSql = strSql + "   from  仓储库存_调整主表"
				+ "  where 业务编号='ADJI'  and  (状态='OP' or 状态='CL')  ";
			DBZenberia dbhexie = new DBZenberia();
			dbhexie.ExecuteSelectCommand(strSql,"仓储库存_调整主表");
			ShowDataGrid(dbhexie.theDataSet.Tables["仓储库存_调整主表"]);
		}

		private void ShowDataGrid(DataTable DT)
		{
			DataGridPro1.DataSource=DT;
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
			this.Init += new System.EventHandler(this.adjustmoney_left_Init);

		}
		#endregion
	

		/// <summary>
		/// Init runs before Page_Load, so strShowFileds is ready for ShowAll. Columns are added on
		/// every request, postbacks included.
		/// </summary>
		private void adjustmoney_left_Init(object sender, System.EventArgs e)
		{
			if (!Page.IsPostBack)
			{	DataGridPro1.Align = DataGridPro.GridAlign.Full;
			}	

			// The two widths pair with the two columns in order: 80 for the document number and
			// 120 for the date.
			DataGridPro1.szColumnsWidth="80,120";
			DataGridPro1.bAllowMultiSelection=false;
		
			strShowFileds=new string[2];
			strShowFileds[0]="单据编号";
			strShowFileds[1]="验收日期";
		
			//动态添加列
			for(int iI = 0;iI<=strShowFileds.GetUpperBound(0);iI++)
			{
				BoundColumn col=new BoundColumn();
				col.HeaderText=strShowFileds[iI];
				col.DataField=strShowFileds[iI];
				// Only the date column (index 1) gets {0:d}, which shows a short date without the
				// time.
				if (iI==1)
					col.DataFormatString="{0:d}";
				DataGridPro1.theDataGrid.Columns.Add(col);
			}//Add Column
		}
	}
}
