/*
 * Lets the user build a SQL where-clause over 物料档案_基本档案 one condition at a time and hand it back
 * to the window that opened it. Each Add click appends a joining word, a field name, an operator
 * and a quoted value to the clause kept in ViewState, so the clause survives postbacks. Choose
 * switches the value input between a free text box and a list of the field's distinct values,
 * which ddlField_SelectedIndexChanged refills. OK runs the clause as a trial query and, only if it
 * executes, puts Event "Filter" and the clause in Session and closes the window with returnValue
 * "SubmitForm".
 */
namespace brametra.BaseInfo.SaleInfo
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Configuration;
	using System.Data.SqlClient;
	using Microsoft.Web.UI.WebControls;
	using DataTransformService;

	public class fullcheck_filter_frame : System.Web.UI.Page
	{
		/// <summary>
		/// One connection per page instance; each handler below opens it around its own query and
		/// closes it again.
		/// </summary>
		protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;



		private void Page_Load(object sender, System.EventArgs e)
		{
			// Without a logged-in uid the request is redirected to the login page, and
			// Response.End stops the rest of the page from running.
			if (Session["uid"] == null || Session["uid"].ToString() == "" )
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End () ;
			}
		}

		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e) 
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
			this.ddlField.SelectedIndexChanged += new System.EventHandler(this.ddlField_SelectedIndexChanged);
			this.ID = "fullcheck_filter_frame";
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the sender's ToString text, so renaming a toolbar button
			// id silently disables its branch.
			if (sender.ToString () == "ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
			}
			else if (sender.ToString () == "ToolbarButton - btnAdd")
			{
				// The value comes from whichever input the current mode shows; an empty pick list
				// yields an empty value and the alert below.
				string filter_lc;

				//取筛选值
				if (txtFilterValue.Visible) filter_lc = txtFilterValue.Text.Trim();
				else filter_lc = ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;

				if (filter_lc == "")
				{
					JSUtil.Alert(this, "筛选值为空！");
					return;
				}

				// Doubling single quotes keeps a value such as O'Neil inside the SQL string
				// literal as O''Neil.
				filter_lc = filter_lc.Replace("'", "''");	//替换所有单引号为两个
				// For the 包含 operator the value is wrapped in % wildcards, so abc becomes %abc%.
				if (ddlOperator.SelectedItem.Text == "包含")	filter_lc = "%" + filter_lc + "%";

				//启用撤销按钮
				if (! Toolbar1.Items[0].Enabled)
					Toolbar1.Items[0].Enabled = true;

				// On the first Add the null ViewState entry concatenates as empty and the
				// condition is joined with item 0 of ddlLogic; the index then moves to 1 so every
				// later condition gets a joining word. Each condition ends with a newline so
				// txtFilterClause shows one per line.
				ViewState["FilterClause"] = (string) ViewState["FilterClause"] + ddlLogic.SelectedItem.Value + ddlField.SelectedItem.Text + 
					ddlOperator.SelectedItem.Value;

				ViewState["FilterClause"] = (string) ViewState["FilterClause"] + "'" + filter_lc + "' \n";
				txtFilterClause.Text = (string) ViewState["FilterClause"];
				
				//将逻辑运算符调整到And
				if (ddlLogic.SelectedIndex == 0) ddlLogic.SelectedIndex = 1;
			}
			else if (sender.ToString () == "ToolbarButton - btnChoose")
			{
				// Items[2] is the mode button, and its Text doubles as the mode flag, so its label
				// and these comparisons must stay in step.
				ToolbarButton btnModeSwitch = (ToolbarButton) Toolbar1.Items[2];
				if (btnModeSwitch.Text == "选择")
				{
					btnModeSwitch.Text = "编辑";
					btnModeSwitch.ImageUrl = "../../images/edit.png";
					txtFilterValue.Visible = false;
					ddlFieldMembers.Visible = true;
					// Called directly with null arguments to fill the pick list for the current
					// field, because the list is only filled while it is visible.
					ddlField_SelectedIndexChanged(null, null);
				}
				else
				{
					btnModeSwitch.Text = "选择";
					btnModeSwitch.ImageUrl = "../../images/choose.png";
					txtFilterValue.Visible = true;
					ddlFieldMembers.Visible = false;
				}
			}
			else if (sender.ToString () == "ToolbarButton - btnClear")
			{
				// Clearing also disables Items[0] again and returns ddlLogic to index 0, so the
				// next condition starts without a joining word.
				txtFilterClause.Text = "";
				ViewState["FilterClause"] = "";
				Toolbar1.Items[0].Enabled = false;
				ddlLogic.SelectedIndex = 0;
			}
			else if (sender.ToString () == "ToolbarButton - btnOK")   //收到确定按钮消息
			{
				//核查筛选字符串是否正确
				string filterClause = (string) ViewState["FilterClause"];
				// The clause is taken from ViewState and written back to the text box, so hand
				// edits in txtFilterClause are never used.
				txtFilterClause.Text = filterClause;
				SqlCommand sqlCommand1 = new SqlCommand();
				sqlCommand1.Connection = sqlConnection1;
				// The query only checks that the clause runs: the reader is closed unread. With no
				// condition added the clause is empty, the statement ends in a bare where and
				// fails into the alert branch.
				sqlCommand1.CommandText="select * from 物料档案_基本档案   where " + filterClause;

				sqlConnection1.Open();
				SqlDataReader dataReader1 ;
				try
				{
					dataReader1 = sqlCommand1.ExecuteReader();
				}
				catch(System.Exception e1)
				{
					JSUtil.Alert(this, "筛选字符串格式错误！"+ e1.Message);
					sqlConnection1.Close();
					return;
				}
				dataReader1.Close();
				sqlConnection1.Close();

				Session.Add ("Event", "Filter");
				Session.Add("EventArg", filterClause);
				JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
			}
		}

		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Refills only while the pick list is showing; the mode switch calls this again when
			// the list appears.
			if (! ddlFieldMembers.Visible) return; //ddlFieldMembers.Visible==false 没有必要重填
					
			// The field's display text is used as the column name, so ddlField texts must be real
			// column names of the table; the list holds each distinct value once, sorted.
			string sqlString = "select distinct " + ddlField.SelectedItem.Text + " from 物料档案_基本档案 order by " + ddlField.SelectedItem.Text;

			SqlCommand sqlCommand1 = new SqlCommand();
			sqlCommand1.Connection = sqlConnection1;
			sqlCommand1.CommandText = sqlString;
			sqlConnection1.Open ();
			SqlDataReader dataReader1 = sqlCommand1.ExecuteReader();

			ddlFieldMembers.Items.Clear();
			while (dataReader1.Read()) ddlFieldMembers.Items.Add(dataReader1[0].ToString());
			dataReader1.Close();
			sqlConnection1.Close();
		}
	}
}
