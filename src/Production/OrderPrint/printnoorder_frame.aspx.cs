/*
 * Lets a signed-in user pick a print range for production orders by sales order number, material
 * code or production order number, checks the bounds entered, and hands a filtered Crystal Reports
 * document to a shared print page. Double-clicking a box posts back with db=true; OnDBClick then
 * opens a lookup dialog and records in ViewState which mode and which bound was clicked (1 start,
 * 2 end). On the next plain postback, Page_Load copies the value the dialog left in Session into
 * that box and checks that start is not above end. Leaving a box posts back with bl=true, and
 * OnBlur sends the value to a Judge_ method, which checks that it exists in the database before
 * checking the order.
 */
using System;
using System.Data.SqlClient;
using System.Configuration;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Microsoft.Web.UI.WebControls;
using CrystalDecisions.CrystalReports.Engine;

namespace brametra.Production.OrderPrint
{
	/// <summary>
	///		printnoorder_frame 的摘要说明。
	/// </summary>
	public class printnoorder_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.TextBox txtStuff2;
		protected System.Web.UI.WebControls.TextBox txtNo2;
		protected System.Web.UI.WebControls.TextBox txtNo1;
		protected System.Web.UI.WebControls.TextBox txtStuff1;
		protected System.Web.UI.WebControls.TextBox txtSale2;
		protected System.Web.UI.WebControls.TextBox txtSale1;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		/// <summary>
		/// One connection per page instance, built from the BrametraSqlConnectionString app
		/// setting; each Judge_ method opens it and closes it again within the same call.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new SqlConnection ( System.Configuration.ConfigurationSettings.AppSettings [ "BrametraSqlConnectionString" ] );

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Name of the text box that was double-clicked, read only when db=true.
			string DBClick=Request.QueryString["txtdb"];
			// Name of the text box that lost focus; the Judge_ methods read it again from the
			// query string to decide which box to clear.
			string Blur=Request.QueryString["txtbl"];

			//在此处放置用户代码以初始化页面			
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				// Without a non-empty uid in Session, the request goes to the login page before
				// any control is touched.
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			if(!IsPostBack)
			{
				// The first load shows the sales order pair and hides the others, matching the
				// sales-order branch of RadioButtonList1_SelectedIndexChanged.
				Label3.Visible=true;
				Label4.Visible=true;
				Label5.Visible=false;
				Label6.Visible=false;
				Label7.Visible=false;
				Label8.Visible=false;
				this.txtSale1.Visible=true;
				this.txtSale2.Visible=true;
				this.txtStuff1.Visible=false;
				this.txtStuff2.Visible=false;
				this.txtNo1.Visible=false;
				this.txtNo2.Visible=false;
			}

			if(Request.QueryString["db"]=="true")
			{
				// The form action is rewritten in the browser so the next submit does not repeat
				// the double-click or blur event; the two scripts run in order, so the db=false
				// action is the one that remains.
				JSUtil.ExecuteBlock(this,"window.document.printnoorder_frame.action=\"printnoorder_frame.aspx?bl=false\";");		
				JSUtil.ExecuteBlock(this,"window.document.printnoorder_frame.action=\"printnoorder_frame.aspx?db=false\";");        		
				OnDBClick(DBClick);
			}
			else if(Request.QueryString["bl"]=="true")
			{
				JSUtil.ExecuteBlock(this,"window.document.printnoorder_frame.action=\"printnoorder_frame.aspx?bl=false\";");		
				OnBlur(Blur);
			}
			else
			{
				if(Session["BomID"]!=null)
				{
					// The cast expects the Stuff key to have been set by OnDBClick on an earlier
					// postback; ViewState keeps it across requests.
					if((int)ViewState["Stuff"]==1 || (int)ViewState["Stuff"]==2)
					{

						if((int)ViewState["Stuff"]==1)
						{
							txtStuff1.Text=Session["BomID"].ToString();
						}
						if((int)ViewState["Stuff"]==2)
						{
							txtStuff2.Text=Session["BomID"].ToString();
						}
						// string.Compare uses the current culture and compares the text, not a
						// number; for example, start "B100" and end "A900" gives a positive
						// result, so the box just filled is cleared.
						if(txtStuff1.Text.Trim()!="" && txtStuff2.Text.Trim()!="" && string.Compare(txtStuff1.Text.ToString().Trim(),txtStuff2.Text.ToString().Trim())>0)
						{
							if((int)ViewState["Stuff"]==1)
							{
								txtStuff1.Text="";
								JSUtil.Alert(this,"起始物料编号应小于结束物料编号！");
							}
							if((int)ViewState["Stuff"]==2)
							{
								txtStuff2.Text="";
								JSUtil.Alert(this,"结束物料编号应大于起始物料编号！");
							}
						}
					}
					// The Session value is removed so the dialog result is applied only once and
					// is not copied again on later postbacks.
					Session.Remove("BomID");
				}
				else if(Session["ArrSale"]!=null)
				{
					if((int)ViewState["Sale"]==1)
					{
						// The sales dialog leaves a string array, and only its first element, the
						// order number, goes into the box.
						txtSale1.Text=((string[])Session["ArrSale"])[0];
					}
					if((int)ViewState["Sale"]==2)
					{
						txtSale2.Text=((string[])Session["ArrSale"])[0];
					}
					if(txtSale1.Text.Trim()!="" && txtSale2.Text.Trim()!="" && string.Compare(txtSale1.Text.ToString().Trim(),txtSale2.Text.ToString().Trim())>0)
					{
						if((int)ViewState["Sale"]==1)
						{
							txtSale1.Text="";
							JSUtil.Alert(this,"起始销售订单单号应小于结束销售订单单号！");
						}
						if((int)ViewState["Sale"]==2)
						{
							txtSale2.Text="";
							JSUtil.Alert(this,"结束销售订单单号应大于起始销售订单单号！");
						}
					}
					Session.Remove("ArrSale");
				}
				else if(Session["ProductionID"]!=null)
				{
					if((int)ViewState["Production"]==1 || (int)ViewState["Production"]==2)
					{
						if((int)ViewState["Production"]==1)
						{
							txtNo1.Text=Session["ProductionID"].ToString();
						}
						if((int)ViewState["Production"]==2)
						{
							txtNo2.Text=Session["ProductionID"].ToString();
						}
						if(txtNo1.Text.Trim()!="" && txtNo2.Text.Trim()!="")
						{
							// Unlike the other two modes, production numbers are ordered by
							// DBProductionID, which uses the ViewState bound to choose which box
							// to clear.
							DBProductionID(txtNo1.Text.Trim(),txtNo2.Text.Trim());
						}
					}
					Session.Remove("ProductionID");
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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
            this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.RadioButtonList1.SelectedIndexChanged += new System.EventHandler(this.RadioButtonList1_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		#region 双击触发事件
		/// <summary>
		/// Each pair of boxes opens its own lookup dialog with the given width, height and target
		/// frame. ViewState.Add stores 1 for the start box or 2 for the end box, so the following
		/// postback knows where to put the returned value.
		/// </summary>
		private void OnDBClick(string DBClick)
		{
			if((DBClick=="txtSale1") || (DBClick=="txtSale2"))
			{
				JSUtil.OpenDialog(this,"selectsaleno_dialog.aspx",650,450,"printnoorder_frame");
				if(DBClick=="txtSale1")
				{
					ViewState.Add("Sale",1);
				}
				if(DBClick=="txtSale2")
				{
					ViewState.Add("Sale",2);
				}
			}
			if((DBClick=="txtStuff1") || (DBClick=="txtStuff2"))
			{
				JSUtil.OpenDialog(this,"public_dialog.aspx",600,500,"printnoorder_frame");
				if(DBClick=="txtStuff1")
				{
					ViewState.Add("Stuff",1);
				}
				if(DBClick=="txtStuff2")
				{
					ViewState.Add("Stuff",2);
				}
			}
			if((DBClick=="txtNo1") || (DBClick=="txtNo2"))
			{
                JSUtil.OpenDialog(this,"Select_ProductionID_Dialog.aspx",200,500,"printnoorder_frame");
				if(DBClick=="txtNo1")
				{
					ViewState.Add("Production",1);
				}
				if(DBClick=="txtNo2")
				{
					ViewState.Add("Production",2);
				}
			}
		}
		#endregion

		#region Blur触发事件
		/// <summary>
		/// Only the box named in Blur is checked, and only when it holds text; an empty box is left
		/// alone so the user can fill it later.
		/// </summary>
		private void OnBlur(string Blur)
		{
			if((txtStuff1.Text!="" && Blur=="txtStuff1")||(txtStuff2.Text!="" && Blur=="txtStuff2"))
			{
				if(Blur=="txtStuff1")
				{
					Judge_Stuff(txtStuff1.Text.Trim());
				}
				else
				{
					Judge_Stuff(txtStuff2.Text.Trim());
				}
			}
			if((txtSale1.Text!="" && Blur=="txtSale1")||(txtSale2.Text!="" && Blur=="txtSale2"))
			{
				if(Blur=="txtSale1")
				{
					Judge_Sale(txtSale1.Text.Trim());
				}
				else
				{
					Judge_Sale(txtSale2.Text.Trim());
				}
			}
			if((txtNo1.Text!="" && Blur=="txtNo1")||(txtNo2.Text!="" && Blur=="txtNo2"))
			{
				if(Blur=="txtNo1")
				{
					Judge_Productionid(txtNo1.Text.Trim());
				}
				else
				{
					Judge_Productionid(txtNo2.Text.Trim());
				}
			}
			
		}
		#endregion

		#region 验证生产订单号开始与结束是否合规
		/// <summary>
		/// Clears whichever bound the user just picked when start sorts above end; if the ViewState
		/// value is neither 1 nor 2, nothing is cleared.
		/// </summary>
		private void DBProductionID(string strbegin,string strend)
		{
			if(string.Compare(strbegin,strend)>0)
			{
				if((int)ViewState["Production"]==1)
				{
					JSUtil.Alert(this,"起始 生产订单号码 应小于 结束 生产订单号码");
					txtNo1.Text="";
				}
				else if((int)ViewState["Production"]==2)
				{
					JSUtil.Alert(this,"结束 生产订单号码 应大于 起始 生产订单号码");
					txtNo2.Text="";
				}
			}
		}
		#endregion

		#region 验证生产订单号码是否存在
		private void Judge_Productionid(string productionid)
		{
			SqlCommand myCommand=new SqlCommand();
            // A production number counts as valid only if it appears in the unaudited order table
            // with type M or C; the parameter keeps the typed text out of the SQL string.
            myCommand.CommandText="SELECT DISTINCT 生产订单号  FROM 生产控制_未审订单 where (类型='M' OR  类型='C') and  生产订单号=@productionid  ORDER BY 生产订单号 ASC";
			myCommand.Parameters.Add(new SqlParameter("@productionid",productionid));
			myCommand.Connection=sqlConnection1;
			sqlConnection1.Open();
			SqlDataReader myReader=myCommand.ExecuteReader(); 
			if (!myReader.Read())
			{
				JSUtil.Alert(this,"您输入的生产订单号码不存在！");	
				// The box is found by matching its text rather than by the txtbl query value, so
				// if both boxes hold the same missing number, both are cleared.
				if(txtNo1.Text.Trim()==productionid)
				{
					txtNo1.Text="";
				}
				if(txtNo2.Text.Trim()==productionid)
				{
					txtNo2.Text="";
				}
			}
			myReader.Close();
			sqlConnection1.Close();				
			// The order check runs only after the reader and connection are closed. It clears the
			// box whose text equals the value just checked; for example, start "P20" and end "P10"
			// after leaving start clears start.
			if(txtNo1.Text.Trim()!="" && txtNo2.Text.Trim()!="" && string.Compare(txtNo1.Text.Trim(),txtNo2.Text.Trim())>0)
			{
				if(txtNo1.Text.Trim()==productionid)
				{
					JSUtil.Alert(this,"起始 生产订单号码 应小于 结束 生产订单号码");
					txtNo1.Text="";
				}
				else if(txtNo2.Text.Trim()==productionid)
				{
					JSUtil.Alert(this,"结束 生产订单号码 应大于 起始 生产订单号码");
					txtNo2.Text="";
				}
			}
		}
		#endregion

		#region 验证销售订单单号是否存在
		private void Judge_Sale(string sale)
		{
			SqlDataReader myReader; 
			SqlCommand myCommand=new SqlCommand();
			myCommand.Connection = sqlConnection1;
			sqlConnection1.Open();
			// A sales order is accepted only if a supply/demand row of type 0 or 2, with a
			// modified plan quantity above '0', joins to a sales order line on both order number
			// and line number.
			myCommand.CommandText="SELECT 计划管理_供需主表.预测单号,计划管理_供需主表.预测行号 " +
                "FROM 计划管理_供需主表,销售订单_订单子表 WHERE 修改计划量>'0' and (计划管理_供需主表.类型 in ('0','2')) " +
                "and 计划管理_供需主表.预测单号=销售订单_订单子表.销售订单号 and 计划管理_供需主表.预测行号=销售订单_订单子表.行号 and  计划管理_供需主表.预测单号=@sale";
			myCommand.Parameters.Add(new SqlParameter("@sale",sale));
            myReader=myCommand.ExecuteReader(); 
			if (!myReader.Read())
			{
				JSUtil.Alert(this,"您输入的销售订单单号不存在！请双击选择。");	
                if (Request.QueryString["txtbl"] == "txtSale1")
                {
                    txtSale1.Text="";
                }
                if (Request.QueryString["txtbl"] == "txtSale2")
                {
                    txtSale2.Text="";
                }
				// The reader and connection are closed on this early-return path as well, so the
				// shared connection can be opened again on the next check.
				myReader.Close();
				sqlConnection1.Close();
				return;
			}
			myReader.Close();
			sqlConnection1.Close();				
			if(txtSale1.Text.Trim()!="" && txtSale2.Text.Trim()!="")
			{
				if(string.Compare(txtSale1.Text.ToString().Trim(),txtSale2.Text.ToString().Trim())>0)
				{
                    if (Request.QueryString["txtbl"] == "txtSale1")
					{
						txtSale1.Text="";
						JSUtil.Alert(this,"起始销售订单单号应小于结束销售订单单号！");
					}
                    if (Request.QueryString["txtbl"] == "txtSale2")
					{
						txtSale2.Text="";
						JSUtil.Alert(this,"结束销售订单单号应大于起始销售订单单号！");
					}
				}
				// When start and end are the same order number after the order check, the box the
				// user just left is cleared and an alert is shown.
				if(txtSale1.Text.Trim()==txtSale2.Text.Trim())
				{
					JSUtil.Alert(this,"起始销售订单单号的行号应等于结束销售订单单号！");
                    if (Request.QueryString["txtbl"] == "txtSale1")
					{
						txtSale1.Text="";
					}
                    if (Request.QueryString["txtbl"] == "txtSale2")
					{
						txtSale2.Text="";
					}
				}
			}
		}
		#endregion

		#region 验证物料编号是否存在
		private void Judge_Stuff(string stuff)
		{
			SqlDataReader myReader;
			SqlCommand myCommand=new SqlCommand();
			myCommand.Connection = sqlConnection1;
			sqlConnection1.Open();
			//购制包含外协生产（W），因为有些委外加工的产品也做清单打印
			myCommand.CommandText="select 物料档案_基本档案.物料编号 from " + 
				" 物料档案_基本档案,物料档案_控制档案 " + 
				" where (物料档案_基本档案.物料编号=物料档案_控制档案.物料编号) and " +
				" 库存='S' and " +
				" 购制 in ('M','P','W','C') and " +
                " 物料档案_控制档案.使用状态<>4 and " +
				" 物料档案_基本档案.物料编号=@stuff";
			myCommand.Parameters.Add(new SqlParameter("@stuff",stuff));
            myReader=myCommand.ExecuteReader(); 
			if (!myReader.Read())
			{
				JSUtil.Alert(this,"您输入的物料编号不存在！请双击选择。");
				if(Request.QueryString["txtbl"]=="txtStuff1")
				{
					txtStuff1.Text="";
				}
				if(Request.QueryString["txtbl"]=="txtStuff2")
				{
					txtStuff2.Text="";
				}
				myReader.Close();
				sqlConnection1.Close();
				return;
			}
			myReader.Close();
			sqlConnection1.Close();
			// Runs only when the code exists, so a missing code produces one alert rather than
			// two.
			if(txtStuff1.Text.Trim()!="" && txtStuff2.Text.Trim()!="" && string.Compare(txtStuff1.Text.ToString().Trim(),txtStuff2.Text.ToString().Trim())>0)
			{
				if(Request.QueryString["txtbl"]=="txtStuff1")
				{
					txtStuff1.Text="";
					JSUtil.Alert(this,"起始物料编号应小于结束物料编号！");
				}
				if(Request.QueryString["txtbl"]=="txtStuff2")
				{
					txtStuff2.Text="";
					JSUtil.Alert(this,"结束物料编号应大于起始物料编号！");
				}
			}
		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are identified by comparing the sender's string form with its type name and
			// ID.
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				Session.Remove("Event");
				JSUtil.CloseParent(this);
			}
			if(sender.ToString()=="ToolbarButton - btnPrint")
			{
				CrystalDecisions.CrystalReports.Engine.ReportDocument rptReport=new CrystalDecisions.CrystalReports.Engine.ReportDocument();

				if(RadioButtonList1.SelectedItem.Text=="销售订单号码")
				{
					JSUtil.Alert(this,"此栏位不可为空！");
					// An empty end bound stops printing and moves focus to the end box; the start
					// bound may stay empty.
					if(this.txtSale2.Text.Trim()=="")
					{
						JSUtil.ExecuteStartup(this,"window.document.all.txtSale2.focus();");
						return;
					}
					rptReport.Load(Server.MapPath(Request.ApplicationPath+"/Production/OrderPrint/printnoorder1.rpt"));
					// Single quotes are doubled so the value stays inside the quoted string of the
					// Crystal formula; for example, A'1 becomes A''1.
					string strbegin=txtSale1.Text.Trim().Replace("'","''");
					string strend=txtSale2.Text.Trim().Replace("'","''");
					if(strbegin!="")
					{
						// With both bounds set, the formula selects an inclusive range, for
						// example >= 'S001' AND <= 'S009'; with no start, only the upper bound is
						// applied.
						rptReport.DataDefinition.RecordSelectionFormula="{生产控制_未审订单.销售订单号} >= '"+strbegin+"'"+" AND "+"{生产控制_未审订单.销售订单号} <= '"+strend+"'";
					}
					else
					{
						rptReport.DataDefinition.RecordSelectionFormula="{生产控制_未审订单.销售订单号} <= '"+strend+"'";
					}
				}
				if(RadioButtonList1.SelectedItem.Text=="物料编号")
				{
					JSUtil.Alert(this,"此栏位不可为空！");
					if(this.txtStuff2.Text.Trim()=="")
					{
						JSUtil.ExecuteStartup(this,"window.document.all.txtStuff2.focus();");
						return;
					}
					// Each mode loads its own report file, printnoorder1 to printnoorder3, and
					// filters on the matching column of the unaudited production order table.
					rptReport.Load(Server.MapPath(Request.ApplicationPath+"/Production/OrderPrint/printnoorder2.rpt"));
					string strbegin=txtStuff1.Text.Trim().Replace("'","''");
					string strend=txtStuff2.Text.Trim().Replace("'","''");
					if(strbegin!="")
					{
						rptReport.DataDefinition.RecordSelectionFormula="{生产控制_未审订单.物料编号} >= '"+strbegin+"'"+" AND "+"{生产控制_未审订单.物料编号} <= '"+strend+"'";
					}
					else
					{
						rptReport.DataDefinition.RecordSelectionFormula="{生产控制_未审订单.物料编号} <= '"+strend+"'";
					}
				}
				if(RadioButtonList1.SelectedItem.Text=="生产订单号")
				{
					JSUtil.Alert(this,"此栏位不可为空！");
					if(this.txtNo2.Text.Trim()=="")
					{
						JSUtil.ExecuteStartup(this,"window.document.all.txtNo2.focus();");
						return;
					}
					rptReport.Load(Server.MapPath(Request.ApplicationPath+"/Production/OrderPrint/printnoorder3.rpt"));
					string strbegin=txtNo1.Text.Trim().Replace("'","''");
					string strend=txtNo2.Text.Trim().Replace("'","''");
					if(strbegin!="")
					{
						rptReport.DataDefinition.RecordSelectionFormula="{生产控制_未审订单.生产订单号} >= '"+strbegin+"'"+" AND "+"{生产控制_未审订单.生产订单号} <= '"+strend+"'";
					}
					else
					{
						rptReport.DataDefinition.RecordSelectionFormula="{生产控制_未审订单.生产订单号} <= '"+strend+"'";
					}
				}
				// The loaded report is passed to the common print page through Session, and the
				// redirect ends this request.
				Session["reportSource"]=rptReport;
				Response.Redirect(UIUtil.GetCommonPagePath(Request)+"/Print/Default.htm");
			}
			if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				// A static help page under the application's help folder is used first; otherwise
				// the help page is looked up through DBUtil, and if there is none, a stored
				// message is shown.
				string fullpath=Server.MapPath(Request.ApplicationPath)+ @"\help\Production\OrderPrint\printnoorder.htm";
				if(System.IO.File.Exists(fullpath))
				{
					string strFileName=Request.ApplicationPath + "/help/Production/OrderPrint/printnoorder.htm";
					JSUtil.OpenIEWindowRight(this,strFileName,250);
				}
				else
				{
					//if system help has existed
					if(DBUtil.IsHelpExists("Production/OrderPrint/printnoorder.aspx"))
					{
						string strFileName=Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=Production/OrderPrint/printnoorder.aspx";
						JSUtil.OpenIEWindowRight(this,strFileName,250);
					}
					else
					{
						JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
					}
				}
			}
		}

		private void RadioButtonList1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Every box is emptied when the mode changes, so a bound left over from another mode
			// cannot reach the report formula.
			this.txtSale1.Text="";
			this.txtSale2.Text="";
			this.txtStuff1.Text="";
			this.txtStuff2.Text="";
			this.txtNo1.Text="";
			this.txtNo2.Text="";

			if(RadioButtonList1.SelectedItem.Text=="销售订单号码")
			{
				Label3.Visible=true;
				Label4.Visible=true;
				Label5.Visible=false;
				Label6.Visible=false;
				Label7.Visible=false;
				Label8.Visible=false;
				this.txtSale1.Visible=true;
				this.txtSale2.Visible=true;
				this.txtStuff1.Visible=false;
				this.txtStuff2.Visible=false;
				this.txtNo1.Visible=false;
				this.txtNo2.Visible=false;				
			}
			// The material mode shows Label5 and Label8, while the production mode shows Label6
			// and Label7, so each label pair belongs to one mode.
			if(RadioButtonList1.SelectedItem.Text=="物料编号")
			{
				Label3.Visible=false;
				Label4.Visible=false;
				Label5.Visible=true;
				Label6.Visible=false;
				Label7.Visible=false;
				Label8.Visible=true;
				this.txtSale1.Visible=false;
				this.txtSale2.Visible=false;
				this.txtStuff1.Visible=true;
				this.txtStuff2.Visible=true;
				this.txtNo1.Visible=false;
				this.txtNo2.Visible=false;							
			}
			if(RadioButtonList1.SelectedItem.Text=="生产订单号")
			{
				Label3.Visible=false;
				Label4.Visible=false;
				Label5.Visible=false;
				Label6.Visible=true;
				Label7.Visible=true;
				Label8.Visible=false;
				this.txtSale1.Visible=false;
				this.txtSale2.Visible=false;
				this.txtStuff1.Visible=false;
				this.txtStuff2.Visible=false;
				this.txtNo1.Visible=true;
				this.txtNo2.Visible=true;	
			}
		}
	}
}
