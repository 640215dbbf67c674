/*
 * Builds a WHERE clause for the bank-account table one condition at a time and hands it to the
 * main list page. Each Add appends "logic field operator 'value'" to the clause kept in
 * ViewState["FilterClause"], so the text survives postbacks, and Clear empties it. Choose/Edit
 * swaps free-text input for a drop-down that ddlField_SelectedIndexChanged fills with the field's
 * distinct values. OK test-runs the clause against the table. If the clause runs, OK stores
 * Event=Filter and EventArg=clause in Session and closes the dialog.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using System.Data.SqlClient;
using System.Text;

namespace brametra.BaseInfo.FinanceInfo
{
	/// <summary>
	/// Bank_filter_frame 的摘要说明。
	/// </summary>
	public class bank_filter_frame : System.Web.UI.Page
	{

		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;

		protected System.Data.SqlClient.SqlConnection sqlConnection1;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// A request with no logged-in uid is sent to the login page before any database work.
			if ((Session["uid"] == null) || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}

			// InitializeComponent creates the connection without a string, so it is set here on
			// every request before any handler opens it.
			sqlConnection1.ConnectionString=System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];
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
			this.sqlConnection1=new System.Data.SqlClient.SqlConnection();
			this.Toolbar1.ButtonClick+=new System.EventHandler(this.Toolbar1_ButtonClick);
			this.ddlField.SelectedIndexChanged+=new System.EventHandler(this.ddlField_SelectedIndexChanged);
			this.Load+=new System.EventHandler(this.Page_Load);
		}

		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the ToolbarButton's ToString text, so renaming a button ID
			// breaks the match.
			if(sender.ToString()=="ToolbarButton - btnCancel")//取消
			{
				JSUtil.CloseWindow(this);
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnAdd")//添加
			{
				string sTempStr;

				// The value comes from whichever input is visible: the text box, or the selected
				// member, which gives an empty string if nothing is selected.
				if(this.txtFilterValue.Visible)
					sTempStr=txtFilterValue.Text.Trim();
				else
					sTempStr=ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;

				// An empty value is rejected with the text of message 1511, and no condition is
				// added.
				if(sTempStr=="")
				{
					JSUtil.Alert(this,new ZenberiaDataBase().Info(1511));
					return;
				}
                // Only these four field names are handled; any other field choice falls through,
                // and Add changes nothing.
                if (((ddlField.SelectedItem.Text == "银行编号") || (ddlField.SelectedItem.Text == "开户银行") || (ddlField.SelectedItem.Text == "银行帐号") || (ddlField.SelectedItem.Text == "开关")))
				{
					// Single quotes are doubled so the value stays inside its SQL literal. With
					// the contains operator (包含), the value is wrapped for LIKE, so ab becomes
					// %ab%.
					sTempStr=sTempStr.Replace("'","''");
					if(ddlOperator.SelectedItem.Text=="包含")
						sTempStr="%"+sTempStr+"%";

					// Items[0] is enabled once a condition exists, and Clear disables it again.
					if(!Toolbar1.Items[0].Enabled)
						Toolbar1.Items[0].Enabled=true;
					// The clause is the saved clause, then the logic value, the field name and the
					// operator value, followed by the quoted value and a newline.
					txtFilterClause.Text=Convert.ToString(ViewState["FilterClause"])+ddlLogic.SelectedItem.Value+ddlField.SelectedItem.Text+ddlOperator.SelectedItem.Value;
					txtFilterClause.Text=txtFilterClause.Text+"'"+sTempStr+"' \n";
					// strRp is a new field on each request, so it holds only this clause. Quoted
					// 'True' and 'False' become 1 and 0 so that bit values compare as numbers.
					strRp.Append(txtFilterClause.Text);
                    strRp.Replace("'True'", "1");
                    strRp.Replace("'False'", "0");
					txtFilterClause.Text = strRp.ToString();
					ViewState["FilterClause"]=txtFilterClause.Text;
					// After the first condition, the logic list moves from index 0 to 1 so that
					// later conditions get a connector; Clear sets it back to 0.
					if(ddlLogic.SelectedIndex==0)
						ddlLogic.SelectedIndex=1;
				}

					
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnChoose")//选择/编辑
			{
				// Items[2] is the Choose/Edit button, and its current text tells which input mode
				// is active.
				Microsoft.Web.UI.WebControls.ToolbarButton btnButton=(Microsoft.Web.UI.WebControls.ToolbarButton)Toolbar1.Items[2];
				if(btnButton.Text=="选择")
				{
					btnButton.Text="编辑";
					btnButton.ImageUrl="../../images/edit.png";
					this.txtFilterValue.Visible=false;
					this.ddlFieldMembers.Visible=true;
					// Called directly with nulls to fill the member list for the current field now
					// that the list is visible.
					ddlField_SelectedIndexChanged(null,null);
				}
				else
				{
					btnButton.Text="选择";
					btnButton.ImageUrl="../../images/choose.png";
					this.txtFilterValue.Visible=true;
					this.ddlFieldMembers.Visible=false;
				}
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnClear")//清空
			{
				this.txtFilterClause.Text="";
				ViewState["FilterClause"]="";
				Toolbar1.Items[0].Enabled=false;
				ddlLogic.SelectedIndex=0;
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnOK")//确定
			{
				// Reloaded from ViewState so the query uses the clause built by Add, not edits
				// typed into the text box.
				this.txtFilterClause.Text=Convert.ToString(ViewState["FilterClause"]);
                SqlCommand dcmd = new SqlCommand();
                dcmd.Connection = sqlConnection1;
                //先查询一下，确保表达式是正确的
                dcmd.CommandText = "select * from 基础信息_开户银行 where " + this.txtFilterClause.Text;	
                this.sqlConnection1.Open();
				SqlDataReader dreader;
				try
				{
					// The reader only checks that the clause parses and runs. On failure, the text
					// of message 1515 and the SQL error are shown, and the dialog stays open.
					dreader=dcmd.ExecuteReader();
				}
				catch(Exception err)
				{
					JSUtil.Alert(this,new ZenberiaDataBase().Info(1515)+err.Message);
					sqlConnection1.Close();
					return;
				}
				dreader.Close();
				sqlConnection1.Close();
				// The main page reads these values on its next postback, which the returnValue
				// "SubmitForm" triggers.
				Session.Add("Event","Filter");
				Session.Add("EventArg",this.txtFilterClause.Text);
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
				return;
			}
		}

		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// In text mode, field changes do nothing here.
			if(!this.ddlFieldMembers.Visible)
				return;
            SqlCommand dcmd = new SqlCommand();
            dcmd.Connection = sqlConnection1;
            // The selected field's text serves as both column and sort key, and each distinct
            // value becomes one item.
            dcmd.CommandText = "select distinct " + this.ddlField.SelectedItem.Text + " from 基础信息_开户银行 order by " + this.ddlField.SelectedItem.Text;
			this.sqlConnection1.Open();
			SqlDataReader dreader=dcmd.ExecuteReader();
			this.ddlFieldMembers.Items.Clear();
			while(dreader.Read())
			{
				ddlFieldMembers.Items.Add(dreader[0].ToString());
			}
			dreader.Close();
			sqlConnection1.Close();
		}

		protected System.Text.StringBuilder strRp = new System.Text.StringBuilder();
	}
}
