/*
 * Builds a filter clause one condition at a time in a popup page and returns it to the page that
 * opened it. Each Add click appends a condition made from the logic, field and operator lists and
 * either a typed or a chosen value. The clause text is mirrored in ViewState so it survives
 * postbacks. The Choose button swaps the text box for a list of the field's distinct values, which
 * ddlField_SelectedIndexChanged fills. OK runs the clause once against the table, then stores it
 * in Session and closes the window.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Microsoft.Web.UI.WebControls;


namespace brametra.Production.Order
{
	/// <summary>
	/// public_filter_frame 的摘要说明。
	/// </summary>
	public class public_filter_frame : System.Web.UI.Page
	{
		/// <summary>
		/// Shared by both queries on the page; each one opens it and closes it again before
		/// returning.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.TextBox TextBox2;








		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;

		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;


		#region " 页面载入中初始化界面需要的数据 "
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Runs on every load, before the login check, so the accumulated clause is put back
			// after each postback.
			txtFilterClause.Text=Convert.ToString(ViewState["FilterClause"]);
			if( Session["uid"]==null || Session["uid"].ToString()=="" )
			{
				Response.Redirect(Request.ApplicationPath +"/PleaseLogin.aspx");
				Response.End();
			}

		
		}
		#endregion " 页面载入中初始化界面需要的数据 "

		#region " Web 窗体设计器生成的代码 "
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
			this.ID="public_filter_frame";
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the sender's string form, so each branch depends on the
			// button IDs matching these literals.
			if (sender.ToString()=="ToolbarButton - btnCancel") 
			{
				JSUtil.CloseWindow(this);
				return ;
			}
			else if (sender.ToString()=="ToolbarButton - btnAdd") 
			{
				string theValueToFilter;
				// The value comes from whichever input the Choose button has made visible.
				if(txtFilterValue.Visible)
					theValueToFilter=txtFilterValue.Text.Trim();
				else
					theValueToFilter=ddlFieldMembers.SelectedItem.Value;
				if(theValueToFilter=="")
				{
					JSUtil.Alert(this,"筛选值为空！");
					return;
				}
				// Single quotes are doubled because the value is wrapped in quotes below; for
				// example, O'Brien becomes O''Brien, and with the 包含 operator it becomes
				// %O''Brien%.
				theValueToFilter=theValueToFilter.Replace("'","''");
				if(ddlOperator.SelectedItem.Text=="包含")
				{
					theValueToFilter="%" +theValueToFilter+ "%";
				}
				// The first toolbar item starts usable once the clause holds a condition; btnClear
				// disables it again.
				if(!(this.Toolbar1.Items[0].Enabled))
				{
					this.Toolbar1.Items[0].Enabled=true;
				}
				// One condition per line: the logic value, the field text, the operator value,
				// then the quoted value and a newline.
				txtFilterClause.Text=txtFilterClause.Text+ddlLogic.SelectedItem.Value
					+ddlField.SelectedItem.Text+ddlOperator.SelectedItem.Value;
				txtFilterClause.Text=txtFilterClause.Text +"'"+theValueToFilter + "' \n";
				ViewState["FilterClause"]=txtFilterClause.Text;
				// After the first condition, the logic list moves off index 0 so later conditions
				// get a connective; btnClear resets it to 0.
				if(ddlLogic.SelectedIndex==0)
				{
					ddlLogic.SelectedIndex=1;
				}
				return ;
			}
			else if (sender.ToString()=="ToolbarButton - btnChoose") 
			{
				ToolbarButton theBtnChoose=(ToolbarButton)Toolbar1.Items[2];
				if (theBtnChoose.Text=="选择") 
				{
					theBtnChoose.Text ="编辑";
					theBtnChoose.ImageUrl =  "../../images/edit.png";
					txtFilterValue.Visible =false;
					ddlFieldMembers.Visible =true;
					// The list must be visible before this call, because the handler returns at
					// once while it is hidden.
					ddlField_SelectedIndexChanged(null,null);
				}
				else
				{
					theBtnChoose.Text ="选择";
					theBtnChoose.ImageUrl =  "../../images/choose.png";
					txtFilterValue.Visible =true;
					ddlFieldMembers.Visible =false;
				};
				return ;
			}
			else if(sender.ToString()=="ToolbarButton - btnClear") 
			{
					txtFilterClause.Text="";
					ViewState["FilterClause"]="";
					Toolbar1.Items[0].Enabled=false;
					ddlLogic.SelectedIndex=0;
					return ;
			}
			else if (sender.ToString()=="ToolbarButton - btnOK") 
			{
				SqlCommand SqlComm =new SqlCommand();
				SqlComm.Connection =sqlConnection1;

				SqlComm.CommandText ="select * from 物料档案_基本档案   where ";
				sqlConnection1.Open();
				SqlDataReader sqlDataReader1;
				try
				{
					// The filter text goes after "where", and the command is executed only to see
					// whether it runs; on any error the message is shown and nothing is stored.
					SqlComm.CommandText += DBUtil.ParameterizeFilter(txtFilterClause.Text, SqlComm);
					sqlDataReader1=SqlComm.ExecuteReader();
				}
				catch(Exception ex)
				{
					JSUtil.Alert(this,"筛选字符串格式错误！"+ex.Message);
					sqlConnection1.Close();
					return;
				}
				// The rows are never read, because success alone shows that the clause is usable.
				sqlDataReader1.Close();
				sqlConnection1.Close();

				// The opener picks up the clause through these Session keys and the returnValue
				// set next.
				Session.Add("Event","Filter");
				Session.Add("EventArg",txtFilterClause.Text);
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
			}
		}

		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Does nothing while the free-text box is in use.
			if(!ddlFieldMembers.Visible)
				return;
			SqlCommand SqlComm =new SqlCommand();
			SqlComm.Connection =sqlConnection1;
			SqlComm.CommandText="select distinct " + ddlField.SelectedItem.Text
				+" from 物料档案_基本档案 order by "+ddlField.SelectedItem.Text ;
			sqlConnection1.Open();
			SqlDataReader sqlDataReader1 =SqlComm.ExecuteReader();
			// The list is cleared first, so each field change shows only that field's distinct
			// values, sorted by the query.
			ddlFieldMembers.Items.Clear();
			while(sqlDataReader1.Read()) 
			{
				ddlFieldMembers.Items.Add(sqlDataReader1[0].ToString());
			}
			sqlDataReader1.Close();
			sqlConnection1.Close();
		}
	}
}
