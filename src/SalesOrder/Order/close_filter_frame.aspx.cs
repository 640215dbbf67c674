/*
 * Builds a filter expression in a dialog, clause by clause, and hands it back through Session. The
 * table arrives once in Session["tblShowBom"] and is kept in ViewState. Its column captions fill
 * the field list, and in choose mode the list of one column's distinct values. Each Add appends
 * one line (logic word, field, operator and quoted value) to txtFilterClause, whose text is
 * mirrored in ViewState["FilterClause"]. OK puts the text in Session["EventArg"] with Event
 * "Filter", sets the dialog's return value and closes the window.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using System.Configuration;
using System.Data.SqlClient; 

using CrystalDecisions;
using CrystalDecisions.Shared;

using Microsoft.Web.UI.WebControls;

using brametra;
using brametra.CustomControl;

namespace brametra.SalesOrder.Order
{
	/// <summary>
	/// Summary description for close_filter_frame.
	/// </summary>
	public class close_filter_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;

		private void Page_Load(object sender, System.EventArgs e)
		{
            // Restored before anything else, so the clause built so far survives every postback.
            txtFilterClause.Text=Convert.ToString(ViewState["FilterClause"]);
            if (Session["uid"] == null || Session["uid"].ToString() == "")
            {
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
            }
            
			// Only the first request brings the table; later postbacks return here and rely on
			// ViewState.
			if(Session["tblShowBom"]==null)
			{
				return;

			}
			DataTable tblShowBom = new DataTable();
			ToolbarButton tb=(ToolbarButton)Toolbar1.Items[0];
            tb.ImageUrl = "../../images/yes_.png";
			tblShowBom=(DataTable)Session["tblShowBom"];
			ViewState.Add("tblShowBom",tblShowBom);
			Session.Remove("tblShowBom");
			// Captions become the field names written into clauses, so they must be valid column
			// names for DataTable.Select, which close_left's ShowFilterResult applies to the
			// result.
			for(int i=0; i<tblShowBom.Columns.Count;i++)
			{
				ddlField.Items.Add(tblShowBom.Columns[i].Caption);
												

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
            this.ID = "auditing_filter_frame";
            this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);


		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		/// <summary>
		/// Buttons are matched by the sender text "ToolbarButton - " plus the ID, while Items[0]
		/// and Items[2] are reached by position, so reordering the toolbar changes which buttons
		/// those lines touch.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			string strValue=null;

			//取消
			if(sender.ToString()=="ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
				return;
			}

			//增加
			if(sender.ToString()=="ToolbarButton - btnAdd")
			{
				// Text-entry mode reads the text box; choose mode reads the picked distinct value.
				if(txtFilterValue.Visible)
				{
					strValue=txtFilterValue.Text.Trim();
				}
				else if(ddlFieldMembers.SelectedIndex!=-1)
				{
					strValue=ddlFieldMembers.SelectedItem.Value ;
				}
				
				if(strValue==null ||strValue=="")
				{
					JSUtil.Alert(this,"筛选值为空！");
					return;
				}

				//SQL字符串‘ --> ‘‘
				strValue=strValue.Replace("'","''");
                
				// For the "包含" operator the value is wrapped in % wildcards, so abc is written as
				// '%abc%'; a value ab'c has already become ab''c above.
				if(ddlOperator.SelectedItem.Text=="包含")
				{
					strValue="%"+strValue+"%";
				}

				if(!Toolbar1.Items[0].Enabled)
				{
					Toolbar1.Items[0].Enabled=true;
					ToolbarButton tb=(ToolbarButton)Toolbar1.Items[0];
				    tb.ImageUrl = "../../images/yes.png";
				}
				txtFilterClause.Text+=ddlLogic.SelectedItem.Value+ddlField.SelectedItem.Text+ddlOperator.SelectedItem.Value;
				txtFilterClause.Text+="'"+strValue+"' \n";
				ViewState["FilterClause"]=txtFilterClause.Text;
				// After the first clause the logic list moves to its second entry, so later lines
				// begin with that entry's value rather than the first one's.
				if(ddlLogic.SelectedIndex==0)
				{
					ddlLogic.SelectedIndex=1;
				}
				return;
			}							
			//选择...
			if(sender.ToString()=="ToolbarButton - btnChoose")
			{
				ToolbarButton tb;
				tb=(ToolbarButton)Toolbar1.Items[2];
				if(tb.Text=="选择")
				{
					tb.Text="编辑";
					tb.ImageUrl = "../../images/edit.png";
					txtFilterValue.Visible=false;
					ddlFieldMembers.Visible=true;
					// This call must follow making the list visible, since the handler returns at
					// once while the list is hidden.
					ddlField_SelectedIndexChanged(null,null);
				}
				else
				{
					tb.Text="选择";
					tb.ImageUrl = "../../images/choose.png";

					txtFilterValue.Visible=true;
					ddlFieldMembers.Visible=false;
				}
				return;
			}
			
			//清空
			if(sender.ToString()=="ToolbarButton - btnClear")
			{
				// Clearing also resets the logic list to its first entry, so the next clause
				// starts a fresh expression.
				txtFilterClause.Text="";
				ViewState["FilterClause"]="";
				Toolbar1.Items[0].Enabled=false;
				ddlLogic.SelectedIndex=0;
				return;
			}
			
			//确定
			if(sender.ToString()=="ToolbarButton - btnOK")
			{
				Session.Add("Event","Filter");
				Session.Add("EventArg",txtFilterClause.Text);
				
				//提交到父窗口
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");	

                //关闭对话框
				JSUtil.CloseWindow(this);
				


			}
			
		}

		/// <summary>
		/// Fills ddlFieldMembers with the distinct texts of the column whose caption matches the
		/// selected field, in row order; for values A, B, A the list holds A, B.
		/// </summary>
		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			DataTable tblShowBom;
			ListItem li=new ListItem();
			if(!ddlFieldMembers.Visible)
			{
				return;

			}
			if(ViewState["tblShowBom"]==null)
			{
				return;
			}
			tblShowBom=(DataTable)ViewState["tblShowBom"];
			for(int i=0; i<tblShowBom.Columns.Count;i++)
			{
				
				if(ddlField.SelectedItem.Text==tblShowBom.Columns[i].Caption)
				{
				    ddlFieldMembers.Items.Clear();
					for(int k=0;k<tblShowBom.Rows.Count;k++)
					{
						li.Text=tblShowBom.Rows[k][i].ToString();
						if(ddlFieldMembers.Items.FindByText(li.Text)!=null)
						{
							continue;
						}
						ddlFieldMembers.Items.Add(tblShowBom.Rows[k][i].ToString());
					}
				}			

			}
		}
	}
}
