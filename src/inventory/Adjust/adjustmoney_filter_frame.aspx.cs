/*
 * Builds a SQL filter clause for adjustment bills one condition at a time and hands it back to the
 * window that opened it. Each btnAdd press appends a connector, field, operator and quoted value
 * to txtFilterClause and copies the text to ViewState, from which Page_Load restores it on every
 * request. btnChoose switches value entry between the text box and ddlFieldMembers, which
 * ddlField_SelectedIndexChanged fills with distinct values. btnOK test-runs the clause against
 * 仓储库存_调整主表 and, if it is accepted, stores it in Session under Event and EventArg.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.inventory.Adjust
{
	/// <summary>
	/// adjustmoney_filter_frame 的摘要说明。
	/// </summary>
	public class adjustmoney_filter_frame : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Page_Load runs after posted form values are loaded, so this overwrites any hand
			// edits in the text box with the last clause built by btnAdd.
			txtFilterClause.Text = Convert.ToString(ViewState["FilterClause"]);
			if(Session["uid"] == null || Session["uid"].ToString()=="")
			{
				// Redirect ends the response by default, so nothing below runs unless Session
				// holds a non-empty uid.
				Response.Redirect(Request.ApplicationPath +"/PleaseLogin.aspx");
				Response.End();
			}
			
			if (!Page.IsPostBack)
			{
				// The connector stays disabled until the first condition is added, so the first
				// condition is preceded by whatever item is selected at index 0.
				ddlLogic.Enabled = false;
				string[] strTempArr = new string[2];
				strTempArr[0] = "单据编号";
				strTempArr[1] = "验收日期";
				System.Web.UI.WebControls.ListItem languageitem;
				languageitem = new System.Web.UI.WebControls.ListItem(strTempArr[0],strTempArr[0]);
				ddlField.Items.Add(languageitem);
				languageitem = new System.Web.UI.WebControls.ListItem(strTempArr[1],strTempArr[1]);
				ddlField.Items.Add(languageitem);
			}

		}
	
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString() == "ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
			}
			if (sender.ToString() == "ToolbarButton - btnAdd")
			{
				ddlLogic.Enabled = true;
				string strTemp;
				if (txtFilterValue.Visible == true)
				{
					strTemp = txtFilterValue.Text.Trim();
				}
				else
				{
					strTemp = ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;
				}
				
				if (strTemp == "")
				{
					JSUtil.Alert(this,"筛选值不能为空！");
					return;
				}
				// Single quotes are doubled before the value is wrapped, so A'B with the operator
				// 包含 becomes '%A''B%' in the clause.
				strTemp=strTemp.Replace("'","''");
				if (ddlOperator.SelectedItem.Text == "包含")
				{
					strTemp = "%" + strTemp + "%";
				}
				
				if (!Toolbar1.Items[0].Enabled)
				{
					UIUtil.EnableToolbarButton(Toolbar1,"确定",true); 
				}

				txtFilterClause.Text = txtFilterClause.Text + ddlLogic.SelectedItem.Value + ddlField.SelectedItem.Value + ddlOperator.SelectedItem.Value;
				txtFilterClause.Text = txtFilterClause.Text+ "'" + strTemp + "' \n";
				ViewState["FilterClause"] = txtFilterClause.Text;
									
				// After the first condition the connector moves to index 1, so every later
				// condition is joined with that connector unless the user picks another.
				if (ddlLogic.SelectedIndex == 0)
				{
					ddlLogic.SelectedIndex = 1;
				}
				
				if (ddlField.SelectedItem.Text == "开关")
				{	
					if ((strTemp != "0") && (strTemp != "1"))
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
						UIUtil.EnableToolbarButton(Toolbar1,"确定",true); 
					}
					txtFilterClause.Text = txtFilterClause.Text + ddlLogic.SelectedItem.Value +ddlField.SelectedItem.Text + ddlOperator.SelectedItem.Text;
					txtFilterClause.Text = txtFilterClause.Text + strTemp + " \n";
					ViewState["FilterClause"] = txtFilterClause.Text;

					if (ddlLogic.SelectedIndex == 0)
					{
						ddlLogic.SelectedIndex = 1;
					}
				}
				return;	
			}
			if (sender.ToString() == "ToolbarButton - btnChoose")
			{
				ToolbarButton TBTemp;
				TBTemp = (ToolbarButton )Toolbar1.Items[2];
				if (TBTemp.Text == "选择")
				{
					TBTemp.Text = "编辑";
					TBTemp.ImageUrl = "../../images/edit.png";
					txtFilterValue.Visible = false;
					ddlFieldMembers.Visible = true;
					// Visibility is switched before this call because the handler returns at once
					// while ddlFieldMembers is hidden.
					ddlField_SelectedIndexChanged(null,null);
				}
				else
				{
					TBTemp.Text = "选择";
					TBTemp.ImageUrl = "../../images/choose.png";
					txtFilterValue.Visible = true;
					ddlFieldMembers.Visible = false;
				}
				return;
			}
			if ( sender.ToString() == "ToolbarButton - btnClear")
			{	
				ddlLogic.SelectedIndex = 0;
				UIUtil.EnableToolbarButton(Toolbar1,"确定",false);
				txtFilterClause.Text = "";
				ViewState["FilterClause"] = "";
				return;
			}
			
			if (sender.ToString() == "ToolbarButton - btnOK")
			{
				//检查筛选字符串格式是否正确
				System.Data.SqlClient.SqlCommand myCommand = new System.Data.SqlClient.SqlCommand();
				myCommand.Connection = sqlConnection1;
				// TOP 0 returns no rows, but the server still parses the clause and resolves its
				// columns, so a bad clause raises an exception while a good one costs only an
				// empty read.
				myCommand.CommandText = "select  top 0 * from 仓储库存_调整主表" + " where " + txtFilterClause.Text;
				// Open sits outside the try, so a connection failure propagates instead of showing
				// the format alert.
				sqlConnection1.Open();

				System.Data.SqlClient.SqlDataReader myReader;
				try
				{
					myReader = myCommand.ExecuteReader();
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
				Session.Add("EventArg",txtFilterClause.Text);
				// returnValue is set to SubmitForm for the opening window to read, while the
				// clause itself travels in Session.
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
			}

		}

		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (!ddlFieldMembers.Visible)
			{
				return;
			}
			// Only bills with 业务编号 ADJI and 状态 OP or CL supply values; the column name is taken
			// from the item Text.
			string strSql = "Select distinct 仓储库存_调整主表." + ddlField.SelectedItem.Text + "  FROM  仓储库存_调整主表" 
									+ "  where 业务编号='ADJI'"
									+ "   and     (仓储库存_调整主表.状态='OP' or 仓储库存_调整主表.状态='CL')    " 
									+" order by 仓储库存_调整主表." + ddlField.SelectedItem.Text;
			DBZenberia dbhexie = new DBZenberia();
			dbhexie.ExecuteSelectCommand(strSql,"仓储库存_调整主表");
			DataTable dtTemp = dbhexie.theDataSet.Tables["仓储库存_调整主表"];
			ddlFieldMembers.Items.Clear();
			for (int i=0;i < dtTemp.Rows.Count;i++)
			{
				System.Web.UI.WebControls.ListItem languageitem;
				if (ddlField.SelectedIndex != 2)
				{
					languageitem = new System.Web.UI.WebControls.ListItem(dtTemp.Rows[i][0].ToString(),dtTemp.Rows[i][0].ToString());
				}
				else
				{
					// For the item at index 2, the list text shows OP and CL as readable labels
					// while Value keeps the stored code, which is what btnAdd puts in the clause.
					languageitem = new System.Web.UI.WebControls.ListItem(dtTemp.Rows[i][0].ToString().Replace("OP","未改库存").Replace("CL","已改库存"),dtTemp.Rows[i][0].ToString());						
				}				
				ddlFieldMembers.Items.Add(languageitem);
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
			Toolbar1.ButtonClick += new System.EventHandler(Toolbar1_ButtonClick);
			this.ddlField.SelectedIndexChanged += new System.EventHandler(this.ddlField_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
