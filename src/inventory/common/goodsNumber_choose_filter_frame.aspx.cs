/*
 * Builds a filter over 物料档案_基本档案 for the material chooser, one condition per 添加. The accumulated
 * clause lives in ViewState["FilterClause"] and the caller's range, copied from
 * Session["strWhere"], in ViewState["strWhere"]. 选择 swaps the text input for a drop-down of the
 * distinct values of the chosen field within that range, with 购制 codes shown as words. 确定 checks
 * the clause with a top 0 query and, if it runs, leaves Session["Event"]="Filter" and the clause
 * in Session["EventArg"] and closes with returnValue SubmitForm.
 */
namespace brametra.inventory.common
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Configuration;
	using System.Data.SqlClient ;
	using Microsoft.Web.UI.WebControls;

	/// <summary>
	///		goodsNumber_choose_filter_frame 的摘要说明。
	/// </summary>
	public class goodsNumber_choose_filter_frame : System.Web.UI.Page
	{
		#region web 控件
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		#endregion
		//数据库联接
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Runs before the button handlers, so they extend the saved copy and any typed change
			// in the box is replaced.
			txtFilterClause.Text = Convert.ToString(ViewState["FilterClause"]);
			#region 防止非法用户
            if(Session["uid"] == null || Session["uid"].ToString() == "")
            {
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
            }
            #endregion
			
			#region 初始化
			if(!Page.IsPostBack)
			{
				//取出原来的字符串
				if(Session["strWhere"] != null)
				{
					// Kept in ViewState because the value list is rebuilt on later postbacks, when
					// the session entry may differ.
					ViewState["strWhere"] = Session["strWhere"];
						
				}
				else
				{
					ViewState["strWhere"] = "";
				}

				// Disabled until a condition exists, since the first condition needs no
				// connective.
				ddlLogic.Enabled = false;

				//筛选条件
				string[] Array = {"物料编号","物料名称","物料规格","购制"};
				ListItem li;
				for(int i = 0;i <= Array.GetUpperBound(0);i ++)
				{
					li = new ListItem(Array[i],Array[i]);
					ddlField.Items.Add(li);
				}
			}
			#endregion
		}

		#region 按钮单击
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString() == "ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
				return;
			}
			if(sender.ToString() == "ToolbarButton - btnAdd")
			{
				ddlLogic.Enabled = true;
							
				//根据输入框是否可见来选取
				string filterValue;
				// The value comes from whichever input is visible: the text box or the list of
				// distinct values.
				if(txtFilterValue.Visible)
				{
					filterValue =  txtFilterValue.Text.Trim();
				}
				else
				{
					filterValue =  ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;
				}
				//检查筛选值
				if(filterValue == "")
				{
					JSUtil.Alert(this,"筛选值不能为空！");
					return;
				}

				// Single quotes are doubled because the value goes inside a quoted SQL literal;
				// a'b becomes 'a''b'.
				filterValue = filterValue.Replace("'", "''");
				if(ddlOperator.SelectedItem.Text == "包含")
				{
					// For 包含 the value is wrapped in % wildcards, so AB becomes %AB%.
					filterValue = "%" + filterValue + "%";
				}
				//设置"确定"按钮可用
				if(!Toolbar1.Items[0].Enabled)
				{
					UIUtil.EnableToolbarButton(Toolbar1,"确定",true);
				}
				// Appends logic, field and operator Values, then the quoted value and a newline,
				// as plain SQL over 物料档案_基本档案 columns.
				txtFilterClause.Text += ddlLogic.SelectedItem.Value + ddlField.SelectedItem.Value + ddlOperator.SelectedItem.Value;
				txtFilterClause.Text += "'" + filterValue + "' \n";                 
				ViewState["FilterClause"] = txtFilterClause.Text;
				// After the first condition the logic list moves off index 0, so later conditions
				// get a connective.
				if(ddlLogic.SelectedIndex == 0)
				{
					ddlLogic.SelectedIndex = 1;
				}

				if(ddlField.SelectedItem.Text == "开关")
				{
					if(filterValue != "0" && filterValue != "1")
					{
						JSUtil.Alert(this,"筛选值必须为0或1！");
						return;
					}
					if(ddlOperator.SelectedItem.Text == "包含")
					{
						JSUtil.Alert(this,"筛选条件不能为“包含”！");
						return;
					}
					//设置"确定"按钮可用
					if(!Toolbar1.Items[0].Enabled)
					{
						UIUtil.EnableToolbarButton(Toolbar1,"确定",true);
					}
					txtFilterClause.Text += ddlLogic.SelectedItem.Value + ddlField.SelectedItem.Text + ddlOperator.SelectedItem.Text;
					txtFilterClause.Text += filterValue + " \n";
					ViewState["FilterClause"] = txtFilterClause.Text;
					if(ddlLogic.SelectedIndex == 0)
					{
						ddlLogic.SelectedIndex = 1;
					}
				}
				return;
			}
			if(sender.ToString() == "ToolbarButton - btnChoose")
			{
				// Items[2] is the choose/edit toggle; its text records which input is active.
				ToolbarButton ToolBtn1 = (ToolbarButton)Toolbar1.Items[2];
				if(ToolBtn1.Text == "选择")
				{
					ToolBtn1.Text = "编辑";
					ToolBtn1.ImageUrl = "../../images/edit.png";
					txtFilterValue.Visible = false;
					ddlFieldMembers.Visible = true;
					// Reuses the change handler to fill the value list for the current field now
					// that it is visible.
					ddlField_SelectedIndexChanged(null,null);
				}
				else
				{
					ToolBtn1.Text = "选择";
					ToolBtn1.ImageUrl = "../../images/choose.png";
					txtFilterValue.Visible = true;
					ddlFieldMembers.Visible = false;
				}
				return;
			}
			if(sender.ToString() == "ToolbarButton - btnClear")
			{
				// Returns logic to index 0 and disables it, so the next condition is again treated
				// as the first, and disables 确定 until something is added.
				ddlLogic.SelectedIndex = 0;
				UIUtil.EnableToolbarButton(Toolbar1,"确定",false);
				ddlLogic.Enabled = false;
				txtFilterClause.Text = "";
				ViewState["FilterClause"] = "";
				return;
			}
			if(sender.ToString() == "ToolbarButton - btnOK")
			{
				//检查筛选条件可行性
				SqlCommand sqlCommand1 = new SqlCommand();   
				sqlCommand1.Connection = this.sqlConnection1;   
				// top 0 runs the clause against 物料档案_基本档案 without fetching rows; any SQL error is
				// reported as a bad filter string and the dialog stays open.
				sqlCommand1.CommandText = "select  top 0 * from 物料档案_基本档案  where "+ txtFilterClause.Text;
				this.sqlConnection1.Open();
				SqlDataReader myReader;
				try
				{
					myReader = sqlCommand1.ExecuteReader();
				}
				catch
				{
					JSUtil.Alert(this,"筛选字符串格式错误！");
					this.sqlConnection1.Close();
					return ;
				}
				myReader.Close();
				this.sqlConnection1.Close();
				// The chooser's main frame reads this event and argument and clears the event
				// after applying it.
				Session.Add("Event","Filter");
				Session.Add("EventArg",txtFilterClause.Text);
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
			}
		}

		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(!ddlFieldMembers.Visible)
			{
				return;
			}
			//筛选条件
			string strSql = "Select distinct " + ddlField.SelectedItem.Text + 
				"  FROM    物料档案_基本档案";

			// The range is the only condition here, so it opens the where clause directly.
			if(ViewState["strWhere"].ToString() != "")
			{
				strSql += " where  " + ViewState["strWhere"].ToString();
			}
			strSql += " order by " + ddlField.SelectedItem.Text;
			DBZenberia dbhexie = new DBZenberia();
			dbhexie.ExecuteSelectCommand(strSql,"物料档案_基本档案");
			DataTable dt = dbhexie.theDataSet.Tables["物料档案_基本档案"];
			ddlFieldMembers.Items.Clear();
			ListItem li;
			for(int i = 0;i < dt.Rows.Count;i ++)
			{
				// Index 3 is 购制: the value keeps the stored code while the text replaces P, M, W
				// and C with display words, so code M shows as 自制.
				if(ddlField.SelectedIndex != 3)
				{
					li = new ListItem(dt.Rows[i][0].ToString(),
						dt.Rows[i][0].ToString());
				}
				else
				{
					li = new ListItem(dt.Rows[i][0].ToString().Replace("P","采购").Replace("M","自制").Replace("W","外协").Replace("C","成品"),
						dt.Rows[i][0].ToString());
				}
				ddlFieldMembers.Items.Add(li);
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.ddlField.SelectedIndexChanged += new System.EventHandler(this.ddlField_SelectedIndexChanged);
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
