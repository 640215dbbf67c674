/*
 * Builds a filter clause for the 基础信息_岗位编号 table in a modal window and hands it back to the
 * opening page. Each Add appends a connector, a field name, an operator and a quoted value to the
 * accumulated clause text, which ViewState carries across postbacks. The value comes either from
 * the free-text box or from a dropdown of distinct column values, and the Choose button switches
 * between the two. OK test-runs the clause against the table and, if it executes, passes it on
 * through Session "Event" = "Filter" and "EventArg", then closes the window.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.BaseInfo.UserManage
{
	/// <summary>
	/// sys_jobid_filter_frame 的摘要说明。
	/// </summary>
	public class sys_jobid_filter_frame : System.Web.UI.Page
	{
		private System.Data.SqlClient.SqlConnection sqlConnection1=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		void Page_Load(object sender, System.EventArgs e)
		{		
			// Restoring the clause from ViewState on every load, before the toolbar handler runs,
			// is what lets each Add append to the conditions added on earlier postbacks.
			this.txtFilterClause.Text=Convert.ToString(ViewState["FilterClause"]);
			if ((Session["uid"]==null)||(Session["uid"].ToString()==""))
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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.ddlField.SelectedIndexChanged += new System.EventHandler(this.ddlField_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// The pressed button is identified by comparing the sender's string form with these
			// literals, so each branch depends on that exact text.
			if (sender.ToString()=="ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
				return;
			}
			if (sender.ToString()=="ToolbarButton - btnAdd")
			{
				string tempValue;
				if (this.txtFilterValue.Visible)
				{
					tempValue=this.txtFilterValue.Text.Trim();
				}
				else
				{
					// In dropdown mode, no selection yields "", which the empty check below
					// rejects with an alert.
					tempValue=this.ddlFieldMembers.SelectedItem == null ? "" : this.ddlFieldMembers.SelectedItem.Value;
				}
				if (tempValue=="")
				{
					ZenberiaDataBase zenberiaDataBase=new ZenberiaDataBase();
					JSUtil.Alert(this,zenberiaDataBase.Info(1416));
					return;
				}

				switch (this.ddlField.SelectedItem.Text)
				{ 
					case "岗位编号":
					case "岗位名称":
					{
						// Doubling single quotes keeps the value inside the quoted literal
						// appended below; with 包含 the value is wrapped in %, so abc is written as
						// '%abc%'.
						tempValue=tempValue.Replace("'","''");
						if (this.ddlOperator.SelectedItem.Text=="包含")
						{
							tempValue="%"+tempValue+"%";
						}
						// Toolbar item 0 stays disabled while the clause is empty: Clear disables
						// it again and Add enables it here.
						if (!this.Toolbar1.Items[0].Enabled)
						{
							this.Toolbar1.Items[0].Enabled=true;
						}
						// One condition is appended per Add as connector value, field text and
						// operator value, followed by the quoted value and a newline.
						this.txtFilterClause.Text+=this.ddlLogic.SelectedItem.Value+this.ddlField.SelectedItem.Text+this.ddlOperator.SelectedItem.Value;
						this.txtFilterClause.Text+="'"+tempValue+"' \n";
						ViewState["FilterClause"]=this.txtFilterClause.Text;
						// Connector index 0 is used only for the first condition; later conditions
						// move to index 1, and Clear sets it back to 0.
						if (this.ddlLogic.SelectedIndex==0) 
						{ 
							this.ddlLogic.SelectedIndex=1;
						}
						break;
					}
					// Field names other than the two listed add nothing to the clause.
					default:
					{
						break;
					}
				}
				return;
            }
			if (sender.ToString()=="ToolbarButton - btnChoose")
			{
				// The Choose button is expected at toolbar index 2, and its Text doubles as the
				// current input mode.
				Microsoft.Web.UI.WebControls.ToolbarButton btnChoose=(Microsoft.Web.UI.WebControls.ToolbarButton)this.Toolbar1.Items[2];
				if (btnChoose.Text=="选择")
				{
					btnChoose.Text="编辑";
					btnChoose.ImageUrl="../../images/edit.png";
					this.txtFilterValue.Visible=false;
					this.ddlFieldMembers.Visible=true;
					// Entering dropdown mode refills the member list for the field that is
					// currently selected.
					this.ddlField_SelectedIndexChanged(null,null);
				}
				else
				{
					btnChoose.Text="选择";
					btnChoose.ImageUrl="../../images/choose.png";
					this.txtFilterValue.Visible=true;
					this.ddlFieldMembers.Visible=false;
				}
				return;
			}
			if (sender.ToString()=="ToolbarButton - btnClear")
			{
				this.txtFilterClause.Text="";
				ViewState["FilterClause"]="";
				this.Toolbar1.Items[0].Enabled=false;
				this.ddlLogic.SelectedIndex=0;
				return;
			}
			if (sender.ToString()=="ToolbarButton - btnOK")
			{
				if (this.txtFilterClause.Text.Trim()=="")
				{
					JSUtil.Alert(this,"筛选字符串不能为空！");
					return;
				}
				//判断一下筛选字符串的合法性
				SqlCommand tempCommand=new SqlCommand();
				tempCommand.Connection=this.sqlConnection1;
				// The clause is test-run as a WHERE against the real table, so a malformed clause
				// is caught here and not on the main page.
				tempCommand.CommandText="select * from 基础信息_岗位编号 where ";
				this.sqlConnection1.Open();
				SqlDataReader sqlReader;
				try 
				{
					// Building the WHERE text and executing it are both inside the try, so an
					// exception from either shows its message and closes the connection.
					tempCommand.CommandText+=DBUtil.ParameterizeFilter(this.txtFilterClause.Text,tempCommand);
					sqlReader=tempCommand.ExecuteReader();
				}
				catch (Exception exp)
				{
					JSUtil.Alert(this,"筛选字符串格式错误！"+exp.Message);
					this.sqlConnection1.Close();
					return;
				}
				sqlReader.Close();
				this.sqlConnection1.Close();
				//通过session将筛选字符串传递到主页面
				Session.Add("Event","Filter");
				Session.Add("EventArg",this.txtFilterClause.Text);
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				//关闭模式窗口
				JSUtil.CloseWindow(this);
			}
		}

		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// In text mode the dropdown is hidden, so no query runs.
			if (!this.ddlFieldMembers.Visible) 
			{ 
				return;
			}
			SqlCommand tempCommand=new SqlCommand();
			tempCommand.Connection=this.sqlConnection1;
			// The member list gets each distinct value of the selected column, sorted by that
			// column.
			tempCommand.CommandText="select distinct "+this.ddlField.SelectedItem.Text+" from 基础信息_岗位编号 order by "+this.ddlField.SelectedItem.Text;
			this.sqlConnection1.Open();
			SqlDataReader sqlReader=tempCommand.ExecuteReader();
			this.ddlFieldMembers.Items.Clear();
			while (sqlReader.Read())
			{
				this.ddlFieldMembers.Items.Add(sqlReader[0].ToString());
			}
			sqlReader.Close();
			this.sqlConnection1.Close();
		}
	}
}
