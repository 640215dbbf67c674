/*
 * Dialog that builds a where-condition for 工艺路线_工具分类 one line at a time and keeps it in
 * ViewState["FilterClause"] across postbacks. The add button appends logic, field, operator and a
 * quoted value, and clear empties the clause. The choose button switches value entry between a
 * free text box and a drop-down filled with the field's distinct values. OK runs the condition
 * once against the table, and only if it executes does the dialog store Event "Filter" and
 * EventArg in session, set window.returnValue and close.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using System.Data.SqlClient;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using System.Configuration;

namespace brametra.BaseInfo.EquipmentInfo
{
	/// <summary>
	///toolclassify_filter_frame 的摘要说明。
	/// </summary>

	public class toolclassify_filter_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Session["uid"]==null||Session["uid"].ToString()=="")
			{
				Response.Redirect("PleaseLogin.aspx");
				Response.End() ;
			}
		}

		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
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
			string szFilterValue;
			switch(sender.ToString())
			{
				case "ToolbarButton - btnCancel":
					JSUtil.CloseWindow(this);
					return;

				case "ToolbarButton - btnAdd":	
					if(this.txtFilterValue.Visible)
					{
						szFilterValue = txtFilterValue.Text.Trim();
					}
					else
					{
						// An empty drop-down has no SelectedItem, so the value becomes "" and is
						// rejected by the check below.
						szFilterValue=ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;
					}

					//1.判断txtFilterValue是否有值
					if (szFilterValue=="")
					{
						JSUtil.Alert(this,"筛选字段的值不能为空!");
						return ;
					}
	
					//2.判断筛选字符串是否合法
					if( ddlField.SelectedItem.Text =="分类编号" || ddlField.SelectedItem.Text=="分类名称")
					{
						//单引号替换成连续两个单引号
						szFilterValue = szFilterValue.Replace("'","''");

						//判断ddlOperator内容是否是"包含"
						if(ddlOperator.SelectedItem.Text=="包含")
						{
							szFilterValue="%"+szFilterValue+"%";
						}

						// Toolbar item 0 is enabled once the clause has at least one line, and 清除
						// disables it again.
						if(!this.Toolbar1.Items[0].Enabled)
						{
							this.Toolbar1.Items[0].Enabled = true;
						}
						// Each line is logic value + field value + operator value + quoted value +
						// newline. Moving ddlLogic from index 0 to 1 gives the first line the
						// first logic item, and every later line gets the connective chosen from
						// index 1 on.
						ViewState["FilterClause"] = ViewState["FilterClause"] + this.ddlLogic.SelectedItem.Value + this.ddlField.SelectedItem.Value + this.ddlOperator.SelectedItem.Value + "'" + szFilterValue + "' \n";
						this.txtFilterClause.Text = Convert.ToString(ViewState["FilterClause"]);

						if (this.ddlLogic.SelectedIndex == 0)
						{
							this.ddlLogic.SelectedIndex = 1;
						}
					}
					return;

				case "ToolbarButton - btnChoose":
					// Toolbar item 2 is used as the 选择/编辑 toggle, and its label holds the current
					// entry mode.
					Microsoft.Web.UI.WebControls.ToolbarButton btn = (Microsoft.Web.UI.WebControls.ToolbarButton)this.Toolbar1.Items[2];

					if(btn.Text == "选择")
					{
						btn.Text = "编辑";
						btn.ImageUrl = "../../images/edit.png";
						this.txtFilterValue.Visible = false;
						this.ddlFieldMembers.Visible = true;
						// Called directly with null arguments so the drop-down is filled for the
						// current field as soon as it becomes visible.
						this.ddlField_SelectedIndexChanged(null,null);
					}
					else
					{
						btn.Text = "选择";
						btn.ImageUrl = "../../images/choose.png";
						this.txtFilterValue.Visible = true;
						this.ddlFieldMembers.Visible = false;
					}
					return;


				case "ToolbarButton - btnClear":
					this.txtFilterClause.Text = "";
					ViewState["FilterClause"] = "";
					this.Toolbar1.Items[0].Enabled = false;
					this.ddlLogic.SelectedIndex = 0;
					return;

				case "ToolbarButton - btnOK":
					SqlCommand sqlCommand1 = new SqlCommand();
					sqlCommand1.Connection = sqlConnection1;
					// The reader is closed right away; the query runs only to prove that the
					// condition executes before it is handed on.
					string szClause = Convert.ToString(ViewState["FilterClause"]);
					sqlCommand1.CommandText = "select * from 工艺路线_工具分类  where " + szClause;
					sqlConnection1.Open();
					SqlDataReader myReader;
					try
					{
						myReader= sqlCommand1.ExecuteReader(); 
					}
					catch
					{
						JSUtil.Alert(this,"筛选字符串格式错误！");
						sqlConnection1.Close();
						return ; 
					}

					myReader.Close(); 
					sqlConnection1.Close();
					Session.Add("Event","Filter");
					Session.Add("EventArg",szClause);
                    JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\";");
                    JSUtil.CloseWindow(this);
					return;
			}
		}

		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Values are loaded only in drop-down mode; the selected field's display text is used
			// as the column name for the distinct, sorted list.
			if(!this.ddlFieldMembers.Visible) return;
			SqlCommand sqlCommand1 = new SqlCommand();
			sqlCommand1.Connection = sqlConnection1;
			sqlCommand1.CommandText = "select distinct " + this.ddlField.SelectedItem.Text +" from 工艺路线_工具分类 order by "+this.ddlField.SelectedItem.Text;
			sqlConnection1.Open();
			SqlDataReader myReader = sqlCommand1.ExecuteReader(); 

			ddlFieldMembers.Items.Clear();
			while (myReader.Read())
			{
				ddlFieldMembers.Items.Add(myReader[0].ToString());
			}

			myReader.Close(); 
			sqlConnection1.Close();
		}

	
	}
}
