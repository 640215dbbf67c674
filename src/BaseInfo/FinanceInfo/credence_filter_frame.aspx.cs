/*
 * Builds a filter for the voucher-category master table. The user picks a field, operator, logic
 * connector and value, and each Add appends one condition line to a clause kept in ViewState
 * across postbacks. The value comes from the free text box or, in choose mode, from a drop-down
 * filled with that field's distinct stored values. OK runs the clause against the table as a test
 * query. If the query executes, the clause is handed back through Session as "Event"/"EventArg"
 * and the window closes with returnValue "SubmitForm".
 */
namespace brametra.BaseInfo.FinanceInfo
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;
	using System.Text;
	using System.Data.SqlClient;
	using brametra;

	///<summary>
	///凭证类别过滤窗口类
	///</summary>	
	public class credence_filter_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label7;
		SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// A new page instance is built for each request, so this builder is empty on each Add and
		/// then holds the whole accumulated clause.
		/// </summary>
		protected System.Text.StringBuilder strRp = new StringBuilder();
		private void Page_Load(object sender, System.EventArgs e)
		{//检查权限
			// Without a logged-in user id, the page redirects to the login page before any filter
			// handling runs.
			if(Session["uid"]==null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}

			if(!IsPostBack)
			{
				// Logic item 0 serves the first condition, and the list stays locked until an Add
				// has happened.
				ddlLogic.Enabled = false;	// 为了防止过滤子句为空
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

		///<summary>
		///工具栏触发过滤事件函数
		///</summary>		
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			//取消过滤
			if (sender.ToString()=="ToolbarButton - btnCancel") 
			{
				JSUtil.CloseWindow(this);
			}
			//增加过滤子句
			else if (sender.ToString()=="ToolbarButton - btnAdd")
			{
				//文字模式关闭逻辑连接不可更改
				ddlLogic.Enabled = true;

				string fieldValue;
				if(txtFilterValue.Visible)
				{
					fieldValue = txtFilterValue.Text.Trim();
				}
				else
				{
					// With nothing selected the value is empty, which triggers the alert below.
					fieldValue = ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;
				}

				//文本框内为空
				if(fieldValue == "")
				{
					JSUtil.Alert(this,new ZenberiaDataBase().Info(1511));
					return;
				}
				//凭证类别主表5个字段
				if(ddlField.SelectedItem.Text == "凭证类别字"||
					ddlField.SelectedItem.Text == "凭证类别排序号"||
					ddlField.SelectedItem.Text == "限制方式"||
					ddlField.SelectedItem.Text == "凭证类别名称"||	
					ddlField.SelectedItem.Text == "其它系统是否使用" )
				{
					// Doubling single quotes keeps the value a single SQL string literal, e.g.
					// O'Neil becomes O''Neil.
					fieldValue = fieldValue.Replace("'","''");
					if (ddlOperator.SelectedItem.Text == "包含" )
					{
						// For "contains", abc becomes %abc%.
						fieldValue = "%" + fieldValue + "%" ;
					}

					if(!Toolbar1.Items[0].Enabled)
					{
						Toolbar1.Items[0].Enabled = true;
					}
					// The clause is rebuilt from ViewState, so any hand edits in the clause text
					// box are discarded on Add.
					txtFilterClause.Text = Convert.ToString(ViewState["FilterClause"]);
					txtFilterClause.Text += ddlLogic.SelectedItem.Value+ddlField.SelectedItem.Text+ddlOperator.SelectedItem.Value;
					// Each condition is connector + field caption + operator value + quoted value,
					// ending in a newline.
					txtFilterClause.Text += "'"+fieldValue+"' \n";

					strRp.Append(txtFilterClause.Text);
					// Quoted True/False anywhere in the clause become 1 and 0, matching stored bit
					// values, e.g. 'True' becomes 1.
					strRp.Replace("'True'","1");
					strRp.Replace("'False'","0");
					txtFilterClause.Text = strRp.ToString();
					ViewState["FilterClause"] = txtFilterClause.Text;

					//一般为真
					if(ddlLogic.SelectedIndex == 0)
					{
						// Later conditions take the connector at index 1 unless the user picks
						// another.
						ddlLogic.SelectedIndex = 1;
					}

				}
			}		
			//选择项目值
			else if(sender.ToString()=="ToolbarButton - btnChoose")
			{
				ToolbarButton btn = (ToolbarButton)Toolbar1.Items[2];
				//选择
				if(btn.Text == "选择")
				{
					btn.Text = "编辑";
					btn.ImageUrl = "../../images/edit.png";
					txtFilterValue.Visible = false;
					ddlFieldMembers.Visible = true;

					// Fills the value list at once for the current field, since no field change
					// has fired yet.
					ddlField_SelectedIndexChanged(null,null);

				}
				//编辑
				else
				{
					btn.Text = "选择";
					btn.ImageUrl = "../../images/choose.png";
					txtFilterValue.Visible = true;
					ddlFieldMembers.Visible = false;
				}

				
			}
			//清除过滤
			else if(sender.ToString()=="ToolbarButton - btnClear")
			{
				txtFilterClause.Text = "";
				ViewState["FilterClause"] = "";

				Toolbar1.Items[0].Enabled = false;

				ddlLogic.SelectedIndex = 0;
			}
			//确定
			else if(sender.ToString()=="ToolbarButton - btnOK")
			{
				SqlCommand dbs0=new SqlCommand();
				dbs0.Connection=sqlConnection1;
				dbs0.CommandText="select * from 基础信息_凭证类别主表 where ";
				sqlConnection1.Open();
				SqlDataReader sqlReader;
				try
				{
					// If parameterizing or executing the clause throws, the error is shown, the
					// connection is closed and the dialog stays open.
					dbs0.CommandText+=DBUtil.ParameterizeFilter(Convert.ToString(ViewState["FilterClause"]),dbs0);
					sqlReader=dbs0.ExecuteReader();
				}catch(Exception e1)
				{
					JSUtil.Alert(this,new ZenberiaDataBase().Info(1515)+e1.Message);
					sqlConnection1.Close();
					return;
				}	
				// The reader only proves the clause runs; no rows are read.
				sqlReader.Close();
				sqlConnection1.Close();

				Session.Add("Event","Filter");
				// The raw clause from ViewState is passed on, not the parameterized command text.
				Session.Add("EventArg",Convert.ToString(ViewState["FilterClause"]));
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
			}
		}
		///<summary>
		///过滤项更改，过滤值备选项更改
		///</summary>
		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			//非选择模式
			if(!ddlFieldMembers.Visible)
			{
				// In text mode the value list is hidden, so no query is needed.
				return;
			}

			// Brackets with doubled ] make the caption a delimited column name, e.g. a]b becomes
			// [a]]b].
			string field = "[" + ddlField.SelectedItem.Text.Replace("]","]]") + "]";
			SqlCommand dbs0=new SqlCommand();
			dbs0.Connection=sqlConnection1;
			dbs0.CommandText = "select distinct "+field+" from 基础信息_凭证类别主表 order by "+field;
			sqlConnection1.Open();
			SqlDataReader sqlReader;
			sqlReader=dbs0.ExecuteReader();
			ddlFieldMembers.Items.Clear();
			while(sqlReader.Read())
			{
				ddlFieldMembers.Items.Add(sqlReader[0].ToString());
			}
			sqlReader.Close();
			sqlConnection1.Close();

		}
	}
}
