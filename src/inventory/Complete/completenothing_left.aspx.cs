/*
 * Lists inventory business records in a data grid and drives the sibling frames from the row the
 * user selects. Init builds three bound columns from strShowFileds before Load runs, and every
 * query reuses that array for its select list. On each request Load attaches the grid events. On
 * first display it shows all rows, then it handles any one-shot Session["Event"] by running
 * ShowAll, the search or the filter. Selecting a row sends its number to the top frame and reloads
 * the two main frames for it.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace brametra.inventory.Complete
{
	public class completenothing_left : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		protected string[] strShowFileds;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Requests without a user id go to the login page, and End stops the rest of the page
			// from running.
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}

			
			// Event handlers do not survive postbacks, so both grid events are attached on every
			// request before any binding.
			DataGridPro1.theDataGrid.ItemDataBound += new DataGridItemEventHandler(DataGridPro1_ItemDataBound);

			if(!this.Page.IsPostBack)
			{
				ShowAll();
			}
			
			DataGridPro1.functionSelectedIndexChangedEventHandler+= new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);

			// Each handled event is cleared so a later postback does not rerun the same query; an
			// unrecognised value is left in place.
			if(Session["Event"]!=null)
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
				}
			}
		}

		private void ShowSearchResult()
		{
			string strSql = "Select  " + strShowFileds[0];
			// GetUpperBound(0) is 2 here, so the loop appends the second and third names after the
			// first.
			for(int i=1;i<=strShowFileds.GetUpperBound(0);i++)
			{
				strSql = strSql + "," + strShowFileds[i];
			}
			strSql = strSql +"   from  仓储库存_业务主表 where 业务编号='7101' and  有无订单='S' and    反冲类型<>'B'  and    (状态='OP' or 状态='CL')   and  (";
			// The number and date columns match the text anywhere, with single quotes doubled;
			// style 20 turns the date into yyyy-mm-dd hh:mi:ss text so part of a date can match.
			strSql = strSql + strShowFileds[0] + " like  '%" + Session["EventArg"].ToString().Replace("'","''") + "%'";
			strSql = strSql + " or convert(char(19)," + strShowFileds[1] + ",20) like '%" + Session["EventArg"].ToString().Replace("'","''")  + "%'";
			// Status must match the whole text after the display labels are mapped back to codes,
			// so 未改库存 becomes OP, the reverse of ItemDataBound.
			strSql = strSql + " or " + strShowFileds[2] + " like '" + Session["EventArg"].ToString().Replace("未改库存","OP").Replace("已改库存","CL").Replace("'","''") + "'";
			
			strSql = strSql + ")";

			DBZenberia dbShow = new DBZenberia();
			dbShow.ExecuteSelectCommand(strSql,"仓储库存_业务主表");

			ShowDataGrid(dbShow.theDataSet.Tables["仓储库存_业务主表"]);
		}

		private void ShowFilterResult()
		{
			string strSql = "Select  " + strShowFileds[0];
			for(int i=1;i<=strShowFileds.GetUpperBound(0);i++)
			{
				strSql = strSql + "," + strShowFileds[i];
			}
			// Session["EventArg"] is appended as a ready-made condition inside the parentheses.
			strSql = strSql +"   from  仓储库存_业务主表  where 业务编号='7101' and  有无订单='S' and   反冲类型<>'B'  and   (状态='OP' or 状态='CL')  and (" + Session["EventArg"].ToString() + ")";

			DBZenberia dbShow = new DBZenberia();
			dbShow.ExecuteSelectCommand(strSql,"仓储库存_业务主表");

			ShowDataGrid(dbShow.theDataSet.Tables["仓储库存_业务主表"]);
		}

		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid,bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			// A value of -1 means no row is selected.
			int iSelectedIndex = DataGridPro1.GetFirstSelectedItemIndex();
			if(iSelectedIndex == -1)
			{
				Session.Remove("DataGridSelection");
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].completenothing_top.action=\"completenothing_top.aspx?SelectionNumber={*null*}\";\n parent.frames[\"frame_top\"].completenothing_top.submit();");
				// The two main frames are reloaded without a number unless EventArg holds that
				// exact marker string.
				if(Session["EventArg"]==null || Session["EventArg"].ToString()!= "Yes{************}") 
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"completenothing_main_topShow.aspx\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"completenothing_main_downShow.aspx\"");
				}
				Session["EventArg"] = null;
				return;
			}

			// EventArg is cleared on both paths so it does not carry over into the next search or
			// selection.
			Session["EventArg"] = null;
						
			// The number column is found by its header name, not by a fixed position.
			int i = UIUtil.GetIndex(DataGridPro1.theDataGrid.Columns,strShowFileds[0]); 
			string strNumber = DataGridPro1.theDataGrid.Items[iSelectedIndex].Cells[i].Text;

			// The number is URL-encoded before it goes into each frame address.
			JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"completenothing_main_topShow.aspx?strNumber=" + Server.UrlEncode(strNumber)+ "\"");
			JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"completenothing_main_downShow.aspx?strNumber=" + Server.UrlEncode(strNumber)+ "\"");
			JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].completenothing_top.action=\"completenothing_top.aspx?SelectionNumber=" + Server.UrlEncode(strNumber)+ "\";\n parent.frames[\"frame_top\"].completenothing_top.submit();");
		}
	
		private void DataGridPro1_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
			// Index 2 is the status column because Init adds columns in strShowFileds order; the
			// codes are swapped for labels only on screen.
			TableCell tc=e.Item.Cells[2];
			if(tc.Text.Trim()=="OP")
			{
				tc.Text="未改库存";
			}	
			if(tc.Text.Trim()=="CL")
			{
				tc.Text="已改库存";
			}	
		}
		
		private void ShowAll()
		{
			string strSql = "Select  " + strShowFileds[0];
			for(int i=1;i<=strShowFileds.GetUpperBound(0);i++)
			{
				strSql = strSql + "," + strShowFileds[i];
			}
			strSql = strSql +"   from  仓储库存_业务主表  where 业务编号='7101' and  有无订单='S' and   反冲类型<>'B'  and     (状态='OP' or 状态='CL')  ";

			DBZenberia dbShow = new DBZenberia();
			dbShow.ExecuteSelectCommand(strSql,"仓储库存_业务主表");

			ShowDataGrid(dbShow.theDataSet.Tables["仓储库存_业务主表"]);
		}
		
		/// <summary>
		/// DataBind raises ItemDataBound once per row, which rewrites the status cells.
		/// </summary>
		private void ShowDataGrid(DataTable DT)
		{	
			DataGridPro1.DataSource = DT ;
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
			this.Init += new System.EventHandler(this.completenothing_left_Init);
		}
		#endregion

		private void completenothing_left_Init(object sender, System.EventArgs e)
		{
			// Alignment is set only on the first request, while widths, selection mode and columns
			// are set on every request.
			if(!this.Page.IsPostBack)
				DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
			
			DataGridPro1.szColumnsWidth = "80,80,60";
			DataGridPro1.bAllowMultiSelection = false;

			//dataGrid列头显示的汉字
			strShowFileds = new string[3];
				
			strShowFileds[0] = "单据编号"; 
			strShowFileds[1] = "单据日期";
			strShowFileds[2] = "状态";

			//添加到dataGrid中
			for(int i=0;i<=strShowFileds.GetUpperBound(0);i++)
			{
				BoundColumn bc = new BoundColumn();  
				bc.HeaderText = strShowFileds[i];
				bc.DataField = strShowFileds[i];
				if(i==1)
				{
					// {0:d} shows only the short date part of the document date.
					bc.DataFormatString="{0:d}";
				}
				// Columns added in code must be recreated on every request before Load, which is
				// why this happens in Init.
				DataGridPro1.theDataGrid.Columns.Add(bc);	
			}
		}
	}
}
