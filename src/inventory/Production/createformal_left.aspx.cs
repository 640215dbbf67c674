/*
 * Fills the list frame with the documents that match the join, 业务编号 '8101', 有无订单 'S' and status OP
 * or CL, and reports the clicked document to the other frames. The Init handler rebuilds the grid
 * columns and strShowFileds on every request, and every query method uses strShowFileds as its
 * select list, so Init must run before Load. Page_Load shows the full list on the first request.
 * Afterwards it acts on Session["Event"] ("ShowAll", "Search" or "Filter", with the argument in
 * Session["EventArg"]) and clears the event once handled. Selecting a row loads both main frames
 * and resubmits the top frame's form with the document number; clearing the selection resets them.
 */
namespace brametra.inventory.Production
{
	using System;
	using System.ComponentModel;
	using System.Data;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using brametra.CustomControl;
	using System.Data.SqlClient;
	using Microsoft.Web.UI.WebControls;
	
	/// <summary>
	/// Summary description for createformal_left.
	/// </summary>
	public class createformal_left : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		#region private void Page_Load(object sender, System.EventArgs e)
		protected string[] strShowFileds;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}

			// Grid handlers are attached on every request, because delegates added in code are not
			// kept across postbacks.
			DataGridPro1.theDataGrid.ItemDataBound+=new System.Web.UI.WebControls.DataGridItemEventHandler(this.DataGridPro1_ItemDataBound);

			if (!Page.IsPostBack) 
			{
				ShowAll();
			}

			DataGridPro1.functionSelectedIndexChangedEventHandler+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);

			// Each handled event is set to null so a later postback does not repeat the same
			// query.
			if (Session["Event"]!=null)
			{
				switch (Session["Event"].ToString()) 
				{
					case "ShowAll" :
						ShowAll();
						Session["Event"]=null;
						break;
					case "Search"  :
						ShowSearchResult();
						Session["Event"]=null;
						break;
					case "Filter"  :
						ShowFilterResult();
						Session["Event"]=null;
						break;
				}
			}
		}
		#endregion

		#region 显示搜索结果的私有方法

		private void ShowSearchResult()
		{
			// The select list is strShowFileds joined with commas, e.g. 单据编号,单据日期,仓储库存_业务主表.状态.
			string strSQL="Select  " + strShowFileds[0];
			for (int i=1;i<=strShowFileds.GetUpperBound(0);i++)
			{
				strSQL+="," + strShowFileds[i]; 
			}

			// Quotes in the search text are doubled because the text is placed inside SQL string
			// literals below.
			string strArg=Session["EventArg"].ToString().Replace("'","''");
	
			strSQL+="   from  仓储库存_业务主表,仓储库存_申请主表 where 仓储库存_业务主表.采购订单号=仓储库存_申请主表.申请单号  and   业务编号='8101' and  有无订单='S' and     (仓储库存_业务主表.状态='OP' or 仓储库存_业务主表.状态='CL')   and  ";
			strSQL+="(" + strShowFileds[0] + " like  '%" + strArg + "%'";
			// The date is matched as text through CONVERT style 20, a 19-character yyyy-mm-dd
			// hh:mi:ss string, so part of a date or time can match.
			strSQL+=" or convert(char(19)," + strShowFileds[1] + ",20) like '%" + strArg + "%'";

			// The status test has no wildcards and maps the display names back to the stored
			// codes, so searching for 未改库存 matches status OP exactly.
			strSQL+=" or " + strShowFileds[2] + " like '" + strArg.Replace("未改库存","OP").Replace("已改库存","CL") + "'";
			
			strSQL+=")";

			DBZenberia myClass=new DBZenberia();
			myClass.ExecuteSelectCommand(strSQL,"仓储库存_业务主表");
			ShowDataGrid(myClass.theDataSet.Tables["仓储库存_业务主表"]);
		}
		#endregion

		#region 显示筛选结果的私有方法

		private void ShowFilterResult()
		{
			string strSQL="Select  " + strShowFileds[0];
			for (int i=1;i<=strShowFileds.GetUpperBound(0);i++)
			{
				strSQL+="," + strShowFileds[i];
			}
			// The filter dialog has already quoted and escaped the values in this clause, so it is
			// inserted unchanged inside parentheses after the fixed conditions.
			strSQL+="   from  仓储库存_业务主表,仓储库存_申请主表 where 仓储库存_业务主表.采购订单号=仓储库存_申请主表.申请单号  and   业务编号='8101' and  有无订单='S' and     (仓储库存_业务主表.状态='OP' or 仓储库存_业务主表.状态='CL')  and (" +Session["EventArg"].ToString()+ ")";
			DBZenberia myClass=new DBZenberia();
			myClass.ExecuteSelectCommand(strSQL,"仓储库存_业务主表");
			ShowDataGrid(myClass.theDataSet.Tables["仓储库存_业务主表"]);
		}
		#endregion

		#region private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex) 

		/// <summary>
		/// 动态生成的单据列表控制在本类中为函数，函数为DataGridPro1_OnSelectionChanged，
		/// 这也是上面在隔Event中代码"DataGridPro1.functionSelectedIndexChangedEventHandler+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);"的作用，
		/// 因此当动态生成的单据列表一发生Event时就会执行该函数，函数中相应语句将单据列表中被选中项的信息传给中间部分。
		/// </summary>
		/// <param name="theDataGrid"></param>
		/// <param name="arr_bSelection"></param>
		/// <param name="iMouseClickedRowIndex"></param>
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			int intSelectedItemIndex=DataGridPro1.GetFirstSelectedItemIndex(); //返回当前选中的单据列表记录的列表下标
			if (intSelectedItemIndex==-1) //非选中状态
			{
				Session.Remove("DataGridSelection");
				// The top frame's form is posted with a fixed SelectionNumber marker in place of a
				// document number.
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].createformal_top.action=\"createformal_top.aspx?SelectionNumber={*null*}\";\n parent.frames[\"frame_top\"].createformal_top.submit();");

				// The main frames go back to their empty pages unless Session["EventArg"] equals
				// the marker compared here; either way EventArg is cleared afterwards.
				if (Session["EventArg"]==null || Session["EventArg"].ToString()!="Yes{************}")
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"createformal_main_topShow.aspx\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"createformal_main_downShow.aspx\"");
				}

				Session["EventArg"]=null;
				return;
			}

			Session["EventArg"]=null;

			int intNumberIndex=UIUtil.GetIndex(DataGridPro1.theDataGrid.Columns,strShowFileds[0]); //返回第一个字段（单据编号）在单据列表中的列坐标
			// The number is read from the rendered cell text and URL-encoded before it goes into
			// each frame's query string.
			string strNumber=DataGridPro1.theDataGrid.Items[intSelectedItemIndex].Cells[intNumberIndex].Text; 
			JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"createformal_main_topShow.aspx?strNumber=" + Server.UrlEncode(strNumber) + "\"");
			JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"createformal_main_downShow.aspx?strNumber=" + Server.UrlEncode(strNumber) + "\"");

			JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].createformal_top.action=\"createformal_top.aspx?SelectionNumber="+ Server.UrlEncode(strNumber) +"\";\n parent.frames[\"frame_top\"].createformal_top.submit();");
		}
		#endregion

		#region private void DataGridPro1_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)

		private void DataGridPro1_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{

			// Cells[2] is the third bound column, status, as built in createformal_left_Init.
			// Every item comes through here, header included, but only cells reading exactly OP or
			// CL after trimming are replaced.
			TableCell theCell=((TableRow)e.Item).Cells[2];
			if (theCell.Text.Trim()=="OP") 
			{
				theCell.Text="未改库存";
			}
			if (theCell.Text.Trim()=="CL") 
			{
				theCell.Text="已改库存";
			}
		}
		#endregion

		#region 显示所有状态为OP或CL的单据
		/// <summary>
		/// 筛选出所有状态为OP或CL的单据，并为“单据列表”每一字段赋值，其中显示字段在createformal_left_Init中定义
		/// </summary>
		private void ShowAll()
		{
			string strSQL="Select  " + strShowFileds[0];
			for (int i=1;i<=strShowFileds.GetUpperBound(0);i++)
			{
				strSQL+="," + strShowFileds[i]; 
			}
	
			strSQL+="   from  仓储库存_业务主表,仓储库存_申请主表  where 仓储库存_业务主表.采购订单号=仓储库存_申请主表.申请单号  and   业务编号='8101' and  有无订单='S' and     (仓储库存_业务主表.状态='OP' or 仓储库存_业务主表.状态='CL')  ";
			DBZenberia myClass=new DBZenberia();
			myClass.ExecuteSelectCommand(strSQL,"仓储库存_业务主表");
			ShowDataGrid(myClass.theDataSet.Tables["仓储库存_业务主表"]);
		}
		#endregion

		#region 单据列表数据生成函数
		/// <summary>
		/// ShowDataGrid是一具有DataTable类型的参数的函数。将传进来的参数类型对“单据依次”进行数据绑定
		/// </summary>
		/// <param name="DT"></param>
		private void ShowDataGrid(DataTable DT)
		{
			DataGridPro1.DataSource=DT;
			DataGridPro1.DataBind();
		}
		#endregion
		
		#region Web Form Designer generated code

		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.createformal_left_Init);
		}
		#endregion
		
		private void createformal_left_Init(object sender, System.EventArgs e)
		{
			///// Code setting the alignment of DataGridPro          	--- 1、设置对齐方式
			if (!Page.IsPostBack) 
			{
				// Only the alignment is limited to the first request; the rest of this setup runs
				// on every request, so the columns are recreated each time.
				DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
			}

			/////---设置列宽
			DataGridPro1.szColumnsWidth="80,80,60";
			
			/////Code setting the multiselection policy  --- 3、设置多选模式
			DataGridPro1.bAllowMultiSelection=false;

			

			/////Code setting the DataSource of DataGrid or DataSet     --- 5、装入数据源

			strShowFileds=new string[3];
			
			strShowFileds[0]="单据编号";
			strShowFileds[1]="单据日期";
			strShowFileds[2]="状态";
			// Each BoundColumn binds to the bare field name, and only the date column at index 1
			// gets the short date format {0:d}.
			for (int i=0;i<=strShowFileds.GetUpperBound(0);i++) 
			{
				BoundColumn bc=new BoundColumn();
				bc.HeaderText=strShowFileds[i];
				bc.DataField=strShowFileds[i];
				if (i==1) 
				{
					bc.DataFormatString="{0:d}";
				}
				DataGridPro1.theDataGrid.Columns.Add(bc);
			}
			// This replacement comes after the columns are built. The queries use the qualified
			// name, while the result column of a qualified select keeps the bare name 状态 and so
			// still matches the DataField.
			strShowFileds[2]="仓储库存_业务主表.状态";
		}
	}
}
