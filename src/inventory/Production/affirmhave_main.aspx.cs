/*
 * Runs the pr_invAffirmHave stored procedure over business-8101 documents flagged R, within
 * optional start and required end document numbers and dates. Text boxes call a client
 * TextBoxCommon_OnDblClick with a kind name. When a postback carries that name in HiddenCommon,
 * Page_Load opens a picker and stores the kind in ViewState["KindCommon"]; a later postback copies
 * the pick from Session into that box. PreRender writes HiddenCommon back as a hidden field, and
 * Page_Load's script empties it on the client. The OK button checks the inputs, fits them to the
 * parameter widths, calls the procedure and alerts on its return code.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.inventory.Production
{
	/// <summary>
	/// affirmhave 的摘要说明。
	/// 
	/// 功能描述：确认大货备料
	/// </summary>
	public class affirmhave_main : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.TextBox txtEndDate;
		protected System.Web.UI.WebControls.TextBox txtStartDate;
		protected System.Web.UI.WebControls.TextBox txtEndNumber;
		protected System.Web.UI.WebControls.TextBox txtStartNumber;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label2;
		/// <summary>
		/// Built from the BrametraSqlConnectionString app setting and opened only in the OK branch
		/// of Toolbar1_ButtonClick, which closes it again before it alerts on the result.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		#region 页面加载模块：Page_Load
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Without a non-empty Session["uid"] the request is sent to the login page, and none
			// of the picker or button logic runs.
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
			// Hooks are added only on first load because control attributes are kept in view state
			// across postbacks; each passes one of the kind names the switches below test for.
			if (!this.Page.IsPostBack)
			{
				txtStartNumber.Attributes.Add("OnDblClick", "return TextBoxCommon_OnDblClick('起始单号')");
				txtEndNumber.Attributes.Add("OnDblClick", "return TextBoxCommon_OnDblClick('结束单号')");
				txtStartDate.Attributes.Add("OnDblClick", "return TextBoxCommon_OnDblClick('起始日期')");
				txtEndDate.Attributes.Add("OnDblClick", "return TextBoxCommon_OnDblClick('结束日期')");
			}
			// A dialog opened on an earlier postback leaves its pick in Session["thingNumber"] or
			// Session["Date"], and ViewState["KindCommon"] records which text box asked for it. A
			// value left without KindCommon, or in the key its box does not read, is not taken
			// for a return.
			if (ViewState["KindCommon"] != null && Session[ViewState["KindCommon"].ToString().EndsWith("日期") ? "Date" : "thingNumber"] != null)
			{
				// Each case copies the pick into its box, then clears both the ViewState marker
				// and the Session value, so one pick fills one box once.
				switch (this.ViewState["KindCommon"].ToString())
				{
					case "起始单号":
						this.txtStartNumber.Text = Session["thingNumber"].ToString();
						this.ViewState["KindCommon"] = null;
						Session["thingNumber"] = null;
						break;
					case "结束单号":
						this.txtEndNumber.Text = Session["thingNumber"].ToString();
						this.ViewState["KindCommon"] = null;
						Session["thingNumber"] = null;
						break;
					case "起始日期":
						this.txtStartDate.Text = Session["Date"].ToString();
						this.ViewState["KindCommon"] = null;
						Session["Date"] = null;
						break;
					case "结束日期":
						this.txtEndDate.Text = Session["Date"].ToString();
						this.ViewState["KindCommon"] = null;
						Session["Date"] = null;
						break;
				}
			}
				//若隐藏字段的值不为空
			else if (Request["HiddenCommon"] != null && Request["HiddenCommon"] != "")
			{
				// Reached only when no pending pick was taken above. Each case opens its picker
				// page and records the kind in ViewState, so the next postback knows which box
				// gets the result.
				switch (Request["HiddenCommon"])
				{
					case "起始日期":
						JSUtil.OpenDialog(this, "../../BaseInfo/CorporationInfo/calendardate_dialog.aspx", 300, 250, "affirmhave_main");
						this.ViewState["KindCommon"] = "起始日期";
						break;
					case "结束日期":
						JSUtil.OpenDialog(this, "../../BaseInfo/CorporationInfo/calendardate_dialog.aspx", 300, 250, "affirmhave_main");
						this.ViewState["KindCommon"] = "结束日期";
						break;
					case "起始单号":
						// Session["strWhere"] is set before the document chooser opens. It holds R
						// in 有无订单, status OP, code 8101 (the same code sent as @v_txcode) and 反冲类型
						// other than B.
						Session["strWhere"] = "(upper(有无订单)='R'  and  仓储库存_业务主表.状态='OP'  and 仓储库存_业务主表.业务编号='8101'  and 仓储库存_业务主表.反冲类型<>'B')";
						JSUtil.OpenDialog(this, "../Purchase/formNumber_choose.aspx", 380, 520, "affirmhave_main");
						this.ViewState["KindCommon"] = "起始单号";
						break;
					case "结束单号":
						Session["strWhere"] = "(upper(有无订单)='R'  and  仓储库存_业务主表.状态='OP'  and 仓储库存_业务主表.业务编号='8101' and 仓储库存_业务主表.反冲类型<>'B' )";
						JSUtil.OpenDialog(this, "../Purchase/formNumber_choose.aspx", 380, 520, "affirmhave_main");
						this.ViewState["KindCommon"] = "结束单号";
						break;
				}
			}
			// Runs on every load and empties HiddenCommon in the main frame's form, so a kind name
			// is not posted again and cannot reopen a picker on the next postback.
			JSUtil.ExecuteBlock(this, "parent.frames[\"main\"].affirmhave_main.HiddenCommon.value=\"\"");
		}
		#endregion

		#region 按钮事件：Toolbar1_ButtonClick
		/// <summary>
		/// Buttons are told apart by the sender's string form, so each branch compares a fixed
		/// text; a sender matching none of them does nothing.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString() == "ToolbarButton - btnExit")
			{ 
				JSUtil.CloseWindow(this);
				return;
			}
			if (sender.ToString() == "ToolbarButton - btnOK")
			{ 
				// 必须输入结束单号
				if (txtEndNumber.Text.Trim()=="")
				{
					JSUtil.Alert(this,"结束单据编号不允许为空，请填写！");return;
				}
				// 必须输入结束日期并且为日期格式
				if (txtEndDate.Text.Trim()=="")
				{
					JSUtil.Alert(this,"结束单据时期不允许为空，请填写！");return;
				}
				// The value is discarded; only whether Convert.ToDateTime parses it under the
				// server's culture matters.
				try
				{
					System.Convert.ToDateTime(txtEndDate.Text);
				}
				catch
				{
					JSUtil.Alert(this,"结束单据日期类型出错，请重新输入！");return;
				}
				// 起始日期不为空时，必须为日期型
				if (txtStartDate.Text.Trim()!="")
				{
					try
					{
						System.Convert.ToDateTime(txtStartDate.Text);
					}
					catch
					{
						JSUtil.Alert(this,"起始单据日期类型出错，请重新输入！");return;
					}
				}
				System.Data.SqlClient.SqlCommand myCommand = new System.Data.SqlClient.SqlCommand();
				myCommand.Connection = this.sqlConnection1;
				myCommand.CommandText = "pr_invAffirmHave";
				myCommand.CommandType = System.Data.CommandType.StoredProcedure;
				// Widths follow the procedure: 4-char business code, 1-char format flag, 9-char
				// document numbers and 1-char type, with the result read from @ReturnValue.
				myCommand.Parameters.Add("@v_txcode", System.Data.SqlDbType.Char,4);
				myCommand.Parameters.Add("@v_txformat", System.Data.SqlDbType.Char,1);
				myCommand.Parameters.Add("@v_startdate", System.Data.SqlDbType.DateTime);
				myCommand.Parameters.Add("@v_enddate", System.Data.SqlDbType.DateTime);
				myCommand.Parameters.Add("@v_startdocno", System.Data.SqlDbType.Char,9);
				myCommand.Parameters.Add("@v_enddocno", System.Data.SqlDbType.Char,9);
				myCommand.Parameters.Add("@v_type", System.Data.SqlDbType.Char,1);
				myCommand.Parameters.Add("@ReturnValue",System.Data.SqlDbType.Int );
				myCommand.Parameters["@ReturnValue"].Direction = System.Data.ParameterDirection.ReturnValue;

				myCommand.Parameters["@v_txcode"].Value = "8101";
				myCommand.Parameters["@v_txformat"].Value = "R";
				// A blank start date becomes 1990-1-1, which leaves the date range open at its
				// lower end.
				myCommand.Parameters["@v_startdate"].Value = (txtStartDate.Text == "" ? "1990-1-1 0:0:0.000" : txtStartDate.Text);
				myCommand.Parameters["@v_enddate"].Value = txtEndDate.Text ;
				// The start number is never checked, so an empty one is sent as empty. Longer
				// numbers are cut to 9 characters, e.g. "ABC1234567" becomes "ABC123456".
				myCommand.Parameters["@v_startdocno"].Value = (txtStartNumber.Text.Length > 9 ? txtStartNumber.Text.Substring(0, 9) : txtStartNumber.Text);
				myCommand.Parameters["@v_enddocno"].Value = (txtEndNumber.Text.Length > 9 ? txtEndNumber.Text.Substring(0, 9) : txtEndNumber.Text);
				myCommand.Parameters["@v_type"].Value = "T";
				this.sqlConnection1.Open();
				try
				{
					// An exception from the procedure is shown with its message, and the click
					// ends after the connection is closed.
					myCommand.ExecuteNonQuery();				
				}
				catch(Exception err)
				{
					JSUtil.Alert(this,"操作失败！ "  + err.Message.ToString());
					this.sqlConnection1.Close();
					return ;
				}
				// Per the alerts, 0 is success, 99998 means nothing was processed and 99997 means
				// some material's on-hand quantity is short; any other code gives a plain failure.
				if ((int) myCommand.Parameters["@ReturnValue"].Value == 0)
				{
					JSUtil.Alert(this,"操作成功！");
					this.sqlConnection1.Close();
				}
				else
				{
					if ((int) myCommand.Parameters["@ReturnValue"].Value == 99998)
					{
						JSUtil.Alert(this,"没有数据处理！");
					}
					else
					{
						if ((int) myCommand.Parameters["@ReturnValue"].Value == 99997)
						{
							JSUtil.Alert(this,"存在物料的现存量不足问题！");
						}
						else
						{
							JSUtil.Alert(this,"操作失败！");
						}
					}									
					this.sqlConnection1.Close();
					return;
				}				
			}

            if (sender.ToString() == "ToolbarButton - btnHelp")
            {
                // Help is looked for first as a static page under the application's help folder,
                // then through DBUtil.IsHelpExists for Help.aspx; if neither exists, the user is
                // alerted.
                if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\inventory\\Production\\affirmhave.htm"))
                {
                    JSUtil.OpenIEWindowRight(this,"../../help/inventory/Production/affirmhave.htm",250);
                }
                 else
                {
                    if (DBUtil.IsHelpExists("inventory/Production/affirmhave.aspx"))
                    {
                        JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=inventory/Production/affirmhave.aspx",250);
                    }
                     else
                    {
                        JSUtil.Alert(this,"帮助不存在！"); 
                    }
                }
            }
		}
		#endregion
	
		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent runs before base.OnInit, so the toolbar, Load and PreRender handlers
		/// are attached before those events fire.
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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new System.EventHandler(this.affirmhave_main_PreRender);

		}
		#endregion

		private void affirmhave_main_PreRender(object sender, System.EventArgs e)
		{
			// The posted HiddenCommon value is written back as a hidden field, so the form carries
			// the field on every render, even the first, when the request has none.
			this.RegisterHiddenField("HiddenCommon", Request["HiddenCommon"]);
		}

	}
}
