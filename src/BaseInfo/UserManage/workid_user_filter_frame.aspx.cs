/*
 * Lets a logged-in user build a filter over employee records, one condition at a time, and hand
 * the finished filter back to the window that opened this page. Each press of the add button
 * appends a condition line to the clause kept in ViewState["FilterClause"] and shows the whole
 * clause in txtFilterClause. The choose button switches value entry between free text and a
 * dropdown that ddlField_SelectedIndexChanged fills from the database. The OK button test-runs the
 * clause against the employee join. If it runs, the clause goes into Session "Event"/"EventArg"
 * and the window closes with returnValue "SubmitForm".
 */
namespace brametra.BaseInfo.UserManage
{
	using System;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	public class workid_user_filter_frame : System.Web.UI.Page
	{
		/// <summary>
		/// Connector placed before each condition; disabled until the first add, after which index
		/// 0 moves to index 1 so later lines get that entry's value.
		/// </summary>
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Data.SqlClient.SqlConnection sqlConnection1;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
            // Requests without a non-empty "uid" in session go to the login page and stop here.
            if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			
			// Set on every request, because InitializeComponent creates a new SqlConnection each
			// time.
			sqlConnection1.ConnectionString=System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];
				
			if(!this.Page.IsPostBack)
			{
				ddlLogic.Enabled=false;
			}
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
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
			// Buttons are told apart only by the string that sender.ToString() returns.
			if(sender.ToString()=="ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
			}
			else if(sender.ToString()=="ToolbarButton - btnAdd")
			{
				ddlLogic.Enabled=true;
				string sValue;
				// Which control supplies the value depends on the mode that btnChoose last set.
				if(txtFilterValue.Visible)
				{
					sValue=txtFilterValue.Text.Trim();
				}
				else
				{
					sValue=ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;
				}
				if(sValue=="")
				{
					JSUtil.Alert(this,"筛选值为空！");
					return;
				}
				// Doubling single quotes keeps a value such as O'Neil inside its quoted literal as
				// O''Neil.
				sValue = sValue.Replace("'","''");
				// The "包含" operator wraps the value in percent signs, so abc becomes %abc%.
				if(ddlOperator.SelectedItem.Text=="包含")
					sValue = "%"+sValue+"%";
				// For ordinary fields, a line joins the Value of logic, field and operator with
				// the quoted value, then a space and a newline.
				if(ddlField.SelectedItem.Text!="开关")
				{
					// Items[0] is taken to be the OK button, which stays disabled until a
					// condition exists.
					if(!Toolbar1.Items[0].Enabled)
						UIUtil.EnableToolbarButton(Toolbar1,"确定",true);
					ViewState["FilterClause"]=Convert.ToString(ViewState["FilterClause"])+ddlLogic.SelectedItem.Value+ddlField.SelectedItem.Value+ddlOperator.SelectedItem.Value+"'"+sValue+"' \n";
					txtFilterClause.Text=(string)ViewState["FilterClause"];
					if(ddlLogic.SelectedIndex==0)
					{
						ddlLogic.SelectedIndex=1;
					}
				}
				
				// Switch field lines use the field and operator Text instead of Value, and the
				// value stays unquoted, so it must be exactly 0 or 1.
				if(ddlField.SelectedItem.Text=="开关")
				{
					if(sValue!="0" && sValue!="1")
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
						UIUtil.EnableToolbarButton(Toolbar1,"确定",true);
					ViewState["FilterClause"]=Convert.ToString(ViewState["FilterClause"])+ddlLogic.SelectedItem.Value+ddlField.SelectedItem.Text+ddlOperator.SelectedItem.Text+sValue+" \n";
					txtFilterClause.Text=(string)ViewState["FilterClause"];
					if(ddlLogic.SelectedIndex==0)
					{
						ddlLogic.SelectedIndex=1;
					}
				}
			}
			else if(sender.ToString()=="ToolbarButton - btnChoose")		//选择
			{
				// Items[2] is the choose button; its label text records which entry mode is
				// active.
				Microsoft.Web.UI.WebControls.ToolbarButton btn=(Microsoft.Web.UI.WebControls.ToolbarButton)Toolbar1.Items[2];
				if(((Microsoft.Web.UI.WebControls.ToolbarLabel)btn).Text=="选择")
				{
					((Microsoft.Web.UI.WebControls.ToolbarLabel)btn).Text="编辑";
					((Microsoft.Web.UI.WebControls.ToolbarLabel)btn).ImageUrl="../../images/edit.png";
					txtFilterValue.Visible=false;
					ddlFieldMembers.Visible=true;
					// Called directly so the list is filled for the field already selected.
					ddlField_SelectedIndexChanged(null,null);
				}
				else
				{
					((Microsoft.Web.UI.WebControls.ToolbarLabel)btn).Text="选择";
					((Microsoft.Web.UI.WebControls.ToolbarLabel)btn).ImageUrl="../../images/choose.png";
					txtFilterValue.Visible=true;
					ddlFieldMembers.Visible=false;
				}
			}
			else if(sender.ToString()=="ToolbarButton - btnClear")		//清空
			{
				// Puts the page back to its first-load state and empties the stored clause.
				ddlLogic.SelectedIndex=0;
				UIUtil.EnableToolbarButton(Toolbar1,"确定",false);
				ddlLogic.Enabled=false;
				txtFilterClause.Text="";
				ViewState["FilterClause"]="";
			}
			else if(sender.ToString()=="ToolbarButton - btnOK")
			{
				SqlCommand myCommand=new SqlCommand();
				myCommand.Connection=sqlConnection1;
				// The clause is appended after "where"; an empty clause leaves a bare where, which
				// fails in the catch below.
				myCommand.CommandText="select * from 基础信息_员工编号 as a INNER JOIN 基础信息_部门编号 as b "+ 
                						"  ON a.部门编号 = b.部门编号  INNER JOIN 基础信息_用户口令  as c "+
                						"  on c.用户帐号=a.用户帐号 "+
                    					"  INNER JOIN  基础信息_岗位编号 as d ON c.岗位编号 = d.岗位编号 "+ 
                						" where ";
				
				sqlConnection1.Open();
				SqlDataReader myReader;
				try
				{
					// Running the reader only tests the clause, and any exception in
					// parameterizing or executing is reported as a format error; no rows are read.
					myCommand.CommandText+=DBUtil.ParameterizeFilter(Convert.ToString(ViewState["FilterClause"]),myCommand);
					myReader=myCommand.ExecuteReader();
				}
				catch
				{
					JSUtil.Alert(this,"筛选字符串格式错误！");
					sqlConnection1.Close();
					return;
				}
				myReader.Close();
				sqlConnection1.Close();
				
				Session.Add("Event","Filter");
				// The opener receives the clause exactly as built, not the parameterized text.
				Session.Add("EventArg",Convert.ToString(ViewState["FilterClause"]));
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
			}
		}

		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Queries run only in list mode, so field changes in text mode cost nothing.
			if(!ddlFieldMembers.Visible) return;
			SqlCommand myCommand=new SqlCommand();
			myCommand.Connection=sqlConnection1;
			if(ddlField.SelectedItem.Text=="员工编号")
			{
				myCommand.CommandText="select distinct 员工编号 from 基础信息_员工编号 " + 
                    				" order by 员工编号";
                    				
			}
			else if(ddlField.SelectedItem.Text=="员工姓名")
			{
				myCommand.CommandText="select 员工姓名 from 基础信息_员工编号" + 
                                    " order by " + 
                                    " 员工姓名";
			}
			else if(ddlField.SelectedItem.Text=="部门名称")
			{
				myCommand.CommandText="select distinct 部门名称 from 基础信息_部门编号 INNER JOIN 基础信息_员工编号  " + 
                     				"ON 基础信息_部门编号.部门编号 = 基础信息_员工编号.部门编号 " + 
                     				" order by " + 
                    				" 基础信息_部门编号.部门名称 ";
			}
			else
			{
				// Any other field uses its selected Value as the column read from the three-table
				// join.
				myCommand.CommandText=" select distinct "+ddlField.SelectedItem.Value+"  from "+ 
									   " 基础信息_员工编号  as a,基础信息_用户口令 as c,基础信息_岗位编号 as d "+ 
									   "  where "+
									   "  a.用户帐号=c.用户帐号 "+ 
									   "  and "+
									   "  c.岗位编号=d.岗位编号";
			}
			
			sqlConnection1.Open();
			SqlDataReader myReader=myCommand.ExecuteReader();
			// Cleared before refilling; each item's text and value are the first column of a row.
			ddlFieldMembers.Items.Clear();
			while(myReader.Read())
			{
				ddlFieldMembers.Items.Add(myReader[0].ToString());
			}
			myReader.Close();
			sqlConnection1.Close();
		}
	}
}
