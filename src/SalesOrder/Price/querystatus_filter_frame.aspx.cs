/*
 * A filter dialog that builds a filter expression one clause at a time. On its first load it takes
 * the listed table from Session, keeps it in ViewState and fills the field list with the column
 * captions. Each Add click appends a logic word, a field, an operator and a quoted value to the
 * clause box, which is also saved in ViewState. OK passes the clause text and a "Filter" event
 * back through Session to the list page, where DataTable.Select applies it. A second mode lets the
 * value be picked from the distinct values of the chosen column.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Configuration;

namespace brametra.SalesOrder.Price
{
	public class querystatus_filter_frame : System.Web.UI.Page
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
			// The clause text is restored from ViewState first, so the text box keeps the clauses
			// that were built on earlier postbacks.
			this.txtFilterClause.Text=Convert.ToString(ViewState["FilterClause"]);
			if((Session["uid"]==null) ||  (Session["uid"].ToString() == ""))
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			// The table is read from Session only once. It is removed right away, so later
			// postbacks skip the setup below.
			if (Session["tblShowBom"]==null)
				return;

			ToolbarButton Button=(ToolbarButton)Toolbar1.Items[0];
			Button.ImageUrl="../../images/yes_.png";

			System.Data.DataTable tblShowBom = new DataTable();
			tblShowBom = (DataTable)Session["tblShowBom"];
			this.ViewState.Add("tblShowBom",tblShowBom);
			Session.Remove("tblShowBom");

			for(int i=0;i<tblShowBom.Columns.Count;i++)
			{
				this.ddlField.Items.Add(tblShowBom.Columns[i].Caption);
			}
		}
		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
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
			this.ID="query_filter_frame";
			this.Load += new System.EventHandler(this.Page_Load);
			this.ddlField.SelectedIndexChanged += new System.EventHandler(this.ddlField_SelectedIndexChanged);

		}
		#endregion

		/// <summary>
		/// The buttons are told apart by comparing sender.ToString() with strings of the form
		/// "ToolbarButton - btnX".
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			string filterItem=null;

			if(sender.ToString()=="ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
			}
			else if(sender.ToString()=="ToolbarButton - btnAdd")
			{
				if(txtFilterValue.Visible)
				{
					filterItem=txtFilterValue.Text.Trim();
				}
				else
				{
					if(this.ddlFieldMembers.SelectedIndex!=-1)
					{
						filterItem=this.ddlFieldMembers.SelectedItem.Value;
					}
				}

				if(filterItem==null||filterItem=="")
				{
					JSUtil.Alert(this,"筛选值为空！");
				}
				else
				{
					// Single quotes are doubled so that the value stays inside its quotes: O'Brien
					// becomes 'O''Brien'. For the contains operator, abc becomes '%abc%'.
					filterItem=filterItem.Replace("'","''");
					if(this.ddlOperator.SelectedItem.Text=="包含")
					{
						filterItem="%"+filterItem+"%";
					}	
					// The first added clause turns the first toolbar button on again, and Clear
					// turns it off.
					if(!this.Toolbar1.Items[0].Enabled)
					{
						this.Toolbar1.Items[0].Enabled=true;
						ToolbarButton Button=(ToolbarButton)this.Toolbar1.Items[0];
						Button.ImageUrl="../../images/yes.png";
					}
					this.txtFilterClause.Text=this.txtFilterClause.Text+this.ddlLogic.SelectedItem.Value+this.ddlField.SelectedItem.Text+this.ddlOperator.SelectedItem.Value;
					this.txtFilterClause.Text=this.txtFilterClause.Text+"'"+filterItem+"' \n";
					ViewState["FilterClause"]=this.txtFilterClause.Text;
					// After the first clause, the logic list moves from index 0 to index 1, so
					// each later clause starts with that connector.
					if(ddlLogic.SelectedIndex==0)
						ddlLogic.SelectedIndex=1;
				}


			}
			else if(sender.ToString()=="ToolbarButton - btnChoose")
			{
				ToolbarButton button=(ToolbarButton)this.Toolbar1.Items[2];
				if(button.Text=="选择")
				{
					button.Text="编辑";
					button.ImageUrl="../../images/edit.png";
					txtFilterValue.Visible=false;
					ddlFieldMembers.Visible=true;
					// Switching to pick mode fills the value list at once for the field already
					// selected.
					ddlField_SelectedIndexChanged(null,null);
				}
				else
				{
					button.Text="选择";
					button.ImageUrl="../../images/choose.png";
					txtFilterValue.Visible=true;
					ddlFieldMembers.Visible=false;
				}
			}
			else if(sender.ToString()=="ToolbarButton - btnClear")
			{
				this.txtFilterClause.Text="";
				ViewState["FilterClause"]="";
				this.Toolbar1.Items[0].Enabled=false;
				this.ddlLogic.SelectedIndex=0;
			}
			else if(sender.ToString()=="ToolbarButton - btnOK")
			{
				// The clause text goes unchanged into Session as EventArg, and the caller is told
				// through window.returnValue to resubmit its form.
				Session.Add("Event","Filter");
				Session.Add("EventArg",txtFilterClause.Text);
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
			}	
		}

		/// <summary>
		/// Does nothing unless the value list is visible and the table is in ViewState. It finds
		/// the column whose caption matches the selected field and refills the list with that
		/// column's values. FindByText skips values already in the list, so "A, B, A" gives two
		/// items.
		/// </summary>
		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(!ddlFieldMembers.Visible)
				return;
			if(this.ViewState["tblShowBom"]==null)
				return;
			DataTable tblShowBom=(DataTable)this.ViewState["tblShowBom"];
			ListItem li=new ListItem();

			for(int i=0;i<tblShowBom.Columns.Count;i++)
			{
				if(this.ddlField.SelectedItem.Text==tblShowBom.Columns[i].Caption)
				{	
					this.ddlFieldMembers.Items.Clear();	
					for(int j=0;j<tblShowBom.Rows.Count;j++)
					{
						li.Text=tblShowBom.Rows[j][i].ToString();
						if(ddlFieldMembers.Items.FindByText(li.Text)==null)
						{
							this.ddlFieldMembers.Items.Add(tblShowBom.Rows[j][i].ToString());
						}
					}
				}
			}
		}
	


		
	}
}
