/*
 * Lists inventory header records with business code OBS in a selectable grid and drives the
 * sibling frames from the chosen row. Init builds three bound columns and Load fills the grid. On
 * the first request the grid gets a zero-row query, and later requests run whichever query
 * Session["Event"] names, reading its text from Session["EventArg"]. Selecting a row points the
 * frame_main_top and frame_main_down pages at that record number and resubmits the create_top form
 * in frame_top. Each query result goes through ShowDataGrid, where ItemDataBound swaps the stored
 * status codes for display labels.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;
using DataTransformService;

namespace brametra.Quality.Productiontask
{
	public class create_left : System.Web.UI.Page
	{
		protected DataGridPro DataGridPro1;		
		/// <summary>
		/// Holds the three column names while Init builds the grid; afterwards entries 0 and 1 hold
		/// aliased select forms, while entry 2 is still the plain status column name used by
		/// ShowSearchResult.
		/// </summary>
		protected string[] strShowFields;

		//填充grid
		private void ShowDataGrid (DataTable DT)
		{
			 // Binding raises ItemDataBound for each row, so status codes are relabelled here.
			 DataGridPro1.DataSource= DT;
			 DataGridPro1.DataBind();
		}

		//选择一行
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
		{			
			string strKeyNumber;

			int iRowindex;
			// -1 means no row is selected.
			iRowindex = DataGridPro1.GetFirstSelectedItemIndex();
			
			if (iRowindex == -1)
			{
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].create_top.action=\"create_top.aspx?SelectionNumber={*null*}\";\n parent.frames[\"frame_top\"].create_top.submit();");
				// The marker value in Session["EventArg"] suppresses resetting the two main
				// frames; EventArg is cleared on both branches so the marker affects only one
				// selection event.
				if (Session["EventArg"] ==null || Session["EventArg"].ToString()!="@@@###***@@@")
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"create_main_topShow.aspx\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"create_main_downShow.aspx\"");
				}
				Session["EventArg"] =null;
			}
			else
			{	
				Session["EventArg"] =null;
				// Stores the selected index in ViewState for later postbacks.
				ViewState["RowNumber"] = iRowindex;
				int iKey;

				//得到报废单号
				iKey = UIUtil.GetIndex(DataGridPro1.theDataGrid.Columns, "报废单号");
				// The key column is found by its header text rather than a fixed position, so it
				// still resolves if the column order changes.
				strKeyNumber = DataGridPro1.theDataGrid.Items[iRowindex].Cells[iKey].Text;
				
				//向数据细表传送参数
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"create_main_topShow.aspx?strNumber="+Server.UrlEncode(strKeyNumber)+"\"");
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"create_main_downShow.aspx?strNumber="+Server.UrlEncode(strKeyNumber)+"\"");
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].create_top.action=\"create_top.aspx?SelectionNumber="+ Server.UrlEncode(strKeyNumber)+"\";\n parent.frames[\"frame_top\"].create_top.submit();");			
			}
		}

		//初始化显示记录
		private void DataGridPro_Init()
		{
			
			string SQL;
			// TOP 0 returns the column schema with no rows, so the first view shows an empty grid
			// with its headers.
			SQL = " SELECT DISTINCT  top 0  仓储库存_业务主表.单据编号 as 报废单号 ,仓储库存_业务主表.单据日期 as 报废日期 ,仓储库存_业务主表.业务编号 ,仓储库存_业务主表.业务单位 ,仓储库存_业务主表.状态";
			SQL += " FROM 仓储库存_业务主表 ,仓储库存_业务子表";
			SQL += " WHERE ( 仓储库存_业务子表.业务编号 = 仓储库存_业务主表.业务编号 )  and ( 仓储库存_业务子表.单据编号 = 仓储库存_业务主表.单据编号 ) ";
			SQL += " and ( 仓储库存_业务主表.业务编号 = 'OBS' ) and   ( upper(仓储库存_业务主表.有无订单) in ( 'R','S' ) ) and  ( 仓储库存_业务主表.状态 in ( 'OP','CL' ) ) ";
			SQL += " and  ( coalesce(仓储库存_业务子表.工序名称,'') = '' ) and  ( 仓储库存_业务主表.反冲类型 <> 'B' )  ORDER BY 仓储库存_业务主表.单据编号  ASC  ";
		
			DBZenberia DB = new DBZenberia();
			DB.ExecuteSelectCommand(SQL, "仓储库存_业务主表");
			ShowDataGrid(DB.theDataSet.Tables["仓储库存_业务主表"]);
		}

		//显示记录
		private void ShowAll()
		{
			string SQL;
			SQL = " SELECT DISTINCT   仓储库存_业务主表.单据编号 as 报废单号 ,仓储库存_业务主表.单据日期 as 报废日期 ,仓储库存_业务主表.业务编号 ,仓储库存_业务主表.业务单位 ,仓储库存_业务主表.状态";
			SQL += " FROM 仓储库存_业务主表 ,仓储库存_业务子表";
			SQL += " WHERE ( 仓储库存_业务子表.业务编号 = 仓储库存_业务主表.业务编号 )  and ( 仓储库存_业务子表.单据编号 = 仓储库存_业务主表.单据编号 ) ";
			SQL += " and ( 仓储库存_业务主表.业务编号 = 'OBS' ) and   ( upper(仓储库存_业务主表.有无订单) in ( 'R','S' ) ) and  ( 仓储库存_业务主表.状态 in ( 'OP','CL' ) ) ";
			SQL += " and  ( coalesce(仓储库存_业务子表.工序名称,'') = '' ) and  ( 仓储库存_业务主表.反冲类型 <> 'B' )  ORDER BY 仓储库存_业务主表.单据编号  ASC  ";
			DBZenberia DB = new DBZenberia();
			DB.ExecuteSelectCommand(SQL, "仓储库存_业务主表");
			ShowDataGrid(DB.theDataSet.Tables["仓储库存_业务主表"]);
			
		}

		//查找记录
		private void ShowSearchResult()
		{
			string SQL;
			SQL = " SELECT DISTINCT   仓储库存_业务主表.单据编号 as 报废单号 ,仓储库存_业务主表.单据日期 as 报废日期 ,仓储库存_业务主表.业务编号 ,仓储库存_业务主表.业务单位 ,仓储库存_业务主表.状态";
			SQL += " FROM 仓储库存_业务主表 ,仓储库存_业务子表";
			SQL += " WHERE ( 仓储库存_业务子表.业务编号 = 仓储库存_业务主表.业务编号 )  and ( 仓储库存_业务子表.单据编号 = 仓储库存_业务主表.单据编号 ) ";
			SQL += " and ( 仓储库存_业务主表.业务编号 = 'OBS' ) and   ( upper(仓储库存_业务主表.有无订单) in ( 'R','S' ) ) and  ( 仓储库存_业务主表.状态 in ( 'OP','CL' ) ) ";
			SQL += " and  ( coalesce(仓储库存_业务子表.工序名称,'') = '' ) and  ( 仓储库存_业务主表.反冲类型 <> 'B' ) ";
			// Each user-text fragment doubles single quotes before it is placed in the literal;
			// this fragment matches the text as a substring of the record number.
			SQL += " and  (仓储库存_业务主表.单据编号 like  '%" + Session["EventArg"].ToString().Replace("'","''")+"%'";
			// Style 20 formats the date as yyyy-mm-dd hh:mi:ss, so partial input such as a year or
			// month matches as a substring.
			SQL += " or convert(char(19),仓储库存_业务主表.单据日期,20) like '%" + Session["EventArg"].ToString().Replace("'","''")+"%' ";
			// The status match has no wildcards, and display labels are turned back into stored
			// codes first; for example, input 已改库存 becomes like 'CL'.
			SQL += " or 仓储库存_业务主表." + strShowFields[2] + " like '" + Session["EventArg"].ToString().Replace("未改库存","OP").Replace("已改库存","CL").Replace("'","''") + "')";
				
			SQL += " ORDER BY 仓储库存_业务主表.单据编号  ASC " ;
			DBZenberia DB = new DBZenberia();
			DB.ExecuteSelectCommand(SQL, "仓储库存_业务主表");
			ShowDataGrid(DB.theDataSet.Tables["仓储库存_业务主表"]);
		}

		//过滤记录
		private void ShowFilterResult()
		{
			string SQL;
			SQL = " SELECT DISTINCT   仓储库存_业务主表.单据编号 as 报废单号 ,仓储库存_业务主表.单据日期 as 报废日期 ,仓储库存_业务主表.业务编号 ,仓储库存_业务主表.业务单位 ,仓储库存_业务主表.状态";
			SQL += " FROM 仓储库存_业务主表 ,仓储库存_业务子表";
			SQL += " WHERE ( 仓储库存_业务子表.业务编号 = 仓储库存_业务主表.业务编号 )  and ( 仓储库存_业务子表.单据编号 = 仓储库存_业务主表.单据编号 ) ";
			SQL += " and ( 仓储库存_业务主表.业务编号 = 'OBS' ) and   ( upper(仓储库存_业务主表.有无订单) in ( 'R','S' ) ) and  ( 仓储库存_业务主表.状态 in ( 'OP','CL' ) ) ";
			// The DB object is created before the SQL is finished so ParameterizeFilter can attach
			// parameters to its select command.
			DBZenberia DB = new DBZenberia();
			// The filter text uses the grid's alias names, which a WHERE clause cannot reference,
			// so they are rewritten to the underlying column names; for example, 报废单号 becomes
			// 单据编号.
			SQL += " and  ( coalesce(仓储库存_业务子表.工序名称,'') = '' ) and  ( 仓储库存_业务主表.反冲类型 <> 'B')  and (" + DBUtil.ParameterizeFilter(Session["EventArg"].ToString(), DB.theSqlSelectCommand).Replace("报废单号","单据编号").Replace("报废日期","单据日期") + ")";
			SQL += " ORDER BY 仓储库存_业务主表.单据编号  ASC " ;
			DB.ExecuteSelectCommand(SQL, "仓储库存_业务主表");
			ShowDataGrid(DB.theDataSet.Tables["仓储库存_业务主表"]);
		}

		private void DataGridPro1_ItemDataBound(object sender, DataGridItemEventArgs e)
		{

			// Cell 2 is the status column. The header cell reads 状态, so it matches neither code
			// and keeps its text.
			TableCell statusCell = ((System.Web.UI.WebControls.TableRow)(e.Item)).Cells[2];

			if (statusCell.Text.Trim().Equals("OP"))
			{
				statusCell.Text = "未改库存";
			}
			if (statusCell.Text.Trim().Equals("CL"))
			{
				statusCell.Text = "已改库存";
			}		
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// The handler is attached on every request, including postbacks, so that each bind is
			// relabelled.
			DataGridPro1.theDataGrid.ItemDataBound += new DataGridItemEventHandler(DataGridPro1_ItemDataBound);			
			
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				//防止直接在浏览其页面直接执行操作
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");	
				// Response.End stops the rest of the page from running after the redirect.
				Response.End();
				return;
			}

			if (! Page.IsPostBack)
			{
				//初始化载入记录
				DataGridPro_Init();
			}
			
			
			//选择一行
			DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			// The event name is cleared after the matching query runs, so each requested query
			// runs only once. An unrecognised value is left in the session.
			if (Session["Event"]!=null)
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
						Session["Event"]=null ;					
						break;
						
				}
			}
				
		}

		#region Web Form Designer generated code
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
			this.Init += new System.EventHandler(this.create_left_Init);

		}
		#endregion


		private void create_left_Init(object sender, System.EventArgs e)
		{
			if (! Page.IsPostBack)
			{
				DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
			}

			// Widths are given in the same order as the three columns built below.
			DataGridPro1.szColumnsWidth = "80,120,60";
			DataGridPro1.bAllowMultiSelection = false;
			//定义明细表头

			strShowFields = new string[3];
			strShowFields[0] = "报废单号";
			strShowFields[1] = "报废日期";
			strShowFields[2] = "状态";

			int iFieldsIndex;
			//向明细数据绑定表头及设置显示表头			
			for(iFieldsIndex=0; iFieldsIndex<=strShowFields.GetUpperBound(0);iFieldsIndex++)
			{
				
				// Create the field as a BoundColumn and set its properties.
				BoundColumn TempColumn = new BoundColumn();
				TempColumn.HeaderText = strShowFields[iFieldsIndex];
				// DataField must equal the result column alias, so the queries alias their columns
				// to these names.
				TempColumn.DataField = strShowFields[iFieldsIndex];
	
				// Add the field to the Columns collection of the DataGrid.
				DataGridPro1.theDataGrid.Columns.Add(TempColumn);			
			}

			//设定数据副本表头
			strShowFields[0] = "单据编号 as 报废单号";
			// Entry 2 is left as 状态, so the search query can still use it as a plain column name.
			strShowFields[1] = "单据日期 as 报废日期";
		}


		
	}
}
