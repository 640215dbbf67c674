/*
 * Lets a logged-in user build a filter for the report-file table one condition at a time and
 * return it through session state. Each Add appends a logic word, field name, operator and quoted
 * value to both the visible clause box and ViewState["FilterClause"]. OK test-runs the ViewState
 * copy against the table, then stores it as "EventArg" with "Event" set to "Filter" and closes the
 * window. The Choose button switches value entry between free text and a dropdown, which
 * ddlField_SelectedIndexChanged fills with the distinct values of the chosen field.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;

namespace brametra.BaseInfo.SoftwareInfo
{
	/// <summary>
	/// Summary description for report_filter_frame.
	/// </summary>
	public class report_filter_frame : System.Web.UI.Page
	{
		/// <summary>
		/// Each handler opens this connection and closes it again before it returns.
		/// </summary>
		private SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// A missing or empty uid sends the request to the login page, and Response.End stops
			// the rest of the page from running.
			if(Session["uid"] == null || Session["uid"].ToString() == "") //检测用户是否登录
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
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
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
			// Buttons are told apart by the sender's string form, so each compared text must match
			// exactly what the toolbar button's ToString returns.
			if(sender.ToString() == "ToolbarButton - btnCancel")		
			{
				Session.Add("Event","ShowAll");

				JSUtil.CloseWindow(this);

				JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");

				return;
			}
			else if(sender.ToString() == "ToolbarButton - btnAdd")		
			{
				string strFilterValue;
				// The value is taken from whichever input the Choose toggle has left visible.
				if(txtFilterValue.Visible)
				{
					strFilterValue = txtFilterValue.Text.Trim();
				}
				else
				{
					strFilterValue = ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;
				}
				

				if(strFilterValue == "")
				{
					JSUtil.Alert(this, "筛选值为空！");
					return;
				}

			
				// Only these three field names produce a condition; any other field makes Add do
				// nothing after the empty check.
				if(ddlField.SelectedItem.Text == "报表文件" || ddlField.SelectedItem.Text == "报表名称" || ddlField.SelectedItem.Text == "调用文件")
				{
					//double single mark
					strFilterValue = strFilterValue.Replace("'","''");

					//set "like" and %%
					if(ddlOperator.SelectedItem.Text == "包含")
					{
						// For example, abc becomes %abc%.
						strFilterValue = "%" + strFilterValue + "%";
					}
	
					// Item 0 is enabled once a condition exists, and Clear disables it again.
					if(Toolbar1.Items[0].Enabled == false)
					{
						Toolbar1.Items[0].Enabled = true;
					}

					//append expression
					txtFilterClause.Text += ddlLogic.SelectedItem.Value + ddlField.SelectedItem.Text + ddlOperator.SelectedItem.Value;
				
					//append value
					txtFilterClause.Text += "'" + strFilterValue + "' \n" ; 	
					// The ViewState copy is the clause that OK validates and returns; the text box
					// only shows it.
					ViewState["FilterClause"] = (string)ViewState["FilterClause"] + ddlLogic.SelectedItem.Value + ddlField.SelectedItem.Text + ddlOperator.SelectedItem.Value + "'" + strFilterValue + "' \n";
					// After the first condition, the logic dropdown moves to its second entry, and
					// Clear resets it to the first.
					if(ddlLogic.SelectedIndex == 0)
					{
						ddlLogic.SelectedIndex = 1;
					}

				}


				return;
			
			}
			else if(sender.ToString() == "ToolbarButton - btnChoose")
			{
				Microsoft.Web.UI.WebControls.ToolbarButton tb = (Microsoft.Web.UI.WebControls.ToolbarButton)Toolbar1.Items[2];

				// The button's label serves as the mode flag: 选择 means text entry is active.
				if(tb.Text == "选择")
				{
					tb.Text = "编辑";
					tb.ImageUrl = "../../images/edit.png";

					txtFilterValue.Visible = false;
					ddlFieldMembers.Visible = true;

					// The handler is called directly so the now-visible dropdown is filled for the
					// field that is already selected.
					ddlField_SelectedIndexChanged(null,null);
				}
				else
				{
					tb.Text = "选择";
					tb.ImageUrl = "../../images/choose.png";

					txtFilterValue.Visible = true;
					ddlFieldMembers.Visible = false;
				}

				return;

			} 
			else if(sender.ToString() == "ToolbarButton - btnClear")
			{
				txtFilterClause.Text = "";
				ViewState["FilterClause"] = "";
				Toolbar1.Items[0].Enabled = false;

				ddlLogic.SelectedIndex = 0;

				return;
			}
			else if(sender.ToString() == "ToolbarButton - btnOK")
			{
				//test validate of statement
				SqlCommand scom = new SqlCommand();
				scom.Connection = sqlConnection1;
			
				string strFilterClause = (string)ViewState["FilterClause"];
				if(strFilterClause == null)
				{
					strFilterClause = "";
				}
				scom.CommandText = "select * from 系统数据_报表文件 where ";
				
				sqlConnection1.Open();

				System.Data.SqlClient.SqlDataReader dr;
				try
				{
					// Building and running the command are both inside try, so a malformed clause
					// or a query error alerts with the exception message and closes the
					// connection.
					scom.CommandText += DBUtil.ParameterizeFilter(strFilterClause, scom);
					dr = scom.ExecuteReader();
				}
				catch(Exception ex)
				{
					JSUtil.Alert(this, "筛选字符串格式错误！" + ex.Message);
					sqlConnection1.Close();
					return;
				}
				// The reader only proves the clause runs; its rows are not read.
				dr.Close();
				sqlConnection1.Close();

				Session.Add("Event","Filter");
				Session.Add("EventArg",strFilterClause);

				JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\";");

				JSUtil.CloseWindow(this);
			}
				
		}

		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(!ddlFieldMembers.Visible)
			{
				return;
			}

			// Brackets quote the identifier and any closing bracket is doubled; for example, a]b
			// becomes [a]]b].
			string fieldName = "[" + ddlField.SelectedItem.Text.Replace("]", "]]") + "]";

			SqlCommand sc = new SqlCommand();
			sc.Connection = sqlConnection1;
			sc.CommandText = "select distinct " + fieldName + " from 系统数据_报表文件 order by " + fieldName;

			sqlConnection1.Open();

			System.Data.SqlClient.SqlDataReader dr = sc.ExecuteReader();

			// The list is cleared first so values from a previously selected field do not remain.
			ddlFieldMembers.Items.Clear();

			while(dr.Read())
			{
				ddlFieldMembers.Items.Add(dr[0].ToString());
			}

			dr.Close();
			sqlConnection1.Close();
		}


		
	}
}
