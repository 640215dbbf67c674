/*
 * Implements a dialog that lets a logged-in user build a text filter for the 销售订单_销售费用 table one
 * condition at a time, keeping the growing clause in ViewState so it survives each toolbar
 * postback. Each condition's value comes either from the free-text box or from a drop-down of
 * distinct column values, depending on which one the choose button has made visible. OK test-runs
 * the clause against the table and, if it executes, hands it over in Session as Event "Filter"
 * with EventArg, sets the dialog's returnValue and closes, so the opener can re-query on its next
 * postback.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.BaseInfo.SaleInfo
{
	/// <summary>
	/// filter_frame 的摘要说明。
	/// </summary>
	public class salefee_filter_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"] == null || Session["uid"].ToString()==""){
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
			// Buttons are told apart by the sender's ToString text, which embeds each button's id
			// after "ToolbarButton - ".
			if (sender.ToString() == "ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
			}
			else if (sender.ToString() == "ToolbarButton - btnAdd")
			{
				string strValue;
				// The visible input decides the value source; an empty drop-down with no selected
				// item counts as empty and is rejected below.
				if (txtFilterValue.Visible == true)
					strValue = txtFilterValue.Text.Trim();
				else
					strValue = ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;
				if (strValue == "")
				{
					JSUtil.Alert(this, "筛选值为空！");
					return;
				}
				// The value is wrapped in single quotes below, so each embedded apostrophe is
				// doubled to keep the literal intact, e.g. O'Neil becomes 'O''Neil'.
				strValue = strValue.Replace("'", "''");
				if (ddlOperator.SelectedItem.Text == "包含")
				{
					strValue = "%" +  strValue + "%";
				}
				if (Toolbar1.Items[0].Enabled != true)
				{
					Toolbar1.Items[0].Enabled = true;
				}
				// ViewState is null before the first condition is added and after nothing has been
				// stored; each append adds a logic word, the column name, the operator, the quoted
				// value and a newline.
				string strClause = (ViewState["FilterClause"] == null) ? "" : (string)ViewState["FilterClause"];
				strClause = strClause + ddlLogic.SelectedItem.Value+
						ddlField.SelectedItem.Text + ddlOperator.SelectedItem.Value;
                
				strClause = strClause + "'" + strValue + "' \n";
				ViewState["FilterClause"] = strClause;
				txtFilterClause.Text = strClause;
				// Once a condition exists, the logic list moves to its second entry so every later
				// condition is joined to the previous one.
				if (ddlLogic.SelectedIndex == 0)		//所有过滤条件的开头不能出现关联词"AND"、"OR"；不然过滤即出错
					ddlLogic.SelectedIndex = 1;	
			}
			else if (sender.ToString() == "ToolbarButton - btnChoose")
			{
				Microsoft.Web.UI.WebControls.ToolbarButton btnChoose = (Microsoft.Web.UI.WebControls.ToolbarButton)Toolbar1.Items[2];
				// Toggles between typed values and picked values; switching to picking reloads the
				// member list straight away, since the field-change handler does nothing while
				// that list is hidden.
				if (btnChoose.Text == "选择")
				{
					btnChoose.Text = "编辑";
					btnChoose.ImageUrl = "../../images/edit.png";
					txtFilterValue.Visible = false;
					ddlFieldMembers.Visible = true;
					this.ddlField_SelectedIndexChanged(null,null);
				}
				else
				{
					btnChoose.Text = "选择";
					btnChoose.ImageUrl = "../../images/choose.png";
					txtFilterValue.Visible = true;
					ddlFieldMembers.Visible = false;
				}
			}
			else if (sender.ToString() == "ToolbarButton - btnClear")
			{
				txtFilterClause.Text = "";
				ViewState["FilterClause"] = "";
				Toolbar1.Items[0].Enabled = false;
				ddlLogic.SelectedIndex = 0;
				
			}
			else if (sender.ToString() == "ToolbarButton - btnOK")
			{
				SqlCommand cmd;
				cmd=new SqlCommand();
				cmd.Connection = sqlConnection1;
				string strFilter = (ViewState["FilterClause"] == null) ? "" : (string)ViewState["FilterClause"];
				// The query is run only to prove the clause is valid: the reader is closed unread,
				// and on any exception the message is shown and the dialog stays open without
				// touching Session.
				cmd.CommandText ="select * from 销售订单_销售费用  where ";
				sqlConnection1.Open();
				try
				{
					cmd.CommandText+=DBUtil.ParameterizeFilter(strFilter,cmd);
					SqlDataReader dreader = cmd.ExecuteReader();
					dreader.Close();
					sqlConnection1.Close();
				}
				catch(Exception exc)
				{
					JSUtil.Alert(this, "筛选字符串格式错误！" + exc.Message);
					sqlConnection1.Close();
					return;
				}
				// Event must be "Filter" to match the switch in the list page's Page_Load, which
				// reads EventArg as the clause.
				Session.Add("Event", "Filter");
				Session.Add("EventArg", strFilter);
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);


			}
		}
		/// <summary>
		/// 设置下拉框数据
		/// </summary>
		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Loading distinct values is skipped while the drop-down is hidden, which also keeps
			// the text-box mode from querying the database on every field change.
			if (!ddlFieldMembers.Visible)
				return;

			SqlCommand cmd;
			cmd=new SqlCommand();
			cmd.Connection=sqlConnection1;
			cmd.CommandText ="select distinct " + ddlField.SelectedItem.Text + 
				" from 销售订单_销售费用 order by " + ddlField.SelectedItem.Text;
			sqlConnection1.Open();
			SqlDataReader dreader = cmd.ExecuteReader();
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
