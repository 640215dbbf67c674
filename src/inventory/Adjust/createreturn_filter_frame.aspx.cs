/*
 * Builds a SQL WHERE clause one condition at a time and hands it back to the window that opened
 * this dialog. The clause text lives in txtFilterClause and is mirrored into
 * ViewState["FilterClause"], which Page_Load copies back into the box on every request. A value
 * comes either from a free text box or from a list of distinct column values filled by
 * ddlField_SelectedIndexChanged, and the choose button switches between them. OK test-runs the
 * clause against 仓储库存_业务主表, stores it in Session with Event "Filter", and closes the window with
 * returnValue "SubmitForm".
 */
namespace brametra.inventory.Adjust
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using Microsoft.Web.UI.WebControls;
	using System.Configuration;
	/// <summary>
	/// createreturn_filter_frame 的摘要说明。
	/// </summary>
	public class createreturn_filter_frame : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		/// <summary>
		/// A new connection object is created for each page instance from the
		/// BrametraSqlConnectionString app setting. Only the OK branch opens it, and that branch
		/// closes it on both success and failure.
		/// </summary>
		protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void Page_Load(object sender, System.EventArgs e)
		{
			// The clause is restored from ViewState first, so conditions added on earlier
			// postbacks are kept.
			txtFilterClause.Text = Convert.ToString(ViewState["FilterClause"]);
			//验证是否已经登陆
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}

			//初始化表单字段
			if(this.Page.IsPostBack==false)
			{
				// The logic list stays disabled until the first Add, so the first condition is
				// built with the logic item at index 0.
				ddlLogic.Enabled=false;

				string[] strfield = new string[3]{"单据编号","单据日期","状态"}	;
		
				//填充表单字段列表
				System.Web.UI.WebControls.ListItem li;
				
				li = new System.Web.UI.WebControls.ListItem(strfield[0],strfield[0]);
				ddlField.Items.Add(li);
			
				li = new System.Web.UI.WebControls.ListItem(strfield[1],strfield[1]);
				ddlField.Items.Add(li);
				
                // Status is stored with its table prefix as the item value, while its text stays
                // the bare column name for the distinct-value query.
                li = new System.Web.UI.WebControls.ListItem(strfield[2],"仓储库存_业务主表." + strfield[2]);
				ddlField.Items.Add(li);			
			}
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			//取消
			if(sender.ToString()=="ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);	
			}
			
			//添加
			if(sender.ToString()=="ToolbarButton - btnAdd")
			{
				ddlLogic.Enabled=true;

				string strFilterValue;
				if(txtFilterValue.Visible)
				{
					strFilterValue=txtFilterValue.Text.Trim();
				}
				else
				{
					// If no member is selected, the value is empty and is rejected just below.
					strFilterValue=ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;
				}

				if(strFilterValue=="")
				{
					JSUtil.Alert(this,"筛选值不能为空！");
					return;
				}

				// Quotes are doubled and, for 包含, the value is wrapped in %. For example, ab'c
				// becomes '%ab''c%' in the clause.
				strFilterValue=strFilterValue.Replace("'","''");
				if(ddlOperator.SelectedItem.Text=="包含")
				{
					strFilterValue="%" + strFilterValue  + "%" ;
				}
				
				// Items[0] is expected to be the 确定 button. It is enabled once at least one
				// condition exists.
				if(Toolbar1.Items[0].Enabled==false)
				{
					UIUtil.EnableToolbarButton(Toolbar1,"确定",true);
				}

				// Each condition is the logic value, then the field value, then the operator
				// value, then the quoted value and a newline. The user never types SQL syntax
				// directly.
				txtFilterClause.Text += ddlLogic.SelectedItem.Value + ddlField.SelectedItem.Value + ddlOperator.SelectedItem.Value;
				txtFilterClause.Text +=  "'" + strFilterValue + "' \n";
				ViewState["FilterClause"] = txtFilterClause.Text;
				// After the first condition, the logic list moves to index 1, so later conditions
				// are joined with that item's value.
				if(ddlLogic.SelectedIndex==0)
				{
					ddlLogic.SelectedIndex=1;
				}

				if(ddlField.SelectedItem.Text=="开关")
				{
					if(strFilterValue!="0" && strFilterValue!="1")
					{
						JSUtil.Alert(this,"筛选值必须为0或1！");	
						return;
					}
					if(ddlOperator.SelectedItem.Text=="包含")
					{
						JSUtil.Alert(this,"筛选条件不能为“包含”！");
						return;
					}
					if(Toolbar1.Items[0].Enabled==false)
					{
						UIUtil.EnableToolbarButton(Toolbar1,"确定",true);
					}
					txtFilterClause.Text += ddlLogic.SelectedItem.Value + ddlField.SelectedItem.Text + ddlOperator.SelectedItem.Text;
					txtFilterClause.Text +=  strFilterValue + " \n";
					ViewState["FilterClause"] = txtFilterClause.Text;
					if(ddlLogic.SelectedIndex==0)
					{
						ddlLogic.SelectedIndex=1;
					}
				}
			}

			//选择---编辑
			if(sender.ToString()=="ToolbarButton - btnChoose")
			{
				// Items[2] is the choose button. Its caption decides whether values come from the
				// text box or from the member list.
				ToolbarButton tbbtn = (ToolbarButton)Toolbar1.Items[2];
				
				if(tbbtn.Text=="选择")
				{
					tbbtn.Text="编辑";
					tbbtn.ImageUrl="../../images/edit.png";
					txtFilterValue.Visible=false;
					ddlFieldMembers.Visible=true;
					// The handler is called directly to fill the member list for the current
					// field; it does not use its arguments.
					ddlField_SelectedIndexChanged(null,null);
				}
				else
				{
					tbbtn.Text="选择";
					tbbtn.ImageUrl="../../images/choose.png";
					txtFilterValue.Visible=true;
					ddlFieldMembers.Visible=false;
				}
			}

			//清空
			if(sender.ToString()=="ToolbarButton - btnClear")
			{
				ddlLogic.SelectedIndex=0;
				UIUtil.EnableToolbarButton(Toolbar1,"确定",false);
				txtFilterClause.Text="";
				ViewState["FilterClause"] = "";
			}

			//确定
			if(sender.ToString()=="ToolbarButton - btnOK")
			{
                // TOP 0 runs the clause without returning rows, so a malformed clause fails here
                // instead of in the frames that use the filter.
                string strSQL = "select  top 0 * from 仓储库存_业务主表 where " + txtFilterClause.Text;
                SqlCommand thecmd = new SqlCommand();
				thecmd.Connection=sqlConnection1;
				thecmd.CommandText=strSQL;
				sqlConnection1.Open();
				SqlDataReader sqlDataReader1;
				try
				{
					sqlDataReader1 = thecmd.ExecuteReader();
				}
				catch
				{
					// On failure, the connection is closed before returning, because the code
					// after the catch is skipped.
					JSUtil.Alert(this,"筛选字符串格式错误！");	
					sqlConnection1.Close();
					return;
				}
				sqlDataReader1.Close();
				sqlConnection1.Close();

				// Session.Add replaces any earlier Event or EventArg, so the opener sees this
				// filter.
				Session.Add("Event","Filter");
				Session.Add("EventArg",txtFilterClause.Text);
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);	
			}
		}

		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The list is refilled only while it is visible. Switching to it through the choose
			// button calls this method again.
			if(ddlFieldMembers.Visible==false)
			{
				return;
			}
            // Distinct values of the selected column are read from header rows with code 'TFO',
            // 反冲类型 'C' and status 'OP' or 'CL', in sorted order.
            string strSQL = "Select distinct 仓储库存_业务主表." + ddlField.SelectedItem.Text + "  FROM  仓储库存_业务主表  where 业务编号='TFO'  and  反冲类型='C'  and     (仓储库存_业务主表.状态='OP' or 仓储库存_业务主表.状态='CL')     order by 仓储库存_业务主表." + ddlField.SelectedItem.Text;
            DBZenberia thedb = new DBZenberia();
            thedb.ExecuteSelectCommand(strSQL, "仓储库存_业务主表");
            DataTable thetable = thedb.theDataSet.Tables["仓储库存_业务主表"];

			ddlFieldMembers.Items.Clear();
			System.Web.UI.WebControls.ListItem li;
			for(int i=0;i<thetable.Rows.Count;i++)
			{
				// For the status field (index 2), the shown text maps OP to 未改库存 and CL to 已改库存,
				// while the item value keeps the raw code used in the clause.
				if(ddlField.SelectedIndex!=2)
				{
					li = new System.Web.UI.WebControls.ListItem(thetable.Rows[i][0].ToString(),thetable.Rows[i][0].ToString());
				}
				else
				{
					li= new System.Web.UI.WebControls.ListItem(thetable.Rows[i][0].ToString().Replace("OP","未改库存").Replace("CL","已改库存"),thetable.Rows[i][0].ToString());
				}
				ddlFieldMembers.Items.Add(li);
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
			this.ddlField.SelectedIndexChanged += new System.EventHandler(this.ddlField_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	}
}
