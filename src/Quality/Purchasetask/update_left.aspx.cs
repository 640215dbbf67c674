/*
 * Shows inspection records (检验单号, 行号, 状态 and a hidden 厂商类别) in a single-selection DataGridPro, as
 * the left frame of a frameset. Columns are built in the Init handler, and an empty grid is bound
 * on first load. When Session["Event"] is "Query", rows matching the condition text in
 * Session["EventArg"] are loaded. Selecting a row joins its number, row number and 厂商类别 with ① and
 * sends the result to the top frame and both main frames; clearing the selection resets them.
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
namespace brametra.Quality.Purchasetask
{
	/// <summary>
	/// update_left 的摘要说明。
	/// </summary>
	public class update_left : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Holds the latest query result; it is assigned only within the request that ran the
		/// query.
		/// </summary>
		protected System.Data.DataTable DTable;
	
		private void ShowDataGrid(DataTable DT)
		{
			this.DataGridPro1.DataSource=DT;
			this.DataGridPro1.DataBind();
		}
		/// <summary>
		/// DataGridPro calls this on selection changes. Only the first selected item is used, since
		/// multi-selection is turned off.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
		{
			string [] arrReturn=new string[3];
			int iFirstSelectedIndex;
            iFirstSelectedIndex=this.DataGridPro1.GetFirstSelectedItemIndex();
			// -1 means no row is selected.
			if ( iFirstSelectedIndex==-1 )
			{
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].update_top.action=\"update_top.aspx?SelectionNumber={*null*}\";\n parent.frames[\"frame_top\"].update_top.submit();");
				// The main frames are reset to their empty pages unless Session["EventArg"] holds
				// exactly "@@@###***@@@". The value is cleared in both cases.
				if (Session["EventArg"]==null || Session["EventArg"].ToString()!="@@@###***@@@")
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"update_main_topShow.aspx\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"update_main_downShow.aspx\"");
				}
				Session["EventArg"]=null;
				return;
			}
			
			else 
			{
				Session["EventArg"]=null;
				arrReturn[0]=this.DataGridPro1.theDataGrid.Items[iFirstSelectedIndex].Cells[0].Text.ToString();
				arrReturn[1]=this.DataGridPro1.theDataGrid.Items[iFirstSelectedIndex].Cells[1].Text.ToString();
				// Cell 3 is 厂商类别, so the key is number ① row ① 厂商类别. For example, "Q0001", "1" and
				// "S" become "Q0001①1①S" before URL encoding.
				arrReturn[2]=this.DataGridPro1.theDataGrid.Items[iFirstSelectedIndex].Cells[3].Text.ToString();
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"update_main_topShow.aspx?strNumber="+Server.UrlEncode(arrReturn[0] + "①" + arrReturn[1] + "①" + arrReturn[2]) + "\"");
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"update_main_downShow.aspx?strNumber="+Server.UrlEncode(arrReturn[0] + "①" + arrReturn[1] + "①" + arrReturn[2]) + "\"");
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].update_top.action=\"update_top.aspx?SelectionNumber=" + Server.UrlEncode(arrReturn[0] + "①" + arrReturn[1] + "①" + arrReturn[2])+ "\";\n parent.frames[\"frame_top\"].update_top.submit();");
			}
					
		}
		private void DataGridPro_Init()
		{
			string sQuery;
			// top 0 returns the column schema with no rows, so the grid renders headers only.
			sQuery="SELECT top 0 检验单号,行号,状态,厂商类别 FROM 质量检验_检验主表 ";
			DBZenberia objDB=new DBZenberia();
			objDB.ExecuteSelectCommand(sQuery,"质量检验_检验主表");
			this.ShowDataGrid(objDB.theDataSet.Tables["质量检验_检验主表"]);
		}
		private void ShowQueryResult()
		{
			string sQuery;
			sQuery="select  检验单号,行号,状态,厂商类别 from 质量检验_检验主表 ";
			
			// The WHERE text is taken from Session["EventArg"] as it stands. It must be set before
			// Event is set to "Query", because a null value throws here.
			sQuery=sQuery + " where " + Session["EventArg"].ToString();
			sQuery+=" ORDER BY 质量检验_检验主表.检验单号 ASC,质量检验_检验主表.行号 ASC ";
            DBZenberia objDB=new DBZenberia();
			int i;
			try
			{
				// A failed query is treated as zero rows.
				i=objDB.ExecuteSelectCommand(sQuery,"质量检验_检验主表");
			}
			catch
			{
				i=0;
			}
			// With no rows, the grid is not rebound and keeps what it showed before.
			if (i<1 ) return;
			this.DTable=objDB.theDataSet.Tables["质量检验_检验主表"];
			ShowDataGrid(DTable);
		}
		/// <summary>
		/// Replaces state codes 1, 2 and 3 in column 2 with their display text; other values are
		/// left as they are.
		/// </summary>
		private void DataGridPro1_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			if (((TableRow)e.Item).Cells[2].Text.Trim()=="1")
				((TableRow)e.Item).Cells[2].Text="没有判定检验单";
			if (((TableRow)e.Item).Cells[2].Text.Trim()=="2")
				((TableRow)e.Item).Cells[2].Text="已判定存盘检验单";
			if (((TableRow)e.Item).Cells[2].Text.Trim()=="3")
				((TableRow)e.Item).Cells[2].Text="已处理完成检验单";
		}
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			this.DataGridPro1.theDataGrid.ItemDataBound += new System.Web.UI.WebControls.DataGridItemEventHandler(this.DataGridPro1_ItemDataBound);
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			this.DataGridPro1.functionSelectedIndexChangedEventHandler +=new DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			if (this.Page.IsPostBack==false)
			{
				DataGridPro_Init();
			}
			if (Session["Event"]!=null &&  Session["Event"].ToString()=="Query")
			{
				ShowQueryResult();
				// Session["Event"] is cleared after one query, so a later postback does not run it
				// again.
				Session["Event"]=null;
			}
			int i;
			if (this.DataGridPro1.theDataGrid.Items.Count<1)return;
			for (i=0;i<this.DataGridPro1.theDataGrid.Items.Count;i++)
			{
				// Styles are not kept with the rendered items, so the row-number column is centred
				// again on every load.
				this.DataGridPro1.theDataGrid.Items[i].Cells[1].Style.Add("TEXT-ALIGN","center");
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.update_left_Init);

		}
		#endregion

		/// <summary>
		/// Columns are added on every Init, postbacks included, while Align is set only on the
		/// first request.
		/// </summary>
		private void update_left_Init(object sender, System.EventArgs e)
		{
			if (this.Page.IsPostBack==false)
			{
				DataGridPro1.Align=DataGridPro.GridAlign.Full;
			}
			// Widths are given for three columns; the fourth column is hidden.
			DataGridPro1.szColumnsWidth="80,30,120";
			DataGridPro1.bAllowMultiSelection=false;
			string[] szColName = {"检验单号","行号","状态","厂商类别"} ;
			BoundColumn acolumn;
			for (int i=0;i<=szColName.GetUpperBound(0);i++ )
			{
				acolumn=new BoundColumn();
				acolumn.HeaderText=szColName[i];
				acolumn.DataField=szColName[i];
				// 厂商类别 is bound but hidden, and the selection handler still reads it from cell 3.
				if (i==3) 
					acolumn.Visible=false;
				DataGridPro1.theDataGrid.Columns.Add(acolumn);
			}
		}
	}
}
