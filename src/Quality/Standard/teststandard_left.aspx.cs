/*
 * Lists sampling entries in a single-select grid for the left frame and tells the other frames
 * what was picked. On first load the grid is bound to an empty result, so only headers show. Rows
 * are loaded when Session["Event"] is "Query". Picking a row reloads both main frames and
 * resubmits the top frame with the selected key; clearing the selection sends the no-selection
 * marker instead.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using brametra.CustomControl;

namespace brametra.Quality.Standard
{
	public class teststandard_left : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		protected System.Data.DataTable DTable;
		


		/// <summary>
		/// Right alignment of column 1 (AQL) is set on each generated item, so it has to be
		/// repeated after every DataBind.
		/// </summary>
		private void ShowDataGrid(DataTable DT)
		{ 
			DataGridPro1.DataSource = DT;
			DataGridPro1.DataBind();
			for(int i=0; i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				DataGridPro1.theDataGrid.Items[i].Cells[1].Style.Add("TEXT-ALIGN", "right");
			}
		}

		/// <summary>
		/// The key passed on is the number from cell 0 joined to the hidden row number in cell 2
		/// with "①", then URL-encoded. For example, number A1 on row 3 gives strNumber for "A1①3".
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			string[] SelectRowValue = new string[2];
			int intSelectedIndex = DataGridPro1.GetFirstSelectedItemIndex();
			if(intSelectedIndex==-1)
			{
				// With no row selected, the top frame is posted with "{*null*}" as
				// SelectionNumber. The main frames return to their empty show pages unless
				// Session["EventArg"] holds the specific marker value. EventArg is cleared on both
				// paths, so the marker suppresses the reload only once.
				JSUtil.ExecuteBlock(this, "parent.frames[\"frame_top\"].teststandard_top.action=\"teststandard_top.aspx?SelectionNumber={*null*}\";\n parent.frames[\"frame_top\"].teststandard_top.submit();");
				if(Session["EventArg"] ==null || Session["EventArg"].ToString() !="@@@###***@@@")
				{
					JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_top\"].location=\"teststandard_main_topShow.aspx\"");
					JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].location=\"teststandard_main_downShow.aspx\"");
				}
				Session["EventArg"] = null;
				return;
			}
			Session["EventArg"] = null;
			SelectRowValue[0] =DataGridPro1.theDataGrid.Items[intSelectedIndex].Cells[0].Text;
			SelectRowValue[1] =DataGridPro1.theDataGrid.Items[intSelectedIndex].Cells[2].Text;			
			JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_top\"].location=\"teststandard_main_topShow.aspx?strNumber="+Server.UrlEncode(SelectRowValue[0]+ "①"+SelectRowValue[1].ToString())+"\"");
			JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].location=\"teststandard_main_downShow.aspx?strNumber="+Server.UrlEncode(SelectRowValue[0]+ "①"+SelectRowValue[1].ToString())+"\"");
			JSUtil.ExecuteBlock(this, "parent.frames[\"frame_top\"].teststandard_top.action=\"teststandard_top.aspx?SelectionNumber="+
				Server.UrlEncode(SelectRowValue[0]+ "①"+SelectRowValue[1].ToString())+"\";\n parent.frames[\"frame_top\"].teststandard_top.submit();");
}


		private void DataGridPro_Init() 
		{
			// "top 0" returns no rows but still gives the table its three columns, so the grid can
			// bind and draw its headers.
			string SQLStr = "SELECT top 0 质量检验_抽样主表.检验水平编号,质量检验_抽样主表.合格质量水平 as AQL,质量检验_抽样主表.行号 FROM 质量检验_抽样主表  ORDER BY 质量检验_抽样主表.检验水平编号  ASC, 质量检验_抽样主表.行号  ASC";
			DBZenberia dbZenberia = new DBZenberia();
			dbZenberia.ExecuteSelectCommand(SQLStr,"质量检验_抽样主表");

			ShowDataGrid(dbZenberia.theDataSet.Tables["质量检验_抽样主表"]);
		}

	
	
		private void ShowQueryResult()
		{
			string SQLStr = "SELECT " 
						+" 质量检验_抽样主表.检验水平编号,质量检验_抽样主表.合格质量水平 as AQL,质量检验_抽样主表.行号"
						 + " FROM 质量检验_抽样主表" 
						 + "  ORDER BY 质量检验_抽样主表.检验水平编号  ASC, 质量检验_抽样主表.行号  ASC";
			DBZenberia dbZenberia = new DBZenberia();
			dbZenberia.ExecuteSelectCommand(SQLStr,"质量检验_抽样主表");
			DTable = (DataTable)dbZenberia.theDataSet.Tables["质量检验_抽样主表"];
			ShowDataGrid(DTable);
		}


		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			// The handler is attached on every request, because delegate subscriptions do not
			// survive between requests.
			DataGridPro1.functionSelectedIndexChangedEventHandler +=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);

		
			if(!this.Page.IsPostBack)
			{
				DataGridPro_Init();
			}

			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					// Query is consumed once: the event is cleared after the full list is loaded.
					case "Query":
						ShowQueryResult();
						Session["Event"] = null;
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
			// InitializeComponent attaches teststandard_left_Init before base.OnInit raises Init,
			// so the column setup runs on every request.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.ID = "teststandard_left";
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.teststandard_left_Init);

		}
		#endregion

		/// <summary>
		/// Columns are added on every request, postback or not; only the alignment is limited to
		/// the first load. The width string gives one width per column, in order. The third column,
		/// the row number, is hidden but still bound, because it forms part of the selection key.
		/// </summary>
		private void teststandard_left_Init(object sender, System.EventArgs e)
		{
			if (!this.Page.IsPostBack)
			{
				DataGridPro1.Align = DataGridPro.GridAlign.Full;
					
			}

			
			
			DataGridPro1.szColumnsWidth = "80,70,30";
			DataGridPro1.bAllowMultiSelection = false;
			string[] Columns = new string[3]{"检验水平编号","AQL","行号"};
			for(int i=0;i<=Columns.GetUpperBound(0);i++)//增加列
			{
				BoundColumn Column = new BoundColumn();
				Column.HeaderText = Columns[i];
				Column.DataField = Columns[i];
				if(i==2)
				{
					Column.Visible = false;
				}
				DataGridPro1.theDataGrid.Columns.Add(Column);
			}//end of for
		}
	}
}
