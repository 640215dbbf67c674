/*
 * A modal filter dialog that builds a multi-line filter clause for the equipment table, one line
 * per Add, from the logic connector, field, operator and value dropdowns. The value is either
 * typed into a text box or picked from a dropdown filled with the column's stored values. The
 * clause is kept in ViewState and restored on every load, so each Add extends the previous lines.
 * On OK the clause is trial-run through DBUtil.ParameterizeFilter. If that query executes, the
 * page hands "Filter" and the clause to the main frame through Session and closes.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;
using System.Globalization;

namespace brametra.BaseInfo.EquipmentInfo
{
	/// <summary>
	/// equipments_filter_frame 的摘要说明。
	/// </summary>
	public class equipments_filter_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;

		/// <summary>
		/// Opened and closed around each query within a handler, never left open across requests.
		/// </summary>
		private SqlConnection	sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Page_Load runs before the toolbar postback event, so the box already holds all
			// earlier lines when Add appends to it.
			txtFilterClause.Text = Convert.ToString(ViewState["FilterClause"]);
			if(Session["uid"] == null || Session["uid"].ToString() == "")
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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.ddlField.SelectedIndexChanged += new System.EventHandler(this.ddlField_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		/// <summary>
		/// Buttons are told apart by the sender's ToString text, "ToolbarButton - " plus the button
		/// id; a button whose text matches none of these does nothing.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if ((sender.ToString()=="ToolbarButton - btnCancel")) //取消
			{
				JSUtil.CloseWindow(this);
				return;
			}
			else if((sender.ToString()=="ToolbarButton - btnAdd"))
			{
				string strField;

				// The Choose/Edit toggle decides which input is visible, and so which one supplies
				// the value.
				if (txtFilterValue.Visible)
					strField = txtFilterValue.Text.Trim();
				else
					strField = ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;
				
				if (strField == "")
				{
					JSUtil.Alert(this,"筛选字段的值不能为空!");					
					return;
				}
				decimal decFieldValue;
				// For the two rate fields the value must parse with invariant culture: "1.5"
				// passes, while "1,5" fails because NumberStyles.Float allows no group separator.
				if (((ddlField.SelectedItem.Text == "制造费用费率") || (ddlField.SelectedItem.Text == "人工费用费率"))
					&& !decimal.TryParse(strField, NumberStyles.Float, CultureInfo.InvariantCulture, out decFieldValue))
				{
					JSUtil.Alert(this,"筛选字段的值必须为数值!");
					return;
				}
				// Only these six field captions produce a clause line; any other selection falls
				// through unchanged.
				if (ddlField.SelectedItem.Text=="生产设备编号"||ddlField.SelectedItem.Text=="生产设备名称"||ddlField.SelectedItem.Text=="生产设备规格"
					||ddlField.SelectedItem.Text=="制造费用费率"||ddlField.SelectedItem.Text=="人工费用费率"||ddlField.SelectedItem.Text=="备注")
				{
					// Doubling single quotes keeps the value one literal once it is wrapped in
					// quotes below.
					strField = strField.Replace("'","''");
					if (ddlOperator.SelectedItem.Text=="包含")
						strField = "%" + strField + "%";
					
					//启用清除按钮
					if (Toolbar1.Items[0].Enabled == false) Toolbar1.Items[0].Enabled=true;

					// Each line is logic value, field value, operator value and then the value;
					// with 包含 the text abc becomes '%abc%', quoted for text fields and left bare
					// for the two rate fields.
					txtFilterClause.Text += ddlLogic.SelectedItem.Value+ddlField.SelectedItem.Value+ddlOperator.SelectedItem.Value;
					if ((ddlField.SelectedItem.Text == "制造费用费率")||(ddlField.SelectedItem.Text == "人工费用费率"))
						txtFilterClause.Text +=strField+"\n";
					else
						txtFilterClause.Text +="'"+strField+"' \n";
					ViewState["FilterClause"] = txtFilterClause.Text;

					//自动把筛选逻辑变为AND
					if (ddlLogic.SelectedIndex == 0)
						ddlLogic.SelectedIndex=1;

					return;
				}

			}
			else if((sender.ToString()=="ToolbarButton - btnChoose"))
			{	
				// Items[2] is the toggle button, and its Text doubles as the current mode flag.
				Microsoft.Web.UI.WebControls.ToolbarButton tb=(Microsoft.Web.UI.WebControls.ToolbarButton)Toolbar1.Items[2];

				if (tb.Text == "选择")
				{
					tb.Text = "编辑";
					tb.ImageUrl = "../../images/edit.png";
					txtFilterValue.Visible = false;
					ddlFieldMembers.Visible = true;

					// The member list is loaded right away because the dropdown has only just
					// become visible.
					ddlField_SelectedIndexChanged(null,null);
				}
				else
				{
					tb.Text = "选择";
					tb.ImageUrl = "../../images/choose.png";
					txtFilterValue.Visible = true; 
					ddlFieldMembers.Visible = false;										
				}
			}
			else if((sender.ToString()=="ToolbarButton - btnClear"))
			{
				// ViewState must be emptied too, or the next Page_Load would restore the old
				// clause.
				txtFilterClause.Text = "";
				ViewState["FilterClause"] = "";
				//禁用清除按钮
				Toolbar1.Items[0].Enabled=false;
				//自动把筛选逻辑变为无
				ddlLogic.SelectedIndex=0;
			}
			else if((sender.ToString()=="ToolbarButton - btnOK")) // 确定按钮
			{
				
				SqlCommand sqlCommand1=new SqlCommand();
				sqlCommand1.Connection=sqlConnection1;
				sqlCommand1.CommandText="select * from 工艺路线_生产设备 ";
				sqlCommand1.CommandText += " where ";
				sqlConnection1.Open();
				SqlDataReader dreader;
				try
				{
					// Any exception while parameterizing or executing is reported as a format
					// error; on success the reader is closed unread, since the query only
					// validates the clause.
					sqlCommand1.CommandText+=DBUtil.ParameterizeFilter(txtFilterClause.Text,sqlCommand1);
					dreader=sqlCommand1.ExecuteReader();
				}
				catch
				{
					JSUtil.Alert(this,"筛选字符串格式错误！");
					sqlConnection1.Close();
					return;
				}
				dreader.Close();
				sqlConnection1.Close();

				// The main frame's Page_Load reads this Event/EventArg pair in its "Filter" case.
				Session.Add("Event","Filter");
				Session.Add("EventArg",txtFilterClause.Text);
				
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
				return;
			}
		}

		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// In text-entry mode no member list is needed, so the database is not queried.
			if (!ddlFieldMembers.Visible)
				return;			
			
			SqlCommand sqlCommand1=new SqlCommand();
			sqlCommand1.Connection=sqlConnection1;
			// Remarks are read row by row without distinct or order; the other fields use the
			// caption as the column name and return distinct sorted values.
			if (ddlField.SelectedItem.Text.ToString()=="备注")
				sqlCommand1.CommandText = "select  备注  from 工艺路线_生产设备 ";
			else
				sqlCommand1.CommandText = "select distinct "+ddlField.SelectedItem.Text+" from 工艺路线_生产设备 order by "+ddlField.SelectedItem.Text;
			
			sqlConnection1.Open();
			SqlDataReader dreader1=sqlCommand1.ExecuteReader();
			// Cleared first so that repeated field changes do not stack lists.
			ddlFieldMembers.Items.Clear();
			while(dreader1.Read())	
				ddlFieldMembers.Items.Add(dreader1[0].ToString());
			dreader1.Close();
			sqlConnection1.Close();
		}

	}
}
