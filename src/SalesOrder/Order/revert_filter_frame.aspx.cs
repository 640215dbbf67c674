/*
 * Builds a row-filter clause one condition at a time. On a load where Session["tblShowBom"] holds
 * a DataTable, the page keeps the table in ViewState and lists its column captions as fields.
 * Toolbar buttons do four things: add a condition, switch the value input between a text box and a
 * list of the column's distinct values, clear the clause, or finish. On OK the clause goes to
 * Session["EventArg"] with Session["Event"] set to "Filter". That is the pair revert_left's
 * Page_Load dispatches to ShowFilterResult.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Configuration;
using System.Data.SqlClient;
using Microsoft.Web.UI.WebControls;

namespace brametra.SalesOrder.Order
{
	/// <summary>
	/// revert_filter_frame 的摘要说明。
	/// </summary>
	public class revert_filter_frame : System.Web.UI.Page
	{
		protected TextBox TextBox2;
		protected DropDownList ddlLogic;
		protected DropDownList ddlField;
		protected DropDownList ddlOperator;
		protected DropDownList ddlFieldMembers;
		protected TextBox txtFilterValue;
		protected Toolbar Toolbar1;
		protected TextBox txtFilterClause;
		protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Restores the clause built so far. Convert.ToString(null) gives "", so the first load
			// shows an empty box.
			this.txtFilterClause.Text=Convert.ToString(ViewState["FilterClause"]);
			//登陆处理
			if((Session["uid"]==null) || (Session["uid"].ToString()==""))
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}

			// The field list is filled only on the load that carries the table; later postbacks
			// rely on the drop-down's own view state.
			if (Session["tblShowBom"]==null)
			{
				return;
			}
			else
			{
				DataTable dt=new DataTable();
				((ToolbarLabel)Toolbar1.Items[0]).ImageUrl="../../images/yes_.png";

				dt=(DataTable)Session["tblShowBom"];
				this.ViewState.Add("tblShowBom",dt);

				Session.Remove("tblShowBom");

				for (int i=0 ; i<dt.Columns.Count ; i++)
				{
					this.ddlField.Items.Add(dt.Columns[i].Caption);
				}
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
			this.ID="auditing_filter_frame";
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			string strFilterValue=null;

			// Buttons are told apart by the text of sender.ToString(), which is "ToolbarButton - "
			// followed by the button ID.
			if (sender.ToString()=="ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
				return;
			}
			else if (sender.ToString()=="ToolbarButton - btnAdd")
			{
				if (txtFilterValue.Visible)
				{
					strFilterValue=txtFilterValue.Text.Trim();
				}
				else if (this.ddlFieldMembers.SelectedIndex!=-1)
				{
					strFilterValue=ddlFieldMembers.SelectedItem.Value;
				}

				// Empty input, or picker mode with nothing selected, adds no condition.
				if ((strFilterValue==null) || (strFilterValue==""))
				{
					JSUtil.Alert(this , "筛选值为空！");
					return;
				}

				// After quotes are doubled, a value such as O'Neil stays inside the quoted literal
				// as 'O''Neil'.
				strFilterValue=strFilterValue.Replace("'" , "''"); //把单引号替代为 两个单引号，用于数据库处理

				// For the "包含" operator the value gets wildcards, so "ab" becomes "%ab%".
				if (ddlOperator.SelectedItem.Text=="包含")
					strFilterValue="%"+strFilterValue+"%";

				if ((!this.Toolbar1.Items[0].Enabled))
				{
					this.Toolbar1.Items[0].Enabled=true;
					((ToolbarLabel)Toolbar1.Items[0]).ImageUrl="../../images/yes.png";
				}

				// Each condition is the logic value, the field caption, the operator value and the
				// quoted value, followed by a newline.
				txtFilterClause.Text+=ddlLogic.SelectedItem.Value+ddlField.SelectedItem.Text+ddlOperator.SelectedItem.Value;
				txtFilterClause.Text+="'"+strFilterValue+"' \n";
				ViewState["FilterClause"]=this.txtFilterClause.Text;

				// After the first condition, the logic list moves to its second entry so that the
				// next condition gets a joining value.
				if (this.ddlLogic.SelectedIndex==0)
				{
					this.ddlLogic.SelectedIndex=1;
				}
				return;
			}
			else if (sender.ToString()=="ToolbarButton - btnChoose")
			{
				ToolbarButton TempButton=(ToolbarButton)Toolbar1.Items[2];
				if (TempButton.Text=="选择")
				{
					TempButton.Text="编辑";
					TempButton.ImageUrl="../../images/edit.png";
					txtFilterValue.Visible=false;
					ddlFieldMembers.Visible=true;

					// Called directly so the value list matches the current field as soon as
					// picker mode turns on.
					ddlField_SelectedIndexChanged(null,null);
				}
				else
				{
					TempButton.Text="选择";
					TempButton.ImageUrl="../../images/choose.png";
					txtFilterValue.Visible=true;
					ddlFieldMembers.Visible=false;
				}
				return;
			}
			else if (sender.ToString()=="ToolbarButton - btnClear")
			{
				this.txtFilterClause.Text="";
				ViewState["FilterClause"]="";

				this.Toolbar1.Items[0].Enabled=false;

				this.ddlLogic.SelectedIndex=0;

				return;
			}
			else if (sender.ToString()=="ToolbarButton - btnOK")
			{
				Session.Add("Event","Filter");
				Session.Add("EventArg" , this.txtFilterClause.Text);

				//把返回值修改为"主体sumbit"
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");

				JSUtil.CloseWindow(this);
				return;
			}
		}

		/// <summary>
		/// Refills the value list with the distinct values of the selected column, found by
		/// caption. It does nothing unless the list is visible and the table is in ViewState.
		/// </summary>
		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (!ddlFieldMembers.Visible)
				return;

			if (this.ViewState["tblShowBom"]==null)
				return;

			DataTable dt=(DataTable)this.ViewState["tblShowBom"];

			// Used only to hold each candidate's text for the duplicate check with FindByText.
			ListItem li1=new ListItem();

			for (int i=0 ; i<dt.Columns.Count ; i++)
			{
				if (ddlField.SelectedItem.Text==dt.Columns[i].Caption)
				{
					this.ddlFieldMembers.Items.Clear();
					for (int j=0 ; j<dt.Rows.Count ; j++)
					{
						li1.Text=dt.Rows[j][i].ToString();
						if((ddlFieldMembers.Items.FindByText(li1.Text))==null)
						{
							ddlFieldMembers.Items.Add(dt.Rows[j][i].ToString());
						}
					}
				}
			}
		}
	}
}
