/*
 * Collects a range of inspection numbers with row numbers, a receiving-date range and two
 * document-number prefixes, checks them, and runs the QT_QuaPurInventory stored procedure over
 * that range. Each picker dialog takes two requests. First, client script posts a field label in
 * HiddenCommon; Page_Load opens the matching dialog and keeps the label in
 * ViewState["KindCommon"]. On a later load, the value the dialog left in Session (Oddnumber, Date
 * or thingNumber) is copied into that field, and both the label and the Session value are cleared.
 * The OK button checks the fields in a fixed order, then checks each prefix against 系统数据_单据编号, all
 * on one shared connection, before calling the procedure.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Services;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;
using System.IO;

namespace brametra.Quality.Purchasetask
{
	/// <summary>
	/// subcontract_main 的摘要说明。
	/// </summary>
	public class subcontract_main : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtStartTestOddNumber;
		protected System.Web.UI.WebControls.TextBox txtEndTestOddNumber;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.TextBox txtStartDate;
		protected System.Web.UI.WebControls.TextBox txtEndDate;
		protected System.Web.UI.WebControls.TextBox txtRecivePrefix;
		protected System.Web.UI.WebControls.TextBox txtQuitPrefix;
		protected System.Web.UI.WebControls.TextBox txtRowNumber1;
		protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
		protected System.Web.UI.WebControls.Label Label9;
		protected System.Web.UI.WebControls.TextBox txtRowNumber2;
		/// <summary>
		/// One connection per page instance, built from the BrametraSqlConnectionString app
		/// setting. The OK handler opens it, and the prefix queries and the stored procedure call
		/// all share it.
		/// </summary>
		SqlConnection sqlConnection1=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		/// <summary>
		/// Runs on every request. With no uid in Session it redirects to the login page. Otherwise
		/// it either takes a value returned by a picker dialog or opens the dialog asked for
		/// through HiddenCommon, and it always clears HiddenCommon on the client afterwards.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			// The double-click attributes are added only on first load, because a web control
			// keeps its Attributes in view state across postbacks.
			if (!this.IsPostBack)
			{
				// Each label passed here is the same text matched against HiddenCommon and
				// KindCommon further down, so a label must be changed in all three places
				// together.
				this.txtStartTestOddNumber.Attributes.Add("OnDblClick","return DataGridPro_OnDblClick('起始检验单号')");
				this.txtEndTestOddNumber.Attributes.Add("OnDblClick","return DataGridPro_OnDblClick('结束检验单号')");
				this.txtStartDate.Attributes.Add("OnDblClick","return DataGridPro_OnDblClick('起始收料日期')");
				this.txtEndDate.Attributes.Add("OnDblClick","return DataGridPro_OnDblClick('结束收料日期')");
				this.txtRecivePrefix.Attributes.Add("OnDblClick","return DataGridPro_OnDblClick('验收单前缀')");
				this.txtQuitPrefix.Attributes.Add("OnDblClick","return DataGridPro_OnDblClick('收退单前缀')");
			}
			// The pending label's ending picks the Session key. Labels ending in 日期 read "Date",
			// labels ending in 前缀 read "thingNumber", and all others read "Oddnumber". For
			// example, a pending 起始收料日期 is consumed only once Session["Date"] is non-null; until
			// then the else branch runs.
			if (this.ViewState["KindCommon"]!=null && Session[this.ViewState["KindCommon"].ToString().EndsWith("日期") ? "Date" : this.ViewState["KindCommon"].ToString().EndsWith("前缀") ? "thingNumber" : "Oddnumber"]!=null)
			{
				string sQuery=this.ViewState["KindCommon"].ToString();
				switch(sQuery)
				{
					case "起始检验单号":
						// Inspection-number dialogs leave a two-element string array: element 0 is
						// the inspection number and element 1 is its row number.
						this.txtStartTestOddNumber.Text=((string[])Session["Oddnumber"])[0];
						this.txtRowNumber1.Text=((string[])Session["Oddnumber"])[1];
						// Both the pending label and the Session value are cleared, so each dialog
						// result fills its field only once.
						this.ViewState["KindCommon"]=null;
						Session["Oddnumber"]=null;
						break;
					case "结束检验单号":
						this.txtEndTestOddNumber.Text=((string[])Session["Oddnumber"])[0];
						this.txtRowNumber2.Text=((string[])Session["Oddnumber"])[1];
						this.ViewState["KindCommon"]=null;
						Session["Oddnumber"]=null;
						break;
					case "起始收料日期":
						this.txtStartDate.Text=Session["Date"].ToString();
						this.ViewState["KindCommon"]=null;
						Session["Date"]=null;
						break;
					case "结束收料日期":
						this.txtEndDate.Text=Session["Date"].ToString();
						this.ViewState["KindCommon"]=null;
						Session["Date"]=null;
						break;
					case "验收单前缀":
						this.txtRecivePrefix.Text=Session["thingNumber"].ToString();
						this.ViewState["KindCommon"]=null;
						Session["thingNumber"]=null;
						break;
					case "收退单前缀":
						this.txtQuitPrefix.Text=Session["thingNumber"].ToString();
						this.ViewState["KindCommon"]=null;
						Session["thingNumber"]=null;
						break;
					default:
						break;
				}
			}
			else 
			{			
				// Opening a dialog only records which field asked for it; the chosen value arrives
				// on a later request through the branch above.
				if (Request["HiddenCommon"]!=null && Request["HiddenCommon"]!="")
				{
					switch(Request["HiddenCommon"])
					{
						case "起始收料日期":
							JSUtil.OpenDialog(this,"../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",300,250,"subcontract_main");
							this.ViewState["KindCommon"]="起始收料日期";
							break;
						case "结束收料日期":
							JSUtil.OpenDialog(this,"../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",300,250,"subcontract_main");
							this.ViewState["KindCommon"]="结束收料日期";
							break;
						case "起始检验单号":
						case "结束检验单号":
							// Both ends of the inspection range use the same chooser, limited
							// through Session["strWhere"] to rows with 厂商类别 'S' and 状态 '2'.
							Session["strWhere"]="(质量检验_检验主表.厂商类别 = 'S' and 质量检验_检验主表.状态 ='2' )";

							JSUtil.OpenDialog(this,"edit_choose.aspx",380,520,"subcontract_main"); 
							this.ViewState["KindCommon"]=Request["HiddenCommon"];
							break;
						case "验收单前缀":
							this.ViewState["KindCommon"]="验收单前缀";
							// Session["Group"] tells the prefix dialog which group to list. It is
							// 7501 here and 7302 for the return prefix, the same groups the OK
							// button checks against.
							Session["Group"]="7501";
							JSUtil.OpenDialog(this,"inventory_prefix.aspx",350,500,"subcontract_main");
							break;
						case "收退单前缀":
							this.ViewState["KindCommon"]="收退单前缀";
							Session["Group"]="7302";
							JSUtil.OpenDialog(this,"inventory_prefix.aspx",350,500,"subcontract_main");
							break;
						default:
							break;
					}
				}
			}
			// Empties HiddenCommon in the main frame's subcontract_main form, so a later postback
			// does not reopen the same dialog.
			JSUtil.ExecuteBlock(this,"parent.frames[\"main\"].subcontract_main.HiddenCommon.value=\"\"");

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
			this.PreRender += new System.EventHandler(this.subcontract_main_PreRender);
		}
		#endregion

		/// <summary>
		/// The button is identified by the sender's ToString text. btnExit closes the window, btnOK
		/// checks the input and runs the procedure, and btnHelp opens help.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
				return;
			}
			if (sender.ToString()=="ToolbarButton - btnOK")
			{
				// Checks stop at the first failing field: it raises an alert and moves focus to
				// that field after a 200 ms delay.
				if (this.txtEndTestOddNumber.Text.Trim()=="")
				{
					JSUtil.Alert(this,"结束检验单号不允许为空，请填写！");
					JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtEndTestOddNumber.focus()\",200)");
					return;
				}
				// The start number is optional, but when given it must not sort after the end
				// number. This is a string comparison, so characters are compared in order, not
				// numeric values.
				if (this.txtStartTestOddNumber.Text.Trim().ToString()!="" && this.txtStartTestOddNumber.Text.Trim().ToString().CompareTo(this.txtEndTestOddNumber.Text.Trim().ToString())>0)
				{
					JSUtil.Alert(this,"范围出错！");
					JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtEndTestOddNumber.focus(); document.all.txtEndTestOddNumber.select() \",200)");
					return;
				}
				if (this.txtRowNumber1.Text.Trim() !="")
				{
					try
					{
						// The converted value is discarded. The call only proves the text parses
						// as a 16-bit integer (−32768 to 32767), which the SmallInt procedure
						// parameter needs.
						Convert.ToInt16(this.txtRowNumber1.Text);
					}
					catch
					{
						JSUtil.Alert(this,"行号类型出错！");
						JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtRowNumber1.focus(); document.all.txtRowNumber1.select()\",200)");
						return;
					}
				}
				// The end row number is required, unlike the start row number, which becomes 0
				// when empty.
				if (this.txtRowNumber2.Text.Trim()=="")
				{
					JSUtil.Alert(this,"结束检验单号所对应的行号不允许为空，请填写！");
					JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtRowNumber2.focus()\",200)");
					return;
				}
				else
				{
					try
					{
						Convert.ToInt16(this.txtRowNumber2.Text);
					}
					catch
					{
						JSUtil.Alert(this,"行号类型出错！");
						JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtRowNumber2.focus(); document.all.txtRowNumber2.select() \",200)");
						return;
					}
				}
				if (this.txtStartDate.Text.Trim()!="")
				{
					try
					{
						Convert.ToDateTime(this.txtStartDate.Text);
					}
					catch
					{
						JSUtil.Alert(this,"起始收料日期类型出错，请重新输入！");
						JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtStartDate.focus(); document.all.txtStartDate.select() \",200)");
						return;
					}
				}
				if (this.txtEndDate.Text.Trim()=="")
				{
					JSUtil.Alert(this,"结束收料日期不允许为空，请填写！");
					JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtEndDate.focus()\",200)");
					return;
				}
				else
				{
					try
					{
						Convert.ToDateTime(this.txtEndDate.Text);
					}
					catch
					{
						JSUtil.Alert(this,"结束收料日期类型出错，请重新输入！");
						JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtEndDate.focus(); document.all.txtEndDate.select() \",200)");
						return;
					} 
				}
				// Both dates have already parsed by this point, so these conversions cannot throw;
				// equal start and end dates pass.
				if ( this.txtStartDate.Text.Trim()!="" && Convert.ToDateTime(this.txtStartDate.Text)>Convert.ToDateTime(this.txtEndDate.Text) )
				{
					JSUtil.Alert(this,"收料日期范围出错，请确认后重新输入！");
					JSUtil.ExecuteStartup(this, "window.setTimeout(\"document.all.txtEndDate.focus(); document.all.txtEndDate.select() \",200)");
					Session["Event"]=null; 
					return;
				}
				SqlCommand mySqlCmd=new SqlCommand();
				mySqlCmd.Connection=this.sqlConnection1;
				this.sqlConnection1.Open();
				if (this.txtRecivePrefix.Text.Trim()=="")
				{
					JSUtil.Alert(this,"验收单前缀不允许为空，请填写！");
					JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtRecivePrefix.focus()\",200)");
					return;
				}
				// @prefix is added once and reused. The count query and the number query share it,
				// and its value is later replaced with the return prefix.
				mySqlCmd.Parameters.Add(new SqlParameter("@prefix",this.txtRecivePrefix.Text));
				mySqlCmd.CommandText="select count(*) from  系统数据_单据编号 where 组别 ='7501' and 前缀 =@prefix and 禁用 ='N'";
				// A count below 1 means no row in group 7501 has this prefix with 禁用 = 'N'.
				if ((int)mySqlCmd.ExecuteScalar()<1)
				{
					JSUtil.Alert(this,"无此前缀或此前缀已禁用，请查验！");
					JSUtil.ExecuteStartup(this, "window.setTimeout(\"document.all.txtRecivePrefix.focus(); document.all.txtRecivePrefix.select() \",200)");
					return;
				}
				mySqlCmd.CommandText="select 当前编号,结束编号 from  系统数据_单据编号 where 组别 ='7501' and 前缀 =@prefix and 禁用 ='N'";
				SqlDataReader myRead=mySqlCmd.ExecuteReader();
				if (myRead.Read()) 
				{
					// An empty end number means the prefix has no upper limit and never runs out.
					// Otherwise it is used up once the current number reaches the end: current 500
					// with end 500 is rejected, while current 499 passes.
					if (myRead[1].ToString()!="")
					{
						if (Convert.ToInt32(myRead[0].ToString())>=Convert.ToInt32(myRead[1].ToString()))
						{
							myRead.Close();
							this.sqlConnection1.Close(); 
							JSUtil.Alert(this,"此前缀所规定的编号已用完，请查验！");
							JSUtil.ExecuteStartup(this, "window.setTimeout(\"document.all.txtRecivePrefix.focus(); document.all.txtRecivePrefix.select() \",200)");
							return;    
						} 
					}
				}
				myRead.Close();

				if (this.txtQuitPrefix.Text.Trim()=="")
				{
					JSUtil.Alert(this,"收退单前缀不允许为空，请填写！");
					JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtQuitPrefix.focus()\",200)");
					return;
				}
				// Same two checks for the return prefix, now against group 7302.
				mySqlCmd.Parameters["@prefix"].Value=this.txtQuitPrefix.Text;
				mySqlCmd.CommandText="select count(*) from  系统数据_单据编号 where 组别 ='7302' and 前缀 =@prefix and 禁用 ='N'";
				if ((int)mySqlCmd.ExecuteScalar()<1)
				{
					JSUtil.Alert(this,"无此前缀或此前缀已禁用，请查验！");
					JSUtil.ExecuteStartup(this, "window.setTimeout(\"document.all.txtQuitPrefix.focus(); document.all.txtQuitPrefix.select() \",200)");
					return;
				}
				mySqlCmd.CommandText="select 当前编号,结束编号 from  系统数据_单据编号 where 组别 ='7302' and 前缀 =@prefix and 禁用 ='N'";
				 myRead=mySqlCmd.ExecuteReader();
				if (myRead.Read()) 
				{
					if (myRead[1].ToString()!="")
					{
						if (Convert.ToInt32(myRead[0].ToString())>=Convert.ToInt32(myRead[1].ToString()))
						{
							myRead.Close();
							this.sqlConnection1.Close(); 
							JSUtil.Alert(this,"此前缀所规定的编号已用完，请查验！");
							JSUtil.ExecuteStartup(this, "window.setTimeout(\"document.all.txtQuitPrefix.focus(); document.all.txtQuitPrefix.select() \",200)");
							return;    
						} 
					}
				}
				myRead.Close();
				// Clearing the parameters drops @prefix, so the stored procedure receives only its
				// own parameters.
				mySqlCmd.Parameters.Clear();
				mySqlCmd.CommandText="QT_QuaPurInventory";
				mySqlCmd.CommandType=CommandType.StoredProcedure;
				mySqlCmd.Parameters.Add("@v_txcode", SqlDbType.Char,4);
				mySqlCmd.Parameters.Add("@v_startdocno", SqlDbType.Char,9);
				mySqlCmd.Parameters.Add("@v_startdocseq", SqlDbType.SmallInt);
				mySqlCmd.Parameters.Add("@v_enddocno", SqlDbType.Char,9);
				mySqlCmd.Parameters.Add("@v_enddocseq", SqlDbType.SmallInt);
				mySqlCmd.Parameters.Add("@v_startdate", SqlDbType.DateTime);
				mySqlCmd.Parameters.Add("@v_enddate", SqlDbType.DateTime);
				mySqlCmd.Parameters.Add("@v_acpautono", SqlDbType.Char,8);
				mySqlCmd.Parameters.Add("@v_rtnautono", SqlDbType.Char,8);
				mySqlCmd.Parameters.Add("@v_modifydate", SqlDbType.DateTime);
				mySqlCmd.Parameters.Add("@v_modifyuser", SqlDbType.Char,10);
				mySqlCmd.Parameters.Add("@v_bktype", SqlDbType.Char,1);
				// @ReturnValue receives the procedure's RETURN status and is read after execution.
				mySqlCmd.Parameters.Add("@ReturnValue", SqlDbType.Int);
				mySqlCmd.Parameters["@ReturnValue"].Direction=System.Data.ParameterDirection.ReturnValue;
				mySqlCmd.Parameters["@v_txcode"].Value="7301";
				// Values are cut to the parameter sizes: inspection numbers to 9 characters and
				// prefixes to 8, so a 10-character number keeps only its first 9.
				mySqlCmd.Parameters["@v_startdocno"].Value=this.txtStartTestOddNumber.Text.Length>9?this.txtStartTestOddNumber.Text.Substring(0,9):this.txtStartTestOddNumber.Text;
				mySqlCmd.Parameters["@v_startdocseq"].Value=this.txtRowNumber1.Text.Trim()==""? Convert.ToInt16("0") : Convert.ToInt16(this.txtRowNumber1.Text);
				mySqlCmd.Parameters["@v_enddocno"].Value=this.txtEndTestOddNumber.Text.Length>9?this.txtEndTestOddNumber.Text.Substring(0,9):this.txtEndTestOddNumber.Text;
				mySqlCmd.Parameters["@v_enddocseq"].Value=Convert.ToInt16(this.txtRowNumber2.Text);
				// An empty start date is sent as the fixed lower bound 1990-1-1.
				mySqlCmd.Parameters["@v_startdate"].Value=this.txtStartDate.Text==""?"1990-1-1 0:0:0.000":this.txtStartDate.Text;
				mySqlCmd.Parameters["@v_enddate"].Value=this.txtEndDate.Text;
				mySqlCmd.Parameters["@v_acpautono"].Value=this.txtRecivePrefix.Text.Length>8?this.txtRecivePrefix.Text.Substring(0,8):this.txtRecivePrefix.Text;
				mySqlCmd.Parameters["@v_rtnautono"].Value=this.txtQuitPrefix.Text.Length>8?this.txtQuitPrefix.Text.Substring(0,8):this.txtQuitPrefix.Text;
				mySqlCmd.Parameters["@v_modifydate"].Value=System.DateTime.Now;
				mySqlCmd.Parameters["@v_modifyuser"].Value=Session["uid"].ToString();
				// The first radio item sends 'N'; any other choice sends 'B'.
				if (RadioButtonList1.Items[0].Selected)
					mySqlCmd.Parameters["@v_bktype"].Value='N';
				else
					mySqlCmd.Parameters["@v_bktype"].Value='B';

				try
				{
					// If the call throws, the exception message is shown and the connection is
					// closed.
					mySqlCmd.ExecuteNonQuery();
				}
				catch(Exception err)
				{
					JSUtil.Alert(this,"处理失败！ "+err.Message.ToString());
					this.sqlConnection1.Close();
					return;
				}
				// Status 0 means success. 99999 is reported as an operation failure, and any other
				// nonzero status as no data to process.
				if ((int)mySqlCmd.Parameters["@ReturnValue"].Value!=0)
				{
					if ((int)mySqlCmd.Parameters["@ReturnValue"].Value==99999)
					{
						JSUtil.Alert(this,"操作失败！"); 
						return;
					}
					JSUtil.Alert(this,"无处理资料！"); 
					return;
				}
				JSUtil.Alert(this,"处理成功！");
				sqlConnection1.Close();
			}
			// Help first looks for a static page under help/Quality/Purchasetask, then for an
			// entry known to DBUtil, and alerts when neither exists.
			if (sender.ToString()=="ToolbarButton - btnHelp")
				if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\Quality\\Purchasetask\\subcontract.htm"))
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/help/Quality/Purchasetask/subcontract.htm",250);
				else if (DBUtil.IsHelpExists("Quality/Purchasetask/subcontract.aspx"))
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=Quality/Purchasetask/subcontract.aspx",250);
				else
					JSUtil.Alert(this,"帮助不存在！");
		}

		/// <summary>
		/// HiddenCommon is registered again with the value just posted, so every rendered page
		/// carries the hidden field the client script writes to.
		/// </summary>
		private void subcontract_main_PreRender(object sender, System.EventArgs e)
		{
			RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);
		}
	}
}
