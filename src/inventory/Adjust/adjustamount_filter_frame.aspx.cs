/*
 * Builds a filter clause for the adjustment list in a dialog page. Each Add click appends one
 * condition (logic, field, operator and quoted value) to txtFilterClause and stores the text in
 * ViewState, and Page_Load copies that text back into the box on every request. The value comes
 * from the free-text box or from ddlFieldMembers; btnChoose switches between them, and
 * ddlField_SelectedIndexChanged fills the list with distinct column values from 仓储库存_业务主表. OK
 * test-runs the clause in a zero-row query, and if it executes, hands the clause over through the
 * Session keys Event and EventArg and closes the window.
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
	///		adjustamount_filter 的摘要说明。
	/// </summary>
	public class adjustamount_filter_frame : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		/// <summary>
		/// One connection per page instance, read from the BrametraSqlConnectionString app setting;
		/// only the OK handler opens it, and it is closed on both the success and the error path.
		/// </summary>
		protected SqlConnection sqlConnection1=new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Runs before the postback check, so the stored clause replaces whatever text was
			// posted in the box; ViewState, not the text box, holds the clause between requests.
			txtFilterClause.Text=Convert.ToString(ViewState["FilterClause"]);
			// 在此处放置用户代码以初始化页面
			if ( (Session["uid"]==null) ||(Session["uid"].ToString()==""))
			{
				// Users with no uid or an empty uid in Session are sent to the login page before
				// any list is built.
				Response.Redirect (Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}

			if (!Page.IsPostBack)
			{
				// Stays disabled until the first Add, so the first condition always uses the
				// index-0 logic value.
				ddlLogic.Enabled=false;
				string [] arrFields=new string[3];
				arrFields[0]="单据编号";
				arrFields[1]="单据日期";
				arrFields[2]="状态";
				ListItem myLI=new ListItem(arrFields[0],arrFields[0]);
				ddlField.Items.Add(myLI);
				myLI=new ListItem(arrFields[1],arrFields[1]);
				ddlField.Items.Add(myLI);
				// Only the status entry qualifies its value with the table name;
				// ddlField_SelectedIndexChanged relies on the item text being the bare column name
				// and on index 2 being this status field.
				myLI=new ListItem(arrFields[2],"仓储库存_业务主表."+arrFields[2]);
				ddlField.Items.Add(myLI);

			}
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the sender's ToString text, which has the form
			// "ToolbarButton - id".
			if (sender.ToString()=="ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
				return;
			}
			if (sender.ToString()=="ToolbarButton - btnAdd") //添加
			{
				ddlLogic.Enabled=true;
				string strValue="";
				// The value is read from whichever input btnChoose has made visible; an empty
				// selection counts as an empty value and is rejected.
				if (txtFilterValue.Visible)
					strValue=txtFilterValue.Text.Trim();
				else
					strValue=ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;
				if (strValue=="")
				{
					JSUtil.Alert(this,"筛选值不能为空！");
					return;
				}
				// Doubling single quotes keeps the value inside the quoted literal added below;
				// for example O'Neil is written as 'O''Neil'.
				strValue=strValue.Replace("'","''");
				if (ddlOperator.SelectedItem.Text=="包含")
				{
					// With 包含 the value is wrapped in % wildcards, so 12 becomes %12%.
					strValue="%"+strValue+"%";
				}
				if (!(Toolbar1.Items[0].Enabled))
					UIUtil.EnableToolbarButton(Toolbar1,"确定",true);
				// Each condition is the logic value, the field value and the operator value, then
				// the quoted value and a newline, all appended to the earlier text.
				txtFilterClause.Text+=ddlLogic.SelectedItem.Value+ddlField.SelectedItem.Value+ddlOperator.SelectedItem.Value;
				txtFilterClause.Text+="'"+strValue+"' \n";
				ViewState["FilterClause"]=txtFilterClause.Text;
				// From the second condition on, logic moves to index 1 so that new conditions are
				// joined to the previous ones.
				if (ddlLogic.SelectedIndex==0)
				{
					ddlLogic.SelectedIndex=1;
				}
				
					
				if (ddlField.SelectedItem.Text=="开关")
				{
					if (!(strValue=="0" ||strValue=="1" ))
					{
						JSUtil.Alert(this,"筛选值必须为0或1！");
						return;
					}
					if (ddlOperator.SelectedItem.Text=="包含")
					{
						JSUtil.Alert(this,"筛选条件不能为“包含”！");
						return;
					}
					if (!(Toolbar1.Items[0].Enabled))
						UIUtil.EnableToolbarButton(Toolbar1,"确定",true);
					txtFilterClause.Text+=ddlLogic.SelectedItem.Value+ddlField.SelectedItem.Text+ddlOperator.SelectedItem.Text;
					txtFilterClause.Text+=strValue+" \n";
					ViewState["FilterClause"]=txtFilterClause.Text;
					if (ddlLogic.SelectedIndex==0)
					{
						ddlLogic.SelectedIndex=1;
					}
				}
				return;

				
			}
			if (sender.ToString()=="ToolbarButton - btnChoose") //选择
			{
				ToolbarButton tb1=(ToolbarButton)Toolbar1.Items[2];
				// The button's Text holds the toggle state: 选择 means the free-text box is showing.
				if (tb1.Text=="选择")
				{
					tb1.Text="编辑";
					tb1.ImageUrl="../../images/edit.png";
					txtFilterValue.Visible=false;
					ddlFieldMembers.Visible=true;
					// Called directly so the member list is filled as soon as it becomes visible;
					// the handler returns early while the list is hidden.
					ddlField_SelectedIndexChanged(null,null);

				}
				else
				{
					tb1.Text="选择";
					tb1.ImageUrl="../../images/choose.png";
					txtFilterValue.Visible=true;
					ddlFieldMembers.Visible=false;
				}
			
			}

			if (sender.ToString()=="ToolbarButton - btnClear") //清除
			{
				// Resets logic to index 0, disables 确定 and empties both the box and ViewState, so
				// the next Add starts a new clause.
				ddlLogic.SelectedIndex=0;
				UIUtil.EnableToolbarButton(Toolbar1,"确定",false);
				txtFilterClause.Text="";
				ViewState["FilterClause"]="";
				return;
			}
			if (sender.ToString()=="ToolbarButton - btnOK") //确定
			{
				//首先判断txtFilterClause.Text的语法是否正确，如果正确则返回，否则给出提示信息
				SqlCommand myCommand=new SqlCommand();
				myCommand.Connection=sqlConnection1;
				// top 0 returns no rows, so running the query only checks that the clause is
				// accepted by the server.
				myCommand.CommandText="select  top 0 * from 仓储库存_业务主表 where ";
				sqlConnection1.Open();
				SqlDataReader myReader;
				try
				{
					myCommand.CommandText+=DBUtil.ParameterizeFilter(txtFilterClause.Text,myCommand);
					myReader=myCommand.ExecuteReader();
				}
				catch
				{
					// Any exception, whether from building the filter or from executing it, is
					// reported as a format error, and the connection is closed before returning.
					JSUtil.Alert(this,"筛选字符串格式错误！");
					sqlConnection1.Close();
					return;
				}
				myReader.Close();
				sqlConnection1.Close();
				
				// adjustamount_left's Page_Load reads Event "Filter" and passes EventArg to its
				// ShowFilterResult.
				Session.Add("Event","Filter");
				Session.Add("EventArg",txtFilterClause.Text);
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);

			}
		}

		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Queries the database only while the member list is shown.
			if (!ddlFieldMembers.Visible)
			{
				return;
			}
			// Distinct, sorted values of the chosen column, limited to ADJI rows with status OP or
			// CL, the same rows the list page shows.
			string cmdString="Select distinct 仓储库存_业务主表."+ddlField.SelectedItem.Text+"  FROM  仓储库存_业务主表  where 业务编号='ADJI'   and     (仓储库存_业务主表.状态='OP' or 仓储库存_业务主表.状态='CL')     order by 仓储库存_业务主表."+ddlField.SelectedItem.Text;
			DBZenberia myDB=new DBZenberia();
			myDB.ExecuteSelectCommand(cmdString,"仓储库存_业务主表");
			DataTable myDT;
			myDT=myDB.theDataSet.Tables["仓储库存_业务主表"];
			ddlFieldMembers.Items.Clear();
			ListItem myListItem;
			for (int i=0;i<myDT.Rows.Count;i++)
			{
				if (ddlField.SelectedIndex!=2)
				{
					myListItem=new ListItem(myDT.Rows[i][0].ToString(),myDT.Rows[i][0].ToString());
				}
				else
				{
					// For the status field the OP and CL codes are shown as 未改库存 and 已改库存, while
					// the item value keeps the raw code that is written into the clause.
					myListItem=new ListItem(myDT.Rows[i][0].ToString().Replace("OP","未改库存").Replace("CL","已改库存"),myDT.Rows[i][0].ToString());
				}
				ddlFieldMembers.Items.Add(myListItem);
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
