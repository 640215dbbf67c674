/*
 * Builds a filter clause for the 物料档案_设计分类 table, one condition at a time, and tests it before
 * handing it back. Each Add appends a connective, the field, an operator and a quoted value to
 * txtFilterClause, and the growing text is kept across postbacks in ViewState["FilterClause"]. The
 * value comes from the free-text box or from ddlFieldMembers; btnChoose switches between them and
 * fills the list with the field's distinct values. OK runs the clause through
 * DBUtil.ParameterizeFilter against the table, and only if that query executes does it store Event
 * "Filter" and the clause in Session and close the window.
 */
using System;
using System.Data.SqlClient;
using System.Configuration;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.BaseInfo.ProductInfo
{
	/// <summary>
	/// designclassify_filter_frame 的摘要说明。
	/// </summary>
	public class designclassify_filter_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Restores the clause on every load, so conditions added in earlier postbacks stay in
			// the box; btnClear empties both this text and the ViewState entry.
			this.txtFilterClause.Text = Convert.ToString(ViewState["FilterClause"]);
			if ( Session["uid"]==null || Session["uid"].ToString() == "")
			{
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
			this.ID = "designclassify_filter_frame";
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the sender's ToString text, such as "ToolbarButton -
			// btnAdd", so a renamed button ID no longer reaches its branch.
			if (sender.ToString() == "ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
				return;
			}
			if (sender.ToString() == "ToolbarButton - btnAdd")
			{
				string strFilterValue;
				// The value source follows whichever input btnChoose has made visible; an empty
				// value shows message 1511 and adds nothing.
				if (this.txtFilterValue.Visible)
					strFilterValue = this.txtFilterValue.Text.Trim();
				else
					strFilterValue = this.ddlFieldMembers.SelectedItem == null ? "" : this.ddlFieldMembers.SelectedItem.Value;
				if ( strFilterValue == "")
				{
					JSUtil.Alert(this, new ZenberiaDataBase().Info(1511));
					return;			
				}

				//保存新输入的Filter Clause
				if (this.ddlField.SelectedItem.Text == "设计分类")
				{
					// Doubling single quotes keeps the value inside its literal: O'Neil becomes
					// 'O''Neil'.
					strFilterValue = strFilterValue.Replace("'","''");
					if (this.ddlOperator.SelectedItem.Text == "包含")
						strFilterValue = "%" + strFilterValue + "%";
					// Items[0] is enabled once a condition exists; btnClear disables it again.
					if ( this.Toolbar1.Items[0].Enabled == false)
						this.Toolbar1.Items[0].Enabled = true;
					// Only the field 设计分类 appends anything; for any other selected field Add
					// returns without changing the clause.
					this.txtFilterClause.Text += this.ddlLogic.SelectedItem.Value
						+ this.ddlField.SelectedItem.Text
						+ this.ddlOperator.SelectedItem.Value;
					this.txtFilterClause.Text += "'" + strFilterValue + "' " + "\n";
					ViewState["FilterClause"] = this.txtFilterClause.Text;
					// After the first condition, ddlLogic moves from index 0 to 1 so later
					// conditions get a connective; btnClear resets it to 0.
					if (this.ddlLogic.SelectedIndex == 0)//添加第一个约束项
						this.ddlLogic.SelectedIndex = 1;
				}
				return;
			}  //添加条件

			if (sender.ToString() == "ToolbarButton - btnChoose")
			{
				// The caption of Items[2], 选择 or 编辑, is the only record of which input mode is
				// active.
				Microsoft.Web.UI.WebControls.ToolbarButton toolbarLabel1 = 
					(Microsoft.Web.UI.WebControls.ToolbarButton) this.Toolbar1.Items[2];
				if (((Microsoft.Web.UI.WebControls.ToolbarLabel)toolbarLabel1).Text == "选择")
				{
					((Microsoft.Web.UI.WebControls.ToolbarLabel)toolbarLabel1).Text = "编辑";
					((Microsoft.Web.UI.WebControls.ToolbarLabel)toolbarLabel1).ImageUrl = "../../images/edit.png";
					this.txtFilterValue.Visible = false;
					this.ddlFieldMembers.Visible = true;
					// Called directly so the member list is filled for the current field as soon
					// as it becomes visible.
					this.ddlField_SelectedIndexChanged(null,null);
				}
				else
				{
					((Microsoft.Web.UI.WebControls.ToolbarLabel)toolbarLabel1).Text= "选择";
					((Microsoft.Web.UI.WebControls.ToolbarLabel)toolbarLabel1).ImageUrl = "../../images/choose.png";
					this.txtFilterValue.Visible = true;
					this.ddlFieldMembers.Visible = false;
				}

				return;
			}  //编辑或选择

			if (sender.ToString() == "ToolbarButton - btnClear")
			{
				this.txtFilterClause.Text = "";
				ViewState["FilterClause"] = "";
				this.Toolbar1.Items[0].Enabled = false;
				this.ddlLogic.SelectedIndex = 0;
				return;
			}  //清空条件

			if (sender.ToString() == "ToolbarButton - btnOK")
			{
				/* 判断筛选字符串格式是否正确 */
				SqlCommand MyCommand = new SqlCommand();
				MyCommand.Connection = this.sqlConnection1;
				MyCommand.CommandText = "select * from 物料档案_设计分类 where ";
				this.sqlConnection1.Open();

				SqlDataReader dreader;
				try
				{
					// ParameterizeFilter appends to CommandText and may add parameters to
					// MyCommand; a failure here or in ExecuteReader shows the error and closes the
					// connection.
					MyCommand.CommandText+=DBUtil.ParameterizeFilter(this.txtFilterClause.Text,MyCommand);
					dreader = MyCommand.ExecuteReader();
				}
				catch (Exception error)
				{
					JSUtil.Alert(this,"筛选字符串格式错误！" + error.Message);
					this.sqlConnection1.Close();
					return;
				}
				// The reader is opened only to prove the clause executes; no rows are read.
				dreader.Close();
				this.sqlConnection1.Close();
				/* 判断筛选字符串格式是否正确 */
			    
				Session.Add("Event","Filter");
				Session.Add("EventArg",this.txtFilterClause.Text);
				JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
			}  //按所选条件筛选
		}

		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Nothing is queried while the free-text box is in use.
			if (!this.ddlFieldMembers.Visible)
				return;//Visible是控制约束项值文本框和下拉框的切换显示
			//ddlFieldMembers中存放此字段的所有值，允许从中选择一个进入“约束”文本框
			SqlCommand MyCommand = new SqlCommand();
			MyCommand.Connection = this.sqlConnection1;
			// The selected field's text becomes the column name, giving its distinct values in
			// sorted order.
			MyCommand.CommandText = "select distinct " + this.ddlField.SelectedItem.Text
				+ " from 物料档案_设计分类"
				+ " order by " + this.ddlField.SelectedItem.Text;

			this.sqlConnection1.Open();
			SqlDataReader dreader = MyCommand.ExecuteReader();
			// Cleared first so values from a previously selected field do not remain.
			this.ddlFieldMembers.Items.Clear();
			while (dreader.Read())
			{
				this.ddlFieldMembers.Items.Add(dreader[0].ToString());
			}
			dreader.Close();
			this.sqlConnection1.Close();			
		} //添加筛选字段的成员项

	}
}
