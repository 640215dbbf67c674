/*
 * Builds a user filter expression one clause at a time for the user list and hands it back to the
 * calling window. Each toolbar click appends a clause made from the logic, field, operator and
 * value inputs to the clause text box, and ViewState keeps that text across postbacks. Changing
 * the field rebuilds the operator list and the candidate values, which are read from the database.
 * On OK the accumulated text is test-run against the user/post join. If it runs, it is stored in
 * Session as the "Filter" event argument and the window closes.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI;
using Microsoft.Web.UI.WebControls;
using System.Data.SqlClient;

namespace brametra.BaseInfo.UserManage
{
	public class sys_user_filter_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		/// <summary>
		/// Each handler that queries opens this connection itself and closes it before returning.
		/// </summary>
		private System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		#region 页面加载
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Restores the accumulated clause on every load, so text appended by btnAdd survives
			// the next postback; a missing key gives an empty string.
			txtFilterClause.Text = Convert.ToString(ViewState["FilterClause"]);
			// 在此处放置使用代码以初始化页面
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				// Requests without a logged-in uid in Session go to the login page before any
				// handler runs.
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
		}
		#endregion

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

		/// <summary>
		/// Dispatches on sender.ToString(), which is expected to read "ToolbarButton - " plus the
		/// button id; a click that matches none of these strings does nothing.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString() == "ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
			}
			else if(sender.ToString() == "ToolbarButton - btnAdd")
			{
				//添加条件表达式至筛选字符串中
				string FilterValue;
				//值
				if(txtFilterValue.Visible == true)
					FilterValue = txtFilterValue.Text.Trim();
				else
					FilterValue = ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;
				// A blank text box, or a dropdown with nothing selected, stops here with the
				// message that Info returns for this code, and the clause stays unchanged.
				if(FilterValue == "")
				{
					ZenberiaDataBase hexDataBase = new ZenberiaDataBase();
					JSUtil.Alert(this,hexDataBase.Info(1421));
					return;
				}
				//如果为字符型
				if(ddlField.SelectedItem.Text == "用户帐号" || 
					ddlField.SelectedItem.Text == "用户口令" || 
					ddlField.SelectedItem.Text == "岗位编号" || 
					ddlField.SelectedItem.Text == "备注")
				{
					//当出现单引号时，用双引号进行转义
					FilterValue = FilterValue.Replace("'","''");
					//当是包含操作符时，首尾加上百分号"%"
					if(ddlOperator.SelectedItem.Text == "包含")
						FilterValue = "%" + FilterValue + "%";

					//列表框当前无项
					if(Toolbar1.Items[0].Enabled == false)
						Toolbar1.Items[0].Enabled = true;
					//更新筛选字符串
					txtFilterClause.Text += ddlLogic.SelectedItem.Value;
					// Character fields append the field item's Value, while the switch branch
					// below appends its Text. Example: value O'Neil with 包含 becomes '%O''Neil%'
					// followed by a newline.
					txtFilterClause.Text += ddlField.SelectedItem.Value;
					txtFilterClause.Text += ddlOperator.SelectedItem.Value;
					txtFilterClause.Text += "'" + FilterValue + "' \n";
					ViewState["FilterClause"] = txtFilterClause.Text;
					//设置筛选选项的列表框第一项为"表达式"
					if(ddlLogic.SelectedIndex == 0)
						ddlLogic.SelectedIndex = 1; 
				}
					//如果为开关型
				else if(ddlField.SelectedItem.Text == "开关")
				{
					// The switch field accepts only the literal strings "0" or "1"; anything else
					// is rejected before the clause changes.
					if( !( FilterValue == "0" || FilterValue == "1" ) )
					{
						ZenberiaDataBase hexDataBase = new ZenberiaDataBase();
						JSUtil.Alert(this,hexDataBase.Info(1422));
						return;
					}
					//当是包含操作符时，首尾加上百分号"%"
					if(ddlOperator.SelectedItem.Text == "包含")
						FilterValue = "'%"+FilterValue+"%'";
					//列表框当前无项
					if(Toolbar1.Items[0].Enabled == false)
						Toolbar1.Items[0].Enabled = true;
					//更新筛选字符串
					txtFilterClause.Text += ddlLogic.SelectedItem.Value;
					txtFilterClause.Text += ddlField.SelectedItem.Text;
					txtFilterClause.Text += ddlOperator.SelectedItem.Value;
					// The switch value is appended without quotes, for example 1 followed by a
					// newline.
					txtFilterClause.Text += FilterValue + " \n";
					ViewState["FilterClause"] = txtFilterClause.Text;
					//设置筛选选项的列表框第一项为"表达式"
					if(ddlLogic.SelectedIndex == 0)
						ddlLogic.SelectedIndex = 1; 
				}
			}
			else if(sender.ToString() == "ToolbarButton - btnChoose")
			{
				// Assumes the third toolbar item is the choose button, and toggles its caption to
				// switch between free-text entry and picking from the member list.
				ToolbarButton btn = (ToolbarButton)Toolbar1.Items[2];
				if(btn.Text == "选择")
				{
					btn.Text = "编辑";
					btn.ImageUrl = "../../images/edit.png";
					txtFilterValue.Visible = false;
					ddlFieldMembers.Visible = true;
					// Refills ddlFieldMembers for the current field before it is shown; the
					// handler does not use its arguments, so nulls are passed.
					ddlField_SelectedIndexChanged(null,null);
				}
				else
				{
					btn.Text = "选择";
					btn.ImageUrl = "../../images/choose.png";
					txtFilterValue.Visible = true;
					ddlFieldMembers.Visible = false;
				}
			}
			else if(sender.ToString() == "ToolbarButton - btnClear")
			{
				txtFilterClause.Text = "";
				// The ViewState copy must be cleared too, otherwise Page_Load would restore the
				// old clause on the next postback.
				ViewState["FilterClause"] = "";
			}
			else if(sender.ToString() == "ToolbarButton - btnOK")
			{
				//传入筛选字符串
				if(txtFilterClause.Text.Trim() == "")
				{
					JSUtil.Alert(this,"筛选字符串不能为空！");
					return;
				}
				//查询选取的项的SELECT语句
				SqlCommand mySqlCommand_filter = new SqlCommand();
				mySqlCommand_filter.Connection=sqlConnection1;
				// The base query ends in "where ", so the filter text must supply the whole
				// condition.
				mySqlCommand_filter.CommandText="select * from 基础信息_用户口令 INNER JOIN 基础信息_岗位编号 ON 基础信息_用户口令.岗位编号 = 基础信息_岗位编号.岗位编号 where ";
				sqlConnection1.Open();
				SqlDataReader sqlDataReader;
				try
				{
					// The clause text is passed with the command to DBUtil.ParameterizeFilter, and
					// its result is appended. The reader only checks that the query executes; any
					// exception from either call is reported as a format error and the connection
					// is closed.
					mySqlCommand_filter.CommandText+=DBUtil.ParameterizeFilter(txtFilterClause.Text,mySqlCommand_filter);
					sqlDataReader=mySqlCommand_filter.ExecuteReader();
				}
				catch
				{
					JSUtil.Alert(this,"筛选字符串格式错误！");
					sqlConnection1.Close();		
					return;
				}
				// The rows are not used; only a successful execution matters here.
				sqlDataReader.Close();
				sqlConnection1.Close();
				//辨别事件
				Session.Add("Event","Filter");
				// sys_user_main's Page_Load reads Event and EventArg on its next postback and runs
				// ShowFilterResult with this text.
				Session.Add("EventArg",txtFilterClause.Text);
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";"); 
				JSUtil.CloseWindow(this);
			}
		}

		/// <summary>
		/// Sets the operators allowed for the chosen field, then loads that field's existing values
		/// as pick-list members.
		/// </summary>
		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			ListItem FieldMember;
			//设置操作符
			if(ddlField.SelectedItem.Text == "备注")
			{
				ddlOperator.Items.Clear();
				// 备注 gets only the contains operator, whose value " like " is what btnAdd appends.
				FieldMember = new ListItem("包含"," like ");
				ddlOperator.Items.Add(FieldMember);
			}
			else if(ddlField.SelectedItem.Text == "开关")
			{
				ddlOperator.Items.Clear();
				ddlOperator.Items.Add("=");
				ddlOperator.Items.Add("!=");
				ddlFieldMembers.Items.Clear();
				FieldMember = new ListItem("1","1");
				ddlFieldMembers.Items.Add(FieldMember);
				FieldMember = new ListItem("0","0");
				ddlFieldMembers.Items.Add(FieldMember);
				// The switch field has fixed 1/0 members, so it returns before the database query.
				return;
			}
			else if(ddlOperator.Items.FindByText(">") == null)
			{
				// The full list is rebuilt only when ">" is missing, that is, after 备注 or 开关
				// replaced it; otherwise the current operator selection is kept.
				ddlOperator.Items.Clear();
				ddlOperator.Items.Add("=");
				ddlOperator.Items.Add(">");
				ddlOperator.Items.Add(">=");
				ddlOperator.Items.Add("<");
				ddlOperator.Items.Add("<=");
				ddlOperator.Items.Add("!=");
				FieldMember = new ListItem("包含"," like ");
				ddlOperator.Items.Add(FieldMember);
			}
        
			//设置字段成员
			SqlCommand mySqlCommand = new SqlCommand();
			mySqlCommand.Connection=sqlConnection1;
			// Post numbers come from the post table. 备注 values are neither distinct nor ordered,
			// and other fields use the field text as both the column and the sort key.
			if(ddlField.SelectedItem.Text == "岗位编号")
				mySqlCommand.CommandText="select distinct 岗位编号 from 基础信息_岗位编号 order by 岗位编号";
			else if(ddlField.SelectedItem.Text == "备注")
				mySqlCommand.CommandText="select " + ddlField.SelectedItem.Text + " from 基础信息_用户口令";
			else
				mySqlCommand.CommandText="select distinct " + ddlField.SelectedItem.Text + " from 基础信息_用户口令 order by " + ddlField.SelectedItem.Text;
			sqlConnection1.Open();
			SqlDataReader dreader=mySqlCommand.ExecuteReader();
			// The list is cleared before filling so values from a previously chosen field do not
			// remain.
			ddlFieldMembers.Items.Clear();
			while(dreader.Read())
			{
				ddlFieldMembers.Items.Add(dreader[0].ToString());
			}
			dreader.Close();
			sqlConnection1.Close();
		}
	}
}
