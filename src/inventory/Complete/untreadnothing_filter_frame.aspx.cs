/*
 * Builds a SQL WHERE clause for 仓储库存_业务主表 one condition at a time, then tests it against the
 * database before handing it back. Each Add appends logic, field, operator and quoted value to a
 * text box whose content is also kept in ViewState. A toggle switches value entry between free
 * text and a dropdown filled with the distinct values of the chosen field. OK runs the clause in a
 * zero-row query; on success it stores the clause in Session as EventArg with Event set to Filter,
 * sets the window's return value and closes.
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
using System.Configuration ;
using Microsoft.Web.UI.WebControls;

namespace brametra.inventory.Complete
{
	/// <summary>
	/// untreadnothing_filter_frame 的摘要说明。
	/// </summary>
	public class untreadnothing_filter_frame : System.Web.UI.Page
	{
		/// <summary>
		/// The connection string comes from the BrametraSqlConnectionString app setting. The
		/// connection is opened only while btnOK tests the clause.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Restoring from ViewState on every load keeps the clause built so far;
			// Convert.ToString turns a missing entry into an empty string.
			txtFilterClause.Text = Convert.ToString(ViewState["FilterClause"]);
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			if(!Page.IsPostBack)
			{
				// The logic dropdown stays disabled until the first condition is added.
				ddlLogic.Enabled = false;

				string[] wfields = {"单据编号","单据日期","状态"};
				// The loop stops before the last field so that 状态 can be added separately, with
				// its value prefixed by the table name while its text stays plain.
				for(int i=0;i<wfields.Length-1;i++)
				{
					System.Web.UI.WebControls.ListItem li = new System.Web.UI.WebControls.ListItem(wfields[i],wfields[i]);
					ddlField.Items.Add(li);
				}
				System.Web.UI.WebControls.ListItem liState = new System.Web.UI.WebControls.ListItem(wfields[2],"仓储库存_业务主表." + wfields[2]);
				ddlField.Items.Add(liState);
			}	
		}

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

				String strFilterValue;
				if(txtFilterValue.Visible)
				{
					//文本框打开的条件下进行判断
					strFilterValue = txtFilterValue.Text.Trim();
				}
				else
				{  
					//ddlFieldMembers.Visible 为true判断
					strFilterValue = ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;
				}
				// An empty value is rejected before anything is appended.
				if(strFilterValue == "")
				{
					JSUtil.Alert(this,"筛选值不能为空！");
					return ;
				}
				//先处理字符串是否有特殊字符
				strFilterValue = strFilterValue.Replace("'","''");
				if(ddlOperator.SelectedItem.Text == "包含")
				{
					strFilterValue =  "%"+ strFilterValue +"%";
				}
				//让按扭变为可用状态
				if(Toolbar1.Items[0].Enabled == false)               
				{
					UIUtil.EnableToolbarButton(Toolbar1,"确定",true);
				}

				//条件 ChargesMembers='1234' 则是value 与item的组合
				txtFilterClause.Text += ddlLogic.SelectedItem.Value + ddlField.SelectedItem.Value
					+ ddlOperator.SelectedItem.Value + "'" + strFilterValue +"' \n";
				ViewState["FilterClause"] = txtFilterClause.Text;
				if(ddlLogic.SelectedIndex == 0)
				{
					ddlLogic.SelectedIndex = 1;
				}
			   //特别处理开关
				if(ddlField.SelectedItem.Text == "开关")
				{
					// For a field shown as 开关, the value must be 0 or 1 and 包含 is refused. A
					// second form of the condition is then appended, built from the field and
					// operator texts and the unquoted value.
					if(strFilterValue != "0" && strFilterValue != "1")
					{
						JSUtil.Alert(this,"筛选值必须为0或1！");
						return ;
					}
					if(ddlOperator.SelectedItem.Text == "包含")
						JSUtil.Alert(this,"筛选条件不能为“包含”！");
					else
					{ 
						if(Toolbar1.Items[0].Enabled == false)               
						{
							UIUtil.EnableToolbarButton(Toolbar1,"确定",true);
						}
						//构造出筛选语句
						txtFilterClause.Text += ddlLogic.SelectedItem.Value + ddlField.SelectedItem.Text
							+ ddlOperator.SelectedItem.Text + strFilterValue +" \n";
						ViewState["FilterClause"] = txtFilterClause.Text;
						if(ddlLogic.SelectedIndex == 0)
						{
							ddlLogic.SelectedIndex = 1;
						}
					   
					}
				}
				return;
			}

			//选择和编辑的点击处理
			if(sender.ToString() == "ToolbarButton - btnChoose")
			{
				// The third toolbar item toggles how the value is entered. 选择 switches to the
				// member dropdown and fills it by calling the field handler directly; 编辑 switches
				// back to the text box.
				ToolbarButton b = (ToolbarButton)Toolbar1.Items[2];
				if(b.Text == "选择")
		        {
					b.Text = "编辑";
					b.ImageUrl = "../../images/edit.png";
					txtFilterValue.Visible = false;
					ddlFieldMembers.Visible = true;
					ddlField_SelectedIndexChanged(null,null);
				}
				else
				{
					b.Text = "选择";
					b.ImageUrl = "../../images/choose.png";
					txtFilterValue.Visible = true;
					ddlFieldMembers.Visible = false;
				}
			}

			if(sender.ToString() == "ToolbarButton - btnClear")
			{
				// Clear resets the logic dropdown to its first entry, disables OK and empties the
				// clause in both the text box and ViewState.
				ddlLogic.SelectedIndex = 0;
				//如果清除筛选条件的话
				UIUtil.EnableToolbarButton(Toolbar1,"确定",false);
				txtFilterClause.Text = "";
				ViewState["FilterClause"] = "";
			}
			if(sender.ToString() == "ToolbarButton - btnOK")
			{
				//如果筛选条件制定的不对的话增加一个检测功能
				SqlCommand sqlComm=new SqlCommand();
				sqlComm.Connection =sqlConnection1;
				// TOP 0 makes the server parse and run the clause without returning rows, so a
				// malformed clause throws here and is reported as a format error.
				sqlComm.CommandText ="select  top 0 * from 仓储库存_业务主表 where " + txtFilterClause.Text;
				sqlConnection1.Open();
				SqlDataReader da;
				try
				{
					da=sqlComm.ExecuteReader();
				}
				catch
				{
					JSUtil.Alert(this,"筛选字符串格式错误！");
					sqlConnection1.Close();
					return;
				}
				da.Close();
				sqlConnection1.Close();
				// The clause is passed on through Session as EventArg with Event set to Filter,
				// and the return value SubmitForm is left for the window that opened this dialog.
				Session.Add("Event","Filter");
				Session.Add("EventArg",txtFilterClause.Text);
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
			}
		}

		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Nothing is queried while the member dropdown is hidden, that is, in text entry mode.
			if(!ddlFieldMembers.Visible)
				return;

			string strSQL;
			// Lists the distinct values of the chosen field among rows with business code 7102,
			// 有无订单 S and status OP or CL, sorted by that field. The field text is used, so the
			// query adds the table prefix itself.
			strSQL = "Select distinct 仓储库存_业务主表." + ddlField.SelectedItem.Text + "  FROM  仓储库存_业务主表  where  业务编号='7102' and  有无订单='S' and     (仓储库存_业务主表.状态='OP' or 仓储库存_业务主表.状态='CL')     order by 仓储库存_业务主表." + ddlField.SelectedItem.Text ;      
 
			DBZenberia DB = new DBZenberia();
			DB.ExecuteSelectCommand(strSQL,"仓储库存_业务主表");
			DataTable dt;
			dt = DB.theDataSet.Tables["仓储库存_业务主表"];
			ddlFieldMembers.Items.Clear();
			System.Web.UI.WebControls.ListItem li;
			for(int i=0;i<dt.Rows.Count;i++)
			{
				
				// For the third field (状态), the display text maps OP to 未改库存 and CL to 已改库存, while
				// the item value keeps the raw code used in the clause.
				if(ddlField.SelectedIndex != 2)
				{
					li = new System.Web.UI.WebControls.ListItem(dt.Rows[i][0].ToString(),dt.Rows[i][0].ToString());
				}
				else
				{
					li = new System.Web.UI.WebControls.ListItem(dt.Rows[i][0].ToString().Replace("OP","未改库存").Replace("CL","已改库存"),dt.Rows[i][0].ToString());
				}
				ddlFieldMembers.Items.Add(li);
			}

		}

		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent attaches the toolbar, dropdown and Load handlers before base.OnInit,
		/// so they are in place when the page raises its events.
		/// </summary>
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
	}
}
