/*
 * A dialog that builds a filter expression one condition at a time from the main grid's columns,
 * then hands it back through Session. On its first load it moves tblShowBom from Session into
 * ViewState and lists the column captions in ddlField. Later postbacks find no Session table and
 * return early. Add appends logic, field, operator and a quoted value to txtFilterClause, which is
 * kept in ViewState. OK stores the text as EventArg with Event set to Filter, which querypart_main
 * passes to DataTable.Select. Choose switches value entry between free text and a list of the
 * chosen column's distinct values.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Microsoft.Web.UI.WebControls;

namespace brametra.SalesOrder.Price
{
	/// <summary>
	/// querypart_filter_frame 的摘要说明。
	/// </summary>
	public class querypart_filter_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Web.UI.WebControls.DropDownList ddlLogic; 
		protected System.Web.UI.WebControls.DropDownList ddlField; 
		protected System.Web.UI.WebControls.DropDownList ddlOperator; 
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers; 
		protected System.Web.UI.WebControls.TextBox  txtFilterValue; 
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.TextBox  txtFilterClause; 
		//连接数据库
		protected System.Data.SqlClient.SqlConnection sqlConnection1= new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
        
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Restores the accumulated clause on every load; an absent value gives an empty
			// string.
			txtFilterClause.Text = Convert.ToString(ViewState["FilterClause"]);
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			// The table is removed from Session below, so the steps that follow run once, on the
			// dialog's first load.
			if(Session["tblShowBom"] == null)
				return;

			// Items[0] is the clear button; this image marks it unused until a condition is added.
			ToolbarButton ltb0 = (ToolbarButton)Toolbar1.Items[0];
			(ltb0 as ToolbarLabel).ImageUrl = "../../images/yes_.png";

			DataTable tblShowBom = new DataTable(); 
			tblShowBom = (DataTable)Session["tblShowBom"];
			ViewState.Add("tblShowBom",tblShowBom);
			Session.Remove("tblShowBom");

			//为下拉栏赋列名数据字典
			int i;
			for(i=0;i<tblShowBom.Columns.Count;i++)
			{
				// Captions are used as field names in the clause, so they must equal the column
				// names that Select resolves.
				ddlField.Items.Add(tblShowBom.Columns[i].Caption);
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
            this.ID = "query_filter_frame";
            this.Load += new System.EventHandler(this.Page_Load);
            this.ddlField.SelectedIndexChanged += new System.EventHandler(this.ddlField_SelectedIndexChanged);

		}
		#endregion

		//工具栏的点击事件
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			String FilterValue = null;

			if(sender.ToString() == "ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
			}

			else if(sender.ToString() == "ToolbarButton - btnAdd")
			{
				// The value comes from whichever input is visible. With the list shown and nothing
				// selected, it stays null and is rejected.
				if(txtFilterValue.Visible)
					FilterValue = txtFilterValue.Text.Trim();
				else if(ddlFieldMembers.SelectedIndex!=-1)
					FilterValue = ddlFieldMembers.SelectedItem.Value;
					
				if(FilterValue == null || FilterValue == "")
				{
					JSUtil.Alert(this,"筛选值为空！");
					return;
				}

				// Doubling quotes keeps the value one quoted literal in the Select expression, so
				// a'b becomes a''b. For 包含, % wildcards are then added on both ends.
				FilterValue = FilterValue.Replace("'","''");

				//若为模糊查询
				if(ddlOperator.SelectedItem.Text == "包含")
					FilterValue = "%" + FilterValue + "%";

				//使清除按钮可用
				if(!Toolbar1.Items[0].Enabled)
				{
					Toolbar1.Items[0].Enabled =true;

					ToolbarButton ltb1 = (ToolbarButton)Toolbar1.Items[0];
					(ltb1 as ToolbarLabel).ImageUrl = "../../images/yes.png";
				}

				// The first condition takes the first logic item. After that, ddlLogic moves to
				// index 1, so later conditions start with the second item. Each condition ends
				// with a newline.
				txtFilterClause.Text += ddlLogic.SelectedItem.Value + ddlField.SelectedItem.Text + ddlOperator.SelectedItem.Value;
				txtFilterClause.Text += "'" + FilterValue + "' \n";
				ViewState["FilterClause"] = txtFilterClause.Text;
				if(ddlLogic.SelectedIndex == 0)
					ddlLogic.SelectedIndex = 1;
			}
			
			else if(sender.ToString() == "ToolbarButton - btnChoose")
			{
				// Items[2] is the choose button, and its label records which input mode is active.
				ToolbarButton ltb = (ToolbarButton)Toolbar1.Items[2];
				
				if((ltb as ToolbarLabel).Text=="选择")
				{
					(ltb as ToolbarLabel).Text="编辑";
					(ltb as ToolbarLabel).ImageUrl = "../../images/edit.png";

					//使编辑框不可见
					txtFilterValue.Visible=false;
					
					//使下拉框可见
					ddlFieldMembers.Visible=true;

					//填满下拉框
					ddlField_SelectedIndexChanged(null,null);
				}
				else
				{
					(ltb as ToolbarLabel).Text="选择";
					(ltb as ToolbarLabel).ImageUrl = "../../images/choose.png";

					//使编辑框可见
					txtFilterValue.Visible=true;
					
					//使下拉框不可见
					ddlFieldMembers.Visible=false;
				}
			}

			else if(sender.ToString() == "ToolbarButton - btnClear")
			{
				// Clearing resets ddlLogic to the first item, so the next condition again starts
				// the clause.
				txtFilterClause.Text="";
				ViewState["FilterClause"] = "";

				Toolbar1.Items[0].Enabled = false;
				ddlLogic.SelectedIndex = 0;
			}

			else if(sender.ToString() == "ToolbarButton - btnOK")
			{
				//保存txtFilterClause.Text的内容以便进行查询
				Session.Add("Event","Filter");
				// The clause text is passed unchanged. The "SubmitForm" return value lets the
				// opener resubmit querypart_top.
				Session.Add("EventArg",txtFilterClause.Text);

				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
			}
			
		}
		
		//点击下拉栏触发的事件
		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Fills the list only in choose mode and only once the table is cached.
			if(!ddlFieldMembers.Visible)
				return;
			if(ViewState["tblShowBom"]==null)
				return;

			DataTable tblShowBom;
			ListItem li = new ListItem();

			//把选中的列的所有成员填入下拉栏
			tblShowBom = (DataTable)ViewState["tblShowBom"];
			for(int i=0;i<tblShowBom.Columns.Count;i++)
			{
				if(ddlField.SelectedItem.Text == tblShowBom.Columns[i].Caption)
				{
					ddlFieldMembers.Items.Clear();
					for(int j=0;j<tblShowBom.Rows.Count;j++)
					{
						li.Text=tblShowBom.Rows[j][i].ToString();

						// Only the first occurrence of each text is added, so the list holds the
						// column's distinct values in row order.
						if(ddlFieldMembers.Items.FindByText(li.Text)==null)
							ddlFieldMembers.Items.Add(tblShowBom.Rows[j][i].ToString());
					}
				}
			}

		}
	}
}
