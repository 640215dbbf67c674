/*
 * Runs the count-update form. The user gives a 资料归属日期 and, when CheckBox1 is ticked, a 仓库编号, then
 * OK calls the pr_Xcheckupdate stored procedure. Double-clicking either text box posts its kind
 * through the HiddenCommon field. Page_Load then opens the matching date or depot dialog and
 * remembers the kind in ViewState["KindCommon"]. On a later request, the dialog's result in
 * Session["Date"] or Session["thingNumber"] is copied into the box and both markers are cleared.
 */
namespace brametra.inventory.Check
{
	using System;
	using System.Data;
	using System.Drawing;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;
	using brametra.CustomControl;
	using System.Data.SqlClient;
	using System.Configuration;

	/// <summary>
	/// checkupdate_main 的摘要说明。
	/// </summary>
	public class checkupdate_main : System.Web.UI.Page
	{
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox txtDate;
		protected System.Web.UI.WebControls.CheckBox CheckBox1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox txtDepot;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"] == null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
			if(!this.IsPostBack)
			{
				// The handlers pass the kind string that comes back in HiddenCommon, so these two
				// labels must match the case labels used below.
				txtDate.Attributes.Add("OnDblClick","return TextBoxCommon_OnDblClick('日期')");
				txtDepot.Attributes.Add("OnDblClick","return TextBoxCommon_OnDblClick('仓库编号')");
				txtDate.Text = DateTime.Now.ToShortDateString();
			}
			// This runs on every request so the depot box follows the checkbox after each
			// postback. When unticked, the box is read-only and grey.
			if(CheckBox1.Checked)
			{
				txtDepot.ReadOnly = false;
				txtDepot.BackColor = Color.White;
			}
			else
			{
				txtDepot.ReadOnly = true;
				txtDepot.BackColor = Color.Silver;
			}

			// The session key is chosen from the kind: names ending in 日期 read Session["Date"],
			// and others read Session["thingNumber"]. Until the dialog has stored its value, the
			// branch is skipped and KindCommon stays set for the next request.
			if(ViewState["KindCommon"]!=null && Session[ViewState["KindCommon"].ToString().EndsWith("日期") ? "Date" : "thingNumber"]!=null)
			{
				switch(this.ViewState["KindCommon"].ToString())
				{
					case "仓库编号":
						// The depot dialog's result is a string array, and only its first element
						// is put in the box.
						txtDepot.Text = ((string[])Session["thingNumber"])[0];
						
						this.ViewState["KindCommon"] = null;
						Session["thingNumber"] = null;
						break;

					case "日期":
						txtDate.Text = Session["Date"].ToString();
						
						this.ViewState["KindCommon"] = null;
						Session["Date"] = null;
						break;

				}
			}
			else if(Request["HiddenCommon"]!=null && Request["HiddenCommon"] != "")
			{
				// PreRender resets HiddenCommon to empty on every render, so a non-empty value
				// here means a box was double-clicked just before this post.
				switch(Request["HiddenCommon"])
				{
					case "仓库编号":
						JSUtil.OpenDialog(this,"../Purchase/depot_choose_dialog.aspx",380,500,"checkupdate_main");
						this.ViewState["KindCommon"] = "仓库编号";
						break;

					case "日期":
						JSUtil.OpenDialog(this,"../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",300,250,"checkupdate_main");
						this.ViewState["KindCommon"] = "日期";
						break;
				}
			}
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnExit") //如果点击退出按钮
			{
				JSUtil.CloseWindow(this);
			}
			if(sender.ToString()=="ToolbarButton - btnOK") //如果点击确定按钮
			{
				if(this.txtDate.Text.Trim()=="")
				{
					JSUtil.Alert(this,"资料归属日期不能为空！");
				}
				else
				{
					DateTime thedate;
					try
					{
						thedate = DateTime.Parse(this.txtDate.Text);
					}
					catch
					{
						JSUtil.Alert(this,"资料归属日期类型出错！");
						return;
					}
					// A ticked checkbox requires a depot; when unticked, whatever is in the depot
					// box is ignored.
					if(this.CheckBox1.Checked && this.txtDepot.Text.Trim() == "")
					{
						JSUtil.Alert(this,"仓库编号不允许为空！");
						return;
					}

					SqlCommand sqlUpdate = new SqlCommand();
					sqlUpdate.Connection = this.sqlConnection1;
					sqlUpdate.CommandText = "pr_Xcheckupdate";
					sqlUpdate.CommandType = CommandType.StoredProcedure;
					sqlUpdate.Parameters.Add("@v_docdate",SqlDbType.DateTime);
					sqlUpdate.Parameters.Add("@v_prloc",SqlDbType.NChar,8);
					sqlUpdate.Parameters.Add("@v_yn",SqlDbType.NChar,1);
					sqlUpdate.Parameters.Add("@v_createuser",SqlDbType.NChar,10);
					sqlUpdate.Parameters.Add("@ReturnValue", SqlDbType.Int);
					sqlUpdate.Parameters["@ReturnValue"].Direction = ParameterDirection.ReturnValue;
					sqlUpdate.Parameters["@v_docdate"].Value = thedate;
					if(this.CheckBox1.Checked)
					{
						sqlUpdate.Parameters["@v_prloc"].Value = this.txtDepot.Text;
						sqlUpdate.Parameters["@v_yn"].Value = "Y";
					}
					else
					{
						// When unticked, the procedure gets the fixed location zzzzzzzz with flag
						// N in place of a depot number.
						sqlUpdate.Parameters["@v_prloc"].Value = "zzzzzzzz";
						sqlUpdate.Parameters["@v_yn"].Value = "N";
					}
					sqlUpdate.Parameters["@v_createuser"].Value = Session["uid"].ToString();
					// The connection is opened only after every check has passed. It is closed on
					// both the exception path and the normal path.
					sqlConnection1.Open();
					try
					{
						sqlUpdate.ExecuteNonQuery();
					}
					catch(System.Exception sysException)
					{
						JSUtil.Alert(this,"操作失败！ " + sysException.Message.ToString());
						sqlConnection1.Close();
						return;
					}
					// A return value of 0 means success, while 99998 and 99997 each pick their own
					// message. Any other value shows the generic failure text.
					if((int)sqlUpdate.Parameters["@ReturnValue"].Value!=0)
					{
						if((int)sqlUpdate.Parameters["@ReturnValue"].Value == 99998)
						{
							JSUtil.Alert(this,"没有数据处理！");
						}
						else if((int)sqlUpdate.Parameters["@ReturnValue"].Value == 99997)
						{
							JSUtil.Alert(this,"存在物料的现存量不足问题！");
						}
						else
						{
							JSUtil.Alert(this,"操作失败！");
						}

					}
					else
						JSUtil.Alert(this,"操作成功！");
					sqlConnection1.Close();
				}



			}
			if(sender.ToString()=="ToolbarButton - btnHelp") //如果点击帮助按钮
			{
				// Help is looked up first as a static file under the application's help folder,
				// then as a record through DBUtil.IsHelpExists. If neither exists, an alert
				// reports that there is none.
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\inventory\\Check\\checkupdate.htm"))
					//如果Help文件存在
					JSUtil.OpenIEWindowRight(this,"../../help/inventory/Check/checkupdate.htm",250);
				else if(DBUtil.IsHelpExists("inventory/Check/checkupdate.aspx")) //如果数据库中存在help记录
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=inventory/Check/checkupdate.aspx",250);
				else
					JSUtil.Alert(this,"帮助不存在！");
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
			this.Toolbar1.ButtonClick += new EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender +=new EventHandler(checkupdate_main_PreRender);
		}

		#endregion
		/// <summary>
		/// Re-registering HiddenCommon as empty on every render clears the last double-click kind,
		/// so a repost does not reopen the dialog.
		/// </summary>
		private void checkupdate_main_PreRender(object sender, System.EventArgs e)
		{
			RegisterHiddenField("HiddenCommon","");
		}		
	}
}
