/*
 * Dialog that builds a filter clause. Each Add appends one condition line (logic, field, operator,
 * quoted value) to txtFilterClause, which is kept across postbacks in ViewState. The value is
 * either typed, or in choose mode picked from the distinct values of the matching column in the
 * DataTable held in Session["tb_Filter"]. OK stores the clause as EventArg with Event "Filter",
 * sets the window return value and closes the window. Both OK and Cancel remove tb_Filter.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using Microsoft.Web.UI.WebControls;
 
using DataTransformService;

namespace brametra.ProductData.FeaturesOption
{
	/// <summary>
	/// check 的摘要说明。
	/// </summary>
	public class circle_filter_frame : System.Web.UI.Page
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
            // The box is restored from ViewState on every request, so it always shows what Add or
            // Clear last stored.
            txtFilterClause.Text = Convert.ToString(ViewState["FilterClause"]);
            if (Session["uid"]==null || Session["uid"].ToString()=="")
            {
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
            }

		}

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
			this.ID = "circle_filter_frame";
			this.Load += new System.EventHandler(this.Page_Load);
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{

			if(sender.ToString()=="ToolbarButton - btnCancel"){
				Session.Remove("tb_Filter");
				JSUtil.CloseWindow(this);
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnAdd"){
				string sTemp; 

				if(this.txtFilterValue.Visible==true)
				{
					sTemp = this.txtFilterValue.Text.Trim(); 
				}
				else 
				{
					sTemp = this.ddlFieldMembers.SelectedItem == null ? "" : this.ddlFieldMembers.SelectedItem.Value ;
				}

				if(sTemp==""){
					JSUtil.Alert(this,"筛选值为空！");
					return;
				}
				// Single quotes are doubled because the value is wrapped in quotes in the clause.
				// With the "包含" operator it is also wrapped in % wildcards, so ab becomes '%ab%'.
				sTemp = sTemp.Replace("'","''");	
				if(this.ddlOperator.SelectedItem.Text=="包含"){
					sTemp = "%" + sTemp + "%";
				}

				// Clear disables Items[0], and Items[0] is re-enabled once at least one condition
				// exists.
				if(Toolbar1.Items[0].Enabled==false){
				   Toolbar1.Items[0].Enabled=true;
				}

				// After the first line, the logic list moves from index 0 to index 1, so every
				// later condition begins with the second entry's value.
				txtFilterClause.Text= txtFilterClause.Text + this.ddlLogic.SelectedItem.Value
					+ this.ddlField.SelectedItem.Text + this.ddlOperator.SelectedItem.Value;
				txtFilterClause.Text = txtFilterClause.Text + "'" + sTemp +"' \n";
				ViewState["FilterClause"] = txtFilterClause.Text;

				if(ddlLogic.SelectedIndex==0){ ddlLogic.SelectedIndex=1;}
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnChoose"){
				// Items[2] switches between typing and choosing. Entering choose mode fills the
				// member list for the current field right away.
				ToolbarButton tb=(ToolbarButton)(Toolbar1.Items[2]);
				if(tb.Text=="选择"){
					tb.Text="编辑";
					tb.ImageUrl="../../images/edit.png";
					this.txtFilterValue.Visible = false;
					this.ddlFieldMembers.Visible = true;
					this.ddlField_SelectedIndexChanged(null,null);
				}else{
					tb.Text="选择";
					tb.ImageUrl="../../images/choose.png";
					this.txtFilterValue.Visible = true;
					this.ddlFieldMembers.Visible = false;			
				}
			    return;
			}
			if(sender.ToString()=="ToolbarButton - btnClear"){
				txtFilterClause.Text ="";
				ViewState["FilterClause"] = "";
				Toolbar1.Items[0].Enabled=false;
				ddlLogic.SelectedIndex=0;
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnOK"){
				Session.Remove("tb_Filter");
				Session.Add("Event","Filter");
				Session.Add("EventArg",txtFilterClause.Text);
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
                return;
			}
		}
		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Finds the first column whose trimmed caption equals the selected field text and adds
			// each distinct trimmed cell value in row order. With no tb_Filter in the session, the
			// empty table leaves the list empty.
			bool blnHasItem = false;
			DataTable dt = new DataTable();
			
			if(ddlFieldMembers.Visible==false)
				return;
			
			ddlFieldMembers.Items.Clear();
			
			if(Session["tb_Filter"]!=null)
			{
				dt = (DataTable)Session["tb_Filter"];
			}

			for(int i=0; i<dt.Columns.Count; i++)
			{
				if(ddlField.SelectedItem.Text == dt.Columns[i].Caption.ToString().Trim())
				{
					for(int j=0;  j<dt.Rows.Count; j++)
					{
						if(ddlFieldMembers.Items.FindByText(dt.Rows[j][i].ToString().Trim()) == null)
						{
							ddlFieldMembers.Items.Add(dt.Rows[j][i].ToString().Trim());					
						}	
					}
					blnHasItem = true;
				}
				if(blnHasItem)
				{
					blnHasItem = false;
					break;
				}
			}
		}
	}
}
