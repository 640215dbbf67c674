/*
 * Serves a form that takes a receipt-number range with row numbers and a date range, runs the
 * stored procedure QT_CreateTestNumber over them, and reports the result in an alert. Filling a
 * field is a round trip. A posted HiddenCommon value names the field, Page_Load opens a calendar
 * or chooser dialog and records that field in ViewState["KindCommon"], and a later load copies the
 * value found in Session["Date"] or Session["Oddnumber"] into the matching textboxes. The first
 * radio item selects business code 6101 and stock_choose.aspx, and the other selects 7301 and
 * stock_choose1.aspx. The same choice sets both the chooser filter and the procedure's @v_txcode.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Configuration;
using Microsoft.Web.UI.WebControls;
using brametra.CustomControl;
using System.Data.SqlClient;

namespace brametra.QualityTestSystem.GoodsTestExercise
{
	public class MakeTestOdd_main : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		//连接sql数据库
		protected SqlConnection sqlConnection1=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.TextBox txtStartOddnumber;
		protected System.Web.UI.WebControls.TextBox txtRownumber1;
		protected System.Web.UI.WebControls.TextBox txtEndOddnumber;
		protected System.Web.UI.WebControls.TextBox txtRownumber2;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox txtStartDate;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.TextBox txtEndDate;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;
	
		protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Any request without a non-empty Session["uid"] is sent to the login page, and
			// Response.End stops it before any field handling runs.
			if(Session["uid"]==null||Session["uid"].ToString()=="")
			{	
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");		
				Response.End();
				return;
			}
			if(!this.IsPostBack)
			{
				// The double-click attributes are added only on the first load. Each passes the
				// key that later comes back as HiddenCommon and KindCommon.
				txtStartOddnumber.Attributes.Add("OnDblClick","return DataGridPro_OnDblClick('起始收料单号')");
				txtEndOddnumber.Attributes.Add("OnDblClick","return DataGridPro_OnDblClick('结束收料单号')");
				txtStartDate.Attributes.Add("OnDblClick","return DataGridPro_OnDblClick('起始收料日期')");
				txtEndDate.Attributes.Add("OnDblClick","return DataGridPro_OnDblClick('结束收料日期')");
			}
			// The session slot checked depends on the pending key. A key ending in 日期 waits for
			// Session["Date"], and any other key waits for Session["Oddnumber"]. Until that slot
			// is non-null, the else branch runs instead.
			if(this.ViewState["KindCommon"]!=null&&Session[this.ViewState["KindCommon"].ToString().EndsWith("日期")?"Date":"Oddnumber"]!=null)
			{
				switch(this.ViewState["KindCommon"].ToString())
				{
					case "起始收料单号":
						// Session["Oddnumber"] is read as a string array whose element 0 is the
						// document number and element 1 is its row number.
						txtStartOddnumber.Text=((string[])Session["Oddnumber"]) [0];
						txtRownumber1.Text=((string[])Session["Oddnumber"]) [1];
						
						this.ViewState["KindCommon"]=null;
						// Clearing both the pending key and the session value ensures the result
						// is applied once and not copied again on the next postback.
						Session.Add("Oddnumber",null);
						break;
					case "结束收料单号":
						txtEndOddnumber.Text=((string[])Session["Oddnumber"]) [0];
						txtRownumber2.Text=((string[])Session["Oddnumber"]) [1];
			
						this.ViewState["KindCommon"]=null;
						Session.Add("Oddnumber",null);
						break;
					case "起始收料日期":
						txtStartDate.Text=Session["Date"].ToString();
						
						this.ViewState["KindCommon"]=null;
						Session.Add("Date",null);
						break;
					case "结束收料日期":
						txtEndDate.Text=Session["Date"].ToString();
						this.ViewState["KindCommon"]=null;
						Session.Add("Date",null);
						break;
					default:
						break;
				}
			}
			else
			{
				if(Request["HiddenCommon"]!=null&&Request["HiddenCommon"]!="")
				{
					switch(Request["HiddenCommon"])
					{
						case "起始收料日期":
							JSUtil.OpenDialog(this,"../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",300,250,"MakeTestOdd_main");
							this.ViewState["KindCommon"]="起始收料日期";
							break;
						case "结束收料日期":
							JSUtil.OpenDialog(this,"../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",300,250,"MakeTestOdd_main");
							this.ViewState["KindCommon"]="结束收料日期";
							break;
						case "结束收料单号":
						case "起始收料单号":
							// The chooser's filter depends on the radio choice and is stored in
							// Session["strWhere"] before the dialog opens. The same Items[0] test
							// later picks @v_txcode, so both steps agree on 6101 or 7301.
							if(RadioButtonList1.Items[0].Selected)
							{
								//生产制造_其他入库
								Session["strWhere"]="(仓储库存_调整子表.业务编号='6101' and 仓储库存_调整子表.是否检验='Y' and (仓储库存_调整子表.检验维修 is null or 仓储库存_调整子表.检验维修<>'Y'))";
								JSUtil.OpenDialog(this,"stock_choose.aspx",380,520,"MakeTestOdd_main");
							}
							else
							{
								//厂商入库管理
								Session["strWhere"]="(仓储库存_调整子表.业务编号='7301' and 仓储库存_调整子表.是否检验='Y' and (仓储库存_调整子表.检验维修 is null or 仓储库存_调整子表.检验维修<>'Y'))";
								JSUtil.OpenDialog(this,"stock_choose1.aspx",380,520,"MakeTestOdd_main");
							}
							
							// The requesting field is remembered in ViewState so a later postback
							// knows which textboxes receive the chosen number.
							this.ViewState["KindCommon"]=Request["HiddenCommon"];
							break;
						default:
							break;
					}
				}
			}
			// Runs on every load. It emits script that empties HiddenCommon on the page in the
			// parent's "main" frame, so one dialog request is not acted on twice.
			JSUtil.ExecuteBlock(this,"parent.frames[\"main\"].MakeTestOdd_main.HiddenCommon.value=\"\"");


		}


		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent runs before base.OnInit, so Page_Load and the other handlers are
		/// attached before the Load event fires.
		/// </summary>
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
			this.txtStartOddnumber.TextChanged += new System.EventHandler(this.txtStartOddnumber_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new System.EventHandler(this.MakeTestOdd_main_PreRender_1);

		}
		#endregion

		
		/// <summary>
		/// The button is identified by the text its ToString returns, so each branch compares
		/// against that exact string.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			//退出
			if(sender.ToString()=="ToolbarButton - btnExit")	
			{
				JSUtil.CloseWindow(this);
				return;
			}
			//确定-新增
			if(sender.ToString()=="ToolbarButton - btnOK")
			{
				// Checks run in a fixed order, and the first failure alerts and returns without
				// touching the database. The failing textbox gets focus after a 200 ms timeout.
				if(txtEndOddnumber.Text.Trim()=="")
				{
					JSUtil.Alert(this,"结束单据编号不允许为空，请填写！");
					JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtEndOddnumber.focus()\",200)");
					return ;
				}
				// This check runs only when a start number is given. It uses a string comparison,
				// not a numeric one, so "A00000010" against "A00000009" counts as start greater
				// than end and is rejected.
				if(txtStartOddnumber.Text.Trim().ToString()!="" && txtStartOddnumber.Text.Trim().ToString().CompareTo(txtEndOddnumber.Text.Trim().ToString())>0)
				{
					JSUtil.Alert(this,"范围出错！");
					JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtEndOddnumber.focus(); document.all.txtEndOddnumber.select() \",200)");
					return ;
				}
				if(txtRownumber1.Text.Trim()!="")
				{
					try
					{
						// The value is parsed only to test it. Text outside -32768..32767 throws
						// as well, which matches the SmallInt row-number parameters.
						Convert.ToInt16(txtRownumber1.Text);
					}
					catch
					{
						JSUtil.Alert(this,"行号类型出错！");
						JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtRownumber1.focus(); document.all.txtRownumber1.select()\",200)");
						return ;
					}
				}
				
				if(txtRownumber2.Text.Trim()=="")
				{
					JSUtil.Alert(this,"结束检验单号所对应的行号不允许为空，请填写！");
					JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtRownumber2.focus()\",200)");
					return ;
				}
				else
				{
					try
					{
						Convert.ToInt16(txtRownumber2.Text);
					}
					catch
					{
						JSUtil.Alert(this,"行号类型出错！");
						JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtRownumber2.focus(); document.all.txtRownumber2.select() \",200)");
						return ;
					}
				}
				if(txtStartDate.Text.Trim()!="")
				{
					try
					{
						Convert.ToDateTime(txtStartDate.Text);
					}
					catch
					{
						JSUtil.Alert(this,"起始单据日期类型出错，请重新输入！");
						JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtStartDate.focus(); document.all.txtStartDate.select() \",200)");
						return ;
					}
				}
				if(txtEndDate.Text.Trim()=="")
				{
					JSUtil.Alert(this,"结束单据日期不允许为空，请填写！");
					JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtEndDate.focus()\",200)");
					return ;
				}
				else
				{
					try
					{
						Convert.ToDateTime(txtEndDate.Text);
					}
					catch
					{
						JSUtil.Alert(this,"结束单据日期类型出错，请重新输入！");
						JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtEndDate.focus(); document.all.txtEndDate.select() \",200)");
						return ;
					}
				}
				// Both dates have already parsed by this point, so converting them again cannot
				// throw.
				if(txtStartDate.Text.Trim()!=""&&Convert.ToDateTime(txtStartDate.Text)>Convert.ToDateTime(txtEndDate.Text))
				{
					JSUtil.Alert(this,"单据日期范围出错，请确认后重新输入！");
					JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtEndDate.focus(); document.all.txtEndDate.select() \",200)");
					Session["Event"]=null;
					return ;
				}
				
				//sql语句的准备
				SqlCommand Cmd = new SqlCommand();
				Cmd.Connection = sqlConnection1;
				Cmd.CommandText = "QT_CreateTestNumber"; 
				Cmd.CommandType = CommandType.StoredProcedure;
				SqlParameter parameter;
				parameter = Cmd.Parameters.Add("@v_txcode", SqlDbType.Char,4); //业务编号
				parameter = Cmd.Parameters.Add("@v_startdocno", SqlDbType.Char,9); //起始编号
				parameter = Cmd.Parameters.Add("@v_startdocseq", SqlDbType.SmallInt); //起始行号
				parameter = Cmd.Parameters.Add("@v_enddocno", SqlDbType.Char,9); //结束编号
				parameter = Cmd.Parameters.Add("@v_enddocseq", SqlDbType.SmallInt); //结束行号
				parameter = Cmd.Parameters.Add("@v_startdate", SqlDbType.DateTime); //起始日期
				parameter = Cmd.Parameters.Add("@v_enddate", SqlDbType.DateTime); //结束日期
				parameter = Cmd.Parameters.Add("@ReturnValue", SqlDbType.Int);
                parameter.Direction=ParameterDirection.ReturnValue;
				
				//给参数赋值
				if(RadioButtonList1.Items[0].Selected)
				{
					Cmd.Parameters["@v_txcode"].Value="6101";
				}
				else
				{
					Cmd.Parameters["@v_txcode"].Value="7301";
				}
				// Document numbers longer than nine characters are cut to their first nine to fit
				// the Char(9) parameter.
				Cmd.Parameters["@v_startdocno"].Value=(txtStartOddnumber.Text.Length>9)?txtStartOddnumber.Text.Substring(0,9):txtStartOddnumber.Text;
				// An empty start row number becomes 0. An empty start date becomes 1990-1-1, which
				// serves as the lower bound.
				Cmd.Parameters["@v_startdocseq"].Value=(txtRownumber1.Text.Trim()=="")?Convert.ToInt16("0"):Convert.ToInt16(txtRownumber1.Text);
				Cmd.Parameters["@v_enddocno"].Value=(txtEndOddnumber.Text.Length>9)?txtEndOddnumber.Text.Substring(0,9):txtEndOddnumber.Text;
				Cmd.Parameters["@v_enddocseq"].Value=Convert.ToInt16(txtRownumber2.Text);
				Cmd.Parameters["@v_startdate"].Value=(txtStartDate.Text=="")?"1990-1-1 0:0:0.000":txtStartDate.Text;
				Cmd.Parameters["@v_enddate"].Value=txtEndDate.Text;
				
				//打开连接
				sqlConnection1.Open();
				try
				{
					Cmd.ExecuteNonQuery();
				}
				catch(Exception ex)
				{
					JSUtil.Alert(this,"操作失败！ "+ex.Message.ToString());
					sqlConnection1.Close();
					return ;
				}
				
				// The procedure's return code arrives in the ReturnValue parameter, and 0 counts
				// as success. The code 99998 gets its own alert, and every other nonzero code
				// shows the generic failure alert.
				if((int)Cmd.Parameters["@ReturnValue"].Value!=0)
				{
					if((int)Cmd.Parameters["@ReturnValue"].Value==99998)
					{
						JSUtil.Alert(this,"无处理资料！");
						sqlConnection1.Close();
						return;
					}
					else
					{						
						JSUtil.Alert(this,"处理失败！");
						sqlConnection1.Close();
						return;
					}
				}
				JSUtil.Alert(this,"处理成功！");
				sqlConnection1.Close();
			
			}
			//帮助
			if(sender.ToString()=="ToolbarButton - btnHelp") 
			{ 
				// Help is looked up in order: a static page under help\Quality\Purchasetask, then
				// the database help entry through Help.aspx, and otherwise an alert.
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\Quality\\Purchasetask\\MakeTestOdd.htm"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/help/Quality/Purchasetask/MakeTestOdd.htm",250);
					return ;
				}
				else
				{
					if(DBUtil.IsHelpExists("Quality/Purchasetask/MakeTestOdd.aspx"))
					{
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=Quality/Purchasetask/MakeTestOdd.aspx",250);
					}
					else
					{
						JSUtil.Alert(this,"帮助不存在！");
						return ;
					}	
				}
			}
		}

		/// <summary>
		/// The hidden field is written out again with the value just posted, so the client keeps a
		/// HiddenCommon field on every render.
		/// </summary>
		private void MakeTestOdd_main_PreRender_1(object sender, System.EventArgs e)
		{
			RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);
		}

		private void txtStartOddnumber_TextChanged(object sender, System.EventArgs e)
		{
		}
	}
}
