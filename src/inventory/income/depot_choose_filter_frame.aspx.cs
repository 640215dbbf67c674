/*
 * A pop-up page that builds a filter clause for the warehouse table one condition at a time. Each
 * condition is made from a field, an operator and a value, which is either typed in or picked from
 * the distinct values that column holds for the current user's warehouses. The growing clause is
 * kept in ViewState across postbacks. On confirm, a zero-row query checks the clause. The clause
 * then goes to the opener through Session and window.returnValue.
 */
namespace brametra.inventory.income 
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Web.UI;
	using System.Data.SqlClient;
	using System.Configuration;
	using Microsoft.Web.UI.WebControls;
	using brametra.CustomControl;

	public class depot_choose_filter_frame : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		/// <summary>
		/// Built from the app setting when the page is constructed; only the OK branch opens it.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);//连接数据库用的
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Runs before the postback event handlers, so Add appends to the stored clause and
			// overwrites any posted text-box edit; null gives an empty string.
			txtFilterClause.Text = Convert.ToString(ViewState["FilterClause"]);
			// Without a logged-in uid the user is redirected and Response.End stops the rest of
			// the request.
			if(Session["uid"]==null||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}

			if(!Page.IsPostBack)
			{
				// The logic connector stays disabled until a first condition exists; Add enables
				// it and Clear disables it again.
				ddlLogic.Enabled = false;
				string []strs={"仓库编号","仓库名称","所属部门","仓库地址","负责人","库位管理"};	
				for(int i=0;i<=strs.GetUpperBound(0);i++)
				{
					ListItem item=new ListItem(strs[i],strs[i]);
					ddlField.Items.Add(item);
				}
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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.ddlField.SelectedIndexChanged += new System.EventHandler(this.ddlField_SelectedIndexChanged);
			this.Toolbar1.ButtonClick += new EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, EventArgs e) 
		{
			// Buttons are told apart by the sender's string form, which carries the button id.
			if(sender.ToString()== "ToolbarButton - btnCancel") 
			{
				JSUtil.CloseWindow(this);
			}
			else
				if(sender.ToString()== "ToolbarButton - btnAdd") 
			{
				ddlLogic.Enabled = true;
				string strFilter;
				// Text mode reads the typed value; picker mode reads the selected value, or empty
				// when nothing is selected.
				if(txtFilterValue.Visible)
					strFilter = txtFilterValue.Text.Trim();
				else
					strFilter = ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;
				if(strFilter == "")
				{
					JSUtil.Alert(this,"筛选值不能为空！");
					return;
				}
				// Single quotes are doubled for the SQL literal. Under 包含 the value is wrapped in
				// % for a pattern match.
				strFilter = strFilter.Replace("'","''");
				if(ddlOperator.SelectedItem.Text=="包含")
				{
					strFilter = "%" + strFilter + "%";
				}
				if(!Toolbar1.Items[0].Enabled)
				{
					UIUtil.EnableToolbarButton(Toolbar1,"确定",true);	
				}
				// With logic value L, field F, operator O and typed ab'c under 包含, this and the
				// next line append L F O '%ab''c%' followed by a space and newline.
				txtFilterClause.Text = txtFilterClause.Text + ddlLogic.SelectedItem.Value + ddlField.SelectedItem.Value + ddlOperator.SelectedItem.Value;
				txtFilterClause.Text = txtFilterClause.Text + "'" + strFilter + "' \n";
				ViewState["FilterClause"] = txtFilterClause.Text;
				// After the first condition the connector moves from index 0 to index 1, so later
				// conditions are joined.
				if(ddlLogic.SelectedIndex == 0)
				{
					ddlLogic.SelectedIndex = 1;
				}
				// For the field shown as 开关, the value must be 0 or 1 and the operator may not be
				// 包含. It then appends an unquoted condition using display texts.
				if(ddlField.SelectedItem.Text == "开关")
				{
					if(strFilter != "0" && strFilter != "1")
					{
						JSUtil.Alert(this,"筛选值必须为0或1！");
						return;
					}
					if(ddlOperator.SelectedItem.Text=="包含")
					{
						JSUtil.Alert(this,"筛选条件不能为“包含”！");
						return;
					}
					if(!Toolbar1.Items[0].Enabled)
					{
						UIUtil.EnableToolbarButton(Toolbar1,"确定",true);	
					}					
					txtFilterClause.Text = txtFilterClause.Text + ddlLogic.SelectedItem.Value + ddlField.SelectedItem.Text + ddlOperator.SelectedItem.Text;
					txtFilterClause.Text = txtFilterClause.Text + strFilter + " \n";
					ViewState["FilterClause"] = txtFilterClause.Text;
					if(ddlLogic.SelectedIndex == 0)
					{
						ddlLogic.SelectedIndex = 1;
					}				
				}
				return;
			} 
			else
				if(sender.ToString()== "ToolbarButton - btnChoose") 
			{
				// The third toolbar item toggles between typed input and the value picker; its
				// caption records the current mode.
				ToolbarButton tmp = (ToolbarButton)Toolbar1.Items[2];
				if(tmp.Text== "选择")
				{
					tmp.Text = "编辑";
					tmp.ImageUrl = "../../images/edit.png";
					txtFilterValue.Visible = false;
					ddlFieldMembers.Visible = true;
					// Called directly to fill the picker for the current field; the handler
					// ignores its arguments.
					ddlField_SelectedIndexChanged(null,null);
				}
				else
				{
					tmp.Text = "选择";
					tmp.ImageUrl = "../../images/choose.png";
					txtFilterValue.Visible = true;
					ddlFieldMembers.Visible = false;
				}
			}
			else
				if(sender.ToString()== "ToolbarButton - btnClear") 
			{
				ddlLogic.SelectedIndex = 0;
				UIUtil.EnableToolbarButton(Toolbar1,"确定",false);
				ddlLogic.Enabled = false;
				txtFilterClause.Text = "";
				ViewState["FilterClause"] = "";
			} 
			else
				if(sender.ToString()== "ToolbarButton - btnOK") 
			{
				SqlCommand sqlCommand1 = new SqlCommand();
				sqlCommand1.Connection = this.sqlConnection1;
				// top 0 returns no rows, so running it only checks that the clause is accepted by
				// the server.
				sqlCommand1.CommandText = "select  top 0 * from 仓储库存_仓库编号 where ";
				sqlConnection1.Open();
				SqlDataReader dataReader;
				try
				{
					// Any exception from DBUtil.ParameterizeFilter or from execution is shown as a
					// format error.
					sqlCommand1.CommandText += DBUtil.ParameterizeFilter(txtFilterClause.Text, sqlCommand1);
					dataReader = sqlCommand1.ExecuteReader();
				}
				catch
				{
					JSUtil.Alert(this,"筛选字符串格式错误！");
					sqlConnection1.Close();
					return;
				}
				dataReader.Close();
				sqlConnection1.Close();
				// The opener reads the event name and the clause text from Session.
				Session.Add("Event","Filter");
				Session.Add("EventArg",txtFilterClause.Text);
				JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
			}
		}

		private void ddlField_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Text mode skips the query entirely.
			if(!ddlFieldMembers.Visible)
			{
				return;
			}
			string sqlCommand;
						
			// Distinct values of the chosen column, limited to warehouses whose 负责人 is the
			// employee linked to the current account.
			sqlCommand = "Select distinct " + ddlField.SelectedItem.Value + "  FROM 仓储库存_仓库编号  where 负责人 in (select top 1 员工编号 from 基础信息_员工编号 where  用户帐号='" + Session["uid"].ToString().Replace("'","''") + "') order by " + ddlField.SelectedItem.Value;
			DBZenberia db = new DBZenberia();
			db.ExecuteSelectCommand(sqlCommand,"仓储库存_仓库编号");
			DataTable dt1 = db.theDataSet.Tables["仓储库存_仓库编号"];
			ddlFieldMembers.Items.Clear();
			for(int i=0;i<dt1.Rows.Count;i++)
			{
				string s1=dt1.Rows[i][0].ToString();
				// Boolean columns, detected from the first row, get values 1 and 0 while the
				// visible text stays unchanged.
				if(dt1.Rows[0][0].GetType () == typeof ( System.Boolean ))
				{
					if(s1.ToLower()=="true")
					{
						s1="1";
					}
					else
					{
						s1="0";
					}
				}
				ListItem item=new ListItem(dt1.Rows[i][0].ToString(),s1);				
				ddlFieldMembers.Items.Add(item);
			}
		}



	}
}
