/*
 * Builds a filter clause one condition at a time from a field, an operator and a value, and hands
 * it back through Session. The table to filter arrives once in Session["tblShowBom"] and is moved
 * into ViewState. It supplies the field captions and, in "选择" mode, the distinct values of the
 * chosen field. The clause is kept in ViewState["FilterClause"] across postbacks. "btnOK" puts the
 * clause in Session["EventArg"] with Session["Event"] = "Filter", which auditing_main passes to
 * DataTable.Select.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;
using Microsoft.Web.UI.WebControls;

namespace brametra.SalesOrder.Price
{
	/// <summary>
	/// auditing_filter_frame 的摘要说明。
	/// </summary>
	public class auditing_filter_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Restores the clause built so far on every request. btnAdd and btnClear keep
			// ViewState["FilterClause"] in step with the text box.
			this.txtFilterClause.Text = Convert.ToString(ViewState["FilterClause"]);
			// 在此处放置用户代码以初始化页面
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			if(Session["tblShowBom"] == null)
				return;				
			ToolbarButton MyToolbarButton = (ToolbarButton)this.Toolbar1.Items[0];
			MyToolbarButton.ImageUrl = "../../images/yes_.png";	

			System.Data.DataTable dt = new DataTable();
			dt = (DataTable)Session["tblShowBom"] ;
			this.ViewState.Add("tblShowBom",dt);
			// Because the Session copy is removed, the field list is filled only on the first load
			// after the handoff. Later postbacks return above and rely on ddlField keeping its
			// items in view state.
			Session.Remove("tblShowBom");	
			for(int j=0;j<dt.Columns.Count;j++)
			{
				ddlField.Items.Add(dt.Columns[j].Caption);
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
			this.ID = "auditing_filter_frame";
			this.Load += new System.EventHandler(this.Page_Load);
			this.ddlField.SelectedIndexChanged += new System.EventHandler(this.ddlField_SelectedIndexChanged);
		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			string strFilterValue=null;

			if(sender.ToString() == "ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
			}
			if(sender.ToString() == "ToolbarButton - btnAdd")
			{	
				if(this.txtFilterValue.Visible == true)
				{
					strFilterValue = this.txtFilterValue.Text.Trim();
				}
				else
				{
					if(this.ddlFieldMembers.SelectedIndex != -1)
						strFilterValue = ddlFieldMembers.SelectedItem.Value;
				}
				if(strFilterValue==null || strFilterValue=="")
				{
					JSUtil.Alert(this,"筛选值为空！");
					return;
				}

				// Doubling single quotes keeps the value inside its quoted literal, turning a'b
				// into a''b. With "包含" the value is then wrapped as "%a''b%".
				strFilterValue = strFilterValue.Replace("'","''");
				if(this.ddlOperator.SelectedItem.Text == "包含")
				{
					strFilterValue = "%" + strFilterValue + "%" ;
				}
				
				if(this.Toolbar1.Items[0].Enabled == false)
				{
					this.Toolbar1.Items[0].Enabled = true;
					ToolbarButton MyToolbarButton = (ToolbarButton)this.Toolbar1.Items[0];
					MyToolbarButton.ImageUrl = "../../images/yes.png";
				}

				// The parts are joined with no added spaces. The item values of ddlLogic and
				// ddlOperator must therefore carry their own keywords and spacing for the clause
				// to parse, and each condition ends with " \n".
				this.txtFilterClause.Text += this.ddlLogic.SelectedItem.Value + this.ddlField.SelectedItem.Text + this.ddlOperator.SelectedItem.Value;
				this.txtFilterClause.Text += "'" + strFilterValue + "' \n";	
				ViewState["FilterClause"] = this.txtFilterClause.Text;
			
				// After the first condition, the logic list moves from index 0 to 1, so later
				// conditions start with a joining item. btnClear sets it back to 0.
				if(this.ddlLogic.SelectedIndex == 0)
					ddlLogic.SelectedIndex = 1;			
			}
			if(sender.ToString() == "ToolbarButton - btnChoose")
			{
				ToolbarButton MyToolbarButton = (ToolbarButton)this.Toolbar1.Items[2];
				if(MyToolbarButton.Text == "选择")
				{
					MyToolbarButton.Text = "编辑";
					MyToolbarButton.ImageUrl = "../../images/edit.png";
					this.txtFilterValue.Visible = false;
					this.ddlFieldMembers.Visible = true;

					// Called directly so ddlFieldMembers is filled for the current field as soon
					// as it becomes visible.
					this.ddlField_SelectedIndexChanged(null,null);
				}
				else
				{
					MyToolbarButton.Text = "选择";
					MyToolbarButton.ImageUrl = "../../images/choose.png";
					this.txtFilterValue.Visible = true;
					this.ddlFieldMembers.Visible = false;
				}
				
			}
			if(sender.ToString() == "ToolbarButton - btnClear")
			{
				this.txtFilterClause.Text = "";
				ViewState["FilterClause"] = "";
				this.Toolbar1.Items[0].Enabled = false;
				this.ddlLogic.SelectedIndex = 0;	
			}
			if(sender.ToString() == "ToolbarButton - btnOK")
			{
				Session.Add("Event","Filter");				
				Session.Add("EventArg",this.txtFilterClause.Text);	
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");			
				JSUtil.CloseWindow(this);				
			}
		}

		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The list is filled only while it is visible. The selected caption picks the column,
			// and FindByText skips repeats, so each distinct value appears once, in table order.
			if(this.ddlFieldMembers.Visible == false)return;
			if(this.ViewState["tblShowBom"] == null)
				return;
			System.Data.DataTable dt;
			dt = (DataTable)this.ViewState["tblShowBom"] ;
			System.Web.UI.WebControls.ListItem item = new ListItem();
			for(int j=0;j<dt.Columns.Count;j++)
			{
				if(ddlField.SelectedItem.Text == dt.Columns[j].Caption)
				{
					ddlFieldMembers.Items.Clear();
					for(int i=0;i<dt.Rows.Count;i++)
					{
						item.Text = dt.Rows[i][j].ToString();
						if(ddlFieldMembers.Items.FindByText(item.Text) == null)
						{
							ddlFieldMembers.Items.Add(dt.Rows[i][j].ToString());
						}
					}
				}
			}
		}
	}
}
