/*
 * Shows a bank number picker as a grid built from the bank number table. The first request loads
 * every row, and later requests act on a one-shot Session "Event" value: show all, keyword search,
 * or filter, with the argument taken from Session "EventArg". Selecting a row stores its first
 * cell in Session "Selection" and resubmits the form in the top frame. Double-clicking stores the
 * value in Session "BankNO", returns it to the opening window and closes the page.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using CrystalDecisions.Web;

namespace brametra.CommonUtility.comInterface
{
	public class BankNO_choose_main : System.Web.UI.Page
	{
		#region Control Declarations
		protected DataGridPro DataGridPro1;
		#endregion

  
		#region Private Member Variables
		protected DBZenberia ff_database = new DBZenberia();
		#endregion

		#region Web Form Designer generated code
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
			this.Load += new EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.BankNO_choose_main_Init);
		}
		#endregion

		#region Event Handlers
		private void Page_Load(object sender, EventArgs e)
		{
			// Delegate subscriptions are not kept across requests, so the grid handlers are
			// attached again on every load, postbacks included.
			DataGridPro1.functionSelectedIndexChangedEventHandler+=new DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);		
			DataGridPro1.OnDblClick+=new DataGridPro.dlgtDblClickEventHandler(DataGridPro1_OnDblClick);

			if(!Page.IsPostBack)
			{
				ShowAll();
			}

			// Each event is cleared once handled so a later postback does not repeat it.
			// Unrecognised values stay in Session, and on a first request an event can run after
			// ShowAll.
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					case "ShowAll":
						ShowAll();
						Session["Event"] = null;
						break;
					case "Search":
						ShowSearchResult();
						Session["Event"] = null;
						break;
					case "Filter":
						ShowFilterResult();
						Session["Event"] = null;
						break;
				}
			}
		}

		private void ShowSearchResult()
		{
			// Doubling single quotes keeps the keyword inside the SQL literal, so O'Neil becomes
			// O''Neil. Every {0} receives the same keyword, and the two extra arguments are never
			// used.
			string szKeyword = Session["EventArg"].ToString().Replace("'", "''");
			// The alias must match the DataField of the second grid column added in Init.
			string szSQLStatement = string.Format(" select 银行编号,银行名称 AS 总行名称,分行名称 from 票据现金_银行编号  where ( 银行编号 like '%{0}%' OR 银行名称 like '%{0}%'   OR  分行名称 like '%{0}%') ORDER BY 银行编号",
				szKeyword,szKeyword,szKeyword);
			ff_database.ExecuteSelectCommand(szSQLStatement, "result");
			ShowDataGrid(ff_database.theDataSet.Tables["result"]);
		}

		private void ShowFilterResult()
		{
			// The filter text from Session is passed through DBUtil.ParameterizeFilter together
			// with the database's select command before it is placed in the WHERE clause.
			string szSQLStatement = string.Format(" select 银行编号,银行名称 AS 总行名称,分行名称 from 票据现金_银行编号  where ( {0} ) ORDER BY 银行编号"
				,DBUtil.ParameterizeFilter(Session["EventArg"].ToString(),ff_database.theSqlSelectCommand));
			ff_database.ExecuteSelectCommand(szSQLStatement, "filterresult");
			ShowDataGrid(ff_database.theDataSet.Tables["filterresult"]);
		}
		
		private void ShowDataGrid(System.Data.DataTable DT)
		{
			DataGridPro1.DataSource = DT;
			DataGridPro1.DataBind();
		}

		private void ShowAll()
		{
			string szSQLStatement = "select 银行编号,银行名称 AS 总行名称,分行名称 from 票据现金_银行编号  ORDER BY 银行编号";
			ff_database.ExecuteSelectCommand(szSQLStatement, "result");
			ShowDataGrid(ff_database.theDataSet.Tables["result"]);
		}

		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid,System.Boolean[] arr_bSelection,System.Int32 iMouseClickedRowIndex)
		{			
			//把选择好的记录值传给父Frame
			string szBankNO;
			int iIndex=DataGridPro1.GetFirstSelectedItemIndex();
			// A value of -1 clears the stored selection, so the top frame is resubmitted with
			// nothing selected.
			if(iIndex==-1)// 所有行记录都未选中
			{
				Session["Selection"]=null;
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].BankNO_choose_top");
				return;
			}
			szBankNO=DataGridPro1.theDataGrid.Items[iIndex].Cells[0].Text;
			// An empty cell renders as "&nbsp;", which becomes an empty string here.
			szBankNO=szBankNO.Replace("&nbsp;", "");

			Session.Add("Selection",szBankNO);
			JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].BankNO_choose_top");
		}

		private void DataGridPro1_OnDblClick(ref System.Web.UI.WebControls.DataGrid theDataGrid,System.Int32 iMouseDblClickedRowIndex,System.Int32 iMouseDblClickedColumnIndex)
		{
			//把双击选择的记录值传给调用窗口
			string szBankNO;
			int iIndex=iMouseDblClickedRowIndex;
 
			szBankNO = DataGridPro1.theDataGrid.Items[iIndex].Cells[0].Text;
			szBankNO = szBankNO.Replace("&nbsp;", "");
	
			Session.Add("BankNO",szBankNO);

			// The bank number is URL-encoded before it goes into the script string, so the
			// receiving window gets it encoded.
			JSUtil.ExecuteBlock(this,string.Format("window.returnValue='{0}'", Server.UrlEncode(szBankNO)));
            JSUtil.CloseWindow(this);
		}

		private void BankNO_choose_main_Init(object sender, System.EventArgs e)
		{
			//初始化
			DataGridPro1.szColumnsWidth = "80,200,200";
			DataGridPro1.Align = DataGridPro.GridAlign.Full;

			BoundColumn dcDynamicColumn;
			//将列表
			string[] arr_szColumnNames =new string[3]{"银行编号","总行名称","分行名称"};
			// GetUpperBound(0) is 2, so i runs from 0 to 2 and adds three columns. Each DataField
			// must equal a column name returned by the queries.
			for(int i=0; i<=arr_szColumnNames.GetUpperBound(0);i++)
			{
				dcDynamicColumn = new BoundColumn();
				dcDynamicColumn.HeaderText = arr_szColumnNames[i];
				dcDynamicColumn.DataField = arr_szColumnNames[i];
				DataGridPro1.theDataGrid.Columns.Add(dcDynamicColumn);
			}
		}
		#endregion

	}
}
