/*
 * Builds a filter clause for the 基础信息_付款条件 table one condition at a time and returns it to the
 * page that opened it. Each add appends a condition to ViewState["FilterClause"], and
 * txtFilterClause shows the result. The choose button swaps the free-text value box for a list of
 * the field's distinct values. OK test-runs the clause. If it runs, OK stores it in Session as a
 * "Filter" event and closes the window.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using System.Data.SqlClient;

namespace brametra.BaseInfo.FinanceInfo
{
	/// <summary>
	/// payment_filter_frame 的摘要说明。
	/// </summary>
	public class payment_filter_frame : System.Web.UI.Page
	{
		/// <summary>
		/// Shared by the OK handler and the value-list loader, each of which opens and closes it
		/// within one call.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1=
            new System.Data.SqlClient.SqlConnection(
            System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;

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

		private void Page_Load(object sender, System.EventArgs e)
		{
			if( Session["uid"]==null || Session["uid"].ToString() =="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
		
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by sender.ToString(), which yields text such as
			// "ToolbarButton - btnCancel".
			if(sender.ToString() == "ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
				return;
			}

			if(sender.ToString() == "ToolbarButton - btnAdd")
			{
				string strValue;
				if(txtFilterValue.Visible)
				{
					strValue=txtFilterValue.Text.Trim();
				}
				else
				{
					// When the value list is showing, an empty list gives an empty value and so
					// triggers the alert below.
					strValue=ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;
				}

				if(strValue=="")
				{
					JSUtil.Alert(this, new ZenberiaDataBase().Info(1511));
					return;
				}
                // Only the eleven column names of the table are accepted; any other field text
                // reaches the return without changing the clause.
                if( ddlField.SelectedItem.Text == "付款条件编号"|| ddlField.SelectedItem.Text == "付款条件名称"|| ddlField.SelectedItem.Text == "信用天数"|| ddlField.SelectedItem.Text == "优惠天数1"|| ddlField.SelectedItem.Text == "优惠率1"|| ddlField.SelectedItem.Text == "优惠天数2"|| ddlField.SelectedItem.Text == "优惠率2"|| ddlField.SelectedItem.Text == "优惠天数3"|| ddlField.SelectedItem.Text == "优惠率3"|| ddlField.SelectedItem.Text == "优惠天数4"|| ddlField.SelectedItem.Text == "优惠率4" )
				{

					// Single quotes are doubled for the quoted literal, so O'Neil becomes O''Neil;
					// with the 包含 operator, abc becomes %abc%.
					strValue = strValue.Replace("'","''");
					if(ddlOperator.SelectedItem.Text=="包含")
					{
						strValue = "%" + strValue + "%";
					}

					if(!Toolbar1.Items[0].Enabled)
					{
						Toolbar1.Items[0].Enabled = true;
					}

					// For example, an empty clause with field 信用天数 and value 30 yields the
					// connector value, then 信用天数, then the operator value, then '30' and a
					// newline; later adds append further lines.
					ViewState["FilterClause"]=Convert.ToString(ViewState["FilterClause"])+ddlLogic.SelectedItem.Value
					+ddlField.SelectedItem.Text
					+ddlOperator.SelectedItem.Value
					+"'" + strValue + "' \n";

					txtFilterClause.Text=Convert.ToString(ViewState["FilterClause"]);

					// After the first condition the connector list moves off its first entry, so
					// the next condition is joined to this one.
					if(ddlLogic.SelectedIndex==0)
					{
						ddlLogic.SelectedIndex=1;
					}
				}
				return;
			}

			if(sender.ToString() == "ToolbarButton - btnChoose")
			{
				// Items[2] is the choose/edit button, and its text records which value input is
				// showing.
				Microsoft.Web.UI.WebControls.ToolbarButton btnChoose=(Microsoft.Web.UI.WebControls.ToolbarButton)Toolbar1.Items[2];
				if(btnChoose.Text=="选择")
				{
					btnChoose.Text="编辑";
					btnChoose.ImageUrl = "../../images/edit.png" ;
					txtFilterValue.Visible=false;
					ddlFieldMembers.Visible=true;
					// Called directly so the value list is filled for the current field as soon as
					// it appears.
					this.ddlField_SelectedIndexChanged(null,null);
				}
				else
				{
					btnChoose.Text="选择";
					btnChoose.ImageUrl = "../../images/choose.png" ;
					txtFilterValue.Visible=true;
					ddlFieldMembers.Visible=false;
				}
				return;
			}

			if(sender.ToString() == "ToolbarButton - btnClear")
			{
				txtFilterClause.Text="";
				ViewState["FilterClause"]="";
				Toolbar1.Items[0].Enabled=false;
				ddlLogic.SelectedIndex=0;
				return;
			}
	
			if(sender.ToString() == "ToolbarButton - btnOK")
			{
				SqlCommand myCommand = new SqlCommand();
				myCommand.Connection = sqlConnection1;

				myCommand.CommandText="select * from 基础信息_付款条件 where ";
				sqlConnection1.Open();
				SqlDataReader dr;
				try
				{
					// The query runs only to check that the clause executes, and its rows are
					// discarded. A failure is reported with the exception message, and the dialog
					// stays open.
					myCommand.CommandText+=DBUtil.ParameterizeFilter(Convert.ToString(ViewState["FilterClause"]),myCommand);
					dr=myCommand.ExecuteReader();
				}
				catch(Exception eSql)
				{
					JSUtil.Alert(this, new ZenberiaDataBase().Info(1515) + eSql.Message);
					sqlConnection1.Close();
					return;
				}
				dr.Close();
				sqlConnection1.Close();

				// On its next postback payment_main reads these and applies the clause through
				// ShowFilterResult.
				Session.Add("Event","Filter");
				Session.Add("EventArg",Convert.ToString(ViewState["FilterClause"]));
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
				return;
			}
		}

		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(!ddlFieldMembers.Visible)
				return;

			SqlCommand myCommand = new SqlCommand();
			myCommand.Connection = sqlConnection1;

			myCommand.CommandText="select distinct " + ddlField.SelectedItem.Text +" from 基础信息_付款条件 order by " +ddlField.SelectedItem.Text;
			sqlConnection1.Open();
			SqlDataReader dr=myCommand.ExecuteReader();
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
