/*
 * Builds a row-filter expression in a dialog frame: each Add appends one clause (logic word, field
 * caption, operator, quoted value) to txtFilterClause, whose text is kept across postbacks in
 * ViewState. The value comes either from a free-text box or from a drop-down filled with the
 * distinct values of the chosen column of the table stored in Session["tblShowBom"]. OK puts the
 * clause in Session as EventArg with Event set to Filter, which reverse_main's Page_Load reads to
 * run ShowFilterResult.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Configuration;

namespace brametra.ProductData.BillOfMaterials
{
	/// <summary>
	/// reverse_filter_frame 的摘要说明。
	/// </summary>
	public class reverse_filter_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		
		private void Page_Load(object sender, System.EventArgs e)
		{
		    // Restores the accumulated clause on every load; Convert.ToString turns a missing
		    // ViewState entry into an empty string.
		    txtFilterClause.Text = Convert.ToString(ViewState["FilterClause"]);
           	// 在此处放置用户代码以初始化页面
		    if (Session["uid"] == null || Session["uid"].ToString() == "")
			{	
				// Requests without a user id in Session are sent to the login page.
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
			Toolbar1.ButtonClick += new EventHandler( this.Toolbar1_ButtonClick );
			this.ID  = "reverse_filter_frame" ;
			this.Load += new System.EventHandler(this.Page_Load);
			this.ddlField.SelectedIndexChanged += new System.EventHandler(this.ddlField_SelectedIndexChanged);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by comparing the sender's ToString result with fixed strings;
			// each branch returns, so at most one runs per click.
			if (sender.ToString()== "ToolbarButton - btnCancel") //关闭
			{
                JSUtil.CloseWindow( this);
				return;
			}
			if ( sender.ToString() == "ToolbarButton - btnAdd") //添加
			{
				string strFilterPara;

				// Whichever input is visible supplies the value: the trimmed text, or the selected
				// drop-down value, or empty when nothing is selected.
				if ( txtFilterValue.Visible)
				{
					strFilterPara = txtFilterValue.Text.Trim();
				}
				else
				{
					strFilterPara = ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value ;
				}

				
				if ( strFilterPara == "")
				{
					JSUtil.Alert( this,  "筛选值为空！" );
					return;
				}

				// Doubles single quotes so the value stays inside the quotes added below, e.g. a'b
				// becomes a''b.
				strFilterPara = strFilterPara.Replace("'","''");

				if (ddlOperator.SelectedItem.Text== "包含")
				{
					// For the 包含 operator the value is wrapped in % wildcards, e.g. abc becomes
					// %abc%.
					strFilterPara = "%" + strFilterPara + "%";
				}
					
				//rFilter 按钮变灰设置
			    if (Toolbar1.Items[0].Enabled == false)
				{
					// Item 0 is enabled once a clause exists; btnClear disables it again.
					Toolbar1.Items[0].Enabled = true;
				}

				//筛选表达式
				txtFilterClause.Text += ddlLogic.SelectedItem.Value + ddlField.SelectedItem.Text + ddlOperator.SelectedItem.Value ;
				// Each clause ends with a newline, and the whole text is saved to ViewState so the
				// next load can restore it.
				txtFilterClause.Text += "'" + strFilterPara + "' \n";
				ViewState["FilterClause"] = txtFilterClause.Text;

				if (ddlLogic.SelectedIndex == 0)	
				{
					// After the first clause the logic list moves from index 0 to 1, so later
					// clauses use the second logic item; btnClear resets it to 0.
					ddlLogic.SelectedIndex = 1 ;
				}
            
				return;
			}

			if ( sender.ToString() == "ToolbarButton - btnChoose")//选择
			{
				// Item 2 is treated as the choose button; its Text toggles between 选择 and 编辑 and
				// decides which input is shown.
				Microsoft.Web.UI.WebControls.ToolbarButton tlbtnChoose = ((Microsoft.Web.UI.WebControls.ToolbarButton)((Toolbar1.Items)[2]))  ;
				
				if ( tlbtnChoose.Text == "选择")
				{
					tlbtnChoose.Text = "编辑";
					tlbtnChoose.ImageUrl = "../../images/edit.png";
					txtFilterValue.Visible = false ;
					ddlFieldMembers.Visible = true ;

					// Fills the member list for the current field at once; the handler returns
					// early unless ddlFieldMembers is visible, which was just set.
					ddlField_SelectedIndexChanged(null, null);
				}
				else
				{
					tlbtnChoose.Text = "选择";
					tlbtnChoose.ImageUrl = "../../images/choose.png";
					txtFilterValue.Visible = true ;
					ddlFieldMembers.Visible = false ;
				}
				
				return;
			}

			if ( sender.ToString() == "ToolbarButton - btnClear") //清除
			{
				txtFilterClause.Text = "";
				ViewState["FilterClause"] = "";
				Toolbar1.Items[0].Enabled =false ;
				ddlLogic.SelectedIndex = 0 ;
				return;
			}

		
			if ( sender.ToString() == "ToolbarButton - btnOK")  //确定
			{
				Session.Add("Event","Filter");
				Session.Add("EventArg",txtFilterClause.Text);
				// Setting window.returnValue before closing lets the opener of the modal dialog
				// see SubmitForm.
				JSUtil.ExecuteBlock( this  , "window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow( this);
			}
		}

		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (ddlFieldMembers.Visible == false)
			{
				return;
			}
			
			if ( Session["tblShowBom"] == null) 
			{
				return ;
			}

			// The column whose Caption equals the selected field text supplies the values; with no
			// match the list keeps its old items.
			DataTable dt = (DataTable)Session["tblShowBom"];
			ListItem li = new ListItem();


			for ( int j = 0 ; j < dt.Columns.Count ; j++)
			{
				if ( ddlField.SelectedItem.Text == dt.Columns[j].Caption)
				{
					ddlFieldMembers.Items.Clear();

					for ( int i = 0 ; i < dt.Rows.Count ; i++)
					{
						li.Text = dt.Rows[i][j].ToString() ;
			
						// FindByText skips repeats, so each distinct text appears once in
						// first-seen order; e.g. cells A, B, A give items A and B.
						if ( ddlFieldMembers.Items.FindByText(li.Text) == null)
						{
							ddlFieldMembers.Items.Add( dt.Rows[i][j].ToString() ) ;
						}
						
					}
				}
			}
		
		}
	}
}
