/*
 * Shows a grid of user accounts joined with their post number and name, lets the user pick
 * recipients, and hands the choice back to the opener window. Commands arrive through
 * Session["Event"] and Session["EventArg"], and Page_Load sends them to reload, filter, search or
 * confirm. Single clicks rebuild a comma-terminated account list in ViewState["selectPerson"];
 * confirming copies it to Session["Person"], while a double-click sends one account at once. Each
 * query result is bound to the grid and kept in ViewState["DTable"].
 */
namespace brametra.Office.Communion
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using zenberiaCustomControl = brametra.CustomControl;

	/// <summary>
	///	innerShortMessage_SelectPerson_main 的摘要说明。
	/// </summary>
	public class innerShortMessage_SelectPerson_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		DataTable DTable;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// The full list loads on the first request; later requests rebind only when an event
			// below asks for it.
			if (!IsPostBack)
				TableInit();
			if (Session["Event"]!=null)
			{
				
				switch(Session["Event"].ToString())
				{
					case "Filter":
						Session.Remove("Event");
						// The event is removed either way, so it is handled once; filtering runs
						// only when an argument exists.
						if (Session["EventArg"]!=null)
						{
							filter_Table();
							Session.Remove("EventArg");
						}
						break;
					case "ShowAll":
						TableInit();
						Session["Event"]=null;
						break;
					// Needs Session["EventArg"] to hold the search text, since ShowSearchResult
					// calls ToString on it.
					case "Search":
						ShowSearchResult();
						Session["Event"]=null;
						Session["EventArg"]=null;
						break;
					case "btnYes":
						Session.Remove("Event");
						Save();
						break;
					default :
				
						break;
				}
			}
			
		}
		private void Save()
		{
			// An empty string counts like null: no row was selected, so an alert is shown and the
			// window stays open.
			if(ViewState["selectPerson"]==null||ViewState["selectPerson"].ToString()=="")
			{
				JSUtil.Alert(this,"请选择收信人！");
				return;
			}
			Session["Person"]=ViewState["selectPerson"];  
			JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");
			JSUtil.CloseWindow(this);
		}

		private void ShowSearchResult()
		{
			//查找结果
			String sqlStr;

		 	sqlStr = "select 基础信息_岗位编号.岗位编号,基础信息_岗位编号.岗位名称 ,基础信息_用户口令.用户帐号 from 基础信息_用户口令 ,基础信息_岗位编号 ";
			sqlStr += "  where 基础信息_用户口令.岗位编号 = 基础信息_岗位编号.岗位编号  " ;
			// Single quotes in the search text are doubled so the text stays inside the LIKE
			// literal; "ab" matches any account containing ab.
			sqlStr =  sqlStr +  " and  基础信息_用户口令.用户帐号  like '%"+Session["EventArg"].ToString().Replace("'","''")+"%' order by 基础信息_用户口令.岗位编号 ";
			
			DBZenberia dbZenberia1= new DBZenberia();
			dbZenberia1.ExecuteSelectCommand(sqlStr,"部门编号_员工编号");
			DTable=dbZenberia1.theDataSet.Tables["部门编号_员工编号"]; 
			
			DataGridShow(DTable);
			ViewState["DTable"] = DTable;
			Session["EventArg"]=null;
		}
		private void filter_Table()
		{
			string sqlStr=@"select 基础信息_岗位编号.岗位编号,基础信息_岗位编号.岗位名称 ,基础信息_用户口令.用户帐号 from 基础信息_用户口令 ,基础信息_岗位编号 ";
				 sqlStr+="  where 基础信息_用户口令.岗位编号 = 基础信息_岗位编号.岗位编号  " ;
			DBZenberia dbZenberia1= new DBZenberia();
			 // The condition is built by DBUtil.ParameterizeFilter against this command object, so
			 // the same dbZenberia1 must run the query.
			 sqlStr=sqlStr+ " and   ( "+DBUtil.ParameterizeFilter(Session["EventArg"].ToString(),dbZenberia1.theSqlSelectCommand)+" ) order by 基础信息_用户口令.岗位编号 ";
			dbZenberia1.ExecuteSelectCommand(sqlStr,"部门编号_员工编号");
			DTable=dbZenberia1.theDataSet.Tables["部门编号_员工编号"]; 
			DataGridShow(DTable);
			ViewState["DTable"] = DTable;


		}
		private void TableInit()
		{
			string sqlStr=@"select 基础信息_岗位编号.岗位编号,基础信息_岗位编号.岗位名称 ,基础信息_用户口令.用户帐号 from 基础信息_用户口令 ,基础信息_岗位编号 ";
				 sqlStr+="  where 基础信息_用户口令.岗位编号 = 基础信息_岗位编号.岗位编号 " ;
			sqlStr+="  order by 基础信息_用户口令.岗位编号";
			DBZenberia dbZenberia1 = new DBZenberia();
			dbZenberia1.ExecuteSelectCommand(sqlStr,"基础信息_岗位编号");
			DTable=dbZenberia1.theDataSet.Tables["基础信息_岗位编号"]; 
			
			DataGridShow(DTable);
			ViewState["DTable"] = DTable;
		}

		private void DataGridShow(DataTable DT)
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
			this.Init += new System.EventHandler(this.innerShortMessage_SelectPerson_main_Init);
		}
		#endregion
		
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
		{
			string strNumber="";
			
			for(int i=0;i<arr_bSelection.Length;i++)
			{
				
				
				
				// The flags run in step with the grid rows, and cell 2 is the account column;
				// accounts x and y in selected rows 0 and 2 give "x,y,".
				if(arr_bSelection[i])
					
					strNumber+=DataGridPro1.theDataGrid.Items[i].Cells[2].Text.Trim()+",";
				
				
			}
			ViewState["selectPerson"]=strNumber;
			
		}
		private void DblclickRowd(ref DataGrid theDataGrid,int iMouseDblClickedRowIndex,int iMouseDblClickedColumnIndex)
		{
			// Uses the same comma-terminated format as the selection list, with one account.
			string strTo=DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex].Cells[2].Text.Trim()+",";
			Session["Person"]=strTo;  
			JSUtil.ExecuteBlock(this, "window.returnValue='SubmitForm'");
			JSUtil.CloseWindow(this);
		}

		private void innerShortMessage_SelectPerson_main_Init(object sender, System.EventArgs e)
		{
			//双击接受者
			DataGridPro1.OnDblClick += new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(this.DblclickRowd);
			//单击添加
			DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged); 		
			// Each DataField must match a column name in the queries, and this order puts the
			// account at cell 2; the columns are added during Init so they exist before Page_Load
			// binds data.
			string [] strColName=new string [3]{"岗位编号","岗位名称","用户帐号"};
			for (int i=0;i<strColName.Length;i++)
			{
				BoundColumn bcCol = new BoundColumn();
				bcCol.HeaderText = strColName[i];
				bcCol.DataField = strColName[i];

				DataGridPro1.theDataGrid.Columns.Add(bcCol);
			}


		}

	}
}
