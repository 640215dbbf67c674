/*
 * Lets the user pick a start and an end material number, then runs stored procedure pr_average0101
 * over that range. Picking takes two postbacks driven by Hidden1. When Hidden1 holds
 * "startdblclicked" or "enddblclicked", the load stores a material query in Session and opens
 * materpublic.aspx. On the next load it copies Session["publicMaterID"] into the matching box. The
 * toolbar runs the procedure, closes the window or opens help.
 */
namespace brametra.PlanManage.MpsSource
{
	using System;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Configuration;
	using System.Data;	
	using System.Data.OleDb;
	using System.Data.SqlClient;

	using System.IO;	

	/// <summary>
	/// average01 的摘要说明。
	/// </summary>
	public class average01 : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtStart;
		protected System.Web.UI.WebControls.TextBox txtEnd;
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			txtStart.Attributes.Add( "ondblclick" , "startdblclick()");
			txtEnd.Attributes.Add( "ondblclick" , "enddblclick()");
			switch( Hidden1.Value )
			{
				case "startdblclicked":
				{
					// Setting Hidden1 to "start" before the dialog opens makes the next postback
					// take the "start" branch and fill txtStart from the dialog's pick.
					Hidden1.Value ="start";
					// The query lists materials whose 计划方法 is 'MPS' and whose 使用状态 is not '4'.
					// materpublic.aspx receives it through the "materpublicselect" Session key.
					string sql ="SELECT 物料档案_基本档案.物料编号, 物料档案_基本档案.物料名称,物料档案_基本档案.物料规格,CASE 物料档案_基本档案.购制 WHEN 'P' THEN '采购' WHEN 'C' THEN '成品' WHEN 'M' THEN '自制' WHEN 'W' THEN '委外' END AS 供应形态 FROM 物料档案_基本档案 INNER JOIN 物料档案_控制档案 ON 物料档案_基本档案.物料编号 = 物料档案_控制档案.物料编号 WHERE (物料档案_控制档案.计划方法 = 'MPS') AND (物料档案_控制档案.使用状态 <> '4') ";
					Session.Add("materpublicselect",sql);
					JSUtil.OpenDialog(this , "../MpsParameter/materpublic.aspx", 680, 480, "average01");
					break;
				}
				case "start":
				{
					Hidden1.Value =null;
					// If the dialog stored no pick, txtStart keeps its text. Clearing the key
					// afterwards stops the same pick from landing in txtEnd on a later round.
					if( Session["publicMaterID"] != null )
					{
						txtStart.Text = Session["publicMaterID"].ToString();
						Session["publicMaterID"]=null;
					}
					break;
				}
				case "enddblclicked":
				{
					Hidden1.Value ="end";
					string sql ="SELECT 物料档案_基本档案.物料编号, 物料档案_基本档案.物料名称,物料档案_基本档案.物料规格,CASE 物料档案_基本档案.购制 WHEN 'P' THEN '采购' WHEN 'C' THEN '成品' WHEN 'M' THEN '自制' WHEN 'W' THEN '委外' END AS 供应形态 FROM 物料档案_基本档案 INNER JOIN 物料档案_控制档案 ON 物料档案_基本档案.物料编号 = 物料档案_控制档案.物料编号 WHERE (物料档案_控制档案.计划方法 = 'MPS') AND (物料档案_控制档案.使用状态 <> '4') ";
					Session.Add("materpublicselect",sql);
					JSUtil.OpenDialog(this , "../MpsParameter/materpublic.aspx", 680, 480, "average01");
					break;
				}
				case "end":
				{
					Hidden1.Value =null;
					if( Session["publicMaterID"] != null )
					{
						txtEnd.Text = Session["publicMaterID"].ToString();
						Session["publicMaterID"]=null;
					}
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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			switch (sender.ToString())
			{
				//退出计算
				case "ToolbarButton - btnExit":
				{
					JSUtil.CloseWindow(this);
					break;
				}
				//帮助操作
				case "ToolbarButton - btnHelp":
				{
					// Help is looked up in three steps: a static page under the application's help
					// folder, then a help entry DBUtil reports, and otherwise an alert with
					// message 1400 from ZenberiaDataBase.
					if ( File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\PlanManage\\MpsSource\\average.htm")) 
					{
					JSUtil.OpenIEWindowRight(this , Request.ApplicationPath + "/help/PlanManage/MpsSource/average.htm", 250);
					}
					else if (DBUtil.IsHelpExists("PlanManage/MpsSource/average.aspx"))
					{
					JSUtil.OpenIEWindowRight(this , Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=PlanManage/MpsSource/average.aspx", 250);
					}
					else
					{
					ZenberiaDataBase ZenberiaDataBaseUtil = new ZenberiaDataBase();	
					JSUtil.Alert(this, ZenberiaDataBaseUtil.Info(1400));
					}
					break;
				}
				//平均计算
				case "ToolbarButton - btnCalculate":
				{
					Calculate();
					break;
				}
			}			
		}

		private void Calculate()
		{

			System.Data.SqlClient.SqlConnection sqlCnn =	new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["brametraSqlConnectionString"]);
			System.Data.SqlClient.SqlCommand sqlCmd =		new System.Data.SqlClient.SqlCommand(null , sqlCnn);

			//打开连接
			sqlCnn.Open();

			sqlCmd.CommandText="[pr_average0101]";
			sqlCmd.CommandType=CommandType.StoredProcedure; 
			// Both boxes are trimmed and sent as NVarChar of length 20. An empty box is sent as an
			// empty string, not as null.
			sqlCmd.Parameters.Add("@v_spart",SqlDbType.NVarChar,20);
			sqlCmd.Parameters.Add("@v_epart",SqlDbType.NVarChar,20);
			//定义参数
			sqlCmd.Parameters["@v_spart"].Value= txtStart.Text.Trim();  
			sqlCmd.Parameters["@v_epart"].Value= txtEnd.Text.Trim();  
			

			//执行计算过程
			try
			{
				sqlCmd.ExecuteNonQuery();
			}
			catch(System.Exception ex)
			{
				// On failure the connection is closed here and the method returns, so "执行完毕!"
				// appears only when ExecuteNonQuery completes.
				sqlCnn.Close();
				JSUtil.Alert(this, "执行不成功!\n" + ex.ToString());
				return;
			}
			sqlCnn.Close();

			JSUtil.Alert(this, "执行完毕!");
			return;			
		}
	}
}
