/*
 * Lists adjustment documents (业务编号 ADJI, 状态 OP or CL) in a DataGridPro grid inside a frameset and
 * drives the other frames from the selected row. The Init handler fixes the three shown fields in
 * strShowFileds and adds one bound column per field; every query builds its select list from that
 * array, so its order matters. Page_Load loads all rows on the first visit, then handles a Session
 * Event set by other pages (ShowAll, Search or Filter) and clears it once handled. Selecting a row
 * points the main and top frames at its document number, and clearing the selection resets them.
 */
namespace brametra.inventory.Adjust
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	/// <summary>
	///	adjustamount_left 的摘要说明。
	/// </summary>
	public class adjustamount_left : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		/// <summary>
		/// Filled in adjustamount_left_Init on every request, before Page_Load runs; index 0 is the
		/// document number, 1 the date and 2 the status, and the query, column and cell code
		/// depends on these positions.
		/// </summary>
		protected string[] strShowFileds;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 检查权限
			if ( (Session["uid"]==null) ||(Session["uid"].ToString()==""))
			{
				Response.Redirect (Request.ApplicationPath+"/PleaseLogin.aspx");	//转向没有登录请求登录
				Response.End();
				return;
			}

			// Attached on every request, because event wiring does not persist across postbacks;
			// it must be attached before ShowAll binds so that status codes are shown as labels on
			// the first load.
			DataGridPro1.theDataGrid.ItemDataBound+=new DataGridItemEventHandler(DataGridPro1_ItemDataBound);
			// 在此处放置用户代码以初始化页面
			if (!(Page.IsPostBack))
			{
				ShowAll();
			
			}
			DataGridPro1.functionSelectedIndexChangedEventHandler	+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			// Each handled event is set to null so a later postback does not run it again; unknown
			// values are left in Session.
			if (Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					case "ShowAll": //全部显示
						ShowAll();
						Session["Event"]=null;
						break;
					case "Search": //搜索显示
						ShowSearchResult();
						Session["Event"]=null;
						break;
					case "Filter": //筛选显示
						ShowFilterResult();
						Session["Event"]=null;
						break;
					default:
						break;
				}

			}
		}

		private void ShowSearchResult() //显示搜索结果
		{
			
			string cmdString="Select  "+strShowFileds[0];
			for (int i=1;i<=strShowFileds.GetUpperBound(0);i++)
			{
				cmdString+=","+strShowFileds[i];
		
			}
			DBZenberia myDB;
			cmdString+="   from  仓储库存_业务主表 where 业务编号='ADJI'    and     (状态='OP' or 状态='CL')   and  (";
			// Search text matches the number anywhere, the date in style 20 (yyyy-mm-dd hh:mi:ss)
			// anywhere, or the status exactly after labels are mapped back to codes; for example
			// 未改库存 finds status OP.
			cmdString+=strShowFileds[0]+" like  '%"+Session["EventArg"].ToString().Replace("'","''")+"%'";
			cmdString+=" or convert(char(19),"+strShowFileds[1]+",20) like '%"+Session["EventArg"].ToString().Replace("'","''")+"%'";
			cmdString+=" or "+strShowFileds[2]+" like '"+Session["EventArg"].ToString().Replace("'","''").Replace("未改库存","OP").Replace("已改库存","CL")+"'";
			cmdString+=")";
			myDB=new DBZenberia();
			myDB.ExecuteSelectCommand(cmdString,"仓储库存_业务主表");
			ShowDataGrid(myDB.theDataSet.Tables["仓储库存_业务主表"]);
		}

		private void ShowFilterResult() //显示过滤结果
		{
		
			string cmdString="Select  "+strShowFileds[0];
			//从第2个字段开始
			for (int i=1;i<=strShowFileds.GetUpperBound(0);i++)
			{
				cmdString+=","+strShowFileds[i];
			}
			DBZenberia myDB=new DBZenberia();
			// The clause from the filter dialog is passed to DBUtil.ParameterizeFilter together
			// with this DBZenberia's select command, as the dialog's test query did with its own
			// command.
			cmdString+="   from  仓储库存_业务主表  where 业务编号='ADJI'   and   (状态='OP' or 状态='CL')  and ("+DBUtil.ParameterizeFilter(Session["EventArg"].ToString(),myDB.theSqlSelectCommand)+")";
			myDB.ExecuteSelectCommand(cmdString,"仓储库存_业务主表");
			ShowDataGrid(myDB.theDataSet.Tables["仓储库存_业务主表"]);
		}

		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid,bool [] arr_bSelection,int iMouseClickedRowIndex)
		{
			string strNumber;
			int selectedIndex=DataGridPro1.GetFirstSelectedItemIndex();
			// -1 means no row is selected.
			if (selectedIndex==-1)
			{
				//清除查询的session
				Session.Remove("DataGridSelection");
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].adjustamount_top.action=\"adjustamount_top.aspx?SelectionNumber={*null*}\";\n parent.frames[\"frame_top\"].adjustamount_top.submit();");
				// Unless EventArg holds the specific marker value, the main frames are reset to
				// their empty views; EventArg is cleared in every case.
				if((Session["EventArg"]==null)||(Session["EventArg"].ToString()!="Yes{************}"))
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"adjustamount_main_topShow.aspx\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"adjustamount_main_downShow.aspx\"");
				}
				Session["EventArg"]=null;
				return;
			}
			Session["EventArg"]=null;
			// The cell is located by looking up the column for strShowFileds[0], and its text
			// gives the selected document number.
			int myIndex=UIUtil.GetIndex(DataGridPro1.theDataGrid.Columns,strShowFileds[0]);//查找strShowFileds[0]这个字段在栏中的位置
			strNumber=((TableRow)DataGridPro1.theDataGrid.Items[selectedIndex]).Cells[myIndex].Text;
			// The number is URL-encoded for each frame's query string, and the top frame's form is
			// resubmitted with it as SelectionNumber.
			JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"adjustamount_main_topShow.aspx?strNumber="+Server.UrlEncode(strNumber)+"\"");
			JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"adjustamount_main_downShow.aspx?strNumber="+Server.UrlEncode(strNumber)+"\"");
			JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].adjustamount_top.action=\"adjustamount_top.aspx?SelectionNumber="+Server.UrlEncode(strNumber)+"\";\n parent.frames[\"frame_top\"].adjustamount_top.submit();");
		}

		private void DataGridPro1_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			
			// Cell 2 is the status column, following the strShowFileds order; OP and CL are
			// replaced by their labels and other text is left unchanged.
			TableCell tc=((TableRow)e.Item).Cells[2];
			if (tc.Text.Trim()=="OP")
			{
				tc.Text="未改库存";
			}
			if (tc.Text.Trim()=="CL")
			{
				tc.Text="已改库存";
			}
		}

		private void ShowAll()
		{
			string cmdString="Select  "+strShowFileds[0];
			//从第2个字段开始
			for (int i=1;i<=strShowFileds.GetUpperBound(0);i++)
			{
				cmdString+=","+strShowFileds[i];
			}
			cmdString+="   from  仓储库存_业务主表  where 业务编号='ADJI'  and  (状态='OP' or 状态='CL')  ";
			DBZenberia myDB=new DBZenberia();
			myDB.ExecuteSelectCommand(cmdString,"仓储库存_业务主表");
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.adjustamount_left_Init);

		}
		#endregion

		private void adjustamount_left_Init(object sender, System.EventArgs e)
		{
			if (!(Page.IsPostBack))
			{
				// Alignment is set only on the first request, while the settings below are applied
				// on every request.
				DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			}
			// One width for each of the three columns, in strShowFileds order.
			DataGridPro1.szColumnsWidth="80,80,60";
			DataGridPro1.bAllowMultiSelection=false;
			strShowFileds=new string[3];
			strShowFileds[0]="单据编号";
			strShowFileds[1]="单据日期";
			strShowFileds[2]="状态";
			// Columns are added during Init on every request, so the dynamically added columns
			// exist again before the grid restores its state on postback.
			for (int i=0;i<=strShowFileds.GetUpperBound(0);i++)
			{
				BoundColumn myBC=new BoundColumn();
				myBC.HeaderText=strShowFileds[i];
				myBC.DataField=strShowFileds[i];
				if (i==1)
				{
					// {0:d} shows the date column in short date form, without the time.
					myBC.DataFormatString="{0:d}";
				}
				DataGridPro1.theDataGrid.Columns.Add(myBC);
			}
			
		}

	}
}
