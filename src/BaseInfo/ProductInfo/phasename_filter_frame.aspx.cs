/*
 * Runs the dialog that builds a WHERE clause over 工艺路线_工序名称. Each added condition is appended to
 * ViewState["FilterClause"] and mirrored in txtFilterClause. btnChoose switches between a
 * free-text value and a dropdown of distinct column values, which ddlField_SelectedIndexChanged
 * fills. btnOK test-runs the query and on success hands the clause to the opener through Session
 * Event=Filter and EventArg and through window.returnValue.
 */
namespace brametra.BaseInfo.ProductInfo
{
	using System;	
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using Microsoft.Web.UI.WebControls;
	using brametra.BaseInfo;

	/// <summary>
	///		phasename_filter_frame 的摘要说明。
	/// </summary>
	public class phasename_filter_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;		
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		private System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			//访问控制，检查是否已经登录,如果没有登录,则返回主页

			if(this.Session["uid"]==null || this.Session["uid"].ToString()=="")
			{

				Response.Redirect(this.Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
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
			this.ID = "phasename_filter_frame";
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			//退出按钮单击事件处理
			if(sender.ToString() == "ToolbarButton - btnCancel")
			{				
				JSUtil.CloseWindow(this);
				return;
			}
			
			//加条件按钮单击事件处理
			if(sender.ToString() == "ToolbarButton - btnAdd")
			{		
				string sAddValue;
												
				// The value comes from whichever input the choose toggle has made visible; with no
				// dropdown selection it is "".
				if(this.txtFilterValue.Visible==true)
				{
					sAddValue = this.txtFilterValue.Text.Trim();	
				}
				else
				{
					sAddValue = this.ddlFieldMembers.SelectedItem == null ? "" : this.ddlFieldMembers.SelectedItem.Value;
				}				
				if(sAddValue=="")
				{
					JSUtil.Alert(this,new ZenberiaDataBase().Info(1511));
					return;
				}

				// A condition is appended only when the selected field is 工序名称; for any other
				// field the click does nothing more.
				if(this.ddlField.SelectedItem.Text=="工序名称")
				{
					// Single quotes are doubled so the value can sit inside the quoted literal
					// added below.
					sAddValue = sAddValue.Replace("'","''");						
				
					if(this.ddlOperator.SelectedItem.Text=="包含")
					{
						// For the 包含 operator the value is wrapped in percent signs, e.g. abc
						// becomes %abc%.
						sAddValue = "%" + sAddValue + "%" ;
					}
				
				
					// Items[0] is enabled once a condition exists; btnClear disables it again.
					if(this.Toolbar1.Items[0].Enabled ==false)
					{
						this.Toolbar1.Items[0].Enabled = true;
					}						
				
					// Each condition is the logic value, then the field text, the operator value
					// and the quoted value plus a newline. The first condition uses ddlLogic item
					// 0.
					this.ViewState["FilterClause"] = (string)this.ViewState["FilterClause"] + this.ddlLogic.SelectedItem.Value +
						this.ddlField.SelectedItem.Text +  								
						this.ddlOperator.SelectedItem.Value; 
				
					this.ViewState["FilterClause"] = (string)this.ViewState["FilterClause"] + "'"+sAddValue+"' \n";
					this.txtFilterClause.Text = (string)this.ViewState["FilterClause"];
				
					// After the first condition the logic list moves to item 1, so later
					// conditions get a connector.
					if(this.ddlLogic.SelectedIndex== 0)
					{
						this.ddlLogic.SelectedIndex = 1;
					}
				}
				return;
			}
			
			//选择按钮单击事件处理
			if(sender.ToString() == "ToolbarButton - btnChoose")
			{					
				// Toolbar item 2 is used as the choose button; its label, "选择" or "编辑", records
				// which input mode is active.
				ToolbarButton tbLabChoose = (ToolbarButton)(this.Toolbar1.Items[2]);					
				if(tbLabChoose.Text=="选择")
				{
					tbLabChoose.Text ="编辑";
					tbLabChoose.ImageUrl = "../../images/edit.png";
					this.txtFilterValue.Visible = false;
					this.ddlFieldMembers.Visible = true;
					// Called with nulls to fill the dropdown for the current field right after it
					// becomes visible.
					this.ddlField_SelectedIndexChanged(null, null);
				}
				else
				{
					tbLabChoose.Text ="选择";
					tbLabChoose.ImageUrl = "../../images/choose.png";
					this.txtFilterValue.Visible = true;
					this.ddlFieldMembers.Visible = false;
				}
				
				return;
			}
			
			//清除按钮单击事件处理
			if(sender.ToString() == "ToolbarButton - btnClear")
			{					
				// Resets the clause, disables Items[0] and returns ddlLogic to item 0, so the next
				// condition starts without a connector.
				this.txtFilterClause.Text = "";
				this.ViewState["FilterClause"] = "";
				this.Toolbar1.Items[0].Enabled=false;
				this.ddlLogic.SelectedIndex = 0;
				return;
			}
			
			//执行按钮单击事件处理
			if(sender.ToString() == "ToolbarButton - btnOK")
			{					
				
				SqlCommand myCmd = new SqlCommand();
	
				myCmd.Connection = this.sqlConnection1;
				// The query is run only to check the clause; the reader is closed at once and no
				// rows are used. An empty clause leaves a bare "where", which fails and shows the
				// alert.
				myCmd.CommandText = "select 工序名称,备注 from 工艺路线_工序名称 where " + (string)this.ViewState["FilterClause"] ;			
				this.sqlConnection1.Open();

				SqlDataReader dr;
				try
				{
					dr= myCmd.ExecuteReader();  
				}
				catch(Exception ex)
				{
					JSUtil.Alert(this,"筛选字符串格式错误！" + ex.Message);
					this.sqlConnection1.Close();
					return;
				}
				dr.Close();
				this.sqlConnection1.Close();
				
				Session.Add("Event","Filter");
				Session.Add("EventArg",(string)this.ViewState["FilterClause"]);
											
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);				
			}
		}

		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Values are loaded only while the dropdown is visible, so changing the field in text
			// mode does not touch the database.
			if(this.ddlFieldMembers.Visible==false) return;

			SqlCommand myCmd = new SqlCommand();
	
			myCmd.Connection = this.sqlConnection1;
			// The selected field's text is used as the column name, giving its distinct values in
			// sorted order.
			myCmd.CommandText = "select distinct " + ddlField.SelectedItem.Text  + " from 工艺路线_工序名称 order by " + ddlField.SelectedItem.Text ;			
			this.sqlConnection1.Open();

			SqlDataReader dr ;
			this.ddlFieldMembers.Items.Clear();  
		

			dr = myCmd.ExecuteReader(); 
			
			while(dr.Read())
			{
				this.ddlFieldMembers.Items.Add(dr[0].ToString());
			}
			dr.Close();
			this.sqlConnection1.Close();
		}
	}
}
