/*
 * Runs a confirm step for business code 8102 documents over a range of document numbers and dates,
 * and optionally departments, by calling one of two stored procedures. Button1 and Button2 switch
 * between two modes. The Enabled state of txtDepartmentEnd is the one flag the rest of the page
 * reads to know the mode: it picks the Session filter for the number chooser, and it picks the
 * procedure and the txformat value. Fields are filled over two postbacks: a HiddenCommon value
 * opens a dialog and records the requesting field in ViewState, and a later load copies the
 * dialog's Session result into that field. Toolbar buttons are told apart by comparing
 * sender.ToString() with fixed strings.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;


namespace brametra.inventory.Production
{
	/// <summary>
	/// affirmuntread_main 的摘要说明。
	/// </summary>
	public class affirmuntread_main : System.Web.UI.Page
	{ protected System.Data.SqlClient.SqlConnection sqlConnection1=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.TextBox txtDepartmentEnd;
		protected System.Web.UI.WebControls.TextBox txtDepartmentStart;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox txtEndDate;
		protected System.Web.UI.WebControls.TextBox txtStartDate;
		protected System.Web.UI.WebControls.TextBox txtEndNumber;
		protected System.Web.UI.WebControls.TextBox txtStartNumber;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label2;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.Button Button1;
		protected System.Web.UI.WebControls.Button Button2;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面

			#region 检查用户是否已登录，如没有登录则跳转到登录画面
			if(Session["uid"]==null ||Session["uid"].ToString()=="")
			{
				// Any request without a non-empty uid in Session goes to the login page before any
				// field or dialog logic runs.
				Response.Redirect(Request.ApplicationPath +"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			#endregion

			if(!Page.IsPostBack)
			{
				// Each label passed to the client script is one of the strings that the
				// HiddenCommon and KindCommon switches below match, so the label is what ties a
				// text box to its dialog. Attributes are added only on first load because they are
				// kept in the controls' view state.
				txtStartNumber.Attributes.Add("OnDblClick","return TextBoxCommon_OnDblClick('起始单号')");
				txtEndNumber.Attributes.Add("OnDblClick","return TextBoxCommon_OnDblClick('结束单号')");
				txtStartDate.Attributes.Add("OnDblClick","return TextBoxCommon_OnDblClick('起始日期')");
				txtEndDate.Attributes.Add("OnDblClick","return TextBoxCommon_OnDblClick('结束日期')");
				txtDepartmentStart.Attributes.Add("OnDblClick","return TextBoxCommon_OnDblClick('起始部门')");
				txtDepartmentEnd.Attributes.Add("OnDblClick","return TextBoxCommon_OnDblClick('结束部门')");
			}

			// This is the second half of the round trip. While a field waits for a dialog result,
			// the Session key to read depends on the kind: Date for labels ending in 日期 and
			// thingNumber for the rest, so for 结束日期 the code checks Session["Date"]. While that
			// key is still empty, the else branch runs instead.
			if(ViewState["KindCommon"]!=null && Session[ViewState["KindCommon"].ToString().EndsWith("日期") ? "Date" : "thingNumber"]!=null)
			{
				switch(ViewState["KindCommon"].ToString())
				{
					case "起始单号":
						txtStartNumber.Text=Session["thingNumber"].ToString();
						// Clearing both the ViewState marker and the Session value means each
						// dialog result fills exactly one field, once. If either stayed set, the
						// box would be filled again on the next postback.
						ViewState["KindCommon"]=null;
						Session["thingNumber"]=null;
						break;
					case "结束单号":
						txtEndNumber.Text=Session["thingNumber"].ToString();
						ViewState["KindCommon"]=null;
						Session["thingNumber"]=null;
						break;
					case "起始日期":
						txtStartDate.Text=Session["Date"].ToString();
						ViewState["KindCommon"]=null;
						Session["Date"]=null;
						break;
					case "结束日期":
						txtEndDate.Text=Session["Date"].ToString();
						ViewState["KindCommon"]=null;
						Session["Date"]=null;
						break;
					case "起始部门":
						txtDepartmentStart.Text=Session["thingNumber"].ToString();
						ViewState["KindCommon"]=null;
						Session["thingNumber"]=null;
						break;
					case "结束部门":
						txtDepartmentEnd.Text=Session["thingNumber"].ToString();
						ViewState["KindCommon"]=null;
						Session["thingNumber"]=null;
						break;
				}
			}
			else if((Request["HiddenCommon"]!=null)&&(Request["HiddenCommon"]!=""))
			{
				// This is the first half of the round trip: it opens the chooser that fits the
				// requested field and records the field's label in ViewState, so the result can be
				// placed on a later load.
				switch(Request["HiddenCommon"])
				{
					case "起始日期":
						JSUtil.OpenDialog(this,"../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",300,250,"affirmuntread_main");
						ViewState["KindCommon"]="起始日期";
						break;
					case "结束日期":
						JSUtil.OpenDialog(this,"../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",300,250,"affirmuntread_main");
						ViewState["KindCommon"]="结束日期";
						break;
					// Before the number chooser opens, Session["strWhere"] gets a condition whose
					// 有无订单 value follows the mode: 'S' while the department boxes are enabled and
					// 'R' otherwise. The other terms (status OP, code 8102, 反冲类型 not 'B') are the
					// same in both.
					case"起始单号":
						if(txtDepartmentEnd.Enabled==true)
							Session["strWhere"]="(upper(有无订单)='S'  and  仓储库存_业务主表.状态='OP'  and 仓储库存_业务主表.业务编号='8102'  and 仓储库存_业务主表.反冲类型<>'B')";
						else
							Session["strWhere"]="(upper(有无订单)='R'  and  仓储库存_业务主表.状态='OP'  and 仓储库存_业务主表.业务编号='8102' and 仓储库存_业务主表.反冲类型<>'B' )";
						JSUtil.OpenDialog(this,"../Purchase/formNumber_choose.aspx",380,520,"affirmuntread_main");
						ViewState["KindCommon"]="起始单号";
						break;
					case "结束单号":
						if(txtDepartmentEnd.Enabled==true)
							Session["strWhere"]="(upper(有无订单)='S'  and  仓储库存_业务主表.状态='OP'  and 仓储库存_业务主表.业务编号='8102'  and 仓储库存_业务主表.反冲类型<>'B')";
						else
							Session["strWhere"]="(upper(有无订单)='R'  and  仓储库存_业务主表.状态='OP'  and 仓储库存_业务主表.业务编号='8102'  and 仓储库存_业务主表.反冲类型<>'B')";
						JSUtil.OpenDialog(this,"../Purchase/formNumber_choose.aspx",380,520,"affirmuntread_main");
						ViewState["KindCommon"]="结束单号";
						break;
					case "起始部门":
						JSUtil.OpenDialog(this,"../other/department_choose_dialog.aspx",280,420,"affirmuntread_main");
						ViewState["KindCommon"]="起始部门";
						break;
					case "结束部门":
						JSUtil.OpenDialog(this,"../other/department_choose_dialog.aspx",280,420,"affirmuntread_main");
						ViewState["KindCommon"]="结束部门";
						break;
				}
			}

			// Runs on every response and blanks HiddenCommon in the main frame's form on the
			// client, so the next ordinary postback does not send the same request and reopen the
			// dialog.
			JSUtil.ExecuteBlock(this,"parent.frames[\"main\"].affirmuntread_main.HiddenCommon.value=\"\"");
		}

		/// <summary>
		/// The sender's string form includes the button ID, so each branch matches one toolbar
		/// button by that text.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
			}
			else if(sender.ToString()=="ToolbarButton - btnOK")
			{
				// Checks run in order and stop at the first failure: end department (only when
				// enabled), then end number, end date and its format. The start number, start date
				// and start department may be empty.
				if(txtDepartmentEnd.Text==""&&txtDepartmentEnd.Enabled)
				{
					JSUtil.Alert(this,"结束部门代号不允许为空，请填写！");
					return;
				}

				if(txtEndNumber.Text.Trim()=="")
				{
					JSUtil.Alert(this,"结束单据编号不允许为空，请填写！");
					return;
				}
				if(txtEndDate.Text.Trim()=="")
				{
					JSUtil.Alert(this,"结束单据时期不允许为空，请填写！");
					return;
				}
				try
				{
					// The parsed value is thrown away; the call only proves that the text converts
					// to a DateTime, and the raw text is what is sent as @v_enddate.
					Convert.ToDateTime(txtEndDate.Text);

				}
				catch
				{
					JSUtil.Alert(this,"结束单据日期类型出错，请重新输入！");
					return;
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
						return;
					}
				}
				// All seven shared parameters are declared first. The mode branch then adds the
				// department parameters only for pr_AffirmNothing, so pr_invAffirmHave receives no
				// department range.
				SqlCommand objCommand=new SqlCommand();
				objCommand.Connection=sqlConnection1;
				objCommand.CommandType=CommandType.StoredProcedure;
				objCommand.Parameters.Add("@v_txcode",System.Data.SqlDbType.Char,4);
				objCommand.Parameters.Add("@v_txformat",System.Data.SqlDbType.Char,1);
				objCommand.Parameters.Add("@v_startdate",System.Data.SqlDbType.DateTime);
				objCommand.Parameters.Add("@v_enddate",System.Data.SqlDbType.DateTime);
				objCommand.Parameters.Add("@v_startdocno",System.Data.SqlDbType.Char,9);
				objCommand.Parameters.Add("@v_enddocno",System.Data.SqlDbType.Char,9);
				objCommand.Parameters.Add("@v_type",System.Data.SqlDbType.Char,1);
				if(txtDepartmentEnd.Enabled==true)
				{
					objCommand.CommandText="pr_AffirmNothing";
					objCommand.Parameters.Add("@v_sdept",System.Data.SqlDbType.Char,4);
					objCommand.Parameters.Add("@v_edept",System.Data.SqlDbType.Char,4);
					string dept=this.txtDepartmentStart.Text;
					// Department text is cut at the first dot and then to four characters to fit
					// the Char(4) parameter; for example, 0102.Assembly becomes 0102 and ABCDE
					// becomes ABCD.
					dept=dept.IndexOf(".")==-1?dept:dept.Substring(0,dept.IndexOf("."));
					objCommand.Parameters["@v_sdept"].Value=dept.Length>4?dept.Substring(0,4):dept;
					dept=this.txtDepartmentEnd.Text;
					dept=dept.IndexOf(".")==-1?dept:dept.Substring(0,dept.IndexOf("."));
					objCommand.Parameters["@v_edept"].Value=dept.Length>4?dept.Substring(0,4):dept;
					objCommand.Parameters["@v_txformat"].Value="S";
				}
				else
				{
					objCommand.CommandText="pr_invAffirmHave";
					objCommand.Parameters["@v_txformat"].Value="R";
				}
				// Captures the procedure's integer return code, which decides the message shown
				// after the call.
				objCommand.Parameters.Add(new SqlParameter("@ReturnValue",SqlDbType.Int));
				objCommand.Parameters["@ReturnValue"].Direction=ParameterDirection.ReturnValue;
				objCommand.Parameters["@v_txcode"].Value="8102"; 
				// An empty start date is replaced with 1990-1-1 so the range has a lower bound.
				// Document numbers are cut to nine characters to match Char(9), so 123456789012 is
				// sent as 123456789.
				objCommand.Parameters["@v_startdate"].Value=(txtStartDate.Text==""?"1990-1-1 0:0:0.000":txtStartDate.Text);
				objCommand.Parameters["@v_enddate"].Value=txtEndDate.Text; 
				objCommand.Parameters["@v_startdocno"].Value=txtStartNumber.Text.Length>9?txtStartNumber.Text.Substring(0,9):txtStartNumber.Text; 
				objCommand.Parameters["@v_enddocno"].Value=txtEndNumber.Text.Length>9?txtEndNumber.Text.Substring(0,9):txtEndNumber.Text; 
				objCommand.Parameters["@v_type"].Value="N";
				// The connection is closed on both the error path and the normal path before the
				// return code is read; the return value stays on its parameter after
				// ExecuteNonQuery.
				sqlConnection1.Open();
				try
				{
					objCommand.ExecuteNonQuery();
				}
				catch(Exception ex)
				{
					JSUtil.Alert(this,"操作失败！ "+ex.Message.ToString());
					sqlConnection1.Close();
					return;
				}					
				sqlConnection1.Close();
				// Zero is reported as success. 99998 and 99997 each map to their own alert, and
				// any other code gives the generic failure alert.
				if((int)objCommand.Parameters["@ReturnValue"].Value==0)
				{
					JSUtil.Alert(this,"操作成功！");
				}
				else if((int)objCommand.Parameters["@ReturnValue"].Value==99998)
				{
					JSUtil.Alert(this,"没有数据处理！");
					return;
				}
				else if((int)objCommand.Parameters["@ReturnValue"].Value==99997)
				{
					JSUtil.Alert(this,"存在物料的现存量不足问题！");
					return;
				}
				else
				{
					JSUtil.Alert(this,"操作失败！");
					return;
				}
			}
			else if (sender.ToString()=="ToolbarButton - btnHelp")
			{
				#region 使用指定的CHM帮助文档
				// Help is looked up first as a static page under the application's help folder,
				// then as a database entry. Only if neither exists is the user told that no help
				// is available.
				if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\inventory\\Production\\affirmuntread.htm"))
				{
					JSUtil.OpenIEWindowRight(this,"../../help/inventory/Production/affirmuntread.htm",250);
				}
				#endregion
				#region 使用数据库中的帮助信息
				else if(DBUtil.IsHelpExists("inventory/Production/affirmuntread.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=inventory/Production/affirmuntread.aspx",250);
				}
				#endregion
				else
				{
					JSUtil.Alert(this,"帮助不存在！");
				}
			}

		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent runs before base.OnInit so the Load, PreRender and click handlers
		/// are attached before those events are raised.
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
			this.Button1.Click += new System.EventHandler(this.Button1_Click);
			this.Button2.Click += new System.EventHandler(this.Button2_Click);
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new System.EventHandler(this.affirmuntread_main_PreRender);

		}
		#endregion

		/// <summary>
		/// Re-registers HiddenCommon with whatever value was posted, so the field exists in every
		/// rendered form and Page_Load can read it through Request on the next postback.
		/// </summary>
		private void affirmuntread_main_PreRender(object sender, System.EventArgs e)
		{
			this.RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);
		}

		/// <summary>
		/// Switches to the mode without departments: the department boxes are disabled and emptied.
		/// Their disabled state is what later selects the 'R' chooser filter and pr_invAffirmHave.
		/// </summary>
		private void Button1_Click(object sender, System.EventArgs e)
		{
			Button1.BorderStyle=BorderStyle.Inset;
			Button2.BorderStyle=BorderStyle.NotSet;
			Button1.Enabled=false;
			Button2.Enabled=true;
			txtDepartmentStart.Enabled=false;
			txtDepartmentEnd.Enabled=false;
            Label1.Enabled=false;
			Label6.Enabled=false;
			txtDepartmentEnd.Text="";
			txtDepartmentStart.Text="";
		}

		/// <summary>
		/// Switches back to the department mode, which makes the end department required and
		/// selects the 'S' filter and pr_AffirmNothing. The boxes stay empty until the user fills
		/// them.
		/// </summary>
		private void Button2_Click(object sender, System.EventArgs e)
		{
			Button2.BorderStyle=BorderStyle.Inset;
			Button1.BorderStyle=BorderStyle.NotSet;
			Button2.Enabled=false;
			Button1.Enabled=true;
			txtDepartmentStart.Enabled=true;
			txtDepartmentEnd.Enabled=true;
			Label1.Enabled=true;
			Label6.Enabled=true;
		}

	}
}
