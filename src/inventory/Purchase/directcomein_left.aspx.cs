/*
 * Lists 单据编号, 单据日期 and 状态 from 仓储库存_业务主表 under fixed conditions and drives the other frames from
 * the selected row. The Init handler fills strShowFileds and the grid columns, which every query
 * method relies on, so it must run before Page_Load. Page_Load shows all rows on the first
 * request, then runs the action named by Session Event (ShowAll, Search or Filter) and clears
 * Event so that action runs once. Selecting a row reloads both main frames and the top frame with
 * that row's number.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using System.Net.Sockets;
using System.Data.SqlClient;
using Microsoft.Web.UI.WebControls;
using brametra.CustomControl;

namespace brametra.inventory.Purchase
{
	public class directcomein_left : System.Web.UI.Page
	{
		/// <summary>
		/// Stays null until directcomein_left_Init fills it; the query methods index entries 0 to
		/// 2, and grid columns are looked up by these names.
		/// </summary>
		protected string[] strShowFileds=null;
		protected DataGridPro DataGridPro1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();	
				return;
			}
			
			DataGridPro1.theDataGrid.ItemDataBound += new DataGridItemEventHandler(DataGridPro1_ItemDataBound);
			
			if(!Page.IsPostBack)
			{
				ShowAll();
			}
			
			DataGridPro1.functionSelectedIndexChangedEventHandler +=new DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);

			// Other frames set Event. Each known value is cleared after its action so a later
			// reload does not repeat it, while an unknown value stays in Session.
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					case "ShowAll":
					{
						 ShowAll();
						 Session["Event"]=null;
						 break;
					}
					case "Search":
					{
						 ShowSearchResult();
						 Session["Event"]=null;
						 break;
					}
					case "Filter":
					{
						ShowFilterResult();
						Session["Event"]=null;
						break;
					}
				}
			}
		}



		private void ShowSearchResult()
		{
			String strSql="Select  " + strShowFileds[0];
			for(int i=1;i<=strShowFileds.GetUpperBound(0);i++)
			{
				strSql=strSql + "," + strShowFileds[i];
			}
			// The search text in EventArg is matched as a substring of the number and of the date,
			// which is converted with style 20 (yyyy-mm-dd hh:mi:ss).
			strSql=strSql + "   from  "+"仓储库存_业务主表"+" where 业务编号='6101' and    (状态='OP'  or 状态='CL') and upper(有无订单)='S' and  (" + strShowFileds[0] +" like  '%"  +(Session["EventArg"]).ToString().Replace("'","''") +"%'";
			strSql=strSql + " or convert(char(19)," +strShowFileds[1] +",20) like '%" +(Session["EventArg"]).ToString().Replace("'","''") +"%'";
			// For 状态 the labels are turned back into codes and compared with like without % signs,
			// so searching 未改库存 matches only rows whose status is OP.
			strSql =strSql + " or " +strShowFileds[2] + " like '" + (Session["EventArg"]).ToString().Replace("未改库存","OP").Replace("已改库存","CL").Replace("'","''")+"')";
			
			DBZenberia dbexpl = new DBZenberia();
			dbexpl.ExecuteSelectCommand(strSql,"仓储库存_业务主表");

			ShowDataGrid(dbexpl.theDataSet.Tables["仓储库存_业务主表"]);
		}


		private void ShowFilterResult()
		{
			String strSql="Select  " + strShowFileds[0];
			for(int i=1;i<=strShowFileds.GetUpperBound(0);i++)
			{
				strSql=strSql + "," + strShowFileds[i];
			}
			// EventArg holds the clause built by directcomein_filter_frame, and the parentheses
			// join that whole clause to the base conditions as one term.
			strSql=strSql + "   from  "+"仓储库存_业务主表"+"  where 业务编号='6101' and   (状态='OP'  or 状态='CL') and upper(有无订单)='S' and (" + Session["EventArg"].ToString() + ")";		
			
			DBZenberia dbexpl = new DBZenberia();
			dbexpl.ExecuteSelectCommand(strSql,"仓储库存_业务主表");			
			ShowDataGrid(dbexpl.theDataSet.Tables["仓储库存_业务主表"]);

		}


		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
		{
			
			// -1 means no row is selected: DataGridSelection is removed and the top frame's form
			// is resubmitted without a row number.
			int iSelected=DataGridPro1.GetFirstSelectedItemIndex();
			if(iSelected==-1)
			{
				Session.Remove("DataGridSelection");
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].directcomein_top.action=\"directcomein_top.aspx?SelectionNumber={*null*}\";\n parent.frames[\"frame_top\"].directcomein_top.submit();");
				// Unless EventArg equals the literal compared here, both main frames go back to
				// their pages without a strNumber; EventArg is cleared in both branches.
				if(Session["EventArg"]==null || Session["EventArg"].ToString()!="Yes{************}")
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"directcomein_main_topShow.aspx\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"directcomein_main_downShow.aspx\"");
				}
				Session["EventArg"]=null; 

				return;
			}
			else
				Session["EventArg"]=null;

			ViewState["RowNumber"]=iSelected;
			// The number is read from the cell of the column named by strShowFileds[0], then
			// URL-encoded into the query strings of all three frames.
			int intiIndex=UIUtil.GetIndex(DataGridPro1.theDataGrid.Columns,strShowFileds[0]);
			string strString=((TableRow)DataGridPro1.theDataGrid.Items[iSelected]).Cells[intiIndex].Text;
		
			JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"directcomein_main_topShow.aspx?strNumber="+Server.UrlEncode(strString)+"\"");
			JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"directcomein_main_downShow.aspx?strNumber="+Server.UrlEncode(strString)+"\"");
	
			JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].directcomein_top.action=\"directcomein_top.aspx?SelectionNumber="+Server.UrlEncode(strString)+"\";\n parent.frames[\"frame_top\"].directcomein_top.submit();");
	


		}


		private void DataGridPro1_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
			// Cell 2 is the 状态 column as Init adds it; after binding, OP and CL are shown as their
			// labels while the data keeps the codes.
			TableCell cell2=((TableRow)e.Item).Cells[2];
			if(cell2.Text.Trim()=="OP")
			 cell2.Text="未改库存";
			if(cell2.Text.Trim()=="CL")
				cell2.Text="已改库存";
		}
		

		private void ShowAll()
		{
			String strSql="Select  " + strShowFileds[0];
			for(int i=1;i<=strShowFileds.GetUpperBound(0);i++)
			{
				strSql=strSql + "," + strShowFileds[i];
			}
			strSql=strSql + "   from  "+"仓储库存_业务主表"+"  where 业务编号='6101' and   (状态='OP'  or 状态='CL') and upper(有无订单)='S'";
			DBZenberia dbexpl = new DBZenberia();
			dbexpl.ExecuteSelectCommand(strSql,"仓储库存_业务主表");
			ShowDataGrid(dbexpl.theDataSet.Tables["仓储库存_业务主表"]);
		}



		private void ShowDataGrid(DataTable DT)
		{
			DataGridPro1.DataSource=DT;
			DataGridPro1.DataBind();
		}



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
			this.Init += new System.EventHandler(this.directcomein_left_Init);
		}


		private void directcomein_left_Init(object sender, System.EventArgs e)
		{
			// Align is set only on the first request, but the widths, the field names and the
			// columns are set up on every request.
			if(!IsPostBack)
			{
				DataGridPro1.Align=DataGridPro.GridAlign.Full;
			}

			// One width for each of the three columns; with multi-selection off,
			// GetFirstSelectedItemIndex returns the one chosen row.
			DataGridPro1.szColumnsWidth="80,100,60";
			DataGridPro1.bAllowMultiSelection=false;

			strShowFileds=new string[3];
			strShowFileds[0]="单据编号";
			strShowFileds[1]="单据日期";
			strShowFileds[2]="状态";

			BoundColumn myColumn;
			for(int i=0;i<=strShowFileds.GetUpperBound(0);i++)
			{
				myColumn=new BoundColumn();
				myColumn.HeaderText=strShowFileds[i];
				myColumn.DataField=strShowFileds[i];
				if(i==1)
				{
					myColumn.DataFormatString="{0:d}";
				}
				DataGridPro1.theDataGrid.Columns.Add(myColumn);
			}

		}


	}
}
