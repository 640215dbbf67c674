/*
 * Builds a row-filter expression for the grid page. Each Add click appends one line to
 * txtFilterClause: the connector, field, operator and quoted value. OK hands the finished text
 * over through Session["Event"] = "Filter" and Session["EventArg"]. The value comes either from a
 * free text box or from a list of distinct values taken from Session["dtShow"], and the Choose
 * button switches between the two.
 */
using System;
using System.Data;
using System.Web;
using System.Data.SqlClient;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.BaseInfo.ManufactureInfo
{
	public class stockid_filter_frame : System.Web.UI.Page
	{
		
		
		protected SqlConnection sqlConnection1 = new SqlConnection( System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		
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
							if(Session["uid"]==null||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

		}

		#region Web Form 设计器生成的代码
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
			this.ID = "stockid_filter_frame";
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
{
    // Buttons are told apart by the toolbar's string form, which includes the button ID.
    if(sender.ToString() == "ToolbarButton - btnCancel")
	{
		JSUtil.CloseWindow(this);
		return;
	}

	if(sender.ToString() == "ToolbarButton - btnAdd")
	{
		//AND | OR
		//字段
		//运算符
		//筛选值

		string strValue;
		if(txtFilterValue.Visible==true)
		{
			strValue = txtFilterValue.Text.Trim();
		}
		else
		{
			// In list mode the selected value is used. An empty list yields "", which is rejected
			// below.
			strValue = ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;
		}
			
		

		if(strValue=="")
		{
			JSUtil.Alert(this,"筛选值不能为空！");
			return;
		}

		// Quotes are doubled because the value is wrapped in single quotes in the expression, so
		// O'Hara becomes 'O''Hara'.
		strValue = strValue.Replace("'","''");

		//如果运算符是包含，变为%...%
		if(ddlOperator.SelectedItem.Text=="包含")
		{
			// For 包含 the value is wrapped in % signs, so abc becomes '%abc%'.
			strValue = "%"+strValue+"%";
		}


		//如果筛选按钮不可用，激活筛选按钮
		if(Toolbar1.Items[0].Enabled==false)
			Toolbar1.Items[0].Enabled=true;
		
        // The field text must match a column name of the grid's table, because the grid page
        // evaluates this text with DataTable.Select.
        txtFilterClause.Text += ddlLogic.SelectedItem.Value+ddlField.SelectedItem.Text+ddlOperator.SelectedItem.Value;
		txtFilterClause.Text +="'"+strValue+"'"+" \n";

		// After the first clause, the connector moves from item 0 to item 1, so later clauses are
		// joined with it. Clear resets it to 0.
		if(ddlLogic.SelectedIndex == 0) ddlLogic.SelectedIndex = 1;
		return;
	
	}

	if(sender.ToString() == "ToolbarButton - btnChoose")
	{
		// Items[2] is the Choose/Edit toggle, and its text records which entry mode is active.
		Microsoft.Web.UI.WebControls.ToolbarButton tb=(Microsoft.Web.UI.WebControls.ToolbarButton)Toolbar1.Items[2];

		if(tb.Text=="选择")
		{
			tb.Text="编辑";
			tb.ImageUrl = "../../images/edit.png";
			txtFilterValue.Visible=false;
			// The list is filled at once for the current field, because the list handler returns
			// early while the list is hidden.
			ddlFieldMembers.Visible=true;

			//加载筛选值
			ddlField_SelectedIndexChanged(null, null);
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

	if(sender.ToString() == "ToolbarButton - btnClear")
	{
		txtFilterClause.Text="";
		Toolbar1.Items[0].Enabled=false;
		ddlLogic.SelectedIndex=0;
		return;
	}

	if(sender.ToString() == "ToolbarButton - btnOK")
	{
		// The grid page's Page_Load reads these on its next postback and passes EventArg to
		// ShowFilterResult.
		Session.Add("Event","Filter");
		Session.Add("EventArg",txtFilterClause.Text);
		JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\";");
		
		
		
		JSUtil.CloseWindow(this);
		
		
		return;
	}
}

/// <summary>
/// Fills ddlFieldMembers with the distinct non-blank values of the dtShow column whose Caption
/// equals the selected field text. Nothing changes in text mode, when dtShow is missing, or when no
/// column matches.
/// </summary>
private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
{
	//如果不是选择筛选值
	if(ddlFieldMembers.Visible ==false)
		return;

	//如果没有dtShow
	if(Session["dtShow"]==null)
			return;

	System.Data.DataTable dt = (System.Data.DataTable)Session["dtShow"];
	
	System.Web.UI.WebControls.ListItem li = new System.Web.UI.WebControls.ListItem();

	for(int i=0;i<dt.Columns.Count;i++)
	{
		if(ddlField.SelectedItem.Text == dt.Columns[i].Caption)
		{
            ddlFieldMembers.Items.Clear();
			for(int j=0;j<dt.Rows.Count;j++)
			{
				// li is one reused item that only holds the text for the blank and duplicate
				// check. A new item is added from the cell value.
				li.Text = dt.Rows[j][i].ToString();

				//去掉为空和相同的项目
				if(li.Text.Trim()!="" && ddlFieldMembers.Items.FindByText(li.Text) ==null )
					ddlFieldMembers.Items.Add(dt.Rows[j][i].ToString()) ; 
			}
			
		}
	}
}

	}
}
