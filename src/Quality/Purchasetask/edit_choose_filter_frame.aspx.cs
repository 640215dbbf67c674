/*
 * Builds a filter clause for the inspection master table one condition at a time and hands it to
 * the page that opened the dialog. Each Add appends a connector, field, operator and value to
 * txtFilterClause and saves the text in ViewState["FilterClause"]. Page_Load writes that text back
 * on every request. Choose swaps free text entry for a list of the chosen field's distinct values,
 * limited by the Session["strWhere"] condition copied into ViewState on first load. OK runs the
 * clause once as a test query, then leaves it in Session["EventArg"] with Session["Event"] set to
 * "Filter" for the grid page.
 */
namespace brametra.Quality.Purchasetask {
	using System;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;

	/// <summary>
	///		edit_choose_filter_frame 的摘要说明。
	/// </summary>
	public class edit_choose_filter_frame : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		private System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// This runs on every request, postbacks included, so the clause box always shows the
			// last saved clause. On first load ViewState holds nothing, and Convert.ToString turns
			// that null into an empty string.
			txtFilterClause.Text = Convert.ToString(ViewState["FilterClause"]);
			// 在此处放置用户代码以初始化页面
			// 检查session（“uid”）如果没有LOGIN用户在 登入 重新登入 
			if (Session["uid"]==null||Session["uid"].ToString()=="")
			{
		
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				// Response.End stops the request here, so nothing below runs for a user without a
				// session.
				Response.End();
			}
	
			if(!this.Page.IsPostBack)
			{
		
				if(Session["strWhere"]!=null)
					this.ViewState["strWhere"]=Session["strWhere"];
				else
					this.ViewState["strWhere"]="";
			
	
				// The connector list stays disabled until the first condition is added, so a
				// clause cannot start with a connector.
				ddlLogic.Enabled=false;
			}


		}

		#region Web Form Designer generated code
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

		
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			string strFilterValue="";
			
			//判断单击了确定按钮 取消按钮 增加按钮 选择按钮 清除按钮 
			if(sender.ToString()=="ToolbarButton - btnCancel"){//被点击的按钮
				JSUtil.CloseWindow(this);//关闭窗口
				return;
			}
			if(sender.ToString() == "ToolbarButton - btnAdd"){

				 ddlLogic.Enabled=true;//增加按钮点击事件触发时使用的筛选语句部分 只能是后面的增加部分

				// The value comes from the text box in free entry mode, and from the member list
				// once Choose has switched modes.
				if(txtFilterValue.Visible == true){//如果输入文本框可见 则用输入文本框内容
					strFilterValue=txtFilterValue.Text.Trim();
				}
				else if(ddlFieldMembers.SelectedItem != null){
					strFilterValue = ddlFieldMembers.SelectedItem.Value;
				}
				if(strFilterValue == ""){
					JSUtil.Alert(this,"筛选值不能为空！");
					return;
				}
				int intFilterValue;
				// For the line number field the value must parse as an int. For example, "12"
				// passes, but "12a" is refused before anything is appended.
				if(ddlField.SelectedItem.Text == "行号" && !int.TryParse(strFilterValue, out intFilterValue)){
					JSUtil.Alert(this,"筛选值必须为数值！");
					return;
				}
				
				//单引号问题
				strFilterValue = strFilterValue.Replace("'","''");

				//如果是包含操作
				if(ddlOperator.SelectedItem.Text == "包含"){
					// For example, ab becomes %ab%.
					strFilterValue = "%" + strFilterValue + "%";
				}
				
				if(Toolbar1.Items[0].Enabled == false){//Toolbar1是筛选的工具条 Items[0]是确定按钮
					Toolbar1.Items[0].Enabled = true;//如果是没有反映就 筛选工具条上的确定按钮可用
				}
				// Connector, field and operator values are joined with no spaces added, so those
				// item values must carry their own spacing.
				txtFilterClause.Text = txtFilterClause.Text + ddlLogic.SelectedItem.Value +  ddlField.SelectedItem.Value + ddlOperator.SelectedItem.Value;


				//处理strFilterValue有单引号问题  比如输入的 a'a 则过滤语句为  name='a'a'出现进入无限循环出现问题

				//如果字段是字符串类型则加单引号
				if((ddlField.SelectedItem.Text == "检验单号")||
					(ddlField.SelectedItem.Text == "检验日期")||
					(ddlField.SelectedItem.Text == "判定结果")||
					(ddlField.SelectedItem.Text == "状态"))
				{
					//执行语句
					txtFilterClause.Text = txtFilterClause.Text + "'" + strFilterValue + "' \n";
				}
				else if((ddlField.SelectedItem.Text == "行号")||
						(ddlField.SelectedItem.Text == "结果")||
						(ddlField.SelectedItem.Text == "状态")
				){
					// Numeric fields get the value unquoted, padded with spaces and ended with a
					// newline, so each condition sits on its own line.
					txtFilterClause.Text = txtFilterClause.Text + "  " + strFilterValue + "   \n";
				}
				// Saving the clause here lets the restore at the top of Page_Load keep it across
				// the next postback.
				ViewState["FilterClause"] = txtFilterClause.Text;


				if(ddlLogic.SelectedIndex == 0){//使第一个不能为空 第一个总是开始的，则后面的都用and 或者 or
					// After the first condition the connector moves from item 0 to item 1, so the
					// next Add joins its condition with that item's value.
					ddlLogic.SelectedIndex = 1;
				}

				return;
			}
			if(sender.ToString() == "ToolbarButton - btnChoose"){
				
				//获取按钮
				ToolbarButton btnChoose = UIUtil.GetToolbarButtonByID(Toolbar1,"btnChoose");

				if(btnChoose.Text == "选择"){
					btnChoose.Text = "编辑";
					btnChoose.ImageUrl="../../images/edit.png";
					txtFilterValue.Visible = false;
					ddlFieldMembers.Visible = true;

					// The handler is called directly with null arguments to fill the member list
					// for the field already selected. Switching modes raises no change event of
					// its own.
					ddlField_SelectedIndexChanged(null,null);///做一次下拉列表框发生改变事件 删除以选择出现的

				}
				else{
					btnChoose.Text = "选择";
					btnChoose.ImageUrl="../../images/choose.png";
					txtFilterValue.Visible = true;
					ddlFieldMembers.Visible = false;
				}
				return;
			}
			if(sender.ToString() == "ToolbarButton - btnClear"){
		
					txtFilterClause.Text = "";//清除后筛选语句区为空
					ViewState["FilterClause"] = "";
					// OK stays disabled until the next Add enables it again.
					Toolbar1.Items[0].Enabled = false;//筛选工具条上的确定按钮不可用
					ddlLogic.SelectedIndex = 0;//下拉框也回复最初状态
			
				return;
			}
			if(sender.ToString() == "ToolbarButton - btnOK"){
				//判断过滤区域是否为空 为空则弹出对话框 提示 不为空则执行语句
				if(txtFilterClause.Text.Trim()==""){//去掉字符串前面后面的空格 然后判断为空则提示 不为空则执行语句
					JSUtil.Alert(this,"筛选字符串不能为空！");
					return;
				}
				//筛选语句错误处理 select * from where 判断出错语句 并不执行筛选
				string strTestSql = "";

				//将测试sql语句附给临时字符串
				strTestSql = "select * from 质量检验_检验主表 where " + txtFilterClause.Text;
				// The whole clause is tried against the table before it is handed on, so a syntax
				// error shows up here as an exception rather than in the grid page.
				SqlCommand cmdTest = new SqlCommand();
				cmdTest.Connection = sqlConnection1;//设定数据库链接
				cmdTest.CommandText = strTestSql;//定义制定语句字符串
				
				sqlConnection1.Open();//打开数据库连接

				SqlDataReader drTest;//定义执行语句

				//测试执行临时语句 如果出错 则弹出提示对话框 提示检查筛选字符串格式
				try{
					drTest = cmdTest.ExecuteReader();//执行只读语句
				}
				catch(Exception err){
					// The database error text is appended to the message. The connection is closed
					// before returning because the Close calls below are skipped.
					JSUtil.Alert(this,"筛选字符串格式错误！" + err.Message);
					sqlConnection1.Close();
					return;
				}
				// Only success matters here, so the reader is closed without reading any rows.
				drTest.Close();
				sqlConnection1.Close();
	
				//将事件名和事件参数传到父窗体中 并回传一个对话框状态
				Session.Add("Event","Filter");
				// The grid page appends this text after its own where condition when it handles
				// the Filter event.
				Session.Add("EventArg",txtFilterClause.Text);

				// Sets window.returnValue to SubmitForm before closing the window.
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");//回传对话框状态
				JSUtil.CloseWindow(this);//关闭窗体
			}

		}

		/// <summary>
		/// Fills ddlFieldMembers with the sorted distinct values of the selected field, limited by
		/// the stored strWhere condition. It does nothing while the member list is hidden, that is,
		/// in free text mode.
		/// </summary>
		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
	 
			if(ddlFieldMembers.Visible==false){//如果下拉框是不可见的 则系统自动退出此方法
				return;
			}
			string[] strFields = (string[])Session["ShowFields"];


			SqlCommand cmd = new SqlCommand();
			cmd.Connection = sqlConnection1;
			//生成不重复的值
			cmd.CommandText = "SELECT  distinct  质量检验_检验主表." + ddlField.SelectedItem.Text + "";
			cmd.CommandText += "  from  质量检验_检验主表";
		

			//生成语句带条件查询
			if(this.ViewState["strWhere"].ToString() != ""){
				cmd.CommandText = cmd.CommandText + "  where  " + this.ViewState["strWhere"].ToString() ;
			}

			cmd.CommandText = cmd.CommandText + "  order by  质量检验_检验主表." + ddlField.SelectedItem.Text;
			
			//数据库操作
			sqlConnection1.Open();//连接打开
			SqlDataReader dr = cmd.ExecuteReader();//执行读出数据

			//清除冗余
			ddlFieldMembers.Items.Clear();
			while(dr.Read()){
				// Each value becomes both the text and the value of a list item, and Add reads
				// SelectedItem.Value.
				ddlFieldMembers.Items.Add(dr[0].ToString());
				
			}
			dr.Close();//关闭数据库连接
			sqlConnection1.Close();
		}

	}
}
