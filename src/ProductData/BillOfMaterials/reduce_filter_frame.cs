/*
 * Builds a filter clause one condition at a time from field, operator and value lists, and hands
 * the finished text to public11_main through Session["Event"] = "Filter" and Session["EventArg"].
 * The clause lives in ViewState and is copied back into its textbox on every load. A value comes
 * either from typed text or, in choose mode, from distinct values of the matching column in
 * Session["tblShowBom"].
 */
using System;
using System.Data;
using System.Web;
using System.Configuration;

using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;
using System.Data.SqlClient;

namespace brametra.ProductData.BillOfMaterials
{
	/// <summary>
	/// reduce_filter_frame 的摘要说明。
	/// </summary>
	public class reduce_filter_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox TextBox2;

		protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		private void Page_Load(object sender, System.EventArgs e)
		{
			// The clause is restored from ViewState before any button handler appends to it. A
			// missing entry converts to an empty string.
			txtFilterClause.Text=Convert.ToString(ViewState["FilterClause"]);
			// 在此处放置用户代码以初始化页面
			if(Session["uid"]==null || Session["uid"].ToString()=="")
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
			this.Toolbar1.ButtonClick += new EventHandler(this.Toolbar1_ButtonClick);
			this.ddlField.SelectedIndexChanged += new System.EventHandler(this.ddlField_SelectedIndexChanged);
					
					this.ID="reduce_filter_frame";
					this.Load += new System.EventHandler(this.Page_Load);
				
		}
		#endregion

		private void Toolbar1_ButtonClick(Object sender, EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
			}
			else if(sender.ToString()=="ToolbarButton - btnAdd")
			{
				// The value comes from whichever control is visible, which the btnChoose toggle
				// decides. An empty value is refused.
				string textValue="";
				if(txtFilterValue.Visible)
					textValue=txtFilterValue.Text.Trim();
				else
					textValue=ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;
				if(textValue=="")
				{
					JSUtil.Alert(this,"筛选值为空！");
					return;
				}
				// Quotes are doubled and "包含" adds wildcards, so O'Ring becomes %O''Ring% and is
				// written as '%O''Ring%'.
				textValue=textValue.Replace("'","''");
				if(ddlOperator.SelectedItem.Text=="包含")
				{
					textValue="%"+textValue+"%";
				}

				// The first toolbar item starts disabled and is enabled once at least one
				// condition exists. btnClear disables it again.
				if(!Toolbar1.Items[0].Enabled)
				{
					Toolbar1.Items[0].Enabled=true;
				}
				// Each condition is connective value, field text, operator value, then the quoted
				// value and a newline. The text is saved to ViewState so it survives the next
				// postback.
				txtFilterClause.Text=txtFilterClause.Text+ddlLogic.SelectedItem.Value+ddlField.SelectedItem.Text+ddlOperator.SelectedItem.Value;
				txtFilterClause.Text=txtFilterClause.Text+"'"+textValue+"' \n";
				ViewState["FilterClause"]=txtFilterClause.Text;
				// After the first condition the connective moves from index 0 to index 1, so later
				// conditions are joined by the second entry.
				if(ddlLogic.SelectedIndex==0)
				{
					ddlLogic.SelectedIndex=1;
				}

			}
			else if(sender.ToString()=="ToolbarButton - btnChoose")
			{
				// Item 2 is the choose button, and its label holds the mode: "选择" means typed
				// entry and "编辑" means list entry.
				Microsoft.Web.UI.WebControls.ToolbarButton btn=(Microsoft.Web.UI.WebControls.ToolbarButton)Toolbar1.Items[2];
				if(btn.Text=="选择")
				{
					btn.Text="编辑";
					btn.ImageUrl="../../images/edit.png";
					txtFilterValue.Visible=false;
					ddlFieldMembers.Visible=true;
                    // The list is filled right away. Passing nulls works because the handler
                    // ignores its arguments and checks only the visibility set just above.
                    ddlField_SelectedIndexChanged(null,null);
				}
				else
				{
					btn.Text="选择";
					btn.ImageUrl="../../images/choose.png";
					txtFilterValue.Visible=true;
					ddlFieldMembers.Visible=false;
				}
			}
			else if(sender.ToString()=="ToolbarButton - btnClear")
			{
				txtFilterClause.Text="";
				ViewState["FilterClause"]="";
				Toolbar1.Items[0].Enabled=false;
				ddlLogic.SelectedIndex=0;
			}
			else if(sender.ToString()=="ToolbarButton - btnOK")
			{
				// These two session values are what public11_main reads in ShowFilterResult. The
				// return value tells the opener to resubmit.
				Session.Add("Event","Filter");
				Session.Add("EventArg",txtFilterClause.Text);
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
			}

		}

		/// <summary>
		/// Fills the value list with the distinct values of the data-table column whose caption
		/// matches the chosen field. It does nothing while the list is hidden or the table is
		/// missing.
		/// </summary>
		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(!ddlFieldMembers.Visible)
			{
				return;
			}
			if(Session["tblShowBom"]==null)
				return;
			System.Data.DataTable dt=(System.Data.DataTable)Session["tblShowBom"];

			for (int i=0;i<dt.Columns.Count;i++)
			{
				if (ddlField.SelectedItem.Text==dt.Columns[i].Caption)
				{
					ListItem item=new ListItem();
					ddlFieldMembers.Items.Clear();
					for (int j=0;j<dt.Rows.Count;j++)
					{
						// The one ListItem only holds the text for the duplicate check, so rows
						// "A", "B", "A" give the items A and B.
						item.Text=dt.Rows[j][i].ToString();
						if(ddlFieldMembers.Items.FindByText(item.Text)==null)
						{
							ddlFieldMembers.Items.Add(dt.Rows[j][i].ToString());
						}
					}
				}
			}
		}

	}
}
