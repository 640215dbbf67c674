/*
 * Builds a WHERE clause for 系统数据_帮助文件 one condition at a time and hands it to the list page.
 * Session "HelpFilterClause" holds the clause between postbacks and the textbox only mirrors it;
 * Add appends a connector, field, operator and quoted value, Clear empties it, and OK test-runs it
 * before setting Session "Event" to "Filter" and "EventArg" to the clause. The choose button swaps
 * free-text entry for a dropdown of the stored values of the selected field.
 */
using System;
using System.Data.SqlClient;
using System.Configuration;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using DataTransformService;

namespace brametra.BaseInfo.UserManage
{
	/// <summary>
	/// 帮助预先筛选过程的逻辑代码
	/// </summary>
	public class sys_help_filter_frame : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;

		private SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			// Resetting the stored clause on first load keeps an earlier dialog's conditions from
			// carrying over.
			if(!IsPostBack)
				Session["HelpFilterClause"] = txtFilterClause.Text;
		}

		#region InitializeComponent
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。

		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.ddlField.SelectedIndexChanged += new System.EventHandler(this.ddlField_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);
		}

		#endregion

		private void Toolbar1_ButtonClick(object sender, EventArgs e)
		{
			if(sender.ToString() == "ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
				return;
			}
			if(sender.ToString() == "ToolbarButton - btnAdd")
			{
				string sFilterValue;
				// The value comes from whichever input the choose button made visible; an empty
				// dropdown yields an empty value and the alert below.
				if(txtFilterValue.Visible)
					sFilterValue = txtFilterValue.Text.Trim();
				else
					sFilterValue = ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;
				if(sFilterValue == "")
				{
					JSUtil.Alert(this,new ZenberiaDataBase().Info(1410));
					return;
				}
				sFilterValue = sFilterValue.Replace("'","''");
				if(ddlOperator.SelectedItem.Text == "包含")
				{
					sFilterValue = "%" + sFilterValue + "%";
				}

				if(!Toolbar1.Items[0].Enabled)
					Toolbar1.Items[0].Enabled = true;
				// The clause is rebuilt from the session copy, not the textbox; e.g. with an empty
				// connector, field 文件名称, an operator value of = and value abc, the line 文件名称='abc'
				// is appended.
				txtFilterClause.Text = Convert.ToString(Session["HelpFilterClause"]);
				txtFilterClause.Text += ddlLogic.SelectedItem.Value + ddlField.SelectedItem.Text + ddlOperator.SelectedItem.Value;
                txtFilterClause.Text += "'" + sFilterValue + "' \n";
				Session["HelpFilterClause"] = txtFilterClause.Text;
				// After the first condition the connector moves from index 0 to index 1, so later
				// conditions are joined to it; Clear sets it back to 0.
				if(ddlLogic.SelectedIndex == 0)
					ddlLogic.SelectedIndex = 1;
				return;
			}
			if(sender.ToString() == "ToolbarButton - btnChoose")
			{
				// The third toolbar item is taken as the choose button; its caption flips between
				// 选择 and 编辑 and tells which mode is active.
				ToolbarButton btnChoose = (ToolbarButton)Toolbar1.Items[2];
				if(btnChoose.Text == "选择")
				{
					btnChoose.Text = "编辑";
					btnChoose.ImageUrl = "../../images/edit.png";
					txtFilterValue.Visible = false;
					ddlFieldMembers.Visible = true;
					// Calling the field handler directly fills the member list now that it is
					// visible, since that handler does nothing while the list is hidden.
					ddlField_SelectedIndexChanged(null,null);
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
			if(sender.ToString() == "ToolbarButton - btnClear")
			{
				txtFilterClause.Text = "";
				Session["HelpFilterClause"] = "";
				Toolbar1.Items[0].Enabled = false;
				ddlLogic.SelectedIndex = 0;
				return;
			}
			if(sender.ToString() == "ToolbarButton - btnOK")
			{
				txtFilterClause.Text = Convert.ToString(Session["HelpFilterClause"]);
				if(txtFilterClause.Text.Trim() == "")
				{
					JSUtil.Alert(this,"筛选字符串不能为空！");
					return;
				}
				//测试字符串
				SqlCommand sqlcmd = new SqlCommand();
				sqlcmd.Connection = sqlConnection1;
				sqlcmd.CommandText = "select * from 系统数据_帮助文件 where " + txtFilterClause.Text;
				sqlConnection1.Open();
				SqlDataReader sqldreader;
				try
				{
					sqldreader = sqlcmd.ExecuteReader();
				}
				catch(Exception ee)
				{
					JSUtil.Alert(this,"筛选字符串格式错误！" + ee.Message);
					sqlConnection1.Close();
					return;
				}
				sqldreader.Close();
				sqlConnection1.Close();
				
				Session.Add("Event","Filter");
				Session.Add("EventArg",txtFilterClause.Text);
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);

			}			
		}

		/// <summary>
		/// Hides comparison operators for 帮助内容 and restores them for other fields, then reloads the
		/// member dropdown with every value of the field, sorted except for 帮助内容, which
		/// sys_help_main also lists among its NoOrderFields.
		/// </summary>
		private void ddlField_SelectedIndexChanged(object sender, EventArgs e)
		{
			if(!ddlFieldMembers.Visible)
				return;
			if(ddlField.SelectedItem.Text == "帮助内容")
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
				if(ddlOperator.Items.FindByText("=") == null)
				{
					// Each insert at Count - 1 goes before the last item, e.g. [A, B] becomes [A,
					// =, B] and then [A, =, >, B]; the FindByText check keeps them from being
					// added twice.
					ddlOperator.Items.Insert(ddlOperator.Items.Count - 1,"=");
					ddlOperator.Items.Insert(ddlOperator.Items.Count - 1,">");
					ddlOperator.Items.Insert(ddlOperator.Items.Count - 1,">=");
					ddlOperator.Items.Insert(ddlOperator.Items.Count - 1,"<");
					ddlOperator.Items.Insert(ddlOperator.Items.Count - 1,"<=");
					ddlOperator.Items.Insert(ddlOperator.Items.Count - 1,"!=");
				}
			}
            SqlCommand sqlcmd = new SqlCommand();
            sqlcmd.Connection = sqlConnection1;
            sqlcmd.CommandText = "select " + ddlField.SelectedItem.Text + " from 系统数据_帮助文件 ";
            if(ddlField.SelectedItem.Text != "帮助内容")
                 sqlcmd.CommandText += " order by " + ddlField.SelectedItem.Text;
            sqlConnection1.Open();
            SqlDataReader sqldreader = sqlcmd.ExecuteReader();
            ddlFieldMembers.Items.Clear();
            while(sqldreader.Read())
            {
                ddlFieldMembers.Items.Add(sqldreader[0].ToString());
            }
            sqldreader.Close();
            sqlConnection1.Close();
			
		}
	}
}
