/*
 * A login-guarded dialog lets the user build a filter condition by condition from field, operator,
 * logic and value controls, and keeps the growing clause in ViewState across postbacks. Toolbar
 * buttons add, clear, switch the value input between free text and a list of existing field
 * values, cancel, or confirm. Confirming first runs the clause against the table as a check. It
 * then passes the clause back through Session "Event"/"EventArg" and window.returnValue before
 * closing the window.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using System.Data.SqlClient;
using System.Configuration;
using Microsoft.Web.UI.WebControls;

#region 系统内部通用函数
using brametra;
#endregion

namespace brametra.ProductData.FeaturesOption
{
	/// <summary>
	/// optionquery_filter_frame 的摘要说明。
	/// </summary>
	public class optionquery_filter_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		/// <summary>
		/// One connection is shared by both database handlers, and each opens and closes it within
		/// its own call.
		/// </summary>
		private SqlConnection sqlConnection1 = 
		new SqlConnection( ConfigurationSettings.AppSettings["BrametraSqlConnectionString"] );
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Rebuilds the clause box from ViewState on every request; on the first request the
			// entry is null and Convert.ToString yields "".
			txtFilterClause.Text = Convert.ToString(ViewState["FilterClause"]);
			// 在此处放置用户代码以初始化页面
			if( (Session["uid"] == null) || (Session["uid"].ToString()=="") )
			{//帐户为空，未登录，跳转到登录页
				// Requests without a non-empty Session uid go to the login page, and Response.End
				// stops further processing.
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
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

		/// <summary>
		/// Buttons are told apart by the sender's ToString text, so each branch depends on that
		/// exact string.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			//根据各个按钮给出相应操作
			if(sender.ToString() == "ToolbarButton - btnCancel")
			{//返回全部数据查看
				Session.Add("Event", "ShowAll");
				JSUtil.CloseWindow(this);
				JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");
			}
			else if(sender.ToString() == "ToolbarButton - btnAdd")
			{//增加筛选语句
				string one;
				if(txtFilterValue.Visible == true)
				{//筛选值来自文本
					one = txtFilterValue.Text.Trim();
				}
				else
				{//筛选值来自选项
					// With no selected item the value is "", which the next check rejects.
					one = ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;
				}

				if(one == "")
				{//筛选值设置存在错误，跳出
					JSUtil.Alert(this,"筛选值不能为空！");
					return;
				}
				// Only these three field names add a condition; any other field selection falls
				// through and appends nothing.
				if((ddlField.SelectedItem.Text  ==  "选项编号") || 
					(ddlField.SelectedItem.Text  ==  "选项名称") || 
					(ddlField.SelectedItem.Text  ==  "默认关系"))
				{//这三个字段设置
					// Doubling quotes keeps the value inside its quoted literal, e.g. O'Brien
					// becomes 'O''Brien'.
					one = one.Replace("'", "''");//将字符串中字符'替换为'' 

					// The contains operator wraps the value in wildcards, e.g. abc becomes
					// '%abc%'.
					if(ddlOperator.SelectedItem.Text == "包含")
						one = "%" + one + "%";

					// The first toolbar item is enabled once a condition exists; btnClear disables
					// it again.
					if(Toolbar1.Items[0].Enabled == false)
						Toolbar1.Items[0].Enabled = true;

					//逻辑关系
					txtFilterClause.Text += ddlLogic.SelectedItem.Value;
					//字段名称
					txtFilterClause.Text += ddlField.SelectedItem.Text;
					//运算符
					txtFilterClause.Text += ddlOperator.SelectedItem.Value;
					//筛选值
					txtFilterClause.Text += "'" + one + "' \n";
					// Saved so Page_Load restores the clause on the next postback.
					ViewState["FilterClause"] = txtFilterClause.Text;

					// Logic index 0 is used only for the first condition; btnClear resets it.
					if(ddlLogic.SelectedIndex == 0)
						ddlLogic.SelectedIndex = 1;
				}
			}
			else if(sender.ToString() == "ToolbarButton - btnChoose")
			{//切换筛选值方式
				// The value-mode toggle button is expected at toolbar position 2.
				ToolbarButton	chooseBtn =  (ToolbarButton)Toolbar1.Items[2];
				//若选择按钮上文字显示为选择，则点击后要显示选项，反之亦然。
				if(chooseBtn.Text == "选择")
				{//点击时将要显示选项
					chooseBtn.Text = "编辑";
					chooseBtn.ImageUrl="../../images/edit.png";
					txtFilterValue.Visible = false;
					ddlFieldMembers.Visible = true; 
					// Called directly so the list fills for the current field as soon as it
					// becomes visible.
					this.ddlField_SelectedIndexChanged(null,null);
					
				}
				else
				{//点击时将要显示编辑
					chooseBtn.Text = "选择";
					chooseBtn.ImageUrl="../../images/choose.png";
					txtFilterValue.Visible = true;
					ddlFieldMembers.Visible = false;
				}
			}
			else if(sender.ToString() == "ToolbarButton - btnClear")
			{//清除筛选语句
				txtFilterClause.Text = "";
				ViewState["FilterClause"] = "";
				Toolbar1.Items[0].Enabled = false;
				ddlLogic.SelectedIndex = 0;
			}
			else if(sender.ToString() == "ToolbarButton - btnOK")
			{//执行筛选语句

				//先进行筛选语句正确性检测
				SqlCommand	ordercmd = new SqlCommand();
				ordercmd.Connection = this.sqlConnection1;
				ordercmd.CommandText = "SELECT * FROM 特征选项_选项编号 WHERE ";
				sqlConnection1.Open();
				SqlDataReader	reader;
				try
				{
					// An error while rewriting or executing the clause triggers an alert and
					// closes the connection; the reader is only opened, and closed, on success.
					ordercmd.CommandText += DBUtil.ParameterizeFilter(this.txtFilterClause.Text, ordercmd);
					reader = ordercmd.ExecuteReader();
				}
				catch(Exception exp)
				{
					JSUtil.Alert(this, "筛选字符串格式错误！" + exp.Message);
					sqlConnection1.Close();
					return;
				}
				reader.Close();
				sqlConnection1.Close();

				// These Session entries carry the accepted clause to the window that opened this
				// dialog.
				Session.Add("Event","Filter");
				Session.Add("EventArg",txtFilterClause.Text);
				JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
			}
		}

		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{//不同的字段对应着不同的取值
			// Values are loaded only in list mode.
			if(ddlFieldMembers.Visible == false)
				return;
			
			//先查找相应的字段取值
			SqlCommand	ordercmd = new SqlCommand();
			ordercmd.Connection = this.sqlConnection1;
			ordercmd.CommandText = "SELECT distinct " + this.ddlField.SelectedItem.Text + " FROM 特征选项_选项编号 order by " + this.ddlField.SelectedItem.Text ;
			sqlConnection1.Open();
			SqlDataReader	reader = ordercmd.ExecuteReader();
			
			ddlFieldMembers.Items.Clear();
			while (reader.Read())
			{//重复的值不能重复添加
				// A value is skipped when its trimmed text already matches an item's text.
				if(this.ddlFieldMembers.Items.FindByText(reader[0].ToString().Trim()) == null)
					this.ddlFieldMembers.Items.Add(reader[0].ToString());
			}

			reader.Close();
			sqlConnection1.Close();
		}
	}
}
