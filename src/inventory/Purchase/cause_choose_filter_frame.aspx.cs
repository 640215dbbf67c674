/*
 * Builds a filter condition over 基础信息_原因码表 in a dialog and hands it to cause_choose_main through
 * Session. Each btnAdd click appends one clause line to txtFilterClause: logic word, field,
 * operator and quoted value. That text is mirrored in ViewState so it survives postbacks.
 * btnChoose switches the value input between free text and a drop-down of the field's distinct
 * values. btnOK test-runs the clause with a zero-row query, stores it as Event Filter with
 * EventArg, sets the return value SubmitForm and closes.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.inventory.Purchase
{
	/// <summary>
	/// cause_choose_filter_frame 的摘要说明。
	/// </summary>
	public class cause_choose_filter_frame : System.Web.UI.Page
	{
		/// <summary>
		/// Opened only inside the btnOK check and closed on both of its paths. The connection
		/// string comes from the BrametraSqlConnectionString app setting.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Runs on every request, so the clause text always equals the last value saved in
			// ViewState["FilterClause"]. Convert.ToString turns a missing entry into an empty
			// string.
			txtFilterClause.Text = Convert.ToString(ViewState["FilterClause"]);
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{			
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			if (!Page.IsPostBack)
			{
				// ddlLogic starts disabled and is enabled by the first btnAdd click. The field
				// list offers exactly 原因码 and 说明, each with the same text and value.
				ddlLogic.Enabled=false;											
				//绑定字段下拉框值		
				ListItem item;		
				string[] strField=new string[2];                            		
				strField[0]="原因码";strField[1]="说明";
				for (int i=0;i<=strField.GetUpperBound(0);i++)
				{					
					item=new ListItem(strField[i],strField[i]);                    
					ddlField.Items.Add(item);					
				}
					
			}
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString()=="ToolbarButton - btnCancel")	// 退出
			{				
				JSUtil.CloseWindow(this);
				return;
			}
			if (sender.ToString()=="ToolbarButton - btnAdd")	// 增加筛选
			{
				ddlLogic.Enabled=true;
								
				string strFieldValue;
				// The value comes from whichever input is visible: the free-text box, or the
				// chosen ddlFieldMembers entry, treated as empty when nothing is selected.
				if (txtFilterValue.Visible==true)
				{
					strFieldValue= txtFilterValue.Text.Trim();
				}
				else
				{
					strFieldValue= ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;
				}													
				if (strFieldValue=="")
				{
					JSUtil.Alert(this,"筛选值不能为空！");
					return;
				}
				else
				{				
					strFieldValue=strFieldValue.Replace("'","''");	//数据库中符号“'”是要替换成“''”
				}                                

				//正式处理
				if (ddlOperator.SelectedItem.Text=="包含")
				{
					strFieldValue = "%" + strFieldValue + "%";					
				}				
				// When the first toolbar item is disabled, 确定 is enabled, since a clause now
				// exists to submit.
				if (!Toolbar1.Items[0].Enabled)
				{
					UIUtil.EnableToolbarButton(Toolbar1, "确定",true);
				} 
				// The logic, field and operator values are concatenated with no separator, then
				// the value in single quotes and a newline. For example, field 原因码 with 包含 and abc
				// yields 原因码, the operator's value, then '%abc%'.
				txtFilterClause.Text += ddlLogic.SelectedItem.Value+ ddlField.SelectedItem.Value + ddlOperator.SelectedItem.Value;
				txtFilterClause.Text += "'" + strFieldValue + "' \n";                                                                                
				ViewState["FilterClause"] = txtFilterClause.Text;
				// After the first clause the logic list leaves index 0, so the next clause is
				// joined by the second entry.
				if (ddlLogic.SelectedIndex==0)
				    ddlLogic.SelectedIndex=1;				
				//先当成字符型处理，如果是开关的话就当整数强制转换.
				if (ddlField.SelectedItem.Text=="开关")
				{
					if (strFieldValue!="0" && strFieldValue!="1")
					{                        
						JSUtil.Alert(this,"筛选值必须为0或1！");
						return;
					}	
					if(ddlOperator.SelectedItem.Text=="包含")
				{
						JSUtil.Alert(this,"筛选条件不能为“包含”！");
						return;
					}
					
					if (!Toolbar1.Items[0].Enabled)
					{
						UIUtil.EnableToolbarButton(Toolbar1, "确定",true);
					}
					txtFilterClause.Text += ddlLogic.SelectedItem.Value+ ddlField.SelectedItem.Text + ddlOperator.SelectedItem.Text;
					txtFilterClause.Text += strFieldValue + " \n";
					ViewState["FilterClause"] = txtFilterClause.Text;
					if (ddlLogic.SelectedIndex==0)
						ddlLogic.SelectedIndex=1;

				}				
				return;
			}
			if (sender.ToString()=="ToolbarButton - btnChoose")	// 增加筛选
			{
				// Items[2] is taken as the choose button, and its label toggles between 选择 and 编辑.
				// ddlFieldMembers is made visible before ddlField_SelectedIndexChanged is called,
				// because that handler returns early while the list is hidden.
				ToolbarButton theButton=((ToolbarButton)(Toolbar1.Items[2]));
				if (((ToolbarLabel)theButton).Text=="选择")
				{				
					((ToolbarLabel)theButton).Text="编辑";
					((ToolbarLabel)theButton).ImageUrl="../../images/edit.png";
					txtFilterValue.Visible=false;
					ddlFieldMembers.Visible=true;
					ddlField_SelectedIndexChanged(null,null);
				}
				else
				{
					((ToolbarLabel)theButton).Text="选择";
					((ToolbarLabel)theButton).ImageUrl="../../images/choose.png";
					txtFilterValue.Visible=true;
					ddlFieldMembers.Visible=false;

				}			
				return;
			}
			if (sender.ToString()=="ToolbarButton - btnClear")	// 清空筛选
			{				
				// Both the text box and its ViewState copy are emptied; otherwise Page_Load would
				// restore the old clause on the next request.
				ddlLogic.SelectedIndex=0;
				UIUtil.EnableToolbarButton(Toolbar1, "确定",false);
				txtFilterClause.Text="";
				ViewState["FilterClause"] = "";
				return;
			}
			if (sender.ToString()=="ToolbarButton - btnOK")	// 确定
			{
				//检查筛选字符串是否正确
				SqlCommand thecmd=new SqlCommand();                
				thecmd.Connection=sqlConnection1;
				// top 0 makes SQL Server parse and run the condition without returning rows. A
				// malformed clause raises an exception and an alert, while a valid one reads no
				// data.
				thecmd.CommandText="select  top 0 * from 基础信息_原因码表  where " + txtFilterClause.Text ;
				sqlConnection1.Open();
				SqlDataReader thesdr;
				try
				{
					thesdr=thecmd.ExecuteReader();
				}
				catch
				{
					JSUtil.Alert(this,"筛选字符串格式错误！");    
					sqlConnection1.Close();
					return;
				}
				thesdr.Close();
				sqlConnection1.Close();
				
				// Session.Add replaces any earlier Event and EventArg. cause_choose_main reads
				// this pair on its next request and uses EventArg as the WHERE text in
				// ShowFilterResult.
				Session.Add("Event", "Filter");
				Session.Add("EventArg", txtFilterClause.Text);	
				JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
				
			}		
		
		
		
		}

		/// <summary>
		/// Fills ddlFieldMembers with the sorted distinct values of the selected column. It does
		/// nothing while the drop-down is hidden, so changing the field in text mode runs no query.
		/// The list is cleared first so values of a previous field never remain.
		/// </summary>
		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (ddlFieldMembers.Visible==false) return;
			string strSQL;
			strSQL="Select distinct " + ddlField.SelectedItem.Value + "  FROM  基础信息_原因码表 order by " + ddlField.SelectedItem.Value;
			DBZenberia dbh=new DBZenberia();
			dbh.ExecuteSelectCommand(strSQL,"基础信息_原因码表");
			DataTable dt=dbh.theDataSet.Tables["基础信息_原因码表"];
			ddlFieldMembers.Items.Clear();
			ListItem item;						
			for (int i=0;i<dt.Rows.Count;i++)
			{					
				item=new ListItem(dt.Rows[i][0].ToString(),dt.Rows[i][0].ToString());				
				ddlFieldMembers.Items.Add(item);					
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
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
