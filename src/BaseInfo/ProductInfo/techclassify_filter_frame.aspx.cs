/*
 * Builds a filter clause for the 工艺路线_工艺分类 table inside a dialog. Each Add appends one line made
 * of the chosen logic, field, operator and quoted value, and the growing text is kept in ViewState
 * across postbacks. Choose swaps the value text box for a drop-down of the field's distinct
 * values, which is refilled when the field changes while the list is visible. OK test-runs the
 * clause against the table, stores Event Filter and the clause as EventArg in the session, and
 * closes the window with a return value.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.BaseInfo.ProductInfo
{
	/// <summary>
	/// Summary description for techclassify_filter_frame.
	/// </summary>
	public class techclassify_filter_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Reloaded from ViewState on every request, postbacks included, so the box shows the
			// clause as Add or Clear last saved it rather than any posted text.
			txtFilterClause.Text = Convert.ToString(ViewState["FilterClause"]);
			// Session maintainence
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect (Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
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
			this.ddlField.SelectedIndexChanged += new System.EventHandler(this.ddlField_SelectedIndexChanged);
			this.ID = "techclassify_filter_frame";
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the sender's ToString text, compared against
			// "ToolbarButton - " followed by the button id.
			if (sender.ToString() == "ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
			}
			else if (sender.ToString() == "ToolbarButton - btnAdd")
			{
				string filter;
				// The value comes from whichever input is visible; with no selected member it is
				// empty.
				if (txtFilterValue.Visible)
					filter = txtFilterValue.Text.Trim();
				else
					filter = ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;

				if (filter == "")
				{
					ZenberiaDataBase hexiedb = new ZenberiaDataBase ();	
					JSUtil.Alert (this,hexiedb.Info(1511));
					return;
				}
				
				// Only these two fields are accepted; any other field text ends the handler with
				// nothing added. Quotes are doubled and 包含 adds % on both sides, so ab'c becomes
				// '%ab''c%' once it is wrapped in quotes below.
				if (ddlField.SelectedItem.Text == "分类编号" || ddlField.SelectedItem.Text == "分类名称")
				{
					filter = filter.Replace("'", "''");	//Handle single quote
					if (ddlOperator.SelectedItem.Text == "包含")
						filter = "%" + filter + "%";
				}
				else
				{
					return;
				}

				//Enable Clear button - 清除
				if (!Toolbar1.Items[0].Enabled)	Toolbar1.Items[0].Enabled = true;
				
				//Append sub-filter string
				txtFilterClause.Text += ddlLogic.SelectedItem.Value + ddlField.SelectedItem.Text + ddlOperator.SelectedItem.Value;
				// Each condition ends with a newline; after the first one the logic list moves
				// from index 0 to 1, so later conditions start with that entry's value.
				txtFilterClause.Text += "'" + filter + "' \n";
				ViewState["FilterClause"] = txtFilterClause.Text;
				if (ddlLogic.SelectedIndex == 0)
					ddlLogic.SelectedIndex = 1;
			}
			else if (sender.ToString() == "ToolbarButton - btnChoose")
			{
				// Items[2] is taken as the Choose button, and its caption is the mode flag: 选择
				// while the text box is in use, 编辑 while the member list is.
				ToolbarButton btn = (ToolbarButton)Toolbar1.Items[2];
				if (btn.Text == "选择")
				{
					btn.Text = "编辑";
					btn.ImageUrl = "../../images/edit.png";
					txtFilterValue.Visible = false;
					ddlFieldMembers.Visible = true;
					// Fills the newly shown list for the current field at once; the handler
					// ignores its arguments.
					ddlField_SelectedIndexChanged (null, null);
				}
				else
				{
					btn.Text = "选择";
					btn.ImageUrl = "../../images/choose.png";
					txtFilterValue.Visible = true;
					ddlFieldMembers.Visible = false;
				}
			}
			else if (sender.ToString() == "ToolbarButton - btnClear")
			{
				txtFilterClause.Text = "";
				ViewState["FilterClause"] = "";
				// Clear also disables Items[0] again and puts the logic list back on its first
				// entry, as before the first Add.
				Toolbar1.Items[0].Enabled = false;
				ddlLogic.SelectedIndex = 0;
			}
			else if (sender.ToString() == "ToolbarButton - btnOK")
			{
				//Verify the filter string
				System.Data.SqlClient.SqlCommand SQLCommand = new System.Data.SqlClient.SqlCommand();
				SQLCommand.Connection = sqlConnection1;
				// The clause is checked by running select * with it; any exception while building
				// or running the command is shown with its message, and the dialog stays open.
				SQLCommand.CommandText = "select * from 工艺路线_工艺分类 where ";

				sqlConnection1.Open();
				System.Data.SqlClient.SqlDataReader theReader;
				try 
				{
					// ParameterizeFilter is handed the command as well as the clause; the text it
					// returns follows where.
					SQLCommand.CommandText+=DBUtil.ParameterizeFilter(txtFilterClause.Text,SQLCommand);
					theReader = SQLCommand.ExecuteReader();
				} 
				catch (Exception e1) 
				{
					JSUtil.Alert (this, "筛选字符串格式错误！" + e1.Message);
					sqlConnection1.Close();
					return;
				}
				theReader.Close();
				sqlConnection1.Close();

				Session.Add("Event","Filter");
				Session.Add("EventArg",txtFilterClause.Text);
				//Register Startup Script
				JSUtil.ExecuteBlock (this, "window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
			}
		}

		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// In text mode nothing is queried, so the member list keeps its old values until
			// Choose is pressed again.
			if (!ddlFieldMembers.Visible)
				return;

			System.Data.SqlClient.SqlCommand SQLCommand = new System.Data.SqlClient.SqlCommand();
			SQLCommand.Connection = sqlConnection1;
			// The selected field's display text is used as the column name, e.g. select distinct
			// 分类名称 from 工艺路线_工艺分类 order by 分类名称.
			SQLCommand.CommandText = "select distinct " + ddlField.SelectedItem.Text + " from 工艺路线_工艺分类 order by " + ddlField.SelectedItem.Text;
			sqlConnection1.Open();
			System.Data.SqlClient.SqlDataReader theReader = SQLCommand.ExecuteReader();
			ddlFieldMembers.Items.Clear();
			while (theReader.Read())
			{
				ddlFieldMembers.Items.Add (theReader[0].ToString());
			}
			theReader.Close();
			sqlConnection1.Close();
		}
	}
}
