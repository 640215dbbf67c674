/*
 * Builds a filter condition for the supplier list one term at a time. Each Add appends the
 * connective, field, operator and value to txtFilterClause and saves the text in ViewState, which
 * Page_Load copies back into the box on every request. 选择/编辑 swaps the free-text value box for a
 * list of the distinct values of the chosen field. 确定 test-runs the clause against 基础信息_外协厂档案 and,
 * if it runs, stores it as Session["EventArg"] with Session["Event"] set to "Filter" before
 * closing.
 */
namespace brametra.Quality.Standard
{
	using System;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using Microsoft.Web.UI.WebControls;

	/// <summary>
	///		厂商窗口－筛选窗口
	/// </summary>
	public class manufacturer_QueryWindow_sub_choose_filter_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		SqlConnection sqlConnection1 = new SqlConnection (System.Configuration.ConfigurationSettings.AppSettings ["BrametraSqlConnectionString"]);		

		#region 窗体初始化
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Runs first, so the box always shows the clause last built by Add or Clear, replacing
			// any text posted back in it.
			txtFilterClause.Text = Convert.ToString(ViewState["FilterClause"]);
			//1.检查用户是否登录
			if ((Session["uid"]==null)||(Session["uid"].ToString()==""))
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			//2.窗口加载后的初始化
			if (!this.Page.IsPostBack)
			{
				// The first term is built with item 0 of the connective list, so the list stays
				// disabled until the first Add.
				ddlLogic.Enabled=false;
			}
		}
		#endregion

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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.ddlField.SelectedIndexChanged += new System.EventHandler(this.ddlField_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);

		}

		#endregion

		#region 增加筛选条件
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			string strValue="";

			if (sender.ToString()=="ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
			}
			else if (sender.ToString()=="ToolbarButton - btnAdd")
			{
				ddlLogic.Enabled=true;
				if (txtFilterValue.Visible == true ) 
				{
					strValue = txtFilterValue.Text.Trim();
				} 
				else if (ddlFieldMembers.SelectedItem !=null ) 
				{
					strValue = ddlFieldMembers.SelectedItem.Value;
				}
				if (strValue == "") 
				{
					JSUtil.Alert(this, "筛选值不能为空！");
					return;
				}
				decimal decValue;
				// 状态 values must parse as a decimal in the invariant culture: 3 passes, abc is
				// rejected.
				if (ddlField.SelectedItem.Text == "状态" && !decimal.TryParse(strValue, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out decValue))
				{
					JSUtil.Alert(this, "筛选值必须为数值！");
					return;
				}
				strValue = strValue.Replace("'","''");
				if (ddlOperator.SelectedItem.Text == "包含") 
				{
					// For 包含, whose value is " like ", the text is wrapped in %, so 钢 becomes
					// '%钢%'.
					strValue = "%" + strValue + "%";
				}
				if (Toolbar1.Items[0].Enabled == false) 
				{
					Toolbar1.Items[0].Enabled = true;
				}
				txtFilterClause.Text += ddlLogic.SelectedItem.Value + ddlField.SelectedItem.Value + ddlOperator.SelectedItem.Value;
				if ((ddlField.SelectedItem.Text == "外协厂编号")||(ddlField.SelectedItem.Text == "外协厂名称"))
				{
					// Code and name terms are quoted, 状态 terms are written bare; each term ends
					// with a newline.
					txtFilterClause.Text += "'" + strValue + "' \n";
				} 
				else if (ddlField.SelectedItem.Text == "状态")
				{
					txtFilterClause.Text += "  " + strValue + "   \n";
				}
				ViewState["FilterClause"] = txtFilterClause.Text;
				// After any Add the connective moves off item 0 to item 1, so later terms are
				// joined with item 1's value unless the user picks another.
				if (ddlLogic.SelectedIndex == 0) 
				{
					ddlLogic.SelectedIndex = 1;
				}
			}

			else if (sender.ToString()=="ToolbarButton - btnChoose")
			{
				ToolbarButton btn = UIUtil.GetToolbarButtonByID (Toolbar1, "btnChoose");
				if(((ToolbarLabel)btn).Text =="选择")
				{
					((ToolbarLabel)btn).Text = "编辑";
					((ToolbarLabel)btn).ImageUrl = "../../images/edit.png";
					txtFilterValue.Visible = false;
					ddlFieldMembers.Visible = true;
					// Refills the value list for the current field; the handler never reads its
					// arguments.
					ddlField_SelectedIndexChanged (null,null);
				}
				else
				{
					((ToolbarLabel)btn).Text = "选择";
					((ToolbarLabel)btn).ImageUrl = "../../images/choose.png";
					txtFilterValue.Visible = true;
					ddlFieldMembers.Visible = false;
				}
			}
			else if (sender.ToString()=="ToolbarButton - btnClear")
			{
				txtFilterClause.Text = "";
				ViewState["FilterClause"] = "";
				// Clear disables toolbar item 0 again and resets the connective to item 0.
				Toolbar1.Items[0].Enabled =false;
				ddlLogic.SelectedIndex = 0;
			}
			else if (sender.ToString()=="ToolbarButton - btnOK")
			{
				if (txtFilterClause.Text.Trim()=="")
				{
					JSUtil.Alert(this, "筛选字符串不能为空！");
					return;
				}
				SqlCommand cmd = new SqlCommand();
				cmd.Connection = sqlConnection1;
				// The clause is checked by running it; its rows are never read, and a failure
				// shows the database message and keeps the dialog open.
				cmd.CommandText = "select * from 基础信息_外协厂档案 where " + txtFilterClause.Text;
				
				sqlConnection1.Open();
				SqlDataReader dreader;
				try
				{
					dreader = cmd.ExecuteReader();
				}
				catch(Exception ex)
				{
					JSUtil.Alert(this, "筛选字符串格式错误！" + ex.Message);
					sqlConnection1.Close();
					return;
				}
				dreader.Close();
				sqlConnection1.Close();
				Session.Add("Event","Filter");
				Session.Add("EventArg",txtFilterClause.Text);
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
			}
		}
		#endregion

		#region 转换筛选条件下拉框
		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = sqlConnection1;

			SqlDataReader dreader;
			//设置运算符可能值
			if (ddlField.SelectedItem.Text == "外协厂名称") 
			{
				ddlOperator.Items.Clear();					
				ListItem  li = new ListItem ("包含", " like ");
				ddlOperator.Items.Add(li);
			} 
			else if (ddlOperator.Items.FindByText(">") == null) 
			{
				ddlOperator.Items.Clear();
				ddlOperator.Items.Add("=");
				ddlOperator.Items.Add(">");	
				ddlOperator.Items.Add(">=");
				ddlOperator.Items.Add("<");
				ddlOperator.Items.Add("<=");
				ddlOperator.Items.Add("!=");
				ListItem  li = new ListItem ("包含", " like ");
				ddlOperator.Items.Add(li);
			}
			// With the free-text box showing, only the operators change.
			if (ddlFieldMembers.Visible == false)
			{
				return;
			}
			//设置DropDownList的可能值
			cmd.CommandText = "SELECT distinct 基础信息_外协厂档案." + ddlField.SelectedItem.Text;
			cmd.CommandText +=" from 基础信息_外协厂档案";

			if ((ddlField.SelectedItem.Text == "外协厂编号")||(ddlField.SelectedItem.Text == "状态"))
			{
				cmd.CommandText +=" order by "  + ddlField.SelectedItem.Value;
			}

			sqlConnection1.Open();
			dreader = cmd.ExecuteReader();
			
			ddlFieldMembers.Items.Clear();
			while (dreader.Read())
			{
				// Values are added as stored, so 状态 lists its raw digits.
				ddlFieldMembers.Items.Add(dreader[0].ToString());
			}
			dreader.Close();

			sqlConnection1.Close();
		}
		#endregion
	}
}
