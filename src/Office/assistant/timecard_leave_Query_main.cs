/*
 * Shows approved leave records from 协同办公_考勤登记 in a DataGridPro with reason, start and end date
 * columns. During Init the page adds the grid columns and builds strs, the select list shared by
 * ShowAll, ShowSearchResult and ShowFilterResult. On load it requires a uid in the session and
 * binds all matching rows the first time. After that it serves one queued Session["Event"]
 * request, using Session["EventArg"] as the search text or filter input.
 */
using System;
using System.Configuration;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using brametra.CustomControl;

using System.Xml.Xsl;
using System.Web.Caching;
using CrystalDecisions;


namespace brametra.Office.assistant
{
	public class timecard_leave_Query_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		/// <summary>
		/// One connection serves every query; each method opens it, binds a reader, and closes it
		/// again.
		/// </summary>
		protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private string[] strs;

		//显示DataGrid
		private void ShowDataGrid(SqlDataReader dreader)
		{
			DataGridPro1.DataSource = dreader;
			DataGridPro1.DataBind();
		}
	
		//显示全部记录
		private void ShowAll()
		{
			SqlCommand cmd = new SqlCommand();
			SqlDataReader  dreader;
			cmd.Connection=sqlConnection1;
			cmd.CommandText="select "+strs[0];
			for(int i=1;i<=strs.GetUpperBound(0);i++)
			{
				cmd.CommandText=cmd.CommandText+","+strs[i];
			}
			cmd.CommandText +=" from 协同办公_考勤登记";
			// Only rows with register type '2' and 批示标记 '3' are listed; the search and filter
			// queries keep the same pair of conditions.
			cmd.CommandText +=" where 考勤登记类型='"+"2"+"' and 批示标记='"+"3"+"'";
			sqlConnection1.Open();
			dreader = cmd.ExecuteReader();
			
			ShowDataGrid(dreader);
			dreader.Close();				
			sqlConnection1.Close();
		}

		//显示搜索的结果
		private void ShowSearchResult()
		{
			SqlCommand cmd = new SqlCommand();
			SqlDataReader  dreader;
			int i;
			cmd.Connection=sqlConnection1;
			cmd.CommandText="select "+strs[0];
			for(i=1;i<=strs.GetUpperBound(0);i++)
			{
				cmd.CommandText=cmd.CommandText+","+strs[i];
			}
			cmd.CommandText +=" from 协同办公_考勤登记";
			cmd.CommandText +=" where 考勤登记类型='"+"2"+"' and 批示标记='"+"3"+"'";
			// This throws if Session["EventArg"] is missing. The % on both sides turns the LIKE
			// into a substring match on 处理事宜 and on both date columns.
			cmd.Parameters.AddWithValue("@EventArg", "%"+Session["EventArg"].ToString()+"%");
			cmd.CommandText=cmd.CommandText+" and (处理事宜 like @EventArg";
			cmd.CommandText=cmd.CommandText+" or "+strs[1]+" like @EventArg";
			// The closing parenthesis groups the three LIKE tests, so the OR cannot bypass the
			// type and approval conditions.
			cmd.CommandText=cmd.CommandText+" or "+strs[2]+" like @EventArg)";
			sqlConnection1.Open();
			dreader = cmd.ExecuteReader();
			
			ShowDataGrid(dreader);
			dreader.Close();				
			sqlConnection1.Close();
		}

		//显示过滤的结果
		private void ShowFilterResult()
		{
			SqlCommand cmd = new SqlCommand();
			SqlDataReader  dreader;
			int i;
			cmd.Connection=sqlConnection1;
			cmd.CommandText="select "+strs[0];
			for(i=1;i<=strs.GetUpperBound(0);i++)
			{
				cmd.CommandText=cmd.CommandText+","+strs[i];
			}
			cmd.CommandText +=" from 协同办公_考勤登记";
			cmd.CommandText +=" where 考勤登记类型='"+"2"+"' and  批示标记='"+"3"+"'";
			// ParameterizeFilter receives cmd and returns a condition, and that condition is ANDed
			// after the fixed conditions.
			cmd.CommandText=cmd.CommandText+" and ("+DBUtil.ParameterizeFilter(Session["EventArg"].ToString(),cmd)+")";
			sqlConnection1.Open();
			dreader = cmd.ExecuteReader();
			
			ShowDataGrid(dreader);
			dreader.Close();				
			sqlConnection1.Close();
		}
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}

			if(!IsPostBack)
			{
				this.ShowAll();				
			}
			if(Session["Event"]!=null)
			{
				// Unknown event names fall through and are not cleared, so they stay in the
				// session.
				switch(Session["Event"].ToString())
				{
					case "ShowAll":
						this.ShowAll();
						Session["Event"]=null;
						break;
					case "Search":
						this.ShowSearchResult();
						Session["Event"]=null;
						break;
					case "Filter":
						this.ShowFilterResult();
						Session["Event"]=null;
						break;
				}
			}		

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
			this.Init += new System.EventHandler(this.timecard_leave_Query_main_Init);

		}
		#endregion

		private void timecard_leave_Query_main_Init(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				DataGridPro1.Align=DataGridPro.GridAlign.Full;
			}
            DataGridPro1.bAllowSelection = false;
            // Three comma-separated values, the same count as the columns added below.
            DataGridPro1.szColumnsWidth = "300,60,60";
			strs=new string[3];
			strs[0]="请假原因";
			strs[1]="开始日期";
			strs[2]="结束日期";
			//初始化DataGridPro控件
			BoundColumn bc;
			for(int i=0;i<=strs.GetUpperBound(0);i++)
			{
				bc=new BoundColumn();
				bc.HeaderText=strs[i];
				bc.DataField=strs[i];
				if(i==1 || i==2)
				{
					// Columns 1 and 2 are dates, so they are rendered with the current culture's
					// short date pattern.
					bc.DataFormatString="{0:d}";
				}
				DataGridPro1.theDataGrid.Columns.Add(bc);
			}
            // This runs after the grid columns are bound to the 请假原因 name. The query therefore
            // reads 处理事宜 but returns it under the column name the grid expects.
            strs[0] = "处理事宜 as 请假原因";
		}

	}
}
