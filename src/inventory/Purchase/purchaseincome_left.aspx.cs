/*
 * Lists business records of a fixed business code whose status is OP or CL and whose order flag is
 * R, in a single-select three-column grid, and drives the sibling frames of a frameset. Init
 * builds the field list and grid columns on every request. Load checks the login, wires the grid
 * handlers, and binds all rows on the first request. After that it rebinds by whichever event is
 * stored in session: all, search or filter. Selecting a row pushes its record number to the two
 * main frames and resubmits the top frame's form.
 */
namespace brametra.inventory.Purchase
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
    using brametra.CustomControl;
	public class purchaseincome_left : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro		DataGridPro1;
		/// <summary>
		/// Filled in Init. The order matters: index 0 is the record number read on selection, index
		/// 1 the date, and index 2 the status, whose cell ItemDataBound rewrites.
		/// </summary>
		protected string [] strShowFileds;
		private void Page_Load(object sender, System.EventArgs e)
		{
			// A missing or empty uid sends the user to the login page and stops the request here.
			if(Session["uid"]==null||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}

			// Attached before any binding so that every bind, including ShowAll below, shows
			// translated status labels.
			DataGridPro1.theDataGrid.ItemDataBound+=new DataGridItemEventHandler(DataGridPro1_ItemDataBound);
			if(!Page.IsPostBack)
			{
				ShowAll();
			}

			DataGridPro1.functionSelectedIndexChangedEventHandler+=new DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);


			// Each case rebinds and then clears the event, so a later postback does not replay the
			// same search or filter.
			if(Session["Event"]!=null)
			{
				switch (Session["Event"].ToString())
				{
					case "ShowAll":
						ShowAll();
						Session["Event"]=null;
						return;
					case "Search":
						ShowSearchResult();
						Session["Event"]=null;
						return;
					case "Filter":
						ShowFilterResult();
						Session["Event"]=null;
						return;
					default:
						break;
				}
			}
	
		}
		private void ShowSearchResult()
		{
			string s="Select  "+strShowFileds[0];
			int i;
			for (i=1;i<=strShowFileds.GetUpperBound(0);i++)
			{
				s=s+","+strShowFileds[i]+"";
			}
			// Quotes are doubled so the argument stays inside the SQL literals. The date uses
			// style 20 text so that a typed partial date matches. Status labels are mapped back to
			// their codes for an exact match; for example, typing the label shown for CL finds CL
			// rows.
			string strArg=Session["EventArg"].ToString().Replace("'","''");
			s=s + "   from  仓储库存_业务主表 where 业务编号='6302' and "
			+ "   (状态='OP'  or 状态='CL') and upper(有无订单)='R'"
			  + " and ( "+strShowFileds[0]+" like  '%"+strArg +"%'"
				+" or convert(char(19),"+strShowFileds[1]+",20) like '%"+strArg+"%'"
				+" or "+strShowFileds[2]+" like '"+strArg.Replace("未改库存","OP").Replace("已改库存","CL")+"')";

			DBZenberia dbZenberia=new DBZenberia();
			dbZenberia.ExecuteSelectCommand(s,"仓储库存_业务主表");
			ShowDataGrid(dbZenberia.theDataSet.Tables["仓储库存_业务主表"]);


		}

		private void ShowFilterResult()
		{
			string s="Select  "+strShowFileds[0];
			int i;
			for (i=1;i<=strShowFileds.GetUpperBound(0);i++)
			{
				s=s+","+strShowFileds[i]+"";
			}
			s=s + "   from  仓储库存_业务主表  where 业务编号='6302' and"
				+ "  (状态='OP'  or 状态='CL') and upper(有无订单)='R'"
				+ " and "+Session["EventArg"].ToString() +"";
			DBZenberia dbZenberia=new DBZenberia();
			dbZenberia.ExecuteSelectCommand(s,"仓储库存_业务主表");
			ShowDataGrid(dbZenberia.theDataSet.Tables["仓储库存_业务主表"]);
		}

		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection,int iMouseClickedRowIndex)
		{
			int iRowIndex=DataGridPro1.GetFirstSelectedItemIndex();
			// -1 means no row is selected. The selection is removed, and the top form is given a
			// placeholder number. The main frames are reset unless EventArg holds one specific
			// marker value.
			if (iRowIndex==-1)
			{
				Session.Remove("DataGridSelection");
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].purchaseincome_top.action=\"purchaseincome_top.aspx?SelectionNumber={*null*}\";\n"
					+ " parent.frames[\"frame_top\"].purchaseincome_top.submit();");
				if (Session["EventArg"]==null||Session["EventArg"].ToString()!="Yes{************}")
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"purchaseincome_main_topShow.aspx\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"purchaseincome_main_downShow.aspx\"");
				}
				Session["EventArg"]=null;
				return;
			}
			Session["EventArg"]=null;
			this.ViewState["RowNumber"]=iRowIndex;
			// The column is located by its header name rather than its position. Its cell text is
			// URL-encoded into all three frame URLs.
			int intIndex=UIUtil.GetIndex(DataGridPro1.theDataGrid.Columns,strShowFileds[0]);
			string strNumber=DataGridPro1.theDataGrid.Items[iRowIndex].Cells[intIndex].Text ;
			JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"purchaseincome_main_topShow.aspx?strNumber="+Server.UrlEncode(strNumber)+"\"");
			JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"purchaseincome_main_downShow.aspx?strNumber="+Server.UrlEncode(strNumber)+"\"");
			JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].purchaseincome_top.action=\"purchaseincome_top.aspx?SelectionNumber="+Server.UrlEncode(strNumber)+"\";\n"
				+" parent.frames[\"frame_top\"].purchaseincome_top.submit();");
		}

		private void DataGridPro1_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
			// Relies on status being the third column. Header cells hold the column name, so they
			// pass through unchanged.
			TableCell tableCell=e.Item.Cells[2];
			if (tableCell.Text.Trim()=="OP") tableCell.Text="未改库存";
			if (tableCell.Text.Trim()=="CL") tableCell.Text="已改库存";
		}
		private void ShowAll()
		{
			string s="Select  "+strShowFileds[0];
			int i;
			for (i=1;i<=strShowFileds.GetUpperBound(0);i++)
			{
				s=s+","+strShowFileds[i]+"";
			}
			s=s + "   from  仓储库存_业务主表  where 业务编号='6302' and"
				+ "   (状态='OP'  or 状态='CL') and upper(有无订单)='R'";
			DBZenberia dbZenberia=new DBZenberia();
			dbZenberia.ExecuteSelectCommand(s,"仓储库存_业务主表");
			ShowDataGrid(dbZenberia.theDataSet.Tables["仓储库存_业务主表"]);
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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.purchaseincome_left_Init);
		}
		#endregion

		private void purchaseincome_left_Init(object sender, System.EventArgs e)
		{
			if(!Page.IsPostBack)
			{
				DataGridPro1.Align=DataGridPro.GridAlign.Full;
			}

			// Runs on every request, before Load, so ShowAll and the selection lookup find the
			// columns. The three widths pair with the three fields.
			DataGridPro1.szColumnsWidth="80,80,60";
			DataGridPro1.bAllowMultiSelection=false;
			strShowFileds=new string[3];
			strShowFileds[0]="单据编号";
			strShowFileds[1]="单据日期";
			strShowFileds[2]="状态";

			for(int i=0;i<=strShowFileds.GetUpperBound(0);i++)
			{
				BoundColumn boundColumn=new BoundColumn();
				boundColumn.HeaderText=strShowFileds[i];
				boundColumn.DataField=strShowFileds[i];
				// Short-date format for the date column only.
				if (i==1) boundColumn.DataFormatString="{0:d}";	
				DataGridPro1.theDataGrid.Columns.Add(boundColumn);
			}
		}
	}
}
