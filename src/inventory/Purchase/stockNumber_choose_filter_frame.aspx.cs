/*
 * Builds a SQL where clause one condition at a time for filtering 采购进货_订单子表; the clause is shown
 * in txtFilterClause and kept in ViewState["FilterClause"] between postbacks. Each condition joins
 * a field, an operator and a value, typed or picked from the field's distinct values, with the
 * ddlLogic connector. On OK the clause is tried against the table, and if it runs it is returned
 * as Session["Event"]="Filter" and Session["EventArg"] while the dialog closes with returnValue
 * SubmitForm.
 */
namespace brametra.inventory.Purchase
{
	using System;
	using System.Configuration;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using Microsoft.Web.UI.WebControls;

	/// <summary>
	///		stockNumber_choose_filter_frame 的摘要说明。
	/// </summary>
	public class stockNumber_choose_filter_frame : System.Web.UI.Page
	{


		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		/// <summary>
		/// Each page instance builds its own connection from the BrametraSqlConnectionString app
		/// setting; only the OK branch opens it.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

	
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
			this.ddlField.SelectedIndexChanged += new System.EventHandler(this.ddlField_SelectedIndexChanged);
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			// The clause is restored from ViewState on every request, before the login check, so
			// the button handlers always append to the text built so far.
			this.txtFilterClause.Text = Convert.ToString(ViewState["FilterClause"]);
			//判断用户登录状态
			if (Session["uid"]==null || Session["uid"].ToString()=="") 
			{
				Response.Redirect(Request.ApplicationPath +"/PleaseLogin.aspx");
				Response.End();	
			}
			if (!this.Page.IsPostBack) 
			{
				// ddlLogic stays disabled until the first condition is added, because the first
				// condition needs no connector.
				ddlLogic.Enabled = false;
				string[] strFields = {"采购订单号","采购订单行号","物料编号","采购单位","数量","预交日期","供应商","状态"
									  

									 };

                // Field names serve as both text and value, and the value is inserted into the SQL
                // as the column name.
                for (int i =0;i<=strFields.GetUpperBound(0);i++)
                {
                    ListItem lt = new ListItem(strFields[i],strFields[i]);
                    ddlField.Items.Add(lt);
                }

			}


		}

		private void Toolbar1_ButtonClick(object sender, EventArgs e)
		{
			//取消按钮
			if (sender.ToString() == "ToolbarButton - btnCancel") 
			{
				JSUtil.CloseWindow(this);
				return;
			}
			//增加筛选子句按钮
			if (sender.ToString() == "ToolbarButton - btnAdd") 
			{
				ddlLogic.Enabled = true;
				string vStrFilterValue;
				// The value comes from the text box or from the picked member, depending on which
				// one btnChoose made visible.
				if (txtFilterValue.Visible)
					vStrFilterValue = txtFilterValue.Text.Trim();
				else
					vStrFilterValue = ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;
				if (vStrFilterValue == "") 
				{
					JSUtil.Alert(this,"筛选值不能为空！");
					return;
				}
				// Doubles single quotes, so O'Neil becomes O''Neil; with 包含 the value is wrapped
				// in %, so abc becomes %abc%.
				vStrFilterValue=vStrFilterValue.Replace("'","''");
				if (ddlOperator.SelectedItem.Text == "包含")
					vStrFilterValue = "%" + vStrFilterValue + "%";
				// Items[0] is taken to be the 确定 button, which is enabled once a condition exists.
				if (!Toolbar1.Items[0].Enabled) 
				{
					UIUtil.EnableToolbarButton(this.Toolbar1,"确定",true);
				}
				// Style 20 of convert renders 预交日期 as yyyy-mm-dd hh:mi:ss, the same format
				// ddlField_SelectedIndexChanged uses for date values.
				if (ddlField.SelectedItem.Text != "预交日期")
				{
					this.txtFilterClause.Text = this.txtFilterClause.Text + 
						ddlLogic.SelectedItem.Value +
						ddlField.SelectedItem.Value +
						ddlOperator.SelectedItem.Value;
				}
				else
					this.txtFilterClause.Text = this.txtFilterClause.Text + 
						ddlLogic.SelectedItem.Value +
						"convert(char(19)," +
						ddlField.SelectedItem.Value +
						",20)" +
						ddlOperator.SelectedItem.Value;
				// 数量 values are appended unquoted, e.g. 10, and all other values in quotes, e.g.
				// 'A1'.
				if (ddlField.SelectedItem.Value == "数量")
					txtFilterClause.Text += "  " + vStrFilterValue + "   \n";
				else
					txtFilterClause.Text += "'" + vStrFilterValue + "' \n";
				ViewState["FilterClause"] = this.txtFilterClause.Text;
				// After the first condition, ddlLogic moves to its second entry, so the next
				// condition gets a connector.
				if (ddlLogic.SelectedIndex == 0)
					ddlLogic.SelectedIndex = 1;
				//处理开关选项
				if (ddlField.SelectedItem.Text == "开关")
				{
					if (vStrFilterValue != "0" && vStrFilterValue != "1")
					{
						JSUtil.Alert(this,"筛选值必须为0或1！");
						return;
					}
					if (ddlOperator.SelectedItem.Text == "包含")
					{
						JSUtil.Alert(this,"筛选条件不能为“包含”！");
						return;
					}
					if (!Toolbar1.Items[0].Enabled) 
					{
						UIUtil.EnableToolbarButton(this.Toolbar1,"确定",true);
					}
					this.txtFilterClause.Text = this.txtFilterClause.Text + 
						ddlLogic.SelectedItem.Value +
						ddlField.SelectedItem.Text +
						ddlOperator.SelectedItem.Text;
					this.txtFilterClause.Text = this.txtFilterClause.Text + vStrFilterValue + " \n";
					ViewState["FilterClause"] = this.txtFilterClause.Text;
					if (ddlLogic.SelectedIndex == 0)
						ddlLogic.SelectedIndex = 1;
				}
				return;
			}
			//切换选择类型按钮
			if (sender.ToString() == "ToolbarButton - btnChoose") 
			{
				// Items[2] is taken to be the choose button; its text records whether the value is
				// typed (选择) or picked (编辑).
				ToolbarButton btn = (ToolbarButton)Toolbar1.Items[2];
				if (btn.Text == "选择")
				{
					btn.Text = "编辑";
					btn.ImageUrl = "../../images/edit.png";
					txtFilterValue.Visible = false;
					ddlFieldMembers.Visible = true;
					// Fills the member list at once for the field that is currently selected.
					ddlField_SelectedIndexChanged(null,null);
				}
				else
				{
					btn.Text = "选择";
					btn.ImageUrl = "../../images/choose.png";
					txtFilterValue.Visible = true;
					ddlFieldMembers.Visible = false;
				}
				return;
			}
			//清空按钮
			if (sender.ToString() == "ToolbarButton - btnClear") 
			{
				// Returns to the first-load state: empty clause, no connector and 确定 disabled.
				ddlLogic.SelectedIndex = 0;
				UIUtil.EnableToolbarButton(this.Toolbar1,"确定",false);
				ddlLogic.Enabled = false;
				txtFilterClause.Text = "";
				ViewState["FilterClause"] = "";
				return;
			}
			//确定按钮
			if (sender.ToString() == "ToolbarButton - btnOK") 
			{
				//先测试条件子句是否可以用

				
				SqlCommand sqlCommand = new SqlCommand();
				sqlCommand.Connection = sqlConnection1;
              // top 0 runs the clause against the real table without returning rows; any error
              // counts as a bad clause, and the dialog stays open.
              sqlCommand.CommandText = "select  top 0 * from 采购进货_订单子表  where " + txtFilterClause.Text;
				sqlConnection1.Open();
				SqlDataReader sqlDataReader;
				try 
				{
					sqlDataReader = sqlCommand.ExecuteReader();
				}
				catch 
				{
					JSUtil.Alert(this,"筛选字符串格式错误！");
					sqlConnection1.Close();
					return;
				}
				sqlDataReader.Close();
				sqlConnection1.Close();

				// Session.Add replaces earlier Event and EventArg values, and returnValue
				// SubmitForm tells the opener to submit its form.
				Session.Add("Event","Filter");
				Session.Add("EventArg",txtFilterClause.Text);
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
			}
		}

		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Queries only when the member list is shown, so switching fields while typing costs
			// no database call.
			if (!ddlFieldMembers.Visible)
				return;
			//绑定数据
            string SQLCommand = "Select distinct " + ddlField.SelectedItem.Value + "  FROM  采购进货_订单子表  where  状态='OP' or 状态='IN' order by " + ddlField.SelectedItem.Value;
           
			 DBZenberia DBZenberia = new DBZenberia();
			DBZenberia.ExecuteSelectCommand(SQLCommand,"采购进货_订单子表");
             DataTable DataTable = DBZenberia.theDataSet.Tables["采购进货_订单子表"];
			ddlFieldMembers.Items.Clear();
			for (int i=0;i<DataTable.Rows.Count;i++) 
			{
				// DateTime values are stored as yyyy-MM-dd HH:mm:ss to match the convert style 20
				// comparison, while the displayed text keeps the default format.
				ListItem lt = new ListItem(DataTable.Rows[i][0].ToString(),DataTable.Rows[i][0] is DateTime ? ((DateTime)DataTable.Rows[i][0]).ToString("yyyy-MM-dd HH:mm:ss") : DataTable.Rows[i][0].ToString());
				ddlFieldMembers.Items.Add(lt);
			}
		}
	}
}
