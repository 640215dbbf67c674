/*
 * Dialog that builds a text filter over 工艺路线_量具编号 one condition at a time, test-runs it, and hands
 * it back. Each btnAdd appends a line to txtFilterClause and copies the text into
 * ViewState["FilterClause"], which Page_Load puts back into the box on every request. btnChoose
 * switches between typing a value and picking one from ddlFieldMembers, which
 * ddlField_SelectedIndexChanged fills from the table. btnOK runs the clause once. If it executes,
 * it stores the clause as Session["EventArg"] with Event "Filter" and closes the window.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.BaseInfo.EquipmentInfo
{
	/// <summary>
	///		measureid_filter_frame 的摘要说明。
	/// </summary>
	public class measureid_filter_frame : System.Web.UI.Page
	{
		private System.Data.SqlClient.SqlConnection sqlConnection1 =new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Convert.ToString turns the absent ViewState entry on first load into an empty
			// string, so the box starts blank.
			this.txtFilterClause.Text=Convert.ToString(ViewState["FilterClause"]);
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			// 在此处放置用户代码以初始化页面

		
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
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnCancel")		//取消
			{
				JSUtil.CloseWindow(this);
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnAdd")			//添加条件
			{
				string strFieldValue;
				// The value comes from whichever input is showing, because btnChoose shows one
				// input and hides the other.
				if(txtFilterValue.Visible)
				{
					strFieldValue=txtFilterValue.Text.Trim();
				}
				else
				{
					strFieldValue=ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;
				}
				if(strFieldValue=="")
				{
					JSUtil.Alert(this ,"筛选字段的值不能为空!");
					return;
				}
				// Only these four field names are accepted. For any other selection the click ends
				// here with no condition added and no message.
				if ((this.ddlField.SelectedItem.Text=="量具编号")||(this.ddlField.SelectedItem.Text=="量具名称")||(this.ddlField.SelectedItem.Text=="量具规格")||(this.ddlField.SelectedItem.Text=="备注"))
				{
					// For example, O'Neil becomes O''Neil, so the quote survives inside the quoted
					// literal built below.
					strFieldValue=strFieldValue.Replace("'","''");			//处理单引号
				}
				else
				{
					return;
				}
				//判断是否包含
				if(this.ddlOperator.SelectedItem.Text=="包含")
				{
					// For example, ab with 包含 becomes %ab%, so it matches anywhere in the field.
					strFieldValue="%"+strFieldValue+"%";
				}
				//将数据写入txtFilterClause中
				if(this.Toolbar1.Items[0].Enabled==false)//如果txtFilterClause无内容，则默认按钮不可用，筛选条件之间的逻辑参数默认是 AND
				{
					this.Toolbar1.Items[0].Enabled=true;
				}
				// Each condition becomes one line: connector value, field value, operator value,
				// then the value in single quotes, a space and a newline.
				this.txtFilterClause.Text+=this.ddlLogic.SelectedItem.Value.ToString()+this.ddlField.SelectedItem.Value.ToString()					//合成筛选条件
					+this.ddlOperator.SelectedItem.Value.ToString()+"'"+strFieldValue+"' "+"\n";
				ViewState["FilterClause"]=this.txtFilterClause.Text;
				// After the first condition the connector moves off index 0, so later lines start
				// with a real connector.
				if(this.ddlLogic.SelectedIndex==0)
				{
					this.ddlLogic.SelectedIndex=1;
				}
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnChoose")		//改变选择值时
			{
				// Items[2] is the toggle button. Its caption, not the visibility of the inputs,
				// decides which way to switch, so the two must stay in step.
				Microsoft.Web.UI.WebControls.ToolbarButton button1=(Microsoft.Web.UI.WebControls.ToolbarButton)this.Toolbar1.Items[2];
				if(button1.Text=="选择")//选择串
				{
					button1.Text="编辑";
					button1.ImageUrl="../../images/edit.png";
					this.txtFilterValue.Visible=false;
					this.ddlFieldMembers.Visible=true;
					// Called directly with null arguments to load the members of the current field
					// now, since the handler only loads while the list is visible.
					ddlField_SelectedIndexChanged(null,null);
					return;
				}
				else
				{
					button1.Text="选择";
					button1.ImageUrl="../../images/choose.png";
					this.txtFilterValue.Visible=true;
					this.ddlFieldMembers.Visible=false;
					return;
				}
			}
			if(sender.ToString()=="ToolbarButton - btnClear")		//清除
			{
				this.txtFilterClause.Text="";
				// ViewState is cleared too; otherwise Page_Load would restore the old clause on
				// the next request.
				ViewState["FilterClause"]="";
				this.Toolbar1.Items[0].Enabled=false;
				this.ddlLogic.SelectedIndex=0;
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnOK")			//确定
			{
				//甄别筛选字符串
				System.Data.SqlClient.SqlCommand mycom=new System.Data.SqlClient.SqlCommand();
				mycom.Connection=this.sqlConnection1;
				mycom.CommandText="select * from 工艺路线_量具编号  where ";
				this.sqlConnection1.Open();
				System.Data.SqlClient.SqlDataReader mydr; 
				try
				{
					// The clause is parameterized inside the try, so a malformed clause is caught
					// whether it fails here or at execution. In both cases the dialog stays open
					// and the connection is closed.
					mycom.CommandText+=DBUtil.ParameterizeFilter(txtFilterClause.Text,mycom);
					mydr=mycom.ExecuteReader();
				}
				catch
				{
					JSUtil.Alert(this,"筛选字符串格式错误！");
					this.sqlConnection1.Close();
					return;
				}
				// This reader is only a test run, and its rows are never read.
				mydr.Close();
				this.sqlConnection1.Close();
				
				// measureid_main picks up Event "Filter" and passes EventArg to ShowFilterResult.
				Session.Add("Event","Filter");
				Session.Add("EventArg",this.txtFilterClause.Text);
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
			}
		}

		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Nothing is loaded while the typed-value box is in use.
			if(!this.ddlFieldMembers.Visible) //选择串找不到
				return;
			System.Data.SqlClient.SqlCommand mycom=new System.Data.SqlClient.SqlCommand();
			mycom.Connection=this.sqlConnection1;
			
			//从数据库中搜索该项目的所有不同值
			if(this.ddlField.SelectedItem.Text.ToString()=="备注")		//备注的类型为text不能选择distinct
				mycom.CommandText="select  备注  from 工艺路线_量具编号 ";
			else
				mycom.CommandText="select distinct "+this.ddlField.SelectedItem.Text+" from 工艺路线_量具编号 order by "+this.ddlField.SelectedItem.Text;
			this.sqlConnection1.Open();
			System.Data.SqlClient.SqlDataReader mydr=mycom.ExecuteReader();
			// The list is emptied only after the query has executed, then refilled with one item
			// per row.
			this.ddlFieldMembers.Items.Clear();

			while(mydr.Read())
			{
												
				this.ddlFieldMembers.Items.Add(mydr[0].ToString());
			}
			mydr.Close();
			this.sqlConnection1.Close();
		}




	}
}
