/*
 * Lists business-master rows with status OP or CL in a grid and drives the other frames from the
 * user's selection. Init fixes three field names and turns them into bound grid columns. On load,
 * a missing login redirects away, the first request shows every row, and a pending
 * Session["Event"] chooses a full list, a keyword search or a filter. Every query selects the same
 * three fields in order, so cell index 2 is always the status column that ItemDataBound renders as
 * text. Selecting a row reloads the two main frames and resubmits the top frame's form with that
 * row's document number.
 */
namespace brametra.inventory.Purchase
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;


	public class directincome_left : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		/// <summary>
		/// Field names, in order, used both as the SELECT list and as the grid column names. They
		/// are filled in directincome_left_Init, so every query method depends on Init having run
		/// first.
		/// </summary>
		protected String[] strShowFileds;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// A null and an empty uid both count as logged out, and End stops the rest of the
			// request.
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
			
			// The handler is attached on every request, postbacks included, so rows bound after
			// any query get their status text converted.
			this.DataGridPro1.theDataGrid.ItemDataBound += new System.Web.UI.WebControls.DataGridItemEventHandler(this.DataGridPro1_ItemDataBound);					

			if(!Page.IsPostBack) 
			{
				this.ShowAll();
			}
			
			this.DataGridPro1.functionSelectedIndexChangedEventHandler +=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);

			// Session["Event"] is a one-shot command: each handled case clears it so a later load
			// does not repeat that query, while an unknown value is left in place.
			if(Session["Event"] != null)
			{
				switch(Session["Event"].ToString())
				{
					case "ShowAll":
						this.ShowAll();

						Session["Event"] = null;

						break;
					case "Search":
						this.ShowSearchResult();

						Session["Event"] = null;

						break;
					case "Filter":
						this.ShowFilterResult();

						Session["Event"] = null;

						break;
				}
			}
		}
		
		//检索
		private void ShowSearchResult()
		{
	      String StrSQL="Select  " + this.strShowFileds[0];
			for(int i = 1; i <= this.strShowFileds.GetUpperBound(0); i++)
			{
				StrSQL += "," + this.strShowFileds[i];
			}
			// Doubling single quotes keeps the search text inside the string literals; for
			// example, O'Neil becomes O''Neil.
			String strArg = Session["EventArg"].ToString().Replace("'", "''");
			StrSQL+="   from  仓储库存_业务主表 where 业务编号='6302' and    (状态='OP'  or 状态='CL') and upper(有无订单)='S' and  ( " + strShowFileds[0] + " like  '%" + strArg + "%'";
			// Style 20 formats the date as yyyy-mm-dd hh:mi:ss, so the keyword can match any part
			// of the date text.
			StrSQL+=" or convert(char(19)," + strShowFileds[1] + ",20) like '%" + strArg + "%'";
			// The status display words are mapped back to OP or CL, and with no wildcard this
			// branch matches only a whole status; for example, 已改库存 becomes CL.
			StrSQL+=" or " + strShowFileds[2] + " like '" + strArg.Replace("未改库存","OP").Replace("已改库存","CL") + "')";
						
			DBZenberia DB = new DBZenberia();
			DB.ExecuteSelectCommand(StrSQL,"仓储库存_业务主表");			
			this.ShowDataGrid(DB.theDataSet.Tables["仓储库存_业务主表"]);
		 }
		//过虑
		private void ShowFilterResult()
		{
			String StrSQL="Select  " + this.strShowFileds[0];
			for(int i = 1; i <= this.strShowFileds.GetUpperBound(0); i++)
			{
				StrSQL += "," + this.strShowFileds[i];				
			}
			// Session["EventArg"] is appended as a raw condition, so it must already be a complete
			// SQL boolean expression.
			StrSQL+="   from  仓储库存_业务主表  where 业务编号='6302' and   (状态='OP'  or 状态='CL') and upper(有无订单)='S' and ("+Session["EventArg"].ToString() + ")" ;
						
			DBZenberia DB = new DBZenberia();
			DB.ExecuteSelectCommand(StrSQL,"仓储库存_业务主表");			
			this.ShowDataGrid(DB.theDataSet.Tables["仓储库存_业务主表"]);
		}
		
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			string strNumber;			
			// Multi-selection is turned off in Init, so the first selected index is the whole
			// selection, and -1 means no row is selected.
			int row = this.DataGridPro1.GetFirstSelectedItemIndex();
			if(row== -1)
			{
				Session.Remove("DataGridSelection");

				JSUtil.ExecuteBlock(this, "parent.frames[\"frame_top\"].directincome_top.action=\"directincome_top.aspx?SelectionNumber={*null*}\";\n parent.frames[\"frame_top\"].directincome_top.submit();");
				if(Session["EventArg"] == null || Session["EventArg"].ToString() != "Yes{************}")
				{
					JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_top\"].location=\"directincome_main_topShow.aspx\"");
					JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].location=\"directincome_main_downShow.aspx\"");
				}
				// EventArg is cleared on both paths so that a search or filter argument is not
				// reused by a later selection.
				Session["EventArg"] = null;
				return;
			}			
			Session["EventArg"] = null;
			this.ViewState["RowNumber"] = row;
			// The column is found by the first field's name rather than a fixed index, and its
			// cell text is the document number, URL-encoded before being passed to the other
			// frames.
			int i = UIUtil.GetIndex(this.DataGridPro1.theDataGrid.Columns, this.strShowFileds[0]);

			strNumber = ((TableRow)this.DataGridPro1.theDataGrid.Items[row]).Cells[i].Text;
		
		
			JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_top\"].location=\"directincome_main_topShow.aspx?strNumber=" + Server.UrlEncode(strNumber) + "\"");
			JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].location=\"directincome_main_downShow.aspx?strNumber=" + Server.UrlEncode(strNumber) + "\"");
			
			JSUtil.ExecuteBlock(this, "parent.frames[\"frame_top\"].directincome_top.action=\"directincome_top.aspx?SelectionNumber=" + Server.UrlEncode(strNumber) + "\";\n parent.frames[\"frame_top\"].directincome_top.submit();");
		}

		private void DataGridPro1_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
			//触发数据绘制事件
				TableCell Tcell =((TableRow)e.Item).Cells[2];
				if(Tcell.Text.Trim()=="OP")
				{Tcell.Text="未改库存";}
				if(Tcell.Text.Trim()=="CL")
				{Tcell.Text="已改库存";};
  }

		private void ShowAll()
		{
			String StrSQL="Select  " + this.strShowFileds[0];
			for(int i = 1; i <= this.strShowFileds.GetUpperBound(0); i++)
			{
				StrSQL += "," + this.strShowFileds[i];
			}
			StrSQL+="   from  仓储库存_业务主表  where 业务编号='6302' and   (状态='OP'  or 状态='CL') and upper(有无订单)='S'";
			
			
			DBZenberia DB = new DBZenberia();
			DB.ExecuteSelectCommand(StrSQL,"仓储库存_业务主表");			
			this.ShowDataGrid(DB.theDataSet.Tables["仓储库存_业务主表"]);
		}

		private void ShowDataGrid(DataTable DT)
		{
			// Binding replaces the grid's rows with the given table.
			this.DataGridPro1.DataSource = DT;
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
			this.Init += new System.EventHandler(this.directincome_left_Init);
		}
		#endregion

		private void directincome_left_Init(object sender, System.EventArgs e)
		{
			if(!Page.IsPostBack)
			{
				this.DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
			}
			// The widths follow the same order as the three columns built below.
			this.DataGridPro1.szColumnsWidth = "80,80,60";
			this.DataGridPro1.bAllowMultiSelection = false;

			
			// This runs on every request, so strShowFileds and the columns exist before Page_Load
			// runs any query.
			this.strShowFileds = new String[3];
			this.strShowFileds[0] = "单据编号";
			this.strShowFileds[1] = "单据日期";
			this.strShowFileds[2] = "状态";
			

			for(int i = 0; i <= this.strShowFileds.GetUpperBound(0); i++)
			{
				System.Web.UI.WebControls.BoundColumn Col = new System.Web.UI.WebControls.BoundColumn();
				Col.HeaderText = this.strShowFileds[i];
				Col.DataField = this.strShowFileds[i];
				// Column 1 is the date, and {0:d} shows it as a short date without the time.
				if(i == 1)
				{
					Col.DataFormatString = "{0:d}";
				}

				this.DataGridPro1.theDataGrid.Columns.Add(Col);
			}
		}

	}
}
