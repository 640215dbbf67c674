/*
 * Shows the list of adjustment records in the left frame and drives the other frames from the
 * selected row. Every query selects the three names in strShowFileds, and it keeps only rows with
 * 业务编号 TFO, 反冲类型 A and status OP or CL. createborrow_left_Init fills that array and builds the
 * matching grid columns before Page_Load runs. Page_Load shows all rows on the first request. It
 * then runs one pending Session "Event" set by other pages ("ShowAll", "Search" or "Filter"),
 * reading its text from "EventArg". Selecting a row uses script to repoint the top and main frames
 * at the record's number.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using brametra.CustomControl;

namespace brametra.inventory.Adjust
{
	/// <summary>
	/// createborrow_left 的摘要说明。
	/// </summary>
	public class createborrow_left : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Holds the select list, column headers and data fields; index 0 is the record number used
		/// when a row is selected.
		/// </summary>
		protected string [] strShowFileds;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}

			// Wired before ShowAll so the very first binding already maps status codes to labels.
			DataGridPro1.theDataGrid.ItemDataBound += new System.Web.UI.WebControls.DataGridItemEventHandler(this.DataGridPro1_ItemDataBound);

			if (!Page.IsPostBack)
			{
				this.ShowAll();
			}
		
			DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);

			// Runs after the first-load ShowAll, so a pending event on a first request binds twice
			// and the event's result is what shows; each case clears Event so it runs once.
			if (Session["Event"]!=null) 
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
			


		#region 展现数据
		void ShowSearchResult()
		{
			string strCommand;
			int iCounter;

			strCommand = "Select  "+strShowFileds[0];
			for (iCounter=1; iCounter<=strShowFileds.GetUpperBound(0); iCounter++)
				strCommand = strCommand+","+strShowFileds[iCounter];
			// The search text is matched with LIKE against the number and the date, formatted by
			// CONVERT style 20. It is also compared with status after labels become codes, so
			// "已改库存" matches status 'CL'; quotes are doubled each time.
			strCommand = strCommand + "   from  仓储库存_业务主表 where 业务编号='TFO' and  反冲类型='A'   and     (状态='OP' or 状态='CL')   and  (";
			strCommand = strCommand + strShowFileds[0]+" like  '%"+Session["EventArg"].ToString().Replace("'","''")+"%'";
			strCommand = strCommand + " or convert(char(19),"+strShowFileds[1]+",20) like '%"+Session["EventArg"].ToString().Replace("'","''")+"%'";
			strCommand = strCommand + " or "+strShowFileds[2]+" like '"+Session["EventArg"].ToString().Replace("未改库存","OP").Replace("已改库存","CL").Replace("'","''")+"'";
			strCommand = strCommand + ")";

			DBZenberia oDBZenberia = new DBZenberia();
			oDBZenberia.ExecuteSelectCommand(strCommand,"仓储库存_业务主表");
			
			ShowDataGrid(oDBZenberia.theDataSet.Tables["仓储库存_业务主表"]);
		}

		void ShowFilterResult()
		{
			string strCommand;
			int iCounter;

			strCommand = "Select  "+strShowFileds[0];
			for (iCounter=1; iCounter<=strShowFileds.GetUpperBound(0); iCounter++)
				strCommand = strCommand+","+strShowFileds[iCounter];

			DBZenberia oDBZenberia = new DBZenberia();
			// The filter clause becomes a parameterized fragment on the DBZenberia select command.
			// The parentheses keep its OR terms from mixing with the fixed conditions.
			strCommand =strCommand+"   from  仓储库存_业务主表  where 业务编号='TFO' and  反冲类型='A'  and   (状态='OP' or 状态='CL')  and ("+DBUtil.ParameterizeFilter(Session["EventArg"].ToString(),oDBZenberia.theSqlSelectCommand)+")";

			oDBZenberia.ExecuteSelectCommand(strCommand,"仓储库存_业务主表");
			
			ShowDataGrid(oDBZenberia.theDataSet.Tables["仓储库存_业务主表"]);
		}
		#endregion

		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			// -1 means no row is selected.
			int i = DataGridPro1.GetFirstSelectedItemIndex();
			if (i == -1)
			{
				//没有数据行被选中
				Session.Remove("DataGridSelection");
				// Posts the top frame's form with a SelectionNumber meaning nothing is selected.
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].createborrow_top.action=\"createborrow_top.aspx?SelectionNumber={*null*}\";\n parent.frames[\"frame_top\"].createborrow_top.submit();");
				
				// The main frames are reset to their empty views unless EventArg holds this exact
				// marker; EventArg is cleared on both paths.
				if (Session["EventArg"] == null || Session["EventArg"].ToString() != "Yes{************}")
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"createborrow_main_topShow.aspx\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"createborrow_main_downShow.aspx\"");
				}

				Session["EventArg"] = null;
				return;
			}
			Session["EventArg"] = null;

			// Finds the number column by header text, then URL-encodes that cell's text into all
			// three frame addresses.
			int Index = UIUtil.GetIndex(DataGridPro1.theDataGrid.Columns, strShowFileds[0]);

			string strNumber = DataGridPro1.theDataGrid.Items[i].Cells[Index].Text;
			JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"createborrow_main_topShow.aspx?strNumber="+Server.UrlEncode(strNumber)+"\"");
			JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"createborrow_main_downShow.aspx?strNumber="+Server.UrlEncode(strNumber)+"\"");
			JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].createborrow_top.action=\"createborrow_top.aspx?SelectionNumber="+Server.UrlEncode(strNumber)+"\";\n parent.frames[\"frame_top\"].createborrow_top.submit();");
		}

		private void DataGridPro1_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			// Cell 2 is the status column; only the displayed text changes, and the bound data
			// keeps OP and CL.
			TableCell tc = e.Item.Cells[2];
			if (tc.Text.Trim() == "OP")
			{
				tc.Text = "未改库存";
			}
			if (tc.Text.Trim() == "CL")
			{
				tc.Text = "已改库存";
			}

		}

		void ShowAll()
		{
			string strCommand;
			int iCounter;
			
			strCommand = "Select  "+strShowFileds[0];
			for (iCounter=1; iCounter<=strShowFileds.GetUpperBound(0); iCounter++)
				strCommand = strCommand+","+strShowFileds[iCounter];

			strCommand =strCommand+"   from  仓储库存_业务主表  where 业务编号='TFO'  and  反冲类型='A'   and  (状态='OP' or 状态='CL')  ";

			DBZenberia oDBZenberia = new DBZenberia();
			oDBZenberia.ExecuteSelectCommand(strCommand,"仓储库存_业务主表");
			ShowDataGrid(oDBZenberia.theDataSet.Tables["仓储库存_业务主表"]);
		}

		void ShowDataGrid(DataTable DT)
		{
			DataGridPro1.DataSource = DT;
			this.DataGridPro1.DataBind();		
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
			this.Init += new System.EventHandler(this.createborrow_left_Init);
		}
		#endregion

		/// <summary>
		/// createborrow_left_Init
		/// </summary>
		private void createborrow_left_Init(object sender, EventArgs e)
		{
			// Columns are rebuilt on every request because every query and binding reads
			// strShowFileds, while the alignment is set only on the first request.
			if (!Page.IsPostBack)
				DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;

			DataGridPro1.szColumnsWidth = "80,80,60";
			DataGridPro1.bAllowMultiSelection = false;

			strShowFileds = new string[3];
			strShowFileds[0] = "单据编号";
			strShowFileds[1] = "单据日期";
			strShowFileds[2] = "状态";
			for (int i=0; i<=strShowFileds.GetUpperBound(0); i++)
			{
				BoundColumn column = new BoundColumn();
				column.HeaderText = strShowFileds[i];
				column.DataField = strShowFileds[i];
				if (i==1)
					column.DataFormatString="{0:d}";
				this.DataGridPro1.theDataGrid.Columns.Add(column);
			}
		}
	}
}
