/*
 * Builds a filter clause one condition at a time from the logic, field, operator and value
 * selections and keeps the accumulated text in txtFilterClause, mirrored in ViewState so it
 * survives postbacks. The value comes either from free text or from a list of the field's distinct
 * values loaded from 物料档案_基本档案, and the Choose button switches between the two. OK runs the clause
 * against the same table to check it, then puts it in Session as "Event"="Filter" and "EventArg",
 * which public_main reads on its next postback to run ShowFilterResult.
 */
using System;
using System.Configuration;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;
using System.Data.Sql;
using Microsoft.Web.UI.WebControls;
namespace brametra.SalesOrder.Order
{
	/// <summary>
	/// public_filter_frame 的摘要说明。
	/// </summary>
	public class public_filter_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		/// <summary>
		/// Shared by the OK check and the field-members lookup; each opens it right before its
		/// query and closes it afterwards.
		/// </summary>
		protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
	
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
			this.ID = "public_filter_frame";
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Reloads the clause from ViewState on every request, so the box shows what Add and
			// Clear last stored; on the first request the entry is null and Convert.ToString gives
			// an empty string.
			this.txtFilterClause.Text=Convert.ToString(ViewState["FilterClause"]);
			if(Session["uid"]==null|| Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the sender's ToString text, which each branch compares
			// with "ToolbarButton - " followed by the button ID.
			if(sender.ToString()=="ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
				return;
			}
			else if(sender.ToString()=="ToolbarButton - btnAdd")
			{
				string szFilterValue;
				// The visible control decides the value source, and the Choose button toggles
				// which one is visible.
				if (txtFilterValue.Visible==true)
				{
					szFilterValue=txtFilterValue.Text.Trim();
				}
				else
				{
					szFilterValue=ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;
				}
				if (szFilterValue=="")
				{	
					JSUtil.Alert(this,"筛选值为空！");
					return;
				}
				//转义单引号
				szFilterValue=szFilterValue.Replace("'","''");
				// With the "包含" operator the value gets wildcards on both sides, so ab becomes
				// %ab%, matching any text containing it.
				if (ddlOperator.SelectedItem.Text=="包含")
				{
					szFilterValue="%"+szFilterValue+"%";
				}
				// Items[0] is disabled by Clear and enabled again once a condition exists.
				if (!Toolbar1.Items[0].Enabled)
				{
					Toolbar1.Items[0].Enabled=true;
				}
				//添加筛选条件子句到txtFilterClause							
				this.txtFilterClause.Text+=ddlLogic.SelectedItem.Value+ddlField.SelectedItem.Text+ddlOperator.SelectedItem.Value;
				// Each condition is the logic value, field text and operator value followed by the
				// quoted value, and it ends with a newline so the box shows one condition per
				// line.
				this.txtFilterClause.Text+="'"+szFilterValue+"' \n";
				ViewState["FilterClause"]=this.txtFilterClause.Text;
				// Once the first condition is added, the logic list moves off its first entry so
				// later conditions get a connective; Clear moves it back.
				if (ddlLogic.SelectedIndex==0)
				{
					ddlLogic.SelectedIndex=1;
				}
			}
			else if((string)sender.ToString()=="ToolbarButton - btnChoose")
			{
				ToolbarButton button=(ToolbarButton)Toolbar1.Items[2];
				if (button.Text=="选择")
				{	//此时给出供选择的列表
					button.Text="编辑";
					button.ImageUrl="../../images/edit.png";
					//添加搜索列表和显示按钮
					txtFilterValue.Visible=false;
					// Must be made visible before the call below, because
					// ddlField_SelectedIndexChanged returns at once while this list is hidden.
					ddlFieldMembers.Visible=true;

					//改变ddlFieldMembers
					ddlField_SelectedIndexChanged(null,null);
				}
				else
				{
					button.Text="选择";
					button.ImageUrl="../../images/choose.png";
					//删除搜索列表和显示按钮
					txtFilterValue.Visible=true;
					ddlFieldMembers.Visible=false;
				}
			}
			else if(sender.ToString()=="ToolbarButton - btnClear")
			{
				//清除筛选字符串
				txtFilterClause.Text="";
				ViewState["FilterClause"]="";
				// Resets the state as it was before the first condition was added.
				Toolbar1.Items[0].Enabled=false;
				ddlLogic.SelectedIndex=0;
			}
			else if(sender.ToString()=="ToolbarButton - btnOK")
			{
				SqlCommand cmd=new SqlCommand();
				cmd.Connection=sqlConnection1;
				cmd.CommandText="select * from 物料档案_基本档案   where ";
				sqlConnection1.Open();
				SqlDataReader dr;
				try
				{
					// The query's result is not used; executing it only checks that the clause is
					// valid SQL, and any exception is shown with its message before the page
					// returns.
					cmd.CommandText+=DBUtil.ParameterizeFilter(txtFilterClause.Text,cmd);
					dr=cmd.ExecuteReader();
				}
				catch(Exception ex)
				{
					JSUtil.Alert(this,"筛选字符串格式错误！"+ex.Message);
					sqlConnection1.Close();
					return;
				}
				dr.Close();
				sqlConnection1.Close();
				// public_main's Page_Load switches on "Event" and passes "EventArg" to
				// DBUtil.ParameterizeFilter, so both keys must be set before the dialog returns.
				Session.Add("Event","Filter");
				Session.Add("EventArg",txtFilterClause.Text);
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
			}
		}

		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (!ddlFieldMembers.Visible)
			{
				return;
			}
			
			SqlCommand cmd=new SqlCommand();
			cmd.Connection=sqlConnection1;
			// The field name is bracketed with any ] doubled, so a name a]b becomes [a]]b].
			string szField="["+ddlField.SelectedItem.Text.Replace("]","]]")+"]";
			cmd.CommandText="select distinct "+szField+" from 物料档案_基本档案 order by "+szField;
			sqlConnection1.Open();
			SqlDataReader dr=cmd.ExecuteReader();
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
