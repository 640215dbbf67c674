/*
 * Builds a filter clause for the 基础信息_用户日志 table, one condition per Add click, and keeps it in
 * ViewState["FilterClause"], mirrored in txtFilterClause. The Choose/Edit button switches value
 * entry between free text and a dropdown filled with the selected column's stored values. OK first
 * runs the clause against the table to check it. It then hands the clause to the log page through
 * Session "Event" = "Filter" and "EventArg", and closes the window with returnValue "SubmitForm".
 */
using System;
using System.Data.SqlClient;
using System.Web; 
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Configuration;

namespace brametra.BaseInfo.UserManage
{
	/// <summary>
	/// 基础信息.用户管理.用户日志筛选
	/// </summary>
	public class sys_log_filter_frame : System.Web.UI.Page
	{
		/// <summary>
		/// Shared by the member-list query and the OK check; each handler opens it and closes it
		/// again before returning.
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
			// A missing or empty session uid sends the user to the login page, and Response.End
			// stops the rest of the request.
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
		}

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
		#region Web 窗体设计器生成的代码
		#endregion

		/// <summary>
		/// Also called directly from the Choose branch with null arguments, which this method never
		/// reads. For 事件描述 it drops the six comparison operators; for any other field it restores
		/// them if "=" is missing.
		/// </summary>
		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// 调整运算符
			if (ddlField.SelectedItem.Text == "事件描述")
			{			
				// ListItemCollection.Remove(string) ignores text that is not in the list, so
				// repeated selections of 事件描述 are harmless.
				ddlOperator.Items.Remove("=");
				ddlOperator.Items.Remove(">");
				ddlOperator.Items.Remove(">=");
				ddlOperator.Items.Remove("<");
				ddlOperator.Items.Remove("<=");
				ddlOperator.Items.Remove("!=");
			}
			else if (ddlOperator.Items.FindByText("=") == null)
			{
				// Each insert goes before the current last item, so the item that was last stays
				// last. For example, [X] becomes [=, >, >=, <, <=, !=, X].
				ddlOperator.Items.Insert(ddlOperator.Items.Count-1, "=");
				ddlOperator.Items.Insert(ddlOperator.Items.Count-1, ">");
				ddlOperator.Items.Insert(ddlOperator.Items.Count-1, ">=");
				ddlOperator.Items.Insert(ddlOperator.Items.Count-1, "<");
				ddlOperator.Items.Insert(ddlOperator.Items.Count-1, "<=");
				ddlOperator.Items.Insert(ddlOperator.Items.Count-1, "!=");
				ddlOperator.SelectedIndex = 0;
			}

			// 刷新ddlFieldMembers
			if (!ddlFieldMembers.Visible) {return;}

			SqlCommand myCommand = new SqlCommand();                       
			myCommand.Connection = sqlConnection1; 
			// Returns every row's value for the chosen column, duplicates included; 事件描述 is left
			// unsorted.
			myCommand.CommandText = "select " + ddlField.SelectedItem.Text + " from 基础信息_用户日志 "; 
			if (ddlField.SelectedItem.Text != "事件描述") 
			{
				myCommand.CommandText += " order by " + ddlField.SelectedItem.Text;
			}

			sqlConnection1.Open();
			SqlDataReader myReader = myCommand.ExecuteReader();
			ddlFieldMembers.Items.Clear();
			while(myReader.Read())
			{								
				ddlFieldMembers.Items.Add(myReader[0].ToString());
			}
			myReader.Close();
			sqlConnection1.Close();
		}

		/// <summary>
		/// Buttons are told apart by the text of sender.ToString(), which carries each button's ID.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// 取消
			if (sender.ToString() == "ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
			}
				// 添加
			else if (sender.ToString() == "ToolbarButton - btnAdd")
			{
				string strFilterValue;
				if (txtFilterValue.Visible)
				{
					strFilterValue = txtFilterValue.Text.Trim();
				}
				else
				{
					// In dropdown mode the value is empty when nothing is selected, so the empty
					// check below rejects it.
					strFilterValue = ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;
				}
				if (strFilterValue == "")
				{
					// An empty value shows message 1417 and adds no condition.
					JSUtil.Alert(this, new ZenberiaDataBase().Info(1417));
					return;
				}
				
				// 转义字符型值中的单引号
				strFilterValue = strFilterValue.Replace("'","''");
								
				if (ddlOperator.SelectedItem.Text == "包含")
				{
					// For 包含 the value gets wildcards on both sides: ab becomes %ab%.
					strFilterValue = "%" + strFilterValue + "%";
				}			

				// "确定"
				if (!Toolbar1.Items[0].Enabled)
				{
					// Items[0] is the OK button, which is enabled once a clause exists.
					Toolbar1.Items[0].Enabled = true;
				}
				// Appends logic value + field text + operator value + quoted value + newline to
				// the stored clause. For example, the clause C with value ab becomes C + logic +
				// field + op + 'ab' followed by a newline.
				string strClause = (ViewState["FilterClause"] == null ? "" : ViewState["FilterClause"].ToString()) + ddlLogic.SelectedItem.Value + ddlField.SelectedItem.Text + ddlOperator.SelectedItem.Value;
				strClause += "'" + strFilterValue + "' \n";
				ViewState["FilterClause"] = strClause;
				txtFilterClause.Text = strClause;

				// 逻辑运算符默认为“并且”
 				if (ddlLogic.SelectedIndex == 0)
				{
					// After the first condition the connective moves off index 0, so later
					// conditions are joined by the default "并且".
					ddlLogic.SelectedIndex = 1;
				}
			}
				// 选择或编辑
			else if (sender.ToString() == "ToolbarButton - btnChoose")
			{
				// Items[2] is the Choose/Edit button, and its text tracks which entry mode is
				// active.
				Microsoft.Web.UI.WebControls.ToolbarButton tbButton = (Microsoft.Web.UI.WebControls.ToolbarButton)Toolbar1.Items[2];
				if (tbButton.Text == "选择")
				{
					tbButton.Text = "编辑";
					tbButton.ImageUrl = "../../images/edit.png";
					txtFilterValue.Visible = false;
					ddlFieldMembers.Visible = true;
					
					//刷新DropDownList
					ddlField_SelectedIndexChanged(null,null);	

				}
				else
				{
					tbButton.Text = "选择";
					tbButton.ImageUrl = "../../images/choose.png";
					txtFilterValue.Visible = true;
					ddlFieldMembers.Visible = false;
				}
			}
				// 清空
			else if (sender.ToString() == "ToolbarButton - btnClear")
			{
				txtFilterClause.Text = "";
				// Resets to the state before any Add: OK is disabled and the connective is back at
				// index 0.
				ViewState["FilterClause"] = "";
				Toolbar1.Items[0].Enabled = false;
				ddlLogic.SelectedIndex = 0;
			}
				// 确定
			else if (sender.ToString() == "ToolbarButton - btnOK") 
			{
				string strFilterClause = ViewState["FilterClause"] == null ? "" : ViewState["FilterClause"].ToString();
				if (strFilterClause.Trim() == "")
				{
					JSUtil.Alert(this, "筛选字符串不能为空！");
					return;
				}

				// 检查筛选字符串格式是否有误	
				SqlCommand myCommand = new SqlCommand();                       
				myCommand.Connection = sqlConnection1; 
				myCommand.CommandText = "select * from 基础信息_用户日志 where ";        
				sqlConnection1.Open();
				SqlDataReader myReader;
				try
				{
					// Any exception from building or running the test query shows its message,
					// closes the connection and keeps the dialog open.
					myCommand.CommandText += DBUtil.ParameterizeFilter(strFilterClause, myCommand);
					myReader = myCommand.ExecuteReader();
				}
				catch(Exception ex)
				{
					JSUtil.Alert(this, "筛选字符串格式错误！" + ex.Message);
					sqlConnection1.Close();
					return;
				}
				myReader.Close();
				sqlConnection1.Close();
				
				// On its next postback the log page reads these keys and calls ShowFilterResult.
				Session.Add("Event", "Filter");
				Session.Add("EventArg", strFilterClause);
				JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
			}
		}
	}
}
