/*
 * Left-frame list of master rows from 仓储库存_业务主表 with 业务编号 '6303', 状态 'OP' or 'CL' and 有无订单 'R'.
 * The Init handler builds the grid columns from strShowFileds. Page_Load lists all rows on the
 * first request, and after that reacts to the Session["Event"] values "ShowAll", "Search" and
 * "Filter", with the criteria in Session["EventArg"]. Selecting a row loads the document into both
 * main frames and posts its number to the top frame as SelectionNumber.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra
{
	/// <summary>
	/// purchaseuntread_left 的摘要说明。
	/// </summary>
	public class purchaseuntread_left : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		/// <summary>
		/// Set in the Init handler. The order matters: [0] is the document number used to find the
		/// selected row, [1] is the date and [2] is the status that ItemDataBound rewrites.
		/// </summary>
		protected string[] strShowFileds;
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}

			// Event handlers are not kept between requests, so both grid handlers are attached on
			// every load.
			DataGridPro1.theDataGrid.ItemDataBound += new DataGridItemEventHandler(DataGridPro1_ItemDataBound);
			if(!this.Page.IsPostBack)
			{
				ShowAll();
			}
					
			
			DataGridPro1.functionSelectedIndexChangedEventHandler += new CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler (DataGridPro1_OnSelectionChanged);

			if(Session["Event"] !=null)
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
					default:
						break;
				}

			}
		}
		private void ShowSearchResult()
		{
			string sqlStr;

			sqlStr = "Select  " + strShowFileds[0];
			for(int i = 1 ; i <= strShowFileds.GetUpperBound(0);i++)
			{
				sqlStr = sqlStr + "," + strShowFileds[i];
			}
			// Matches the term as a substring of the number, of the date written as "yyyy-mm-dd
			// hh:mi:ss" (style 20), or as a like match on the status. Status display texts are
			// mapped back to codes first, so "已改库存" becomes 'CL'.
			sqlStr = sqlStr + "   from  仓储库存_业务主表 where 业务编号='6303' and    (状态='OP'  or 状态='CL') and upper(有无订单)='R' and ( " +  strShowFileds[0] + " like  '%" + Session["EventArg"].ToString().Replace("'", "''") +"%'" ;
			sqlStr = sqlStr + " or convert(char(19)," + strShowFileds[1] + ",20) like '%" + Session["EventArg"].ToString().Replace("'", "''") + "%'";
			sqlStr = sqlStr + " or " + strShowFileds[2] + " like '" + Session["EventArg"].ToString().Replace("未改库存", "OP").Replace("已改库存","CL").Replace("'", "''") + "')";

			DBZenberia dh = new DBZenberia();
			dh.ExecuteSelectCommand (sqlStr , "仓储库存_业务主表");
			ShowDataGrid( dh.theDataSet.Tables["仓储库存_业务主表"] );

		}
		private void ShowFilterResult()
		{
			string sqlStr;

			sqlStr = "Select  " + strShowFileds[0];
			for(int i = 1 ; i <= strShowFileds.GetUpperBound(0);i++)
			{
				sqlStr = sqlStr + "," + strShowFileds[i];
			}
			// Session["EventArg"] is inserted as it stands and must be a complete condition,
			// because it is wrapped in parentheses and joined with "and".
			sqlStr = sqlStr + "   from  仓储库存_业务主表  where 业务编号='6303' and   (状态='OP'  or 状态='CL') and upper(有无订单)='R' and (" + Session["EventArg"].ToString() + ")" ;

			DBZenberia dh = new DBZenberia();
			dh.ExecuteSelectCommand (sqlStr , "仓储库存_业务主表");
			ShowDataGrid( dh.theDataSet.Tables["仓储库存_业务主表"] );

		}
		
		
		
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
		{
			// A value of -1 means no row is selected.
			int iRowToBeSelectedIndex = DataGridPro1.GetFirstSelectedItemIndex ();
            if (iRowToBeSelectedIndex == -1)
			{
				Session.Remove ("DataGridSelection");

				// Tells the top frame there is no selection by using the "{*null*}" value, then
				// submits that frame's form.
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].purchaseuntread_top.action=\"purchaseuntread_top.aspx?SelectionNumber={*null*}\";\n parent.frames[\"frame_top\"].purchaseuntread_top.submit();");

				// The main frames are reset to empty show pages unless EventArg holds one
				// particular marker value; EventArg is cleared on both paths.
				if(Session["EventArg"] == null  || Session["EventArg"].ToString() != "Yes{************}")
				{
					JSUtil.ExecuteBlock (this, "parent.frames[\"frame_main_top\"].location=\"purchaseuntread_main_topShow.aspx\"");
					JSUtil.ExecuteBlock (this, "parent.frames[\"frame_main_down\"].location=\"purchaseuntread_main_downShow.aspx\"");
				}

				Session["EventArg"] = null ;
				return;
			}
			Session["EventArg"] = null ;

			ViewState["RowNumber"] = iRowToBeSelectedIndex;
			int intNumber;
			string strNumber;
            // Finds the column by field name and reads the selected row's document number from
            // that cell's text.
            intNumber = UIUtil.GetIndex (DataGridPro1.theDataGrid.Columns , strShowFileds[0]);
            strNumber = DataGridPro1.theDataGrid.Items[iRowToBeSelectedIndex].Cells[intNumber].Text;
		
			JSUtil.ExecuteBlock (this, "parent.frames[\"frame_main_top\"].location=\"purchaseuntread_main_topShow.aspx?strNumber=" + Server.UrlEncode(strNumber) + "\"");
			JSUtil.ExecuteBlock (this, "parent.frames[\"frame_main_down\"].location=\"purchaseuntread_main_downShow.aspx?strNumber=" + Server.UrlEncode(strNumber) + "\"");

			// Posting SelectionNumber lets the top frame enable the actions that depend on a
			// selected document.
			JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].purchaseuntread_top.action=\"purchaseuntread_top.aspx?SelectionNumber=" + Server.UrlEncode(strNumber) + "\";\n parent.frames[\"frame_top\"].purchaseuntread_top.submit();");

		}
		private void DataGridPro1_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
			TableCell myCell ;
			// Index 2 is the status column from strShowFileds. The codes are replaced with display
			// text, and ShowSearchResult reverses this mapping.
			myCell = e.Item.Cells[2] ;
			if(myCell.Text.Trim()=="OP")
			{
				myCell.Text="未改库存";
			}

			if(myCell.Text.Trim()=="CL")
			{
				myCell.Text="已改库存";
			}

			

		}
		private void ShowAll()
		{
			string sqlStr;

			// Builds the column list, for example "Select  单据编号,单据日期,状态".
			sqlStr = "Select  " + strShowFileds[0];
			for(int i = 1 ; i <= strShowFileds.GetUpperBound(0);i++)
			{
				sqlStr = sqlStr + "," + strShowFileds[i];
			}
			sqlStr = sqlStr + "   from  仓储库存_业务主表  where 业务编号='6303' and   (状态='OP'  or 状态='CL') and upper(有无订单)='R'" ;

			DBZenberia dh = new DBZenberia();
			dh.ExecuteSelectCommand (sqlStr , "仓储库存_业务主表");
			ShowDataGrid( dh.theDataSet.Tables["仓储库存_业务主表"] );

		}

		private void ShowDataGrid (System.Data.DataTable DT)
		{
			this.DataGridPro1.DataSource = DT;
			this.DataGridPro1.DataBind ();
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
			this.Init += new System.EventHandler(this.purchaseuntread_left_Init);

		}
		/// <summary>
		/// Columns are added on every request, including postbacks, while Align is set only on the
		/// first request.
		/// </summary>
		private void purchaseuntread_left_Init(object sender, System.EventArgs e)
		{
			if(!this.Page.IsPostBack) 
			{
				DataGridPro1.Align = CustomControl.DataGridPro.GridAlign.Full;
			}
			// Each of the three widths matches one entry of strShowFileds.
			DataGridPro1.szColumnsWidth = "80,80,60";

			DataGridPro1.bAllowMultiSelection = false ;
			strShowFileds = new string[3] {"单据编号" , "单据日期","状态"};


			BoundColumn bc ;
			for(int i = 0 ; i <= strShowFileds.GetUpperBound(0) ; i++)
			{
				bc = new BoundColumn ();
				bc.HeaderText = strShowFileds[i];
				bc.DataField = strShowFileds[i];
				if( i == 1)
				{
					// The date column is formatted as a short date with {0:d}.
					bc.DataFormatString = "{0:d}";
				}
				DataGridPro1.theDataGrid.Columns.Add (bc);
			}
		}
		#endregion
	}
}
