/*
 * A popup page that builds a filter clause for routing process records one condition at a time,
 * checks it against the database and hands it back to the opener through the session. Each Add
 * appends a connective, field, operator and value to a text box whose text is kept in ViewState
 * and restored on every request. The Choose button swaps free-text value entry for a drop-down
 * that the field-change handler fills from the table's column values. OK runs the clause in a
 * trial query, and only if that succeeds stores it in Session and closes the window.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;



using System.Configuration;
using System.Data.SqlClient;
using DataTransformService;

namespace brametra.ProductData.StandardRouting
{
	public class techedit_filter_frame : System.Web.UI.Page
	{
		/// <summary>
		/// Shared by the OK check and the value lookup, each of which opens and closes it within
		/// its own handler.
		/// </summary>
		private SqlConnection  sqlConnection1 = new   SqlConnection( ConfigurationSettings.AppSettings["BrametraSqlConnectionString"] );
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

			private void Page_Load(object sender, System.EventArgs e)
		{
			// Runs before the click handlers, so Add appends to the clause from earlier requests;
			// a missing ViewState entry becomes an empty string.
			txtFilterClause.Text = Convert.ToString(ViewState["FilterClause"]);
			// Put user code to initialize the page here
			if(Session["uid"]==null||Session["uid"].ToString()=="")
			{
				Response.Redirect(this.Request.ApplicationPath + @"/PleaseLogin.aspx");
				Response.End();
			}
			
		}

        #region Web Form Designer generated code
        override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler( this.Toolbar1_ButtonClick );
			this.ddlField.SelectedIndexChanged += new System.EventHandler( this.ddlField_SelectedIndexChanged );
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		/// <summary>
		/// Buttons are told apart by the sender's string form, so these literals must match
		/// exactly; Items[0] is assumed to be the Clear button and Items[2] the Choose button.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
            //点击取消
			if(sender.ToString()=="ToolbarButton - btnCancel") 
			{				
				JSUtil.CloseWindow(this);
				return;
			}
            //点击添加
			if(sender.ToString()=="ToolbarButton - btnAdd") 
			{
                String FltValue;
                //获得筛选字段的值
                if (txtFilterValue.Visible == true)
                {
                    FltValue = txtFilterValue.Text.Trim();
                }
                else
                {
                    // Yields an empty value when the list has no selection, which the check below
                    // rejects.
                    FltValue = ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;
                }
                //筛选字段的值不能为空
                if (FltValue == "")
                {
                    JSUtil.Alert(this, "筛选字段的值不能为空!");
                    return;
                }
                //当筛选的字段是选择选项，数据库里面的值是0或1
                if (ddlField.SelectedItem.Text == "选择选项")
                {
                    //当筛选字段的值为“True”时
                    if (FltValue.Trim() == "True" || FltValue.Trim() == "true" || FltValue.Trim() == "1" || FltValue.Trim() == "TRUE")
                    {
                        // Only the four listed spellings count as true; any other value, such as
                        // "yes", adds a condition of 0.
                        txtFilterClause.Text += ddlLogic.SelectedItem.Value + " 选择选项=1  \n";
                    }
                    //否则筛选字段的值为“False”
                    else
                    {
                        txtFilterClause.Text += ddlLogic.SelectedItem.Value + " 选择选项=0  \n";
                    }
                    ViewState["FilterClause"] = txtFilterClause.Text;
                    // After the first condition the connective moves off index 0, so later
                    // conditions are joined to earlier ones; Clear sets it back to 0.
                    if (ddlLogic.SelectedIndex == 0)
                    {
                        ddlLogic.SelectedIndex = 1;
                    }
                    return;
                }
                //当筛选的字段是质量控制点，数据库里面的值是0或1
                if (ddlField.SelectedItem.Text == "质量控制点")
                {
                    //当筛选字段的值为“True”时
                    if (FltValue.Trim() == "True" || FltValue.Trim() == "true" || FltValue.Trim() == "1" || FltValue.Trim() == "TRUE")
                    {
                        txtFilterClause.Text += ddlLogic.SelectedItem.Value + " 质量控制点=1  \n";
                    }
                    //否则筛选字段的值为“False”
                    else
                    {
                        txtFilterClause.Text += ddlLogic.SelectedItem.Value + " 质量控制点=0  \n";
                    }
                    ViewState["FilterClause"] = txtFilterClause.Text;
                    if (ddlLogic.SelectedIndex == 0)
                    {
                        ddlLogic.SelectedIndex = 1;
                    }
                    return;
                }
                // A field outside this list and not one of the two flag fields adds nothing, and
                // the click ends with no change.
                if (ddlField.SelectedItem.Text == "工序类型" || ddlField.SelectedItem.Text == "工序号" || ddlField.SelectedItem.Text == "工序名称" || ddlField.SelectedItem.Text == "工序内容" || ddlField.SelectedItem.Text == "相关信息" || ddlField.SelectedItem.Text == "工作中心编号" || ddlField.SelectedItem.Text == "生产设备编号" || ddlField.SelectedItem.Text == "配备人数" || ddlField.SelectedItem.Text == "准备工时" || ddlField.SelectedItem.Text == "单件工时" || ddlField.SelectedItem.Text == "单件机时" || ddlField.SelectedItem.Text == "记数点" || ddlField.SelectedItem.Text == "产品配制" || ddlField.SelectedItem.Text == "备注")
				{
                    //若填写的筛选值中有单引号“”
					FltValue = FltValue.Replace("'","''");
					//如果操作符是包含那么需要在字符串前后加通配符
                    if (ddlOperator.SelectedItem.Text == "包含")
					{
						// Single quotes were doubled just above, so a value like O'Neil becomes
						// %O''Neil% for a contains match.
						FltValue = "%" + FltValue + "%";
					}
					//将工具条中的按钮“清空”设为可用
					if (Toolbar1.Items[0].Enabled == false)
					{
						Toolbar1.Items[0].Enabled = true;
					}
                    // The three selected values are joined with no added spaces, so any spacing
                    // must come from the option values themselves.
                    txtFilterClause.Text += ddlLogic.SelectedItem.Value + ddlField.SelectedItem.Value + ddlOperator.SelectedItem.Value;
                    //数值字段的值不加单引号
                    if (ddlField.SelectedItem.Text == "工序号" || ddlField.SelectedItem.Text == "配备人数" || ddlField.SelectedItem.Text == "准备工时" || ddlField.SelectedItem.Text == "单件工时" || ddlField.SelectedItem.Text == "单件机时")
                    {
                        // Numeric fields are written unquoted; for example, 工序号 with the value 10
                        // appends "10" and a newline.
                        txtFilterClause.Text += FltValue + "\n";
                    }
                    else
                    {
                        txtFilterClause.Text += "'" + FltValue + "' \n";
                    }
                    ViewState["FilterClause"] = txtFilterClause.Text;
                    if (ddlLogic.SelectedIndex == 0)
                    {
                        ddlLogic.SelectedIndex = 1;
                    } 
                    return;
				}
			}

            //点击选择
			if(sender.ToString()=="ToolbarButton - btnChoose") 
			{
				Microsoft.Web.UI.WebControls.ToolbarButton tlbButton;
				// The Choose button's text records which entry mode is active, and each click
				// flips it.
				tlbButton = (Microsoft.Web.UI.WebControls.ToolbarButton)Toolbar1.Items[2];
				
				if(tlbButton.Text=="选择")
				{
                    //将选择值输入栏设为不可见
					tlbButton.Text="编辑";
					tlbButton.ImageUrl="../../images/edit.png";
					txtFilterValue.Visible=false;
					ddlFieldMembers.Visible=true;
					// Called directly to fill the list for the current field, because the handler
					// returns early while the list is hidden.
					ddlField_SelectedIndexChanged(null,null);
				}
				else
				{
                    //将选择值下拉列表设为不可见
					tlbButton.Text="选择";
					tlbButton.ImageUrl="../../images/choose.png";
					txtFilterValue.Visible=true;
					ddlFieldMembers.Visible=false;
				}
				return;
			}
            //点击清空	
			if(sender.ToString()=="ToolbarButton - btnClear") 
			{
				txtFilterClause.Text="";
				// Reset as well, because otherwise Page_Load would restore the old clause on the
				// next request.
				ViewState["FilterClause"] = "";
                //将清空按钮设为不可用
				Toolbar1.Items[0].Enabled=false;
				ddlLogic.SelectedIndex = 0;
				return;
			}

            //点击确定
			if(sender.ToString()=="ToolbarButton - btnOK") 
			{

				SqlCommand cmd = new SqlCommand();
				cmd.Connection = sqlConnection1;
                //检验筛选字符串是否正确
                cmd.CommandText = "select * from 工艺路线_工艺文件  where ";
				sqlConnection1.Open();
				SqlDataReader dr;
				try
				{
					// Any exception from building the clause or running the query is reported as a
					// format error.
					cmd.CommandText += DBUtil.ParameterizeFilter(txtFilterClause.Text, cmd);
					dr = cmd.ExecuteReader();
				}
				catch
				{
                    JSUtil.Alert(this, "筛选字符串格式错误！");
					sqlConnection1.Close();
					return;
				}
				// The rows are never read; the reader only shows that the query executed.
				dr.Close();
				sqlConnection1.Close();
			
				
				//将筛选字符串存入session中
				Session.Add("Event","Filter");
				Session.Add("EventArg",txtFilterClause.Text);
			
				//关闭窗口
				JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
				return;
            }
	    }
		

		/// <summary>
		/// Fills the value drop-down for the selected field; it does nothing while the drop-down is
		/// hidden.
		/// </summary>
		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (ddlFieldMembers.Visible==false)
			{
				return;
			}

            //根据选中的字段，在数据库里找到每个字段相对应的工艺路线的信息或是设置值
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = sqlConnection1;
			// For these two fields the list is filled from every 备注 row, with no de-duplication or
			// ordering.
			if (ddlField.SelectedItem.Text.ToString()=="备注" || ddlField.SelectedItem.Text.ToString()=="工序内容")
			{
				cmd.CommandText = "select  备注  from 工艺路线_工艺文件 ";
			}
			else
			{
                // The display text is used as the column name, bracketed with any ] doubled; for
                // example, a]b becomes [a]]b].
                string fieldName = "[" + ddlField.SelectedItem.Text.Replace("]", "]]") + "]";
                cmd.CommandText = "select distinct " + fieldName + " from 工艺路线_工艺文件 order by " + fieldName;
			}
			
			sqlConnection1.Open();
			SqlDataReader dr= cmd.ExecuteReader();
			
			//将选择值下拉列表清空
			ddlFieldMembers.Items.Clear();

			//将查找到的值添加到选择值下拉列表
			while(dr.Read())
			{
					// Each value is added as its text, and DBNull gives an empty entry.
					ddlFieldMembers.Items.Add( dr[0].ToString());		
			} 
            //关闭sql连接
			dr.Close();
			// The connection is closed here so the next handler can open it again.
			sqlConnection1.Close();
		}
	}
}
