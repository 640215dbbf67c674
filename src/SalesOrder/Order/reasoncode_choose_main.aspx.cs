/*
 * Shows the reason-code table in a DataGridPro inside a chooser dialog and returns the
 * double-clicked code through Session. The grid columns are built at Init from the same two names
 * that ShowAll selects, so the two arrays must stay in step. The loaded table is kept in ViewState
 * so that a later search can filter it without querying again. Session["Event"], set by the top
 * frame, decides whether to reload or filter.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;
using System.Web.Services;

namespace brametra.SalesOrder.Order
{
	/// <summary>
	/// reasoncode_choose_main 摘要说明。
	/// </summary>
	public class reasoncode_choose_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
        protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Builds "select 原因码,说明 from 基础信息_原因码表" from the column array, fills a DataSet, binds the
		/// grid and stores the table in ViewState for ShowSearchResult.
		/// </summary>
		private void ShowAll()
		{
			string[] arColName;

			SqlDataAdapter sqlDataAdapter1=new SqlDataAdapter();
			SqlCommand sqlcmd=new SqlCommand();
			DataSet tblTemp=new DataSet();


			sqlcmd.Connection=sqlConnection1;
			sqlDataAdapter1.SelectCommand=sqlcmd;
			arColName =new string[] 	{"原因码","说明"};

			sqlcmd.CommandText = "select "+arColName[0];
			for (int i=1;i<=arColName.GetUpperBound(0);i++)
			{
				sqlcmd.CommandText=sqlcmd.CommandText +","+arColName[i];
			}

			sqlcmd.CommandText=sqlcmd.CommandText+string.Format(" from   基础信息_原因码表 ");
			sqlConnection1.Close();
			sqlConnection1.Open();
			sqlDataAdapter1.Fill(tblTemp);
			DataTable TempTable=tblTemp.Tables[0];
			sqlConnection1.Close();

			DataGridPro1.DataSource=TempTable;
			DataGridPro1.DataBind();			
			// 将表使用ViewState记录
			ViewState.Add("tblShowBom",TempTable);
		}

		/// <summary>
		/// Takes cell 0 of the clicked row, which is the reason code, and stores it in
		/// Session["strReasonCode"]. It then closes the dialog's parent window with
		/// window.returnValue set to 'SubmitForm'.
		/// </summary>
		private void DataGridPro1_OnDblClick(ref System.Web.UI.WebControls.DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
		{
			int Index;
			Index = iMouseDblClickedRowIndex;

			string strReasonCode= DataGridPro1.theDataGrid.Items[Index].Cells[0].Text.Trim().ToString();

			Session.Add("strReasonCode",strReasonCode);

			string strScript="";
			// 设定窗体返回值
			strScript+="window.returnValue='SubmitForm';\n";
			strScript+="window.parent.close()";
			JSUtil.ExecuteStartup(this, strScript);
		}

		private void ShowSearchResult()
		{
			if (ViewState["tblShowBom"]==null)
			{
				return;
			}
			// The table comes from ViewState, so filtering works on the rows loaded by the last
			// ShowAll, not on fresh database data.
			DataTable TempTable=(DataTable)ViewState["tblShowBom"];

			string strSearchKeys=null;
			bool bFind=false;
			if (Session["EventArg"]!=null)
			{
				strSearchKeys=Session["EventArg"].ToString();
			}
			// Keeps a row when any cell's text contains the search string from Session["EventArg"]
			// as a case-sensitive substring. RemoveAt shifts later rows up, so i steps back to
			// recheck the same index. Example: key "A1" keeps "A12" and drops "B2".
			for (int i=0;i<TempTable.Rows.Count;i++)
			{
				bFind=false;
				for (int j=0;j<TempTable.Columns.Count;j++)
				{
					if (TempTable.Rows[i][j].ToString().IndexOf(strSearchKeys)!=-1)
					{
						bFind=true;
						break;
					}
				}
				if (bFind==false)
				{
					TempTable.Rows.RemoveAt(i);
					i--;
				}
			}
			DataGridPro1.DataSource=TempTable;
			DataGridPro1.DataBind();
			return;
		}
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Session["uid"] == null  ||  Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			// 指定双击的响应函数
			DataGridPro1.OnDblClick+= new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(this.DataGridPro1_OnDblClick);

			if (!IsPostBack)
			{
				DataGridPro1.szColumnsWidth="80,300";
				ShowAll();
			}
			if (Session["Event"] != null)
			{
				// "ShowAll" reloads from the database and "Search" filters the ViewState table; in
				// both cases Event is cleared so it is handled once.
				switch(Session["Event"].ToString())
				{
					case "ShowAll":
						ShowAll();
						Session["Event"] = null;
						return;
					case "Search":
						ShowSearchResult();
						Session["Event"] = null;
						return;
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
			this.ID = "reasoncode_choose_main";
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.prefix_choose_main_Init);
		}
		#endregion

		/// <summary>
		/// Adds one BoundColumn per name, with header and DataField both equal to the SQL column
		/// name. Multi-selection is switched off, so a single row is picked.
		/// </summary>
		private void prefix_choose_main_Init(object sender, System.EventArgs e)
		{
			string[] arColName={"原因码","说明"};
			DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;//水平填满对齐

			DataGridPro1.bAllowMultiSelection=false;
			for (int i=0;i<=arColName.GetUpperBound(0);i++)
			{
				BoundColumn bcTemp=new BoundColumn();
				bcTemp.HeaderText=arColName[i];
				bcTemp.DataField=arColName[i];
				DataGridPro1.theDataGrid.Columns.Add(bcTemp);
			}
		}
	}
}
