/*
 * Builds a filter expression one condition at a time, for the query results held in
 * Session["tblShowBom"]. On first load the field list is filled from that table's column captions.
 * Toolbar buttons add a condition, switch between typing a value and picking one of the column's
 * distinct values, clear the text, or finish. The text so far survives postbacks in
 * ViewState["FilterClause"] and is put back into the textbox at the start of each load. OK hands
 * the text to bomquery_main through Session["Event"] and Session["EventArg"], where
 * ShowFilterResult passes it to DataTable.Select.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace brametra.ProductData.BillOfMaterials
{
	public class bomquery_filter_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection( System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"] );
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// This runs before any toolbar handler appends to the text. On the first request
			// ViewState holds nothing, and Convert.ToString(null) gives "".
			txtFilterClause.Text = Convert.ToString(ViewState["FilterClause"]);
			// A request without a logged-in uid is sent to the login page.
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}

			// Without the table from the main page, the field list stays empty.
			if (Session["tblShowBom"] == null)
				return;

			DataTable tblBomFormat = new DataTable();
			tblBomFormat = (DataTable)Session["tblShowBom"];
			
			// Filled only on the first request; on a postback the items come back from view state
			// and would otherwise be added twice.
			if (!IsPostBack)
			for (int i=0; i<tblBomFormat.Columns.Count; i++)
			{
				ddlField.Items.Add( tblBomFormat.Columns[i].Caption );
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
			Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.ddlField.SelectedIndexChanged += new System.EventHandler(this.ddlField_SelectedIndexChanged);
			this.ID = "bomquery_filter_frame";
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Each button is recognised by the text of sender.ToString(), which ends in the button
			// id.
			if (sender.ToString() == "ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
			}
			else if (sender.ToString() == "ToolbarButton - btnAdd")
			{
				string strValue;
				// The value comes from whichever input btnChoose has made visible: the free-text
				// box or the list of existing column values.
				if (txtFilterValue.Visible)
					strValue = txtFilterValue.Text.Trim();
				else
					strValue = ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;

				if (strValue == "")
				{
					JSUtil.Alert(this, "筛选值为空！");
					return;
				}
				// Single quotes are doubled so the value stays inside the quoted literal below;
				// O'Neil becomes O''Neil.
				strValue = strValue.Replace("'", "''");

				// For the "包含" operator the value is wrapped in % wildcards, so abc becomes %abc%.
				if (ddlOperator.SelectedItem.Text == "包含")
				{
					strValue = "%" + strValue + "%";
				}

				// Switches on the first toolbar item once there is at least one condition;
				// btnClear switches it off again.
				if (Toolbar1.Items[0].Enabled == false)
				{
					Toolbar1.Items[0].Enabled = true;
				}
				// Each condition is one line: logic value, field caption, operator value, then the
				// quoted value and a newline. For example, field 物料编号 with value A1 ends in "物料编号"
				// + operator + "'A1' \n".
				txtFilterClause.Text += ddlLogic.SelectedItem.Value
					+ ddlField.SelectedItem.Text + ddlOperator.SelectedItem.Value;
				txtFilterClause.Text += "'" + strValue + "' \n";
				ViewState["FilterClause"] = txtFilterClause.Text;
				// Index 0 is used only for the first condition; every later condition starts from
				// index 1.
				if (ddlLogic.SelectedIndex == 0)
				{
					ddlLogic.SelectedIndex = 1;
				}

			}
			else if (sender.ToString() == "ToolbarButton - btnChoose")
			{
				// The code expects the third toolbar item to be btnChoose; its caption shows which
				// input mode is active.
				Microsoft.Web.UI.WebControls.ToolbarButton btnChoose = (Microsoft.Web.UI.WebControls.ToolbarButton)Toolbar1.Items[2];
				if (btnChoose.Text == "选择")
				{
					btnChoose.Text = "编辑";
					btnChoose.ImageUrl = "../../images/edit.png";
					txtFilterValue.Visible = false;
					ddlFieldMembers.Visible = true;
					// The member list is refilled at once. ddlField_SelectedIndexChanged returns
					// early while the list is hidden, so it may be out of date.
					ddlField_SelectedIndexChanged( null, null );
				}
				else
				{
					btnChoose.Text = "选择";
					btnChoose.ImageUrl = "../../images/choose.png";
					txtFilterValue.Visible = true;
					ddlFieldMembers.Visible = false;
				}
			}
			else if (sender.ToString() == "ToolbarButton - btnClear")
			{
				// ViewState is cleared as well; otherwise Page_Load would restore the old text on
				// the next postback.
				txtFilterClause.Text = "";
				ViewState["FilterClause"] = "";
				Toolbar1.Items[0].Enabled = false;
				ddlLogic.SelectedIndex = 0;
			}
			else if (sender.ToString() == "ToolbarButton - btnOK")
			{
				// bomquery_main's Page_Load reads these two keys, runs ShowFilterResult with the
				// text, and then resets Event.
				Session.Add("Event", "Filter");
				Session.Add("EventArg", txtFilterClause.Text);
				JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
			}

		}

		/// <summary>
		/// Fills ddlFieldMembers with the distinct values of the selected column, taken from the
		/// session table in row order.
		/// </summary>
		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (!ddlFieldMembers.Visible)
				return;
			
			if (Session["tblShowBom"] == null)
				return;

			DataTable tblBomFormat = new DataTable();
			tblBomFormat = (DataTable)Session["tblShowBom"];

			ListItem current = new ListItem();
			for (int i=0; i<tblBomFormat.Columns.Count; i++)
			{
				// The selected caption is matched to its column. The table's columns are built
				// with names only, so each caption equals its column name.
				if (ddlField.SelectedItem.Text == tblBomFormat.Columns[i].Caption)
				{
					ddlFieldMembers.Items.Clear();

					for (int j=0; j<tblBomFormat.Rows.Count; j++)
					{
						// current is used only for the duplicate check: rows A, B, A give the list
						// A, B.
						current.Text = tblBomFormat.Rows[j][i].ToString();

						if (ddlFieldMembers.Items.FindByText(current.Text)==null)
							ddlFieldMembers.Items.Add( tblBomFormat.Rows[j][i].ToString() );
					}
				}
			}

		}
	}
}
