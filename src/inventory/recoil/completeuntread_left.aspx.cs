/*
 * Lists reversal documents from 仓储库存_业务主表 in a single-select grid, limited to 业务编号 '7102', 有无订单
 * 'R', 反冲类型 'B' and status OP or CL, for logged-in users only. The Init handler builds three bound
 * columns from strShowFileds, and every query reuses that array as its select list. Load fills the
 * grid on the first request, and again whenever Session["Event"] asks for ShowAll, Search or
 * Filter, reading the argument from Session["EventArg"]. Selecting a row sends its 单据编号 to the
 * sibling frames through client script.
 */
namespace brametra.inventory.recoil
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	/// <summary>
	///		List of completed reversal documents.
	/// </summary>
	public class completeuntread_left : System.Web.UI.Page
	{

		protected brametra.CustomControl.DataGridPro DataGridPro1;

		/// <summary>
		/// Holds the grid column names and the SQL select list. Index 0 is read on selection, 1
		/// gets date formatting, and cell 2 gets status text. It is filled in the Init handler, so
		/// it is set before Load queries with it.
		/// </summary>
		protected string[]	strShowFileds;


		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here

			if (Session ["uid"]==null || Session ["uid"].ToString ()=="")
			{
				Response.Redirect (Request.ApplicationPath+ "/PleaseLogin.aspx");
				// Response.End stops the request, so nothing below runs for a session without a
				// uid.
				Response.End();
				return;
			}
			// Attached on every request and before ShowAll, so rows bound on this request get
			// their status text.
			this.DataGridPro1.theDataGrid.ItemDataBound +=new DataGridItemEventHandler(DataGridPro1_ItemDataBound);

			if (!Page.IsPostBack)
			{	
				ShowAll();
			}
			this.DataGridPro1.functionSelectedIndexChangedEventHandler +=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);

			// Session["Event"] works as a one-shot command: each handled case clears it so a later
			// postback does not rerun the query. Unknown values are left in place.
			if (Session["Event"]!=null)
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
					default:
						break;
				}

			}

		}


		private void ShowSearchResult()
		{
			string   SQLCmd;
			// Single quotes are doubled so the keyword stays inside the SQL literals, e.g. a'b
			// becomes a''b.
			string   strKeyword=Session["EventArg"].ToString().Replace("'","''");
			SQLCmd="Select  "+strShowFileds[0];
			for (int i=1;i<=strShowFileds.GetUpperBound(0);i++)
			{
				SQLCmd+=","+strShowFileds[i];
			}
			SQLCmd+="   from  仓储库存_业务主表 where 业务编号='7102' and  有无订单='R' and  反冲类型='B'  and   (状态='OP' or 状态='CL')   and  ("+strShowFileds[0]+" like  '%"+strKeyword+"%'";
			// Style 20 renders the date as text, so a partial date typed as the keyword can match.
			SQLCmd+=" or convert(char(19),"+strShowFileds[1]+",20) like '%"+strKeyword+"%'";
			// Status is compared without wildcards, and the display text is mapped back to its
			// stored code, so searching for 未改库存 finds OP rows.
			SQLCmd+=" or "+strShowFileds[2]+" like '"+strKeyword.Replace("未改库存","OP").Replace("已改库存","CL")+"'";

			SQLCmd+=")";
			
			DBZenberia   DBH=new DBZenberia();
			DBH.ExecuteSelectCommand(SQLCmd,"仓储库存_业务主表");

			ShowDataGrid(DBH.theDataSet.Tables["仓储库存_业务主表"]);

		}

		
		private void ShowFilterResult()
		{
			string   SQLCmd;
			SQLCmd="Select  "+strShowFileds[0];
			for (int i=1;i<=strShowFileds.GetUpperBound(0);i++)
			{
				SQLCmd+=","+strShowFileds[i];
			}
			// The EventArg condition is wrapped in parentheses so any OR inside it stays under the
			// fixed restrictions.
			SQLCmd+="   from  仓储库存_业务主表  where 业务编号='7102' and  有无订单='R' and   反冲类型='B'  and   (状态='OP' or 状态='CL')  and ("+Session["EventArg"].ToString()+")";
			DBZenberia   DBH=new DBZenberia();
			DBH.ExecuteSelectCommand(SQLCmd,"仓储库存_业务主表");

			ShowDataGrid(DBH.theDataSet.Tables["仓储库存_业务主表"]);
		}

		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
		{
			int   iSelectIndex=DataGridPro1.GetFirstSelectedItemIndex();
			string   strRefNo;
			// GetFirstSelectedItemIndex returns -1 when no row is selected.
			if (iSelectIndex==-1)//unselect
			{
				Session.Remove("DataGridSelection");
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].completeuntread_top.action=\"completeuntread_top.aspx?SelectionNumber={*null*}\";\n parent.frames[\"frame_top\"].completeuntread_top.submit();");
				// The lower frames are reset unless EventArg holds this exact marker value.
				if (Session["EventArg"]==null || Session["EventArg"].ToString()!="Yes{************}" )
				{
					 JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"completeuntread_main_topShow.aspx\"");
					 JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"completeuntread_main_downShow.aspx\"");
				}
				Session["EventArg"] =null;
				return;
			}

			// Cleared so a stale marker cannot affect the next deselection.
			Session["EventArg"] =null;
			// The column is found by its header name rather than a fixed position.
			int    CellIndex=UIUtil.GetIndex(DataGridPro1.theDataGrid.Columns,strShowFileds[0]);
			strRefNo=((TableRow)DataGridPro1.theDataGrid.Items[iSelectIndex]).Cells[CellIndex].Text;

			
			JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"completeuntread_main_topShow.aspx?strNumber="+Server.UrlEncode (strRefNo)+"\"");
			JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"completeuntread_main_downShow.aspx?strNumber="+Server.UrlEncode (strRefNo)+"\"");
			// The top frame's form is resubmitted with the selected number.
			JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].completeuntread_top.action=\"completeuntread_top.aspx?SelectionNumber="+Server.UrlEncode (strRefNo)+"\";\n parent.frames[\"frame_top\"].completeuntread_top.submit();");
		}



		private void DataGridPro1_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			// Index 2 is the status column from the Init order. Header text is not OP or CL, so
			// the header is left unchanged.
			TableCell    cell=((TableRow)e.Item).Cells[2];
			if (cell.Text.Trim()=="OP")
			{
				cell.Text ="未改库存";
			}
			if (cell.Text.Trim()=="CL")
			{
				cell.Text ="已改库存";
			}
		}



		private void ShowAll()
		{
			string   SQLCmd;
			SQLCmd="Select  "+strShowFileds[0];
			for (int i=1;i<=strShowFileds.GetUpperBound(0);i++)
			{
				SQLCmd+=","+strShowFileds[i];
			}
			// Uses the same restrictions as the search and filter queries, with no extra
			// condition.
			SQLCmd+="   from  仓储库存_业务主表  where 业务编号='7102' and  反冲类型='B'  and   有无订单='R' and     (状态='OP' or 状态='CL')  ";
			DBZenberia   DBH=new DBZenberia();
			DBH.ExecuteSelectCommand(SQLCmd,"仓储库存_业务主表");
			ShowDataGrid(DBH.theDataSet.Tables["仓储库存_业务主表"]);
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
			this.Init += new System.EventHandler(this.completeuntread_left_Init);

		}
		#endregion

		private void completeuntread_left_Init(object sender, System.EventArgs e)
		{
			//初始化
			if (!Page.IsPostBack)
			{
				DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			}	
			// Widths apply to the three columns in strShowFileds order.
			DataGridPro1.szColumnsWidth="80,80,60";
			DataGridPro1.bAllowMultiSelection=false;	
			
			strShowFileds=new string[3];
			strShowFileds [0]="单据编号";
			strShowFileds [1]="单据日期";
			strShowFileds [2]="状态";
			{ 
				BoundColumn   bc;
				for (int i=0;i<=strShowFileds.GetUpperBound(0);i++)
				{
					bc=new BoundColumn();
					bc.HeaderText=strShowFileds[i];
					bc.DataField =strShowFileds[i];
					if (i==1)
					{
						// Shows only the date part of 单据日期, in the current culture's short format.
						bc.DataFormatString="{0:d}";
					}
					this.DataGridPro1.theDataGrid.Columns .Add(bc);

				}

			}
			
		}

	}
}
