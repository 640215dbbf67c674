/*
 * Builds a WHERE clause for the settlement table one condition at a time. Add appends the logic
 * connector, the field, the operator and a quoted value to the clause kept in
 * ViewState["FilterClause"] between postbacks. Choose switches between free text and a dropdown of
 * the field's existing values, and Clear resets everything. OK test-runs the clause, then passes
 * it on through Session "Event"="Filter" and "EventArg".
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Text;
using Microsoft.Web.UI.WebControls;
using System.Configuration;


namespace brametra.BaseInfo.FinanceInfo
{
	/// <summary>
	/// balance_filter_frame 的摘要说明。
	/// </summary>
	public class balance_filter_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		/// <summary>
		/// Created in InitializeComponent and given its connection string in Page_Load; control
		/// events run after Load, so it is ready in every handler.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		/// <summary>
		/// Fresh on every request and filled only once in Add, so it holds just the current clause.
		/// </summary>
		protected StringBuilder strRp = new StringBuilder();

		private void Page_Load(object sender, System.EventArgs e)
		{
			//权限管理
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			//连接数据库
			sqlConnection1.ConnectionString = System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];	
		}

		#region Web Form Designer generated code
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
			this.sqlConnection1 = new System.Data.SqlClient.SqlConnection();
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.ddlField.SelectedIndexChanged += new System.EventHandler(this.ddlField_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			//cancel
			if (sender.ToString()=="ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
				return ;
			}


			//Add
			if (sender.ToString()=="ToolbarButton - btnAdd")
			{
				string DataMember;
				//检查是否填写合适
				if (txtFilterValue.Visible)
				{
					DataMember = txtFilterValue.Text.Trim();
				}
				else
				{
					// When the dropdown is shown, its selected value is used instead of the text
					// box; no selection counts as empty.
					DataMember = this.ddlFieldMembers.SelectedItem == null ? "" : this.ddlFieldMembers.SelectedItem.Value;
				}

				if (DataMember == "")
				{
					JSUtil.Alert(this, new ZenberiaDataBase().Info(1511));
					return ;
				}
				
				// Only these three fields are appended; picking any other field adds nothing and
				// gives no message.
				if (this.ddlField.SelectedItem.Text == "结算编号" ||
					this.ddlField.SelectedItem.Text == "结算名称" ||
					this.ddlField.SelectedItem.Text == "管理标志") 
				{
					//把串中的单引号替换为两个单引号
					DataMember = DataMember.Replace("'", "''");

					if (this.ddlOperator.SelectedItem.Text == "包含")
					{
						// For 包含 the value is wrapped in % wildcards, so "ab" becomes "%ab%".
						DataMember = "%"+DataMember+"%";
					}

					//加入
					if (Toolbar1.Items[0].Enabled == false)
					{
						// Re-enables toolbar item 0, which Clear disables.
						Toolbar1.Items[0].Enabled = true;
					}

					//填充筛选字符串
					txtFilterClause.Text = (string)ViewState["FilterClause"] + this.ddlLogic.SelectedItem.Value + this.ddlField.SelectedItem.Text + this.ddlOperator.SelectedItem.Value;

					txtFilterClause.Text = txtFilterClause.Text + "'" + DataMember+"' \n";

					//取出状态为"XXXTrue'"的项目
					strRp.Append(txtFilterClause.Text);
					// Turns a quoted True or False into 1 or 0, so a 管理标志 value picked from the
					// dropdown compares as a number.
					strRp.Replace("'True'", "1");
					strRp.Replace("'False'", "0");

					txtFilterClause.Text = strRp.ToString();
					ViewState["FilterClause"] = txtFilterClause.Text;

					// After a condition is added, ddlLogic leaves index 0 so the next condition
					// gets a connector; Clear sets it back to 0.
					if (this.ddlLogic.SelectedIndex == 0)
					{
						this.ddlLogic.SelectedIndex = 1;
					}					
				}

				return ;
			}

			//开关选择控件
			if (sender.ToString()=="ToolbarButton - btnChoose")
			{
				// Item 2 is the toggle button; its text 选择 or 编辑 records which input is currently
				// shown.
				ToolbarButton theButton1 = (ToolbarButton)this.Toolbar1.Items[2];
				if (theButton1.Text == "选择")
				{
					theButton1.Text = "编辑";
					theButton1.ImageUrl = "../../images/edit.png";
					this.txtFilterValue.Visible = false;
					this.ddlFieldMembers.Visible = true;

					// Fills the dropdown at once for the field already selected.
					ddlField_SelectedIndexChanged(null, null);
				}
				else
				{
					theButton1.Text = "选择";
					theButton1.ImageUrl = "../../images/choose.png";
					this.txtFilterValue.Visible = true;
					this.ddlFieldMembers.Visible = false;
				}

				return ;
			}

			//Clear
			if (sender.ToString()=="ToolbarButton - btnClear")
			{
				this.txtFilterClause.Text = "";
				ViewState["FilterClause"] = "";
				Toolbar1.Items[0].Enabled = false;
				this.ddlLogic.SelectedIndex = 0;
				return;
			}

			//OK
			if (sender.ToString()=="ToolbarButton - btnOK")
			{
				//判断所输入的筛选字符串是否有错误
				SqlCommand sqlCommand1 = new System.Data.SqlClient.SqlCommand();
				sqlCommand1.Connection = sqlConnection1;
				// The ViewState copy is what runs, so hand edits made in the clause text box are
				// discarded.
				txtFilterClause.Text = (string)ViewState["FilterClause"];
				sqlCommand1.CommandText = "select * from 基础信息_结算方式 where " + txtFilterClause.Text;

				this.sqlConnection1.Open();				
				SqlDataReader myReader1;
				try
				{
					// Executing the query only shows that the clause parses and runs; no rows are
					// read.
					myReader1 = sqlCommand1.ExecuteReader();
				}
				catch (Exception e3)
				{
					JSUtil.Alert(this, "筛选字符串格式错误！" + e3.Message);
					this.sqlConnection1.Close();
					return ;
				}
				myReader1.Close();
				this.sqlConnection1.Close();

				Session.Add("Event", "Filter");
				Session.Add("EventArg", txtFilterClause.Text);

				JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
			}
		}

		//选择不同的Field，出现对应的可选数据
		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The dropdown is filled only when it is visible, which avoids a query while free text
			// is in use.
			if ( !this.ddlFieldMembers.Visible)
			{
				return ;
			}

			// The field name is put in brackets with any "]" doubled, so the whole name is treated
			// as one identifier.
			string theField = "[" + this.ddlField.SelectedItem.Text.Replace("]", "]]") + "]";

			SqlCommand sqlCommand1 = new System.Data.SqlClient.SqlCommand();
			sqlCommand1.Connection = sqlConnection1;
			sqlCommand1.CommandText = "select distinct "+ theField +" from 基础信息_结算方式 order by "+ theField;

			this.sqlConnection1.Open();
			SqlDataReader myReader1 = sqlCommand1.ExecuteReader();

			this.ddlFieldMembers.Items.Clear();
			while (myReader1.Read())
			{
				// Values are added as text, so a bit column appears as True/False, which Add later
				// turns into 1/0.
				this.ddlFieldMembers.Items.Add(myReader1[0].ToString());
			}
			myReader1.Close();
			this.sqlConnection1.Close();

		}

	}
}
