/*
 * Lists rows of 仓储库存_业务主表 limited to 业务编号 '7102', 有无订单 'S' and status OP or CL in a single-select
 * grid, and drives the sibling frames when a row is picked. Init fills strShowFileds and builds
 * one bound column per field, and every query uses that array for its SELECT list, so Init must
 * run before Load. Page_Load requires a session uid and loads all rows on the first request. Later
 * requests rerun the full, search or filter query according to Session["Event"], with
 * Session["EventArg"] as the argument.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace brametra.inventory.Complete
{
	public class untreadnothing_left : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		protected string[] strShowFileds;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Without a uid the user is sent to the login page, and End stops the rest of the
			// request.
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}

			// Handlers are attached on every request because event wiring does not survive a
			// postback.
			DataGridPro1.theDataGrid.ItemDataBound +=new DataGridItemEventHandler(DataGridPro1_ItemDataBound);
			if (!this.Page.IsPostBack)
			{
				ShowAll();
			}

			DataGridPro1.functionSelectedIndexChangedEventHandler +=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
            // Each handled case clears Session["Event"] so the query runs only once, while an
            // unknown value is left in place.
            if (Session["Event"] != null)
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

		void ShowSearchResult()
		{
			string strSQL;

			strSQL="Select  " + strShowFileds[0];
			// GetUpperBound(0) is the last index, so with three fields this appends 单据日期 and 状态
			// after 单据编号.
			for (int i=1;i<=strShowFileds.GetUpperBound(0);i++)
			{
				strSQL=strSQL +","+ strShowFileds[i] ;
			}

			// The term matches anywhere in the number through a wildcard LIKE, and single quotes
			// are doubled.
			strSQL=strSQL + "   from  仓储库存_业务主表 where 业务编号='7102' and  有无订单='S' and     (状态='OP' or 状态='CL')   and  ("+strShowFileds[0]+" like  '%"+Session["EventArg"].ToString().Replace("'","''")+"%'" ;
			// Style 20 turns the date into yyyy-mm-dd hh:mi:ss text, so a partial date string can
			// match.
			strSQL=strSQL + " or convert(char(19),"+strShowFileds[1]+",20) like '%"+Session["EventArg"].ToString().Replace("'","''")+"%'" ;
			// Status is matched without wildcards after the two display labels are mapped back to
			// OP and CL.
			strSQL=strSQL + " or "+ strShowFileds[2]+" like '"+Session["EventArg"].ToString().Replace("未改库存","OP").Replace("已改库存","CL").Replace("'","''")+"'";

			strSQL=strSQL + ")";


			DBZenberia hexiedatagrid =new DBZenberia();
			hexiedatagrid.ExecuteSelectCommand(strSQL,"仓储库存_业务主表");

			ShowDataGrid(hexiedatagrid.theDataSet.Tables["仓储库存_业务主表"]);


		}
		void ShowFilterResult()
		{
			string strSQL;
			strSQL="Select  " + strShowFileds[0];

			for (int i=1;i<=strShowFileds.GetUpperBound(0);i++)
			{
				strSQL=strSQL +","+ strShowFileds[i] ;
			}

			// The argument is appended unchanged inside parentheses, so it must be a complete
			// boolean condition over the table's columns.
			strSQL=strSQL + "   from  仓储库存_业务主表  where 业务编号='7102' and  有无订单='S' and   (状态='OP' or 状态='CL')  and (" + Session["EventArg"].ToString() + ")";


			DBZenberia hexiedatagrid =new DBZenberia();
			hexiedatagrid.ExecuteSelectCommand(strSQL,"仓储库存_业务主表");

			ShowDataGrid(hexiedatagrid.theDataSet.Tables["仓储库存_业务主表"]);

		}
		private void DataGridPro1_OnSelectionChanged(ref  DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			int intMergeIndex;
			string strNumber;
            // -1 means no row is selected.
            intMergeIndex = this.DataGridPro1.GetFirstSelectedItemIndex();
			if (intMergeIndex==-1)
			{
				// With no selection the top frame is resubmitted with a placeholder number, and
				// the main frames are reset unless EventArg holds the marker value.
				this.Session.Remove("DataGridSelection");
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].untreadnothing_top.action=\"untreadnothing_top.aspx?SelectionNumber={*null*}\";\n parent.frames[\"frame_top\"].untreadnothing_top.submit();");
				if (Session["EventArg"]==null || Session["EventArg"].ToString()!= "Yes{************}")
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"untreadnothing_main_topShow.aspx\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"untreadnothing_main_downShow.aspx\"");
				}
				Session["EventArg"]=null;
				return;
			}
			Session["EventArg"]=null;
			int intIndex;
			// The number is read from the column index that UIUtil.GetIndex returns for 单据编号.
			intIndex=UIUtil.GetIndex(DataGridPro1.theDataGrid.Columns,strShowFileds[0]);

			strNumber=((DataGridItem)DataGridPro1.theDataGrid.Items[intMergeIndex]).Cells[intIndex].Text;

			// The number is URL-encoded before it goes into each frame's query string.
			JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"untreadnothing_main_topShow.aspx?strNumber="  +  Server.UrlEncode(strNumber)  +"\"");
			JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"untreadnothing_main_downShow.aspx?strNumber="  +  Server.UrlEncode(strNumber)  +"\"");
			JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].untreadnothing_top.action=\"untreadnothing_top.aspx?SelectionNumber="  +  Server.UrlEncode(strNumber)  +"\";\n parent.frames[\"frame_top\"].untreadnothing_top.submit();");
		}
		private void DataGridPro1_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
			TableCell cel;
			// Index 2 is the 状态 column by the order set in Init. Header cells hold the header
			// text, not a code, so they stay unchanged.
			cel=((DataGridItem)e.Item).Cells[2];
			if ( cel.Text.Trim()=="OP")
				cel.Text="未改库存";
			if ( cel.Text.Trim()=="CL")
				cel.Text="已改库存";
		}
		void ShowAll()
		{
			string strSQL;
			strSQL="Select  " + strShowFileds[0];

			for (int i=1;i<=strShowFileds.GetUpperBound(0);i++)
			{
				strSQL=strSQL +","+ strShowFileds[i] ;
			}

			strSQL=strSQL + "   from  仓储库存_业务主表  where 业务编号='7102' and  有无订单='S' and     (状态='OP' or 状态='CL')  ";


			DBZenberia hexiedatagrid =new DBZenberia();
			hexiedatagrid.ExecuteSelectCommand(strSQL,"仓储库存_业务主表");

			ShowDataGrid(hexiedatagrid.theDataSet.Tables["仓储库存_业务主表"]);

		}
		/// <summary>
		/// Binds the table that the query filled.
		/// </summary>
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
			this.Init += new System.EventHandler(this.untreadnothing_left_Init);
		}
		#endregion

		private void untreadnothing_left_Init(object sender, System.EventArgs e)
		{
			if (!this.Page.IsPostBack)
			{
				DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;

			}
			// The three widths follow the column order of strShowFileds.
			DataGridPro1.szColumnsWidth="80,80,60";
			DataGridPro1.bAllowMultiSelection=false;
            
			//设输出字段，添加列
			strShowFileds= new string[3];
			strShowFileds[0]="单据编号";
			strShowFileds[1]="单据日期";
			strShowFileds[2]="状态";

			BoundColumn  bcolAdd;
			// Each column's header and data field are the same field name.
			for (int i=0;i<=strShowFileds.GetUpperBound(0);i++)
			{
				bcolAdd=new BoundColumn();
				bcolAdd.HeaderText=strShowFileds[i];
				bcolAdd.DataField=strShowFileds[i];
				if (i==1)
				{
					// {0:d} shows only the short date part of 单据日期.
					bcolAdd.DataFormatString="{0:d}";
				}

				DataGridPro1.theDataGrid.Columns.Add(bcolAdd);
			}

		}

	}
}
