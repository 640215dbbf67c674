/*
 * Preview page for a supplier range over 采购进货_询价子表. The Init handler redirects anonymous users and
 * adds double-click supplier pickers to both boxes. Page_Load copies a picked supplier from
 * session into the box named by the query string. On Query, HaveMainTable gathers the distinct
 * suppliers in the range. Those names become an OR formula on myprintprovider.rpt, and the report
 * is handed to the shared print page through session.
 */
using System;
using System.Collections;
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
	/// printprovider_frame 的摘要说明。
	/// </summary>
	public class printprovider_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txtProviderTo;
		protected System.Web.UI.WebControls.TextBox txtProviderFrom;
		protected System.Web.UI.WebControls.Label Label2;
	
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
	
		protected System.Web.UI.WebControls.Label Label1;

		/// <summary>
		/// Opened and closed inside HaveMainTable on each call.
		/// </summary>
		private SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		/// <summary>
		/// Adds each distinct supplier in the inclusive string range to arraylist1 and returns true
		/// when at least one was found. A true result therefore guarantees arraylist1 holds at
		/// least one entry.
		/// </summary>
		private bool HaveMainTable(string strs1,string strs2,ref ArrayList arraylist1)
		{  
			bool tag=false;
			SqlDataReader TSqlDataReader;
			SqlCommand myCommand=new SqlCommand();
			//设置连接资料
			myCommand.Connection=sqlConnection1;
			// 设置SQL语句
			myCommand.CommandText="select distinct 供应商 from 采购进货_询价子表 where 供应商>=@from and 供应商<=@to ";
			myCommand.Parameters.Add(new SqlParameter("@from",strs1));
			myCommand.Parameters.Add(new SqlParameter("@to",strs2));
			
			sqlConnection1.Open();
			//执行语句
			TSqlDataReader=myCommand.ExecuteReader();
			while(TSqlDataReader.Read())
			{
				arraylist1.Add(TSqlDataReader[0].ToString());
				tag=true;
			}
			TSqlDataReader.Close();
			sqlConnection1.Close();
			//back true or false
			return tag;
		}

		private void myStatement()
		{
			//双击输入材料供应商
			txtProviderFrom.Attributes.Add("OnDblClick","SelectProvider()");
			txtProviderTo.Attributes.Add("OnDblClick","SelectProvider()");
		}

		private void myEvent()
		{
			// The session keys are read only when both are set, and both are cleared after any
			// attempt, so a pick fills at most one box once.
			if(Session["mySelectedProvider"]!=null && Session["mySelectedProviderShort"]!=null)
			{
				if(Request.QueryString["dblclickedid"]!=null)
				{
				switch(Request.QueryString["dblclickedid"].ToString())
					{	
						//选择供应商
						case "txtProviderFrom":
							txtProviderFrom.Text=Session["mySelectedProvider"].ToString().Trim();
							break;
						//选择供应商
						case "txtProviderTo":
							txtProviderTo.Text=Session["mySelectedProvider"].ToString().Trim();
							break;
						default:
							break;
					}
				}
				Session["mySelectedProvider"]=null;
				Session["mySelectedProviderShort"]=null;
			}
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!IsPostBack)
			{
				// Safe to read because printprovider_frame_Init has already redirected requests
				// without a user id.
				UIUtil.AdjustToolbar(Toolbar1,Session["uid"].ToString(),"183");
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
			this.Init += new EventHandler(printprovider_frame_Init);
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			//预览
			if(sender.ToString() == "ToolbarButton - btnQuery")
			{
				ArrayList arraylist=new ArrayList();
				// The list is filled by HaveMainTable. When tag is true it has at least one entry,
				// so arraylist[0] below cannot be out of range.
				bool tag = HaveMainTable(txtProviderFrom.Text.ToString().Trim(),txtProviderTo.Text.ToString().Trim(),ref arraylist);
				if(tag.Equals(false))
				{
					JSUtil.Alert(this,"无任何数据！");
					return;
				}
				ReportDocument cryRpt = new ReportDocument();
				cryRpt.Load(Server.MapPath(Request.ApplicationPath+"/Purchase/Quaere/myprintprovider.rpt"));
				// The formula becomes one equality per supplier joined by OR. For P01, P02 and P03
				// this gives ='P01' OR ='P02' OR ='P03' on the 供应商 field, with quotes doubled in
				// each name.
				string tmpstr="{采购进货_询价子表.供应商}='" + arraylist[0].ToString().Replace("'","''")+ "' ";
				for(int i=1;i<arraylist.Count;i++)
				{
					tmpstr = tmpstr + " OR {采购进货_询价子表.供应商}='" + arraylist[i].ToString().Replace("'","''")+ "'";
				}
				cryRpt.DataDefinition.RecordSelectionFormula = tmpstr;
				
				Session["reportSource"]=cryRpt;
				// The redirect ends the request, so the branches below are skipped after a
				// preview.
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
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+ "\\help\\Purchase\\Quaere\\printprovider.htm"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/help/Purchase/Quaere/printprovider.htm",250);
				}
				else if (DBUtil.IsHelpExists("Purchase/Quaere/printprovider.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=Purchase/Quaere/printprovider.aspx",250);
				}
				else
				{
					JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
				}
			}
		}

		/// <summary>
		/// Attached in InitializeComponent before base.OnInit, so this runs when Init fires, ahead
		/// of Page_Load.
		/// </summary>
		private void printprovider_frame_Init(object sender, System.EventArgs e)
		{
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath +"/PleaseLogin.aspx");
				Response.End();
				return;
			}

			myStatement();
		}
	}
}
