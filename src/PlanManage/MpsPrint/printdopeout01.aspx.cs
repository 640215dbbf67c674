/*
 * Collects a start and end material number, runs a stored procedure over that range, copies its
 * rows into a working table and opens a report. Each text box is filled through a two-postback
 * round trip coordinated by the hidden field. Printing runs SelectData, which reads the forecast
 * version and calls the procedure. It then runs InputData, which replaces the working table's
 * contents inside one transaction. After that it puts a loaded ReportDocument in session and
 * redirects to the common print page. Any false result stops printing after an alert.
 */
namespace brametra.PlanManage.MpsPrint
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Configuration;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;
	using brametra.CustomControl;
	using CrystalDecisions.Shared;
	using CrystalDecisions.CrystalReports.Engine;

	public class printdopeout01 : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtStartPart;
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.TextBox txtEndPart;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// The called script functions are expected in the page markup; only the attribute is
			// set here.
			txtStartPart.Attributes.Add("ondblclick","txtStartPart_ondblclick()");
			txtEndPart.Attributes.Add("ondblclick","txtEndPart_ondblclick()");
			// Runs in Load, before the toolbar click event, so a picked material is copied into
			// its box before a print on the same postback reads it.
			this.Action();
		}

		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}

		private void Action()
		{
			// Each text box goes through two states: "...Clicked" opens the picker and advances
			// the state, and the following postback copies the picked value back and clears the
			// state.
			switch(Hidden1.Value)
			{
				case "StartPartClicked":
					Hidden1.Value = "StartPart";
					// The picker's query is placed in session before the dialog opens; the start
					// and end cases use the same text.
					Session.Add("materpublicselect","SELECT 物料档案_基本档案.物料编号, 物料档案_基本档案.物料名称,物料档案_基本档案.物料规格,CASE 物料档案_基本档案.购制 WHEN 'P' THEN '采购' WHEN 'C' THEN '成品' WHEN 'M' THEN '自制' WHEN 'W' THEN '委外' END AS 供应形态 FROM 物料档案_基本档案 INNER JOIN 物料档案_控制档案 ON 物料档案_基本档案.物料编号 = 物料档案_控制档案.物料编号 WHERE (物料档案_基本档案.购制 IN ('P', 'C', 'M', 'W'))  AND (物料档案_基本档案.库存 = 'R') AND (物料档案_控制档案.使用状态 <> '4') ");
					JSUtil.OpenDialog(this,"../MpsParameter/materpublic.aspx",500,330,"printdopeout01");
					break;
				case "StartPart":
					Hidden1.Value = null;
					// The session key is cleared after use, so a stale pick cannot land in the
					// other box later.
					if (Session["publicMaterID"]!=null)
					{
						txtStartPart.Text=Session["publicMaterID"].ToString();
						Session["publicMaterID"]=null;
					}
					break;
				case "EndPartClicked":
					Hidden1.Value = "EndPart";
					Session.Add("materpublicselect","SELECT 物料档案_基本档案.物料编号, 物料档案_基本档案.物料名称,物料档案_基本档案.物料规格,CASE 物料档案_基本档案.购制 WHEN 'P' THEN '采购' WHEN 'C' THEN '成品' WHEN 'M' THEN '自制' WHEN 'W' THEN '委外' END AS 供应形态 FROM 物料档案_基本档案 INNER JOIN 物料档案_控制档案 ON 物料档案_基本档案.物料编号 = 物料档案_控制档案.物料编号 WHERE (物料档案_基本档案.购制 IN ('P', 'C', 'M', 'W'))  AND (物料档案_基本档案.库存 = 'R') AND (物料档案_控制档案.使用状态 <> '4') ");
					JSUtil.OpenDialog(this,"../MpsParameter/materpublic.aspx",500,330,"printdopeout01");
					break;
				case "EndPart":
					Hidden1.Value = null;
					if (Session["publicMaterID"]!=null)
					{
						txtEndPart.Text=Session["publicMaterID"].ToString();
						Session["publicMaterID"]=null;
					}
					break;
			}
		}

		private bool SelectData()
		{
			string version=null;
			SqlDataReader newreader;
			DataTable newTable=new DataTable();
			SqlDataAdapter	newsqlda = new SqlDataAdapter();
			SqlConnection	newsqlcon = new SqlConnection(ConfigurationSettings.AppSettings["brametraSqlConnectionString"]);
			SqlCommand		newsqlcom = new SqlCommand(null,newsqlcon); 
			newsqlcon.Open();
			// Only the first row's version is used; an empty result or a read error alerts and
			// returns false.
			newsqlcom.CommandText = "SELECT 预测版本 FROM 计划管理_计划参数";
			try
			{
				newreader = newsqlcom.ExecuteReader(CommandBehavior.CloseConnection);
				if (newreader.Read())
				{
					version=newreader["预测版本"].ToString();
				}
				else
				{
					newsqlcon.Close();
					JSUtil.Alert(this, "无预测版本"); 	
					return false;
				}
			}
			catch (Exception e1)
			{
				
				newsqlcon.Close();
				JSUtil.Alert(this, "无预测版本\n" + e1.ToString()); 	
				return false;
			}
			// Closing the reader also closes the connection, because of CloseConnection. Fill then
			// opens it again itself and leaves it closed as it found it.
			newreader.Close();
			newsqlda.SelectCommand = newsqlcom;
			newsqlcom.Parameters.Clear();
			// The same command object is reused, so its parameters are cleared before switching it
			// to the stored procedure.
			newsqlcom.CommandType=CommandType.StoredProcedure;
			newsqlcom.CommandText="[pr_printdopeout01]";
			newsqlcom.Parameters.Add("@version",SqlDbType.NVarChar,9);
			newsqlcom.Parameters.Add("@startpart",SqlDbType.NVarChar,20);
			newsqlcom.Parameters.Add("@endpart",SqlDbType.NVarChar,20);
			newsqlcom.Parameters["@version"].Value=version;
			// The text box values are passed as typed, an empty box giving an empty string.
			newsqlcom.Parameters["@startpart"].Value=txtStartPart.Text;
			newsqlcom.Parameters["@endpart"].Value=txtEndPart.Text;
			try
			{
				newsqlda.Fill(newTable);
			}
			catch (Exception e1)
			{
				newsqlcon.Close();
				JSUtil.Alert(this, e1.ToString()); 	
				return false;
			}
			newsqlcon.Close();
			// A procedure run with no rows ends printing, and the working table is left untouched.
			if (newTable.Rows.Count==0)
			{
				JSUtil.Alert(this, "无可打印资料");
				return false;
			}
			return InputData(newTable);
		}

		private bool InputData(System.Data.DataTable Table)
		{
			SqlTransaction newtransaction;
			SqlConnection newsqlcon = new SqlConnection(ConfigurationSettings.AppSettings["brametraSqlConnectionString"]);
			SqlCommand	newsqlcom = new SqlCommand(null,newsqlcon); 												  
			newsqlcon.Open();
			// The delete and every insert share one transaction, so a failure on any row restores
			// the previous table contents.
			newtransaction = newsqlcon.BeginTransaction();
			newsqlcom.Transaction=newtransaction;
			try
			{
				newsqlcom.CommandText="DELETE FROM 计划管理_预测消抵";
				newsqlcom.ExecuteNonQuery();
				// Parameters are created once and only their values change per row.
				newsqlcom.Parameters.Add("@part",SqlDbType.NVarChar,20);
				newsqlcom.Parameters.Add("@sdate",SqlDbType.DateTime);
				newsqlcom.Parameters.Add("@edate",SqlDbType.DateTime);
				newsqlcom.Parameters.Add("@qty",SqlDbType.Decimal);
				newsqlcom.Parameters.Add("@relpart",SqlDbType.NVarChar,20);
				newsqlcom.Parameters.Add("@no",SqlDbType.NVarChar,9);
				newsqlcom.Parameters.Add("@seq",SqlDbType.Int);
				newsqlcom.Parameters.Add("@plandate",SqlDbType.DateTime);
				newsqlcom.Parameters.Add("@txqty",SqlDbType.Decimal);
				newsqlcom.Parameters.Add("@dqty",SqlDbType.Decimal);
				newsqlcom.CommandText="INSERT INTO 计划管理_预测消抵 (物料编号, 起始日期, 结束日期, 预测数量, 销售单号, 行号, 预出日期, 订单原量, 消抵数量) VALUES (@part,@sdate,@edate,@qty,@no,@seq,@plandate,@txqty,@dqty)";
				// Every row must have each column named below; a missing column throws inside the
				// try and causes a rollback.
				foreach(System.Data.DataRow thisrow in Table.Rows)
				{
					newsqlcom.Parameters["@part"].Value=thisrow["物料编号"];
					newsqlcom.Parameters["@sdate"].Value=thisrow["起始日期"];
					newsqlcom.Parameters["@edate"].Value=thisrow["结束日期"];
					newsqlcom.Parameters["@qty"].Value=thisrow["预测数量"];
					newsqlcom.Parameters["@relpart"].Value=thisrow["料品编号"];
					newsqlcom.Parameters["@no"].Value=thisrow["预测单号"];
					newsqlcom.Parameters["@seq"].Value=thisrow["行号"];
					newsqlcom.Parameters["@plandate"].Value=thisrow["预出货日"];
					newsqlcom.Parameters["@txqty"].Value=thisrow["订单原量"];
					newsqlcom.Parameters["@dqty"].Value=thisrow["消抵数量"];
					newsqlcom.ExecuteNonQuery();
				}
				newtransaction.Commit();
			}
			catch (Exception e1)
			{
				// A failing rollback is swallowed so that the alert shows the original exception.
				try
				{
					newtransaction.Rollback();
				}
				catch{}
				newsqlcon.Close();
				JSUtil.Alert(this, e1.ToString()); 
				return false;
			}
			
			newsqlcon.Close();
			return true;
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			switch(sender.ToString())
			{
				case "ToolbarButton - btnPrint":
					//打印操作
					if (!SelectData()) return;
					CrystalDecisions.CrystalReports.Engine.ReportDocument crystalrpt = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
					// The report path is built from the application root, so it depends on the
					// folder layout under the site.
					crystalrpt.Load(Server.MapPath(Request.ApplicationPath+"/PlanManage/MpsPrint/CrystalReport4.rpt"));
					// The report object travels in session to the common print page that the
					// redirect opens.
					Session["reportSource"]=crystalrpt; 
					Response.Redirect(UIUtil.GetCommonPagePath(Request)+"/Print/Default.htm");
					break;
				case "ToolbarButton - btnHelp":
					// A static help file is tried first, then a database-registered help page, and
					// otherwise a numbered message is shown.
					if (System.IO.File.Exists(this.Server.MapPath(Request.ApplicationPath)+"\\help\\PlanManage\\MpsPrint\\printdopeout.htm"))
					{
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/help/PlanManage/MpsPrint/printdopeout.htm",250);
					}
					else
					{
						if (DBUtil.IsHelpExists("PlanManage/MpsPrint/printdopeout.aspx"))
						{
							JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=PlanManage/MpsPrint/printdopeout.aspx",250);
						}
						else
						{
							JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
						}
					}
					break;
				case "ToolbarButton - btnExit":
					//退出操作
					JSUtil.CloseWindow(this);
					break;
			}
		}
	
	}
}
