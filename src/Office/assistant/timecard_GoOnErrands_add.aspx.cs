/*
 * Registers a business trip for the logged-in user. Page_Load requires Session uid, presets both
 * dates to today on first view, and runs a two-step date picker. In the first step, a posted
 * HiddenCommon value naming a field opens a calendar dialog and the field is remembered in
 * ViewState. In the second step, on a later request, the date left in Session Date is copied into
 * that field. The OK button validates both dates and the area, inserts one row into 协同办公_考勤登记,
 * sets Session Event to ShowAll and closes the window.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
namespace brametra.Office.assistant
{
	/// <summary>
	/// 出差登记新增页面。
	/// </summary>
	public class timecard_GoOnErrands_add : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtStartDate;
		protected System.Web.UI.WebControls.TextBox txtEndDate;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		/// <summary>
		/// The connection is built for each page instance from the BrametraSqlConnectionString app
		/// setting and is opened only for the insert.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.TextBox txtEareName;
		protected System.Web.UI.WebControls.Label Label4;
	

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Without a user id nothing else runs: the request is redirected to the login page and
			// ended.
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
			
			if(IsPostBack==false)
			{
				txtStartDate.Text = DateTime.Now.ToShortDateString();
				txtEndDate.Text = DateTime.Now.ToShortDateString();
				txtStartDate.Style.Add("TEXT-ALIGN","center");
				txtEndDate.Style.Add("TEXT-ALIGN","center");
				// Double-clicking a date box calls the client TextBox_OnDblClick with the field
				// label; that label returns as HiddenCommon and selects the dialog case below.
				txtStartDate.Attributes.Add("OnDblClick","return TextBox_OnDblClick('出差起始日期')");
				txtEndDate.Attributes.Add("OnDblClick","return TextBox_OnDblClick('出差欲归日期')");
				
				

			}
			// The first step runs while no picked date is pending: it opens the calendar dialog
			// for the named field and records the field in ViewState. The else branch needs both
			// Session Date and ViewState KindCommon; it copies the date into that box and clears
			// both, so the date is applied only once.
			if(Session["Date"]==null || ViewState["KindCommon"]==null)
			{
				if (Request["HiddenCommon"]!=null && Request["HiddenCommon"] !="")
				{
					switch(Request["HiddenCommon"])
					{
						case "出差起始日期":
							JSUtil.OpenDialog(this,"../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",300,250,"timecard_GoOnErrands_add");
							ViewState["KindCommon"] = "出差起始日期";
							break;

						case "出差欲归日期":
							JSUtil.OpenDialog(this,"../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",300,250,"timecard_GoOnErrands_add");
							ViewState["KindCommon"] = "出差欲归日期";
							break;
						default:
							break;
					}
				}
			}
			else
			{
				switch(ViewState["KindCommon"].ToString())
				{
					case "出差起始日期":
						txtStartDate.Text = Session["Date"].ToString();
						ViewState["KindCommon"]=null;
						Session["Date"]=null;
						break;

					case "出差欲归日期":
						txtEndDate.Text = Session["Date"].ToString();
						ViewState["KindCommon"]=null;
						Session["Date"]=null;
						break;
					default:
						break;
				}

			}
			// Clears HiddenCommon in the client form so the next postback does not reopen the
			// dialog.
			JSUtil.ExecuteBlock(this, "parent.frames[\"main\"].timecard_GoOnErrands_add.HiddenCommon.value=\"\"" );

		}

		#region Web Form Designer generated code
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
			Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new System.EventHandler(this.timecard_GoOnErrands_add_PreRender);

		}
		#endregion

		/// <summary>
		/// Exit closes the window. OK checks in order that the start date is present and parses,
		/// that the end date is present and parses, that the start is not after the end, and that
		/// the area is present. Each failure alerts, focuses the box after 200 ms and returns, so
		/// only the first problem is reported.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString()=="ToolbarButton - btnExit") 
			{
				JSUtil.CloseWindow(this);
			}
			else
				if(sender.ToString()=="ToolbarButton - btnOK")
				{
				 //出差起始日期
				 if (txtStartDate.Text.Trim()=="")
				 {
					 JSUtil.Alert(this,"出差起始日期不能为空，请输入！");
					 JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtStartDate.focus()\",200)");
					 return;
				 }
				 else
				 {
					 try
					 {
					   // The conversion result is discarded; the call only tests that the text
					   // parses as a date.
					   Convert.ToDateTime(txtStartDate.Text.Trim());
					 }
					 catch
					 {
						 JSUtil.Alert(this,"出差起始日期类型出错，请重新输入！");
						 JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtStartDate.focus(); document.all.txtStartDate.select() \",200)");
						 return;
					 }
				 }
				 //出差欲归日期
				 if (txtEndDate.Text.Trim()=="")
				 {
					 JSUtil.Alert(this,"出差欲归日期不能为空，请输入！");
					 JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtEndDate.focus()\",200)");
					 return;
				 }
				 else
				 {
					 try
					 {
						 Convert.ToDateTime(txtEndDate.Text.Trim());
					 }
					 catch
					 {
						 JSUtil.Alert(this,"出差欲归日期类型出错，请重新输入！");
						 JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtEndDate.focus(); document.all.txtEndDate.select() \",200)");
						 return;
					 }
				 }

				 // A start after the end is rejected; for example, a start of 2010-5-3 with an end
				 // of 2010-5-1. Session Event is also cleared on this path.
				 if (Convert.ToDateTime(txtStartDate.Text.Trim())>Convert.ToDateTime(txtEndDate.Text.Trim()))
				 {
					 JSUtil.Alert(this,"出差起始日期不能大于出差欲归日期，请确认后重新输入！");
					 JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtEndDate.focus(); document.all.txtEndDate.select() \",200)");
					 
					 Session["Event"] = null;
					 return;
				 }
				 //出差地区
				 if (txtEareName.Text.Trim()=="")
				 {
					 JSUtil.Alert(this,"出差地区不允许为空，请输入！");
					 JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtEareName.focus()\",200)");
					 return;
				 }
				 
				


				


				SqlCommand sqlComand = new SqlCommand();
				sqlComand.Connection = sqlConnection1 ;

				

				sqlConnection1.Open();
				// Values are passed as parameters. The dates are reparsed and stored as short date
				// strings, so any time part that was typed is dropped. Status '1' and type '3' are
				// fixed for this page.
				sqlComand.CommandText = "insert into 协同办公_考勤登记(用户帐号,处理事宜,开始日期,结束日期,状态,考勤登记类型) values(@uid,@area,@start,@end,'1','3')";
				sqlComand.Parameters.AddWithValue("@uid", Session["uid"].ToString());
				sqlComand.Parameters.AddWithValue("@area", txtEareName.Text.Trim());
				sqlComand.Parameters.AddWithValue("@start", DateTime.Parse(txtStartDate.Text.Trim()).ToShortDateString());
				sqlComand.Parameters.AddWithValue("@end", DateTime.Parse(txtEndDate.Text.Trim()).ToShortDateString());

				try
				{
					sqlComand.ExecuteNonQuery();
				}
				catch(Exception ex)
				{
					// On failure the connection is closed before returning, and the database error
					// message is shown to the user.
					sqlConnection1.Close();
					JSUtil.Alert(this,"保存协同办公_考勤登记记录出错，出错原因为：" + ex.Message.ToString());
					return;

				}

				sqlConnection1.Close();

				// On success, Session Event is set to ShowAll and SubmitForm is returned through
				// window.returnValue before the window closes.
				Session["Event"] = "ShowAll";
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");	
				JSUtil.CloseWindow(this);
		}
		}
		private void timecard_GoOnErrands_add_PreRender(object sender, System.EventArgs e)
		{
			// Re-emits the posted HiddenCommon as a hidden field in each response, so the form
			// keeps the field that Page_Load reads.
			this.RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);
		}
	}
}
