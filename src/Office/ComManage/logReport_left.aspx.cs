/*
 * Shows a grid of personal log entries joined with each user's account and post name, for
 * logged-in sessions only. The Init handler builds the five grid columns, then Page_Load loads the
 * unfiltered rows on the first request. Filtering arrives through session state: another page sets
 * Event to "Filter" and EventArg to the filter text. The next load reruns the same join with that
 * filter and removes both keys, so each filter is applied once.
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
	/// logReport_left 的摘要说明。
	/// </summary>
	public class logReport_left : System.Web.UI.Page
	{
		protected System.Data.DataTable DTable;
		
		/// <summary>
		/// MyDataGrid的表格树设置
		/// </summary>
		protected int[][] treeArray;			
		private System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected DataGridPro DataGridPro1;
		
  

		private void Page_Load(object sender, System.EventArgs e)
		{
			// A missing or empty uid counts as not logged in.
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}

			if(!Page.IsPostBack)
			{
				DTableInit();
			}

			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					case "Filter":
						// Event is removed even when EventArg is absent, so a "Filter" without an
						// argument is dropped and the grid keeps whatever was bound earlier.
						Session.Remove("Event");
						if(Session["EventArg"]!=null)
						{
							filter_Table();
							Session.Remove("EventArg");
						}
						break;
					default:
						break;
				}
			}
		}
		
		private void filter_Table()
		{			
			DBZenberia db=new DBZenberia();
			string SqlCommand=" select  协同办公_个人日志.用户帐号,   基础信息_岗位编号.岗位名称,";
			SqlCommand+="       协同办公_个人日志.输入时间,   协同办公_个人日志.日志类型, 协同办公_个人日志.日志内容 ";
			SqlCommand+=" from 协同办公_个人日志,  基础信息_用户口令 ,基础信息_岗位编号 ";
			SqlCommand+=" where   基础信息_用户口令.岗位编号=基础信息_岗位编号.岗位编号"
					 +"  and "
					 +"  协同办公_个人日志.用户帐号 = 基础信息_用户口令.用户帐号 ";
			// The filter is wrapped in parentheses so any OR inside it stays under the two join
			// conditions, e.g. "a or b" becomes "... and (a or b)".
			SqlCommand=SqlCommand+"and   ( "+DBUtil.ParameterizeFilter(Session["EventArg"].ToString(),db.theSqlSelectCommand)+" )  ";
			
			
			db.ExecuteSelectCommand(SqlCommand,"个人日志_用户口令_岗位编号");
			DTable=db.theDataSet.Tables["个人日志_用户口令_岗位编号"];

			ShowDataGrid(DTable);
		}
		
		/// <summary>
		/// 初始化datagrid内容
		/// </summary>
		private void DTableInit()
		{
			DBZenberia db=new DBZenberia();
			string SqlCommand=" select  协同办公_个人日志.用户帐号,   基础信息_岗位编号.岗位名称,";
			SqlCommand+="       协同办公_个人日志.输入时间,   协同办公_个人日志.日志类型, 协同办公_个人日志.日志内容 ";
			SqlCommand+=" from 协同办公_个人日志,  基础信息_用户口令 ,基础信息_岗位编号 ";
			SqlCommand+=" where   基础信息_用户口令.岗位编号=基础信息_岗位编号.岗位编号"
					 +"  and "
					 +"  协同办公_个人日志.用户帐号 = 基础信息_用户口令.用户帐号 ";
			
			db.ExecuteSelectCommand(SqlCommand,"个人日志_用户口令_岗位编号");
			DTable=db.theDataSet.Tables["个人日志_用户口令_岗位编号"];

			ShowDataGrid(DTable);
		}
		
		/// <summary>
		/// 实现显示DataGrid功能
		/// </summary>
		/// <param name="DT"></param>
		private void ShowDataGrid(DataTable DT)
		{
			DataGridPro1.DataSource=DT;
			DataGridPro1.DataBind();
		}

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
			this.Init += new System.EventHandler(this.logReport_left_Init);
		}
		#endregion

		private void logReport_left_Init(object sender, System.EventArgs e)
		{
			BoundColumn boundCol;
			string[] strs={"用户帐号","岗位名称","输入时间","日志类型","日志内容"};
			
			if(!Page.IsPostBack)
			{
				DataGridPro1.Align=DataGridPro.GridAlign.Full;
			}

			// Columns are created on every request, postbacks included. HeaderText and DataField
			// share one name, so each entry must match a result column name of the select in
			// DTableInit and filter_Table.
			for(int i=0;i<strs.Length;i++)
			{
				boundCol = new BoundColumn();
				boundCol.HeaderText=strs[i];
				boundCol.DataField=strs[i];
				boundCol.HeaderStyle.CssClass="MustFillItem";

				//加入到DataGrid的数据项集合中
				DataGridPro1.theDataGrid.Columns.Add(boundCol);
				
				//设置日期格式化
				switch(i)
				{
					// Index 2 is 输入时间, which is shown as a short date.
					case 2:
						boundCol.DataFormatString="{0:d}";
						break;
					default:
						break;
				}		
			}
		}
	}
}
