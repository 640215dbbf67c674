/*
 * Collects a range of inspection numbers with row numbers, a receiving-date range and two document
 * prefixes, checks them, and passes them to the QT_QuaPurInventory stored procedure.
 * Double-clicking a field sets the hidden field HiddenCommon to that field's label and posts back.
 * Page_Load then opens the matching dialog and stores the label in ViewState["KindCommon"]. On a
 * later postback, once the dialog has left its result in Session under "Oddnumber", "Date" or
 * "thingNumber", Page_Load copies it into the field and clears both the marker and the session
 * key. The toolbar handler checks the fields in a fixed order and stops at the first failure,
 * focusing that box.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Data.SqlClient;
using Microsoft.Web.UI.WebControls;

namespace brametra.Quality.Purchasetask
{
	public class inventory_main : System.Web.UI.Page
	{
        /// <summary>
        /// One connection per page instance, built from the BrametraSqlConnectionString app
        /// setting; only the btnOK branch opens it, and every return in that branch closes it
        /// before leaving.
        /// </summary>
        private SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.TextBox txtStartTestOddNumber;
		protected System.Web.UI.WebControls.TextBox txtEndTestOddNumber;
		protected System.Web.UI.WebControls.TextBox txtRowNumber1;
		protected System.Web.UI.WebControls.TextBox txtRowNumber2;
		protected System.Web.UI.WebControls.TextBox txtStartDate;
		protected System.Web.UI.WebControls.TextBox txtEndDate;
		protected System.Web.UI.WebControls.TextBox txtRecivePrefix;
		protected System.Web.UI.WebControls.TextBox txtQuitPrefix;
		protected System.Web.UI.WebControls.Label Label8;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// A missing or empty uid sends the user to PleaseLogin.aspx under the application
			// path, and nothing below runs for that request.
			if(Session["uid"]==null||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			if(!IsPostBack)
			{
                //给单号相关的文本框加上双击事件，以使可以打开dialog。双击的之前和之后分别判断值，否则刚关闭dialog还会跳转，因为dialog机制。
                txtStartTestOddNumber.Attributes.Add("OnDblClick","return DataGridPro_OnDblClick('起始检验单号')");
                // Each label passed to DataGridPro_OnDblClick comes back as HiddenCommon and must
                // match the case labels in both switch statements below, because those strings
                // pick both the dialog to open and the field that receives the result.
                txtEndTestOddNumber.Attributes.Add("OnDblClick","return DataGridPro_OnDblClick('结束检验单号')");
                txtStartDate.Attributes.Add("OnDblClick","return DataGridPro_OnDblClick('起始收料日期')");
                txtEndDate.Attributes.Add("OnDblClick","return DataGridPro_OnDblClick('结束收料日期')");
                txtRecivePrefix.Attributes.Add("OnDblClick","return DataGridPro_OnDblClick('验收单前缀')");
                txtQuitPrefix.Attributes.Add("OnDblClick","return DataGridPro_OnDblClick('收退单前缀')");

            }
            // The session key is chosen from the pending label's suffix: labels ending in 日期 read
            // "Date", labels ending in 前缀 read "thingNumber", and the two number labels read
            // "Oddnumber". For example, a pending "结束收料日期" waits on Session["Date"]. Until the
            // dialog sets that key, this branch is skipped and the marker stays.
            if(ViewState["KindCommon"]!=null && Session[ViewState["KindCommon"].ToString().EndsWith("日期") ? "Date" : ViewState["KindCommon"].ToString().EndsWith("前缀") ? "thingNumber" : "Oddnumber"]!=null)
            {
                switch(ViewState["KindCommon"].ToString())
                {
                    case "起始检验单号":
                        // Session["Oddnumber"] is read as a string array: element 0 fills the
                        // number box and element 1 fills the matching row-number box.
                        txtStartTestOddNumber.Text=((string[])Session["Oddnumber"])[0];
                        txtRowNumber1.Text=((string[])Session["Oddnumber"])[1];
                        // The marker and the session key are cleared together so a result is
                        // applied once; a leftover key would otherwise be copied straight into a
                        // field the next time the same kind of dialog is pending.
                        ViewState["KindCommon"]=null;
                        Session["Oddnumber"]=null;
                        break;
                    case "结束检验单号":
                        txtEndTestOddNumber.Text=((string[])Session["Oddnumber"])[0];
                        txtRowNumber2.Text=((string[])Session["Oddnumber"])[1];
                        ViewState["KindCommon"]=null;
                        Session["Oddnumber"]=null;
                        break;
                    case "起始收料日期":
                        txtStartDate.Text=Session["Date"].ToString();
                        ViewState["KindCommon"]=null;
                        Session["Date"]=null;
                        break;
                    case "结束收料日期":
                        txtEndDate.Text=Session["Date"].ToString();
                        ViewState["KindCommon"]=null;
                        Session["Date"]=null;
                        break;
                    case "验收单前缀":
                        txtRecivePrefix.Text=Session["thingNumber"].ToString();
                        ViewState["KindCommon"]=null;
                        Session["thingNumber"]=null;
                        break;
                    case "收退单前缀":
                        txtQuitPrefix.Text=Session["thingNumber"].ToString();
                        ViewState["KindCommon"]=null;
                        Session["thingNumber"]=null;
                        break;
                }
            }//这一段是返回之后传值回来。		//if((Session["Oddnumber"]!=null)||(Session["Date"]!=null)||(Session["thingNumber"]!=null))结束
			else if(Request["HiddenCommon"]!=null&&Request["HiddenCommon"]!="")
			{
				// HiddenCommon holds the label of the double-clicked field; each case opens its
				// dialog and records the label in ViewState, so the next postback knows which
				// field to fill.
				switch(Request["HiddenCommon"])
				{
                    case "起始收料日期":
                        // Both date fields share the calendar dialog; only the label stored in
                        // ViewState tells their results apart.
                        JSUtil.OpenDialog(this, "../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",300,250,"inventory_main");
                        ViewState["KindCommon"]="起始收料日期";
                        break;
                    case "结束收料日期":
                        JSUtil.OpenDialog(this, "../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",300,250,"inventory_main");
                        ViewState["KindCommon"]="结束收料日期";
                        break;
                    case "起始检验单号":
                    case "结束检验单号":
                        // Both number fields share edit_choose.aspx and leave a WHERE fragment in
                        // Session["strWhere"] that limits the choice to inspection master rows
                        // with 厂商类别 'V' and 状态 '2'.
                        Session["strWhere"]="(质量检验_检验主表.厂商类别 = 'V' and 质量检验_检验主表.状态 ='2' )";
                        JSUtil.OpenDialog(this, "edit_choose.aspx",380,520,"inventory_main");
                        ViewState["KindCommon"]=Request["HiddenCommon"];
                        break;
                    case "验收单前缀":
                        ViewState["KindCommon"]="验收单前缀";
                        // Session["Group"] is set to 6301 here and to 6102 for the 收退单 prefix, the
                        // same 组别 values the btnOK branch checks each prefix against.
                        Session["Group"]="6301";
                        JSUtil.OpenDialog(this, "inventory_prefix.aspx",350,500,"inventory_main");
                        break;
                    case "收退单前缀":
                        ViewState["KindCommon"]="收退单前缀";
                        Session["Group"]="6102";
                        JSUtil.OpenDialog(this, "inventory_prefix.aspx",350,500,"inventory_main");
                        break;
				}
			}//这一段是双击之后打开dialog
			// Runs on every load and empties HiddenCommon in the inventory_main form of the frame
			// named main, so a label that has already been handled does not open its dialog again
			// on the next postback.
			JSUtil.ExecuteBlock(this, "parent.frames[\"main\"].inventory_main.HiddenCommon.value=\"\"");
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
			this.PreRender += new System.EventHandler(this.inventory_main_PreRender);

		}
		#endregion

		/// <summary>
		/// Buttons are told apart by the string sender.ToString() returns, such as "ToolbarButton -
		/// btnOK", so renaming a button id breaks its match.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
				return;
			}
			if(sender.ToString() == "ToolbarButton - btnOK")
			{
				// Each failed check shows an alert, queues script that focuses the offending box
				// after 200 ms, and returns. The order is: end number present, start number not
				// after end, row numbers as Int16, dates parsable and ordered, then both prefixes
				// checked against the database.
				SqlCommand sqlCmd = new SqlCommand();

                //前台客户录入检查
                //结束单号前台不为空没人工查验
                if(txtEndTestOddNumber.Text.Trim()=="")
                {
                    JSUtil.Alert(this,"结束检验单号不允许为空，请填写！");
                    JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtEndTestOddNumber.focus()\",200)");
                    return;
                }
                //前后单号大小没人工查验
                if(txtStartTestOddNumber.Text.Trim().ToString()!=""&&txtStartTestOddNumber.Text.Trim().ToString().CompareTo(
                    txtEndTestOddNumber.Text.Trim().ToString())>0)
                {
                    // Reached when the start number sorts after the end number by
                    // culture-sensitive String.CompareTo, for example start "B100" against end
                    // "A999". An empty start number never gets here.
                    JSUtil.Alert(this, "范围出错！");
                    JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtEndTestOddNumber.focus(); document.all.txtEndTestOddNumber.select() \",200)");
                    return;
                }
                //起始行号类型没人工查验,起始行号可以为空
                if(txtRowNumber1.Text.Trim()!="")
                {
                    try
                    {
                        // The result is discarded; the call only proves the text fits Int16
                        // (-32768 to 32767), so "40000" or "1a" is rejected.
                        Convert.ToInt16(txtRowNumber1.Text);
                    }
                    catch
                    {
                        JSUtil.Alert(this,"行号类型出错！");
                        JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtRowNumber1.focus(); document.all.txtRowNumber1.select()\",200)");
                        return;
                    }
                }
                //结束行号不允许为空
                if(txtRowNumber2.Text.Trim()=="")
                {
                    JSUtil.Alert(this,"结束检验单号所对应的行号不允许为空，请填写！");
                    JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtRowNumber2.focus()\",200)");
                    return;
                }
                //结束行号类型没人工查验
                try
                {
                    // Same Int16 check as the start row, but with no exemption for empty text,
                    // since this value was already required above.
                    Convert.ToInt16(txtRowNumber2.Text);
                }
                catch
                {
                    JSUtil.Alert(this,"行号类型出错！");
                    JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtRowNumber2.focus(); document.all.txtRowNumber2.select() \",200)");
                    return;
                }
                //开始日期类型没人工查验,开始日期可以为空
                if(txtStartDate.Text.Trim()!="")
                {
                    try
                    {
                        // Parsing uses the current culture and the parsed value is thrown away;
                        // the raw text, not a DateTime, is what later reaches the stored
                        // procedure.
                        Convert.ToDateTime(txtStartDate.Text);
                    }
                    catch
                    {
                        JSUtil.Alert(this,"起始收料日期类型出错，请重新输入！");
                        JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtStartDate.focus(); document.all.txtStartDate.select() \",200)");
                        return;
                    }
                }
                //结束日期不允许为空
                if(txtEndDate.Text.Trim()=="")
                {
                    JSUtil.Alert(this,"结束收料日期不允许为空，请填写！");
                    JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtEndDate.focus()\",200)");
                    return;
                }
                //结束日期类型没人工查验
                try
                {
                    Convert.ToDateTime(txtEndDate.Text);
                }
                catch
                {
                    JSUtil.Alert(this,"结束收料日期类型出错，请重新输入！");
                    JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtEndDate.focus(); document.all.txtEndDate.select() \",200)");
                    return;
                }
                //前后日期差没人工查验
                if(txtStartDate.Text.Trim()!=""&&Convert.ToDateTime(txtStartDate.Text)>Convert.ToDateTime(txtEndDate.Text))
                {
                    // An empty start date skips this ordering check; the stored procedure later
                    // gets 1990-1-1 in its place.
                    JSUtil.Alert(this,"收料日期范围出错，请确认后重新输入！");
                    JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtEndDate.focus(); document.all.txtEndDate.select() \",200)");
                    Session["Event"]=null;
                    return;
                }
                sqlCmd.Connection=sqlConnection1;
                // The connection opens only after all text-only checks have passed, so the earlier
                // returns have nothing to close.
                sqlConnection1.Open();
                //验收单前缀
                //验收单前缀前台不为空没人工查验
                if(txtRecivePrefix.Text.Trim()=="")
                {
                    sqlConnection1.Close();
                    JSUtil.Alert(this,"验收单前缀不允许为空，请填写！");
                    JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtRecivePrefix.focus()\",200)");
                    return;
                }
                //验收单前缀不存在或禁用
                sqlCmd.CommandText="select count(*) from  系统数据_单据编号 where 组别 ='6301' and 前缀 =@prefix and 禁用 ='N'";
                // The prefix goes in as a parameter; the 收退单 check reuses this same @prefix
                // parameter by changing only its value.
                sqlCmd.Parameters.Add("@prefix",SqlDbType.VarChar).Value=txtRecivePrefix.Text;
                // ExecuteScalar returns count(*) as an int, and zero means no row with this prefix
                // in group 6301 has 禁用 'N'.
                if(((int)sqlCmd.ExecuteScalar())<1)
                {
                    sqlConnection1.Close();
                    JSUtil.Alert(this,"无此前缀或此前缀已禁用，请查验！");
                    JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtRecivePrefix.focus(); document.all.txtRecivePrefix.select() \",200)");
                    return;
                }
                //验收单前缀已达到最大单号
                sqlCmd.CommandText="select 当前编号,结束编号 from  系统数据_单据编号 where 组别 ='6301' and 前缀 =@prefix and 禁用 ='N'";
                SqlDataReader sqlDataReader=sqlCmd.ExecuteReader();
                // Only the first matching row is read. Numbers count as used up once 当前编号 reaches
                // 结束编号: current 500 with end 500 fails, while 499 passes. A NULL or empty 结束编号
                // turns into "" and skips the test.
                if(sqlDataReader.Read()&&sqlDataReader[1].ToString()!=""&&Convert.ToInt32(sqlDataReader[0].ToString())
                    >=Convert.ToInt32(sqlDataReader[1].ToString()))
                {
                    sqlDataReader.Close();
                    sqlConnection1.Close();
                    JSUtil.Alert(this,"此前缀所规定的编号已用完，请查验！");
                    JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtRecivePrefix.focus(); document.all.txtRecivePrefix.select() \",200)");
                    return;
                }
                // The reader must be closed before the command runs again on the same connection.
                sqlDataReader.Close();
                //收退单前缀
                //收退单前缀前台不为空没人工查验
                if(txtQuitPrefix.Text.Trim()=="")
                {
                    sqlConnection1.Close();
                    JSUtil.Alert(this,"收退单前缀不允许为空，请填写！");
                    JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtQuitPrefix.focus()\",200)");
                    return;
                }
                //收退单前缀不存在或禁用
                sqlCmd.CommandText="select count(*) from  系统数据_单据编号 where 组别 ='6102' and 前缀 =@prefix and 禁用 ='N'";
                sqlCmd.Parameters["@prefix"].Value=txtQuitPrefix.Text;
                if(((int)sqlCmd.ExecuteScalar())<1)
                {
                    sqlConnection1.Close();
                    JSUtil.Alert(this,"无此前缀或此前缀已禁用，请查验！");
                    JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtQuitPrefix.focus(); document.all.txtQuitPrefix.select() \",200)");
                    return;
                }
                //收退单前缀已达到最大单号
                sqlCmd.CommandText="select 当前编号,结束编号 from  系统数据_单据编号 where 组别 ='6102' and 前缀 =@prefix and 禁用 ='N'";
                // Same used-up test as for the 验收单 prefix, here applied within group 6102.
                sqlDataReader=sqlCmd.ExecuteReader();
                if(sqlDataReader.Read()&&sqlDataReader[1].ToString()!=""&&Convert.ToInt32(sqlDataReader[0].ToString())
                    >=Convert.ToInt32(sqlDataReader[1].ToString()))
                {
                    sqlDataReader.Close();
                    sqlConnection1.Close();
                    JSUtil.Alert(this,"此前缀所规定的编号已用完，请查验！");
                    JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtQuitPrefix.focus(); document.all.txtQuitPrefix.select() \",200)");
                    return;
                }
                sqlDataReader.Close();
                // Clearing removes @prefix so it is not sent to the stored procedure; the same
                // command object is then switched over to call QT_QuaPurInventory.
                sqlCmd.Parameters.Clear();
                sqlCmd.CommandText="QT_QuaPurInventory";
                sqlCmd.CommandType=CommandType.StoredProcedure;
                // The Char sizes cap the inputs at 9 characters for numbers, 8 for prefixes and 10
                // for the user id; the number and prefix values are cut to fit with Substring
                // below.
                sqlCmd.Parameters.Add("@v_txcode",SqlDbType.Char,4);
                sqlCmd.Parameters.Add("@v_startdocno",SqlDbType.Char,9);
                sqlCmd.Parameters.Add("@v_startdocseq",SqlDbType.SmallInt);
                sqlCmd.Parameters.Add("@v_enddocno",SqlDbType.Char,9);
                sqlCmd.Parameters.Add("@v_enddocseq",SqlDbType.SmallInt);
                sqlCmd.Parameters.Add("@v_startdate",SqlDbType.DateTime);
                sqlCmd.Parameters.Add("@v_enddate",SqlDbType.DateTime);
                sqlCmd.Parameters.Add("@v_acpautono",SqlDbType.Char,8);
                sqlCmd.Parameters.Add("@v_rtnautono",SqlDbType.Char,8);
                sqlCmd.Parameters.Add("@v_modifydate",SqlDbType.DateTime);
                sqlCmd.Parameters.Add("@v_modifyuser",SqlDbType.Char,10);
                sqlCmd.Parameters.Add("@v_bktype",SqlDbType.Char,1);
                // Receives the procedure's RETURN value, read after execution: 0 means success,
                // 99999 brings up the failure alert, and any other value is reported as having no
                // data to process.
                sqlCmd.Parameters.Add("@ReturnValue",SqlDbType.Int);
                sqlCmd.Parameters["@ReturnValue"].Direction=ParameterDirection.ReturnValue;
                // @v_txcode is always 6101, whatever prefixes were entered.
                sqlCmd.Parameters["@v_txcode"].Value="6101";
                // Longer input is cut to 9 characters, so "ABCDEFGHIJK" becomes "ABCDEFGHI"; an
                // empty start number is passed as an empty string.
                sqlCmd.Parameters["@v_startdocno"].Value=(txtStartTestOddNumber.Text.Length>9?txtStartTestOddNumber.Text.Substring(0,9):txtStartTestOddNumber.Text);
                // An empty start row is sent as 0.
                sqlCmd.Parameters["@v_startdocseq"].Value=((txtRowNumber1.Text.Trim()=="")?Convert.ToInt16("0"):Convert.ToInt16(txtRowNumber1.Text));
                sqlCmd.Parameters["@v_enddocno"].Value=(txtEndTestOddNumber.Text.Length>9?txtEndTestOddNumber.Text.Substring(0,9):txtEndTestOddNumber.Text);
                sqlCmd.Parameters["@v_enddocseq"].Value=Convert.ToInt16(txtRowNumber2.Text);
                // An empty start date becomes the text 1990-1-1 00:00, giving the range a fixed
                // lower bound; both dates are passed as text for SQL Server to convert.
                sqlCmd.Parameters["@v_startdate"].Value=((txtStartDate.Text=="")?"1990-1-1 0:0:0.000":txtStartDate.Text);
                sqlCmd.Parameters["@v_enddate"].Value=txtEndDate.Text;
                sqlCmd.Parameters["@v_acpautono"].Value=(txtRecivePrefix.Text.Length>8?txtRecivePrefix.Text.Substring(0,8):txtRecivePrefix.Text);
                sqlCmd.Parameters["@v_rtnautono"].Value=(txtQuitPrefix.Text.Length>8?txtQuitPrefix.Text.Substring(0,8):txtQuitPrefix.Text);
                sqlCmd.Parameters["@v_modifydate"].Value=DateTime.Now;
                // The stamp is the server's current time plus the session uid checked in
                // Page_Load.
                sqlCmd.Parameters["@v_modifyuser"].Value=Session["uid"].ToString();
                sqlCmd.Parameters["@v_bktype"].Value='N';
                try
                {
                    // Any SQL error is shown in the alert with its message and ends processing, so
                    // the return value is not read in that case.
                    sqlCmd.ExecuteNonQuery();
                }
                catch(Exception ex)
                {
                    JSUtil.Alert(this,"处理失败！ "+ex.Message.ToString());
                    sqlConnection1.Close();
                    return;
                }
                if((int)sqlCmd.Parameters["@ReturnValue"].Value!=0)
                {
                    sqlConnection1.Close();
                    if((int)sqlCmd.Parameters["@ReturnValue"].Value==99999)
                        JSUtil.Alert(this,"操作失败！");
                    else
                        JSUtil.Alert(this, "无处理资料！");
                    return;
                }
                JSUtil.Alert(this,"处理成功！");
                sqlConnection1.Close();
				return;
			}//按下确定按钮执行完成的那段。
			if(sender.ToString() == "ToolbarButton - btnHelp")
			{
				// Help is looked up in order: a static file under help/Quality/Purchasetask in the
				// application folder, then a help entry found by DBUtil.IsHelpExists shown through
				// CommonPage/Help.aspx, and otherwise an alert.
				if(File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\Quality\\Purchasetask\\inventory.htm"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/help/Quality/Purchasetask/inventory.htm",250);
					return;
				}
				else if(DBUtil.IsHelpExists("Quality/Purchasetask/inventory.aspx"))
				{
					JSUtil.OpenIEWindowRight(this, Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=Quality/Purchasetask/inventory.aspx",250);
					return;
				}
				else
				{
					JSUtil.Alert(this, "帮助不存在！");
					return;
				}
			}
		}

		private void inventory_main_PreRender(object sender, System.EventArgs e)
		{
			// Writes the posted HiddenCommon value back as a hidden field, so the client script
			// and the next postback find a field by that name; the script from Page_Load then
			// empties it on the client.
			RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);
            
		}
	}
}
