/*
 * Shows a grid of posted warehouse documents for a frame-based page and keeps its sibling frames
 * in step with the selected row. Init fills the column-name array and builds the grid's bound
 * columns. Load then requires a logged-in session and binds the grid, either to the full list or
 * to a search or filter that another frame requests through Session["Event"] and
 * Session["EventArg"]. When the selection changes, script is emitted that reloads the two main
 * frames and resubmits the top frame's form with the selected document number.
 */
namespace brametra.inventory.Purchase
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	///	以表格模式浏览已经过账的单据
	/// </summary>
	public class directtext_left : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Filled in Init and used by every query as the SELECT list, so order matters: index 0 is
		/// the document number read on selection, 1 the date, and 2 the status that ItemDataBound
		/// relabels.
		/// </summary>
		protected string[] strShowFileds;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Without a non-empty uid the page redirects to the login page and stops, so no query
			// runs.
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			// The handler is attached on every request before any binding, so every bind below
			// shows status labels instead of codes.
			DataGridPro1.theDataGrid.ItemDataBound+=new DataGridItemEventHandler(DataGridPro1_ItemDataBound);
			if(!Page.IsPostBack)
			{
				ShowAll();
			}
			DataGridPro1.functionSelectedIndexChangedEventHandler+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
		
			//转化消息

			if(Session["Event"]!=null)
			{			

				// Each case clears the event so it runs only once; an unrecognised value stays in
				// the session. On a first request ShowAll may run here a second time.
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
		/// <summary>
		/// 显示搜索结果
		/// </summary>
		private void ShowSearchResult()
		{
			string s="Select  "+strShowFileds[0];
			for(int i=1;i<=strShowFileds.GetUpperBound(0);i++)
			{
				s=s+","+strShowFileds[i];
			}
			// Search looks for the argument as a substring of the number and of the date formatted
			// by style 20, and matches status exactly after mapping the labels back to codes, so
			// typing 已改库存 matches CL. Quotes are doubled first.
			s=s+"   from  仓储库存_业务主表 where 业务编号='6301' and    (状态='OP'  or 状态='CL') and upper(有无订单)='S' and ( " +strShowFileds[0]+" like  '%"+Session["EventArg"].ToString().Replace("'","''")+"%'";
			s=s+" or convert(char(19),"+strShowFileds[1]+",20) like '%"+Session["EventArg"].ToString().Replace("'","''")+"%'";
			s=s+" or "+strShowFileds[2]+" like '"+Session["EventArg"].ToString().Replace("未改库存","OP").Replace("已改库存","CL").Replace("'","''")+"')"; 
			DBZenberia db=new DBZenberia();
			db.ExecuteSelectCommand(s,"仓储库存_业务主表");
			ShowDataGrid(db.theDataSet.Tables["仓储库存_业务主表"]);

		}
		/// <summary>
		/// 显示筛选结果
		/// </summary>
		private void ShowFilterResult()
		{
			string s="Select  "+strShowFileds[0];
			for(int i=1;i<=strShowFileds.GetUpperBound(0);i++)
			{
				s=s+","+strShowFileds[i];
			}
			// The filter argument is inserted unchanged as a condition inside parentheses.
			s=s+"   from  仓储库存_业务主表  where 业务编号='6301' and   (状态='OP'  or 状态='CL') and upper(有无订单)='S' and ("+Session["EventArg"].ToString()+")";
			DBZenberia db=new DBZenberia();
			db.ExecuteSelectCommand(s,"仓储库存_业务主表");
			ShowDataGrid(db.theDataSet.Tables["仓储库存_业务主表"]);
		}
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
		{
			
			// A result of -1 means no row is selected.
			int iIndexSelected=DataGridPro1.GetFirstSelectedItemIndex();
			if(iIndexSelected==-1)
			{
				Session.Remove("DataGridSelection");
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].directtext_top.action=\""+"directtext_top.aspx?SelectionNumber={*null*}\";"
					+"\n parent.frames[\"frame_top\"].directtext_top.submit();");

				// The main frames are reset unless EventArg equals this marker. EventArg is
				// cleared on both branches.
				if(Session["EventArg"]==null || Session["EventArg"].ToString()!="Yes{************}")
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\""+"directtext_main_topShow.aspx" +"\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\""+"directtext_main_downShow.aspx" +"\"");
				}
				Session["EventArg"]=null;
			}
			else
			{
				Session["EventArg"]=null;
				this.ViewState["RowNumber"]=iIndexSelected;
				int columnIndex=UIUtil.GetIndex(DataGridPro1.theDataGrid.Columns,strShowFileds[0]);
				
				// The number is read from the cell under the column whose header is
				// strShowFileds[0], then URL-encoded for each frame address.
				string strNumber=((TableRow)DataGridPro1.theDataGrid.Items[iIndexSelected]).Cells[columnIndex].Text; 
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\""+"directtext_main_topShow.aspx?strNumber="+Server.UrlEncode(strNumber) +"\"");
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\""+"directtext_main_downShow.aspx?strNumber="+Server.UrlEncode(strNumber)+"\"");

				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].directtext_top.action=\""+"directtext_top.aspx?SelectionNumber="+Server.UrlEncode(strNumber)+"\";"
					+"\n parent.frames[\"frame_top\"].directtext_top.submit();");

			}		
		}
		#region 初始化时绑定到DataGrid
		/// <summary>
		/// 将待显示的数据绑定到DataGrid
		/// </summary>
		private void DataGridPro1_ItemDataBound(object sender,DataGridItemEventArgs e)
		{
			// Index 2 assumes status is the third column, as set in Init. Any other code is left
			// as is.
			TableCell tc=((TableRow)e.Item).Cells[2];
			if(tc.Text.Trim()=="OP"){tc.Text="未改库存";}
			if(tc.Text.Trim()=="CL"){tc.Text="已改库存";}
		}
		private void ShowAll()
		{
			
			string sql="Select  "+strShowFileds[0];
			for(int i=1;i<=strShowFileds.GetUpperBound(0);i++)
			{
				sql=sql+","+strShowFileds[i];
			}
			// All three queries share this base condition, and search and filter only add to it.
			sql=sql+"   from  仓储库存_业务主表  where 业务编号='6301' and   (状态='OP'  or 状态='CL') and upper(有无订单)='S'";
			DBZenberia db=new DBZenberia();
			db.ExecuteSelectCommand(sql,"仓储库存_业务主表");
			ShowDataGrid(db.theDataSet.Tables["仓储库存_业务主表"]);

		}
		
		private void ShowDataGrid(DataTable DT)
		{
			DataGridPro1.DataSource=DT as DataTable;
			DataGridPro1.DataBind();
		}
		#endregion

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.directtext_left_Init);

		}
		#endregion
		/// <summary>
		/// 设置DataGridPro1 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void directtext_left_Init(object sender, System.EventArgs e)
		{
			// Alignment is set only on the first request, while widths, selection mode and columns
			// are set on every request. Init runs before Load, so strShowFileds is ready for the
			// queries.
			if(!Page.IsPostBack)
			{
				DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			}
			// The widths follow the column order below.
			DataGridPro1.szColumnsWidth="80,80,60";
			DataGridPro1.bAllowMultiSelection=false;

			//设置标题
			strShowFileds=new string[3]{"单据编号","单据日期","状态"};
			for(int i=0;i<=strShowFileds.GetUpperBound(0);i++)
			{
				BoundColumn tColumn=new BoundColumn();
				tColumn.HeaderText=strShowFileds[i];
				tColumn.DataField=strShowFileds[i];
				if(i==1)
				{
					// Only the date column gets the short date format.
					tColumn.DataFormatString="{0:d}";
				}
				DataGridPro1.theDataGrid.Columns.Add(tColumn);
			}
		}		
	}
}
