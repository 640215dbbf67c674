/*
 * Runs a popup that builds a filter clause for the 基础信息_货币种类 table, and it requires a logged-in
 * session. Each Add appends one condition of logic word, field, operator and quoted value to a
 * clause kept in ViewState. Choose switches value entry between a free text box and a list of that
 * field's distinct stored values. OK test-runs the clause against the table, then hands it to the
 * opener through Session and closes the window.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Text;

namespace brametra.BaseInfo.FinanceInfo
{
	/// <summary>
	/// moneyclass_filter_frame 的摘要说明。
	/// </summary>
	public class moneyclass_filter_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		protected System.Data.SqlClient.SqlConnection sqlConnection1;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		/// <summary>
		/// This is created fresh for each request, so it holds only the current Add's text; the
		/// clause carries across postbacks through ViewState["FilterClause"].
		/// </summary>
		protected StringBuilder strRp = new StringBuilder();
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// A missing or empty uid redirects to the login page before any database work.
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			// Load runs before postback event handlers, so the connection string is in place
			// before any handler opens the connection.
			sqlConnection1.ConnectionString = System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];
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
			this.sqlConnection1 = new System.Data.SqlClient.SqlConnection();
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.ddlField.SelectedIndexChanged += new System.EventHandler(this.ddlField_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the sender's string form, "ToolbarButton - " followed by
			// the button id.
			if (sender.ToString() == "ToolbarButton - btnCancel")
			{
                JSUtil.CloseWindow(this);
				return;
			}
			
			if (sender.ToString() == "ToolbarButton - btnAdd")
			{
				string g;
				// The value comes from whichever input btnChoose has made visible.
				if (txtFilterValue.Visible)
				{
					g = txtFilterValue.Text.Trim();
				}
				else
				{
					g = ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;
				}
				// An empty value shows a numbered message and appends nothing.
				if (g == "")
				{
					JSUtil.Alert(this, new ZenberiaDataBase().Info(1511));
					return;
				}
				// Only these six field labels produce a condition; any other field returns without
				// changing the clause.
				if (ddlField.SelectedItem.Text == "货币名称" || ddlField.SelectedItem.Text == "货币符号" 
					|| ddlField.SelectedItem.Text == "折算方式" || ddlField.SelectedItem.Text == "汇率位数" 
					|| ddlField.SelectedItem.Text == "最大误差" || ddlField.SelectedItem.Text =="是否使用" )
				{
		
					// Doubling single quotes keeps the value inside the quoted literal.
					g = g.Replace("'","''");
					if (ddlOperator.SelectedItem.Text == "包含")
					{
						// For example, USD with 包含 becomes '%USD%'.
						g = "%" + g + "%";
					}
					if (!Toolbar1.Items[0].Enabled) Toolbar1.Items[0].Enabled = true;
					// New text is the previous clause, then the logic value, field label, operator
					// value and quoted value, ending in a newline.
					txtFilterClause.Text = Convert.ToString(ViewState["FilterClause"]) + ddlLogic.SelectedItem.Value + 
						ddlField.SelectedItem.Text + ddlOperator.SelectedItem.Value;
					txtFilterClause.Text = txtFilterClause.Text + "'" + g + "' \n";
					strRp.Append(txtFilterClause.Text);
					// This runs over the whole accumulated text, turning 'True' and 'False' into
					// the bare literals 1 and 0.
					strRp.Replace("'True'","1");
					strRp.Replace("'False'","0");
					txtFilterClause.Text = strRp.ToString();
					ViewState["FilterClause"] = txtFilterClause.Text;
					// The first logic entry is used only for the first condition; later conditions
					// default to index 1.
					if (ddlLogic.SelectedIndex == 0)
					{
						ddlLogic.SelectedIndex = 1;
					}
				}
				
				return;
			}
			
			if (sender.ToString() == "ToolbarButton - btnChoose")
			{
				Microsoft.Web.UI.WebControls.ToolbarButton tlb = (Microsoft.Web.UI.WebControls.ToolbarButton) Toolbar1.Items[2];
				if (tlb.Text == "选择")
				{
					tlb.Text = "编辑";

					tlb.ImageUrl = "../../images/edit.png";
					txtFilterValue.Visible = false;
					ddlFieldMembers.Visible = true;
					// Refills the value list for the field already selected.
					ddlField_SelectedIndexChanged(null,null);
				}
				else
				{
					tlb.Text = "选择";

					tlb.ImageUrl = "../../images/choose.png";
					txtFilterValue.Visible = true;
					ddlFieldMembers.Visible = false;
				}
				return;
			}
		
			if (sender.ToString() == "ToolbarButton - btnClear")
			{
				txtFilterClause.Text = "";
				ViewState["FilterClause"] = "";
				Toolbar1.Items[0].Enabled = false;
				ddlLogic.SelectedIndex = 0;
				return;
			}

			if (sender.ToString() == "ToolbarButton - btnOK")
			{
				SqlCommand mycommand =  new SqlCommand();
				mycommand.Connection = sqlConnection1;

				// The clause is read from ViewState, not from the text box, so hand edits to the
				// box are ignored.
				string clause = Convert.ToString(ViewState["FilterClause"]);
				mycommand.CommandText = "select * from 基础信息_货币种类 where ";

				sqlConnection1.Open();

				SqlDataReader reader;
				try
				{
					mycommand.CommandText += DBUtil.ParameterizeFilter(clause, mycommand);
					reader = mycommand.ExecuteReader();
				}
				catch(Exception ee)
				{
					JSUtil.Alert(this, new ZenberiaDataBase().Info(1515) + ee.Message);
					sqlConnection1.Close();
					return;
				}
				// The reader is closed unread; running the query only tests that the clause
				// executes.
				reader.Close();
				sqlConnection1.Close();

				// Event and EventArg carry the clause to the opener, and returnValue signals it to
				// submit.
				Session.Add("Event","Filter");
				Session.Add("EventArg",clause);
				JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
			}
		}

		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (!ddlFieldMembers.Visible) return;

			SqlCommand mycommand = new SqlCommand();

			mycommand.Connection = sqlConnection1;
			// The selected field label is used as the column name, and its distinct values are
			// listed in sorted order.
			mycommand.CommandText = "select distinct " + ddlField.SelectedItem.Text + " from 基础信息_货币种类 order by " + ddlField.SelectedItem.Text;

			sqlConnection1.Open();
			SqlDataReader reader = mycommand.ExecuteReader();
			// Clearing first leaves only the current field's values in the list.
			ddlFieldMembers.Items.Clear();
			while (reader.Read())
			{
				ddlFieldMembers.Items.Add(reader[0].ToString());
			}
			
			reader.Close();
			sqlConnection1.Close();
		}

	}
}
