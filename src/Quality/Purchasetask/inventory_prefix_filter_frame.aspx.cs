/*
 * Builds a WHERE clause over 系统数据_单据编号 one condition at a time from a connector, a field, an
 * operator and a value. The text is kept in ViewState["FilterClause"] and restored into
 * txtFilterClause on every load. btnAdd appends a condition, btnChoose switches the value input
 * between a text box and a list of distinct column values, and btnClear empties the clause. btnOK
 * test-runs the clause and, if it runs, stores it in Session["EventArg"] with Session["Event"] set
 * to "Filter", sets window.returnValue to "SubmitForm" and closes the window.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.Quality.Purchasetask 
{
	public class inventory_prefix_filter_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// The ViewState copy overwrites whatever the text box posted, so only text added
			// through btnAdd survives a postback.
			txtFilterClause.Text = Convert.ToString(ViewState["FilterClause"]);
			if(Session["uid"]==null||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			if(!Page.IsPostBack)
			{
                //禁用逻辑运算符
				ddlLogic.Enabled=false;
                //这个strID是解决不同地方键入所示的域选择不同。
                ViewState["strID"]=Session["SelectIF"];
                //在这里初始化域选择框。
				string[] aryDDLColumns = new string[4];//这边声明了域名字符串数组并赋值。   
                // The item text is also the column name: it is pasted straight into the clause and
                // into the distinct-value query.
                aryDDLColumns[0] = "前缀";
                aryDDLColumns[1] = "当前编号";
                aryDDLColumns[2] = "说明";
                aryDDLColumns[3] = "结束编号";
				for (int i = 0; i <= aryDDLColumns.GetUpperBound(0); i++)
				{
					ListItem li = new ListItem(aryDDLColumns[i],aryDDLColumns[i]);//往域选择框里加内容。
					ddlField.Items.Add(li);
				}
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
			this.ddlField.SelectedIndexChanged += new System.EventHandler(this.ddlField_SelectedIndexChanged);
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			string strInsert = "" ;

			if(sender.ToString() == "ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
				return;
			}//如果按下取消键
 
			if(sender.ToString() == "ToolbarButton - btnAdd")
			{
				ddlLogic.Enabled=true;
                // The value comes from the text box when it is shown, otherwise from the selected
                // list entry; if neither gives text, the add is refused.
                if(txtFilterValue.Visible)
                {
                    strInsert=txtFilterValue.Text.Trim();
                }//以文本框筛选
                else if(ddlFieldMembers.SelectedItem!=null)
                {
                    strInsert= ddlFieldMembers.SelectedItem.Text.ToString();
                }//以下拉框筛选
                if(strInsert =="")
                {
                    JSUtil.Alert(this,"筛选值不能为空！");
                    return;
                }
                int intInsert;
                // The two number columns need an integer value, so "12" passes and "12a" is
                // refused.
                if((ddlField.SelectedItem.Text=="当前编号"||ddlField.SelectedItem.Text=="结束编号") && !int.TryParse(strInsert, out intInsert))
                {
                    JSUtil.Alert(this,"筛选值必须为数值！");
                    return;
                }
                // Single quotes are doubled so the value stays one SQL literal, for example a'b
                // becomes a''b.
                strInsert=strInsert.Replace("'","''");
                if(ddlOperator.SelectedItem.Text=="包含")
                {
                    // With 包含 the value is wrapped in %, so "01" becomes "%01%"; the operator text
                    // itself comes from the list item's value.
                    strInsert="%"+strInsert+"%";
                }//如果上一级的选择框选择了“包含”条件，加上百分号来进行局部字符查找。
				if(!Toolbar1.Items[0].Enabled)
				{
					Toolbar1.Items[0].Enabled = true;//允许使用清除按钮
				}//使清除按钮允许使用
                // A condition is the connector value, the field name, the operator value and the
                // literal, in that order. For example, with an empty first connector, field 前缀, an
                // operator whose value is = and the value AB, the clause gains 前缀='AB' and a
                // newline.
                txtFilterClause.Text += ddlLogic.SelectedItem.Value+ddlField.SelectedItem.Text+ddlOperator.SelectedItem.Value;
                if(ddlField.SelectedItem.Text=="前缀"||ddlField.SelectedItem.Text=="说明")
                {
                    txtFilterClause.Text += "'"+strInsert+"' \n";
                }//加上引号
                else if( ddlField.SelectedItem.Text=="当前编号"||ddlField.SelectedItem.Text=="结束编号")
                {
                    // Number columns take the value unquoted, padded with spaces.
                    txtFilterClause.Text +=  "  "+ strInsert  +  "   \n";
                }//数值型无需加上引号
                ViewState["FilterClause"] = txtFilterClause.Text;
                //以上是用下拉框选择器选择的内容，并且这些已经被转成字符串，在这是将这些字符串相加做sql筛选条件
         
				if(ddlLogic.SelectedIndex==0)
				{
					ddlLogic.SelectedIndex=1;
				}//如果逻辑运算符为空，第二次选择自动为“OR”
				return;
			}
            //以上段落是对筛选条件中"增加条件"按钮的描述与初值处理。
            
            //以下段落是对筛选条件中“选择与录入值相转换”的按钮的描述和初值确定。
			if(sender.ToString()=="ToolbarButton - btnChoose")
			{
				// The toggle depends on this button sitting at index 2 and on its caption: 选择
				// switches to the list and fills it, and 编辑 switches back to the text box.
				ToolbarButton objToolbarButton = (ToolbarButton)Toolbar1.Items[2];
                if(objToolbarButton.Text =="选择")
                {
                    objToolbarButton.Text = "编辑";
                    objToolbarButton.ImageUrl = "../../images/edit.png";
                    txtFilterValue.Visible=false;
                    ddlFieldMembers.Visible=true;
                    // Called directly because the list is only filled while it is visible, and it
                    // has just become visible.
                    ddlField_SelectedIndexChanged(null,null);

                }//被点击一次则使筛选值输入为下拉列表
                else
                {
                    objToolbarButton.Text = "选择";
                    objToolbarButton.ImageUrl = "../../images/choose.png"; 
                    txtFilterValue.Visible=true;
                    ddlFieldMembers.Visible=false;
                }//使筛选值输入点击为按条件选择，文本编辑框

				return;
			}

            //以上是对筛选条件中“选择与录入值相转换”的按钮的描述和初值确定。
            if(sender.ToString() == "ToolbarButton - btnClear")
			{
                //这时将文本编辑框、条件逻辑运算符清空。
				ddlLogic.SelectedIndex=0;
                ddlLogic.Enabled=false;
                UIUtil.EnableToolbarButton(Toolbar1,"确定",false);//设置按钮不能用
				txtFilterClause.Text = "";
				ViewState["FilterClause"] = "";
                return;
			}//按下清除键


            if(sender.ToString() == "ToolbarButton - btnOK")
			{
				SqlCommand sqlCmd = new SqlCommand();
				sqlCmd.Connection = sqlConnection1;
				// top 0 runs the clause without returning rows, so a malformed clause shows up as
				// an exception here before it is handed back.
				sqlCmd.CommandText="select top 0 * from 系统数据_单据编号 where "+txtFilterClause.Text;
				sqlConnection1.Open();
				SqlDataReader dr;
				try
				{
					dr = sqlCmd.ExecuteReader();	
				}
				catch
				{ 
					JSUtil.Alert(this,"筛选字符串格式错误！");
					sqlConnection1.Close();
					return;
				}
				dr.Close();
				sqlConnection1.Close();
				
				// The caller gets the clause through these session keys, and the returnValue
				// "SubmitForm" set below.
				Session.Add("Event","Filter");	
				Session.Add("EventArg",txtFilterClause.Text);
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
				return;
			}
		}

		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// While the text box is the input, no query runs.
			if(!ddlFieldMembers.Visible)
				return;
            // For field 说明 with an empty strID, this builds Select distinct 说明 from 系统数据_单据编号
            // order by 说明; a non-empty strID is added as the WHERE clause.
            string strSql="Select distinct "+ddlField.SelectedItem.Value+" from 系统数据_单据编号  "
                +(ViewState["strID"].ToString()==""?"":"  where "+ViewState["strID"].ToString())+" order by "+ddlField.SelectedItem.Value;
			DBZenberia dbhx = new DBZenberia();
			dbhx.ExecuteSelectCommand(strSql, "系统数据_单据编号");
			DataTable dtCustomer=dbhx.theDataSet.Tables["系统数据_单据编号"];
			ddlFieldMembers.Items.Clear(); 
			// The list is rebuilt from the first column of each row, which serves as both text and
			// value.
			for (int i = 0; i < dtCustomer.Rows.Count; i++)
			{
				ListItem li = new ListItem(dtCustomer.Rows[i][0].ToString(),dtCustomer.Rows[i][0].ToString());
				ddlFieldMembers.Items.Add(li);
			}//给域名为"前缀","说明","当前编号","结束编号"的筛选文本框添加下拉菜单。
		}//当使用"域名"做筛选之后，事件发生。
	}
}
