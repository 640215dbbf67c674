/*
 * Shows the unfinished tasks of one process, given by the strNum query value, with their
 * work-in-progress quantity. rolemaking_b_Init builds the grid columns on every request. Page_Load
 * fills the grid when strNum is present and then points the form's action at strNum=null, so the
 * page's own postbacks do not query again. A "cancle" event in the session closes the window.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Production.Query
{
	/// <summary>
	/// 工序在制查询的结果（frame_b）：strNum 为工序代号（生产控制_任务工序.工序名称 存的是工序代号），
	/// 列出该工序尚未完工的任务及在制数量（生产数量 - 完成数量）；rolemaking_t 的退出
	/// （Session["Event"] = "cancle"）关闭窗口。写自它的调用者 rolemaking_m、rolemaking_t，仿照 roleschedule_b。
	/// </summary>
	public class rolemaking_b : System.Web.UI.Page
	{
		/// <summary>
		/// Opened and closed by the data adapter in DataGrid_Init.
		/// </summary>
		SqlConnection sqlconnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if((Session["uid"]==null)||(Session["uid"].ToString()==""))
			{
				this.Response.Redirect(this.Request.ApplicationPath+"/PleaseLogin.aspx");
				this.Response.End();
			}

			// The literal "null" marks a postback through the rewritten action, so only a
			// navigation carrying a real value runs the query.
			if(Request.QueryString["strNum"] != null && Request.QueryString["strNum"] != "null")
			{
				DataGrid_Init(Request.QueryString["strNum"]);
				JSUtil.ExecuteBlock(this, "window.document.rolemaking_b.action='rolemaking_b.aspx?strNum=null';");
			}

			if(Session["Event"] != null && Session["Event"].ToString() == "cancle")
			{
				Session.Remove("Event");
				JSUtil.CloseWindow(this);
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
			this.Init += new System.EventHandler(this.rolemaking_b_Init);
		}
		#endregion

		private void DataGrid_Init(string strProcedure)
		{
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = sqlconnection1;
			// 在制数量 is 生产数量 minus 完成数量, so 100 produced with 40 finished shows 60. A null 是否完工
			// counts as unfinished; only 'Y' is excluded.
			cmd.CommandText = " SELECT 生产订单号 , 生产订单行号 as 行号 , 物料编号 , 生产数量 , 完成数量 , 在制数量 = 生产数量 - 完成数量 "
				+ " FROM 生产控制_任务工序 WHERE ( 工序名称 = @procedure ) and ( ISNULL(是否完工,'N') <> 'Y' ) "
				+ " ORDER BY 生产订单号 ASC , 生产订单行号 ASC ";
			cmd.Parameters.Add(new SqlParameter("@procedure", strProcedure));
			// Fill opens and closes the connection itself, so no explicit Open is needed.
			SqlDataAdapter da = new SqlDataAdapter(cmd);
			DataTable DT = new DataTable("生产控制_任务工序");
			da.Fill(DT);

			DataGridPro1.DataSource = DT;
			DataGridPro1.DataBind();
		}

		private void rolemaking_b_Init(object sender, System.EventArgs e)
		{
			//表头即数据栏位，须与查询的栏位名称一致
			string[] strHeader = { "生产订单号", "行号", "物料编号", "生产数量", "完成数量", "在制数量" };
			BoundColumn bound;
			for(int i=0; i<strHeader.Length; i++)
			{
				bound = new BoundColumn();
				bound.HeaderText = strHeader[i];
				bound.DataField = strHeader[i];
				DataGridPro1.theDataGrid.Columns.Add(bound);
			}
		}
	}
}
