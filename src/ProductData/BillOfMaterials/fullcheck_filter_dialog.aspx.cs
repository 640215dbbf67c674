/*
 * Holds the two filter pages for the completeness list. fullcheck_filter_dialog has no logic of
 * its own, and fullcheck_filter_frame builds a filter clause one condition at a time. Each Add
 * appends a connector, field, operator and quoted value to txtFilterClause. OK stores that text as
 * Session EventArg with Event Filter, which the list page's Page_Load applies through
 * DataTable.Select. In pick mode, values come from a drop-down filled with the selected field's
 * distinct values from Session tblErrorBom, the table the list page saves after each check.
 */
namespace brametra.ProductData.BillOfMaterials
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	///		fullcheck_filter_dialog 的摘要说明。
	/// </summary>
	public class fullcheck_filter_dialog : System.Web.UI.Page
	{
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}

	    #endregion

	}
    #region fullcheck_filter_frame

    public class fullcheck_filter_frame : System.Web.UI.Page
	{
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Session["uid"]== null || Session["uid"].ToString() =="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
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

			this.ID = "fullcheck_filter_frame";
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion


        #region  Toolbar1_ButtonClick
        private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the sender's ToString text, so each button id has to match
			// one of these strings.
			if(sender.ToString() == "ToolbarButton - btnCancel")//退出
			{
				JSUtil.CloseWindow(this);
			}															
			else if (sender.ToString() == "ToolbarButton - btnAdd")//添加
			{
				string strComplete;
				if(this.txtFilterValue.Visible)
					strComplete = this.txtFilterValue.Text.Trim();
				else
					strComplete = ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;
				if(strComplete == "")
				{
					JSUtil.Alert(this, "筛选值为空！");
					return;
				}
				// Doubles single quotes so the value stays inside the quoted literal. The 包含
				// operator also wraps it in % wildcards for a pattern match.
				strComplete = strComplete.Replace("'", "''");
				if(ddlOperator.SelectedItem.Text == "包含")
				{
					strComplete = "%" + strComplete + "%";
				}
				if(Toolbar1.Items[0].Enabled == false) Toolbar1.Items[0].Enabled = true;
				// The first clause uses the connector at ddlLogic index 0. Moving to index 1
				// afterwards gives every later clause the second connector until Clear resets it.
				// The first toolbar item is enabled once a clause exists and disabled again by
				// Clear.
				this.txtFilterClause.Text += (string)ddlLogic.SelectedItem.Value + (string)ddlField.SelectedItem.Text + (string)ddlOperator.SelectedItem.Value;
				this.txtFilterClause.Text += "'" + strComplete + "' \n";
				if(ddlLogic.SelectedIndex == 0) ddlLogic.SelectedIndex = 1;
			}
			
			else if(sender.ToString() == "ToolbarButton - btnChoose")//选择方法
			{
				// The third toolbar item switches between typing a value and picking one from
				// ddlFieldMembers. Switching to pick mode refills the list for the current field.
				Microsoft.Web.UI.WebControls.ToolbarButton toolbarbutton =(Microsoft.Web.UI.WebControls.ToolbarButton)Toolbar1.Items[2];
				if(toolbarbutton.Text == "选择")
				{
					toolbarbutton.Text = "编辑";
					toolbarbutton.ImageUrl = "../../images/edit.png";
					this.txtFilterValue.Visible = false;
					this.ddlFieldMembers.Visible = true;
					ddlField_SelectedIndexChanged(null, null);
				}
				else
				{
					toolbarbutton.Text = "选择";
					toolbarbutton.ImageUrl = "../../images/choose.png";
					this.txtFilterValue.Visible = true;
					this.ddlFieldMembers.Visible = false;
				}
			}
			else if(sender.ToString() == "ToolbarButton - btnClear")//清除方法
			{
				txtFilterClause.Text = "";
				if (Toolbar1.Items[0].Enabled == true) Toolbar1.Items[0].Enabled = false;
				ddlLogic.SelectedIndex = 0;
			}														
			else if(sender.ToString() == "ToolbarButton - btnOK")//确认方法
			{
				// Session.Add replaces any earlier value. The returnValue SubmitForm is passed
				// back to the page that opened the modal dialog.
				Session.Add("Event","Filter");
				Session.Add("EventArg",txtFilterClause.Text);
				JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
			}

		}
        #endregion
        #region FieldMemberBind
        /// <summary>
        /// Fills ddlFieldMembers with the distinct text values of the tblErrorBom column whose
        /// Caption matches the chosen field name; Caption falls back to ColumnName when unset.
        /// Skipped in typing mode, or before any check has stored a table.
        /// </summary>
        private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(!this.ddlFieldMembers.Visible)
				return;
			if(Session["tblErrorBom"] == null)
				return;
			DataTable tblErrorBom = (DataTable)Session["tblErrorBom"];
			for(int colCnt = 0; colCnt < tblErrorBom.Columns.Count; colCnt++)
			{
				if(this.ddlField.SelectedItem.Text == tblErrorBom.Columns[colCnt].Caption)
				{
					this.ddlFieldMembers.Items.Clear();
					ListItem Item = new ListItem();
					for(int i = 0; i < tblErrorBom.Rows.Count; i++)
					{
						Item.Text = tblErrorBom.Rows[i][colCnt].ToString();
						// FindByText drops repeats, so each value appears once, in the order first
						// seen.
						if(this.ddlFieldMembers.Items.FindByText(Item.Text) != null)
							continue;
						this.ddlFieldMembers.Items.Add(tblErrorBom.Rows[i][colCnt].ToString());
					}
				}
			}
		}
        #endregion
	}
	#endregion
}
