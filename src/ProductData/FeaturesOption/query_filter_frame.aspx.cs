/*
 * Code-behind for a pop-up page where the user builds a text filter clause over the 特征选项_选项关系
 * table and returns it to the opener. Each toolbar click is routed through one handler, which
 * appends a condition, clears the clause, toggles between typed and picked values, cancels, or
 * confirms. The clause lives in txtFilterClause and is carried across postbacks in ViewState. On
 * confirm, the clause is first test-run against the database, then handed to the caller through
 * Session and window.returnValue.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Microsoft.Web.UI.WebControls;
using System.Configuration;
using brametra;

namespace brametra.ProductData.FeaturesOption
{
	/// <summary>
	/// query_filter_frame 的摘要说明。
	/// </summary>
	public class query_filter_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
        protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
        private System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Runs before the button handlers, so btnAdd appends to the clause restored from
			// ViewState; Convert.ToString turns a missing entry into an empty string.
			txtFilterClause.Text = Convert.ToString(ViewState["FilterClause"]);
			if(Session["uid"]==null || Session["uid"].ToString() == "")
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
			this.Toolbar1.ButtonClick += new EventHandler(this.Toolbar1_ButtonClick);
			this.ddlField.SelectedIndexChanged += new EventHandler(this.ddlField_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the sender's ToString text, which includes the button id.
			if(sender.ToString() == "ToolbarButton - btnCancel")
			{
				Session.Add("Event", "ShowAll");
				JSUtil.CloseWindow(this);
				JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");
				return;
			}

			if(sender.ToString() == "ToolbarButton - btnAdd")
			{
				string filterValue;
				// btnChoose toggles which of txtFilterValue and ddlFieldMembers is visible, so
				// visibility decides where the value comes from.
				if(txtFilterValue.Visible)
				{
					filterValue = txtFilterValue.Text.Trim();
				}
				else if(ddlField.SelectedItem.Text.Trim()=="选项关系")
				{
					// For the 选项关系 field the picked text True or False is stored as 1 or 0.
					if(ddlFieldMembers.SelectedItem.Text=="True")
					{
						filterValue="1";
					}
					else if(ddlFieldMembers.SelectedItem.Text=="False")
					{
						filterValue="0";
					}
					else
					{
						filterValue="";
					}
				}
				else
				{
					filterValue = ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;
				}
				if(filterValue == "")
				{
					JSUtil.Alert(this, @"筛选值不能为空！");
				}
				else
				{
					// Only these three field names produce a condition; any other field leaves the
					// clause unchanged.
					if(ddlField.SelectedItem.Text=="选中选项"||ddlField.SelectedItem.Text=="相关选项" || ddlField.SelectedItem.Text=="选项关系")
					{
						// Doubles single quotes so the value stays inside the quoted literal, e.g.
						// a'b with 包含 becomes '%a''b%'.
						filterValue=filterValue.Replace("'", "''");
						if(ddlOperator.SelectedItem.Text == "包含")
						{
							filterValue = "%" + filterValue + "%";
						}
						if(!Toolbar1.Items[0].Enabled)
						{
							Toolbar1.Items[0].Enabled = true;
						}
						txtFilterClause.Text += ddlLogic.SelectedItem.Value + ddlField.SelectedItem.Text + ddlOperator.SelectedItem.Value;
						txtFilterClause.Text += @"'" + filterValue + "' \n";
						ViewState["FilterClause"] = txtFilterClause.Text;
						// After the first condition, the logic list moves to index 1 so later
						// conditions get a joining operator.
						if(ddlLogic.SelectedIndex == 0)
						{
							ddlLogic.SelectedIndex = 1;
						}
					}
				}
				return;
			}

			if(sender.ToString() == "ToolbarButton - btnChoose")//选择按钮
			{
				ToolbarButton choose = (ToolbarButton)Toolbar1.Items[2];
				if(choose.Text=="选择")
				{
					choose.Text="编辑";
					choose.ImageUrl="../../images/edit.png";
					txtFilterValue.Visible=false;
					ddlFieldMembers.Visible=true;
					// Reloads the member list for the current field; the handler ignores its
					// arguments, so nulls are passed.
					ddlField_SelectedIndexChanged(null,null);
				}
				else
				{
					choose.Text="选择";
					choose.ImageUrl="../../images/choose.png";
					txtFilterValue.Visible=true;
					ddlFieldMembers.Visible=false;
				}
				return;
			}

			if(sender.ToString() == "ToolbarButton - btnClear")
			{
				txtFilterClause.Text = "";
				ViewState["FilterClause"] = "";
				// Clearing also disables the first toolbar item again, which btnAdd re-enables
				// once a condition exists.
				Toolbar1.Items[0].Enabled = false;
				ddlLogic.SelectedIndex = 0;
				return;
			}

			if(sender.ToString() == "ToolbarButton - btnOK")
			{
				//判断筛选字符串的正确性
				SqlCommand cmd1 = new SqlCommand();
				cmd1.Connection = sqlConnection1;
				cmd1.CommandText = @"select * from 特征选项_选项关系 where ";
				sqlConnection1.Open();
				SqlDataReader rdr1;
				try
				{
					// The reader only proves the clause parses and runs; any error in building or
					// executing it is shown to the user, and nothing is returned to the caller.
					cmd1.CommandText += DBUtil.ParameterizeFilter(txtFilterClause.Text, cmd1);
					rdr1 = cmd1.ExecuteReader();
				}
				catch(Exception exp)
				{
					JSUtil.Alert(this, @"筛选字符串格式错误！" + exp.Message);
					sqlConnection1.Close();
					return;
				}
				rdr1.Close();
				sqlConnection1.Close();
						
				// The opener reads Event and EventArg from Session after the window closes.
				Session.Add("Event", "Filter");
				Session.Add("EventArg", txtFilterClause.Text);
				JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
			}
		}

		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{	 
			// Members are loaded only in pick mode, so a field change in typing mode costs no
			// query.
			if(ddlFieldMembers.Visible!=true)
			{
				return;
			}

			//绑定选中字段下拉列表的值
			SqlCommand mycmd=new SqlCommand();
			mycmd.Connection=sqlConnection1;
			// Wraps the field name in brackets, doubling any ] so it stays one identifier.
			string fieldName = "[" + ddlField.SelectedItem.Text.Replace("]", "]]") + "]";
			mycmd.CommandText=@"select " + fieldName + @" from 特征选项_选项关系 order by " + fieldName;
			sqlConnection1.Open();
			SqlDataReader rdr;
			rdr=mycmd.ExecuteReader();
			ddlFieldMembers.Items.Clear();
			while(rdr.Read())
			{
				// Skips values whose trimmed text already appears, so the list holds distinct
				// values in the query's sort order.
				if(ddlFieldMembers.Items.FindByText(rdr[0].ToString().Trim())==null)
				{
					ddlFieldMembers.Items.Add(rdr[0].ToString());
				}
			}
			rdr.Close();
			sqlConnection1.Close();
		}
	}
}
