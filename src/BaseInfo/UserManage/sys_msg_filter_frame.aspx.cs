/*
 * Lets the user build a filter on table 基础信息_信息提示 and hands it to the list page. Choosing a field
 * can fill a dropdown with that column's stored values. Each press of btnAdd appends one condition
 * to a clause kept in ViewState["FilterClause"]. btnOK first runs the clause as a test query and
 * then stores it in Session["Event"] = "Filter" and Session["EventArg"]. sys_msg_main.aspx.cs
 * reads those two values on its next postback.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Configuration;
using System.Data.SqlClient;
using CrystalDecisions.Web;
using CrystalDecisions.Shared;
using CrystalDecisions.CrystalReports.Engine;
using Microsoft.Web.UI.WebControls;

namespace brametra.BaseInfo.UserManage
{
	/// <summary>
	///		sys_msg_filter_frame 的摘要说明。
	/// </summary>
	public class sys_msg_filter_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		/// <summary>
		/// One connection per page instance, shared by the handlers; each handler opens it and
		/// closes it within the same call.
		/// </summary>
		SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void Page_Load(object sender, System.EventArgs e)
		{
			if ( (Session["uid"] == null) || (Session["uid"].ToString() == "" ) )
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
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
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Returns early while the value list is hidden, so btnChoose must make it visible
			// before calling this with null arguments.
			if(! ddlFieldMembers.Visible) return;
			// For 提示内容 and 备注, the six comparison operators are removed and the other entries,
			// such as 包含, stay.
			if( ddlField.SelectedItem.Text == "提示内容"
				|| ddlField.SelectedItem.Text == "备注"
				)
			{
				ddlOperator.Items.Remove("=");
				ddlOperator.Items.Remove(">");
				ddlOperator.Items.Remove(">=");
				ddlOperator.Items.Remove("<");
				ddlOperator.Items.Remove("<=");
				ddlOperator.Items.Remove("!=");
			}
			else
			{
				// The check on "=" keeps repeated switches from adding the operators twice. Each
				// insert goes at Count-1, so the six operators end up in order just before
				// whatever item was last, e.g. [包含, X] becomes [包含, =, >, >=, <, <=, !=, X].
				if(ddlOperator.Items.FindByText("=") == null)
				{
					ddlOperator.Items.Insert(ddlOperator.Items.Count-1,"=");
					ddlOperator.Items.Insert(ddlOperator.Items.Count-1,">");
					ddlOperator.Items.Insert(ddlOperator.Items.Count-1,">=");
					ddlOperator.Items.Insert(ddlOperator.Items.Count-1,"<");
					ddlOperator.Items.Insert(ddlOperator.Items.Count-1,"<=");
					ddlOperator.Items.Insert(ddlOperator.Items.Count-1,"!=");
				}
			}
			SqlCommand Command = new SqlCommand();
			Command.Connection = sqlConnection1;
			// The selected field's text is used as the column name, and only 提示编号 gets sorted.
			Command.CommandText = "select "
				+ ddlField.SelectedItem.Text + " from 基础信息_信息提示 ";

			if(ddlField.SelectedItem.Text == "提示编号" )
			{
				Command.CommandText +=" order by 提示编号";
			}

			sqlConnection1.Open();
			SqlDataReader dreader = Command.ExecuteReader();
			// The list is refilled with the first column of each returned row.
			ddlFieldMembers.Items.Clear();
			while(dreader.Read())
			{
				ddlFieldMembers.Items.Add(dreader[0].ToString());
			}
			dreader.Close();	
			sqlConnection1.Close();
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the text of sender.ToString().
			if(sender.ToString() == "ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
				return ;
			}

			if(sender.ToString() == "ToolbarButton - btnAdd")
			{
				string value;
				// Whichever of the text box or the value list is visible supplies the value;
				// btnChoose switches between them.
				if(txtFilterValue.Visible)
				{
					value = txtFilterValue.Text.Trim();
				}
				else
				{
					value = ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;
				}

				// An empty value shows message 1407 and appends nothing.
				if(value == "")
				{
					ZenberiaDataBase oZenberiaDB = new ZenberiaDataBase();
					string strMessage = oZenberiaDB.Info(1407);
					JSUtil.Alert(this,strMessage);
					return ;
				}
				// Single quotes are doubled because the value is put inside a quoted literal
				// below.
				value = value.Replace("'","''");
				if(ddlOperator.SelectedItem.Text == "包含")
				{
					// 包含 wraps the value in wildcards, e.g. abc becomes %abc%.
					value = "%"+value+"%";
				}
				if(!Toolbar1.Items[0].Enabled)
				{
					Toolbar1.Items[0].Enabled = true;
				}
				// Appends logic value + field + operator value + 'value' + newline. On the first
				// add ViewState holds null, which concatenates as empty.
				ViewState["FilterClause"] = ViewState["FilterClause"]
					+ ddlLogic.SelectedItem.Value
					+ ddlField.SelectedItem.Text
					+ ddlOperator.SelectedItem.Value
					+ "'" + value + "' \n";
				txtFilterClause.Text = (string)ViewState["FilterClause"];
				// After the first condition the logic list moves to index 1, so later conditions
				// start with a connective; btnClear sets it back to 0.
				if(ddlLogic.SelectedIndex == 0)
				{
					ddlLogic.SelectedIndex = 1;
				}
				return;
			}

			if(sender.ToString() == "ToolbarButton - btnChoose")
			{
				Microsoft.Web.UI.WebControls.ToolbarButton temp
					= (Microsoft.Web.UI.WebControls.ToolbarButton)Toolbar1.Items[2];
				// Items[2] toggles between 选择 (show the value list) and 编辑 (show the text box).
				if(temp.Text == "选择")
				{
					temp.Text = "编辑";
					temp.ImageUrl = "../../images/edit.png";
					txtFilterValue.Visible = false;
					ddlFieldMembers.Visible = true;
					this.ddlField_SelectedIndexChanged(null,null);
				}
				else
				{
					temp.Text = "选择";
					temp.ImageUrl = "../../images/choose.png";
					txtFilterValue.Visible = true;
					ddlFieldMembers.Visible = false;
				}
				return;
			}

			if(sender.ToString() == "ToolbarButton - btnClear")
			{
				txtFilterClause.Text = "";
				ViewState["FilterClause"] = "";
				Toolbar1.Items[0].Enabled = false;
				ddlLogic.SelectedIndex = 0;
				return;
			}

			if(sender.ToString() == "ToolbarButton - btnOK")
			{
				// Convert.ToString turns a missing entry into "", so an empty clause is caught
				// here.
				string clause = Convert.ToString(ViewState["FilterClause"]);
				if(clause.Trim() == "")
				{
					JSUtil.Alert(this,"筛选字符串不能为空！");
					return;
				}
				SqlCommand Command = new SqlCommand();
				Command.Connection = sqlConnection1;
				Command.CommandText = "select * from 基础信息_信息提示 " + "where ";
				sqlConnection1.Open();
				SqlDataReader dreader;
				try
				{
					// The query runs only to see that the clause parses; the reader is closed
					// unread. Any exception shows its message and leaves the session untouched.
					Command.CommandText += DBUtil.ParameterizeFilter(clause,Command);
					dreader = Command.ExecuteReader();
				}
				catch(Exception err)
				{					
					JSUtil.Alert(this,"筛选字符串格式错误！"+err.Message);
					sqlConnection1.Close();
					return;
				}
				dreader.Close();
				sqlConnection1.Close();
				Session.Add("Event","Filter");
				Session.Add("EventArg",clause);
				// window.returnValue "SubmitForm" is passed back to the opener before the window
				// closes.
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
				return ;
			}
		}
	}
}
