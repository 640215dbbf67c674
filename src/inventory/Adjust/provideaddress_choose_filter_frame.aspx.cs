/*
 * Builds a filter clause over 基础信息_供应商地址 one condition at a time, offering 地址编号 and 地址 as fields.
 * txtFilterClause is rebuilt from ViewState on each request, and btnAdd appends conditions.
 * btnChoose toggles between typing a value and picking one of the field's distinct values. btnOK
 * test-runs the clause before storing it in Session under Event and EventArg and closing. Any
 * restriction in Session["strWhere"] is copied to ViewState on first load and limits which values
 * the member list offers.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;

namespace brametra.inventory.Adjust {
	/// <summary>
	/// provideaddress_choose_filter_frame: 供应商地址选择 (provideaddress_choose_top) 的筛选，开在 provideaddress_choose_filter.aspx 里；
	/// 照客户地址的筛选 (inventory/Views/clientaddress_choose_filter_frame) 写，筛选字符串交给 provideaddress_choose_main。
	/// </summary>
	public class provideaddress_choose_filter_frame : System.Web.UI.Page {
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		
		private void Page_Load(object sender, System.EventArgs e) {
			// Set after posted values load, so hand edits to the clause box are replaced by the
			// last clause btnAdd produced.
			this.txtFilterClause.Text = Convert.ToString(ViewState["FilterClause"]);
			//如果没登录,就跳转到未登录提示页面
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				// Redirect ends the response by default, so the page stops here for a session
				// without uid.
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");	
				Response.End();
			}

			// strWhere is copied once into ViewState so later postbacks keep it. An absent value
			// becomes an empty string, which ddlField_SelectedIndexChanged needs because it calls
			// ToString on it.
			if(! this.Page.IsPostBack)
			{
				//strWhere
				if(Session["strWhere"]!=null)
					this.ViewState["strWhere"] = Session["strWhere"];
				else
					this.ViewState["strWhere"]="";

				ddlLogic.Enabled = false;

				//Field
				string[] itemsField = {"地址编号","地址"};
				for (int i = 0;i <= itemsField.GetUpperBound(0);i++)
				{
					ListItem listItem = new ListItem(itemsField[i],itemsField[i]);
					ddlField.Items.Add(listItem);
				}
			}
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{

			//退出
			if(sender.ToString() == "ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
			}
			//加入(Add)
			if(sender.ToString()=="ToolbarButton - btnAdd")
			{
				//设可添加逻辑运算符
				this.ddlLogic.Enabled =true;

				// The value comes from whichever input is visible; if the member list is showing
				// but empty, the value counts as empty and is refused.
				string strFilterValue;
				if(this.txtFilterValue.Visible)
					strFilterValue = this.txtFilterValue.Text.Trim();
				else
					strFilterValue = this.ddlFieldMembers.SelectedItem == null ? "" : this.ddlFieldMembers.SelectedItem.Value;
				//筛选值不能为空
				if ( strFilterValue == "")
				{
					JSUtil.Alert(this,"筛选值不能为空！");
					return;
				}
				// Quotes are doubled before wrapping, so O'K with 包含 ends up as '%O''K%' in the
				// clause.
				strFilterValue = strFilterValue.Replace("'","''");

				if(this.ddlOperator.SelectedItem.Text=="包含")
					strFilterValue = "%" + strFilterValue + "%";
				//确定能用
				if (! this.Toolbar1.Items[0].Enabled)
					UIUtil.EnableToolbarButton(this.Toolbar1 , "确定" , true);

				//设条件
				this.txtFilterClause.Text +=  this.ddlLogic.SelectedItem.Value + this.ddlField.SelectedItem.Value + this.ddlOperator.SelectedItem.Value;
				// Each condition is the connector, the field Value, the operator Value and the
				// quoted value, ending with a newline. The first condition takes the connector at
				// index 0, after which index 1 is selected.
				this.txtFilterClause.Text +="'" + strFilterValue +"' \n";
				ViewState["FilterClause"] = this.txtFilterClause.Text;
				//加逻辑运算符
				if(this.ddlLogic.SelectedIndex==0)
					this.ddlLogic.SelectedIndex = 1;

				//开关
				if(this.ddlField.SelectedItem.Text=="开关")
				{
					if(strFilterValue !="0" && strFilterValue !="1")
					{
						JSUtil.Alert(this,"筛选值必须为0或1！");
						return;
					}
					if(this.ddlOperator.SelectedItem.Text=="包含")
					{
						JSUtil.Alert(this,"筛选条件不能为“包含”！");
						return;
					}

					if (! this.Toolbar1.Items[0].Enabled)
						UIUtil.EnableToolbarButton(this.Toolbar1 , "确定" , true);
					//设条件
					this.txtFilterClause.Text  +=  this.ddlLogic.SelectedItem.Value + this.ddlField.SelectedItem.Text + this.ddlOperator.SelectedItem.Text;
					this.txtFilterClause.Text  += strFilterValue +" \n";
					ViewState["FilterClause"] = this.txtFilterClause.Text;
					//加逻辑运算符
					if(this.ddlLogic.SelectedIndex==0)
						this.ddlLogic.SelectedIndex = 1;

				}
				return;
			}
			//选择
			if(sender.ToString()=="ToolbarButton - btnChoose")
			{
				Microsoft.Web.UI.WebControls.ToolbarButton btnChoose = (Microsoft.Web.UI.WebControls.ToolbarButton)this.Toolbar1.Items[2];
				if(btnChoose.Text=="选择")
				{
					btnChoose.Text = "编辑";
					btnChoose.ImageUrl="../../images/edit.png";
					this.txtFilterValue.Visible = false;
					this.ddlFieldMembers.Visible = true;
					// Called only after ddlFieldMembers is made visible, since the handler does
					// nothing while it is hidden.
					this.ddlField_SelectedIndexChanged(null,null);
				}
				else
				{
					btnChoose.Text = "选择";
					btnChoose.ImageUrl="../../images/choose.png";
					this.txtFilterValue.Visible = true;
					this.ddlFieldMembers.Visible = false;
				}
				return;
			}
			//清空
			if(sender.ToString()=="ToolbarButton - btnClear")
			{
				this.ddlLogic.SelectedIndex = 0;
				UIUtil.EnableToolbarButton(this.Toolbar1 , "确定" , false);
				this.txtFilterClause.Text = "";
				ViewState["FilterClause"] = "";
				return;
			}
			//确定
			if(sender.ToString() == "ToolbarButton - btnOK")
			{
				// TOP 0 makes the server parse the clause and resolve its columns without
				// returning rows, so a malformed clause or unknown column raises an exception
				// here.
				string strSql = "select  top 0 * from 基础信息_供应商地址  where " + this.txtFilterClause.Text;
				SqlCommand myCommand = new SqlCommand( strSql , this.sqlConnection1);
				sqlConnection1.Open();
				SqlDataReader myReader;
				try
				{
					myReader = myCommand.ExecuteReader();
				}
				catch
				{
					JSUtil.Alert(this,"筛选字符串格式错误！");
					sqlConnection1.Close();
					return;
				}
				myReader.Close();
				sqlConnection1.Close();

				Session.Add("Event","Filter");
				Session.Add("EventArg",txtFilterClause.Text);

				// The opener is given SubmitForm through returnValue, while the clause itself
				// travels in Session.
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);	
			}
		}
		//筛选字段变化时，筛选成员下拉框跟着变换
		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(ddlFieldMembers.Visible==false)
				return;
			// Uses the field's Value as the column name; with an empty strWhere and 地址 selected,
			// this gives Select distinct 地址 FROM 基础信息_供应商地址 order by 地址.
			string strSql = "Select distinct " + this.ddlField.SelectedItem.Value + "  FROM  基础信息_供应商地址";
			if(this.ViewState["strWhere"].ToString()!="")
				strSql += "   where  " + this.ViewState["strWhere"].ToString();
			strSql += " order by " + this.ddlField.SelectedItem.Value;

			// The same table name is passed to ExecuteSelectCommand and used to read the result
			// back from theDataSet.
			DBZenberia db = new DBZenberia();
			db.ExecuteSelectCommand(strSql,"基础信息_供应商地址");
			DataTable dt= db.theDataSet.Tables["基础信息_供应商地址"];
			ddlFieldMembers.Items.Clear();
			for(int i=0;i<dt.Rows.Count;i++)
			{
				ListItem listItem = new ListItem(dt.Rows[i][0].ToString(),dt.Rows[i][0].ToString());
				ddlFieldMembers.Items.Add(listItem);
			}
		}
		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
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
