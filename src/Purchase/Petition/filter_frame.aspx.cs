/*
 * A dialog that builds a filter clause for the 采购进货_请购主表 table, one condition at a time. Each Add
 * appends logic, field, operator and a quoted value to txtFilterClause. The text box is mirrored
 * in view state so it survives postbacks. OK runs the clause once as a test query. If it executes,
 * the clause goes back through Session["Event"]="Filter" and Session["EventArg"], and the dialog
 * returns "SubmitForm" to the opener. Choose switches value entry between a free-text box and a
 * drop-down of the column's distinct values.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Microsoft.Web.UI.WebControls;

namespace brametra.Purchase.Petition
{
	public class filter_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		protected System.Web.UI.HtmlControls.HtmlForm techedit_c_txtDbl_filter_frame;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
	
		private void Page_Load(object sender, System.EventArgs e)
		{
            // The clause is restored from view state before the login check. Convert.ToString
            // turns a missing entry into an empty string.
            this.txtFilterClause.Text=Convert.ToString(ViewState["FilterClause"]);
            if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect (Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}	
	}

		protected override void OnInit( System.EventArgs e )
		{

			InitializeComponent();
			base.OnInit( e );
		}

		private void InitializeComponent()
		{this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
this.ddlField.SelectedIndexChanged += new System.EventHandler(this.ddlField_SelectedIndexChanged);
this.Load += new System.EventHandler(this.Page_Load);

		}

		private void Toolbar1_ButtonClick (object sender, System.EventArgs e)
		{
			if (sender.ToString()=="ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
				return;
			}//取消
			if (sender.ToString()=="ToolbarButton - btnAdd")
			{
				string sSearchValue;
				if(this.txtFilterValue.Visible==true)
				{
					sSearchValue=this.txtFilterValue.Text.Trim();
				}
				else
				{
					// In list mode, a drop-down with no selected item gives an empty value, which
					// the check below rejects.
					sSearchValue=this.ddlFieldMembers.SelectedItem == null ? "" : this.ddlFieldMembers.SelectedItem.Value;
				}
				if(sSearchValue=="")
				{
					JSUtil.Alert(this,"筛选字段的值不能为空!");
					return;
				}
				// Conditions are built only for these four field captions. Any other selected
				// field is ignored without a message.
				if(ddlField.SelectedItem.Text=="请购单号" || ddlField.SelectedItem.Text=="请购日期" || ddlField.SelectedItem.Text=="请购人"|| ddlField.SelectedItem.Text=="部门编号")
				{
					// Doubling single quotes keeps the value inside one SQL string literal: O'Neil
					// becomes 'O''Neil'.
					sSearchValue=sSearchValue.Replace("'","''");
					if(this.ddlOperator.SelectedItem.Text=="包含")
						sSearchValue="%"+sSearchValue+"%";
					if((bool)Toolbar1.Items[0].Enabled==false)
						Toolbar1.Items[0].Enabled=true;
					// Logic, field and operator values are joined with no spacing added here. Any
					// separators have to come from the list items' own values. Each condition ends
					// with a newline, so the clause holds one condition per line.
					this.txtFilterClause.Text+=this.ddlLogic.SelectedItem.Value + this.ddlField.SelectedItem.Value+this.ddlOperator.SelectedItem.Value;
					this.txtFilterClause.Text+="'"+ sSearchValue + "' \n";
					ViewState["FilterClause"]=this.txtFilterClause.Text;
					// Clear resets the logic list to index 0. After the first condition it moves
					// to index 1, so later conditions start with a connector.
					if(this.ddlLogic.SelectedIndex==0)
						this.ddlLogic.SelectedIndex=1;
				}
			}//增加
			if (sender.ToString()=="ToolbarButton - btnChoose")
			{
				// The Choose button is taken by position (item 2), not by ID.
				ToolbarButton btnChoose=(ToolbarButton)Toolbar1.Items[2];
				if(btnChoose.Text=="选择")
				{
					btnChoose.Text="编辑";
					btnChoose.ImageUrl="../../images/edit.png";
					this.txtFilterValue.Visible=false;
					this.ddlFieldMembers.Visible=true;
					// Called directly because the handler returns early while the member list is
					// hidden. Now that the list is visible, it fills the list for the current
					// field.
					ddlField_SelectedIndexChanged(null,(EventArgs)null);
				}
				else
				{
					btnChoose.Text="选择";
					btnChoose.ImageUrl="../../images/choose.png";
					this.txtFilterValue.Visible=true;
					this.ddlFieldMembers.Visible=false;
				}
			}//选择
			if (sender.ToString()=="ToolbarButton - btnClear")
			{
				this.txtFilterClause.Text="";
				ViewState["FilterClause"]="";
				// Toolbar item 0 is disabled while the clause is empty; Add enables it again.
				Toolbar1.Items[0].Enabled=false;
				this.ddlLogic.SelectedIndex=0;
			}//清除
			if (sender.ToString()=="ToolbarButton - btnOK")
			{
				SqlCommand theCommand=new SqlCommand();
				theCommand.Connection=this.sqlConnection1;
				// The clause text is appended to the WHERE keyword as it stands, including any
				// edits typed into the text box.
				theCommand.CommandText="select * from 采购进货_请购主表  where " + this.txtFilterClause.Text;
				this.sqlConnection1.Open();
				SqlDataReader theReader;
				try
				{
  					// Executing the query is the format check. A SQL error is caught, reported,
  					// and the connection is closed before returning.
  					theReader=theCommand.ExecuteReader();
				}
				catch
				{
					JSUtil.Alert(this,"筛选字符串格式错误！");
					this.sqlConnection1.Close();
					return;
				}
				theReader.Close();
				this.sqlConnection1.Close();
				// The clause reaches the opener through session, not through the dialog's return
				// value.
				Session.Add("Event","Filter");
				Session.Add("EventArg",this.txtFilterClause.Text);
				// "SubmitForm" is the value the opener's showModalDialog script checks before
				// posting its form back.
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
			}//确定
						
		}

		/// <summary>
		/// Fills the member list only while it is visible, both on field change and after Choose.
		/// </summary>
		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(this.ddlFieldMembers.Visible==false)
				return;
			// The field caption, not its value, names the column. Brackets quote it, and a closing
			// bracket is doubled: a]b becomes [a]]b].
			string sColumn="["+this.ddlField.SelectedItem.Text.Replace("]","]]")+"]";
			SqlCommand theCommand=new SqlCommand();
			theCommand.Connection=this.sqlConnection1;
			// Distinct values come back sorted by the same column, and each one becomes a list
			// item with matching text and value.
			theCommand.CommandText="select distinct "+sColumn+ " from 采购进货_请购主表 order by "+sColumn;
			this.sqlConnection1.Open();
			SqlDataReader theReader;
			theReader=theCommand.ExecuteReader();
			this.ddlFieldMembers.Items.Clear();
			while(theReader.Read())
			{
				this.ddlFieldMembers.Items.Add(theReader[0].ToString());
			}
			theReader.Close();
			this.sqlConnection1.Close();
		}
	}
}
