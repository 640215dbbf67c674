/*
 * A pop-up page for building a filter clause on table 质量检验_检验水平 one condition at a time,
 * test-running it, and handing it back to the opener. Page_Load restores the clause from view
 * state and sends visitors without a session uid to the login page. The toolbar handler dispatches
 * on the clicked button. Add appends a condition. Choose toggles between free-text entry and a
 * dropdown of existing values. Clear resets the clause. OK runs a trial query, then returns the
 * clause through session. ddlField_SelectedIndexChanged refills the value dropdown, but only while
 * it is visible.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Microsoft.Web.UI.WebControls;

namespace brametra.Quality.Standard
{
	public class teststandard_main_choose_filter_frame : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		/// <summary>
		/// Both handlers share this connection, opening it before their query and closing it
		/// afterwards.
		/// </summary>
		private SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
	

		private void Page_Load(object sender, System.EventArgs e)
		{
			// The clause is rebuilt from view state on every load so that text added on earlier
			// postbacks survives; a missing entry converts to an empty string.
			txtFilterClause.Text = Convert.ToString(ViewState["FilterClause"]);
			//判断用户是否已经登录
			if(Session["uid"]==null || Session["uid"].ToString()=="")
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
			// Buttons are identified by the string "ToolbarButton - " followed by their id, and
			// each block below tests for one id.
			if (sender.ToString() == "ToolbarButton - btnCancel")//取消操作
			{
				JSUtil.CloseWindow(this);
			}
			

			if (sender.ToString() == "ToolbarButton - btnAdd")//增加
			{
				string strAdd ;
				// The value comes from whichever input the choose button currently shows.
				if(txtFilterValue.Visible == true)
				{
					strAdd =txtFilterValue.Text.Trim();
				}
				else
				{
					strAdd= ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;
				}
				if(strAdd =="")
				{
					JSUtil.Alert(this,"筛选值不能为空");
					return;
				}
				// Single quotes are doubled so the value fits inside the quoted literal appended
				// below, e.g. O'Neil becomes O''Neil.
				strAdd = strAdd.Replace ("'","''");
				// For 包含 the value is wrapped in wildcards, e.g. abc becomes %abc%.
				if(ddlOperator.SelectedItem.Text == "包含")
				{
					strAdd="%"+strAdd+"%";
				}
				// Clear disables Items[0]; it is re-enabled once a condition exists.
				if (Toolbar1.Items[0].Enabled==false)
				{
					Toolbar1.Items[0].Enabled=true;
				}
				// Each condition is the logic value, field name, operator value and quoted value,
				// ending with a space and newline.
				txtFilterClause.Text = txtFilterClause.Text + ddlLogic.SelectedItem.Value + ddlField.SelectedItem.Text + ddlOperator.SelectedItem.Value;
				txtFilterClause.Text = txtFilterClause.Text + "'"+strAdd+"' \n";
				ViewState["FilterClause"] = txtFilterClause.Text;
				// After the first condition, the logic list moves off index 0 so that later
				// conditions carry a connective; clear sets it back to 0.
				if(ddlLogic.SelectedIndex == 0)
				{
					ddlLogic.SelectedIndex = 1;
				}
			}


			if (sender.ToString() == "ToolbarButton - btnChoose")//选择记录
			{
				Microsoft.Web.UI.WebControls.ToolbarButton btnChoose = (Microsoft.Web.UI.WebControls.ToolbarButton)Toolbar1.Items[2];
				
				if(btnChoose.Text =="选择")
				{
					btnChoose.Text = "编辑";
					btnChoose.ImageUrl = "../../images/edit.png";
					txtFilterValue.Visible = false;
					ddlFieldMembers.Visible = true;

					// This is called only after the dropdown is made visible, because the handler
					// returns early while it is hidden.
					ddlField_SelectedIndexChanged(null,null);
				}
				else
				{
					btnChoose.Text = "选择";
					btnChoose.ImageUrl = "../../images/choose.png";
					txtFilterValue.Visible = true;
					ddlFieldMembers.Visible = false;
				}
			}
			
			
			if (sender.ToString() == "ToolbarButton - btnClear") //清除
			{
				txtFilterClause.Text ="";
				ViewState["FilterClause"] = "";
				Toolbar1.Items[0].Enabled=false;
				ddlLogic.SelectedIndex = 0;
			}


			if (sender.ToString() == "ToolbarButton - btnOK") //确定
			{
				if(txtFilterClause.Text.Trim()=="")
				{
					JSUtil.Alert(this, "筛选字符串不能为空！");
					return;
				}		
				SqlCommand sqlCommand1 = new SqlCommand();
				sqlCommand1.Connection = sqlConnection1;
				sqlCommand1.CommandText = "select * from 质量检验_检验水平 where ";
				sqlConnection1.Open();
				SqlDataReader reader ;
				try
				{
					// The built clause follows "where"; the reader is closed without reading rows,
					// so this only checks that the query executes.
					sqlCommand1.CommandText += DBUtil.ParameterizeFilter(txtFilterClause.Text, sqlCommand1);
					reader = sqlCommand1.ExecuteReader();
				}
				catch(Exception ex)
				{
					string strMsg = "筛选字符串格式错误！" +ex.Message;
					JSUtil.Alert(this, strMsg);
					sqlConnection1.Close();
					return;
				}
				reader.Close();
				sqlConnection1.Close();
				Session.Add("Event","Filter");
				Session.Add("EventArg",txtFilterClause.Text);
				JSUtil.ExecuteBlock(this , "window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this); 
			}
		}
		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (!ddlFieldMembers.Visible) return;
			SqlCommand sqlCommand1 = new SqlCommand();

			sqlCommand1.Connection = sqlConnection1;
			SqlDataReader reader ;
			string[] allFields = (string[])Session["AllFields"];
			// Rows are distinct across all session-listed columns, so one field value can appear
			// several times.
			sqlCommand1.CommandText="SELECT distinct 质量检验_检验水平."+allFields[0] ;
			for(int i = 1; i<=allFields.GetUpperBound(0);i++)
			{
				sqlCommand1.CommandText=sqlCommand1.CommandText+",质量检验_检验水平."+allFields[i] ;
			}
			sqlCommand1.CommandText+=" from 质量检验_检验水平" ;
			
			sqlCommand1.CommandText=sqlCommand1.CommandText+" order by 质量检验_检验水平."+ddlField.SelectedItem.Text;

			sqlConnection1.Open();
			reader = sqlCommand1.ExecuteReader();
			ddlFieldMembers.Items.Clear();
			while(reader.Read())
			{
				string strMember = reader[ddlField.SelectedItem.Text].ToString();
				// Duplicates are skipped, e.g. two rows sharing a value yield one item.
				if(ddlFieldMembers.Items.FindByText(strMember) == null)
				{
					ddlFieldMembers.Items.Add(strMember);
				}
			}
			reader.Close();
			sqlConnection1.Close();
		}
	}
}
