/*
 * Lets the user build a SQL filter on 仓储库存_申请主表 one condition at a time and hand it back to the
 * calling page. The clause text builds up in ViewState["FilterClause"], which Page_Load copies
 * into txtFilterClause on every request; btnAdd appends to it and btnClear resets it. btnChoose
 * switches the value input between a free text box and a dropdown filled with the column's
 * distinct values. btnOK test-runs the clause. If it parses, btnOK leaves it in Session (Event set
 * to Filter, EventArg holding the clause), sets window.returnValue and closes the window.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.inventory.Production
{
	/// <summary>
	/// application_choose_filter_frame 的摘要说明。
	/// </summary>
	public class application_choose_filter_frame : System.Web.UI.Page
	{ protected System.Data.SqlClient.SqlConnection sqlConnection1=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Read before the login check so the box always shows the last built clause. On first
			// load ViewState holds nothing, and Convert.ToString gives an empty string.
			txtFilterClause.Text = Convert.ToString(ViewState["FilterClause"]);
			// 在此处放置用户代码以初始化页面

			#region 检查用户是否已登录，如没有登录则跳转到登录画面
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			#endregion

			if( !Page.IsPostBack )
			{
				// The field list uses the same four column names as the grid in
				// application_choose_main. Each item's value equals its text, because the value
				// goes straight into the SQL as a column name.
				string[] strs=new string[4];
				strs[0]="申请单号";
				strs[1]="申请日期";
				strs[2]="部门编号";
				strs[3]="状态";
				// The connector list stays disabled until the first condition is added, so its
				// first entry is the one used for that condition.
				ddlLogic.Enabled=false;
				ListItem llt;
				for(int i=0;i<=strs.GetUpperBound(0);i++)
				{
					llt=new ListItem(strs[i],strs[i]);
					ddlField.Items.Add(llt);
				}
			}
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
			}
			else if(sender.ToString()=="ToolbarButton - btnAdd")
			{
				ddlLogic.Enabled = true;

				string filterValue;
				// The value comes from whichever input btnChoose has made visible; an empty
				// dropdown selection counts as an empty value and is rejected.
				if( txtFilterValue.Visible )
					filterValue = txtFilterValue.Text.Trim();
				else
					filterValue = ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;

				if( filterValue == "" )
				{
					JSUtil.Alert(this,"筛选值不能为空！");
					return;
				}

				// Doubling single quotes keeps the value inside its quoted literal, so O'Neil is
				// written as 'O''Neil'. For the 包含 operator the value is then wrapped in percent
				// signs, so A1 becomes %A1%.
				filterValue = filterValue.Replace("'","''");

				if(ddlOperator.SelectedItem.Text=="包含")
				{
					filterValue = "%" + filterValue + "%";
				}

				// Items[0] is treated as the OK button; it is enabled as soon as the clause holds
				// at least one condition.
				if( !Toolbar1.Items[0].Enabled )
				{
					UIUtil.EnableToolbarButton(Toolbar1,"确定", true);
				}
				// Each condition is written as the connector value, the field, the operator value
				// and the quoted value, followed by a newline. For example, a 部门编号 condition with
				// value 0102 ends in '0102' and a line break.
				txtFilterClause.Text = txtFilterClause.Text + ddlLogic.SelectedItem.Value + ddlField.SelectedItem.Value +
					   ddlOperator.SelectedItem.Value;
				txtFilterClause.Text = txtFilterClause.Text + "'" + filterValue + "' \n";
				ViewState["FilterClause"] = txtFilterClause.Text;

				// After the first condition the connector moves from index 0 to index 1, so later
				// conditions are joined with the second entry unless the user picks another.
				if( ddlLogic.SelectedIndex == 0 )
					ddlLogic.SelectedIndex = 1;

				if(ddlField.SelectedItem.Text=="开关")
				{
					if(filterValue!="0"&&filterValue!="1")
					{
						JSUtil.Alert(this,"筛选值必须为0或1！");
						return;
					}
					if(ddlOperator.SelectedItem.Text=="包含")
					{
						JSUtil.Alert(this,"筛选条件不能为“包含”！");
						return;
					}

					if( !Toolbar1.Items[0].Enabled )
					{
						UIUtil.EnableToolbarButton(Toolbar1,"确定", true);
					}
					txtFilterClause.Text = txtFilterClause.Text + ddlLogic.SelectedItem.Value + ddlField.SelectedItem.Text +
						ddlOperator.SelectedItem.Text;
					txtFilterClause.Text = txtFilterClause.Text + filterValue + " \n";
					ViewState["FilterClause"] = txtFilterClause.Text;

					if( ddlLogic.SelectedIndex == 0 )
						ddlLogic.SelectedIndex = 1;
				}
			}
			else if(sender.ToString()=="ToolbarButton - btnChoose")
			{
				// Items[2] is the choose/edit toggle, and its text records the current input mode.
				// Switching to the dropdown calls ddlField_SelectedIndexChanged directly to fill
				// it for the current field.
				ToolbarButton lb=(ToolbarButton)Toolbar1.Items[2];
				if(lb.Text=="选择")
				{
					lb.Text="编辑";
					lb.ImageUrl="../../images/edit.png";
					txtFilterValue.Visible=false;
					ddlFieldMembers.Visible=true;
					ddlField_SelectedIndexChanged(null,null);
				}
				else
				{
					lb.Text="选择";
					lb.ImageUrl="../../images/choose.png";
					txtFilterValue.Visible=true;
					ddlFieldMembers.Visible=false;
				}
			}
			else if(sender.ToString()=="ToolbarButton - btnClear")
			{
				// Clearing resets the connector to index 0 and disables OK, putting the page back
				// in the state it had before any condition was added.
				this.ddlLogic.SelectedIndex=0;
				UIUtil.EnableToolbarButton(Toolbar1,"确定",false);
				txtFilterClause.Text="";
				ViewState["FilterClause"] = "";
			}
			else if(sender.ToString()=="ToolbarButton - btnOK")
			{
				//判断生成的筛选字段是否正确
				SqlCommand objCommand=new SqlCommand();
				objCommand.Connection=sqlConnection1;
				// A top 0 select with the clause makes SQL Server parse and check it without
				// returning rows. An empty or malformed clause throws, shows an alert and keeps
				// the dialog open.
				objCommand.CommandText="select  top 0 * from 仓储库存_申请主表  where "+txtFilterClause.Text;
				sqlConnection1.Open();
				SqlDataReader objReader;
				try
				{
					objReader=objCommand.ExecuteReader();
				}
				catch
				{
					JSUtil.Alert(this,"筛选字符串格式错误！");
					sqlConnection1.Close();
					return;
				}
				objReader.Close();
				sqlConnection1.Close();
				

				// Event and EventArg are the keys that application_choose_main reads on its next
				// load to run ShowFilterResult, after which it clears Event.
				Session.Add("Event","Filter");
				Session.Add("EventArg",txtFilterClause.Text);
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
			}
		}

		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Skipped while the free-text box is in use, so the distinct-value query runs only
			// when the dropdown is visible.
			if(!ddlFieldMembers.Visible) return;

			// For 部门编号 this reads Select distinct 部门编号 FROM 仓储库存_申请主表 order by 部门编号. Each distinct
			// value becomes both the text and the value of a dropdown item, replacing the previous
			// list.
			string sql="Select distinct "+ddlField.SelectedItem.Value+"  FROM  仓储库存_申请主表"
				+" order by " + ddlField.SelectedItem.Value;

			DBZenberia Objdb=new DBZenberia();
			Objdb.ExecuteSelectCommand(sql,"仓储库存_申请主表");
			DataTable DT=Objdb.theDataSet.Tables["仓储库存_申请主表"];
			
			ddlFieldMembers.Items.Clear();
			for(int i=0;i<DT.Rows.Count;i++)
			{
				ListItem llt=new ListItem(DT.Rows[i][0].ToString(),DT.Rows[i][0].ToString());
				ddlFieldMembers.Items.Add(llt);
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
			this.ddlField.SelectedIndexChanged+=new EventHandler(this.ddlField_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	}
}
