/*
 * Builds a filter clause for the material master table in a dialog page and hands it back to the
 * window that opened it. The field, operator and logic lists and a value (typed, or picked from
 * the field's distinct values) are turned by Add into one line that is appended to the clause. The
 * clause text lives in ViewState between postbacks. OK test-runs the clause against the table,
 * then puts it in Session and closes the dialog. Users with no session uid are sent to the login
 * page.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
namespace brametra.ProductData.BillOfMaterials
{
	/// <summary>
	/// main1user_filter_frame 的摘要说明。
	/// </summary>
	public class main1user_filter_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		protected System.Web.UI.HtmlControls.HtmlForm techedit_c_txtDbl_filter_frame;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// The clause is restored from ViewState on every load; on first visit ViewState is
			// empty, so Convert.ToString gives "" and the box starts blank.
			this.txtFilterClause.Text=Convert.ToString(ViewState["FilterClause"]);
			// 在此处放置使用代码以初始化页面
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect (Request.ApplicationPath.ToString() + "/PleaseLogin.aspx");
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
		/// One connection per page instance; each handler opens and closes it around its own query.
		/// </summary>
		private System.Data.SqlClient.SqlConnection sqlConnection1  = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
            // Buttons are told apart by the sender's string form; a button whose text matches none
            // of these branches does nothing.
            if (sender.ToString() == "ToolbarButton - btnCancel")
			{
                JSUtil.CloseWindow(this);
                return;
			}

            if (sender.ToString() == "ToolbarButton - btnAdd")
			{
				string theStr;
				// Which control holds the value depends on the mode set by btnChoose.
				if (this.txtFilterValue.Visible)
				{
					theStr=this.txtFilterValue.Text.Trim();
				}
				else
				{
                    theStr = this.ddlFieldMembers.SelectedItem == null ? "" : this.ddlFieldMembers.SelectedItem.Value;
				}
				if (theStr=="")
				{
					JSUtil.Alert(this,"筛选字段的值不能为空!");
					return;
				}

                // Only these four field captions are appended; any other field leaves the clause
                // unchanged.
                if (this.ddlField.SelectedItem.Text == "物料编号" || this.ddlField.SelectedItem.Text == "物料名称" || this.ddlField.SelectedItem.Text == "物料规格" || this.ddlField.SelectedItem.Text == "物料序号")
				{
					// Single quotes are doubled and "contains" wraps the value in %, so O'Neil
					// becomes '%O''Neil%' in the clause.
					theStr=theStr.Replace("'","''");
                    if (this.ddlOperator.SelectedItem.Text == "包含")
					{
						theStr="%"+theStr+"%";
					}
					// Items[0] stays enabled while a clause exists; Clear disables it again.
					if (!this.Toolbar1.Items[0].Enabled)
					{
						this.Toolbar1.Items[0].Enabled=true;
					}
					
					this.txtFilterClause.Text=this.txtFilterClause.Text
                        +this.ddlLogic.SelectedItem.Value
                        +this.ddlField.SelectedItem.Value
						+this.ddlOperator.SelectedItem.Value;
					this.txtFilterClause.Text=this.txtFilterClause.Text+"'"+theStr+"' \n";
					ViewState["FilterClause"]=this.txtFilterClause.Text;
					// Index 0 is used only for the first condition; later conditions use the
					// connector at index 1 until Clear resets it.
					if (this.ddlLogic.SelectedIndex==0)
					{
						this.ddlLogic.SelectedIndex=1;
					}
					return;
				}
				return;
			}

            if (sender.ToString() == "ToolbarButton - btnChoose")
			{
                // Items[2] must be the choose button; its caption is the mode state, so caption
                // and images change together.
                Microsoft.Web.UI.WebControls.ToolbarButton theBtn = (Microsoft.Web.UI.WebControls.ToolbarButton)this.Toolbar1.Items[2];
				if (theBtn.Text=="选择")
				{
					theBtn.Text="编辑";
					theBtn.ImageUrl="../../images/edit.png";
                    this.txtFilterValue.Visible = false;
                    this.ddlFieldMembers.Visible = true;

					// Entering list mode refills the members for the current field; the handler
					// ignores its arguments, so nulls are fine.
					ddlField_SelectedIndexChanged(null,null);
				}
				else
				{
					theBtn.Text="选择";
					theBtn.ImageUrl="../../images/choose.png";
					this.txtFilterValue.Visible=true;
					this.ddlFieldMembers.Visible=false;
				}
				return;
			}

            if (sender.ToString() == "ToolbarButton - btnClear")
			{
				this.txtFilterClause.Text="";
				ViewState["FilterClause"]="";
				this.Toolbar1.Items[0].Enabled=false;
				this.ddlLogic.SelectedIndex=0;
				return;
			}

            if (sender.ToString() == "ToolbarButton - btnOK")
			{
                System.Data.SqlClient.SqlCommand thecommand = new System.Data.SqlClient.SqlCommand();
                thecommand.Connection = this.sqlConnection1;
                thecommand.CommandText = "select * from 物料档案_基本档案  where ";
                this.sqlConnection1.Open();
                System.Data.SqlClient.SqlDataReader thedr;
				try
				{
                    // Running the reader is the format check; any exception while building or
                    // running the query shows the alert and closes the connection.
                    thecommand.CommandText += DBUtil.ParameterizeFilter(this.txtFilterClause.Text, thecommand);
                    thedr = thecommand.ExecuteReader();
				}
				catch
				{
					JSUtil.Alert(this,"筛选字符串格式错误！");
					this.sqlConnection1.Close();
					return;
				}
                // The reader is closed without reading rows, since only success matters here.
                thedr.Close();
                this.sqlConnection1.Close();

				// Session.Add overwrites earlier values, so only the latest filter is passed on.
				Session.Add("xEvent","Filter");
				Session.Add("xEventArg",this.txtFilterClause.Text);
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
                JSUtil.CloseWindow(this);
			}
		}

		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
            // In text-entry mode there is no list to fill.
            if (!this.ddlFieldMembers.Visible)
			{
				return;
			}
            System.Data.SqlClient.SqlCommand thecommand = new System.Data.SqlClient.SqlCommand();
            thecommand.Connection = this.sqlConnection1;
            // The caption, not the Value used by Add, is bracketed with ']' doubled, so a]b
            // becomes [a]]b].
            string theField = "[" + this.ddlField.SelectedItem.Text.Replace("]", "]]") + "]";
            thecommand.CommandText = "select distinct " + theField + " from 物料档案_基本档案 order by " + theField;
            this.sqlConnection1.Open();
            System.Data.SqlClient.SqlDataReader thedr = thecommand.ExecuteReader();
            // Clearing first keeps values from earlier fields out of the list.
            ddlFieldMembers.Items.Clear();
			while (thedr.Read())
			{
				ddlFieldMembers.Items.Add(thedr[0].ToString());
			}
			thedr.Close();
            this.sqlConnection1.Close();
		}



	}
}
