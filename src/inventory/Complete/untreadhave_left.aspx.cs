/*
 * Lists 仓储库存_业务主表 rows with 业务编号='7102', 有无订单='R' and 状态 OP or CL in a three-column grid, and
 * moves the other frames to the picked row. The Init handler builds the columns and strShowFileds
 * on every request, before Load uses them in queries. Load shows every row on the first request,
 * then acts on Session["Event"] ("ShowAll", "Search" or "Filter", set by other pages) and clears
 * it so each event is handled once. Picking a row sends its 单据编号 to frame_main_top,
 * frame_main_down and the frame_top form.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls ;

namespace brametra.inventory.Complete
{
	/// <summary>
	/// untreadhave_left 的摘要说明。
	/// </summary>
	public class untreadhave_left : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// The order is relied on: [0] is the number matched in searches and read on selection, [1]
		/// is the date, and [2] is the status rewritten in ItemDataBound.
		/// </summary>
		protected string[] strShowFileds ; 

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{			    
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return ; 
			}
			
			// Attached on every request because event handlers are not kept across postbacks.
			DataGridPro1.theDataGrid.ItemDataBound += new DataGridItemEventHandler(DataGridPro1_ItemDataBound);

			if(!Page.IsPostBack)
			{
				// If a session event is also pending, the grid is bound again below with that
				// result.
				ShowAll();
			}

			DataGridPro1.functionSelectedIndexChangedEventHandler+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			
			if (Session["Event"] != null)
			{
				switch(Session["Event"].ToString())
				{
					case "ShowAll":
						ShowAll();
						Session["Event"] = null ; 
						break;
					case "Search":
					case "Filter":
						if(Session["Event"].ToString()=="Search")
						{
							ShowSearchResult();
						}
						else
						{
							ShowFilterResult();
						}
						Session["Event"] = null ; 
						break;
				}
			}
		}

		private void ShowSearchResult()
		{
			string strSql="Select  " + strShowFileds[0];
			for(int intIndex=1;intIndex<=strShowFileds.GetUpperBound(0);intIndex++)
			{
				strSql=strSql + "," +  strShowFileds[intIndex];
			}
			
			// The number is matched as a substring, and the date is matched after SQL Server style
			// 20 formatting (yyyy-mm-dd hh:mi:ss).
			strSql=strSql + "   from  仓储库存_业务主表 where 业务编号='7102' and  有无订单='R' and     (状态='OP' or 状态='CL')   and  (" + strShowFileds[0] + " like  '%" + Session["EventArg"].ToString().Replace("'","''")+"%'" ;
			strSql=strSql + " or convert(char(19)," + strShowFileds[1] + ",20) like '%" + Session["EventArg"].ToString().Replace("'","''")+"%'";
            // Display names are mapped back to codes, so the search text 未改库存 is compared as 'OP'.
            strSql=strSql + " or " + strShowFileds[2] + " like '" + Session["EventArg"].ToString().Replace("未改库存","OP").Replace("已改库存","CL").Replace("'","''")+"'";
			strSql=strSql + ")" ;

			DBZenberia theDataBase=new DBZenberia();
			theDataBase.ExecuteSelectCommand(strSql,"仓储库存_业务主表");
			ShowDataGrid(theDataBase.theDataSet.Tables["仓储库存_业务主表"]);
		}

		private void ShowFilterResult()
		{
			string strSql="Select  " + strShowFileds[0];
			for(int intIndex=1;intIndex<=strShowFileds.GetUpperBound(0);intIndex++)
			{
				strSql=strSql + "," +  strShowFileds[intIndex];
			}
			
			DBZenberia theDataBase=new DBZenberia();
			// The clause from untreadhave_filter_frame goes in parentheses after the fixed
			// conditions. The helper also receives the select command that runs the query.
			strSql=strSql + "   from  仓储库存_业务主表  where 业务编号='7102' and  有无订单='R' and   (状态='OP' or 状态='CL')  and (" + DBUtil.ParameterizeFilter(Session["EventArg"].ToString(), theDataBase.theSqlSelectCommand) + ")" ;
			
			theDataBase.ExecuteSelectCommand(strSql,"仓储库存_业务主表");
			ShowDataGrid(theDataBase.theDataSet.Tables["仓储库存_业务主表"]);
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
			this.Init += new System.EventHandler(this.untreadhave_left_Init);
		}
		#endregion

		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
		{
			//获得选中项
			int index=DataGridPro1.GetFirstSelectedItemIndex();
			// -1 means no row is selected. The other frames are then given {*null*} or no number.
			if(index==-1)
			{
                Session.Remove("DataGridSelection");
                JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].untreadhave_top.action=\"untreadhave_top.aspx?SelectionNumber={*null*}\";\n parent.frames[\"frame_top\"].untreadhave_top.submit();");
				// The two main frames are reset unless EventArg holds this exact marker. Either
				// way, EventArg is cleared.
				if(!(Session["EventArg"]!=null && Session["EventArg"].ToString()=="Yes{************}"))
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"untreadhave_main_topShow.aspx\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"untreadhave_main_downShow.aspx\"");
				}
				Session["EventArg"]=null;
				return ; 
			}

			Session["EventArg"]=null;

            // Reads the selected row's cell in the strShowFileds[0] column.
            int iIndex= UIUtil.GetIndex(DataGridPro1.theDataGrid.Columns,strShowFileds[0]);
            string s_select=((TableRow)DataGridPro1.theDataGrid.Items[index]).Cells[iIndex].Text;

			// UrlEncode keeps characters such as & or spaces in the number from breaking the query
			// string.
			JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"untreadhave_main_topShow.aspx?strNumber="+ Server.UrlEncode(s_select) + "\"");
			JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"untreadhave_main_downShow.aspx?strNumber="+ Server.UrlEncode(s_select) + "\"");
			JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].untreadhave_top.action=\"untreadhave_top.aspx?SelectionNumber="+ Server.UrlEncode(s_select) + "\";\n parent.frames[\"frame_top\"].untreadhave_top.submit();");
		}

        private void DataGridPro1_ItemDataBound(object sender,DataGridItemEventArgs e)
        {
            // Cell 2 is the 状态 column from the Init handler. The codes are shown with the same
            // names used when searching.
            TableCell tc=((TableRow)e.Item).Cells[2];
            if ( tc.Text.Trim() == "OP" )
            {
                tc.Text="未改库存";
            }
            if ( tc.Text.Trim() == "CL" )
            {
                tc.Text="已改库存";
            }
        }

		private void ShowAll()
		{
			//检索字符串
			string strSql="Select  " + strShowFileds[0];
			for(int intIndex=1;intIndex<=strShowFileds.GetUpperBound(0);intIndex++)
			{
				strSql=strSql + "," +  strShowFileds[intIndex];
			}
			
			strSql=strSql + "   from  仓储库存_业务主表  where 业务编号='7102' and  有无订单='R' and     (状态='OP' or 状态='CL')  " ;
			DBZenberia theDataBase=new DBZenberia();
			theDataBase.ExecuteSelectCommand(strSql,"仓储库存_业务主表");
			ShowDataGrid(theDataBase.theDataSet.Tables["仓储库存_业务主表"]);
		}

		private void ShowDataGrid(DataTable DT)
		{
			DataGridPro1.DataSource = DT ; 
			DataGridPro1.DataBind();
		}

		private void untreadhave_left_Init(object sender, System.EventArgs e)
		{
			// Alignment is set only on the first request. The settings below are applied on every
			// request.
			if(!Page.IsPostBack)
			{
				DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			}
			// One width for each of the three columns, in order.
			DataGridPro1.szColumnsWidth  = "80,80,60";
			DataGridPro1.bAllowMultiSelection=false;

			strShowFileds=new string[3];
			strShowFileds[0] = "单据编号";
			strShowFileds[1] = "单据日期";
			strShowFileds[2] = "状态";
			BoundColumn nextCol;
			for(int intIndex=0;intIndex<=strShowFileds.GetUpperBound(0);intIndex++)
			{
				nextCol = new BoundColumn();
				nextCol.HeaderText = strShowFileds[intIndex] ;
				nextCol.DataField = strShowFileds[intIndex];
				if(intIndex==1)
				{
					// Shows 单据日期 as a short date.
					nextCol.DataFormatString="{0:d}";
				}
				DataGridPro1.theDataGrid.Columns.Add(nextCol);
			}
		}
	}
}
