/*
 * Collects a range of document numbers and dates, then runs the pr_invaffirmhave stored procedure
 * on 'ADJI' documents. Double-clicking a field runs client script that posts the field's kind back
 * in HiddenCommon. The page then opens a calendar or number-chooser dialog and keeps the kind in
 * ViewState. On a later postback it copies the value found in Session["Date"] or
 * Session["thingNumber"] into the matching textbox. The OK button checks the inputs, calls the
 * procedure and reports its return code.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
 

namespace brametra.inventory.Adjust
{
	/// <summary>
	/// adjustaffirm_main 的摘要说明。
	/// </summary>
	public class adjustaffirm_main : System.Web.UI.Page
	{
        /// <summary>
        /// The connection string is read when the page object is built; the connection is opened
        /// only in the OK handler and closed on each path after that.
        /// </summary>
        protected SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		
		protected System.Web.UI.WebControls.TextBox txtEndDate;
		protected System.Web.UI.WebControls.TextBox txtStartDate;
		protected System.Web.UI.WebControls.TextBox txtEndNumber;
		protected System.Web.UI.WebControls.TextBox txtStartNumber;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label2;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Without a logged-in uid the request is redirected and ended, so nothing below runs.
			if (Session["uid"] == null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
			//在此处放置初始化页的用户代码
			if(!this.Page.IsPostBack)
			{
				// Attributes are added only on the first request; view state keeps them on later
				// posts.
				txtStartNumber.Attributes.Add("OnDblClick","return TextBoxCommon_OnDblClick('起始单号')");
				txtEndNumber.Attributes.Add("OnDblClick","return TextBoxCommon_OnDblClick('结束单号')");
				txtStartDate.Attributes.Add("OnDblClick","return TextBoxCommon_OnDblClick('起始日期')");
				txtEndDate.Attributes.Add("OnDblClick","return TextBoxCommon_OnDblClick('结束日期')");
			}
			/*多选*/
			if (ViewState["KindCommon"] != null && Session[ViewState["KindCommon"].ToString().EndsWith("日期") ? "Date" : "thingNumber"] != null) //成品属性框回发
			{   
				switch(((string)this.ViewState["KindCommon"]))
				{   
					 
					case "起始单号":
						txtStartNumber.Text = Session["thingNumber"].ToString();
						this.ViewState["KindCommon"] = null;
						Session["thingNumber"] = null;
						break; 
					case "结束单号":
						txtEndNumber.Text = Session["thingNumber"].ToString();
						this.ViewState["KindCommon"] = null;
						Session["thingNumber"] = null;
						break; 
					case "起始日期":
						txtStartDate.Text = Session["Date"].ToString();
						this.ViewState["KindCommon"] = null;
						Session["Date"] = null;
						break;
					case "结束日期":
						txtEndDate.Text = Session["Date"].ToString();
						this.ViewState["KindCommon"] = null;
						Session["Date"] = null;
						break;
				}
			}
			else if (Request["HiddenCommon"] != null && Request["HiddenCommon"] != "") //HiddenField回发
			{   
				switch(Request["HiddenCommon"])
				{   
					case "起始日期":
						JSUtil.OpenDialog(this,"../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",300,250,"adjustaffirm_main");
						// Saving the kind lets the next postback know which textbox receives the
						// dialog's value.
						this.ViewState["KindCommon"] = "起始日期";
						break;
					case "结束日期":
						JSUtil.OpenDialog(this,"../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",300,250,"adjustaffirm_main");
						this.ViewState["KindCommon"] = "结束日期";
						break;
					case "起始单号":                   
						// 选单号条件：审核状态、原因区分、业务编号
						Session["strWhere"] = "( 仓储库存_业务主表.状态='OP'  " +
							" and 仓储库存_业务主表.业务编号='ADJI'  " + 
							" and 仓储库存_业务主表.反冲类型<>'B' )" ;
						JSUtil.OpenDialog(this,"../Purchase/formNumber_choose.aspx",380,520,"adjustaffirm_main");
						this.ViewState["KindCommon"] = "起始单号";
						break;                      
					case "结束单号":                   
						// 选单号条件：审核状态、原因区分、业务编号
						Session["strWhere"] = "( 仓储库存_业务主表.状态='OP'  "+ 
							" and 仓储库存_业务主表.业务编号='ADJI'  " + 
							" and 仓储库存_业务主表.反冲类型<>'B' )" ;
						JSUtil.OpenDialog(this,"../Purchase/formNumber_choose.aspx",380,520,"adjustaffirm_main");
						this.ViewState["KindCommon"] = "结束单号";
						break;
				}
			}
			// Clears HiddenCommon in the client after every request, so the same kind does not
			// open the dialog again on the next post.
			JSUtil.ExecuteBlock(this,"parent.frames[\"main\"].adjustaffirm_main.HiddenCommon.value=\"\"");
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the text of sender.ToString().
			if(sender.ToString()=="ToolbarButton - btnExit")//关闭
			{
				JSUtil.CloseWindow(this);
			}
			else if(sender.ToString() == "ToolbarButton - btnOK")//确认
			{ 
				// The end number and end date are required; the start fields may be empty.
				if(txtEndNumber.Text.Trim() == "")
				{
					JSUtil.Alert(this,"结束单据编号不允许为空，请填写！" );
					return;
				}
				if (txtEndDate.Text.Trim() == "")
				{
					JSUtil.Alert(this,"结束单据时期不允许为空，请填写！");
					return;
				}
				try
				{
					// Used only as a check; the parsed value is discarded and the text itself is
					// passed on.
					Convert.ToDateTime(txtEndDate.Text);
				}
				catch
				{
					JSUtil.Alert(this,"结束单据日期类型出错，请重新输入！");
					return;
				}
				if(txtStartDate.Text.Trim() != "")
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
				//执行SP留下的输入参数.
				SqlCommand sqlSCommands = new SqlCommand();
				sqlSCommands.Connection = this.sqlConnection1;
				sqlSCommands.CommandText = "pr_invaffirmhave";
				sqlSCommands.CommandType = CommandType.StoredProcedure;
				sqlSCommands.Parameters .Add(new SqlParameter("@v_txcode",SqlDbType.Char,4));
				sqlSCommands.Parameters .Add(new SqlParameter("@v_txformat",SqlDbType.Char,1));
				sqlSCommands.Parameters .Add(new SqlParameter("@v_startdate",SqlDbType.DateTime));
				sqlSCommands.Parameters .Add(new SqlParameter("@v_enddate",SqlDbType.DateTime));
				sqlSCommands.Parameters .Add(new SqlParameter("@v_startdocno",SqlDbType.Char,9));
				sqlSCommands.Parameters .Add(new SqlParameter("@v_enddocno",SqlDbType.Char,9));
				sqlSCommands.Parameters .Add(new SqlParameter("@v_type",SqlDbType.Char,1));
				sqlSCommands.Parameters .Add(new SqlParameter("@ReturnValue", SqlDbType.Int));
				sqlSCommands.Parameters[ "@ReturnValue"].Direction = ParameterDirection.ReturnValue;
				//输入条件.
				sqlSCommands.Parameters[ "@v_txcode"].Value = "ADJI";
				sqlSCommands.Parameters[ "@v_txformat"].Value = "R";
				// An empty start date becomes a fixed early date, which leaves the range open at
				// its lower end.
				sqlSCommands.Parameters[ "@v_startdate"].Value =(txtStartDate.Text=="")?"1990-1-1 0:0:0.000":txtStartDate.Text;
				sqlSCommands.Parameters[ "@v_enddate"].Value=txtEndDate.Text;
				// Numbers are cut to 9 characters to fit the Char(9) parameters; for example, a
				// 12-character entry keeps its first 9.
				sqlSCommands.Parameters[ "@v_startdocno"].Value=(txtStartNumber.Text.Length>9)?txtStartNumber.Text.Substring(0,9):txtStartNumber.Text;
				sqlSCommands.Parameters[ "@v_enddocno"].Value=(txtEndNumber.Text.Length>9)?txtEndNumber.Text.Substring(0,9):txtEndNumber.Text;
				sqlSCommands.Parameters[ "@v_type"].Value = "T";
				sqlConnection1.Open();
				try
				{
					sqlSCommands.ExecuteNonQuery();
				}
				catch (Exception ex)
				{
					JSUtil.Alert(this,"操作失败！ " + ex.Message.ToString());
					sqlConnection1.Close();
					return;
				}
				// A return code of 0 means success, 99998 means no data and 99997 means some stock
				// is insufficient; any other code is reported as a failure.
				if ((int)sqlSCommands.Parameters["@ReturnValue"].Value == 0) //成功
				{
					JSUtil.Alert(this,"操作成功！");
				}
				else if ((int)sqlSCommands.Parameters["@ReturnValue"].Value == 99998) //没有数据
				{
					JSUtil.Alert(this,"没有数据处理！");
				}
				else if ((int)sqlSCommands.Parameters["@ReturnValue"].Value == 99997) //现存量不足
				{
					JSUtil.Alert(this,"存在物料的现存量不足问题！");
				}
				else  //失败
				{
					JSUtil.Alert(this,"操作失败！");
				}
				sqlConnection1.Close();
			}
			else if(sender.ToString() == "ToolbarButton - btnHelp")//帮助
			{
				// 判断静态帮助是否存在
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\inventory\\Adjust\\adjustaffirm.htm"))
				{
					JSUtil.OpenIEWindowRight(this,"../../help/inventory/Adjust/adjustaffirm.htm",250);
				}
				else
				{
					// 判断动态帮助是否存在
					if(DBUtil.IsHelpExists("inventory/Adjust/adjustaffirm.aspx"))
					{
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=inventory/Adjust/adjustaffirm.aspx",250);
					}
					else
					{
						JSUtil.Alert(this,"帮助不存在！");
					}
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new System.EventHandler(this.adjustaffirm_main_PreRender);

		}
		#endregion

		private void adjustaffirm_main_PreRender(object sender, System.EventArgs e)
		{
			// Writes the posted HiddenCommon back as a hidden field, so the field exists on every
			// render.
			RegisterHiddenField("HiddenCommon", Request["HiddenCommon"] );
		}
	}
}
