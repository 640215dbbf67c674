/*
 * Shows rows of 系统数据_单据编号 in a single-select grid inside a dialog and returns the chosen 前缀 to the
 * window that opened it. The four names in strs drive both the grid columns and every SELECT list,
 * so they must stay in step. The base condition is fixed in ViewState on first load from
 * Session["Group"]. Session["Event"] (ShowAll, Search or Filter) picks which query rebuilds the
 * grid and is cleared after that query runs. Selection changes reach the top toolbar frame through
 * Session["Selection"].
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;
using Microsoft.Web.UI.WebControls;

namespace brametra.Quality.Purchasetask
{
	public class inventory_prefix_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Holds the column names; Init rebuilds it on every request, before Load reads it.
		/// </summary>
		protected string[] strs;

		private void ShowDataGrid(DataTable DT)
		{
			DataGridPro1.DataSource=DT;
			DataGridPro1.DataBind();
		}
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			int selectIndex =DataGridPro1.GetFirstSelectedItemIndex();
			// -1 means nothing is selected. The top frame is still resubmitted so it can disable
			// its 确定 button.
			if(selectIndex==-1)
			{
				Session["Selection"]=null;
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].inventory_prefix_top");
				return;
			}
			// Cell 0 holds 前缀, the first entry of strs.
			Session.Add("Selection",DataGridPro1.theDataGrid.Items[selectIndex].Cells[0].Text);
			JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].inventory_prefix_top");
		}
		private void DataGridPro1_OnDblClick(ref System.Web.UI.WebControls.DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
		{
			int selectIndex =DataGridPro1.GetFirstSelectedItemIndex();
			// thingNumber carries the prefix, and returnValue "SubmitForm" is the same value the
			// top frame's 确定 button returns.
			Session.Add("thingNumber",DataGridPro1.theDataGrid.Items[selectIndex].Cells[0].Text);
			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
			JSUtil.CloseWindow(this);
		}
		private void ShowAll(string strID)
		{
			// Builds "Select 前缀,当前编号,说明,结束编号 from 系统数据_单据编号 where <strID>".
			string strSql="Select  "+strs[0];
			int i;
			for(i=1;i<=strs.GetUpperBound(0);i++)
			{
				strSql=strSql+","+strs[i];
			}
			strSql=strSql+"  from  系统数据_单据编号 where "+strID;

			DBZenberia myDB=new DBZenberia();
			myDB.ExecuteSelectCommand(strSql,"系统数据_单据编号");
			ShowDataGrid(myDB.theDataSet.Tables["系统数据_单据编号"]);
		}

		private void ShowSearchResult(string strID)
		{
			string strSql="Select  "+strs[0];
			int i;
			for(i=1;i<=strs.GetUpperBound(0);i++)
			{
				strSql=strSql+","+strs[i];
			}
			int j;
			DBZenberia myDB;
			// Single quotes are doubled so the search text stays inside the literal: O'K becomes
			// O''K.
			string searchText=Session["EventArg"].ToString().Replace("'","''");
			// A row matches when any column contains the text. For "AB" the condition is 前缀 like
			// '%AB%' or 当前编号 like '%AB%' or 说明 like '%AB%' or 结束编号 like '%AB%'.
			strSql=strSql+"  from  系统数据_单据编号 where "+strID+"  and ( "+strs[0]+"  like  '%"+searchText+"%'  ";
			for(j=1;j<=strs.GetUpperBound(0);j++)
			{
				strSql=strSql+" or  "+strs[j]+"  like  '%"+searchText+"%'  ";
			}
			strSql=strSql+")";
			myDB=new DBZenberia();
			myDB.ExecuteSelectCommand(strSql,"系统数据_单据编号");
			ShowDataGrid(myDB.theDataSet.Tables["系统数据_单据编号"]);
		}
		private void ShowFilterResult(string strID)
		{
			string strSql="Select  "+strs[0];
			int i;
			for(i=1;i<=strs.GetUpperBound(0);i++)
			{
				strSql=strSql+","+strs[i];
			}
			DBZenberia myDB;
			// The filter text from Session["EventArg"] is inserted exactly as written, in
			// parentheses after the base condition.
			strSql=strSql+"  from  系统数据_单据编号 where "+strID+" and  ("+Session["EventArg"].ToString()+")";
			myDB=new DBZenberia();
			myDB.ExecuteSelectCommand(strSql,"系统数据_单据编号");
			ShowDataGrid(myDB.theDataSet.Tables["系统数据_单据编号"]);
		}
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null||Session["uid"].ToString()=="")
			{	
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");		
				Response.End();
				return;
			}	
			// Handlers are attached on every request because delegate subscriptions are not kept
			// between requests.
			this.DataGridPro1.functionSelectedIndexChangedEventHandler+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			this.DataGridPro1.OnDblClick +=new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(this.DataGridPro1_OnDblClick);
			if(!this.Page.IsPostBack)	
			{
				if(Session["Group"]!=null)
				{
					// Only level-2, enabled records of the session's group are listed.
					this.ViewState["strWhere"] =" 组别='"+Session["Group"].ToString()+"' and  级数='2'  and  禁用='N'";
				}
				else
				{
					this.ViewState["strWhere"] ="";
				}
				ShowAll(this.ViewState["strWhere"].ToString());
			}
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					//刷新处理
					case "ShowAll":
						ShowAll(this.ViewState["strWhere"].ToString());
						Session["Event"]=null;
						break;
					case "Search":
						ShowSearchResult(this.ViewState["strWhere"].ToString());
						Session["Event"]=null;
						break;
					case "Filter":
						ShowFilterResult(this.ViewState["strWhere"].ToString());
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.inventory_prefix_main_Init);
		}
		#endregion

		private void inventory_prefix_main_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.bAllowMultiSelection=false;
			// One width per entry of strs, in the same order.
			DataGridPro1.szColumnsWidth="40,55,160,55";
			if(!this.Page.IsPostBack)
			{
				DataGridPro1.Align = CustomControl.DataGridPro.GridAlign.Full;
			}
			strs =new string[4];
			strs[0]="前缀";
			strs[1]="当前编号";
			strs[2]="说明";
			strs[3]="结束编号";

			for(int i=0;i<=strs.GetUpperBound(0);i++)
			{
				System.Web.UI.WebControls.BoundColumn bcolumn=new System.Web.UI.WebControls.BoundColumn();
				bcolumn.HeaderText=strs[i];
				bcolumn.DataField=strs[i];
				DataGridPro1.theDataGrid.Columns.Add(bcolumn);
			}
		}

	}
}
