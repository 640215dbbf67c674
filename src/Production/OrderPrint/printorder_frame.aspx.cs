/*
 * Serves a print-criteria frame for production orders: it checks the session login, then handles
 * each request according to its query flags and session hand-offs. A double-click request records
 * in ViewState which box (1 start, 2 end) opened a date or order picker, and a later postback
 * copies the picker's session value into that box and checks start against end. Blur requests
 * validate typed dates or look up typed order numbers in the database. The print button builds a
 * Crystal Reports selection formula from the boxes, stores the report in session and redirects to
 * the shared print page.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient; 
using brametra;
using Microsoft.Web.UI.WebControls;
using CrystalDecisions.CrystalReports.Engine; 

namespace brametra.Production.OrderPrint
{
	public class printorder_frame : System.Web.UI.Page
	{
		/// <summary>
		/// One connection shared by Judge_Productionid, which opens and closes it around each
		/// lookup; its connection string comes from app settings.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.TextBox txtDate2;
		protected System.Web.UI.WebControls.TextBox txtDate1;
		protected System.Web.UI.WebControls.TextBox txtseq2;
		protected System.Web.UI.WebControls.TextBox txtseq1;
		protected System.Web.UI.WebControls.TextBox txtno2;
		protected System.Web.UI.WebControls.TextBox txtno1;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Any request without a non-empty uid in session goes to the login page, and
			// Response.End stops the rest of this method from running.
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			
			// Double-click and blur requests arrive as query flags and are handled alone; each
			// resets the form action to a false flag so the next plain postback is not handled the
			// same way again.
			if(Request.QueryString["db"] == "true")
			{
				JSUtil.ExecuteBlock(this, "window.document.printorder_frame.action=\"printorder_frame.aspx?bl=false\";");
				// Both assignments are sent, and the later one runs last in the browser, so the
				// form next posts with db=false.
				JSUtil.ExecuteBlock(this, "window.document.printorder_frame.action=\"printorder_frame.aspx?db=false\";");
				OnDBClick(Request.QueryString["txtdb"]);
				return;
			}
			else if(Request.QueryString["bl"] == "true")
			{
				JSUtil.ExecuteBlock(this, "window.document.printorder_frame.action=\"printorder_frame.aspx?bl=false\";");
				OnBlur(Request.QueryString["txtbl"]);
				return;
			}
			//对话框传回数据
			if(Session["mySelectedData"] != null)
			{
				// ViewState Date was set by OnDBClick on the earlier double-click request: 1
				// routes the picked value to the start box, 2 to the end box.
				if((int)this.ViewState["Date"] == 1 || (int)this.ViewState["Date"] ==2)
				{
					if((int)this.ViewState["Date"] == 1)
					{
						txtDate1.Text = Session["mySelectedData"].ToString();
					}
					if((int)this.ViewState["Date"] == 2)
					{
						txtDate2.Text = Session["mySelectedData"].ToString();
					}
					if(txtDate2.Text.Trim() != "" && txtDate1.Text.Trim() != "") //判断
					{
						DBDate();
					}

				}
				// The value is removed so it is applied only once; the method then returns, so a
				// pending ProductionID in session waits for a later request.
				Session.Remove("mySelectedData") ;

				return;
			}

			//Production Dialog
			if(Session["ProductionID"] != null)
			{
				if((int)this.ViewState["Production"] == 1 || (int)this.ViewState["Production"]== 2)
				{
					if((int)this.ViewState["Production"] == 1)
					{
						// Index 0 of the session array goes to the number box and index 1 to the
						// seq box.
						string[] getProduction = (string[])Session["ProductionID"];
						txtno1.Text = getProduction[0];
						txtseq1.Text = getProduction[1];
					}
					if((int)this.ViewState["Production"] == 2)
					{
						string[] getProduction  = (string[])Session["ProductionID"];
						txtno2.Text = getProduction[0];
						txtseq2.Text = getProduction[1];
					}
					if(txtno1.Text.Trim() != "" && txtno2.Text.Trim() != "")
					{
						// The range is checked only once both numbers are set, so picking the
						// first of a pair never alerts.
						DBProductionID(txtno1.Text.Trim(), txtno2.Text.Trim());
					}
				}
				Session.Remove("ProductionID");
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

		private void OnBlur(string Blur)
		{
			// Blur names the box that lost focus; empty boxes are skipped, so clearing a field
			// raises no alert.
			if((txtDate1.Text  != "" && Blur == "txtDate1") || (txtDate2.Text != "" && Blur == "txtDate2"))
			{
				if(Blur == "txtDate1")
				{
					Judge_month_day_year(txtDate1.Text.Trim());
				}
				else //txtDate2 
				{
					Judge_month_day_year(txtDate2.Text.Trim());
				}
			}
			else if((txtno1.Text != "" && Blur == "txtno1") || (txtno2.Text != "" && Blur == "txtno2"))
			{
				if(Blur == "txtno1")
				{
					Judge_Productionid(txtno1.Text.Trim());
				}
				else
				{
					Judge_Productionid(txtno2.Text.Trim());
				}
			}
		}
		private void DBDate()
		{
			DateTime dt1 = System.Convert.ToDateTime(txtDate1.Text.Trim());
			DateTime dt2 = System.Convert.ToDateTime(txtDate2.Text.Trim());
			// A positive result means the start is later than the end; only the box just picked
			// (ViewState Date) is cleared, so the other choice stays.
			if(DateTime.Compare(dt1, dt2) > 0)
			{
				if((int)this.ViewState["Date"] == 1)
				{
					this.txtDate1.Text = "";
					JSUtil.Alert(this, "起始开工日期应小于结束开工日期！");
				}
				if((int)this.ViewState["Date"] == 2)
				{
					this.txtDate2.Text = "";
					JSUtil.Alert(this, "结束开工日期应大于起始开工日期！");
				}
			}	
		}
		private void DBProductionID(string strbegin, string strend)
		{
			// string.Compare is a culture-aware text comparison, not a numeric one: start "P200"
			// against end "P150" is positive because '2' > '1', and "P90" against "P100" is also
			// positive although 90 < 100.
			int sNum = string.Compare(strbegin, strend);
			if(sNum > 0)
			{
				if((int)this.ViewState["Production"] == 1)
				{
					JSUtil.Alert(this, "起始 生产订单号码 应小于 结束 生产订单号码");
					this.txtno1.Text = "";
					this.txtseq1.Text = "";
					return;
				}
				if((int)this.ViewState["Production"] == 2)
				{
					JSUtil.Alert(this, "结束 生产订单号码 应大于 起始 生产订单号码");
					this.txtno2.Text = "";
					this.txtseq2.Text = "";
				}
			}
		}
		//双击事件
		private void OnDBClick(string DBClick)
		{
			if(DBClick == "txtDate1" || DBClick == "txtDate2")
			{
				// The dialog is opened first and the box index is then stored in ViewState, which
				// comes back on the postback that delivers the picked value.
				JSUtil.OpenDialog(this, "../Order/SelectStockData_dialog.aspx", 300, 220, "printorder_frame");//打开选择日期对话框
				if(DBClick == "txtDate1")
				{
					this.ViewState.Add("Date", 1);
				}
				else
				{
					this.ViewState.Add("Date", 2);
				}
			}
			else if(DBClick == "txtno1" || DBClick == "txtno2")
			{
				JSUtil.OpenDialog(this, "Select_ProOrder_Dialog.aspx", 200, 500, "printorder_frame");//Production Dialog
				if(DBClick == "txtno1")
					this.ViewState.Add("Production", 1);
				else 
					this.ViewState.Add("Production", 2);
			}
		}
		//Blur
		private void Judge_month_day_year(string date)
		{
			// Only the format is checked here; a parse failure clears the box named by the txtbl
			// query value and stops before the range check.
			try
			{
				DateTime.Parse(date);
			}
			catch
			{
				JSUtil.Alert(this, "您输入的日期格式错误！\n请双击选择或输入，若输入\n其格式为：year-month-day。");
				if(Request.QueryString["txtbl"] == "txtDate1")
				{
					this.txtDate1.Text = "";
				}
				if(Request.QueryString["txtbl"] == "txtDate2")
				{
					this.txtDate2.Text = "";
				}
				return;
			}

			// Once both boxes hold dates, the range is checked again, clearing only the box that
			// just lost focus when the start is after the end.
			if(txtDate1.Text.Trim() != "" && txtDate2.Text.Trim() != "")
			{
				DateTime dt1 = System.Convert.ToDateTime(txtDate1.Text.Trim());
				DateTime dt2 = System.Convert.ToDateTime(txtDate2.Text.Trim());
				int sTims =  DateTime.Compare(dt1, dt2);
				if(sTims > 0)
				{
					if(Request.QueryString["txtbl"] == "txtDate1")
					{
						this.txtDate1.Text = "";
						JSUtil.Alert(this, "起始开工日期应小于结束开工日期！");
					}
					if(Request.QueryString["txtbl"] == "txtDate2")
					{
						this.txtDate2.Text = "";
						JSUtil.Alert(this, "结束开工日期应大于起始开工日期！");
					}
				}
			}
		}
		private void Judge_Productionid(string productionid)
		{
			SqlCommand myComd = new SqlCommand();
			// Looks up the typed number among rows of type M or C whose state is neither 0 nor 9;
			// only the first row is read.
			myComd.CommandText = "SELECT DISTINCT 生产订单号,行号  FROM 生产控制_已审订单 where (类型='M' OR  类型='C') and 状态<>'0' and 状态<>'9' and  生产订单号=@productionid  ORDER BY 生产订单号 ASC" ;
			myComd.Parameters.Add(new SqlParameter("@productionid", productionid));
			myComd.Connection = this.sqlConnection1;
			sqlConnection1.Open();
			SqlDataReader myDataReader = myComd.ExecuteReader();
			if(myDataReader.Read() == false)
			{
				JSUtil.Alert(this, "您输入的生产订单号码不存在！");
				// Both boxes are compared to the number, so if start and end hold the same value,
				// both are cleared or both get the line number.
				if(this.txtno1.Text.Trim()==productionid)
				{
					this.txtno1.Text = "";
					this.txtseq1.Text = "";
				}
				if(this.txtno2.Text.Trim()==productionid)
				{
					this.txtno2.Text = "";
					this.txtseq2.Text = "";
				}
			}
			else
			{
				if(this.txtno1.Text.Trim()==productionid)
				{
					this.txtseq1.Text = myDataReader[1].ToString().Trim();
				}
				if(this.txtno2.Text.Trim()==productionid)
				{
					this.txtseq2.Text = myDataReader[1].ToString().Trim();
				}
			}
			myDataReader.Close();
			this.sqlConnection1.Close();				
			// After the lookup, the start/end order is checked with the same text comparison as
			// DBProductionID, clearing the box that was just typed into.
			if(this.txtno1.Text.Trim() != "" && this.txtno2.Text.Trim() != "")
			{
				int sNum = string.Compare(txtno1.Text.Trim(), txtno2.Text.Trim());
				if(sNum > 0)
				{
					if(this.txtno1.Text.Trim()==productionid)
					{
						JSUtil.Alert(this, "起始 生产订单号码 应小于 结束 生产订单号码");
						this.txtno1.Text = "";
						this.txtseq1.Text = "";
						return;
					}
					if(this.txtno2.Text.Trim()==productionid)
					{
						JSUtil.Alert(this, "结束 生产订单号码 应大于 起始 生产订单号码");
						this.txtno2.Text = "";
						this.txtseq2.Text = "";
					}
				}

			}
		}
		private void Toolbar1_ButtonClick(object sender, EventArgs e)
		{
			// Buttons are told apart by the string form of the sender, so renaming a button id
			// changes these matches.
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
				Session.Remove("Event");
				JSUtil.CloseParent(this);
				
			}
			else if(sender.ToString() == "ToolbarButton - btnPrint")
			{
				
				// The end bounds are required; the start bounds may be empty, and which of them
				// are empty picks one of the four formulas below.
				if(this.txtDate2.Text.Trim() == "" || this.txtno2.Text.Trim() == "")
				{
					JSUtil.Alert(this, "此栏位不可为空！");
					if(this.txtno2.Text.Trim() == "")
					{
						JSUtil.ExecuteStartup(this, "window.document.all.txtno2.focus();");
					}
					else if(this.txtDate2.Text.Trim() == "")
					{
						JSUtil.ExecuteStartup(this, "window.document.all.txtDate2.focus();");	
					}
					
					return;
				}

				ReportDocument myReport=new ReportDocument();
				
				myReport.Load(Server.MapPath(Request.ApplicationPath + "/Production/OrderPrint/printorder1.rpt"));
				
				#region 报表选择挑件
				// Single quotes are doubled so they stay inside the quoted literal, and # is
				// removed because it delimits date literals in the formula.
				string no_1 = this.txtno1.Text.Trim().Replace("'", "''");
				string no_2 = this.txtno2.Text.Trim().Replace("'", "''");
				string date_1 = this.txtDate1.Text.Trim().Replace("#", "");
				string date_2 = this.txtDate2.Text.Trim().Replace("#", "");

				if(no_1 != "" && date_1 != "")
				{
					myReport.DataDefinition.RecordSelectionFormula = "{生产控制_已审订单.生产订单号} >= '"+ no_1 +"' AND {生产控制_已审订单.生产订单号} <= '"+no_2 +"' AND {生产控制_已审订单.预开工日} >= #"+ date_1 +"# AND {生产控制_已审订单.预开工日} <= #"+ date_2 +"#";
				}
				else if(no_1 == "" && date_1 == "")
				{
					// With both start boxes empty, e.g. no_2 = "P150", the formula keeps every
					// order number up to P150 whose planned start is on or before date_2.
					myReport.DataDefinition.RecordSelectionFormula = "{生产控制_已审订单.生产订单号} <= '" + no_2 + "' AND {生产控制_已审订单.预开工日} <= #" + date_2 + "#";
				}
				else if(no_1 != "" && date_1 == "")
				{
					myReport.DataDefinition.RecordSelectionFormula = "{生产控制_已审订单.生产订单号} >= '"+ no_1 +"' AND {生产控制_已审订单.生产订单号} <= '"+no_2 +"' AND {生产控制_已审订单.预开工日} <= #"+ date_2 +"#";
				}
				else if(no_1 == "" && date_1 != "")
				{
					myReport.DataDefinition.RecordSelectionFormula = "{生产控制_已审订单.生产订单号} <= '" + no_2 + "' AND {生产控制_已审订单.预开工日} >= #"+ date_1 +"# AND {生产控制_已审订单.预开工日} <= #"+ date_2 +"#";
				}

				#endregion
				// The loaded report is handed to the print page through session rather than the
				// URL.
				Session["reportSource"]=myReport; 
				Response.Redirect(UIUtil.GetCommonPagePath(Request) + "/Print/Default.htm");
			}
			else if(sender.ToString() == "ToolbarButton - btnHelp")
			{
				// A static help page is preferred; otherwise a database help entry is used, else
				// an info message fetched by its id is shown.
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\Production\\OrderPrint\\printorder.htm"))
				{
					JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/help/Production/OrderPrint/printorder.htm", 250);
				}
				else if(brametra.DBUtil.IsHelpExists("Production/OrderPrint/printorder.aspx"))
				{
					JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=Production/OrderPrint/printorder.aspx", 250);
				}
				else
				{
					brametra.ZenberiaDataBase myDBA = new brametra.ZenberiaDataBase();
					JSUtil.Alert(this, myDBA.Info(1400));
				}
			}
		}

	}
}
