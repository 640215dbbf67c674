/*
 * Lets the user build a filter over the warehouse business master table in a pop-up window, one
 * condition at a time, and hands the finished clause to the list page. Each condition is made from
 * the logic, field and operator dropdowns plus a value. The value is either typed in
 * txtFilterValue or picked from ddlFieldMembers, which is filled with the distinct values of the
 * chosen field. The growing clause lives in ViewState and is copied back into txtFilterClause on
 * every load. OK runs a zero-row test query with the clause. If that succeeds, it stores Event
 * "Filter" and the clause in Session, sets window.returnValue and closes the window.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;
using Microsoft.Web.UI.WebControls;

namespace brametra.inventory.Complete
{
	/// <summary>
	/// completehave_filter_frame 的摘要说明。
	/// </summary>
	public class completehave_filter_frame : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		/// <summary>
		/// Opened only inside the OK branch of Toolbar1_ButtonClick and closed on both its success
		/// and error paths.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Restored before anything else, so ViewState is the real store of the accumulated
			// clause across postbacks.
			this.txtFilterClause.Text = Convert.ToString(ViewState["FilterClause"]);
			if(Session["uid"]==null || Session["uid"].ToString()=="" )
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();

			}
			//初始化变量
			if(!Page.IsPostBack)
			{
				// Enabled again by the Add button once a first condition exists.
				ddlLogic.Enabled = false;

				// The Value of each item is what gets written into the clause; only 状态 carries the
				// table prefix, the other two use the bare column name.
				string[] strArrayField = {"单据编号","单据日期","状态"};
				ListItem myItem;
				myItem=new ListItem(strArrayField[0], strArrayField[0]); 
				this.ddlField.Items.Add(myItem);
				myItem=new ListItem(strArrayField[1], strArrayField[1]); 
				this.ddlField.Items.Add(myItem);

				myItem=new ListItem(strArrayField[2],"仓储库存_业务主表."+strArrayField[2]); 
				this.ddlField.Items.Add(myItem);



			}



		}

		private void Toolbar1_ButtonClick(object sender, EventArgs e)
		{
			//取消按钮，不执行过滤
			if (sender.ToString() == "ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
				return;
			}
		 
			//增加过滤条件
			if (sender.ToString() == "ToolbarButton - btnAdd")
			{
				//如果没有过滤条件则将逻辑运算符设置为可操作
				ddlLogic.Enabled = true;
				string strFilterValue;
				if (txtFilterValue.Visible == true)
				{
					strFilterValue = txtFilterValue.Text.Trim();

				}
				else
				{

					// With no member selected the value is empty and is rejected just below.
					strFilterValue = ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;

				}
				if (strFilterValue=="")
				{
					JSUtil.Alert(this,"筛选值不能为空！");
					return;
				}

				//对单引号进行处理，否则SQL语句无法判断
				strFilterValue = strFilterValue.Replace("'","''");

				if (this.ddlOperator.SelectedItem.Text== "包含")
				{
					// For the 包含 operator the value becomes a LIKE pattern; for example ab is
					// written as '%ab%'.
					strFilterValue = "%" + strFilterValue + "%"; 
				}
					
				//使OK按钮可操作
				if (Toolbar1.Items[0].Enabled == false )
				{
					UIUtil.EnableToolbarButton(Toolbar1,"确定",true);
				}

				// Each condition is one line: logic value + field value + operator value, then the
				// quoted value followed by " \n".
				this.txtFilterClause.Text = this.txtFilterClause.Text + ddlLogic.SelectedItem.Value + ddlField.SelectedItem.Value + this.ddlOperator.SelectedItem.Value;
				this.txtFilterClause.Text = this.txtFilterClause.Text + "'" + strFilterValue + "' \n";
				// Saved so that Page_Load restores the clause on the next postback.
				ViewState["FilterClause"] = this.txtFilterClause.Text;
					
				//如果逻辑运算符没有操作过则设为后一个选项
				if (this.ddlLogic.SelectedIndex == 0)
				{
					// After a condition is added, index 0 is moved to index 1 so the next
					// condition starts with that option's connector.
					this.ddlLogic.SelectedIndex=1;
				}

				//checkbox结构为01开、关两个状态，所以将其设置为多个状态
				if (this.ddlField.SelectedItem.Text== "开关" )
				{
					// This second, unquoted form of the condition accepts only the values 0 or 1
					// and rejects the 包含 operator.
					if (strFilterValue!="0" && strFilterValue!="1")
					{
						JSUtil.Alert(this,"筛选值必须为0或1！");
						return;
					}

					if (this.ddlOperator.SelectedItem.Text== "包含")
					{
						JSUtil.Alert(this,"筛选条件不能为“包含”！");
						return;
					}
					
					//使OK按钮可操作
					if (Toolbar1.Items[0].Enabled == false )
					{
						UIUtil.EnableToolbarButton(Toolbar1,"确定",true);
					}

					this.txtFilterClause.Text = this.txtFilterClause.Text + ddlLogic.SelectedItem.Value + ddlField.SelectedItem.Text + this.ddlOperator.SelectedItem.Text;
					this.txtFilterClause.Text = this.txtFilterClause.Text + strFilterValue +" \n";
					ViewState["FilterClause"] = this.txtFilterClause.Text;
					
					//如果逻辑运算符没有操作过则设为后一个选项
					if (this.ddlLogic.SelectedIndex == 0)
					{
						this.ddlLogic.SelectedIndex=1;
					}
				}				
				return;
			}
			//当已经选择了筛选值切换到编辑筛选值或者切换回选择筛选值
			if (sender.ToString() == "ToolbarButton - btnChoose")
			{
				//切换到编辑
				ToolbarButton myToolbarButton = (ToolbarButton)Toolbar1.Items[2];//"选择"按钮
				// The button text records the current mode: "选择" means the user is typing, so the
				// click switches to picking from the list.
				if (myToolbarButton.Text.Equals("选择"))
				{
					myToolbarButton.Text="编辑";
					myToolbarButton.ImageUrl = "../../images/edit.png";
					txtFilterValue.Visible = false;
					ddlFieldMembers.Visible = true;
					// Called after ddlFieldMembers is made visible, because the handler returns
					// early while the list is hidden.
					this.ddlField_SelectedIndexChanged(null,null);
				}
				//切换到选择
				else
				{
					myToolbarButton.Text="选择";
					myToolbarButton.ImageUrl = "../../images/choose.png";
					txtFilterValue.Visible = true;
					ddlFieldMembers.Visible = false;
				}
				return;
			}

			//清除按钮，不执行过滤
			if (sender.ToString() == "ToolbarButton - btnClear")
			{
				//清空字段
				this.ddlLogic.SelectedIndex = 0;
				//清空过滤语句
				UIUtil.EnableToolbarButton(Toolbar1,"确定",false);
				// Clears both copies; otherwise Page_Load would restore the old clause from
				// ViewState.
				this.txtFilterClause.Text = "";
				ViewState["FilterClause"] = "";

				return;
			}

			if (sender.ToString() == "ToolbarButton - btnOK")
			{

				SqlCommand myCommand = new SqlCommand();
				myCommand.Connection=sqlConnection1;

				// With top 0 no rows come back, so the query only proves that the clause is
				// accepted by the server.
				myCommand.CommandText="select  top 0 * from 仓储库存_业务主表 where ";

				sqlConnection1.Open();
				SqlDataReader result;

				try
				{

					// The clause text and the command both go to DBUtil.ParameterizeFilter, and
					// its result follows "where". Any exception here shows the format-error alert.
					myCommand.CommandText += DBUtil.ParameterizeFilter(this.txtFilterClause.Text, myCommand);
					result = myCommand.ExecuteReader();					

				}
				catch
				{
					JSUtil.Alert(this,"筛选字符串格式错误！");
					sqlConnection1.Close();
					return;

				}
	
				result.Close();
				sqlConnection1.Close();

				// The completehave_left page's Page_Load reads these two keys and runs
				// ShowFilterResult with the clause.
				Session.Add("Event","Filter");
				Session.Add("EventArg",this.txtFilterClause.Text);
	
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
				return;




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

		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;

		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{

			//如果选择输入筛选值则返回不执行
			if (ddlFieldMembers.Visible == false)
				return;

						
			// Lists the distinct values of the chosen column, restricted by the same fixed
			// conditions that the list page uses, sorted by that column.
			string theSelectSQL =  "Select distinct 仓储库存_业务主表."+this.ddlField.SelectedItem.Text+"  FROM  仓储库存_业务主表  where  业务编号='7101' and  有无订单='R' and     反冲类型<>'B'  and   (仓储库存_业务主表.状态='OP' or 仓储库存_业务主表.状态='CL')     order by 仓储库存_业务主表."+this.ddlField.SelectedItem.Text;

			DBZenberia myDBZenberia = new DBZenberia();
			myDBZenberia.ExecuteSelectCommand(theSelectSQL,"仓储库存_业务主表");
			DataTable theTable = myDBZenberia.theDataSet.Tables["仓储库存_业务主表"];
			// Cleared first so values from a previously chosen field do not remain in the list.
			this.ddlFieldMembers.Items.Clear();
			System.Web.UI.WebControls.ListItem myListItem;
			for (int i=0;i<theTable.Rows.Count;i++)
			{
				// Index 2 is 状态. Its text shows the labels for OP and CL, while the value keeps
				// the raw code, so the clause compares against the code.
				if (this.ddlField.SelectedIndex!=2)
					myListItem= new System.Web.UI.WebControls.ListItem(theTable.Rows[i][0].ToString(),theTable.Rows[i][0].ToString());
				else
					myListItem= new System.Web.UI.WebControls.ListItem(theTable.Rows[i][0].ToString().Replace("OP","未改库存").Replace("CL","已改库存"),theTable.Rows[i][0].ToString());

				this.ddlFieldMembers.Items.Add(myListItem);
			}
		}

	}
}
