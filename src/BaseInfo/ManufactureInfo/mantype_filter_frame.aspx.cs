/*
 * Builds a filter clause for the 生产控制_生产类型 table in a popup window. Each add step appends one
 * condition line to a text box and copies the text into ViewState, and Page_Load restores it from
 * there. The value is typed in, or picked from a list of distinct column values that
 * ddlField_SelectedIndexChanged loads. OK test-runs the clause against the table, then hands it to
 * the opener through Session and window.returnValue.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Microsoft.Web.UI.WebControls;

namespace brametra.BaseInfo.ManufactureInfo
{
	/// <summary>
	/// mantype_filter_frame 的摘要说明。
	/// </summary>
	public class mantype_filter_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		protected SqlConnection sqlConnection1 = 
			new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Runs on every request, so the text box always shows the clause last stored by add or
			// clear.
			txtFilterClause.Text=Convert.ToString(ViewState["FilterClause"]);
			// 在此处放置用户代码以初始化页面
			if (Session["uid"]==null || Session["uid"].ToString() == "")
			{
				// Requests whose session has no uid are redirected, and Response.End stops the
				// rest of the page.
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
		}

		#region Web Form 设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		设计器支持所需的方法 - 不要使用代码编辑器
		///		修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.ddlField.SelectedIndexChanged += new System.EventHandler(this.ddlField_SelectedIndexChanged);
			this.ID = "mantype_filter_frame";
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the text of the sender's ToString, so these checks depend
			// on the button IDs.
			if (sender.ToString()=="ToolbarButton - btnCancel")  //退出界面
			{
				JSUtil.CloseWindow(this);
				return;
			}
			if (sender.ToString() == "ToolbarButton - btnAdd")
			{
				#region 增加筛选
				string s;
				// The value comes from whichever input is visible; btnChoose switches between
				// them.
				if (txtFilterValue.Visible) 
					s = txtFilterValue.Text.Trim();
				else
					s = ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;

				if (s=="") 
				{ 
					JSUtil.Alert(this, "筛选值不能为空！");
					return;
				}

				// For 默认值, "False" becomes "0" and any other value becomes "1", so "True" gives
				// "1".
				if (ddlField.SelectedItem.Text=="默认值")
				{
					if (s =="False")
						s="0";
					else
						s="1";
				}

				string s2 = null;

				// Two fields are prefixed with the table name; any other field uses its display
				// text as the column.
				if (ddlField.SelectedItem.Text == "类型编号")
				{
					s2="生产控制_生产类型.类型编号";
				}
				else 
				if (ddlField.SelectedItem.Text == "类型名称")
				{
					s2="生产控制_生产类型.类型名称";
				}
				else
				{
					s2="" + ddlField.SelectedItem.Text + "";
				}

				
				// For 收发类型 the chosen name is swapped for its 类型编号. If no row matches, s keeps the
				// name.
				if (ddlField.SelectedItem.Text=="收发类型")
				{

					SqlCommand myCommand1 = new SqlCommand();
					myCommand1.Connection = sqlConnection1;
					myCommand1.CommandText = "select  类型编号  from 仓储库存_收发类型  where  类型名称=@DispatchName";
					myCommand1.Parameters.Add(new SqlParameter("@DispatchName", s));
				
					sqlConnection1.Open();


					SqlDataReader myReader = myCommand1.ExecuteReader();
					if (myReader.Read())
						s=myReader[0].ToString();

					myReader.Close();
					sqlConnection1.Close();
				}

				//一个bug.后来修改：加入"%"
				s = s.Replace("'","''");
				// For 包含 the value is wrapped in %, so "ab" becomes "%ab%".
				if(ddlOperator.SelectedItem.Text == "包含")
				{
					s="%"+s+"%";
				}

				// The first toolbar item is enabled once a condition exists; btnClear disables it
				// again.
				if (!Toolbar1.Items[0].Enabled)
					Toolbar1.Items[0].Enabled = true;
				// A line is logic value, column, operator value, then the quoted value and a
				// newline, e.g. 生产控制_生产类型.类型名称 … '%ab%'.
				txtFilterClause.Text+=ddlLogic.SelectedItem.Value + s2 + ddlOperator.SelectedItem.Value;
				txtFilterClause.Text+="'" + s + "' \n";
				ViewState["FilterClause"]=txtFilterClause.Text;
				// Index 0 serves only the first condition; later ones move to index 1.
				if (ddlLogic.SelectedIndex==0) ddlLogic.SelectedIndex = 1;
				#endregion
				return;
			}
			if (sender.ToString()=="ToolbarButton - btnChoose")
			{
				// The third toolbar item is the choose/edit toggle, and its label text records the
				// current mode.
				ToolbarButton btn = (ToolbarButton)Toolbar1.Items[2];
				if (((ToolbarLabel)btn).Text == "选择")
				{
					((ToolbarLabel)btn).Text = "编辑";
					((ToolbarLabel)btn).ImageUrl = "../../images/edit.png";
					txtFilterValue.Visible=false;
					ddlFieldMembers.Visible=true;					
					// Fills the member list for the current field straight away, since no change
					// event has fired.
					ddlField_SelectedIndexChanged(null,null);
				}		
				else
				{
					((ToolbarLabel)btn).Text = "选择";
					((ToolbarLabel)btn).ImageUrl = "../../images/choose.png";
					txtFilterValue.Visible=true;
					ddlFieldMembers.Visible=false;
				}
				return;
			}
			if (sender.ToString()=="ToolbarButton - btnClear")
			{
				// Clears the text and ViewState, and resets the logic list so the next condition
				// starts fresh.
				txtFilterClause.Text = "";
				ViewState["FilterClause"]="";
				Toolbar1.Items[0].Enabled = false;
				ddlLogic.SelectedIndex = 0;
				return;
			}
			if (sender.ToString() == "ToolbarButton - btnOK")
			{//执行筛选
				//判断格式是否正确
				SqlCommand myCommand1 = new SqlCommand();
				myCommand1.Connection = sqlConnection1;
				// Runs the clause against the table only to test it; any exception is reported as
				// a format error.
				myCommand1.CommandText = "select * from  生产控制_生产类型  where "; 
				sqlConnection1.Open();
				SqlDataReader myReader;
				try 
				{
					myCommand1.CommandText+=DBUtil.ParameterizeFilter(txtFilterClause.Text,myCommand1);
					myReader = myCommand1.ExecuteReader();
				}
				catch (Exception ex)
				{
					JSUtil.Alert(this, "筛选字符串格式错误！" + ex.Message);
					sqlConnection1.Close();
					return;
				}
				myReader.Close();
				sqlConnection1.Close();
				
				// The opener reads Event and EventArg from Session, and the return value tells it
				// to submit.
				Session.Add("Event","Filter");
				Session.Add("EventArg",txtFilterClause.Text);
				JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
			}		
		}

		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The member list is loaded only while it is visible.
			if (!ddlFieldMembers.Visible) return;

			SqlCommand myCommand1 = new SqlCommand();
			myCommand1.Connection = sqlConnection1;	
			

			if (ddlField.SelectedItem.Text == "收发类型")
			{
					
				// Lists names because the add step turns a chosen name into its 类型编号.
				myCommand1.CommandText="select distinct 类型名称  from 仓储库存_收发类型 order by 类型名称 ";
			}

			else
			{

				myCommand1.CommandText="select distinct " + ddlField.SelectedItem.Text 
										+ " from  生产控制_生产类型 order by " + ddlField.SelectedItem.Text;
			}
			sqlConnection1.Open();
			SqlDataReader myReader = myCommand1.ExecuteReader();
			// Items are cleared first, so switching fields replaces the list rather than adding to
			// it.
			ddlFieldMembers.Items.Clear();
			while (myReader.Read())
			{
				ddlFieldMembers.Items.Add(myReader[0].ToString());
			}
			myReader.Close();
			sqlConnection1.Close();

		}
	}
}
