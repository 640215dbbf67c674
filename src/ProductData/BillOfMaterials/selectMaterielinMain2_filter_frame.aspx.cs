/*
 * Builds a WHERE condition for 物料档案_基本档案 one condition at a time and returns it to the opener
 * through session. Each add appends a logic word, a field, an operator and a quoted value to
 * txtFilterClause. The text is mirrored in ViewState["FilterClause"], which Page_Load copies back
 * on every request. The choose button swaps the free-text value box for a list of the field's
 * distinct values, which ddlField_SelectedIndexChanged fills. OK first test-runs the clause; if it
 * executes, "xEvent"="Filter" and the clause in "xEventArg" are stored for the main grid page.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Configuration;

namespace brametra.ProductData.BillOfMaterials
{
	/// <summary>
	/// selectMaterielinMain2_filter_frame 的摘要说明。
	/// </summary>
	public class selectMaterielinMain2_filter_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		//数据库连接
		System.Data.SqlClient.SqlConnection sqlConnection1=new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// The clause is restored before anything else, so it survives postbacks;
			// Convert.ToString turns a missing entry into an empty string.
			txtFilterClause.Text=Convert.ToString(ViewState["FilterClause"]);
			if (Session["uid"]==null||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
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
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString()=="ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
			}
			else if (sender.ToString()=="ToolbarButton - btnAdd")
			{
				String strFilterClauseValue;

				// The value comes from whichever input is visible; a member list with no selection
				// yields an empty string, which is rejected below.
				if (txtFilterValue.Visible==true) strFilterClauseValue=txtFilterValue.Text.Trim();
				else strFilterClauseValue=ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;

				if (strFilterClauseValue=="")
				{
					JSUtil.Alert(this,"筛选字段的值不能为空!");
					return;
				}
				// Only these four field display texts add a condition; any other selected field
				// passes the empty check but appends nothing.
				if(ddlField.SelectedItem.Text=="物料编号"||
					ddlField.SelectedItem.Text=="物料名称"||
					ddlField.SelectedItem.Text=="物料规格"||
					ddlField.SelectedItem.Text=="物料序号")
				{
					// Quotes are doubled here because the value is wrapped in single quotes when
					// appended below.
					strFilterClauseValue = strFilterClauseValue.Replace("'","''");
					if (ddlOperator.SelectedItem.Text=="包含")
					{
						// With the 包含 operator the value is wrapped in % wildcards, e.g. abc
						// becomes %abc%.
						strFilterClauseValue="%"+strFilterClauseValue+"%";
					}
					// Item 0 becomes enabled once a condition exists; btnClear disables it again.
					if (Toolbar1.Items[0].Enabled==false)
					{
						Toolbar1.Items[0].Enabled=true;
					}
					// The three Values are joined with no separator, and the quoted value is
					// followed by a space and a newline, so the Values themselves must supply any
					// spacing the SQL needs.
					txtFilterClause.Text+=ddlLogic.SelectedItem.Value+ddlField.SelectedItem.Value+ddlOperator.SelectedItem.Value;
					txtFilterClause.Text+="'"+strFilterClauseValue+"' \n";
					ViewState["FilterClause"]=txtFilterClause.Text;
					// After the first condition the logic list moves from index 0 to 1, so later
					// conditions use the second logic item.
					if (ddlLogic.SelectedIndex==0)
					{
						ddlLogic.SelectedIndex=1;
					}
				}
			}
			else if (sender.ToString()=="ToolbarButton - btnChoose")
			{
				// The choose button must sit at index 2 of Toolbar1; its caption, 选择 or 编辑,
				// records which value input is showing.
				Microsoft.Web.UI.WebControls.ToolbarButton theButton=(ToolbarButton)Toolbar1.Items[2];

				if (theButton.Text=="选择")
				{
					theButton.Text="编辑";
					theButton.ImageUrl="../../images/edit.png";
					txtFilterValue.Visible=false;
					ddlFieldMembers.Visible=true;
					// The handler is called only after ddlFieldMembers is made visible, because it
					// returns early while the list is hidden.
					ddlField_SelectedIndexChanged(null,null);
				}
				else
				{
					theButton.Text="选择";
					theButton.ImageUrl="../../images/choose.png";
					txtFilterValue.Visible=true;
					ddlFieldMembers.Visible=false;
				}
			}
			else if (sender.ToString()=="ToolbarButton - btnClear")
			{
				// Clearing resets the text box, the ViewState copy and the logic index together,
				// so the next add starts a fresh clause.
				txtFilterClause.Text="";
				ViewState["FilterClause"]="";
				Toolbar1.Items[0].Enabled=false;
				ddlLogic.SelectedIndex=0;
			}
			else if (sender.ToString()=="ToolbarButton - btnOK")
			{
				//检测筛选语句是否正确
				SqlCommand xCommand;
				xCommand=new SqlCommand();
				xCommand.Connection=sqlConnection1;
				// The clause is run only to see whether SQL Server accepts it; no rows are read
				// before the reader is closed.
				xCommand.CommandText="select * from 物料档案_基本档案  where " +txtFilterClause.Text;
				sqlConnection1.Open();
				SqlDataReader dreader;
				try
				{
					// Any failure while executing shows an alert and returns with the connection
					// closed, leaving the dialog open for edits.
					dreader=xCommand.ExecuteReader();
				}
				catch
				{
					JSUtil.Alert(this,"筛选字符串格式错误！");
					sqlConnection1.Close();
					return;
				}
				dreader.Close();
				sqlConnection1.Close();
				// selectMaterielinMain2_main's Page_Load reads these two keys and calls
				// ShowFilterResult.
				Session.Add("xEvent","Filter");
				Session.Add("xEventArg",txtFilterClause.Text);
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);			}
		}

		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Querying only while the list is visible avoids a database round trip when the
			// free-text box is in use.
			if (ddlFieldMembers.Visible==false)
			{
				return;
			}
			SqlCommand xCommand=new SqlCommand();
			xCommand.Connection=sqlConnection1;
			// The field's display Text, not its Value, is used as the column name, so each Text
			// must match a column of 物料档案_基本档案; values come back distinct and sorted.
			xCommand.CommandText="select distinct "+ddlField.SelectedItem.Text+" from 物料档案_基本档案 order by "+ddlField.SelectedItem.Text;
			sqlConnection1.Open();
			SqlDataReader dreader=xCommand.ExecuteReader();
			// Clearing first makes a field change replace the member list rather than add to it.
			ddlFieldMembers.Items.Clear();
			while (dreader.Read())
			{
				ddlFieldMembers.Items.Add(dreader[0].ToString());
			}
			dreader.Close();
			sqlConnection1.Close();
		}
	}
}
