/*
 * Shows the records list frame: the number, date and status columns of business records matching
 * fixed conditions on 业务编号, 有无订单 and 状态. Init defines the grid columns on every request, and
 * Page_Load binds all rows on first load. Page_Load also runs a refresh when another page has left
 * "ShowAll", "Search" or "Filter" in Session["Event"], with the search text or filter clause in
 * Session["EventArg"]. Selecting a row reloads the two main frames and resubmits the top frame's
 * form with the selected number, URL-encoded.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.inventory.Production
{
	public class createhave_left : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Set in Init. The order matters: index 0 is the number used as the selection key, 1 is
		/// the date and 2 is the status, whose cell ItemDataBound relabels.
		/// </summary>
		protected string[] strShowFileds;
	
		private void Page_Load(object sender, System.EventArgs e)
		{	
			if ( Session["uid"] == null || Session["uid"].ToString() == "" )
			{
				Response.Redirect( Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
			// Event handlers are not kept between requests, so both grid handlers are attached on
			// every load.
			DataGridPro1.theDataGrid.ItemDataBound += new DataGridItemEventHandler(DataGridPro1_ItemDataBound);
			if ( !Page.IsPostBack )
				// 如果是第一次载入本页，则进行初始化工作
			{
				ShowAll();
			}
			DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);        
			// Each event is cleared after it is handled so it runs only once. EventArg is left for
			// the handler to read.
			if ( Session["Event"] != null )  //如果载入示本页是因为菜单条的相应，则进行菜单条的响应处理
			{
				switch (Session["Event"].ToString())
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
				}
			}
		}
	

		/// <summary>
		/// The search text matches the number as a substring, or the date rendered as yyyy-mm-dd
		/// hh:mi:ss text (style 20 into char(19)). It also matches the status after mapping a label
		/// to its code, so searching 未改库存 compares the status with OP.
		/// </summary>
		private void ShowSearchResult()
		{
			string strSearch=Session["EventArg"].ToString().Replace("'","''");
			string strSQL="Select  "+strShowFileds[0];			
			for ( int i = 1; i <= strShowFileds.GetUpperBound(0); i ++ )
				strSQL=strSQL+","+strShowFileds[i];
			strSQL=strSQL+"   from  仓储库存_业务主表 where 业务编号='8101' and  有无订单='R' and     (状态='OP' or 状态='CL')   and  ("
				+strShowFileds[0]+" like  '%"+strSearch+"%'"+
				" or convert(char(19),"+strShowFileds[1]+",20) like '%"+strSearch+"%'"+
				" or "+strShowFileds[2]+" like '"+strSearch.Replace("未改库存","OP").Replace("已改库存","CL")+"'";

			strSQL=strSQL+")";
			DBZenberia myDB=new DBZenberia();
			myDB.ExecuteSelectCommand(strSQL,"仓储库存_业务主表");
			ShowDataGrid(myDB.theDataSet.Tables["仓储库存_业务主表"]);
		}

		/// <summary>
		/// The filter clause built by createhave_filter_frame is passed through ParameterizeFilter
		/// with this query's command, then wrapped in parentheses after the fixed conditions.
		/// </summary>
		private void ShowFilterResult()
		{
			string strSQL="Select  "+strShowFileds[0];			
			for ( int i = 1; i <= strShowFileds.GetUpperBound(0); i ++ )
				strSQL=strSQL+","+strShowFileds[i];
			DBZenberia myDB=new DBZenberia();
			strSQL=strSQL+"   from  仓储库存_业务主表  where 业务编号='8101' and  有无订单='R' and   (状态='OP' or 状态='CL')  and ("+DBUtil.ParameterizeFilter(Session["EventArg"].ToString(),myDB.theSqlSelectCommand)+")";			
			myDB.ExecuteSelectCommand(strSQL,"仓储库存_业务主表");
			ShowDataGrid(myDB.theDataSet.Tables["仓储库存_业务主表"]);
		}

		/// <summary>
		/// With no row selected, the stored selection is dropped and the top frame is told there is
		/// no selection. Unless EventArg holds a specific marker value, the main frames reload
		/// empty. With a row selected, its number cell is found by column name and drives all three
		/// frames.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			int iSelectedRowIndex=DataGridPro1.GetFirstSelectedItemIndex();
			if (iSelectedRowIndex==-1)
			{
				Session.Remove("DataGridSelection");
				JSUtil.ExecuteBlock(this,
					"parent.frames[\"frame_top\"].createhave_top.action=\"createhave_top.aspx?SelectionNumber={*null*}\";\n "+
					"parent.frames[\"frame_top\"].createhave_top.submit();"
					);
				if (Session["EventArg"]==null || Session["EventArg"].ToString() != "Yes{************}")
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"createhave_main_topShow.aspx\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"createhave_main_downShow.aspx\"");
				}
				Session["EventArg"]=null;
			}
			else
			{
				Session["EventArg"]=null;
				int iIndex=UIUtil.GetIndex(DataGridPro1.theDataGrid.Columns,strShowFileds[0]);
				string strSelectedNumber=DataGridPro1.theDataGrid.Items[iSelectedRowIndex].Cells[iIndex].Text;		
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"createhave_main_topShow.aspx?strNumber="+Server.UrlEncode(strSelectedNumber)+"\"");
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"createhave_main_downShow.aspx?strNumber="+Server.UrlEncode(strSelectedNumber)+"\"");
				JSUtil.ExecuteBlock(this, 
					"parent.frames[\"frame_top\"].createhave_top.action=\"createhave_top.aspx?SelectionNumber="+Server.UrlEncode(strSelectedNumber)+"\";\n "+
					"parent.frames[\"frame_top\"].createhave_top.submit();"
					);
			}		
		}

		/// <summary>
		/// Cell 2 is the status column. The codes OP and CL are shown as the same labels the filter
		/// page uses.
		/// </summary>
		private void DataGridPro1_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
			TableCell tcSelectedRecord=e.Item.Cells[2];
			if (tcSelectedRecord.Text.Trim()== "OP")
				tcSelectedRecord.Text="未改库存";
			if (tcSelectedRecord.Text.Trim()=="CL")
				tcSelectedRecord.Text="已改库存";
		}


		private void ShowAll()
		{
			string strSQL="Select  "+strShowFileds[0];
			for ( int i = 1; i <= strShowFileds.GetUpperBound(0); i ++ )
				strSQL=strSQL+","+strShowFileds[i];
			
			strSQL=strSQL+"   from  仓储库存_业务主表  where 业务编号='8101' and  有无订单='R' and     (状态='OP' or 状态='CL')  "; 
			DBZenberia myDB=new DBZenberia();
			myDB.ExecuteSelectCommand(strSQL,"仓储库存_业务主表");
			ShowDataGrid(myDB.theDataSet.Tables["仓储库存_业务主表"]);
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器 
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.createhave_left_Init);
		}
		#endregion
		/// <summary>
		/// Runs on every request, before Load, so the dynamically added bound columns exist before
		/// binding and postback handling. Alignment is set only on the first request. The width
		/// list has one entry per column, and column 1 is formatted as a short date.
		/// </summary>
		private void createhave_left_Init(object sender, System.EventArgs e)
		{
			if ( !Page.IsPostBack )
			{
				DataGridPro1.Align=CustomControl.DataGridPro.GridAlign.Full;
			}
			DataGridPro1.szColumnsWidth="80,80,60";
			DataGridPro1.bAllowMultiSelection=false;            
			strShowFileds=new string[] {"单据编号","单据日期","状态"};

			for (int i = 0;i<= strShowFileds.GetUpperBound(0);i++)
			{
				BoundColumn myBoundColumn=new BoundColumn();
				myBoundColumn.HeaderText=strShowFileds[i];
				myBoundColumn.DataField=strShowFileds[i];
                
				if (i==1)
					myBoundColumn.DataFormatString="{0:d}";
				DataGridPro1.theDataGrid.Columns.Add(myBoundColumn);                
			}                               

		}
	}
}
