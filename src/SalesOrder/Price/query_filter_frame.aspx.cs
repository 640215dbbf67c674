/*
 * Filter builder dialog. A DataTable handed over once in Session["tblShowBom"] supplies the field
 * names and, in choose mode, the distinct values of each field. Each Add appends one condition
 * line to txtFilterClause, which ViewState["FilterClause"] keeps across postbacks. OK passes the
 * whole text as Session["EventArg"], with Session["Event"] set to "Filter", for the grid page to
 * append to its query.
 */
namespace brametra.SalesOrder.Price
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;

	public class query_filter_frame : System.Web.UI.Page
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
			// Restored on every load from ViewState; Convert.ToString turns a missing entry into
			// an empty string, so a fresh page starts with no clause.
			txtFilterClause.Text = Convert.ToString(ViewState["FilterClause"]);
			// 在此处放置用户代码以初始化页面
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			// The table arrives only on the first load, where it is moved into ViewState and
			// removed from the session. Later loads therefore return here before reaching the
			// field list.
			if(Session["tblShowBom"]==null)
			{
				return;
			}
			//使应用按钮有效
			ToolbarButton tlbbtnApply;
			tlbbtnApply = (ToolbarButton)Toolbar1.Items[0];
			tlbbtnApply.ImageUrl = "../../images/yes_.png";

			//填database fields:所点击表格的列名
			
			DataTable dt = new DataTable();
			dt = (DataTable)Session["tblShowBom"];
			this.ViewState.Add("tblShowBom",dt);
			Session.Remove("tblShowBom");

			
			for(int i=0;i<dt.Columns.Count;i++)
			{
				ddlField.Items.Add(dt.Columns[i].Caption);
			}
		}

		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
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

		private void Toolbar1_ButtonClick(Object sender, EventArgs e)
		{
			string strTemp = null ;//记录筛选值
			if(sender.ToString()=="ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnAdd")
			{
				if(txtFilterValue.Visible==true)
				{
					// The value comes from the text box in edit mode, or from the selected member
					// in choose mode.
					strTemp = txtFilterValue.Text.Trim();
				}
				else if(ddlFieldMembers.SelectedIndex!=-1)
				{
					strTemp = ddlFieldMembers.SelectedItem.Value;
				}
				if(strTemp==null || strTemp=="")
				{
					JSUtil.Alert(this,"筛选值为空！");
					return;
				}
				// Doubling quotes keeps the value inside its SQL string literal, so ab'c becomes
				// ab''c. With 包含 it is then wrapped as %ab''c%.
				strTemp = strTemp.Replace("'" ,"''");//替换SQL中的一个'为两个''，列'xxx'->'x''xx'     
				if(ddlOperator.SelectedItem.Text=="包含")
				{
					strTemp = "%" + strTemp + "%";
				}

				if(!Toolbar1.Items[0].Enabled)
				{
					//使应用按钮有效
					Toolbar1.Items[0].Enabled = true;
					ToolbarButton tlbbtnApply;
					tlbbtnApply = (ToolbarButton)Toolbar1.Items[0];
					tlbbtnApply.ImageUrl = "../../images/yes.png";
				}

				
				// Each line is the logic item's value, the field caption, the operator item's
				// value and the quoted value, ending with a newline.
				txtFilterClause.Text = txtFilterClause.Text + ddlLogic.SelectedItem.Value + ddlField.SelectedItem.Text + ddlOperator.SelectedItem.Value;
				txtFilterClause.Text = txtFilterClause.Text + "'" + strTemp + "' \n";
				ViewState["FilterClause"] = txtFilterClause.Text;

				// After the first condition the logic list moves from its first item to the
				// second, so later lines are joined to earlier ones; btnClear sets it back to 0.
				if(ddlLogic.SelectedIndex==0)
				{
					ddlLogic.SelectedIndex=1;
				}
				
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnChoose")
			{
				ToolbarButton tlbbtnShowDataChoose;
				// Items[2] switches between typing a value and choosing one, and its text names
				// the mode to switch to. The member list is filled only after it becomes visible,
				// because the change handler returns early while the list is hidden.
				tlbbtnShowDataChoose = (ToolbarButton)Toolbar1.Items[2];
				if(tlbbtnShowDataChoose.Text=="选择")
				{
					tlbbtnShowDataChoose.Text="编辑";
					tlbbtnShowDataChoose.ImageUrl="../../images/edit.png";
					
					txtFilterValue.Visible=false;
					ddlFieldMembers.Visible=true;

					ddlField_SelectedIndexChanged(null,null);
				}
				else
				{
					tlbbtnShowDataChoose.Text="选择";
					tlbbtnShowDataChoose.ImageUrl="../../images/choose.png";

					txtFilterValue.Visible=true;
					ddlFieldMembers.Visible=false;
				}
				return;
			}

			if(sender.ToString()=="ToolbarButton - btnClear")
			{
				txtFilterClause.Text="";
				ViewState["FilterClause"] = "";
				// Clearing also disables Items[0] again, and btnAdd re-enables it with the next
				// condition.
				Toolbar1.Items[0].Enabled=false;
				ddlLogic.SelectedIndex=0;
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnOK")
			{
				Session.Add("Event","Filter");
				Session.Add("EventArg",txtFilterClause.Text);
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
			}
		}

		//当过滤字段变化时
		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			DataTable dt;

			ListItem li = new ListItem();

			//	判断是否要更改过滤字段值
			if(!ddlFieldMembers.Visible)
			{
				return;
			}

			//填database fields在combobox
			if (this.ViewState["tblShowBom"]==null)
				return;
			dt = (DataTable)this.ViewState["tblShowBom"];

			
			// Finds the column whose caption matches the selected field and fills the list with
			// its distinct values as strings, so rows A, B, A give A and B. li only carries the
			// text for the duplicate check.
			for(int i=0;i<dt.Columns.Count ; i++)
			{
				if(ddlField.SelectedItem.Text == dt.Columns[i].Caption)
				{
					ddlFieldMembers.Items.Clear();
					for(int j=0;j<dt.Rows.Count;j++)
					{
						li.Text = dt.Rows[j][i].ToString();
						//判断ddlFieldMembers.itmes里是否有重复项
						if(ddlFieldMembers.Items.FindByText(li.Text)==null)
						{
							ddlFieldMembers.Items.Add(dt.Rows[j][i].ToString());
						}
					}		
				}
			}
		}
	}
}
