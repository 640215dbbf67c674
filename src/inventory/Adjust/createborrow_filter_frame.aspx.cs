/*
 * Lets the user build a SQL filter one condition at a time and hand it to the list frame. Each Add
 * click appends a line made of the logic connector, the field value, the operator and the quoted
 * value to txtFilterClause, and mirrors the text into ViewState. When the member list is shown,
 * ddlField_SelectedIndexChanged fills it with existing values of the chosen field. OK test-runs
 * the clause, then stores Event "Filter" and EventArg in Session and closes the dialog.
 * createborrow_left then picks these up in Page_Load and calls ShowFilterResult.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;
using Microsoft.Web.UI.WebControls;

namespace brametra.inventory.Adjust
{
	/// <summary>
	/// createborrow_filter_frame 的摘要说明。
	/// </summary>
	public class createborrow_filter_frame : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		/// <summary>
		/// Used only by the OK button's trial query, which opens and closes it within one click.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Reloads the accumulated clause from ViewState on every request, before the login
			// check runs.
			this.txtFilterClause.Text = Convert.ToString(ViewState["FilterClause"]);
			// 在此处放置用户代码以初始化页面
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}

			if (!Page.IsPostBack)
			{
				// The first condition needs no connector, so the logic list stays disabled until
				// the first Add.
				ddlLogic.Enabled = false;

				string [] strs = new string[3];
				strs[0] = "单据编号";
				strs[1] = "单据日期";
				strs[2] = "状态";

				ListItem li1 = new ListItem(strs[0],strs[0]);
				ddlField.Items.Add(li1);
				ListItem li2 = new ListItem(strs[1],strs[1]);
				ddlField.Items.Add(li2);
				ListItem li3 = new ListItem(strs[2],"仓储库存_业务主表."+strs[2]); //带前缀为了在字段选择事件处理中避免与borrow_main的字段状态不一致
				ddlField.Items.Add(li3);
			}
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the sender's ToString text, so renaming a button ID
			// changes which branch runs.
			if (sender.ToString() == "ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
				return;
			}

			if (sender.ToString() == "ToolbarButton - btnAdd")
			{
				ddlLogic.Enabled = true;

				string strFilterValue;
				if (txtFilterValue.Visible)
				{
					strFilterValue = txtFilterValue.Text.Trim();
				}
				else
				{
					// In choose mode the value is the member list's Value, the raw stored code,
					// not its displayed label; with nothing selected it becomes empty and is
					// rejected below.
					strFilterValue = this.ddlFieldMembers.SelectedItem == null ? "" : this.ddlFieldMembers.SelectedItem.Value;
				}

				if (strFilterValue == "")
				{
					JSUtil.Alert(this,"筛选值不能为空！");
					return;
				}

				strFilterValue = strFilterValue.Replace("'","''"); //当输入的筛选值中包含单引号时

				if (this.ddlOperator.SelectedItem.Text == "包含")
				{
					// Wraps the value in wildcards, so an input of 123 is written as '%123%'.
					strFilterValue = "%"+strFilterValue+"%";
				}
				
				// Item 0 is the OK button; the first added condition enables it and Clear disables
				// it again.
				if (!Toolbar1.Items[0].Enabled) 
					UIUtil.EnableToolbarButton(Toolbar1,"确定",true);

				//设置筛选子句string.
				this.txtFilterClause.Text = this.txtFilterClause.Text + ddlLogic.SelectedItem.Value + ddlField.SelectedItem.Value + ddlOperator.SelectedItem.Value; //避免与borrow_main的字段状态不一致所以不使用Text

				// Each condition ends with a quoted value and a newline, and the whole multi-line
				// text is later handed to DBUtil.ParameterizeFilter.
				this.txtFilterClause.Text = this.txtFilterClause.Text + "'" + strFilterValue + "' " + "\n";
				ViewState["FilterClause"] = this.txtFilterClause.Text;

				if (this.ddlLogic.SelectedIndex == 0)
				{
					// Moves the connector off index 0 after a condition is added, so the next line
					// gets the entry at index 1 by default.
					this.ddlLogic.SelectedIndex =1;
				}

				if(this.ddlField.SelectedItem.Text=="开关")
				{
					if (strFilterValue != "0" && strFilterValue != "1")
					{
						JSUtil.Alert(this,"筛选值必须为0或1！");
						return;
					}
					if (this.ddlOperator.SelectedItem.Text=="包含")
					{
						JSUtil.Alert(this,"筛选条件不能为“包含”！");
						return;
					}

					if (!Toolbar1.Items[0].Enabled) 
						UIUtil.EnableToolbarButton(Toolbar1,"确定",true);

					//设置筛选子句string.
					this.txtFilterClause.Text = this.txtFilterClause.Text + ddlLogic.SelectedItem.Value + ddlField.SelectedItem.Text + ddlOperator.SelectedItem.Text;

					this.txtFilterClause.Text = this.txtFilterClause.Text + strFilterValue + " \n";
					ViewState["FilterClause"] = this.txtFilterClause.Text;

					if (this.ddlLogic.SelectedIndex == 0)
					{
						this.ddlLogic.SelectedIndex =1;
					}

				}				
				return;
			}

			if (sender.ToString() == "ToolbarButton - btnChoose")
			{		 
				// Item 2's own Text doubles as the mode flag, toggling between free text and the
				// member list.
				ToolbarButton tb = (ToolbarButton) Toolbar1.Items[2];
				if(tb.Text=="选择")
				{
					tb.Text = "编辑";
					tb.ImageUrl= "../../images/edit.png";

					txtFilterValue.Visible = false;
					ddlFieldMembers.Visible = true;
					// Called directly with null arguments to fill the member list for the field
					// already selected.
					ddlField_SelectedIndexChanged(null,null);
				}
				else
				{
					tb.Text = "选择";
					tb.ImageUrl= "../../images/choose.png";

					txtFilterValue.Visible = true;
					ddlFieldMembers.Visible = false;
				}
			}

 
			if (sender.ToString() == "ToolbarButton - btnClear")
			{
				// Resets the connector, the OK button and both copies of the clause together, so
				// the next Add starts a fresh clause.
				this.ddlLogic.SelectedIndex = 0;
				UIUtil.EnableToolbarButton(Toolbar1,"确定",false);
				txtFilterClause.Text = "";
				ViewState["FilterClause"] = "";
				return;
			}

			if (sender.ToString() == "ToolbarButton - btnOK")
			{	
				SqlCommand myCommand = new SqlCommand();
				myCommand.Connection = sqlConnection1;
				// TOP 0 returns no rows, so the query only checks that the clause builds and runs;
				// any exception from parameterizing or executing alerts and closes the connection.
				myCommand.CommandText = "select  top 0 * from 仓储库存_业务主表 where ";
				
				sqlConnection1.Open();
				SqlDataReader myDataReader;
				try
				{
					myCommand.CommandText += DBUtil.ParameterizeFilter(txtFilterClause.Text, myCommand);
					myDataReader = myCommand.ExecuteReader();		
				}
				catch
				{
					JSUtil.Alert(this,"筛选字符串格式错误！");
					sqlConnection1.Close();
					return;
				}
								
				myDataReader.Close();
				sqlConnection1.Close();

				Session.Add("Event","Filter");
				Session.Add("EventArg", this.txtFilterClause.Text);

				// Sets the dialog's return value for the opening window before the dialog closes.
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
				return;	
			}
		}

		void ddlField_SelectedIndexChanged(Object sender, EventArgs e)
		{
			// Queries only while the member list is visible; in free-text mode nothing is loaded.
			if (ddlFieldMembers.Visible == false)
				return;

			// Restricts to the same rows the list frame shows (业务编号 TFO, 反冲类型 A, status OP or CL),
			// sorted by the field.
			string strCommand = "Select distinct 仓储库存_业务主表." +ddlField.SelectedItem.Text+"  FROM  仓储库存_业务主表  where 业务编号='TFO'  and  反冲类型='A'  and     (仓储库存_业务主表.状态='OP' or 仓储库存_业务主表.状态='CL')     order by 仓储库存_业务主表."+ddlField.SelectedItem.Text;
			DBZenberia myDBZenberia = new DBZenberia();
			myDBZenberia.ExecuteSelectCommand(strCommand,"仓储库存_业务主表");
			DataTable DT = myDBZenberia.theDataSet.Tables["仓储库存_业务主表"];
					
			this.ddlFieldMembers.Items.Clear();
			ListItem li;
			for(int iCounter=0;iCounter<DT.Rows.Count;iCounter++)
			{
				if (this.ddlField.SelectedIndex != 2)
				{
					li = new ListItem(DT.Rows[iCounter][0].ToString(),DT.Rows[iCounter][0].ToString());
				}
				else
				{
					// For the third field the label shows OP and CL as text while the Value keeps
					// the code, matching DataGridPro1_ItemDataBound in createborrow_left.
					li = new ListItem(DT.Rows[iCounter][0].ToString().Replace("OP","未改库存").Replace("CL","已改库存"),DT.Rows[iCounter][0].ToString());
				}
				ddlFieldMembers.Items.Add(li);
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
	}
}
