/*
 * Left-hand list of purchase receipts from the business main table, restricted to business code
 * 6101, status OP or CL and order flag R, showing number, date and status. Load runs a pending
 * Session["Event"] action (ShowAll, Search or Filter) and clears it. Selecting a row points both
 * main frames at that receipt and posts the top frame with its number, and deselecting resets
 * them. Status codes are shown as labels on bind, and search maps labels back to codes.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.inventory.Purchase
{
	/// <summary>
	/// purchasecomein_left 的摘要说明。
	/// </summary>
	public class purchasecomein_left : System.Web.UI.Page
	{
			#region 窗体加载

		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Set in Init; the names drive both the grid columns and the SELECT list, and index 0 is
		/// the receipt number used on selection.
		/// </summary>
		protected string[] strShowFileds;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect( Request.ApplicationPath + "/PleaseLogin.aspx" );
				Response.End();
				return;
			}
			DataGridPro1.theDataGrid.ItemDataBound +=new DataGridItemEventHandler(DataGridPro1_ItemDataBound);
			if(!this.Page.IsPostBack)
				ShowAll();
			DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			if(Session["Event"] != null)
			{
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
		#endregion

#region 显示检索结果

		private void ShowSearchResult()
		{
			string strCommand;
			// Quotes are doubled because the value is placed inside SQL string literals below;
			// Session["EventArg"] must be set.
			string strEventArg = Session["EventArg"].ToString().Replace("'","''");
			strCommand = "Select  "+strShowFileds[0];
			for(int i=1; i<=strShowFileds.GetUpperBound(0);i++)
				strCommand = strCommand +","+strShowFileds[i];
			// The number is matched as a substring, and the opening parenthesis groups the three
			// alternatives so they stay inside the fixed AND conditions.
			strCommand = strCommand + "   from  仓储库存_业务主表 where 业务编号='6101' and   (状态='OP'  or 状态='CL') and upper(有无订单)='R' and ( "+strShowFileds[0]+" like  '%"+ strEventArg +"%'";
			// Style 20 renders the date as yyyy-mm-dd hh:mi:ss text, so a search like "2023-05"
			// can match it.
			strCommand = strCommand + " or convert(char(19),"+ strShowFileds[1] + ",20) like '%" + strEventArg + "%'";
			// Status is matched without wildcards after mapping a label back to its code, e.g. a
			// search for the CL label becomes like 'CL'.
			strCommand = strCommand + " or "+ strShowFileds[2] + " like '" + strEventArg.Replace("未改库存","OP").Replace("已改库存","CL") + "')";
			DBZenberia db=new DBZenberia();
			db.ExecuteSelectCommand(strCommand,"仓储库存_业务主表");
			ShowDataGrid(db.theDataSet.Tables["仓储库存_业务主表"]);
		}

#endregion

#region 显示筛选结果

		private void ShowFilterResult()
		{
			string strCommand;
			strCommand = "Select  "+strShowFileds[0];
			for(int i=1; i<=strShowFileds.GetUpperBound(0);i++)
				strCommand = strCommand +","+strShowFileds[i];
			// The filter dialog's clause is ANDed onto the fixed receipt conditions.
			strCommand = strCommand + "   from  仓储库存_业务主表  where 业务编号='6101' and  (状态='OP'  or 状态='CL') and upper(有无订单)='R' and "+Session["EventArg"].ToString();
			DBZenberia db=new DBZenberia();
			db.ExecuteSelectCommand(strCommand,"仓储库存_业务主表");
			ShowDataGrid(db.theDataSet.Tables["仓储库存_业务主表"]);
		}

#endregion
		
#region 当改变选择时激发的动作

		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection,int iMouseClickedRowIndex)
		{
			string thingNumber;
			int SelectedIndex =DataGridPro1.GetFirstSelectedItemIndex();
			if(SelectedIndex==-1) //表示当前没有选择记录行索引
			{
				Session.Remove("DataGridSelection");//将选择物料编号项去掉
 				// Posts the top frame with a fixed no-selection marker in place of a receipt
 				// number.
 				JSUtil.ExecuteBlock(this, "parent.frames[\"frame_top\"].purchasecomein_top.action=\"purchasecomein_top.aspx?SelectionNumber={*null*}\";\n parent.frames[\"frame_top\"].purchasecomein_top.submit();");
				// When EventArg holds this fixed marker the main frames are not reloaded, which
				// avoids repeated refreshes on repeated clicks; otherwise they return to their
				// empty show pages.
				if( Session["EventArg"]==null || Session["EventArg"].ToString()!="Yes{************}"/*特定参数,为了重复单击后两框架不被反复刷新*/)
				{
  					JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_top\"].location=\"purchasecomein_main_topShow.aspx\"");//改变主页面的页面
					JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].location=\"purchasecomein_main_downShow.aspx\"");
				}
				Session["EventArg"]=null;
				return; 
			}
			// Cleared so the next deselection refreshes the main frames again.
			Session["EventArg"]=null;//将刷新判别字符串置空

			//获取选择的记录的编号
			this.ViewState.Add("RowNumber", SelectedIndex);//将选择物料编号项保留起来备用

			// The column is found by field name, so the number is still read correctly if the
			// column order changes.
			int strIndex=UIUtil.GetIndex(DataGridPro1.theDataGrid.Columns,strShowFileds[0]);//获取项目管理编号在列中的序数
			thingNumber=((TableRow)DataGridPro1.theDataGrid.Items[SelectedIndex]).Cells[strIndex].Text;//获取选择的记录编号
			//刷新
			JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_top\"].location=\"purchasecomein_main_topShow.aspx?strNumber="+Server.UrlEncode(thingNumber)+"\"");//改变主页面的页面
			JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].location=\"purchasecomein_main_downShow.aspx?strNumber="+Server.UrlEncode(thingNumber)+"\"");
			JSUtil.ExecuteBlock(this, "parent.frames[\"frame_top\"].purchasecomein_top.action=\"purchasecomein_top.aspx?SelectionNumber="+Server.UrlEncode(thingNumber)+"\";\n parent.frames[\"frame_top\"].purchasecomein_top.submit();");
		}
#endregion
		
		private void DataGridPro1_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			System.Web.UI.WebControls.TableCell cellTemp= ((TableRow)e.Item).Cells[2] ;
			// Trim handles padding in the bound text before comparing to the codes.
			if(cellTemp.Text.Trim()=="OP")  cellTemp.Text="未改库存";
			if(cellTemp.Text.Trim()=="CL")  cellTemp.Text="已改库存";
		}
		
		#region 显示全部记录
		private void ShowAll()
		{
			string strCommand;
			strCommand = "Select  "+strShowFileds[0];
			for(int i=1; i<=strShowFileds.GetUpperBound(0);i++)
				strCommand = strCommand +","+strShowFileds[i];
			strCommand = strCommand + "   from  仓储库存_业务主表  where 业务编号='6101' and   (状态='OP'  or 状态='CL') and upper(有无订单)='R'" ;
			DBZenberia db=new DBZenberia();
			db.ExecuteSelectCommand(strCommand,"仓储库存_业务主表");
			ShowDataGrid(db.theDataSet.Tables["仓储库存_业务主表"]);
		}

#endregion

#region 生成记录列表
		/// <summary>
		/// 将结果填充至DataGrid中
		/// </summary>
		/// <param name="DT">结果表</param>
		private void ShowDataGrid(System.Data.DataTable DT)
		{
			// Binding a DataTable lets the grid be built after the query object has finished with
			// it.
			this.DataGridPro1.DataSource=DT;
			this.DataGridPro1.DataBind();
		}
#endregion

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
			this.Init += new System.EventHandler(this.purchasecomein_left_Init);
		}
		#endregion

		private void purchasecomein_left_Init(object sender, System.EventArgs e)
		{
			// Runs on every request, so the columns are rebuilt before binding; only the alignment
			// is limited to the first request.
			if(!this.Page .IsPostBack)
			{
  				DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			}
			DataGridPro1.szColumnsWidth="80,80,60";
			DataGridPro1.bAllowMultiSelection=false;
			strShowFileds= new string[]{"单据编号","单据日期","状态"};
			for (int i =0 ;i<=strShowFileds.GetUpperBound(0);i++)
			{
				BoundColumn column= new BoundColumn(); 
				column.HeaderText=strShowFileds[i];
				column.DataField=strShowFileds[i];
				// Column 1 is the date, shown in short date format.
				if(i==1)   column.DataFormatString="{0:d}";
				DataGridPro1.theDataGrid.Columns.Add(column);
			}
		}
	}
}
