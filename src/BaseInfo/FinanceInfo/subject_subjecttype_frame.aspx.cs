/*
 * Lists every accounting subject in the 基础信息_会计科目 table as "code name" text with the code as the
 * item value. Picking one stores that code in Session["SubjectType"], sets window.returnValue to
 * "SubmitForm" and closes the dialog.
 */
namespace brametra.BaseInfo.FinanceInfo
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	using System.Data.SqlClient;

	/// <summary>
	///		会计科目的核算科目选择框：选中的科目编码放在 Session["SubjectType"]，由 subjectadd 填入核算科目
	/// </summary>
	public class subject_subjecttype_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.ListBox lstSubject;

		protected SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			if(!IsPostBack)
			{
				// The stale choice is dropped on first load, so if the dialog closes without a
				// pick, the caller finds no SubjectType in the session.
				Session.Remove("SubjectType");

				SqlCommand objcmd = new SqlCommand("select 科目编码,科目名称 from 基础信息_会计科目 order by 科目编码",sqlConnection1);
				sqlConnection1.Open();
				SqlDataReader myread = objcmd.ExecuteReader();
				while(myread.Read())
				{
					// The shown text joins code and name with a space. The value holds the code
					// alone, and that code is what gets stored on selection.
					lstSubject.Items.Add(new ListItem(myread[0].ToString() + " " + myread[1].ToString(),myread[0].ToString()));
				}
				myread.Close();
				sqlConnection1.Close();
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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.lstSubject.SelectedIndexChanged += new System.EventHandler(this.lstSubject_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void lstSubject_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Fires on the postback caused by picking an item. The stored value is the subject
			// code, not the display text.
			Session.Add("SubjectType",lstSubject.SelectedItem.Value);
			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
			JSUtil.CloseWindow(this);
		}
	}
}
