/*
 * Builds a filter clause for the untreadnothing list one condition at a time. The user picks a
 * field, an operator and a value, either typed or chosen from the distinct values in the table.
 * Each Add appends logic, field, operator and quoted value to a text box whose content view state
 * carries across postbacks. OK test-runs the clause with a zero-row query against 仓储库存_业务主表. If
 * the query runs, OK stores the clause in session as a Filter event and closes the dialog with
 * returnValue "SubmitForm"; Clear empties the clause and disables 确定.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using brametra;
using Microsoft.Web.UI.WebControls;


namespace brametra.inventory.Production
{
	public class untreadnothing_filter_frame : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		/// <summary>
		/// The connection string comes from the BrametraSqlConnectionString app setting; the
		/// connection is opened only while OK checks the clause.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// The text box is restored from view state before anything else, so the clause
			// survives postbacks; Convert.ToString turns a missing entry into "".
			txtFilterClause.Text = Convert.ToString(ViewState["FilterClause"]);
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			if (!Page.IsPostBack)
			{
				// The logic list stays disabled until the first Add, so the first condition always
				// takes item 0; Add then moves the selection to item 1.
				ddlLogic.Enabled=false;
				//加载查询字段
				string[] strFields={"单据编号","单据日期","状态"};
				System.Web.UI.WebControls.ListItem item;
				item = new System.Web.UI.WebControls.ListItem(strFields[0],strFields[0]);
				ddlField.Items.Add(item);
				item = new System.Web.UI.WebControls.ListItem(strFields[1],strFields[1]);
				ddlField.Items.Add(item);
				item = new System.Web.UI.WebControls.ListItem(strFields[2],strFields[2]);
				ddlField.Items.Add(item);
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
			this.ddlField.SelectedIndexChanged+=new System.EventHandler(this.ddlField_SelectedIndexChanged);
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
		#region 自定义响应函数
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString() == "ToolbarButton - btnCancel" ) //关闭当前对话框
			{
				JSUtil.CloseWindow(this);
				return;
			}
			else if(sender.ToString() == "ToolbarButton - btnAdd")	//添加筛选条件
			{
				ddlLogic.Enabled=true;
				string txt;
				//"筛选值"文本框内容
				if(txtFilterValue.Visible)
				{
					txt = txtFilterValue.Text.Trim();
				}
				else
				{
					// When the value list is showing, the item's Value is used, which holds the
					// raw column value such as OP rather than its display text; no selection
					// yields "", which is rejected below.
					txt = ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;
				}
				
				if(txt == "")
				{
					JSUtil.Alert(this,"筛选值不能为空！");
					return;
				}
				//将"筛选值"文本框中的"'"替换为"''",以避免SQL语句错误
				txt = txt.Replace("'","''");
				//如果该条筛选条件的操作是包含，则在筛选值前后添加'%'
				if(ddlOperator.SelectedItem.Text == "包含")
				{
					txt = "%" + txt + "%";
				}
				
				// Items[0] is checked as the 确定 button, which is enabled as soon as one condition
				// exists.
				if(Toolbar1.Items[0].Enabled == false)
				{
					UIUtil.EnableToolbarButton(Toolbar1,"确定",true);
				}
				//添加逻辑字符
				txtFilterClause.Text += ddlLogic.SelectedItem.Value;
				//添加字段名
				txtFilterClause.Text += ddlField.SelectedItem.Value;
				//添加操作符
				txtFilterClause.Text +=  ddlOperator.SelectedItem.Value;
				//添加筛选值
				txtFilterClause.Text += "'" + txt + "' \n";
				ViewState["FilterClause"] = txtFilterClause.Text;
				//如果是第一次点击，下一次执行并操作
				if(ddlLogic.SelectedIndex == 0) ddlLogic.SelectedIndex=1;
				
				//当筛选字段为"开关"时，筛选值只能为0或1,且筛选条件不能是"包含"
				if(ddlField.SelectedItem.Text=="开关")
				{
					if(txt!="0" && txt!="1")
					{
						JSUtil.Alert(this,"筛选值必须为0或1！");
						return;
					}
					if(ddlOperator.SelectedItem.Text == "包含")
					{
						JSUtil.Alert(this,"筛选条件不能为“包含”！");
						return;
					}

					if(Toolbar1.Items[0].Enabled == false)
					{
						UIUtil.EnableToolbarButton(Toolbar1,"确定",true);
					}
					//添加逻辑字符
					txtFilterClause.Text += ddlLogic.SelectedItem.Value;
					//添加字段名
					txtFilterClause.Text += ddlField.SelectedItem.Text;
					//添加操作符
					txtFilterClause.Text +=  ddlOperator.SelectedItem.Text;
					//添加筛选值
					txtFilterClause.Text += txt + " \n";
					ViewState["FilterClause"] = txtFilterClause.Text;
					//如果是第一次点击，下一次执行并操作
					if(ddlLogic.SelectedIndex == 0) ddlLogic.SelectedIndex=1;
				}
			}
			else if(sender.ToString() == "ToolbarButton - btnChoose")	//选择筛选值
			{
				Microsoft.Web.UI.WebControls.ToolbarButton btnChoose = (Microsoft.Web.UI.WebControls.ToolbarButton)Toolbar1.Items[2];
				// The caption works as the mode: 选择 switches to picking from the distinct-value
				// list and fills it, and anything else switches back to free text.
				if(((ToolbarLabel) btnChoose).Text == "选择")
				{
					((ToolbarLabel) btnChoose ).Text = "编辑";
					((ToolbarLabel) btnChoose ).ImageUrl = "../../images/edit.png";
					txtFilterValue.Visible=false;
					ddlFieldMembers.Visible=true;
					//执行“ddlField_SelectedIndexChange"，将"开关"类型的字段包含的成员列于ddlFieldMembers中
					ddlField_SelectedIndexChanged(null,null);
				}
				else
				{
					((ToolbarLabel) btnChoose ).Text = "选择";
					((ToolbarLabel) btnChoose ).ImageUrl = "../../images/choose.png";
					txtFilterValue.Visible=true;
					ddlFieldMembers.Visible=false;
				}
			}
			else if(sender.ToString() == "ToolbarButton - btnClear")	//清空
			{
				// Clear puts the logic list back on item 0, so the next condition starts a new
				// clause.
				ddlLogic.SelectedIndex=0;
				//清空当前筛选字符串
				UIUtil.EnableToolbarButton(Toolbar1,"确定",false);
				txtFilterClause.Text="";
				ViewState["FilterClause"] = "";
			}
			//确定
			else if(sender.ToString() == "ToolbarButton - btnOK" )
			{
				SqlCommand sqlCommand1 = new SqlCommand();
				sqlCommand1.Connection =sqlConnection1 ;
				// TOP 0 makes the server parse the clause while returning no rows; any exception
				// from ExecuteReader is reported as a format error, and nothing is stored.
				sqlCommand1.CommandText="select  top 0 * from 仓储库存_业务主表 where "+txtFilterClause.Text;
				sqlConnection1.Open();
				SqlDataReader rd;
				try
				{
					rd= sqlCommand1.ExecuteReader();
				}
				catch
				{
					JSUtil.Alert(this,"筛选字符串格式错误！");
					sqlConnection1.Close();
					return;
				}
				rd.Close();
				sqlConnection1.Close();
				// Session.Add replaces existing entries; untreadnothing_left reads Event and
				// EventArg on its next load and then clears Event.
				Session.Add("Event","Filter");
				Session.Add("EventArg",txtFilterClause.Text);
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
			}
		}

		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Returns at once unless the value list is showing, so changing the field in free-text
			// mode queries nothing.
			if(!ddlFieldMembers.Visible) return;
			//查询字段成员
			string sqlText="Select distinct " + ddlField.SelectedItem.Text + "  FROM  仓储库存_业务主表 where 业务编号='8102' and  有无订单='S' and   (状态='OP' or 状态='CL')    order by " + ddlField.SelectedItem.Text;
			DBZenberia dbh = new DBZenberia();
			dbh.ExecuteSelectCommand(sqlText,"仓储库存_业务主表");
			System.Data.DataTable dt=dbh.theDataSet.Tables["仓储库存_业务主表"];
			ddlFieldMembers.Items.Clear();
			for(int i=0;i<dt.Rows.Count;i++)
			{
				//将英文字段换为中文字段
				if(ddlField.SelectedIndex != 2)
				{
					System.Web.UI.WebControls.ListItem item = new System.Web.UI.WebControls.ListItem(dt.Rows[i][0].ToString(),dt.Rows[i][0].ToString());
					ddlFieldMembers.Items.Add(item);
				}
				else
				{
					System.Web.UI.WebControls.ListItem item = new System.Web.UI.WebControls.ListItem(dt.Rows[i][0].ToString().Replace("OP","未改库存").Replace("CL","已改库存"),dt.Rows[i][0].ToString());
					ddlFieldMembers.Items.Add(item);
				}
			}
		}
		#endregion
	}
}
