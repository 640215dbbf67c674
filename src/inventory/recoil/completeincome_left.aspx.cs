/*
 * Lists the 7101 business records with type B, order flag R and status OP or CL in a selectable
 * grid, and drives neighbouring frames from the selected row. On every request the Init handler
 * builds the three grid columns and fills strShowFileds, which the later steps rely on. Page_Load
 * sends users without a session uid to the login page, binds every record on first load, and runs
 * one pending query chosen by Session["Event"], using Session["EventArg"] as input. When the
 * selection changes, the row's document number is sent by script to the top frame's form and to
 * both main frames.
 */
namespace brametra.inventory.recoil
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using brametra.CustomControl;

	/// <summary>
	///		completeincome_left 的摘要说明。
	/// </summary>
	public class completeincome_left : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Filled in the Init handler with three column names. Index 0 is the document number used
		/// as the selection key, 1 is the date, and 2 is the status. The SQL builders and the
		/// Cells[2] lookup in ItemDataBound depend on this order.
		/// </summary>
		protected string[] strShowFileds;
		private void Page_Load(object sender, System.EventArgs e)
		{

			// Response.End stops the request here, so no grid is bound and no query runs for a
			// missing or empty uid.
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			//添加行绑定事件响应
			DataGridPro1.theDataGrid.ItemDataBound += new DataGridItemEventHandler(DataGridPro1_ItemDataBound);

			if (!this.Page.IsPostBack) 
			{
				ShowAll();		
			}
			DataGridPro1.functionSelectedIndexChangedEventHandler+=new DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);

			// Session["Event"] is set outside this page. Each case clears it, so a later postback
			// does not rerun the same query; an unrecognised value stays in the session.
			if (Session["Event"]!=null)
			{
				switch (Session["Event"].ToString())
				{
					case "ShowAll":
						ShowAll();
						Session["Event"] =null;
						break;
					case "Search":
						ShowSearchResult();
						Session["Event"] =null;
						break;
					case "Filter":
						ShowFilterResult();
						Session["Event"] =null;
						break;
				}

			}

			
		
		}

		private void ShowSearchResult()
		{
			//根据搜索显示结果
			string strSQL="Select  " + strShowFileds[0] ;
			// The loop starts at 1 because field 0 is already written without a leading comma. For
			// example, three fields give "Select 单据编号,单据日期,状态".
			for (int i=1;i<=strShowFileds.GetUpperBound(0);i++)
			{
				strSQL=strSQL +"," + strShowFileds[i] ;
			}
			strSQL= strSQL   +"   from  仓储库存_业务主表 where 业务编号='7101' and  有无订单='R' and  反冲类型='B'  and   (状态='OP' or 状态='CL')   and  (" + strShowFileds[0]   +" like  '%" + Session["EventArg"].ToString().Replace("'", "''") + "%'" ;
			// Style 20 turns the date into yyyy-mm-dd hh:mi:ss text, so a fragment such as 2010-05
			// can match with like.
			strSQL=strSQL + " or convert(char(19)," +  strShowFileds[1] +",20) like '%" + Session["EventArg"].ToString().Replace("'", "''") + "%'" ;
			// The user may type the shown label, which is mapped back to the stored code. With no
			// % wildcards, only the whole status value matches.
			strSQL=strSQL + " or " +  strShowFileds[2] +" like '" + Session["EventArg"].ToString().Replace("未改库存", "OP").Replace("已改库存", "CL").Replace("'", "''")  + "'" ;
			strSQL=strSQL +")"; 

			DBZenberia DB=new DBZenberia();
			DB.ExecuteSelectCommand(strSQL , "仓储库存_业务主表");

			ShowDataGrid(DB.theDataSet.Tables["仓储库存_业务主表"]);
		}



		private void ShowFilterResult()
		{
			//根据过滤器显示结果
			string strSQL="Select  " + strShowFileds[0] ;
			for (int i=1;i<=strShowFileds.GetUpperBound(0);i++)
			{
				strSQL=strSQL +"," + strShowFileds[i] ;
			}
			// EventArg is inserted as a condition expression. The parentheses keep its or-terms
			// from bypassing the fixed business filters.
			strSQL= strSQL   +"   from  仓储库存_业务主表  where 业务编号='7101' and  有无订单='R' and   反冲类型='B'  and   (状态='OP' or 状态='CL')  and (" + Session["EventArg"].ToString() + ")" ;
			DBZenberia DB=new DBZenberia();
			DB.ExecuteSelectCommand(strSQL , "仓储库存_业务主表");
			
			ShowDataGrid(DB.theDataSet.Tables["仓储库存_业务主表"]);
						

		}

		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
				{
			//在左边DataGrid的用户选择记录索引发生变化后触发此方法
			int i=DataGridPro1.GetFirstSelectedItemIndex();
			// -1 means no row is selected. The session selection is removed and the top frame's
			// form is posted with the marker value instead of a number.
			if (i==-1)
			{
				//如果用户不选择，则清空SESSION["DataGridSelection"]
				Session.Remove("DataGridSelection");

				//请求子页面
				JSUtil.ExecuteBlock(this, "parent.frames[\"frame_top\"].completeincome_top.action=\"completeincome_top.aspx?SelectionNumber={*null*}\";\n " + 
					"parent.frames[\"frame_top\"].completeincome_top.submit();" ) ;

				//加这个判断主要是针对，用户在右边单据调整中调整了列筛选，调整完之后会生成实时包并刷新左边
				//左边刷新之后，如果没有这个不判断是否是刚过滤完的话，右边的Top和Down会被刷新回原始状态。
				if (Session["EventArg"] ==null ||  Session["EventArg"].ToString() !="Yes{************}" )
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"completeincome_main_topShow.aspx\"");

					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"completeincome_main_downShow.aspx\"");
					
				}
				// EventArg is cleared in both branches, so the marker check only affects the
				// refresh right after it was set.
				Session["EventArg"] =null;
				
				return;
			}
			//为下次刷新清空这个值
			Session["EventArg"] =null;
			//根据用户选中的记录返回值
			int index=UIUtil.GetIndex(DataGridPro1.theDataGrid.Columns,strShowFileds[0]);
			// The cell position is found from the column whose header matches field 0, not
			// hardcoded. Its text is URL-encoded and sent to all three frames.
			string strNumber=((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[index].Text;


			//请求右边子页面
			JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"completeincome_main_topShow.aspx?strNumber=" + Server.UrlEncode(strNumber)  +"\"");
    
			JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"completeincome_main_downShow.aspx?strNumber=" + Server.UrlEncode(strNumber)  +"\"");
    
    
			//请求Top子页面----这是个表单编辑器需要用户选择表单的子页面
			JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].completeincome_top.action=\"completeincome_top.aspx?SelectionNumber=" +  Server.UrlEncode(strNumber)   + "\";\n " + 
				"parent.frames[\"frame_top\"].completeincome_top.submit();" );
 
		
		}

		private void DataGridPro1_ItemDataBound(object sender , System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			//添加行绑定事件，完成对特殊列绑定值的转换
			TableCell aStatus=((TableRow)e.Item).Cells[2];
			// Cells[2] is the status column from strShowFileds[2]. Trim handles padded values. The
			// labels set here are the ones ShowSearchResult maps back to OP or CL.
			if (aStatus.Text.Trim()=="OP")
			{
				aStatus.Text="未改库存";
			}
			if (aStatus.Text.Trim()=="CL")
			{
				aStatus.Text="已改库存";
			}
		}		
		
		private void ShowAll()
		{
			//显示所有单据
			string strSQL="Select  " + strShowFileds[0] ;
			for (int i=1;i<=strShowFileds.GetUpperBound(0);i++)
			{
				strSQL=strSQL +"," + strShowFileds[i] ;
			}
			strSQL=strSQL +"   from  仓储库存_业务主表  where 业务编号='7101' and  反冲类型='B'  and   有无订单='R' and     (状态='OP' or 状态='CL')  ";

			DBZenberia DB=new DBZenberia();
			DB.ExecuteSelectCommand(strSQL , "仓储库存_业务主表");

			ShowDataGrid(DB.theDataSet.Tables["仓储库存_业务主表"]);
		}

		private void ShowDataGrid(DataTable DT)
		{			
			DataGridPro1.DataSource=DT;
			((System.Web.UI.Control)DataGridPro1).DataBind();
		}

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
			this.Init += new System.EventHandler(this.completeincome_left_Init);

		}
		#endregion

		/// <summary>
		/// Init runs before Page_Load and on every request, so the columns and strShowFileds exist
		/// before any query builds its select list. The columns are added again each time.
		/// </summary>
		private void completeincome_left_Init(object sender, System.EventArgs e)
		{
			if (!this.Page.IsPostBack)
			{
				DataGridPro1.Align=DataGridPro.GridAlign.Full;
							
			}
			// The widths apply to the columns in order: number, date, status.
			DataGridPro1.szColumnsWidth="80,80,60";
			DataGridPro1.bAllowMultiSelection=false;

			//设置显示字段
			strShowFileds=new string[3];
			strShowFileds[0]="单据编号";
			strShowFileds[1]="单据日期";
		    strShowFileds[2]="状态";

			for (int i=0;i<=strShowFileds.GetUpperBound(0);i++)
			{
				BoundColumn aBoundColumn=new BoundColumn();
				aBoundColumn.HeaderText=strShowFileds[i];
				aBoundColumn.DataField=strShowFileds[i];
				if (i==1)
				{
					// Only column 1, the date, gets the short date format.
					aBoundColumn.DataFormatString="{0:d}";
				}
				DataGridPro1.theDataGrid.Columns.Add(aBoundColumn);
			}
	
		}



	}
}
