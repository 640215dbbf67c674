namespace brametra.BaseInfo.FinanceInfo
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	using System.Data.SqlClient;

	/// <summary>
	///		Subjectadd 的摘要说明。
	/// </summary>
	public class subjectadd : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.TabStrip TabStrip1;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected Microsoft.Web.UI.WebControls.MultiPage MultiPage1;
		protected System.Web.UI.WebControls.TextBox f13;
		protected System.Web.UI.WebControls.TextBox f11;
		protected System.Web.UI.WebControls.TextBox f10;
		protected System.Web.UI.WebControls.DropDownList f9;
		protected System.Web.UI.WebControls.DropDownList f8;
		protected System.Web.UI.WebControls.TextBox f7;
		protected System.Web.UI.WebControls.TextBox f6;
		protected System.Web.UI.WebControls.TextBox f5;
		protected System.Web.UI.WebControls.TextBox f4;
		protected System.Web.UI.WebControls.TextBox f3;
		protected System.Web.UI.WebControls.TextBox f2;
		protected System.Web.UI.WebControls.TextBox f1;
		protected System.Web.UI.WebControls.DropDownList f19;
		protected System.Web.UI.WebControls.CheckBox f21;
		protected System.Web.UI.WebControls.CheckBox f20;
		protected System.Web.UI.WebControls.CheckBox f18;
		protected System.Web.UI.WebControls.CheckBox f17;
		protected System.Web.UI.WebControls.CheckBox f16;
		protected System.Web.UI.WebControls.CheckBox f15;
		protected System.Web.UI.WebControls.CheckBox f14;
		protected System.Web.UI.WebControls.TextBox f29;
		protected System.Web.UI.WebControls.DropDownList f22;
		protected System.Web.UI.WebControls.TextBox f30;
		protected System.Web.UI.WebControls.RadioButtonList f28;
		protected System.Web.UI.WebControls.CheckBox f24;
		protected System.Web.UI.WebControls.CheckBox f25;
		protected System.Web.UI.WebControls.CheckBox f26;
		protected System.Web.UI.WebControls.CheckBox f27;
		protected System.Web.UI.WebControls.CheckBox f23;
		protected System.Web.UI.WebControls.CheckBox f32;
		protected System.Web.UI.WebControls.DropDownList f31;
		protected System.Web.UI.WebControls.CheckBox f34;
		protected System.Web.UI.WebControls.DropDownList f33;
		protected System.Web.UI.WebControls.DropDownList f12;
		protected System.Web.UI.WebControls.DropDownList f0;
		
		protected SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		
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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// Also serves as the landing point for the date and subject pickers, which hand their
		/// values back through session.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx"); 
				Response.End();
			}

			if(!IsPostBack)
			{
				//传递Session
				Session.Remove("StartDate");
				Session.Remove("EndDate");
				Session.Remove("SubjectType");

				if(this.Session["DataGridSelection"] != null)
				{
					// The start date can only be picked by double-click when a grid row was
					// selected.
					this.f29.Attributes.Add("OnDblclick","TxtStatrTime_OnDblClick();");
				}

				this.f30.Attributes.Add("OnDblclick","TxtEndTime_OnDblClick();");
				this.f33.Attributes.Add("OnDblclick","TxtTimeOrSubject_OnDblClick();");
			}

			//*****************************************************
			//通过日期、核算往来、核算科目选择框返回的值
			//*****************************************************
			if(Session["StartDate"] != null)
			{
				// A returned value is copied once and then removed, so the next postback does not
				// write it again.
				f29.Text=Session["StartDate"].ToString();
				Session.Remove("StartDate");
			}
			else if(Request["ChooseTime"]=="StartTime")
			{
				// ChooseTime is reset on the client first so the picker does not reopen on the
				// next postback; returning stops the other checks on this request.
				JSUtil.ExecuteStartup(this,"document.all.ChooseTime.value = \"null\"");
				JSUtil.OpenDialog(this,"subject_startdate_dialog.aspx",350,300,"WebForm1");
				return;
			}

			if(Session["EndDate"] != null)
			{
				f30.Text=Session["EndDate"].ToString();
				Session.Remove("EndDate");
			}
			else if(Request["ChooseTime"]=="EndTime")
			{
				JSUtil.ExecuteStartup(this,"document.all.ChooseTime.value = \"null\"");
				JSUtil.OpenDialog(this,"subject_enddate_dialog.aspx",350,300,"WebForm1");
				return;
			}
			
			if(Session["SubjectType"] != null)
			{
				Session.Remove("SubjectType");
			}
			else if(Request["Subject"]=="true")
			{
				JSUtil.OpenDialog(this,"subject_subjecttype_dialog.aspx",350,300,"WebForm1");
				return;
			}

		}

		private void TabStrip1_SelectedIndexChange(object sender, System.EventArgs e)
		{
		
		}

	}
}
