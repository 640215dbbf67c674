/*
 * Collects a document-number range and a date range, checks them, and runs the QT_confirm stored
 * procedure over them. Picking a value takes two round trips. First, a postback carrying a key in
 * the HiddenCommon field opens the calendar or bill-choosing dialog and stores that key in
 * ViewState["KindCommon"]. On the next load, the dialog's result is found in Session["Date"] or
 * Session["Oddnumber"], copied into the matching text box, and both the key and the session value
 * are cleared. Toolbar clicks are told apart by the sender's string form, and the OK path
 * validates its inputs in a fixed order before calling the procedure.
 */
namespace brametra.Quality.Productiontask
{
	using System;
	using System.Web.UI;
	using System.Web.UI.WebControls;

	public class confirm_main : System.Web.UI.Page 
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.TextBox txtStartOddNumber;
		protected System.Web.UI.WebControls.TextBox txtEndOddNumber;
		protected System.Web.UI.WebControls.TextBox txtStartDate;
		protected System.Web.UI.WebControls.TextBox txtEndDate;
		/// <summary>
		/// Opened only inside the OK branch, and every exit after Open closes it before returning.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Without a logged-in user id, the request is sent to the login page and processing
			// ends here.
			if ( Session["uid"]==null||Session["uid"].ToString()=="" ) 
			{
				Response.Redirect( Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}

			if ( !IsPostBack ) 
			{
				// Attached on the first request only. Each box passes its own key text to the
				// client DataGridPro_OnDblClick function, and the same four key strings are the
				// cases in both switches below.
				txtStartOddNumber.Attributes.Add("OnDblClick","return DataGridPro_OnDblClick('起始单据单号')");
				txtEndOddNumber.Attributes.Add("OnDblClick","return DataGridPro_OnDblClick('结束单据单号')");
				txtStartDate.Attributes.Add("OnDblClick","return DataGridPro_OnDblClick('起始单据日期')");
				txtEndDate.Attributes.Add("OnDblClick","return DataGridPro_OnDblClick('结束单据日期')");
			}
		
			// The key's suffix picks the session slot: keys ending in 日期 read Session["Date"], the
			// rest read Session["Oddnumber"]. While that slot is still empty, the dialog has not
			// returned a value, and the HiddenCommon branch is tried instead.
			if (ViewState["KindCommon"] != null && Session[ViewState["KindCommon"].ToString().EndsWith("日期") ? "Date" : "Oddnumber"] != null)
			{
				// KindCommon is set by the dialog-opening branch below; a value left by another
				// page's dialog is not taken.
				switch( ViewState["KindCommon"].ToString())
				{
					case "起始单据单号":
						txtStartOddNumber.Text = Session["Oddnumber"].ToString();
						ViewState["KindCommon"] = null;
						Session["Oddnumber"] = null; 
						break;
					case "结束单据单号":
						txtEndOddNumber.Text = Session["Oddnumber"].ToString();
						ViewState["KindCommon"] = null;
						Session["Oddnumber"] = null; 
						break;
					case "起始单据日期":
						txtStartDate.Text = Session["Date"].ToString();
						ViewState["KindCommon"] = null;
						Session["Date"] = null; 
						break;
					case "结束单据日期":
						txtEndDate.Text = Session["Date"].ToString();
						ViewState["KindCommon"] = null;
						Session["Date"] = null; 
						break;
				}
			}
			else if (Request["HiddenCommon"] != null && Request["HiddenCommon"] != "") 
			{
				// Each dialog call is followed by recording which box asked, so the next load
				// routes the result. Both number keys share one dialog and store the request's own
				// key.
				switch(Request["HiddenCommon"])
				{
					case "起始单据日期":
						JSUtil.OpenDialog(this,"../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",300,250,"confirm_main");
						ViewState["KindCommon"] = "起始单据日期";
						break;
					case "结束单据日期":
						JSUtil.OpenDialog(this,"../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",300,250,"confirm_main");
						ViewState["KindCommon"] = "结束单据日期";
						break;
					case "结束单据单号":
					case "起始单据单号":
						JSUtil.OpenDialog(this,"confirm_bill_choose.aspx",380,520,"confirm_main");
						ViewState["KindCommon"] = Request["HiddenCommon"]; 
						break;
				}
			}
			// Runs on every load and blanks HiddenCommon in the main frame's confirm_main form
			// after this request's key has been read above.
			JSUtil.ExecuteBlock(this,"parent.frames[\"main\"].confirm_main.HiddenCommon.value=\"\"");
		}

		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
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
			this.PreRender += new System.EventHandler(this.confirm_main_PreRender);

		}
		#endregion

		/// <summary>
		/// Identifies the clicked button by its ToString() text. The OK branch returns on the first
		/// failed check, before any database work.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{	
			if(sender.ToString()=="ToolbarButton - btnExit")
			{		
				
				JSUtil.CloseWindow(this);
				return;
			}

			if(sender.ToString()=="ToolbarButton - btnOK")
			{
				// The end number is required, while the start number may be blank.
				if(txtEndOddNumber.Text.Trim()=="")
				{
					JSUtil.Alert(this,"结束单据编号不允许为空，请填写！");
					JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtEndOddNumber.focus()\",200)");
					return;
				}
				// Compares the numbers as strings, not as numbers: a start of "B2" against an end
				// of "B10" counts as greater, because '2' sorts after '1', so that range is
				// rejected.
				if(txtStartOddNumber.Text.Trim().ToString()!="" && txtStartOddNumber.Text.Trim().ToString().CompareTo(txtEndOddNumber.Text.Trim().ToString())>0)
				{
					JSUtil.Alert(this,"范围出错！");
					JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtEndOddNumber.focus(); document.all.txtEndOddNumber.select() \",200)");
					return;
				}
				// A non-blank start date must parse with Convert.ToDateTime under the server's
				// current culture. A blank one is replaced by a fixed early date when the
				// parameters are filled.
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
						return;
					}
				}
				if(txtEndDate.Text.Trim()=="")
				{
					JSUtil.Alert(this,"结束单据日期不允许为空，请填写！");
					JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtEndDate.focus()\",200)");
					return;
				}
				try
				{					
					Convert.ToDateTime(txtEndDate.Text);					
				}
				catch
				{
					JSUtil.Alert(this,"结束单据日期类型出错，请重新输入！");
					JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtEndDate.focus(); document.all.txtEndDate.select() \",200)");
					return;
				}
				// Both dates have parsed by this point, so these conversions cannot throw, and
				// equal dates pass the check.
				if(txtStartDate.Text.Trim()!="" && Convert.ToDateTime(txtStartDate.Text)>Convert.ToDateTime(txtEndDate.Text))
				{
					JSUtil.Alert(this,"单据日期范围出错，请确认后重新输入！");
					JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtEndDate.focus(); document.all.txtEndDate.select() \",200)");
					Session["Event"] = null;
					return;	
				}
				// @v_txcode, @v_txformat and @v_type get fixed values; only the dates and document
				// numbers come from the form.
				System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand();
				cmd.Connection = sqlConnection1;
				cmd.CommandText="QT_confirm";
				cmd.CommandType=System.Data.CommandType.StoredProcedure;
				cmd.Parameters.Add("@v_txcode",System.Data.SqlDbType.Char,4);
				cmd.Parameters.Add("@v_txformat",System.Data.SqlDbType.Char,1);
				cmd.Parameters.Add("@v_startdate",System.Data.SqlDbType.DateTime);
				cmd.Parameters.Add("@v_enddate",System.Data.SqlDbType.DateTime);
				cmd.Parameters.Add("@v_startdocno",System.Data.SqlDbType.Char,9);
				cmd.Parameters.Add("@v_enddocno",System.Data.SqlDbType.Char,9);
				cmd.Parameters.Add("@v_type",System.Data.SqlDbType.Char,1);
				// Holds the procedure's return value after ExecuteNonQuery; zero is treated as
				// success.
				cmd.Parameters.Add("@ReturnValue",System.Data.SqlDbType.Int);
				cmd.Parameters["@ReturnValue"].Direction=System.Data.ParameterDirection.ReturnValue;
				cmd.Parameters["@v_txcode"].Value="OBS";
				cmd.Parameters["@v_txformat"].Value="R";
				// An empty start date becomes the literal 1990-1-1 0:0:0.000, so the procedure
				// always receives a lower bound.
				cmd.Parameters["@v_startdate"].Value=txtStartDate.Text==""?"1990-1-1 0:0:0.000":txtStartDate.Text;
				cmd.Parameters["@v_enddate"].Value=txtEndDate.Text;
				// Numbers longer than nine characters are cut to their first nine to fit the
				// Char(9) parameters; for example, "ABC1234567" is sent as "ABC123456".
				cmd.Parameters["@v_startdocno"].Value=txtStartOddNumber.Text.Length>9?txtStartOddNumber.Text.Substring(0,9):txtStartOddNumber.Text;
				cmd.Parameters["@v_enddocno"].Value=txtEndOddNumber.Text.Length>9?txtEndOddNumber.Text.Substring(0,9):txtEndOddNumber.Text;
				cmd.Parameters["@v_type"].Value="N";
				
				sqlConnection1.Open();
				// An execution error shows the exception message and stops, so no return value is
				// read in that case.
				try
				{
					// 执行SQL语句
					cmd.ExecuteNonQuery();
				}
				catch(Exception ex)
				{
					JSUtil.Alert(this, "操作失败！ "+ ex.Message.ToString());
					sqlConnection1.Close();
					return;
				}
				// Two specific nonzero codes each get their own alert; any other nonzero code
				// shows a generic failure alert.
				if((int)cmd.Parameters["@ReturnValue"].Value !=0)
				{
					if((int)cmd.Parameters["@ReturnValue"].Value ==99998)
					{
						JSUtil.Alert(this,"无处理资料！");						
						sqlConnection1.Close();
						return;
					}


					if((int)cmd.Parameters["@ReturnValue"].Value ==99997)
					{
						JSUtil.Alert(this,"存在物料的现存量不足问题！");						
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
				else
				{
					JSUtil.Alert(this,"处理成功！");
					sqlConnection1.Close();
				}			
			}			
			// Also reached after the OK branch, which does not return on success. Help is looked
			// for first as a static file under the application's help folder, then through
			// DBUtil.IsHelpExists; if neither exists, an alert is shown.
			if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath )+ @"\help\Quality\Productiontask\confirm.htm"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/help/Quality/Productiontask/confirm.htm",250);
				}
				else if(DBUtil.IsHelpExists("Quality/Productiontask/confirm.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath +"/CommonPage/Help.aspx?FileName=Quality/Productiontask/confirm.aspx",250);
				}
				else
				{
					JSUtil.Alert(this,"帮助不存在！");
				}
			}
		}


		/// <summary>
		/// Re-registers HiddenCommon with the value this request carried, so the field is present
		/// on every rendered page.
		/// </summary>
		private void confirm_main_PreRender(object sender, System.EventArgs e)
		{
			RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);
		}
	}
}
