/*
 * Builds a WHERE clause for 基础信息_货币汇率 one condition at a time and hands it to exchangerate_main.
 * Each Add appends logic operator, field, comparison operator and quoted value to text kept in
 * ViewState["FilterClause"] and mirrored in txtFilterClause; Clear empties it. The value comes
 * from txtFilterValue, or from ddlFieldMembers after Choose switches modes;
 * ddlField_SelectedIndexChanged fills that list with the distinct values of the chosen column. OK
 * test-runs the clause and, if it executes, stores "Filter" and the clause in session.
 */
namespace brametra.BaseInfo.FinanceInfo
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;

	/// <summary>
	///		Summary description for exchangerate_filter_frame.
	/// </summary>
	public class exchangerate_filter_frame : System.Web.UI.Page
	{
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Requests with no uid in session are redirected to the login page, and the response
			// ends there.
			if (Session["uid"] == null || (Session["uid"].ToString() == ""))
			{   
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");																	 					
				Response.End();
			}
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.ddlField.SelectedIndexChanged += new System.EventHandler(this.ddlField_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion


		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString() == "ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
				return;
			}

			if (sender.ToString() == "ToolbarButton - btnAdd")
			{
				string text;
			
				if(txtFilterValue.Visible)
					text = txtFilterValue.Text.Trim();
				else
					text = ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;
			
				if (!ddlLogic.Enabled)
					ddlLogic.Enabled = true;

				if (text == "")
				{
					JSUtil.Alert(this,new ZenberiaDataBase().Info(1511));
					return;
				}
				
				// Only these five column names are accepted; any other field text leaves the
				// clause unchanged.
				if (ddlField.SelectedItem.Text == "货币名称" || ddlField.SelectedItem.Text == "会计期间" || ddlField.SelectedItem.Text == "汇率类型" || ddlField.SelectedItem.Text == "日期" || ddlField.SelectedItem.Text == "汇率值")
				{
					// Single quotes are doubled so the value stays inside one quoted literal. For
					// the 包含 operator it is then wrapped in %, so USD becomes %USD%.
					text = text.Replace("'","''");
					if (ddlOperator.SelectedItem.Text == "包含")
						text = "%" + text + "%";  			
					// Toolbar item 0 is enabled once a condition exists; Clear disables it again.
					if (!Toolbar1.Items[0].Enabled)
					Toolbar1.Items[0].Enabled = true;

					string clause = (ViewState["FilterClause"] == null) ? "" : (string)ViewState["FilterClause"];
					// A condition is logic value, field, operator value, then 'text', a space and
					// a newline, so the list items' Values must carry their own spacing. Example:
					// field 汇率值 and text 1.5 append the logic value, 汇率值, the operator value, then
					// '1.5'.
					clause = clause + ddlLogic.SelectedItem.Value+ ddlField.SelectedItem.Text + ddlOperator.SelectedItem.Value;
					clause = clause + "'" + text + "' " + "\n";
					ViewState["FilterClause"] = clause;
					txtFilterClause.Text = clause;
					// After the first condition the logic list moves from index 0 to 1, so later
					// conditions start with a joining operator. Clear sets it back to 0.
					if (ddlLogic.SelectedIndex == 0)
						ddlLogic.SelectedIndex = 1;
				}
				return;
			}

			if (sender.ToString() == "ToolbarButton - btnChoose")
			{
				// Toolbar item 2 acts as the Choose button. Its caption toggles between 选择 and 编辑
				// and decides which value control is visible; switching to the list reloads it for
				// the current field.
				Microsoft.Web.UI.WebControls.ToolbarButton _btnChoose = (Microsoft.Web.UI.WebControls.ToolbarButton)Toolbar1.Items[2];
				if(_btnChoose.Text == "选择")
				{
					_btnChoose.Text = "编辑";
					_btnChoose.ImageUrl = "../../images/edit.png";
					txtFilterValue.Visible = false;
					ddlFieldMembers.Visible = true;
					this.ddlField_SelectedIndexChanged(null,null);
				}
				else
				{
					_btnChoose.Text = "选择";
					_btnChoose.ImageUrl = "../../images/choose.png";
					txtFilterValue.Visible = true;
					ddlFieldMembers.Visible = false;
				}
				return;
			}

			if (sender.ToString() == "ToolbarButton - btnClear")
			{
				txtFilterClause.Text = "";
				ViewState["FilterClause"] = null;
				Toolbar1.Items[0].Enabled = false;
				ddlLogic.SelectedIndex = 0;

				return;
			}

			if (sender.ToString() == "ToolbarButton - btnOK")
			{
				// Runs "select * … where" plus the clause only to check that it executes. With an
				// empty clause the statement ends at "where" and fails, which shows message 1515
				// with the error text and keeps the dialog open.
				SqlCommand myCommand = new SqlCommand();
				myCommand.Connection = sqlConnection1;
				string filterClause = (ViewState["FilterClause"] == null) ? "" : (string)ViewState["FilterClause"];
				myCommand.CommandText = "select * from 基础信息_货币汇率 where " + filterClause;
				sqlConnection1.Open();
				SqlDataReader myReader;
				try
				{
					myReader = myCommand.ExecuteReader();
				}
				catch (Exception error)
				{
					JSUtil.Alert(this ,new ZenberiaDataBase().Info(1515) + error.Message);
					sqlConnection1.Close();
					return ;
				}
				// The reader is closed unread; success here only means the clause executed.
				myReader.Close();
				sqlConnection1.Close();
				// "Filter" with the clause in EventArg makes exchangerate_main call
				// ShowFilterResult on its next postback.
				Session.Add("Event", "Filter");
				Session.Add("EventArg", filterClause);
				JSUtil.ExecuteBlock(
					this,
					"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
			}
		}

		/// <summary>
		/// Does nothing in text-box mode. Otherwise it replaces ddlFieldMembers with the distinct
		/// values of the selected column, sorted by that column. The Choose branch also calls it
		/// directly with null arguments.
		/// </summary>
		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(!ddlFieldMembers.Visible)
				return;
			SqlCommand myCommand = new SqlCommand();
			myCommand.Connection = sqlConnection1;
			myCommand.CommandText = "select distinct " + ddlField.SelectedItem.Text + " from 基础信息_货币汇率 order by " + ddlField.SelectedItem.Text;
			sqlConnection1.Open();
			SqlDataReader myReader = myCommand.ExecuteReader();
			((ListControl)ddlFieldMembers).Items.Clear();
			while(myReader.Read())
			{
				((ListControl)ddlFieldMembers).Items.Add(myReader[0].ToString());
			}
			myReader.Close();
			sqlConnection1.Close();
		}
	}
}
