/*
 * Lets a user build a text filter clause over the 系统数据_管理知识 table, one condition at a time, then
 * checks it and hands it back to the window that opened this page. The clause is kept in
 * ViewState["FilterClause"] and copied into txtFilterClause on every load, so text added on
 * earlier postbacks persists. Toolbar clicks drive everything, and ddlField_SelectedIndexChanged
 * refills the value dropdown from the database. On OK, the clause is test-run against the table,
 * then passed on through Session.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.BaseInfo.SoftwareInfo
{
	/// <summary>
	/// lore_filter_frame 的摘要说明。
	/// </summary>
	public class lore_filter_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		// SQLServer数据库连接对象
		private System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void Page_Load(object sender, System.EventArgs e)
		{
			// This runs before the toolbar handler in the page cycle, so the text box holds the
			// saved clause before any new condition is appended.
			txtFilterClause.Text = Convert.ToString(ViewState["FilterClause"]);
			// 检查用户登录合法性
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
		}


		#region Web 窗体设计器生成的代码

		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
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
		/// Each branch matches the button's ToString() text, which embeds the toolbar button's id.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// 取消查询操作
			if (sender.ToString() == "ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
				return;
			}

			// 增加查询条件
			if (sender.ToString() == "ToolbarButton - btnAdd")
			{
				string strFilterValue;
				// The value comes from whichever control is visible; the btnChoose branch toggles
				// between the text box and the dropdown.
				if (txtFilterValue.Visible)
					strFilterValue = txtFilterValue.Text.Trim();
				else
					strFilterValue = ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;

				if (strFilterValue == "")
				{
					JSUtil.Alert(this, "筛选值为空！");
					return;
				}

				// Only these two field names append a condition; any other selected field adds
				// nothing and gives no message.
				if ((ddlField.SelectedItem.Text == "知识编号") || (ddlField.SelectedItem.Text == "知识标题") )
				{
					// 去掉'，防止在WHERE子串中出现奇数个'
					strFilterValue = strFilterValue.Replace("'", "''");

					// When this operator is chosen, the value is wrapped in % wildcards, so abc
					// becomes %abc%.
					if (ddlOperator.SelectedItem.Text == "包含")
						strFilterValue = "%" + strFilterValue + "%";

					// 启用取消选项
					if (Toolbar1.Items[0].Enabled != true)
					{
						Toolbar1.Items[0].Enabled = true;
					}
				
					// The logic value, field name and operator value are joined with no separators
					// added. With field F, operator value "=" and value abc, the appended text is
					// the logic value, then F='abc' followed by a space and a newline.
					txtFilterClause.Text += ddlLogic.SelectedItem.Value + ddlField.SelectedItem.Text + ddlOperator.SelectedItem.Value;
					txtFilterClause.Text += "'" + strFilterValue + "' \n";
					ViewState["FilterClause"] = txtFilterClause.Text;

					// After the first condition, the connector list moves off index 0, so later
					// conditions get a joining word. The btnClear branch sets it back to 0.
					if (ddlLogic.SelectedIndex == 0)
						ddlLogic.SelectedIndex = 1;
				}
				return;
			}

			// 选择一个数据库字段的所有值
			if (sender.ToString() == "ToolbarButton - btnChoose")
			{
				// This assumes the choose button is the third toolbar item.
				Microsoft.Web.UI.WebControls.ToolbarButton btnChoose = (Microsoft.Web.UI.WebControls.ToolbarButton)Toolbar1.Items[2];

				if (btnChoose.Text == "选择")
				{
					btnChoose.Text = "编辑";
					btnChoose.ImageUrl = "../../images/edit.png";

					txtFilterValue.Visible = false;
					ddlFieldMembers.Visible = true;

					// The handler is called directly so the list is filled as soon as it becomes
					// visible.
					ddlField_SelectedIndexChanged(null, null);
				}
				else
				{
					btnChoose.Text = "选择";
					btnChoose.ImageUrl = "../../images/choose.png";

					txtFilterValue.Visible = true;
					ddlFieldMembers.Visible = false;
				}

				return;
			}


			// 清除查询条件
			if (sender.ToString() == "ToolbarButton - btnClear")
			{
				txtFilterClause.Text = "";
				ViewState["FilterClause"] = "";

				// Item 0 is disabled once the clause is empty and enabled again by btnAdd.
				Toolbar1.Items[0].Enabled = false;

				ddlLogic.SelectedIndex = 0;

				return;
			}


			// 生成查询条件，并关闭该页面
			if (sender.ToString() == "ToolbarButton - btnOK")
			{
				// 检查整个筛选子串格式是否正确
				System.Data.SqlClient.SqlCommand objCommand = new System.Data.SqlClient.SqlCommand();
				objCommand.Connection = sqlConnection1;
				objCommand.CommandText = "select * from 系统数据_管理知识 where ";

				sqlConnection1.Open();
				System.Data.SqlClient.SqlDataReader dr;
				try
				{
					// The clause is checked by running the full select with it. Any exception,
					// including a parse error, shows its message and leaves the window open.
					objCommand.CommandText += DBUtil.ParameterizeFilter(txtFilterClause.Text, objCommand);
					dr = objCommand.ExecuteReader();
				}
				catch(Exception ep)
				{	
					JSUtil.Alert(this, "筛选字符串格式错误！" + ep.Message);

					sqlConnection1.Close();
					return;
				}
				dr.Close();
				sqlConnection1.Close();
				
				// The opener reads these Session entries after the returnValue below tells it to
				// submit.
				Session.Add("Event", "Filter");
				Session.Add("EventArg" , (string) txtFilterClause.Text );
				JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
			}
		}


		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The database is queried only while the dropdown is shown.
			if (ddlFieldMembers.Visible == false)
				return;

			System.Data.SqlClient.SqlCommand objCommand = new System.Data.SqlClient.SqlCommand();
			
			objCommand.Connection = sqlConnection1;
			// The selected field's text is used as the column name, so the list gets its distinct
			// values in sorted order.
			objCommand.CommandText = "select distinct " + ddlField.SelectedItem.Text 
				+ " from 系统数据_管理知识 order by " + ddlField.SelectedItem.Text;

			sqlConnection1.Open();

			System.Data.SqlClient.SqlDataReader dr = objCommand.ExecuteReader();

			// The old values are cleared first, so switching fields does not mix their values.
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
