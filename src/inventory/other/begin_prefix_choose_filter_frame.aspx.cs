/*
 * Builds a text filter clause for the numbering table in a pop-up window, one condition at a time,
 * from a field list, an operator, a logic connector and either a typed value or a value picked
 * from the field's distinct stored values. The clause is kept both in the text box and in view
 * state. On OK it is trial-run against the table, stored in the session under "Event" and
 * "EventArg", and the window closes with a return value for its opener.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Microsoft.Web.UI.WebControls;

namespace brametra.inventory.other
{
	public class begin_prefix_choose_filter_frame : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		/// <summary>
		/// One connection per page instance, opened and closed only while the OK button's filter is
		/// checked.
		/// </summary>
		protected SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Runs on every request before the toolbar handler, so typed edits to the clause box
			// are replaced by the view-state copy; the clause changes only through the toolbar.
			txtFilterClause.Text = Convert.ToString(ViewState["FilterClause"]);
			if(( Session["uid"] == null) || (Session["uid"].ToString()== "" ))
			{	
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();			
			}
			if(!Page.IsPostBack)
			{
				ddlLogic.Enabled = false;
				
				// Kept as a where condition for listing field members; an empty string means no
				// condition.
				ViewState["strID"] = Session["SelectIF"];
				string[] arySysInfo = {"前缀", "当前编号", "说明","结束编号"};
				// GetUpperBound(0) is the last index, so all four names are added, each with the
				// same text and value.
				for(int i=0;i<=arySysInfo.GetUpperBound(0);i++)
				{
					System.Web.UI.WebControls.ListItem li = new System.Web.UI.WebControls.ListItem(arySysInfo[i],arySysInfo[i]);
					ddlField.Items.Add(li);	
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.ddlField.SelectedIndexChanged += new System.EventHandler(this.ddlField_SelectedIndexChanged);
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.ID = "begin_prefix_choose_filter_frame";
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			//  取消筛选选项
			if (sender.ToString()=="ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
				return;
			}
			//  单击添加按钮时处理
			if(sender.ToString()=="ToolbarButton - btnAdd")
			{
				// After the first condition, a connector can be chosen for the next one.
				ddlLogic.Enabled = true;
			
				string strInValue;
				if(txtFilterValue.Visible)
				{
					strInValue = txtFilterValue.Text.Trim();
				}
				else
				{
					// No selected member yields an empty value, which is rejected just below.
					strInValue = ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;
				}
				if(strInValue  =="")
				{
                    
					JSUtil.Alert(this , "筛选值不能为空！");
					return;
				}
			
				// Doubling single quotes keeps the value inside the quoted literal appended below.
				strInValue = strInValue.Replace("'","''");
				//  如果操作符为包含的处理
				if(ddlOperator.SelectedItem.Text =="包含")
				{
					// For example, "AB" becomes "%AB%".
					strInValue = "%"+ strInValue+"%";
				}
       
				// Once a condition exists, the button labelled 确定 is enabled so the clause can be
				// submitted.
				if(!Toolbar1.Items[0].Enabled)
				{
					UIUtil.EnableToolbarButton(Toolbar1,"确定",true);
				
				}

				// Appends connector, field and operator values, then the quoted value and a
				// newline; with value AB and 包含 the tail is '%AB%' followed by a newline.
				txtFilterClause.Text += ddlLogic.SelectedItem.Value +  ddlField.SelectedItem.Value  +
					ddlOperator.SelectedItem.Value; 	
				txtFilterClause.Text +=  "'" + strInValue +"' \n";
				ViewState["FilterClause"] = txtFilterClause.Text;
				//  如果逻辑关系为开始项，就设置成下一个元素
				if(ddlLogic.SelectedIndex==0)
				{
					// Index 0 is the starting connector, used only for the first condition, so
					// later conditions get a joining connector.
					ddlLogic.SelectedIndex = 1;
				}
		
				//检查类别为“开关”
				if(ddlField.SelectedItem.Text =="开关")
				{
					if (strInValue !="0" && strInValue!="1")
					{
						JSUtil.Alert(this,"筛选值必须为0或1！");
						return;
					}
					if (ddlOperator.SelectedItem.Text=="包含")
					{
						JSUtil.Alert(this,"筛选条件不能为“包含”！");
						return;
					}
					if(!Toolbar1.Items[0].Enabled)
					{
						UIUtil.EnableToolbarButton(Toolbar1,"确定",true);
					}

					txtFilterClause.Text += ddlLogic.SelectedItem.Value +  ddlField.SelectedItem.Text  +
						ddlOperator.SelectedItem.Text; 	
					txtFilterClause.Text +=  strInValue +" \n";
					ViewState["FilterClause"] = txtFilterClause.Text;
					if(ddlLogic.SelectedIndex==0)
					{
						ddlLogic.SelectedIndex = 1;
					}

				}
			}
			else if (sender.ToString()=="ToolbarButton - btnChoose")
			{	
				// The third toolbar item toggles between typing a value and picking one; its text
				// records the current mode.
				ToolbarButton tb = (ToolbarButton)Toolbar1.Items[2];
				if(tb.Text == "选择")
				{
					tb.Text ="编辑";
					tb.ImageUrl = "../../images/edit.png";
					txtFilterValue.Visible = false;
					ddlFieldMembers.Visible = true;
					// Called directly with null arguments to refill the member list for the
					// current field now that it is visible.
					ddlField_SelectedIndexChanged(null,null);
			
				}
				else
				{
					tb.Text= "选择";
					tb.ImageUrl = "../../images/choose.png";
					txtFilterValue.Visible = true;
					ddlFieldMembers.Visible = false;
				}
			}
			//  单击清空处理
			else if(sender.ToString()=="ToolbarButton - btnClear")
			{
				// Returns the page to its initial state: starting connector, connector locked, OK
				// disabled and both copies of the clause emptied.
				ddlLogic.SelectedIndex=0;
				ddlLogic.Enabled = false;
				UIUtil.EnableToolbarButton(Toolbar1,"确定",false);
				txtFilterClause.Text  ="";
				ViewState["FilterClause"] = "";
			}
			//单击确定处理
			else if(sender.ToString()=="ToolbarButton - btnOK")
			{
				SqlCommand sqlCommand1 = new SqlCommand();
				sqlCommand1.Connection=sqlConnection1;
				// "top 0" returns no rows, so running the query only checks that the appended
				// clause is accepted by the server.
				sqlCommand1.CommandText = "select top 0 * from 系统数据_单据编号 where ";
				sqlConnection1.Open();
				SqlDataReader sqlDataReader;
				try
				{
					// The clause text goes through DBUtil.ParameterizeFilter together with the
					// command, and the result is appended after "where".
					sqlCommand1.CommandText += DBUtil.ParameterizeFilter(txtFilterClause.Text, sqlCommand1);
					sqlDataReader = sqlCommand1.ExecuteReader();
				}
				catch
				{
					JSUtil.Alert(this,"筛选字符串格式错误！");
					// The connection is opened before the try block, so the failure path must
					// close it here.
					sqlConnection1.Close();
					return;
				}
				sqlDataReader.Close();
				sqlConnection1.Close();
				Session.Add("Event","Filter");
	
				
				Session.Add("EventArg",txtFilterClause.Text);
				
				// The opener reads this return value after the window closes.
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
			}
		}

		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// In typing mode the member list is not shown, so no query is run.
			if(!ddlFieldMembers.Visible)
			{
				return;
			}
			string strTableName = "系统数据_单据编号";
			// Lists each distinct value of the selected column, limited by the saved condition and
			// sorted by that column.
			string strCommand = "Select distinct " +ddlField.SelectedItem.Value +" from 系统数据_单据编号  ";
			if(ViewState["strID"].ToString()!="")
			{
				strCommand += "  where " + ViewState["strID"].ToString();
			}
			strCommand += " order by " + ddlField.SelectedItem.Value;
			DBZenberia dbh = new DBZenberia();
			dbh.ExecuteSelectCommand(strCommand,strTableName);
			DataTable DT = dbh.theDataSet.Tables[strTableName];
			// Cleared first so the list holds only the current field's values, each row's first
			// column serving as both text and value.
			ddlFieldMembers.Items.Clear();
			for(int j=0;j<DT.Rows.Count;j++)
			{
				System.Web.UI.WebControls.ListItem li = new System.Web.UI.WebControls.ListItem(DT.Rows[j][0].ToString(),DT.Rows[j][0].ToString());
				ddlFieldMembers.Items.Add(li);	
			}
		}
	}
}
