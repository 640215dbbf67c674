/*
 * Lists 基础信息_原因码表 in a single-select DataGridPro and reports choices through Session. The Init
 * handler builds one bound column per name in strs, and every query selects exactly those columns,
 * so strs must be filled before Page_Load runs. The first load shows all rows; after that,
 * Session["Event"] values ShowAll, Search and Filter choose the query and are cleared once
 * handled. A click stores the first cell in Session["Selection"] and submits the top frame's form.
 * A double click stores it as thingNumber and closes the window with return value SubmitForm.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.inventory.Purchase
{
	/// <summary>
	/// cause_choose_main 的摘要说明。
	/// </summary>
	public class cause_choose_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Column names shared by the grid columns and every SELECT list; filled in
		/// cause_choose_main_Init on every request.
		/// </summary>
		protected string[] strs;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{			
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
			// Attached on every request because event subscriptions are not kept across postbacks.
			DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			DataGridPro1.OnDblClick += new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(this.DataGridPro1_OnDblClick); 
		
	
			if (!Page.IsPostBack)
				ShowAll();
			
			// An event is cleared only when one of these three cases matches; any other value
			// stays in Session.
			if (Session["Event"]!=null)
			{             
				switch (Session["Event"].ToString())   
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
		//显示搜索结果
		private void ShowSearchResult()
		{		
			// For the text ab, the condition becomes ( 原因码 like '%ab%' or 说明 like '%ab%' ), with
			// single quotes in the text doubled first.
			string strSQL="Select  " + strs[0] ;
			for (int i=1;i<=strs.GetUpperBound(0);i++)
				strSQL += "," + strs[i] ;			
			strSQL += "  from 基础信息_原因码表 where  ( " + strs[0] + "  like  '%"  + Session["EventArg"].ToString().Replace("'","''") + "%'  " ;
			for (int i=1;i<=strs.GetUpperBound(0);i++)			
				strSQL += " or  " + strs[i] + "  like  '%"  + Session["EventArg"].ToString().Replace("'","''") + "%'  " ;			
			strSQL += ")";
			DBZenberia dbh=new DBZenberia();	
			dbh.ExecuteSelectCommand(strSQL,"基础信息_原因码表");
			ShowDataGrid(dbh.theDataSet.Tables["基础信息_原因码表"]);
		}
		//显示筛选结果
		private void ShowFilterResult()
		{
			string strSQL="Select  " + strs[0];
			for (int i=1;i<=strs.GetUpperBound(0);i++)
				strSQL += "," + strs[i] ;			
			// EventArg is inserted unchanged; it holds the clause text built and test-run by
			// cause_choose_filter_frame.
			strSQL += "  from  基础信息_原因码表 where  (" + Session["EventArg"].ToString() + ")";
			DBZenberia dbh=new DBZenberia();	
			dbh.ExecuteSelectCommand(strSQL,"基础信息_原因码表");
			ShowDataGrid(dbh.theDataSet.Tables["基础信息_原因码表"]);
		}
		//显示全部信息	
		private void ShowAll()
		{				
			string strSQL="Select  " + strs[0] ;
			for (int i=1;i<=strs.GetUpperBound(0);i++)
				strSQL += "," + strs[i] ;//DataField中保存着查询的字段名字
			strSQL += "  from  基础信息_原因码表 ";
			DBZenberia dbh=new DBZenberia();
			dbh.ExecuteSelectCommand(strSQL,"基础信息_原因码表");
			ShowDataGrid(dbh.theDataSet.Tables["基础信息_原因码表"]);
		}

		//显示
		private void ShowDataGrid(DataTable DT)
		{
			DataGridPro1.DataSource=DT;
			DataGridPro1.DataBind();
		}

		//鼠标选择某条记录
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid , bool[] arr_bSelection , int iMouseClickedRowIndex)
		{
			string thingNumber;

			// -1 means no row is selected. Selection is then cleared, but the top frame's form is
			// still submitted.
			int iFirst = DataGridPro1.GetFirstSelectedItemIndex();
			if (iFirst == -1)
			{
				Session["Selection"]=null;
				JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].cause_choose_top");					
				return;
			}
                        
			System.Web.UI.WebControls.DataGridItem dataGridItem = DataGridPro1.theDataGrid.Items[iFirst];
			System.Web.UI.WebControls.TableCell tableCell ;
			tableCell = dataGridItem.Cells[0];
			// Cells[0] is the 原因码 column, the first entry of strs.
			thingNumber=tableCell.Text;
			Session.Add("Selection",thingNumber);
			JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].cause_choose_top");					
		}		
		//双击某个记录
		private void DataGridPro1_OnDblClick(ref System.Web.UI.WebControls.DataGrid theDataGrid , int iMouseDblClickedRowIndex , int iMouseDblClickedColumnIndex)		
		{
			string thingNumber;
			// Uses the first selected row rather than iMouseDblClickedRowIndex. The code goes to
			// Session["thingNumber"], a different key from Selection.
			int iFirst = DataGridPro1.GetFirstSelectedItemIndex();
			System.Web.UI.WebControls.DataGridItem dataGridItem = DataGridPro1.theDataGrid.Items[iFirst];
			System.Web.UI.WebControls.TableCell tableCell ;
			tableCell = dataGridItem.Cells[0];
			thingNumber=tableCell.Text;
			Session.Add("thingNumber",thingNumber);
			JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");
			JSUtil.CloseWindow(this);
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
			this.Init += new System.EventHandler(this.cause_choose_main_Init);
		}
		#endregion

		/// <summary>
		/// Runs during Init, before Page_Load binds data, so the columns exist when ShowDataGrid
		/// binds the table. The width list has one entry per name in strs.
		/// </summary>
		private void cause_choose_main_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.bAllowMultiSelection=false;        
			DataGridPro1.szColumnsWidth="80,120";
			if (!Page.IsPostBack)
                DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			//构造数据项，从绑定字段中获取
			strs=new string[2];            
			strs[0]="原因码";strs[1]="说明";
			for (int i=0;i<=strs.GetUpperBound(0);i++)
			{
				System.Web.UI.WebControls.BoundColumn itemHeader=new System.Web.UI.WebControls.BoundColumn();
				itemHeader.HeaderText=strs[i];
				itemHeader.DataField=strs[i];
				DataGridPro1.theDataGrid.Columns.Add(itemHeader);
			}		
		}
	}
}
