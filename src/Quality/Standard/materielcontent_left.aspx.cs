/*
 * Lists materials in a single-select grid in the left frame and drives the other frames from it. A
 * Query event left in Session["Event"] reloads the grid with the condition held in
 * Session["EventArg"]. Selecting a row sends the material number to the main frame's show page and
 * to the top frame as SelectionNumber, and clearing the selection sends {*null*} instead.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace brametra.Quality.Standard
{
	/// <summary>
	/// materielcontent_left 的摘要说明。
	/// </summary>
	public class materielcontent_left : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Holds the last query result that had rows, which is also copied into ViewState.
		/// </summary>
		protected DataTable DTable;


		#region 左边框架显示数据
		private void ShowDataGrid(DataTable DT)
		{
			DataGridPro1.DataSource=DT;
			DataGridPro1.DataBind();
		}
		#endregion

		#region 左边框被选中之后的事件
		/// <summary>
		/// GetFirstSelectedItemIndex returns -1 when no row is selected.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			// Get The First Selected Line
			int index=DataGridPro1.GetFirstSelectedItemIndex();
			if(index==-1)
			{
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].materielcontent_top.action=\"materielcontent_top.aspx?SelectionNumber={*null*}\";\n parent.frames[\"frame_top\"].materielcontent_top.submit();");
				// A successful edit save sets this marker string and has already pointed the main
				// frame at the saved record, so in that case the main frame is left alone. The
				// marker is cleared either way, so it acts only once.
				if(Session["Refurbish"]==null || Session["Refurbish"].ToString()!="@@@###***@@@")
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main\"].location=\"materielcontent_mainShow.aspx\"");
				}
				Session["Refurbish"]=null;
				return;
			}
			
			Session["Refurbish"]=null;
			// Cell 0 is the first bound column, the material number, and it is URL-encoded before
			// it goes into both frame URLs.
			TableRow theRow=(TableRow)DataGridPro1.theDataGrid.Items[index];
			string idvalue=theRow.Cells[0].Text;

			JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main\"].location=\"materielcontent_mainShow.aspx?strNumber="+Server.UrlEncode(idvalue)+"\"");
			JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].materielcontent_top.action=\"materielcontent_top.aspx?SelectionNumber="+ Server.UrlEncode(idvalue) +"\";\n parent.frames[\"frame_top\"].materielcontent_top.submit();");

		}
		#endregion
		#region 初始化DataGridPro
		//DataGridPro
		private void DataGridPro_Init()
		{
			
			// top 0 returns the column layout with no rows, which gives an empty grid that still
			// shows its headers.
			string strSql="SELECT"+
							" top 0 物料档案_基本档案.物料编号 , 物料档案_基本档案.物料名称 , 物料档案_基本档案.缺省仓库 as 仓库编号, 物料档案_基本档案.最近交易  as 最近交易日期 "+

							" FROM "+
							" 物料档案_基本档案  ";
			
			DBZenberia db=new DBZenberia();
			db.ExecuteSelectCommand(strSql,"物料档案_基本档案");
	
			ShowDataGrid(db.theDataSet.Tables["物料档案_基本档案"]);	
		}
		
		#endregion
		#region 显示查询结果

		private void ShowQueryResult()
		{

			//开始组织SQL语句
			string strSql="select  物料档案_基本档案.物料编号 , 物料档案_基本档案.物料名称 , 物料档案_基本档案.缺省仓库 as 仓库编号, 物料档案_基本档案.最近交易  as 最近交易日期 "+
							" from 物料档案_基本档案";



			// Session["EventArg"] carries a finished condition without the where keyword, and it
			// is appended after where.
			if(Session["EventArg"]!=null && Session["EventArg"].ToString()!="")
			{
				strSql= strSql+" where "+Session["EventArg"].ToString();
			}

			strSql+=" ORDER BY 物料档案_基本档案.物料编号 ASC ";
			DBZenberia db=new DBZenberia();
			int see;
			// A failed query counts as zero rows, and zero rows falls back to the empty grid from
			// DataGridPro_Init.
			try
			{
				see=db.ExecuteSelectCommand(strSql,"物料档案_基本档案");
			}
			catch
			{
				see=0;
			}
			
			if(see<1)
			{
				DataGridPro_Init();
				return;
			}
			DTable=db.theDataSet.Tables["物料档案_基本档案"];
			ShowDataGrid(DTable);
			ViewState["DTable"]=DTable;
		}

		#endregion
		

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}

			// Event handler delegates are not kept between requests, so the selection handler is
			// attached on every load, postbacks included.
			DataGridPro1.functionSelectedIndexChangedEventHandler+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			if (! Page.IsPostBack)
			{
				DataGridPro_Init(); 
			}
			//If Query
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					case "Query":
						ShowQueryResult();
						// Clearing the event means the query runs once for each request that sets
						// it.
						Session["Event"]=null;
						break;
					default:
						break;
				}
			}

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
		/// 设计器支持所需的方法 -- 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.materielcontent_left_Init);

		}
		#endregion

		/// <summary>
		/// Runs at Init on every request because columns added in code are not restored on their
		/// own. Each DataField equals its header text, so the queries alias 缺省仓库 as 仓库编号 and 最近交易
		/// as 最近交易日期 to fit.
		/// </summary>
		private void materielcontent_left_Init(object sender, System.EventArgs e)
		{
			
			if (! Page.IsPostBack)
			{
				DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
			}
			// The widths 80,160,75,120 apply to the four columns in header order.
			DataGridPro1.szColumnsWidth = "80,160,75,120";
			DataGridPro1.bAllowMultiSelection=false;



			//Initialize DataGridPro1

			string[] arrHeaderText={"物料编号","物料名称","仓库编号","最近交易日期"};
			int i;
			// Bind Column To DataGrid
			for(i=0;i<=arrHeaderText.GetUpperBound(0);i++)
			{
				BoundColumn TemplateCol = new BoundColumn();
				TemplateCol.HeaderText = arrHeaderText[i];
				TemplateCol.DataField = arrHeaderText[i];
				DataGridPro1.theDataGrid.Columns.Add(TemplateCol);
			}
		}

	}
}
