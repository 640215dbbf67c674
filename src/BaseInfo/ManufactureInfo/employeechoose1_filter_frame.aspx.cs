/*
 * Lets the user build a filter clause one condition at a time and hands it back through the
 * session. Page_Load fills the field list from the column captions of the DataTable cached in
 * Session["tblID"]. Each toolbar click is told apart by the text of sender.ToString(). Add appends
 * one line, Choose swaps the text box for a list of the column's distinct values, Clear resets,
 * and OK stores Event "Filter" with the clause as EventArg, which the main pages' ShowFilterResult
 * passes to DataTable.Select.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using System.Data.SqlClient;

namespace brametra.BaseInfo.ManufactureInfo
{
	/// <summary>
	/// 对话框框架
	/// </summary>
	public class employeechoose1_filter_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		protected SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			//判断用户是否已经登录，如果尚未登录，则跳会相应页面
			if(Session["uid"] ==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}

			// Only the first, non-postback request fills ddlField, and later posts keep its items
			// through view state; with no cached table the field list stays empty.
			if(IsPostBack || Session["tblID"] ==null) return;
			DataTable tblID=new DataTable();

			tblID=(DataTable)Session["tblID"];
			for(int i=0;i<tblID.Columns.Count;i++)
			{
				ddlField.Items.Add(tblID.Columns[i].Caption);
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
			this.ID = "employeechoose1_filter_frame";
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnAdd")
			{
				string szFilterValue="";

				if(txtFilterValue.Visible)
				{
					szFilterValue=txtFilterValue.Text.Trim();
				}
				else
				{
					szFilterValue=ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;
				}
				//检测

				if(szFilterValue=="")
				{
					JSUtil.Alert(this,"筛选值为空！");
					return;
				}
				//去除单撇号
				szFilterValue=szFilterValue.Replace("'","''");

				//添加通配符
				if(ddlOperator.SelectedItem.Text =="包含")
				{
					// For example, the operator 包含 with input ab stores %ab%, so the value can
					// match anywhere in the text.
					szFilterValue="%"+szFilterValue+"%";
				}
				
				if (!(Toolbar1.Items[0].Enabled)) 
				{
					Toolbar1.Items[0].Enabled=true;
				}
				// Each condition becomes one line made of the logic value, field caption, operator
				// value and quoted value. An input of O'Neil is written as 'O''Neil' because of
				// the quote doubling above.
				txtFilterClause.Text+=ddlLogic.SelectedItem.Value+ddlField.SelectedItem.Text+ddlOperator.SelectedItem.Value;
				txtFilterClause.Text+="'"+szFilterValue+"' \n";

				// Index 0 is used only for the first line, after which the logic list moves to
				// index 1; btnClear moves it back to 0.
				if(ddlLogic.SelectedIndex==0)
				{
					ddlLogic.SelectedIndex=1;
				}
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnChoose")
			{
				ToolbarButton tbb=(ToolbarButton)Toolbar1.Items[2];
				if(tbb.Text=="选择")
				{
					tbb.Text="编辑";
					tbb.ImageUrl="../../images/edit.png";
					txtFilterValue.Visible=false;
					ddlFieldMembers.Visible=true;

					//运行ddlField_SelectedIndexChanged
					ddlField_SelectedIndexChanged(null,null);
					return;
				}
				else
				{
					tbb.Text="选择";
					tbb.ImageUrl="../../images/choose.png";
					txtFilterValue.Visible=true;
					ddlFieldMembers.Visible=false;
					return;
				}
			}
			if(sender.ToString()=="ToolbarButton - btnClear")
			{
				txtFilterClause.Text="";
				Toolbar1.Items[0].Enabled=false;

                ddlLogic.SelectedIndex = 0;
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnOK")
			{
				Session.Add("Event","Filter");
				Session.Add("EventArg",txtFilterClause.Text);
				// Event and EventArg stay in Session after the dialog closes, until a page that
				// handles Filter resets Event.
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
				return;
			}
		}

		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			//如果选择了服务器成员
			if(!ddlFieldMembers.Visible) return;

			if(Session["tblID"] ==null) return;
		
			DataTable tblID=(DataTable)Session["tblID"];
			ListItem li=new ListItem();

			// Finds the column whose Caption equals the chosen field text, then lists that
			// column's row values as strings and skips text already listed. For example, rows 王,
			// 李, 王 give two items.
			for(int i=0;i<tblID.Columns.Count;i++)
			{
				if(ddlField.SelectedItem.Text==tblID.Columns[i].Caption)
				{
					//清空选项
					ddlFieldMembers.Items.Clear();
					
					for(int j=0;j<tblID.Rows.Count;j++)
					{
						li.Text=tblID.Rows[j][i].ToString();
						//检测是否存在
						if(ddlFieldMembers.Items.FindByText(li.Text)==null)
						{
							ddlFieldMembers.Items.Add(tblID.Rows[j][i].ToString());
						}
					}
				}
			}
		}
	}
}
