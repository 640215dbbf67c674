/*
 * Builds a SQL filter condition for master records one term at a time, checks it against the
 * database, and hands it back to the window that opened it. Each btnAdd click appends a line to
 * txtFilterClause, and the whole text is mirrored in ViewState so Page_Load can restore it on
 * every postback. The value comes from the free text box, or from a list of distinct existing
 * values once btnChoose switches modes. btnOK test-runs the clause, stores it in Session as a
 * Filter event, and closes the dialog.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI.WebControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.inventory.Purchase
{
	public class directuntread_filter_frame : System.Web.UI.Page

	{
		#region web控件
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
        
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{						
			// Runs on every request before the login check; Convert.ToString turns a missing
			// ViewState entry into an empty string.
			txtFilterClause.Text = Convert.ToString(ViewState["FilterClause"]);
			if(Session["uid"]==null||Session["uid"].ToString()=="")
			{	
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			if (this.Page.IsPostBack == false)
			{		
				// The connector list stays disabled until a term is added, so the first term uses
				// the item at index 0.
				ddlLogic.Enabled=false;
				// Only these three columns are offered, and ddlField_SelectedIndexChanged treats
				// index 2 as 状态.
				string[] fieldString={"单据编号","单据日期","状态"};
				
				ListItem el=new ListItem(fieldString[0],fieldString[0]);
				ddlField.Items.Add(el);
				el=new ListItem(fieldString[1],fieldString[1]);
				ddlField.Items.Add(el);
				el=new ListItem(fieldString[2],fieldString[2]);
				ddlField.Items.Add(el);												
			}
		}
		
		//筛选按钮工具栏
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnCancel")
			{									
				JSUtil.CloseWindow(this);					
			}//end of if evidencefilter_exit
			//确定按钮
			if(sender.ToString()=="ToolbarButton - btnAdd")
			{
				ddlLogic.Enabled=true;
				string strToFilterClause;
				//限制筛选条件不会为0
				if(txtFilterValue.Visible==true)
				{
					strToFilterClause = txtFilterValue.Text.Trim();
				}
				else
				{
					// In list mode the selected member's value is used; an empty list yields an
					// empty string, which the check below rejects.
					strToFilterClause = ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;
				}
				if(strToFilterClause=="")
				{
					JSUtil.Alert(this,"筛选值不能为空！");
					return;
				}
				//替换标点+筛选条件
				strToFilterClause=strToFilterClause.Replace("'","''");
				// Doubling the quotes keeps the value inside the SQL literal, and a contains match
				// wraps it in % wildcards, so ab'c becomes %ab''c%.
				if(ddlOperator.SelectedItem.Text=="包含")
				{ 
					strToFilterClause = "%"+strToFilterClause+"%";				
				}				

				//手打筛选条件
				if(Toolbar1.Items[0].Enabled==false)
				{
					UIUtil.EnableToolbarButton(Toolbar1,"确定",true);																		
				}
				// Each term is connector value, field value and operator value, then the quoted
				// value and a newline.
				txtFilterClause.Text += ddlLogic.SelectedItem.Value  
							+ ddlField.SelectedItem.Value
							+ ddlOperator.SelectedItem.Value;
				txtFilterClause.Text += "'"+strToFilterClause+"' \n";
				ViewState["FilterClause"] = txtFilterClause.Text;

				// After the first term the connector moves from index 0 to index 1, so later terms
				// use that connector unless the user picks another.
				if(ddlLogic.SelectedIndex==0)
					ddlLogic.SelectedIndex=1;

				//处理开关字段
				if(this.ddlField.SelectedItem.Text=="开关")
				{
					// For a field whose text is 开关, the value must be 0 or 1 and the operator
					// cannot be contains. A further term is then appended using the field and
					// operator display text with the value unquoted.
					if(strToFilterClause != "0" && strToFilterClause != "1")
					{
						JSUtil.Alert(this,"筛选值必须为0或1！");
						return;
					}
					if(ddlOperator.SelectedItem.Text=="包含")
					{ 
						JSUtil.Alert(this,"筛选条件不能为“包含”！");
						return;				
					}
					//手打筛选条件
					if(Toolbar1.Items[0].Enabled==false)
					{
						UIUtil.EnableToolbarButton(Toolbar1,"确定",true);																		
					}
					txtFilterClause.Text += ddlLogic.SelectedItem.Value 
						+ ddlField.SelectedItem.Text
						+ ddlOperator.SelectedItem.Text;
					txtFilterClause.Text += strToFilterClause + " \n" ;
					ViewState["FilterClause"] = txtFilterClause.Text;
	
					if(ddlLogic.SelectedIndex==0)
						ddlLogic.SelectedIndex=1;
				}

			}//end of if evidencefilter_add
			//编辑切换
			if(sender.ToString()=="ToolbarButton - btnChoose")
			{
				ToolbarButton tbBtn=(ToolbarButton)Toolbar1.Items[2];
				if(tbBtn.Text=="选择")
				{
					tbBtn.Text="编辑";
					tbBtn.ImageUrl = "../../images/edit.png";
				
					txtFilterValue.Visible=false;
					ddlFieldMembers.Visible=true;
					// The member list is made visible first because ddlField_SelectedIndexChanged
					// returns early while it is hidden; the direct call then fills it for the
					// current field.
					ddlField_SelectedIndexChanged(null,null);
				}
				else
				{
					tbBtn.Text="选择";
					tbBtn.ImageUrl = "../../images/choose.png";
				
					txtFilterValue.Visible=true;
					ddlFieldMembers.Visible=false;
				}
			}//end of if evidencefilter_choose
			//清除
			if(sender.ToString()=="ToolbarButton - btnClear")
			{
				// Resets the connector to index 0 and disables it again, returning to the
				// first-load state.
				ddlLogic.SelectedIndex=0;
				UIUtil.EnableToolbarButton(Toolbar1,"确定",false);
				this.ddlLogic.Enabled=false;

				txtFilterClause.Text="";
				ViewState["FilterClause"] = "";
			}//end of if evidencefilter_clear
			//filter
			if(sender.ToString()=="ToolbarButton - btnOK")
			{
				//校验字符串是否正确
                SqlCommand cmd=new SqlCommand();
				cmd.Connection=sqlConnection1;
				// top 0 returns no rows, but the server still parses the clause, so a malformed
				// condition throws here instead of being stored.
				cmd.CommandText="select  top 0 * from 仓储库存_业务主表  where " + txtFilterClause.Text;
				sqlConnection1.Open();
				SqlDataReader read;
				try
				{
					read=cmd.ExecuteReader();
				}
				catch
                {
					JSUtil.Alert(this,"筛选字符串格式错误！");
					sqlConnection1.Close();
					return;
				}

				read.Close();
				sqlConnection1.Close();
				
				Session.Add("Event","Filter");
				Session.Add("EventArg",txtFilterClause.Text);
				
				// returnValue is set before the window closes so the code that opened the dialog
				// can read SubmitForm.
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);					
			}//end of if evidencefilter_ok
		}//end of toolbar1_buttonclick
		#region 报表
		private void  ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(ddlFieldMembers.Visible==false)
				return;
																			
			// Lists the sorted distinct values of the chosen column among master rows with 业务编号
			// 6303, status OP or CL, and upper-cased 有无订单 equal to S.
			string strSelect = "Select distinct "
				+ ddlField.SelectedItem.Text
				+ "  FROM  仓储库存_业务主表 where 业务编号='6303' and    (状态='OP'  or 状态='CL') and upper(有无订单)='S' "
				+ " order by " + ddlField.SelectedItem.Text
				;
			DBZenberia hd = new DBZenberia();
			hd.ExecuteSelectCommand(strSelect,"仓储库存_业务主表");
			DataTable dtTable=hd.theDataSet.Tables["仓储库存_业务主表"];
			
			ddlFieldMembers.Items.Clear();
			for(int i=0;i<dtTable.Rows.Count;i++)
			{
				ListItem  customer;
				// For the status field, the shown text replaces the OP and CL codes with labels
				// while the item value keeps the raw code, so the clause uses the stored value.
				if(ddlField.SelectedIndex!=2){
					customer=new ListItem(dtTable.Rows[i][0].ToString(),dtTable.Rows[i][0].ToString());
				}else{
					customer=new ListItem(dtTable.Rows[i][0].ToString().Replace("OP","未改库存").Replace("CL","已改库存"),dtTable.Rows[i][0].ToString());				
				}
				ddlFieldMembers.Items.Add(customer);
			}		
		}
		#endregion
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
	}
}
