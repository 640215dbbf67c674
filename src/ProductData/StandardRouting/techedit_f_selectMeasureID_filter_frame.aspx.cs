/*
 * Builds a filter clause for the 工艺路线_量具编号 table one condition at a time, in a dialog frame, and
 * hands the clause back to the page that opened it. Each Add appends a logic word, a field, an
 * operator and a quoted value to txtFilterClause and copies the text into ViewState. Page_Load
 * copies that text back on every request. OK runs the clause once to check it, then stores it in
 * Session as xEvent "Filter" and xEventArg. techedit_f_selectMeasureID_main reads those two values
 * on its next load.
 */
namespace brametra.ProductData.StandardRouting
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	///		techedit_f_selectMeasureID_filter_frame 的摘要说明。
	/// </summary>
	public class techedit_f_selectMeasureID_filter_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		private System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
	

		private void Page_Load(object sender, System.EventArgs e)
		{
			// The ViewState copy replaces whatever the textbox posted, so only text built by Add
			// or emptied by Clear lasts across postbacks.
			this.txtFilterClause.Text = Convert.ToString(ViewState["FilterClause"]);
			if (Session["uid"]==null || Session["uid"].ToString()=="")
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
			this.ddlField.SelectedIndexChanged += new System.EventHandler(this.ddlField_SelectedIndexChanged);
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Each branch matches the sender's ToString text and then returns, so at most one
			// branch runs per click.
			if( sender.ToString()== "ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
				return;
			}
			if( sender.ToString()== "ToolbarButton - btnAdd")
			{
				string strFilterValue;
				// The value comes from whichever input is visible; btnChoose switches between the
				// free-text box and the list of existing values.
				if( this.txtFilterValue.Visible ==true)
					strFilterValue = txtFilterValue.Text.Trim();
				else
					strFilterValue = this.ddlFieldMembers.SelectedItem == null ? "" : this.ddlFieldMembers.SelectedItem.Value;
				if( strFilterValue ==""  )
				{
					JSUtil.Alert(this,"筛选字段的值不能为空!");
					return;
				}
				// Only these five field captions get a condition appended; for any other field,
				// Add does nothing after the empty check.
				if(this.ddlField.SelectedItem.Text  == "量具编号"  ||this.ddlField.SelectedItem.Text  == "量具名称"  || this.ddlField.SelectedItem.Text == "量具规格" ||this.ddlField.SelectedItem.Text == "量具分类" ||this.ddlField.SelectedItem.Text == "备注" )
				{
					// Single quotes are doubled so the value stays one SQL string literal; with 包含
					// the value ab'c becomes '%ab''c%'.
					strFilterValue = strFilterValue.Replace("'","''");
					if(this.ddlOperator.SelectedItem.Text == "包含" )
						strFilterValue = "%" + strFilterValue + "%";
					// Clear disables the first toolbar item, and the first condition added
					// afterwards enables it again.
					if( this.Toolbar1.Items[0].Enabled ==false)
						this.Toolbar1.Items[0].Enabled = true;
					this.txtFilterClause.Text += this.ddlLogic.SelectedItem.Value + this.ddlField.SelectedItem.Value + this.ddlOperator.SelectedItem.Value ;
					this.txtFilterClause.Text += "'"+strFilterValue+"' \n" ;
					ViewState["FilterClause"] = this.txtFilterClause.Text;
					// After the first condition the logic list moves off its first entry, so later
					// conditions are joined to the earlier ones.
					if( this.ddlLogic.SelectedIndex==0)
						this.ddlLogic.SelectedIndex=1;
				}
				return;
			}
			if( sender.ToString() == "ToolbarButton - btnChoose")
			{
				// The caption of Items[2] is the toggle state: 选择 means free text is showing, and
				// 编辑 means the value list is showing.
				Microsoft.Web.UI.WebControls.ToolbarButton toolBtn = (Microsoft.Web.UI.WebControls.ToolbarButton)Toolbar1.Items[2];
				if( toolBtn.Text =="选择")
				{
					toolBtn.Text = "编辑";
					toolBtn.ImageUrl ="../../images/edit.png";
					this.txtFilterValue.Visible = false;
					this.ddlFieldMembers.Visible =true;
					// Called with nulls to fill the value list for the current field now that the
					// list is visible.
					this.ddlField_SelectedIndexChanged(null,null);
				}
				else
				{
					toolBtn.Text = "选择";
					toolBtn.ImageUrl ="../../images/choose.png";
					this.txtFilterValue.Visible = true;
					this.ddlFieldMembers.Visible =false;
				}
				return;
			}
			if( sender.ToString() == "ToolbarButton - btnClear")
			{
				this.txtFilterClause.Text ="";
				ViewState["FilterClause"] = "";
				this.Toolbar1.Items[0].Enabled=false;
				this.ddlLogic.SelectedIndex =0;
				return;
			}
			if( sender.ToString() == "ToolbarButton - btnOK")
			{
				System.Data.SqlClient.SqlCommand orderCommand = new System.Data.SqlClient.SqlCommand();
				orderCommand.Connection = sqlConnection1;
				// The query is run only to prove the clause is valid; its rows are discarded, and
				// the main page runs its own query.
				orderCommand.CommandText = "select * from 工艺路线_量具编号  where ";
				sqlConnection1.Open();

				System.Data.SqlClient.SqlDataReader dr ;

				try
				{
					orderCommand.CommandText+=DBUtil.ParameterizeFilter(this.txtFilterClause.Text,orderCommand);
					dr = orderCommand.ExecuteReader();
				}
				catch 
				{
					// Errors from building or from running the query both land here; the
					// connection is closed and the dialog stays open for correction.
					JSUtil.Alert(this, "筛选字符串格式错误！");
					sqlConnection1.Close();
					return;
				}
				dr.Close();
				sqlConnection1.Close();
				Session.Add("xEvent","Filter");
				Session.Add("xEventArg",this.txtFilterClause.Text);
				JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
			}
		}

		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Nothing is queried while the free-text box is in use.
			if( !this.ddlFieldMembers.Visible ) 
				return;
			System.Data.SqlClient.SqlCommand orderCommand = new System.Data.SqlClient.SqlCommand();
			orderCommand.Connection = sqlConnection1;
			// 备注 lists every row's value unsorted; any other field lists its distinct values in
			// order, using the field's caption as the column name.
			if(this.ddlField.SelectedItem.Text.ToString() == "备注")
				orderCommand.CommandText = "select  备注  from 工艺路线_量具编号 ";
			else
				orderCommand.CommandText = "select distinct "+this.ddlField.SelectedItem.Text+" from 工艺路线_量具编号 order by "+ this.ddlField.SelectedItem.Text;
			sqlConnection1.Open();
			System.Data.SqlClient.SqlDataReader dr = orderCommand.ExecuteReader();
			// Cleared first so that switching fields does not mix values from two columns.
			this.ddlFieldMembers.Items.Clear();
			while( dr.Read() )
			{
				this.ddlFieldMembers.Items.Add(dr[0].ToString());
			}
			dr.Close();
			sqlConnection1.Close();
		}
	}
}
