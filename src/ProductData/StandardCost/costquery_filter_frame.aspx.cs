/*
 * Builds a filter for the cost table. The user picks a field from Session["AllFields"], an
 * operator and a logic connector, then types a value or picks one from the distinct values in
 * 计划成本_成本主表. Add appends a clause line to txtFilterClause, and that text is kept in ViewState. The
 * field list is filled during Init, so its items exist before the posted selection is restored. OK
 * stores the clause as EventArg with Event "Filter" and returns "SubmitForm" to the opener.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using Microsoft.Web.UI.WebControls;

namespace brametra.ProductData.StandardCost
{
	/// <summary>
	/// Summary: 成本表筛选编辑窗口
	/// </summary>
	public class costquery_filter_frame : System.Web.UI.Page
	{		
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		/// <summary>
		/// Each page instance creates its own connection from the app setting; it is opened only
		/// while distinct field values are read.
		/// </summary>
		private System.Data.SqlClient.SqlConnection sqlConnection1	=	new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
	

		private void Page_Load(object sender, System.EventArgs e)
		{
			// The clause is reloaded from ViewState on every request, replacing whatever was
			// posted in the box. Convert.ToString turns a missing entry into an empty string.
			txtFilterClause.Text = Convert.ToString(ViewState["FilterClause"]);
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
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
			this.Toolbar1.ButtonClick+=new System.EventHandler(this.Toolbar1_ButtonClick);
			this.ddlField.SelectedIndexChanged+=new System.EventHandler(this.ddlField_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.costquery_filter_frame_Init);
		}
		#endregion

		//从绑定列中得到列名
		private void DropDownlist_Init(DropDownList ddlField)
		{			
			// With no AllFields in the session, the list stays empty. Each field gets a fresh
			// ListItem whose Text and Value are both the field name.
			string[] stra=(string[])Session["AllFields"];
			if(stra==null)
				return;
			ListItem li=new ListItem();
			for(int i=0;i<stra.Length;i++)
			{
 				li.Text=stra[i];
				li.Value=stra[i];
				ddlField.Items.Add(li);
				li=new ListItem();
			}
			this.ddlField.Items[0].Selected=true;
		}

		/// <summary>
		/// Exact string comparison with ==, so the match is case-sensitive.
		/// </summary>
		protected bool	InStrArray(string str, string[] strarry)
		{
			for(int i=0; i<strarry.Length; i++)
			{
				if( strarry[i] == str ) return true;
			}
			return false;
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
				return;
			}		
			if(sender.ToString()=="ToolbarButton - btnAdd")
			{
				string strFilter;
				
				// The value comes from whichever input is visible, as toggled by btnChoose. An
				// unselected pick list counts as empty.
				if(txtFilterValue.Visible)
					strFilter = txtFilterValue.Text.Trim();
				else
					strFilter = ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;
			
				if(strFilter == "")
				{
					JSUtil.Alert(this,"筛选值为空是不行的");
					return;
				}

				// Only a field named in AllFields reaches the clause; for any other field, Add
				// does nothing.
				if( InStrArray(ddlField.SelectedItem.Text, (string[])Session["AllFields"]) )
				{
					strFilter = strFilter.Replace("'","''");

					// For "包含", the value is wrapped in % wildcards so that it matches anywhere in
					// the field.
					if (ddlOperator.SelectedItem.Text == "包含") 
						strFilter = "%" + strFilter + "%";

					// The first toolbar item is enabled once a clause exists; btnClear disables it
					// again.
					if (this.Toolbar1.Items[0].Enabled == false)
						this.Toolbar1.Items[0].Enabled = true;

					// Each line is the logic value, the field name, the operator value, the quoted
					// value and a newline. For example, a typed O'K becomes 'O''K' at the end of
					// the line.
					txtFilterClause.Text +=	ddlLogic.SelectedItem.Value + 
						ddlField.SelectedItem.Text + ddlOperator.SelectedItem.Value;
					txtFilterClause.Text += "'" + strFilter + "' \n";
					ViewState["FilterClause"] = txtFilterClause.Text;
					// After the first clause, the logic choice moves from index 0 to 1, so later
					// clauses get a connector; btnClear sets it back to 0.
					if(ddlLogic.SelectedIndex == 0)
						ddlLogic.SelectedIndex = 1;	
				}
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnChoose")
			{			
				// Toolbar item 2 is used as the choose button, and its label text holds the toggle
				// state.
				ToolbarButton tb=(ToolbarButton)Toolbar1.Items[2];
				if(((ToolbarLabel)tb).Text=="选择")
				{
					((ToolbarLabel)tb).Text="编辑";
					((ToolbarLabel)tb).ImageUrl="../../images/edit.png";
					this.txtFilterValue.Visible = false;
					this.ddlFieldMembers.Visible = true;
					// The pick list is filled at once for the current field.
					ddlField_SelectedIndexChanged(null,null);
				}
				else
				{
					((ToolbarLabel)tb).Text="选择";
					((ToolbarLabel)tb).ImageUrl="../../images/choose.png";
					this.txtFilterValue.Visible = true;
					this.ddlFieldMembers.Visible = false;
				}
				return;
			}

			if (sender.ToString()=="ToolbarButton - btnClear")
			{
				txtFilterClause.Text="";
				ViewState["FilterClause"] = "";
				this.Toolbar1.Items[0].Enabled = false;
				ddlLogic.SelectedIndex=0;
				return;
			}

			
			if (sender.ToString()=="ToolbarButton - btnOK")
			{
				// The opener reads Event and EventArg from the session when it resubmits.
				Session.Add("Event","Filter");
				Session.Add("EventArg",txtFilterClause.Text);
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
			}
		}

		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Values are queried only in pick mode; while typing, field changes do nothing here.
			if(ddlFieldMembers.Visible)
			{
				if( InStrArray(ddlField.SelectedItem.Text, (string[])Session["AllFields"]) == false )
				{
					this.ddlFieldMembers.Items.Clear();
					this.ddlFieldMembers.Items.Add("");
					return;
				}
				SqlCommand cmd = new SqlCommand();
				cmd.Connection=sqlConnection1;
				// The field name goes into the SQL text directly; the check above lets only names
				// from AllFields reach this point. The values come back distinct and sorted by
				// that field.
				cmd.CommandText="select distinct " + ddlField.SelectedItem.Text 
						+ " from 计划成本_成本主表  order by " + ddlField.SelectedItem.Text;
				this.sqlConnection1.Open();
				SqlDataReader myReader;
				// If the query fails, the list is left with a single blank item and the connection
				// is closed before returning.
				try
				{
					myReader = cmd.ExecuteReader();
				}
				catch
				{
					this.ddlFieldMembers.Items.Clear();
					this.ddlFieldMembers.Items.Add("");
					sqlConnection1.Close();
					return;
				}

				this.ddlFieldMembers.Items.Clear();
				while(myReader.Read() == true)
				{
					// Values are trimmed before they become list entries and, later, filter
					// values.
					this.ddlFieldMembers.Items.Add(myReader[0].ToString().Trim());
				}
				myReader.Close();			
				sqlConnection1.Close();
			}
		}

		private void costquery_filter_frame_Init(object sender, System.EventArgs e)
		{			
			// Filling the field list during Init means the items exist before the view state and
			// the posted selection are applied.
			DropDownlist_Init(this.ddlField);
		}
	}
}
