/*
 * Lets the user build a filter on the 基础信息_常用摘要 table one condition at a time and return it to the
 * page that opened this dialog. Each btnAdd click appends a line to ViewState["FilterClause"],
 * which txtFilterClause mirrors. btnChoose swaps the free-text box for a drop-down that
 * ddlField_SelectedIndexChanged fills with the column's distinct values. btnOK test-runs the
 * clause and, only if the query executes, stores Session "Event"="Filter" and "EventArg"=clause,
 * sets window.returnValue and closes; summary_main acts on those on its next postback.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using System.Configuration;

namespace brametra.BaseInfo.FinanceInfo
{
	/// <summary>
	/// summary_filter_frame 的摘要说明。
	/// </summary>
	public class summary_filter_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"] == null || Session["uid"].ToString() == "")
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

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the string form of sender, so these literals must match
			// what each ToolbarButton's ToString returns.
			if(sender.ToString() == "ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
				return;
			}

			if(sender.ToString() == "ToolbarButton - btnAdd") 
			{
				//检查是否为空
				string str;
				// The value comes from the text box in edit mode or from the selected list item in
				// choose mode; an empty value shows message 1511 and appends nothing.
				if(txtFilterValue.Visible == true)
				{
					str = txtFilterValue.Text.Trim();
				}
				else
				{
					str = ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;
				}
				if(str == "")
				{
					brametra.ZenberiaDataBase zenberiaData = new brametra.ZenberiaDataBase();
					JSUtil.Alert(this,zenberiaData.Info(1511));
					return;
				}
				//处理字段类型
				if(ddlField.SelectedItem.Text == "摘要编号" || ddlField.SelectedItem.Text == "摘要正文" ||
					ddlField.SelectedItem.Text == "相关科目")
				{
					//处理文本
					str = str.Replace("'","''");
					// Quotes were already doubled so the value stays one SQL literal; e.g. O'Neil
					// with 包含 becomes %O''Neil%.
					if(ddlOperator.SelectedItem.Text == "包含")
					{
						str= "%" + str + "%";
					}

					if(Toolbar1.Items[0].Enabled == false)
					{
						Toolbar1.Items[0].Enabled = true;
					}
					// Each condition is one line: ddlLogic value, field text, operator value, then
					// the value in single quotes and a newline.
					ViewState["FilterClause"] = (string)ViewState["FilterClause"] + ddlLogic.SelectedItem.Value +
						ddlField.SelectedItem.Text + ddlOperator.SelectedItem.Value + "'" + str + "' \n";
					txtFilterClause.Text = (string)ViewState["FilterClause"];

					//改变ddlLogic 从"(空)"改变为"并且
					if(ddlLogic.SelectedIndex == 0)
					{
						ddlLogic.SelectedIndex = 1;
					}
				}
				// A field other than the three text fields reaches here without appending
				// anything.
				return;
			}

			if(sender.ToString() == "ToolbarButton - btnChoose")
			{
				ToolbarButton tbutton = (ToolbarButton)Toolbar1.Items[2];
				
				if(tbutton.Text == "选择")
				{
					tbutton.Text = "编辑";
					tbutton.ImageUrl = "../../images/edit.png";
					txtFilterValue.Visible = false;
					// The list is made visible before the refill call, because that handler
					// returns early while the list is hidden.
					ddlFieldMembers.Visible = true;
					//Refresh ddlFieldMembers
					ddlField_SelectedIndexChanged(null,null);
					return;
				}
				else
				{
					tbutton.Text = "选择";
					tbutton.ImageUrl = "../../images/choose.png";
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
				//检查是否可以执行
				SqlCommand sqlcmd = new SqlCommand();
				sqlcmd.Connection = sqlConnection1;
				sqlcmd.CommandText = "select * from 基础信息_常用摘要 where ";
				
				// The query is only a check: the reader is closed unread, and a failure in
				// parameterizing or executing shows message 1515 with the error text and keeps the
				// dialog open.
				sqlConnection1.Open();
				SqlDataReader dreader;
				try
				{
					sqlcmd.CommandText += DBUtil.ParameterizeFilter((string)ViewState["FilterClause"], sqlcmd);
					dreader = sqlcmd.ExecuteReader();
				}
				catch(Exception ex)
				{
					brametra.ZenberiaDataBase zenberiaData = new brametra.ZenberiaDataBase();
					JSUtil.Alert(this,zenberiaData.Info(1515) + ex.Message);
					sqlConnection1.Close();
					return;
				}

				dreader.Close();
				sqlConnection1.Close();

				Session.Add("Event","Filter");
				Session.Add("EventArg",(string)ViewState["FilterClause"]);
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
			}
		}

		/// <summary>
		/// Refills ddlFieldMembers with the sorted distinct values of the selected column, clearing
		/// old items first; while the list is hidden it runs no query.
		/// </summary>
		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			//判断 只在选择状态有效
			if(ddlFieldMembers.Visible == false)
			{
				return;
			}

			SqlCommand sqlcmd = new SqlCommand();
			sqlcmd.Connection = sqlConnection1;
			sqlcmd.CommandText = "select distinct " +
				ddlField.SelectedItem.Text + " from 基础信息_常用摘要" +
				" order by " + ddlField.SelectedItem.Text;
			
			sqlConnection1.Open();
			SqlDataReader dreader = sqlcmd.ExecuteReader();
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
