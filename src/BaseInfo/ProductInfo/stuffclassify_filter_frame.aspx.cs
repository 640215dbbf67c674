/*
 * Builds a filter clause for the 物料档案_材料分类 table in a popup page, checks it against the database,
 * and hands it back to the opening window. Toolbar buttons append conditions to txtFilterClause,
 * switch value entry between free text and a list of distinct column values, clear the clause, or
 * submit it. The clause is kept in ViewState["FilterClause"] between postbacks. On OK the clause
 * is run through DBUtil.ParameterizeFilter and executed, and only if that succeeds is it stored in
 * Session and the window closed.
 */
namespace brametra.BaseInfo.ProductInfo
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using Microsoft.Web.UI.WebControls;
	/// <summary>
	/// Summary description for stuffclassify_filter_frame.
	/// </summary>
	public class stuffclassify_filter_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Restored on every request, so the text box always shows all conditions appended so
			// far.
			this.txtFilterClause.Text=Convert.ToString(ViewState["FilterClause"]);
			// 在此处放置用户代码以初始化页面
			if (Session["uid"]==null||Session["uid"].ToString()=="") 
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
		}
		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.ddlField.SelectedIndexChanged += new System.EventHandler(this.ddlField_SelectedIndexChanged);
			this.ID = "stuffclassify_filter_frame";
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the text of sender.ToString(), which pairs "ToolbarButton
			// - " with the button id.
			if (sender.ToString()=="ToolbarButton - btnCancel") 
			{
				JSUtil.CloseWindow(this);
				return;
			}
			if (sender.ToString()=="ToolbarButton - btnAdd")
			{
				string filterValue;
				// The value comes from whichever input btnChoose has left visible.
				if (txtFilterValue.Visible)
				{
					filterValue=txtFilterValue.Text.Trim();
				}
				else
				{
					filterValue=ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;
				}
				if (filterValue=="")
				{
					JSUtil.Alert(this,new ZenberiaDataBase().Info(1511));
					return;
				}
				// Only the "材料" field is handled, so any other field text appends nothing.
				switch (ddlField.SelectedItem.Text)
				{
					case "材料":
						// Doubling single quotes keeps the value inside its quoted literal, e.g.
						// O'Neil becomes 'O''Neil'.
						filterValue=filterValue.Replace("'","''");
						if (ddlOperator.SelectedItem.Text=="包含")
						{
							// With "包含" the value is wrapped in %, e.g. abc becomes '%abc%'.
							filterValue="%"+filterValue+"%";
						}
						// Item 0 stays disabled until a condition exists, and btnClear disables it
						// again.
						if (Toolbar1.Items[0].Enabled==false) Toolbar1.Items[0].Enabled=true;
						this.txtFilterClause.Text+=this.ddlLogic.SelectedItem.Value+this.ddlField.SelectedItem.Text+this.ddlOperator.SelectedItem.Value;
						this.txtFilterClause.Text+="'"+filterValue+"' \n";
						ViewState["FilterClause"]=this.txtFilterClause.Text;
						// The first condition uses logic index 0, and later ones switch to index 1
						// so that each added condition gets a connector. btnClear resets the index
						// to 0.
						if (this.ddlLogic.SelectedIndex==0) this.ddlLogic.SelectedIndex=1;
						break;
				}
				return;
			}
			if (sender.ToString()=="ToolbarButton - btnChoose")
			{
				// Item 2 is the choose/edit toggle, and its Text records the current mode.
				ToolbarButton bcButton=(ToolbarButton)Toolbar1.Items[2];
				if (bcButton.Text=="选择")
				{
					bcButton.Text="编辑";
					bcButton.ImageUrl="../../images/edit.png";
					this.txtFilterValue.Visible=false;
					this.ddlFieldMembers.Visible=true;
					// Fills the member list for the current field as soon as it becomes visible.
					ddlField_SelectedIndexChanged(null,null);
				}
				else
				{
					bcButton.Text="选择";
					bcButton.ImageUrl="../../images/choose.png";
					this.txtFilterValue.Visible=true;
					this.ddlFieldMembers.Visible=false;
				}
				return;
			}
			if (sender.ToString()=="ToolbarButton - btnClear")
			{
				this.txtFilterClause.Text="";
				ViewState["FilterClause"]="";
				Toolbar1.Items[0].Enabled=false;
				this.ddlLogic.SelectedIndex=0;
				return;
			}
			if (sender.ToString()=="ToolbarButton - btnOK")
			{
				SqlCommand sqlCommand1 =new SqlCommand();
				sqlCommand1.Connection=sqlConnection1;
				sqlCommand1.CommandText="select * from 物料档案_材料分类 where ";
				SqlDataReader sqlReader1;
				sqlConnection1.Open();

				// If building or running the query throws, the user sees the message and the
				// clause is not submitted.
				try
				{
					sqlCommand1.CommandText+=DBUtil.ParameterizeFilter(txtFilterClause.Text,sqlCommand1);
					// The query runs only to test the clause, and the reader is closed without
					// reading any rows.
					sqlReader1=sqlCommand1.ExecuteReader();
				}
				catch (Exception ex)
				{
					JSUtil.Alert(this,"筛选字符串格式错误！"+ex.Message);
					sqlConnection1.Close();
					return;
				}
				sqlReader1.Close();
				sqlConnection1.Close();
				Session.Add("Event","Filter");
				Session.Add("EventArg",txtFilterClause.Text);
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
			}

		}

		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{   
			// In text-entry mode the list is hidden, so no query is needed.
			if (!ddlFieldMembers.Visible) return;


			SqlCommand sqlCommand2 =new SqlCommand();
			sqlCommand2.Connection=sqlConnection1;
			sqlCommand2.CommandText="select distinct "+ddlField.SelectedItem.Text+" from 物料档案_材料分类 order by "+ddlField.SelectedItem.Text;
			sqlConnection1.Open();
			SqlDataReader sqlReader2=sqlCommand2.ExecuteReader();
			// Cleared first so that values from a previously chosen field do not remain.
			ddlFieldMembers.Items.Clear();
			while (sqlReader2.Read())
				ddlFieldMembers.Items.Add(sqlReader2[0].ToString());
			sqlReader2.Close();

			sqlConnection1.Close();
		}
		#region Private Fields
		/// <summary>
		/// Shared by both handlers, each of which opens and closes it within one request.
		/// </summary>
		private SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		#endregion
	}
}
