/*
 * Builds a filter clause over the 基础信息_工作中心 table in a popup and hands it back to the work-center
 * list page. Each Add appends a connector, field, operator and value to txtFilterClause and saves
 * the whole clause in ViewState["FilterClause"], which Page_Load puts back on every request. The
 * value comes from a free-text box or from a dropdown of existing column values; btnChoose
 * switches between them, and ddlField_SelectedIndexChanged fills the dropdown. OK test-runs the
 * clause through DBUtil.ParameterizeFilter, then stores "Filter" and the clause in
 * Session["xEvent"] and Session["xEventArg"] and closes the window returning "SubmitForm".
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Configuration;
using System.Data.SqlClient;
using Microsoft.Web.UI.WebControls;


namespace brametra.ProductData.StandardRouting
{
	/// <summary>
	/// techedit_d_selectWPName_filter_frame 的摘要说明。
	/// </summary>
	public class techedit_d_selectWPName_filter_frame : System.Web.UI.Page
	{
	
		private SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1; 


		private void Page_Load(object sender, System.EventArgs e)
		{
				// Posted edits to the box are overwritten by the last clause saved by Add or
				// Clear. On the first request ViewState is empty and Convert.ToString gives "".
				txtFilterClause.Text = Convert.ToString(ViewState["FilterClause"]);
				if(Session["uid"] == null || Session["uid"].ToString() == "")
				{	
					Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
					Response.End();
					return;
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

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{

            // A button is recognised by the string its ToString returns, "ToolbarButton - " plus
            // its ID.
            if(sender.ToString()=="ToolbarButton - btnCancel") //关闭
			{
				JSUtil.CloseWindow(this);
			}

			else if(sender.ToString()=="ToolbarButton - btnAdd") //添加
			{
				string strFilterValue;
				// The value is read from whichever input btnChoose has left visible.
				if(txtFilterValue.Visible)
					strFilterValue=txtFilterValue.Text.Trim();
				else
					strFilterValue=ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;
				if(strFilterValue=="")
				{
					JSUtil.Alert(this,"筛选字段的值不能为空!");
					return;
				}
				// Only these six field texts append a condition; any other selection adds nothing
				// and shows no message.
				if(ddlField.SelectedItem.Text=="工作中心编号" || ddlField.SelectedItem.Text=="工作中心名称" || ddlField.SelectedItem.Text=="所属部门" || ddlField.SelectedItem.Text=="人工费用费率" || ddlField.SelectedItem.Text=="制造费用费率" || ddlField.SelectedItem.Text=="备注")
				{
					// Single quotes are doubled so the value stays inside the quoted literal built
					// below.
					strFilterValue=strFilterValue.Replace("'","''");
					decimal decFilterValue;
					// Rate fields must parse as an invariant-culture decimal: "1.5" passes, but
					// "1,5" fails because Float does not allow a thousands separator.
					if((ddlField.SelectedItem.Text=="制造费用费率" || ddlField.SelectedItem.Text=="人工费用费率")
						&& !decimal.TryParse(strFilterValue, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out decFilterValue))
					{
						JSUtil.Alert(this,"筛选字段的值必须为数值!");
						return;
					}
					// For 包含 the value becomes a wildcard pattern, e.g. "abc" becomes "%abc%".
					if(ddlOperator.SelectedItem.Text=="包含")
						strFilterValue="%" + strFilterValue + "%";
					// Items[0] is enabled once a condition exists; Clear disables it again.
					if( !Toolbar1.Items[0].Enabled )
					{
						Toolbar1.Items[0].Enabled = true;
					}
					// The first condition uses ddlLogic's index-0 entry. Afterwards the index
					// moves to 1 so later conditions get a connector.
					txtFilterClause.Text = txtFilterClause.Text 
						+ ddlLogic.SelectedItem.Value 
						+ ddlField.SelectedItem.Value 
						+ ddlOperator.SelectedItem.Value; 
                    // Rate values go in unquoted; all other values are quoted. Each condition ends
                    // with a newline.
                    if(ddlField.SelectedItem.Text=="制造费用费率" || ddlField.SelectedItem.Text=="人工费用费率")
					    txtFilterClause.Text += strFilterValue + "\n";  //写数字不用加引号
                    else
                        txtFilterClause.Text += "'" + strFilterValue + "' \n";  //写字符串要加单引号
                    // Saved so Page_Load can restore the clause on the next postback.
                    ViewState["FilterClause"] = txtFilterClause.Text;


					if(ddlLogic.SelectedIndex==0)
						ddlLogic.SelectedIndex=1;
				}
			}
			else if(sender.ToString()=="ToolbarButton - btnChoose") //选择/编辑
			{
				// Items[2] is assumed to be the choose button; its label text records the current
				// mode.
				ToolbarButton tmpToolbarButton=(ToolbarButton)Toolbar1.Items[2];
				if(((ToolbarLabel)tmpToolbarButton).Text=="选择")
				{
					((ToolbarLabel)tmpToolbarButton).Text="编辑";
					((ToolbarLabel)tmpToolbarButton).ImageUrl="../../images/edit.png";
					txtFilterValue.Visible=false;
					ddlFieldMembers.Visible=true;
					// Fills the value list right away, because the handler returns early while the
					// list is hidden.
					ddlField_SelectedIndexChanged(null,null);
				}
				else
				{
					((ToolbarLabel)tmpToolbarButton).Text="选择";
					((ToolbarLabel)tmpToolbarButton).ImageUrl="../../images/choose.png";
					txtFilterValue.Visible=true;
					ddlFieldMembers.Visible=false;
				}
			}
			else if(sender.ToString()=="ToolbarButton - btnClear") //清空
			{
				// Clear resets the clause, its saved copy, the Items[0] button and the connector
				// choice.
				txtFilterClause.Text="";
				ViewState["FilterClause"] = "";
				Toolbar1.Items[0].Enabled = false;
				ddlLogic.SelectedIndex=0;
			}
			else if(sender.ToString()=="ToolbarButton - btnOK") //确认
			{
				SqlCommand myCommand=new SqlCommand();
                myCommand.Connection=sqlConnection1;
                myCommand.CommandText="select * from 基础信息_工作中心  where ";
				// The clause is executed once here so that a malformed clause is reported before
				// the window closes.
				sqlConnection1.Open();
				SqlDataReader dreader;
				try
				{
					myCommand.CommandText+=DBUtil.ParameterizeFilter(txtFilterClause.Text,myCommand);
					dreader=myCommand.ExecuteReader();
				}
				catch
				{
					// Any exception from parameterizing or executing lands here; the window stays
					// open so the clause can be edited.
					JSUtil.Alert(this,"筛选字符串格式错误！");
					sqlConnection1.Close();
					return;
				}
				dreader.Close();
				sqlConnection1.Close();

				// The main page's Page_Load reads these keys and runs ShowFilterResult.
				Session.Add("xEvent","Filter");
				Session.Add("xEventArg",txtFilterClause.Text);
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
			}
		}

		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Runs only in list mode; in text mode nothing is queried.
			if(!ddlFieldMembers.Visible)
				return;
			SqlCommand myCommand=new SqlCommand();
            myCommand.Connection=sqlConnection1;
            // 备注 lists every row's value unsorted; other fields are listed distinct and ordered,
            // with the field's display text used as the column name.
            if(ddlField.SelectedItem.Text.ToString()=="备注")
                myCommand.CommandText = "select  备注  from 基础信息_工作中心 ";
            else
                myCommand.CommandText = "select distinct "+ddlField.SelectedItem.Text+" from 基础信息_工作中心 order by "
				+ddlField.SelectedItem.Text;
			sqlConnection1.Open();
			SqlDataReader dreader=myCommand.ExecuteReader();
			// Cleared first so that changing the field replaces the list instead of adding to it.
			ddlFieldMembers.Items.Clear();
			while(dreader.Read())
			{
				ddlFieldMembers.Items.Add(dreader[0].ToString());
			}
			dreader.Close();
			sqlConnection1.Close();
		}
	}
}
