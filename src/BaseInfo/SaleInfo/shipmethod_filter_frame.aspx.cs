/*
 * Filter dialog for the 基础信息_发运方式 table, driven by toolbar clicks: the user adds conditions built
 * from a field, operator, logic word and value, which pile up as text in
 * ViewState["FilterClause"]. OK test-runs the clause against the table and passes it to the opener
 * through Session. Clear resets the clause. Choose mode swaps the value text box for a dropdown
 * holding the chosen field's distinct values.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Configuration;

namespace brametra.BaseInfo.SaleInfo
{
	public class shipmethod_filter_frame : System.Web.UI.Page
	{
		/// <summary>
		/// One connection serves both database handlers; each opens and closes it within its own
		/// call.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			///检查有否登陆
			if (Session["uid"]==null||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				// Ends the response so nothing after the redirect runs for a user who is not
				// logged in.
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

		/// <summary>
		/// Each branch matches the sender's string form against a fixed text naming one button.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			//cancel
			if(sender.ToString()=="ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
				return;
			}

			//add
			if(sender.ToString()=="ToolbarButton - btnAdd")
			{
				string strFilterValue;
				// Which input is visible decides the value source: the text box in edit mode, or
				// the members dropdown in choose mode, where no selection counts as empty.
				if(txtFilterValue.Visible==true)   
					strFilterValue=txtFilterValue.Text.Trim();
				else
					strFilterValue=ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;

				if(strFilterValue=="")
				{
					JSUtil.Alert(this,"筛选值为空！");
					return;
				}
				//过滤符 ' 另外处理
				strFilterValue=strFilterValue.Replace("'","''");

				// Quotes were doubled above so the value stays inside its literal; the 包含 operator
				// then wraps it in wildcards, so abc becomes %abc%.
				if(ddlOperator.SelectedItem.Text=="包含")  
					strFilterValue="%"+strFilterValue+"%";
            
				//当tip增加一个字符后，disabled属性已不起作用，将不可用变成可用
				if(Toolbar1.Items[0].Enabled==false)    Toolbar1.Items[0].Enabled =true;

				// Each add appends logic value, field name and operator value, then the quoted
				// value and a newline.
				ViewState["FilterClause"]=ViewState["FilterClause"]+ddlLogic.SelectedItem.Value+ddlField.SelectedItem.Text+ddlOperator.SelectedItem.Value;
				ViewState["FilterClause"]=ViewState["FilterClause"]+"'"+strFilterValue+"' \n";
				txtFilterClause.Text=(string)ViewState["FilterClause"];

				// After the first condition the logic list moves from index 0 to index 1, so later
				// conditions use that entry; Clear sets it back to 0.
				if(ddlLogic.SelectedIndex==0)
				{
					ddlLogic.SelectedIndex=1;
				}
				return;
			}
				//select
			if(sender.ToString()=="ToolbarButton - btnChoose")
			{
				// Items[2] is the choose button; its text toggles between 选择 and 编辑.
				Microsoft.Web.UI.WebControls.ToolbarButton tempButton=(Microsoft.Web.UI.WebControls.ToolbarButton)Toolbar1.Items[2];
				if(tempButton.Text=="选择")
				{
					tempButton.Text="编辑";
					tempButton.ImageUrl="../../images/edit.png";
					txtFilterValue.Visible=false;
					ddlFieldMembers.Visible=true;
					// Refills the members dropdown at once, now that it is visible.
					ddlField_SelectedIndexChanged(null,null);
				}
				else
				{
					tempButton.Text="选择";
					tempButton.ImageUrl="../../images/choose.png";
					txtFilterValue.Visible=true;
					ddlFieldMembers.Visible=false;
				}

				return;
			}
				//clear
			if(sender.ToString()=="ToolbarButton - btnClear")
			{
				txtFilterClause.Text="";
				ViewState["FilterClause"]="";
            //当tip清空后，disabled属性已不起作用，将可用变成不可用
				Toolbar1.Items[0].Enabled=false;

				ddlLogic.SelectedIndex=0;

				return;
			}
				//OK
			if(sender.ToString()=="ToolbarButton - btnOK")
			{
				SqlCommand myCommand=new SqlCommand();
				myCommand.Connection=sqlConnection1;                    
				string strFilterClause=(string)ViewState["FilterClause"];
				myCommand.CommandText=" select * from 基础信息_发运方式 "+" where ";
				
				sqlConnection1.Open();
				SqlDataReader myReader;
				try
				{
					// A clause that fails to parameterize or execute is reported and the dialog
					// stays open; on success the rows are discarded, since the run only tests the
					// clause.
					myCommand.CommandText+=DBUtil.ParameterizeFilter(strFilterClause,myCommand);
					myReader=myCommand.ExecuteReader();
				}
				catch(Exception ex)
				{
					JSUtil.Alert(this,"筛选字符串格式错误！"+ex.Message);
					sqlConnection1.Close();
					return;
				}
				myReader.Close();
				sqlConnection1.Close();

				// The opener receives the raw clause text, not the parameterized form.
				Session.Add("Event","Filter");
				Session.Add("EventArg",strFilterClause);

				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);				
			}
		}

		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Members load only in choose mode.
			if(!ddlFieldMembers.Visible)    return;

			// Brackets with doubled ] keep the field one identifier, e.g. a]b becomes [a]]b].
			string strField="["+ddlField.SelectedItem.Text.Replace("]","]]")+"]";
			SqlCommand myCommand=new SqlCommand();
			myCommand.Connection=sqlConnection1;                    
			myCommand.CommandText="select distinct "+strField+" from 基础信息_发运方式"+"  order by "+strField;
			sqlConnection1.Open();
			SqlDataReader myReader=myCommand.ExecuteReader();
			// Old members are cleared so values from a previous field don't remain.
			ddlFieldMembers.Items.Clear();
			while(myReader.Read())
			{
				ddlFieldMembers.Items.Add(myReader[0].ToString());
			}
			myReader.Close();
			sqlConnection1.Close();
		}
	}
}
