/*
 * Implements the form for adding, copying and editing an accounting subject. First load clears the
 * picker results in session, wires double-click handlers and, when exactly one row is selected,
 * fills the form from that subject. Each load then takes a value a picker dialog left in session,
 * or opens the picker that the posted ChooseTime or Subject field asks for. Save checks required
 * fields and the code-length rule, inserts or updates through SaveSubject, sets a "ShowAll" event
 * and tells the opener to refresh.
 */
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
		protected ZenberiaDataBase db = new ZenberiaDataBase();
		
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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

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
					// The start-date double-click is wired only when a selection exists.
					this.f29.Attributes.Add("OnDblclick","TxtStatrTime_OnDblClick();");
				}

				this.f30.Attributes.Add("OnDblclick","TxtEndTime_OnDblClick();");
				this.f33.Attributes.Add("OnDblclick","TxtTimeOrSubject_OnDblClick();");

				// 修改（subject_edit_dialog 以 Edit=1 打开）或复制（选中一行时增加）：取出选中的科目
				if(Session["DataGridSelection"] != null && ((string[])Session["DataGridSelection"]).GetUpperBound(0)==0)
				{
					// Copy prefills the same way as edit; whether save inserts or updates depends
					// on the Edit query value, not on this prefill.
					Init_Txt(((string[])Session["DataGridSelection"])[0]);
				}
			}

			//*****************************************************
			//通过日期、核算往来、核算科目选择框返回的值
			//*****************************************************
			if(Session["StartDate"] != null)
			{
				// A waiting session value wins and is consumed at once. Otherwise a posted
				// ChooseTime opens the picker and returns, so the remaining checks wait for the
				// next postback; ChooseTime is reset to "null" in the browser so the picker does
				// not open again.
				f29.Text=Session["StartDate"].ToString();
				Session.Remove("StartDate");
			}
			else if(Request["ChooseTime"]=="StartTime")
			{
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
				// The chosen subject type is appended and selected, so each return adds another
				// item.
				f33.Items.Add(Session["SubjectType"].ToString());
				f33.SelectedIndex = f33.Items.Count-1;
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

		/// <summary>
		/// 把科目 sCode 的各字段填入表单
		/// </summary>
		private void Init_Txt(string sCode)
		{
			// Only six columns are read into the form; if no row has this code, the fields keep
			// their current values.
			SqlCommand objcmd = new SqlCommand("select 科目类型,科目编码,科目名称,级次,外币名称,银行帐科目对帐方向 from 基础信息_会计科目 where 科目编码=@SubjectCode",sqlConnection1);
			objcmd.Parameters.Add(new SqlParameter("@SubjectCode",sCode));
			sqlConnection1.Open();
			SqlDataReader myread = objcmd.ExecuteReader();
			if(myread.Read())
			{
				SelectText(f0,myread["科目类型"].ToString());
				f1.Text = myread["科目编码"].ToString();
				f2.Text = myread["科目名称"].ToString();
				f5.Text = myread["级次"].ToString();
				f10.Text = myread["外币名称"].ToString();
				SelectText(f22,myread["银行帐科目对帐方向"].ToString());
			}
			myread.Close();
			sqlConnection1.Close();
		}

		/// <summary>
		/// When no item has this text, the current selection is left unchanged.
		/// </summary>
		private void SelectText(DropDownList ddl,string sText)
		{
			ListItem li = ddl.Items.FindByText(sText);
			if(li != null)
			{
				ddl.ClearSelection();
				li.Selected = true;
			}
		}

		/// <summary>
		/// 科目编码的长度须与级次相符：编码规则（参数 124 科目编码级次）每位数字为一级的位数，如 "4222" 第二级为 6 位
		/// </summary>
		private bool CheckEncodeRule()
		{
			// Each digit of the rule string is the length of one level. Example: rule "4222" with
			// level 3 needs a code of 4+2+2 = 8 characters; level 5 fails because the rule has
			// only four digits. A missing setting gives an empty rule, so every level fails.
			SqlCommand objcmd = new SqlCommand("select 设置值 from 系统数据_参数规则 where 参数编号=124",sqlConnection1);
			sqlConnection1.Open();
			string strEncodeRule = Convert.ToString(objcmd.ExecuteScalar()).Trim();
			sqlConnection1.Close();

			int nLevel;
			try
			{
				nLevel = Int32.Parse(f5.Text.Trim());
			}
			catch
			{
				return false;
			}
			if(nLevel < 1 || nLevel > strEncodeRule.Length)
			{
				return false;
			}
			int nLength = 0;
			for(int i=0;i<nLevel;i++)
			{
				nLength += strEncodeRule[i] - '0';
			}
			return f1.Text.Trim().Length == nLength;
		}

		/// <summary>
		/// 增加（sOldCode 为 null）或修改科目 sOldCode。编码已存在时提示并返回 -1，出错时返回 -1，成功返回 0。
		/// </summary>
		private int SaveSubject(string sOldCode)
		{
			SqlCommand objcmd = new SqlCommand();
			objcmd.Connection = sqlConnection1;
			objcmd.Parameters.Add(new SqlParameter("@SubjectCode",f1.Text.Trim()));
			objcmd.Parameters.Add(new SqlParameter("@OldCode",sOldCode == null ? "" : sOldCode));
			// Excluding @OldCode lets an edit keep its own code without a clash; on add @OldCode
			// is empty, so all stored codes are checked.
			objcmd.CommandText = "select count(*) from 基础信息_会计科目 where 科目编码=@SubjectCode and 科目编码<>@OldCode";
			sqlConnection1.Open();
			if((int)objcmd.ExecuteScalar() > 0)
			{
				sqlConnection1.Close();
				JSUtil.Alert(this,db.Info(1509));
				return -1;
			}

			if(sOldCode == null)
			{
				objcmd.CommandText = "insert into 基础信息_会计科目(科目类型,科目编码,科目名称,级次,外币名称,银行帐科目对帐方向) values (@Type,@SubjectCode,@Name,@Level,@Money,@Direction)";
			}
			else
			{
				objcmd.CommandText = "update 基础信息_会计科目 set 科目类型=@Type,科目编码=@SubjectCode,科目名称=@Name,级次=@Level,外币名称=@Money,银行帐科目对帐方向=@Direction where 科目编码=@OldCode";
			}
			// The same command is reused, so @SubjectCode and @OldCode from the duplicate check
			// carry over. Level is parsed again, but CheckEncodeRule has already made sure it
			// parses.
			objcmd.Parameters.Add(new SqlParameter("@Type",f0.SelectedItem.Text));
			objcmd.Parameters.Add(new SqlParameter("@Name",f2.Text.Trim()));
			objcmd.Parameters.Add(new SqlParameter("@Level",Int32.Parse(f5.Text.Trim())));
			objcmd.Parameters.Add(new SqlParameter("@Money",f10.Text.Trim()));
			objcmd.Parameters.Add(new SqlParameter("@Direction",f22.SelectedItem.Text));
			try
			{
				objcmd.ExecuteNonQuery();
			}
			catch(Exception ex)
			{
				// The connection is closed on each exit path before the alert.
				sqlConnection1.Close();
				JSUtil.Alert(this,db.Info(1510) + ex.Message);
				return -1;
			}
			sqlConnection1.Close();
			DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,26,null,sOldCode == null ? "增加会计科目成功！" : "修改会计科目成功！");
			return 0;
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
				return;
			}
			if(sender.ToString() == "ToolbarButton - btnSave")
			{
				if(f1.Text.Trim() == "" || f2.Text.Trim() == "")
				{
					JSUtil.Alert(this,db.Info(1509));
					return;
				}
				if(!CheckEncodeRule())
				{
					JSUtil.Alert(this,db.Info(1512));
					return;
				}
				// 修改时按打开对话框时选中的科目编码更新（编码也可以改）
				string sOldCode = Request.QueryString["Edit"] != null ? ((string[])Session["DataGridSelection"])[0] : null;
				if(SaveSubject(sOldCode) == -1)
				{
					return;
				}
				// ShowAll makes the list reload once the opener sees the SubmitForm return value.
				Session["Event"] = "ShowAll";
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
			}
		}

	}
}
