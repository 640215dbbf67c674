/*
 * Confirms pending TFO inventory documents within a chosen number and date range by calling the
 * stored procedure pr_invaffirmhave. Page_Load redirects users without a uid and adds double-click
 * handlers to the four range boxes. It then runs a two-postback handshake. A postback carrying
 * HiddenCommon opens a calendar or document-number dialog and records in ViewState["KindCommon"]
 * which box asked. The next postback copies the dialog's answer from Session["Date"] or
 * Session["thingNumber"] into that box. affirm_main_PreRender echoes HiddenCommon back on every
 * render, and Toolbar1_ButtonClick validates the inputs, runs the procedure and turns its return
 * value into a message.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
namespace brametra.inventory.Adjust 
{
	/// <summary>
	/// affirm_main 的摘要说明。
	/// </summary>
	public class affirm_main : System.Web.UI.Page 
	{
		protected System.Web.UI.WebControls.TextBox txtEndDate;
		/// <summary>
		/// Created for each page instance from the BrametraSqlConnectionString app setting. Only
		/// the OK branch of Toolbar1_ButtonClick opens it, and every path after Open closes it
		/// again.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 =new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.TextBox txtStartDate;
		protected System.Web.UI.WebControls.TextBox txtEndNumber;
		protected System.Web.UI.WebControls.TextBox txtStartNumber;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label2;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.RadioButtonList RadioButtonList2;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			//如果没登录,就跳转到未登录提示页面
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				// Runs before anything else, so a session without uid never reaches the dialog
				// handshake; Response.End stops the rest of the request.
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");	
				Response.End();
				return;
			}	
			// Added only on the first load. The labels passed to TextBoxCommon_OnDblClick are the
			// same strings the switch statements below match in HiddenCommon and KindCommon.
			if(! this.Page.IsPostBack)
			{
				//对编号和日期输入框添加双击事件
				txtStartNumber.Attributes.Add("OnDblClick","return TextBoxCommon_OnDblClick('起始单号')");
				txtEndNumber.Attributes.Add("OnDblClick","return TextBoxCommon_OnDblClick('结束单号')");
				txtStartDate.Attributes.Add("OnDblClick","return TextBoxCommon_OnDblClick('起始日期')");
				txtEndDate.Attributes.Add("OnDblClick","return TextBoxCommon_OnDblClick('结束日期')");
			}
			//Common双击后子窗口选择特殊编号
			if(ViewState["KindCommon"] != null && Session[ViewState["KindCommon"].ToString().EndsWith("日期") ? "Date" : "thingNumber"] != null)
			{
				// The session key tested above depends on the kind: labels ending in 日期 wait for
				// Session["Date"], the number labels for Session["thingNumber"]. Until the dialog
				// has stored its value this branch is skipped and KindCommon stays set across
				// postbacks.
				switch(this.ViewState["KindCommon"].ToString())
				{
					case "起始单号":
						this.txtStartNumber.Text = Session["thingNumber"].ToString();
						// KindCommon and the session slot are cleared together to end the
						// handshake; if either stayed set, a later postback would copy the value
						// again.
						this.ViewState["KindCommon"]=null;
						Session["thingNumber"] =null;
						break;
					case "结束单号":
						this.txtEndNumber.Text = Session["thingNumber"].ToString();
						this.ViewState["KindCommon"]=null;
						Session["thingNumber"] =null;
						break;
					case"起始日期":
						this.txtStartDate.Text = Session["Date"].ToString();
						this.ViewState["KindCommon"]=null;
						Session["Date"] =null;
						break;
					case"结束日期":
						this.txtEndDate.Text = Session["Date"].ToString();
						this.ViewState["KindCommon"]=null;
						Session["Date"] =null;
						break;
				}
			}
			//单机事件
			else if(Request["HiddenCommon"] != null && Request["HiddenCommon"] != "")
			{
				// Only these four labels open a dialog; any other value falls through to the
				// script that blanks HiddenCommon.
				switch(Request["HiddenCommon"])
				{
					case "起始日期":
						//dialog调用calendar编号 (子窗口，宽，高，父窗口名称)
						JSUtil.OpenDialog(this, "../../BaseInfo/CorporationInfo/calendardate_dialog.aspx", 300, 250,"affirm_main");
						this.ViewState["KindCommon"]="起始日期";
						break;
					case "结束日期":
						JSUtil.OpenDialog(this, "../../BaseInfo/CorporationInfo/calendardate_dialog.aspx", 300, 250,"affirm_main");
						this.ViewState["KindCommon"]="结束日期";
						break;
					case "起始单号":
					case "结束单号":
						//调用formNumber_choose界面.
						//先查出类型及反冲类型
						Session["strWhere"]="( 仓储库存_业务主表.状态='OP'  and 仓储库存_业务主表.业务编号='TFO' ";
						// Builds the WHERE fragment handed to formNumber_choose through
						// Session["strWhere"]. It opens with a parenthesis that is closed after
						// the order-kind test.
						if(this.RadioButtonList2.Items[0].Selected)
							Session["strWhere"] += " and  仓储库存_业务主表.反冲类型='A' ";
						else
							Session["strWhere"] += " and  仓储库存_业务主表.反冲类型='C' ";
						
						// If no RadioButtonList1 item is selected, no 有无订单 condition is added and
						// every order kind is listed.
						if(this.RadioButtonList1.Items[0].Selected)
							Session["strWhere"] += " and  仓储库存_业务主表.有无订单='C' ";
						if(this.RadioButtonList1.Items[1].Selected)
							Session["strWhere"] += " and  仓储库存_业务主表.有无订单='V' ";
						if(this.RadioButtonList1.Items[2].Selected)
							Session["strWhere"] += " and  仓储库存_业务主表.有无订单='D' ";
						
						// Example: with item 0 selected in both lists the fragment becomes (
						// 状态='OP' and 业务编号='TFO' and 反冲类型='A' and 有无订单='C' ), each column prefixed
						// with 仓储库存_业务主表.
						Session["strWhere"] += " ) ";
						JSUtil.OpenDialog(this, "../Purchase/formNumber_choose.aspx", 380, 520,"affirm_main");
						// Stores the label actually clicked, 起始单号 or 结束单号, so the next postback
						// fills the right box from Session["thingNumber"].
						this.ViewState["KindCommon"]=Request["HiddenCommon"];
						break;
				}
			}
			//把HiddenCommon的值清空
			JSUtil.ExecuteBlock(this, "parent.frames[\"main\"].affirm_main.HiddenCommon.value=\"\"" );
		}

		/// <summary>
		/// Buttons are told apart by the sender's string form. The branches are separate if blocks:
		/// OK and Help return when done, while Exit only registers the close script and falls
		/// through the remaining tests.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			//退出
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
			}
			//确定
			if(sender.ToString() == "ToolbarButton - btnOK")
			{
				// Only the end number and end date are required; a blank start number is passed as
				// is, and a blank start date gets a default below.
				if ( this.txtEndNumber.Text.Trim() == "")
				{
					JSUtil.Alert(this,"结束单据编号不允许为空，请填写！");
					return;
				}
				if (this.txtEndDate.Text.Trim() == "")
				{
					JSUtil.Alert(this,"结束单据时期不允许为空，请填写！");
					return;
				}
				// The parsed value is discarded; this only rejects text Convert.ToDateTime cannot
				// read, and the raw text is what gets sent.
				try
				{System.Convert.ToDateTime(txtEndDate.Text);}catch{JSUtil.Alert(this,"结束单据日期类型出错，请重新输入！"); return;}

				if (txtStartDate.Text.Trim() != "")
				{
					try
					{System.Convert.ToDateTime(txtStartDate.Text);}catch{JSUtil.Alert(this,"起始单据日期类型出错，请重新输入！"); return;}
				}

				System.Data.SqlClient.SqlCommand myCommand = new System.Data.SqlClient.SqlCommand();
				myCommand.Connection = this.sqlConnection1;

				myCommand.CommandText="pr_invaffirmhave";
				myCommand.CommandType=System.Data.CommandType.StoredProcedure;
				// Document numbers are Char(9), which is why both number texts are cut to nine
				// characters below.
				myCommand.Parameters.Add("@v_txcode",SqlDbType.Char,4);
				myCommand.Parameters.Add("@v_txformat",SqlDbType.Char,1);
				myCommand.Parameters.Add("@v_startdate",SqlDbType.DateTime);
				myCommand.Parameters.Add("@v_enddate",SqlDbType.DateTime);
				myCommand.Parameters.Add("@v_startdocno",SqlDbType.Char,9);
				myCommand.Parameters.Add("@v_enddocno",SqlDbType.Char,9);
				myCommand.Parameters.Add("@v_type",SqlDbType.Char,1);
				// Receives the procedure's RETURN status, which is read after ExecuteNonQuery to
				// choose the message.
				myCommand.Parameters.Add("@ReturnValue", SqlDbType.Int);
				myCommand.Parameters["@ReturnValue"].Direction = ParameterDirection.ReturnValue;


				//parameter
				myCommand.Parameters["@v_txcode"].Value="TFO";
				//订单分类给参数赋值
				if(this.RadioButtonList1.Items[0].Selected)
					myCommand.Parameters["@v_txformat"].Value="C";
				// These tests assign no value when no RadioButtonList1 item is selected.
				if(this.RadioButtonList1.Items[1].Selected)
					myCommand.Parameters["@v_txformat"].Value="V";
				if(this.RadioButtonList1.Items[2].Selected)
					myCommand.Parameters["@v_txformat"].Value="D";
				// A blank start date is sent as 1990-1-1 0:0:0.000; otherwise the text goes
				// through exactly as typed.
				myCommand.Parameters["@v_startdate"].Value=(txtStartDate.Text==""?"1990-1-1 0:0:0.000":txtStartDate.Text);
				myCommand.Parameters["@v_enddate"].Value=this.txtEndDate.Text;
				// Example: a ten-character number keeps only its first nine characters; shorter
				// entries pass unchanged.
				myCommand.Parameters["@v_startdocno"].Value=(txtStartNumber.Text.Length>9?txtStartNumber.Text.Substring(0,9):txtStartNumber.Text);
				myCommand.Parameters["@v_enddocno"].Value=(txtEndNumber.Text.Length>9?txtEndNumber.Text.Substring(0,9):txtEndNumber.Text);
				//反冲类型
				if(this.RadioButtonList2.Items[0].Selected)
					myCommand.Parameters["@v_type"].Value="A";
				else
					myCommand.Parameters["@v_type"].Value="C";
			

				// Opened just before execution; each outcome below closes it before returning.
				this.sqlConnection1.Open();
				

				//执行存储过程ExecuteNonQuery
				try
				{
					// A thrown error shows its message and returns before @ReturnValue is read.
					myCommand.ExecuteNonQuery();

				}
				catch(Exception e1)
				{
					JSUtil.Alert(this,"操作失败！ "+ e1.Message.ToString());
					sqlConnection1.Close();
					return;
				}
				//返回值为0则操作成功
				if((int)myCommand.Parameters["@ReturnValue"].Value==0)
				{
					JSUtil.Alert(this,"操作成功！");
					sqlConnection1.Close();
					return;
				}
				//没数据处理
				else if((int)myCommand.Parameters["@ReturnValue"].Value==99998)
				{
					JSUtil.Alert(this,"没有数据处理！");
					sqlConnection1.Close();
					return;
				}
				//现存量不足
				else if((int)myCommand.Parameters["@ReturnValue"].Value==99997)
				{
					JSUtil.Alert(this,"存在物料的现存量不足问题！");
					sqlConnection1.Close();
					return;
				}
				else
				{
					// Any return value other than 0, 99998 or 99997 gets this generic failure
					// message.
					JSUtil.Alert(this,"操作失败！");
					sqlConnection1.Close();
					return;			
				}
			}
			//帮助
			if(sender.ToString() == "ToolbarButton - btnHelp")
			{
				//先在help目录里查找帮助页面
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\inventory\\Adjust\\affirm.htm"))
				{
					// A static page under help/inventory/Adjust takes precedence over the database
					// help table checked next.
					JSUtil.OpenIEWindowRight(this,"../../help/inventory/Adjust/affirm.htm",250);
				}
					//否则调用帮助表
				else if(DBUtil.IsHelpExists("inventory/Adjust/affirm.aspx"))
				{
					// Falls back to the shared Help.aspx viewer, keyed by the path
					// inventory/Adjust/affirm.aspx.
					JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=inventory/Adjust/affirm.aspx", 250);
				}
					//帮助信息表中不存在,则提示不存在
				else
				{
					JSUtil.Alert(this,"帮助不存在！");
				}
				return;
			}
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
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
			this.PreRender += new EventHandler(this.affirm_main_PreRender);
		}
		#endregion
		/// <summary>
		/// HiddenCommon 把Request["HiddenCommon"]取出来，不清空。其值在事件中应用（如双击等打开dialog窗口才有值，用完不清空值，再PostBack时不必再获取Request["HiddenCommon"]。）
		/// 当为"  "是表示把其清空（比如刚点dialog窗口点取消，应把HiddenCommon的值清空。
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void affirm_main_PreRender(object sender, EventArgs e)
		{
			// Writes the posted HiddenCommon back so the field exists on every render; the script
			// emitted at the end of Page_Load then blanks it in the browser.
			this.RegisterHiddenField("HiddenCommon",Request["HiddenCommon"] );
		}

	}
}
