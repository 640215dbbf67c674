/*
 * Builds a filter expression for a DataTable that arrives once through the session, then hands the
 * finished text back through the session. On first arrival Page_Load moves the table from
 * Session["tblShowBom"] into view state and lists its column captions as fields. Each Add click
 * appends one condition line made of the logic, field, operator and quoted value, and keeps the
 * growing text in ViewState["FilterClause"]. The Choose button swaps the free-text box for a list
 * of the chosen column's distinct values. OK stores the text as Session["EventArg"] with
 * Session["Event"] set to "Filter", which auditing_main passes to DataTable.Select in
 * ShowFilterResult.
 */
namespace brametra.SalesOrder.Order
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using brametra.CustomControl;
			
	public class auditing_filter_frame : System.Web.UI.Page
	{
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		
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
			txtFilterClause.Text = Convert.ToString(ViewState["FilterClause"]);
			if(Session["uid"]==null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			// The table is handed over only once: after it moves to view state the session entry
			// is gone, so later postbacks return here and the field list is not added to again.
			if(Session["tblShowBom"]==null)
				return;

			DataTable tblBom = new DataTable();
			Microsoft.Web.UI.WebControls.ToolbarButton theButton = (Microsoft.Web.UI.WebControls.ToolbarButton)Toolbar1.Items[0];
			theButton.ImageUrl = "../../images/yes_.png";
			tblBom = (DataTable)Session["tblShowBom"];

			this.ViewState.Add("tblShowBom",tblBom);

			Session.Remove("tblShowBom");

			//自动添加LISTITEM
			for(int i=0;i<tblBom.Columns.Count;i++)
			{
				ddlField.Items.Add(tblBom.Columns[i].Caption);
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
			this.ddlField.SelectedIndexChanged += new System.EventHandler(this.ddlField_SelectedIndexChanged);
			this.ID = "auditing_filter_frame";
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, EventArgs e)
		{
			string strFilter = null;

			// Buttons are told apart by the sender's string form, which has to match these literal
			// texts exactly.
			if(sender.ToString() == "ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
				return;
			}
			else if(sender.ToString() == "ToolbarButton - btnAdd")
			{
				if(txtFilterValue.Visible == true)
				{
					strFilter = txtFilterValue.Text.Trim();
				}
				else if(ddlFieldMembers.SelectedIndex != -1)
				{
					strFilter = ddlFieldMembers.SelectedItem.Value;
				}

				if(strFilter == null || strFilter == "")
				{
					JSUtil.Alert(this, "筛选值为空！");
					return;
				}

				// Single quotes are doubled because the value is wrapped in single quotes below;
				// for example a typed value a'b becomes a''b, and with the "包含" operator it
				// becomes %a''b%.
				strFilter = strFilter.Replace("'", "''");

				if(ddlOperator.SelectedItem.Text == "包含")
					strFilter = "%" + strFilter + "%";

				if(Toolbar1.Items[0].Enabled == false)
				{
					Toolbar1.Items[0].Enabled = true;
					Microsoft.Web.UI.WebControls.ToolbarButton theButton = (Microsoft.Web.UI.WebControls.ToolbarButton)Toolbar1.Items[0];
					theButton.ImageUrl = "../../images/yes.png";
				}

				// No separators are added between logic, field caption and operator, so any
				// spacing has to come from the dropdown values; the quoted value is followed by a
				// space and a newline.
				txtFilterClause.Text += ddlLogic.SelectedItem.Value + ddlField.SelectedItem.Text + ddlOperator.SelectedItem.Value;
				txtFilterClause.Text += "'" + strFilter + "' \n";
				ViewState["FilterClause"] = txtFilterClause.Text;

				// After the first condition the logic list moves from its first entry to its
				// second, so only the first line uses the first entry until Clear resets it.
				if(ddlLogic.SelectedIndex == 0)
					ddlLogic.SelectedIndex = 1;
				
				return;
			}
			else if(sender.ToString() == "ToolbarButton - btnChoose")
			{
				Microsoft.Web.UI.WebControls.ToolbarButton theButton = (Microsoft.Web.UI.WebControls.ToolbarButton)Toolbar1.Items[2];

				if(theButton.Text == "选择")
				{
					theButton.Text = "编辑";
					theButton.ImageUrl = "../../images/edit.png";
					txtFilterValue.Visible=false;
					ddlFieldMembers.Visible=true;

					// Called directly with null arguments to fill the value list for the field
					// already selected, since switching modes raises no selection change.
					ddlField_SelectedIndexChanged(null, null);
				}
				else
				{
					theButton.Text = "选择";
					theButton.ImageUrl = "../../images/choose.png";
					txtFilterValue.Visible=true;
					ddlFieldMembers.Visible=false;
				}

				return;
			}
			else if(sender.ToString() == "ToolbarButton - btnClear")
			{
				txtFilterClause.Text = "";
				ViewState["FilterClause"] = "";
				Toolbar1.Items[0].Enabled = false;
				ddlLogic.SelectedIndex = 0;

				return;
			}
			else if(sender.ToString() == "ToolbarButton - btnOK")
			{
				Session.Add("Event", "Filter");
				Session.Add("EventArg", txtFilterClause.Text);

				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
				
				return;
			}
		}

		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Works only in list mode and once the table is in view state. Each column whose
			// caption equals the selected field clears the list and refills it with that column's
			// row values as text, skipping texts already present, so repeated values appear once.
			if(ddlFieldMembers.Visible==false)
				return;

			if(this.ViewState["tblShowBom"] == null)
				return;

			DataTable tblBom = new DataTable();
			tblBom = (DataTable)this.ViewState["tblShowBom"];

			ListItem theListItem = new ListItem();				

			for(int i=0;i<tblBom.Columns.Count;i++)
			{
				if(ddlField.SelectedItem.Text == tblBom.Columns[i].Caption)
				{
					ddlFieldMembers.Items.Clear();

					for(int j=0;j<tblBom.Rows.Count;j++)
					{
						theListItem.Text = tblBom.Rows[j][i].ToString();
						if(ddlFieldMembers.Items.FindByText(theListItem.Text) == null)
						{
							ddlFieldMembers.Items.Add(tblBom.Rows[j][i].ToString());
						}
					}
				}
			}
		}
	}
}
