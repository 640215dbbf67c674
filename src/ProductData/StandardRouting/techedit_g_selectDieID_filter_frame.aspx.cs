/*
 * Lets a user build a filter clause for the table 工艺路线_模具编号 one condition at a time, test it
 * against the database, and pass it on through session. Each Add appends a line with a logic word,
 * a field, an operator and a quoted value to txtFilterClause. That text is kept in ViewState and
 * restored in Page_Load on every request, so conditions build up across postbacks. The choose
 * button switches between free-text entry and a drop-down that ddlField_SelectedIndexChanged fills
 * with the chosen column's values. OK runs the clause once as a trial query and, only if that
 * succeeds, stores "Filter" and the clause in Session["xEvent"] and Session["xEventArg"].
 */
namespace brametra.ProductData.StandardRouting
{
	using System;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;
	using System.Data.SqlClient;

	/// <summary>
	/// 模具编号筛选条件设置
	/// </summary>
	public class techedit_g_selectDieID_filter_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Restores the built-up clause before any handler runs, so Add appends to the text
			// from earlier postbacks; this runs even before the login check below.
			txtFilterClause.Text = Convert.ToString(ViewState["FilterClause"]);
			if( Session["uid"] == null || Session["uid"].ToString()=="" )
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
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
			this.ddlField.SelectedIndexChanged += new System.EventHandler(this.ddlField_SelectedIndexChanged);
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the text sender.ToString() returns; a sender matching none
			// of the five strings does nothing.
			if(sender.ToString()=="ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnAdd")
			{
				string szValue;
				// The value comes from whichever input is visible, as switched by btnChoose; a
				// drop-down with no selection counts as empty.
				if(txtFilterValue.Visible)
				{
					szValue = txtFilterValue.Text.Trim();
				}
				else
				{
					szValue = ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;
				}

				if(szValue == "")
				{
					JSUtil.Alert(this, "筛选字段的值不能为空!");
					return;
				}

				// Only these five field captions are accepted; any other field gets an alert and
				// adds nothing.
				if(ddlField.SelectedItem.Text == "模具编号" || ddlField.SelectedItem.Text == "模具名称" 
					|| ddlField.SelectedItem.Text == "模具规格" || ddlField.SelectedItem.Text == "模具分类"
					|| ddlField.SelectedItem.Text == "备注")
				{
					// Doubling single quotes keeps the value inside the quotes added below; with
					// 包含 selected, ab becomes '%ab%'.
					szValue = szValue.Replace("'", "''");
					if(ddlOperator.SelectedItem.Text == "包含")
					{
						szValue = "%" + szValue + "%";
					}

					// Item 0 is enabled once the clause holds a condition; btnClear disables it
					// again.
					if(!Toolbar1.Items[0].Enabled)
					{
						Toolbar1.Items[0].Enabled = true;
					}

					// One condition per line: the ddlLogic, ddlField and ddlOperator values, then
					// the quoted value and a newline; the text is saved back to ViewState so the
					// next postback starts from it.
					txtFilterClause.Text += ddlLogic.SelectedItem.Value + ddlField.SelectedItem.Value + ddlOperator.SelectedItem.Value;
					txtFilterClause.Text += "'" + szValue + "' \n";
					ViewState["FilterClause"] = txtFilterClause.Text;

					// After the first condition, index 1 becomes the default connective for later
					// ones; btnClear sets it back to 0.
					if(ddlLogic.SelectedIndex == 0)
					{
						ddlLogic.SelectedIndex = 1;
					}
					return;
				}
				JSUtil.Alert(this, "不支持按该字段筛选!");
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnChoose")
			{
				// Items[2] is taken to be btnChoose, and its caption records which input mode is
				// active.
				ToolbarButton btnChoose = (ToolbarButton)Toolbar1.Items[2];
				if(btnChoose.Text == "选择")
				{
					btnChoose.Text = "编辑";
					btnChoose.ImageUrl = "../../images/edit.png";
					txtFilterValue.Visible = false;
					ddlFieldMembers.Visible = true;
					// Called directly with nulls so the list is filled for the current field as
					// soon as it becomes visible.
					ddlField_SelectedIndexChanged(null, null);
					return;
				}
				btnChoose.Text = "选择";
				btnChoose.ImageUrl = "../../images/choose.png";
				txtFilterValue.Visible = true;
				ddlFieldMembers.Visible = false;
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnClear")
			{
				txtFilterClause.Text = "";
				ViewState["FilterClause"] = "";
				Toolbar1.Items[0].Enabled = false;
				ddlLogic.SelectedIndex = 0;
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnOK")
			{
				// Trial query: the reader is closed without reading rows, because only whether
				// ParameterizeFilter and ExecuteReader throw matters.
				SqlCommand sqlCommand1 = new SqlCommand();
				sqlCommand1.Connection = sqlConnection1;
				sqlCommand1.CommandText = "select * from 工艺路线_模具编号  where ";

				sqlConnection1.Open();

				SqlDataReader dataReader1;
				try
				{
					sqlCommand1.CommandText += DBUtil.ParameterizeFilter(txtFilterClause.Text, sqlCommand1);
					dataReader1 = sqlCommand1.ExecuteReader();
				}
				catch
				{
					// Any exception from either call is reported as a format error, and the
					// connection is closed before returning.
					JSUtil.Alert(this, "筛选字符串格式错误！");
					sqlConnection1.Close();
					return;
				}
				dataReader1.Close();
				sqlConnection1.Close();

				// Session.Add overwrites existing keys; the main selection page's Page_Load acts
				// on xEvent "Filter" using the clause in xEventArg.
				Session.Add("xEvent", "Filter");
				Session.Add("xEventArg", txtFilterClause.Text);
				JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
			}
		}

		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Nothing is loaded while the list is hidden; the choose branch calls this again once
			// the list is shown.
			if(!ddlFieldMembers.Visible)
			{
				return;
			}

			SqlCommand sqlCommand1 = new SqlCommand();
			sqlCommand1.Connection = sqlConnection1;
			// 备注 is listed row by row with no distinct or ordering; every other field gives
			// distinct sorted values, with the caption text used directly as the column name.
			if(ddlField.SelectedItem.Text.ToString() == "备注")
			{
				sqlCommand1.CommandText = "select  备注  from 工艺路线_模具编号 ";
			}
			else
			{
				sqlCommand1.CommandText = "select distinct " + ddlField.SelectedItem.Text + " from 工艺路线_模具编号 order by " + ddlField.SelectedItem.Text;
			}

			sqlConnection1.Open();

			SqlDataReader dataReader1 = sqlCommand1.ExecuteReader();
			// Cleared before filling so switching fields does not mix values from two columns.
			ddlFieldMembers.Items.Clear();
			while(dataReader1.Read())
			{
				ddlFieldMembers.Items.Add(dataReader1[0].ToString());
			}

			dataReader1.Close();
			sqlConnection1.Close();
		}
	}
}
