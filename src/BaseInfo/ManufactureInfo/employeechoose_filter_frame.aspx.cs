/*
 * Builds a filter clause one condition at a time and returns it through the session. Field choices
 * are the captions of the DataTable stored under tblID. Each Add appends logic, field, operator
 * and a quoted value to txtFilterClause, and ViewState keeps the text across postbacks. The value
 * comes from the text box or, after the choose button toggles, from a list of that column's
 * distinct values filled by ddlField_SelectedIndexChanged. OK stores Event=Filter and the clause
 * in EventArg, then closes with SubmitForm as the return value.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Configuration;
using System.Data.SqlClient;
namespace brametra.BaseInfo.ManufactureInfo
{
	/// <summary>
	/// Summary description for employeechoose_filter_frame.
	/// </summary>
	public class employeechoose_filter_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
	
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// The clause is restored from ViewState at the start of every request. A missing entry
			// gives an empty string, because Convert.ToString of null returns "".
			txtFilterClause.Text = Convert.ToString(ViewState["FilterClause"]);
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			if(Session["tblID"]==null) return;
			System.Data.DataTable dtAll=new DataTable();
			dtAll=(DataTable) Session["tblID"];
			// Captions, not column names, are offered, and ddlField_SelectedIndexChanged matches
			// on the same captions.
			for(int i=0;i<dtAll.Columns.Count;i++)
			{
				ddlField.Items.Add(dtAll.Columns[i].Caption);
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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.ddlField.SelectedIndexChanged += new System.EventHandler(this.ddlField_SelectedIndexChanged);
			this.ID = "employeechoose_filter_frame";
			this.Load += new System.EventHandler(this.Page_Load);
		
		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString() == "ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
			}
			else if(sender.ToString() == "ToolbarButton - btnAdd")
			{
				//得到筛选值
				string strFilterValue;
				// Which control supplies the value depends on the visibility that btnChoose
				// toggles.
				if(txtFilterValue.Visible)
				{
					strFilterValue=txtFilterValue.Text.Trim();
				}
				else
				{
					strFilterValue=ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;
				}
				if(strFilterValue=="")
				{
					JSUtil.Alert(this,"筛选值为空！");
					return;
				}
				// Doubling single quotes keeps the value inside its quoted literal. For example,
				// O'Neil becomes O''Neil.
				strFilterValue=strFilterValue.Replace("'","''");//防止用户输入错误
				// The 包含 operator wraps the value in % wildcards, so abc is written as '%abc%'.
				if(ddlOperator.SelectedItem.Text=="包含")
				{
					strFilterValue="%" + strFilterValue + "%";
				}				
				//使能 
				if(!Toolbar1.Items[0].Enabled) Toolbar1.Items[0].Enabled=true;
				//添加过滤语句			
				txtFilterClause.Text = txtFilterClause.Text + ddlLogic.SelectedItem.Value + ddlField.SelectedItem.Text + ddlOperator.SelectedItem.Value;
				// Each condition ends with a line break. The text is saved to ViewState because
				// Page_Load rebuilds the text box from there on every postback.
				txtFilterClause.Text = txtFilterClause.Text + "'" + strFilterValue + "' \n";
				ViewState["FilterClause"] = txtFilterClause.Text;
				// After the first condition, the logic list moves off its first entry. btnClear
				// sets it back to 0.
				if(ddlLogic.SelectedIndex==0)
				{
					ddlLogic.SelectedIndex=1;
				}			
			}
			else if(sender.ToString() == "ToolbarButton - btnChoose")
			{
				//得到工具按钮
				Microsoft.Web.UI.WebControls.ToolbarButton btnChoose=(Microsoft.Web.UI.WebControls.ToolbarButton)Toolbar1.Items[2];
				if(btnChoose.Text == "选择")
				{
					btnChoose.Text="编辑";
					btnChoose.ImageUrl="../../images/edit.png";
					txtFilterValue.Visible=false;
					ddlFieldMembers.Visible=true;
					ddlField_SelectedIndexChanged(null,null);
				}
				else
				{
					btnChoose.Text="选择";
					btnChoose.ImageUrl="../../images/choose.png";
					txtFilterValue.Visible=true;
					ddlFieldMembers.Visible=false;
				}
			}
			else if(sender.ToString() == "ToolbarButton - btnClear")
			{
				// Clears the clause and its ViewState copy, disables the first toolbar item until
				// the next Add, and resets the logic list.
				txtFilterClause.Text="";
				ViewState["FilterClause"] = "";
				Toolbar1.Items[0].Enabled=false;
				ddlLogic.SelectedIndex=0;
			}
			else if(sender.ToString() =="ToolbarButton - btnOK")
			{
				//把过滤语句传给right_top,并重新载入数据
				Session.Add("Event","Filter");
				Session.Add("EventArg",txtFilterClause.Text);
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
			}
		}

		/// <summary>
		/// Fills the value list only while it is visible and tblID exists. It finds the column
		/// whose caption equals the chosen field and adds each row's value as text, skipping
		/// repeats. For example, rows A, B, A give A, B. Null cells appear as empty entries.
		/// </summary>
		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			//当选择字段后，往右边下拉框写字段所有值
			if(!ddlFieldMembers.Visible)return;
			if(Session["tblID"]==null) return;
			System.Data.DataTable dtAll=new DataTable();
			dtAll=(DataTable) Session["tblID"];
			ListItem li=new ListItem();
			for(int j=0;j<dtAll.Columns.Count;j++)
			{
				if(ddlField.SelectedItem.Text==dtAll.Columns[j].Caption)
				{
					ddlFieldMembers.Items.Clear();
					for(int i=0;i<dtAll.Rows.Count;i++)
					{
						li.Text=dtAll.Rows[i][j].ToString();
						if(ddlFieldMembers.Items.FindByText(li.Text)==null)
							ddlFieldMembers.Items.Add(dtAll.Rows[i][j].ToString());
					}
				}
			}	
		}
	}
}
