/*
 * A filter-building dialog for the 质量检验_检验内容 table. The user picks a field, an operator and a
 * value, either typed or chosen from that column's distinct values, and Add appends one clause
 * line to txtFilterClause. The clause text is also kept in ViewState so that Page_Load can restore
 * it on each postback. OK first test-runs the clause through DBUtil.ParameterizeFilter, then puts
 * "Filter" and the clause text in Session and closes with the return value "SubmitForm". The one
 * shared connection is opened and closed around each query.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.SessionState;
using System.Web.UI.WebControls;
using System.Data.SqlClient;


using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

using Microsoft.Web.UI.WebControls;//本示例新加的引用

namespace brametra.Quality.Standard
{
	public class testcontent_main_choose_filter_frame : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;

	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Restored before the login check; on the first request ViewState holds nothing and
			// Convert.ToString yields an empty string.
			txtFilterClause.Text=Convert.ToString(ViewState["FilterClause"]);
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
		
			if(!Page.IsPostBack)
			{
				// The first clause needs no connective, so the logic list stays disabled until Add
				// enables it.
				ddlLogic.Enabled=false;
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
		/// <summary>
		/// Shared by both handlers, each of which opens it, reads one result and closes it again.
		/// </summary>
		private System.Data.SqlClient.SqlConnection sqlConnection1 =new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			string strValue="";
			// The clicked button is recognised by the text its ToString returns; at most one of
			// the following checks matches.
			if(sender.ToString()=="ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
			}

			if(sender.ToString()=="ToolbarButton - btnAdd")
			{
				ddlLogic.Enabled=true;
				// The value comes from the text box in typing mode, or from the selected member in
				// pick-list mode.
				if(txtFilterValue.Visible==true)
				{
					strValue=txtFilterValue.Text.Trim();
		
				}
				else
				{
                  if(ddlFieldMembers.SelectedItem!=null)
					  strValue=ddlFieldMembers.SelectedItem.Text.ToString();
				
				}
		        if(strValue=="")
				{
					JSUtil.Alert(this,"筛选值不能为空！");
					return;
				}
				// Single quotes are doubled because the value is placed inside a quoted literal
				// below.
				strValue=strValue.Replace("'","''");

				if(ddlOperator.SelectedItem.Text=="包含")  //把以"包含"操作符的筛选值加上通配符
					strValue="%"+strValue+"%";

				// Clear disables the first toolbar item, and adding a clause enables it again.
				if(Toolbar1.Items[0].Enabled==false)
					Toolbar1.Items[0].Enabled=true;
				// The line is made of the logic value, the field name and the operator value;
				// items added as plain strings have a value equal to their text, such as "=".
				txtFilterClause.Text+=ddlLogic.SelectedItem.Value+ddlField.SelectedItem.Text+ddlOperator.SelectedItem.Value;
				txtFilterClause.Text+="'"+strValue+"' \n";
				ViewState["FilterClause"]=txtFilterClause.Text;

				// After the first clause the connective moves off index 0, and Clear puts it back
				// there.
				if(ddlLogic.SelectedIndex==0)
					ddlLogic.SelectedIndex=1;	
			}

			if(sender.ToString()=="ToolbarButton - btnChoose")
			{
				// Switches between typing mode and pick-list mode, using the button's label to
				// tell which mode is active.
				ToolbarButton currentControl=UIUtil.GetToolbarButtonByID(Toolbar1,"btnChoose");
				if(((ToolbarLabel)currentControl).Text=="选择")
				{
					((ToolbarLabel)currentControl).Text="编辑";
					((ToolbarLabel)currentControl).ImageUrl="../../images/edit.png";
					txtFilterValue.Visible=false;
					ddlFieldMembers.Visible=true;
					// Fills the member list for the current field now that it is visible, since
					// the handler returns early while it is hidden.
					ddlField_SelectedIndexChanged(null,null);
				}
				else
				{
					((ToolbarLabel)currentControl).Text="选择";
					((ToolbarLabel)currentControl).ImageUrl="../../images/choose.png";
					txtFilterValue.Visible=true;
					ddlFieldMembers.Visible=false;
				}
			}

			if(sender.ToString()=="ToolbarButton - btnClear")
			{
				txtFilterClause.Text="";
				// ViewState must be cleared too, or Page_Load would put the old text back on the
				// next postback.
				ViewState["FilterClause"]="";
				Toolbar1.Items[0].Enabled=false;
				ddlLogic.SelectedIndex=0;			
			}

			if(sender.ToString()=="ToolbarButton - btnOK")
			{
				if(txtFilterClause.Text.Trim()=="")
				{
					JSUtil.Alert(this,"筛选字符串不能为空！");
					return;
				}
				SqlCommand myCommand=new SqlCommand();
				myCommand.Connection=sqlConnection1;
				myCommand.CommandText="select * from 质量检验_检验内容 where ";
				// Opened outside the try, so the catch closes it before returning.
				sqlConnection1.Open();
				SqlDataReader myDataReader;
				try
				{
					// Any exception thrown while building or running the query is reported as a
					// format error, and the dialog stays open.
					myCommand.CommandText+=DBUtil.ParameterizeFilter(txtFilterClause.Text,myCommand);
					myDataReader=myCommand.ExecuteReader();
				}
				catch(Exception E1)
				{
				  JSUtil.Alert(this,"筛选字符串格式错误！"+E1.Message);
                  sqlConnection1.Close();
				  return;
				}
                // The reader only serves to check that the clause runs; its rows are never read.
                myDataReader.Close();
			    sqlConnection1.Close();

				// The main page reads these Session keys and applies the filter on its next load.
				Session.Add("Event","Filter");
				Session.Add("EventArg",txtFilterClause.Text);
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
			}

		}

		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// 说明 only offers 包含. Other fields get the full operator list, which is rebuilt only
			// when ">" is missing, so switching between other fields keeps the chosen operator.
			if(ddlField.SelectedItem.Text=="说明")
			{
				ddlOperator.Items.Clear();
				ddlOperator.Items.Add(new ListItem("包含"," like "));  //不可把"like"加上，那样取值的时候会有问题；

			}
			else if(ddlOperator.Items.FindByText(">")==null)
			{
				ddlOperator.Items.Clear();
				ddlOperator.Items.Add("=");
				ddlOperator.Items.Add(">");
				ddlOperator.Items.Add(">=");
				ddlOperator.Items.Add("<");
				ddlOperator.Items.Add("<=");
				ddlOperator.Items.Add("!=");
				ddlOperator.Items.Add(new ListItem("包含"," like "));  //不可把"like"加上，那样取值的时候会有问题；
			}

			if(ddlFieldMembers.Visible==false)
			    return;
			  
			SqlCommand myCommand=new SqlCommand();
			myCommand.Connection=sqlConnection1;

			// Loads the distinct values of the chosen column, ordered only for 检验内容编号.
			myCommand.CommandText="SELECT distinct 质量检验_检验内容."+ddlField.SelectedItem.Text+"";

			myCommand.CommandText+=" from 质量检验_检验内容";

			if(ddlField.SelectedItem.Text=="检验内容编号")
			    myCommand.CommandText+=" order by 检验内容编号";

			sqlConnection1.Open();
			SqlDataReader myDataReader;
			myDataReader=myCommand.ExecuteReader();
			ddlFieldMembers.Items.Clear();
			while(myDataReader.Read())
			{
				ddlFieldMembers.Items.Add(myDataReader[0].ToString());

			}
			myDataReader.Close();

			sqlConnection1.Close();
		}

	}
}
