/*
 * Lists one account's log entries (time, type and content) in DataGridPro1. When strNumber is
 * present in the query string, its first comma-separated part is taken as the account. That
 * account's entries are queried, bound, and the table is stored in view state under two keys. A
 * script then points the page form's action back at this page.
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

namespace brametra.Office.ComManage
{
	/// <summary>
	/// logReport_main_B 的摘要说明。
	/// </summary>
	public class logReport_main_B : System.Web.UI.Page
	{
		protected DataGridPro DataGridPro1;
		protected DataTable DTable;
      
		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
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
			this.Init += new System.EventHandler(this.logReport_main_B_Init);
		}
		#endregion


		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Request.QueryString["strNumber"]!=null)
			{
				TableInit();
				// The new action has no query string, so later postbacks arrive without strNumber
				// and do not query again.
				JSUtil.ExecuteBlock(this,"window.document.logReport_main_B.action='logReport_main_B.aspx'");
			}			
		}
		
		private void TableInit()
		{
			// For example, "abc,xyz" gives ss[0] = "abc". A value with no comma is used whole.
			string[] ss=Request.QueryString["strNumber"].Split(',');
			
			// Doubling the single quotes keeps the account inside one SQL string literal.
			string str="select 输入时间,日志类型,日志内容 from 协同办公_个人日志 where 用户帐号='"+ss[0].Replace("'","''")+"'";
			
			DBZenberia db=new DBZenberia();
			db.ExecuteSelectCommand(str,"生产控制_任务工序");
			DTable=db.theDataSet.Tables["生产控制_任务工序"];
			DataGridShow(DTable);
			ViewState["DTable"]=DTable;
			ViewState["DTables"]=DTable;
		}
		
		private void DataGridShow(DataTable DT)
		{
			DataGridPro1.DataSource=DT;
			DataGridPro1.DataBind();
		}

		private void logReport_main_B_Init(object sender, System.EventArgs e)
		{
			BoundColumn boundCol;
			// These names must match the three columns in TableInit's select, because each one is
			// both the header text and the DataField.
			string[] strs={"输入时间","日志类型","日志内容"};
			
			if(!Page.IsPostBack)
			{
				DataGridPro1.Align=DataGridPro.GridAlign.Full;
			}

			for(int i=0;i<strs.Length;i++)
			{
				boundCol = new BoundColumn();
				boundCol.HeaderText=strs[i];
				boundCol.DataField=strs[i];
				boundCol.HeaderStyle.CssClass="MustFillItem";

				//加入到DataGrid的数据项集合中
				DataGridPro1.theDataGrid.Columns.Add(boundCol);
			}
		}
	}
}
