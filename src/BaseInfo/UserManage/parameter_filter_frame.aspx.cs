/*
 * Dialog page that lets the user assemble a filter clause one condition at a time, test it against
 * the database and hand it back to the main parameter page. Each added condition is shown in a
 * text box and also appended to ViewState, and the ViewState copy is the text that OK uses. OK
 * runs a trial query through DBUtil.ParameterizeFilter. On success it stores Event "Filter" and
 * the clause as EventArg in session, sets the dialog return value and closes the window, and the
 * main page's Page_Load then dispatches on these values. A choose mode swaps the free-text box for
 * a list of the selected field's distinct values.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Microsoft.Web.UI.WebControls;

namespace brametra.BaseInfo.UserManage
{
	/// <summary>
	/// parameter_filter_frame 的摘要说明。
	/// </summary>
	public class parameter_filter_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
        protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;


		protected System.Data.SqlClient.SqlConnection sqlConnection1;



		private void Page_Load(object sender, System.EventArgs e)
		{
			// 如果此用户未登录，则系统提示用户先登录
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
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
			this.sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.ddlField.SelectedIndexChanged += new System.EventHandler(this.ddlField_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		//响应Toolbar按钮动作
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			string colValue="";

			// Buttons are told apart by the text of sender.ToString(), so each branch depends on
			// the button id appearing in that text.
			if (sender.ToString()=="ToolbarButton - btnCancel")//取消
			{
				JSUtil.CloseWindow(this);
			}
			else if (sender.ToString()=="ToolbarButton - btnAdd")	//添加
			{
                // In edit mode the value comes from the text box; in choose mode the two yes/no
                // fields map the list text True to 1 and anything else to 0, and other fields use
                // the selected list value.
                if (txtFilterValue.Visible == true)
                    colValue = txtFilterValue.Text.Trim();
                else if (ddlField.SelectedItem.Text.Trim() == "是否可见" || ddlField.SelectedItem.Text.Trim() == "是否有效")
                {
                    if (ddlFieldMembers.SelectedItem.Text == "True")
                        colValue = "1";
                    else
                        colValue = "0";
                }
                else
                    colValue = ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;
				if (colValue=="")
				{
					JSUtil.Alert(this,"筛选值为空！");
					return;
				}
				else if (ddlField.SelectedItem.Text=="参数编号" || ddlField.SelectedItem.Text=="名称" ||
					ddlField.SelectedItem.Text=="描述" || ddlField.SelectedItem.Text=="类型" ||
					ddlField.SelectedItem.Text == "设置值" || ddlField.SelectedItem.Text == "缺省值" ||
					ddlField.SelectedItem.Text == "是否可见" || ddlField.SelectedItem.Text == "是否有效")
				{
					//转义筛选值中的单引号
					colValue=colValue.Replace("'","''");

					//若表达式为"包含"，则对应的筛选值前后增加%字符
					if (ddlOperator.SelectedItem.Text=="包含")
						colValue = "%"+colValue+"%";
					
					//若工具条的第一个按钮不可用，则使其可用
					if (!Toolbar1.Items[0].Enabled)
						Toolbar1.Items[0].Enabled=true;
					//动态生成筛选字符串
					txtFilterClause.Text+=ddlLogic.SelectedItem.Value+ddlField.SelectedItem.Text+ddlOperator.SelectedItem.Value;
					// A condition is the logic value, the field name and the operator value
					// followed by the quoted value; with operator 包含 and input o'k, the value part
					// becomes '%o''k%'.
					txtFilterClause.Text += "'" + colValue + "' \n";
					// OK reads only this ViewState copy, so text typed directly into the clause
					// box is not used.
					ViewState["FilterClause"] = Convert.ToString(ViewState["FilterClause"]) + ddlLogic.SelectedItem.Value + ddlField.SelectedItem.Text + ddlOperator.SelectedItem.Value + "'" + colValue + "' \n";

					//若为添加的第一项，则切换逻辑连接符
					if (ddlLogic.SelectedIndex==0) 
						ddlLogic.SelectedIndex=1;
				}
				return;
			}
			else if (sender.ToString()=="ToolbarButton - btnChoose")	//切换选择与编辑模式
			{
				ToolbarButton chooseButton;
				// Item 2 is cast to ToolbarButton, and its current caption decides which mode to
				// switch to.
				chooseButton=(ToolbarButton)Toolbar1.Items[2];
				if (chooseButton.Text=="选择")
				{
					chooseButton.Text="编辑";
					chooseButton.ImageUrl="../../images/edit.png";
					txtFilterValue.Visible=false;
					ddlFieldMembers.Visible=true;
					// The member list is made visible first because the change handler returns
					// early while the list is hidden.
					ddlField_SelectedIndexChanged(null,null);
				}
				else
				{
					chooseButton.Text="选择";
					chooseButton.ImageUrl="../../images/choose.png";
					txtFilterValue.Visible=true;
					ddlFieldMembers.Visible=false;
				}
				return;
			}
			else if (sender.ToString()=="ToolbarButton - btnClear")	//清空字符串
			{
				txtFilterClause.Text="";
				ViewState["FilterClause"]="";
				Toolbar1.Items[0].Enabled=false;	//使工具条上的第一个按钮不可用
				// Resetting the logic list to index 0 makes the next added condition start the way
				// the first one did.
				ddlLogic.SelectedIndex=0;
				return;
			}
			else if (sender.ToString()=="ToolbarButton - btnOK")	//尝试生成结果集，确定筛选字符串是否有效
			{
				SqlCommand MyCommand = new SqlCommand();
				MyCommand.Connection=sqlConnection1;
				// The trial query selects every column, so the run only checks whether the where
				// part is valid, and its reader is closed unread.
				string filterClause = Convert.ToString(ViewState["FilterClause"]);
				MyCommand.CommandText = "select * from 系统数据_参数规则 where ";
				sqlConnection1.Open();
				SqlDataReader DReader;
				try
				{
					MyCommand.CommandText+=DBUtil.ParameterizeFilter(filterClause,MyCommand);
					DReader=MyCommand.ExecuteReader();
				}
				catch (Exception Ex)
				{
					// The alert includes the database message, and the connection is closed before
					// returning.
					JSUtil.Alert(this,"筛选字符串格式错误！"+ Ex.Message);
					sqlConnection1.Close();
					return;
				}
				DReader.Close();
				sqlConnection1.Close();
				// Session.Add replaces earlier values, and the main page acts on Event at its next
				// postback.
				Session.Add("Event","Filter");
				Session.Add("EventArg",filterClause);
				// The return value is set before the window is closed.
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
			}
		}

		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (!ddlFieldMembers.Visible)
				return;
			// Wrapping the name in brackets and doubling ] quotes it as an identifier; a]b becomes
			// [a]]b].
			string fieldName = "[" + ddlField.SelectedItem.Text.Replace("]", "]]") + "]";
			SqlCommand MyCommand=new SqlCommand();
			MyCommand.Connection=sqlConnection1;
			MyCommand.CommandText="select distinct "+fieldName+" from 系统数据_参数规则 order by "+fieldName ;
			sqlConnection1.Open();

			SqlDataReader DReader = MyCommand.ExecuteReader();
			
			// The list is cleared and then refilled with the text of each distinct value, sorted
			// by the query.
			ddlFieldMembers.Items.Clear();
			while (DReader.Read())
			{
				ddlFieldMembers.Items.Add(DReader[0].ToString());
			}		
			DReader.Close();
			sqlConnection1.Close();
		}

	}
}
