/*
 * Builds a row-filter expression in a dialog. A table handed over in Session["tblShowBom"] moves
 * into ViewState, and its column captions, except 跟催说明, fill the field list. Each Add appends
 * logic, field, operator and a quoted value to the clause text kept in ViewState, and Choose swaps
 * the value textbox for a list of the column's distinct values. OK returns the clause through
 * Session["Event"] = "Filter" and Session["EventArg"], then closes the dialog.
 */
namespace brametra.SalesOrder.Price
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using brametra;
	
	/// <summary>
	///		搜索信息_frame 的摘要说明。
	/// </summary>
	public class seeabout_filter_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;

		protected System.Data.SqlClient.SqlConnection sqlConnection1=new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void Page_Load(object sender, System.EventArgs e)
		{
			// The clause text is restored on every load from the copy that btnAdd and btnClear
			// keep in ViewState.
			txtFilterClause.Text = Convert.ToString(ViewState["FilterClause"]);
			// 如果没有登录，重定向浏览器到PleaseLogin.aspx页面
			if ((Session["uid"]==null) || (Session["uid"].ToString()==""))
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}


			// The Session table is removed after the first read, so later postbacks skip the code
			// below while the field list keeps its items in the dropdown's own state.
			if(Session["tblShowBom"]==null) return;

			DataTable tblClaimFiled=new DataTable();
			// 默认按钮置灰
			Microsoft.Web.UI.WebControls.ToolbarButton theTb_bnt=(Microsoft.Web.UI.WebControls.ToolbarButton)Toolbar1.Items[0];
			((Microsoft.Web.UI.WebControls.ToolbarLabel)theTb_bnt).ImageUrl="../../images/yes_.png";
			
			tblClaimFiled=(DataTable)Session["tblShowBom"];
			this.ViewState.Add("tblShowBom",tblClaimFiled);	//从session得到tblShowBom表并保存到viewstate

			Session.Remove("tblShowBom");
			for(int j=0;j<tblClaimFiled.Columns.Count;j++)
			{
				if(tblClaimFiled.Columns[j].Caption == "跟催说明") continue;

				ddlField.Items.Add(tblClaimFiled.Columns[j].Caption);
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
			this.ID="seeabout_filter_frame";
			this.Load += new System.EventHandler(this.Page_Load);
			this.ddlField.SelectedIndexChanged += new System.EventHandler(this.ddlField_SelectedIndexChanged);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			string strSearch=null;
			if(sender.ToString()=="ToolbarButton - btnCancel")
			{						
				JSUtil.CloseWindow(this);				
				return;
			}
			else if(sender.ToString()=="ToolbarButton - btnAdd")
			{
				// The value comes from the textbox when it is shown, otherwise from the selected
				// distinct value.
				if(txtFilterValue.Visible)
					strSearch=txtFilterValue.Text.Trim();

				else if(ddlFieldMembers.SelectedIndex!=-1)
				{
					strSearch=ddlFieldMembers.SelectedItem.Value;
				}

				if(strSearch==null||strSearch=="")
				{
					JSUtil.Alert(this,"筛选值为空！");					
					return;
				}
				// Doubling single quotes keeps a quote inside the quoted literal, so it's becomes
				// it''s.
				strSearch = strSearch.Replace("'","''"); 
				if(ddlOperator.SelectedItem.Text=="包含")
				{
					// For the 包含 operator the value is wrapped in %, so abc becomes %abc%.
					strSearch = "%" + strSearch +"%" ;
				}
				// The first Add enables toolbar item 0 and swaps its grey image for the active
				// one.
				if(!Toolbar1.Items[0].Enabled)
				{
					Toolbar1.Items[0].Enabled=true;
					// 置亮按钮
					Microsoft.Web.UI.WebControls.ToolbarButton theTb_bnt=(Microsoft.Web.UI.WebControls.ToolbarButton)Toolbar1.Items[0];
					((Microsoft.Web.UI.WebControls.ToolbarLabel)theTb_bnt).ImageUrl="../../images/yes.png";
				}

				// Each clause is the logic value, field caption, operator value and the value in
				// single quotes, followed by " \n" and appended after the earlier clauses.
				txtFilterClause.Text += ddlLogic.SelectedItem.Value + ddlField.SelectedItem.Text +
										ddlOperator.SelectedItem.Value ;
				
				txtFilterClause.Text += @"'" + strSearch + "'"+ " \n";
				ViewState["FilterClause"] = txtFilterClause.Text;
				
				// After the first clause the logic list moves to its second item, so later clauses
				// are joined by it unless changed.
				if(ddlLogic.SelectedIndex==0)
				{
					ddlLogic.SelectedIndex=1;
				}

			}
			else if(sender.ToString()=="ToolbarButton - btnChoose")
			{
				// Choose is found by position, as toolbar item 2.
				Microsoft.Web.UI.WebControls.ToolbarButton theTb_bnt=(Microsoft.Web.UI.WebControls.ToolbarButton)Toolbar1.Items[2];
				if(theTb_bnt.Text=="选择")
				{
					((Microsoft.Web.UI.WebControls.ToolbarLabel)theTb_bnt).Text="编辑";
					((Microsoft.Web.UI.WebControls.ToolbarLabel)theTb_bnt).ImageUrl="../../images/edit.png";


					txtFilterValue.Visible=false;
					ddlFieldMembers.Visible=true;

					// This is called directly so that the value list is filled for the current
					// field as soon as it is shown.
					ddlField_SelectedIndexChanged(null,null);
				}
				else
				{
					((Microsoft.Web.UI.WebControls.ToolbarLabel)theTb_bnt).Text="选择";		
					((Microsoft.Web.UI.WebControls.ToolbarLabel)theTb_bnt).ImageUrl="../../images/choose.png";		

					txtFilterValue.Visible=true;
					ddlFieldMembers.Visible=false;
				}
			}
			else if(sender.ToString()=="ToolbarButton - btnClear")
			{
				txtFilterClause.Text="";
				ViewState["FilterClause"] = "";
				// Clear disables item 0 again and resets the logic list to its first item, as
				// before the first Add.
				Toolbar1.Items[0].Enabled=false;
				ddlLogic.SelectedIndex=0;
			}
			else if(sender.ToString()=="ToolbarButton - btnOK")
			{
				Session.Add("Event","Filter");
				// The caller reads these two keys after the dialog returns "SubmitForm".
				Session.Add("EventArg",txtFilterClause.Text);
				// 使用批脚本将对话框中的返回值改变，是原先的值！
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
			}
		}

		/// <summary>
		/// Fills ddlFieldMembers with the distinct text values of the column whose caption matches
		/// the selected field, and only while that list is visible.
		/// </summary>
		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(!ddlFieldMembers.Visible)
				return;
			if(this.ViewState["tblShowBom"]==null)
				return;
			DataTable tblClaimFiled=(DataTable)this.ViewState["tblShowBom"];
			
			ListItem theItem=new ListItem();

			for(int j=0;j<tblClaimFiled.Columns.Count;j++)
			{
				if(ddlField.SelectedItem.Text ==tblClaimFiled.Columns[j].Caption )
				{
					ddlFieldMembers.Items.Clear();  //clear drop-down-list
					for(int i=0;i<tblClaimFiled.Rows.Count ;i++)
					{
						theItem.Text=tblClaimFiled.Rows[i][j].ToString();
						// FindByText skips repeats, so values A, B, A give the list A, B.
						if(ddlFieldMembers.Items.FindByText(theItem.Text)==null)
							ddlFieldMembers.Items.Add(tblClaimFiled.Rows[i][j].ToString());
					}
				}
			}
		}
	}
}
