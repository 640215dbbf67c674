/*
 * Preview page for a material-number range over the table 采购进货_交易资料. The Init handler turns
 * anonymous users away and adds double-click handlers to both range boxes. Page_Load copies a
 * material picked in a selection window from session into the box named by the query string. On
 * Query, HaveMainTable first confirms that rows exist in the range. A Crystal report filtered to
 * the same range is then stored in session, and the browser is sent to the shared print page.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Configuration;
using System.Data.SqlClient;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using System.Xml.Xsl;
using System.IO;

namespace brametra.Purchase.Quaere
{
	/// <summary>
	/// printhistory_frame 的摘要说明。
	/// </summary>
	public class printhistory_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txtMaterialTo;
		protected System.Web.UI.WebControls.TextBox txtMaterialFrom;
		protected System.Web.UI.WebControls.Label Label2;
	
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
	
		protected System.Web.UI.WebControls.Label Label1;

		/// <summary>
		/// A single connection per page instance, opened and closed inside HaveMainTable.
		/// </summary>
		private SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		/// <summary>
		/// Returns true when any row falls in the inclusive range. The comparison is between
		/// strings, so "A100" to "A200" also takes "A1000", and an empty upper bound lets only
		/// empty material numbers match.
		/// </summary>
		private bool HaveMainTable(string strs1,string strs2)
		{  
			bool tag=false;
			SqlDataReader TSqlDataReader;
			SqlCommand myCommand=new SqlCommand();
			//设置连接资料
			myCommand.Connection=sqlConnection1;
			// 设置SQL语句
			myCommand.CommandText="select * from 采购进货_交易资料 where 物料编号>=@from and 物料编号<=@to ";
			myCommand.Parameters.Add(new SqlParameter("@from",strs1));
			myCommand.Parameters.Add(new SqlParameter("@to",strs2));
			
			sqlConnection1.Open();
			//执行语句
			TSqlDataReader=myCommand.ExecuteReader();
			while(TSqlDataReader.Read())
			{
				tag=true;
			}
			TSqlDataReader.Close();
			sqlConnection1.Close();
			//back true or false
			return tag;
		}

		private void myStatement()
		{
			//输入物料编号...编号区间物料双击框选
			txtMaterialFrom.Attributes.Add("OnDblClick","SelectMaterial()");
			txtMaterialTo.Attributes.Add("OnDblClick","SelectMaterial()");
		}

		private void myEvent()
		{
			// Both session keys must be set. The value goes into the box that dblclickedid names,
			// and both keys are then cleared even for an unknown or missing id, so a selection is
			// used at most once.
			if(Session["mySelectedMaterielNameInMain2"]!=null && Session["mySelectedMaterielInMain2"]!=null)
			{
				if(Request.QueryString["dblclickedid"]!=null)
				{
				switch(Request.QueryString["dblclickedid"].ToString())
					{	
						//选择材料编号1
						case "txtMaterialFrom":
							txtMaterialFrom.Text=Session["mySelectedMaterielInMain2"].ToString().Trim();
							break;
						//选择材料编号2
						case "txtMaterialTo":
							txtMaterialTo.Text=Session["mySelectedMaterielInMain2"].ToString().Trim();
							break;
						default:
							break;
					}
				}
				Session["mySelectedMaterielInMain2"]=null;
				Session["mySelectedMaterielNameInMain2"]=null;
			}
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!IsPostBack)
			{
				// Session["uid"] is safe to read here because the Init handler has already
				// redirected anonymous requests.
				UIUtil.AdjustToolbar(Toolbar1,Session["uid"].ToString(),"182");
			}
			myEvent();
		}
		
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
			this.Toolbar1.ButtonClick += new EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new EventHandler(printhistory_frame_Init);
		}

		/// <summary>
		/// Attached in InitializeComponent before base.OnInit, so it runs when Init fires, ahead of
		/// Page_Load.
		/// </summary>
		private void printhistory_frame_Init(object sender, System.EventArgs e)
		{
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath +"/PleaseLogin.aspx");
				Response.End();
				return;
			}

			myStatement();
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			//预览
			if(sender.ToString() == "ToolbarButton - btnQuery")
			{
				bool tag = HaveMainTable(txtMaterialFrom.Text.ToString().Trim(),txtMaterialTo.Text.ToString().Trim());
				if(tag.Equals(false))
				{
					JSUtil.Alert(this,"无任何数据！");
					return;
				}
				ReportDocument cryRpt = new ReportDocument();
				cryRpt.Load(Server.MapPath(Request.ApplicationPath+"/Purchase/Quaere/myprinthistory.rpt"));
				// The formula repeats the SQL range on the report's table. Single quotes are
				// doubled so a value such as O'Neil stays one literal.
				cryRpt.DataDefinition.RecordSelectionFormula = "{采购进货_交易资料.物料编号}>='" + txtMaterialFrom.Text.ToString().Trim().Replace("'","''") + "'  AND {采购进货_交易资料.物料编号}<='" + txtMaterialTo.Text.ToString().Trim().Replace("'","''") + "' ";
				
				// Response.Redirect ends the request, so the exit and help checks below are not
				// reached after a preview.
				Session["reportSource"]=cryRpt;
				Response.Redirect(UIUtil.GetCommonPagePath(Request) + "/Print/Default.htm");
			}

			//退出
			if(sender.ToString() == "ToolbarButton - btnExit")
			{				
				JSUtil.CloseParent(this);			
			}

			//帮助
			if (sender.ToString() == "ToolbarButton - btnHelp")
			{
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+ "\\help\\Purchase\\Quaere\\printhistory.htm"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/help/Purchase/Quaere/printhistory.htm",250);
				}
				else if (DBUtil.IsHelpExists("Purchase/Quaere/printhistory.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=Purchase/Quaere/printhistory.aspx",250);
				}
				else
				{
					JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
				}
			}
		}
	}
}
