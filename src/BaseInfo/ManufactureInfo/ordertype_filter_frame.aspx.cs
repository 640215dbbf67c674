/*
 * Backs a dialog that builds a WHERE clause for 采购进货_采购类型 one condition at a time. Each btnAdd
 * appends logic, column, operator and quoted value to the text kept in ViewState["FilterClause"];
 * that is the copy the handlers read back, and txtFilterClause only displays it. btnChoose
 * switches the value input between the free text box and ddlFieldMembers, which
 * ddlField_SelectedIndexChanged fills with the field's distinct values. btnOK runs the clause once
 * against the table and, if it executes, hands it back through Session["Event"] and
 * Session["EventArg"].
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace brametra.BaseInfo.ManufactureInfo
{
	/// <summary>
	/// ordertype_filter_frame 的摘要说明。
	/// </summary>
	public class ordertype_filter_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (Session["uid"]==null ||Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.ddlField.SelectedIndexChanged += new System.EventHandler(this.ddlField_SelectedIndexChanged);
			this.ID = "ordertype_filter_frame";
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			//Toolbar按钮单击事件
			if(sender.ToString() == "ToolbarButton - btnCancel")
			{	//退出按钮
				JSUtil.CloseWindow(this);
			}
			else if(sender.ToString() == "ToolbarButton - btnAdd")
			{

				string strValue;
				//创建表达式
				if(txtFilterValue.Visible == true)
					strValue = txtFilterValue.Text.Trim();
				else
					strValue = this.ddlFieldMembers.SelectedItem == null ? "" : this.ddlFieldMembers.SelectedItem.Value;
				if(strValue == "")
				{
					JSUtil.Alert(this,"筛选值不能为空！");
					return ;
				}

				// 默认值 values picked from the dropdown arrive as the bool text "True" or "False",
				// so "False" becomes 0 and anything else becomes 1.
				if(this.ddlField.SelectedItem.Text=="默认值" )
				{
					if(strValue=="False")strValue="0";
					else strValue = "1";
				}

				string s="";
				// 采购类型 and 类型名称 are qualified with the table name; any other field is used exactly
				// as its dropdown text.
				if(this.ddlField.SelectedItem.Text == "采购类型")
				{s ="采购进货_采购类型.采购类型";}
				else if(this.ddlField.SelectedItem.Text == "类型名称")
					s ="采购进货_采购类型.类型名称";
				else
				{
					s=this.ddlField.SelectedItem.Text;
					
				}
				// For 收发类型 the user picks a 类型名称, which is swapped for its 类型编号, the value stored
				// in 采购进货_采购类型; a name with no match is kept as typed.
				if(this.ddlField.SelectedItem.Text=="收发类型")
				{
					SqlCommand sqlCommand1 = new SqlCommand();
					sqlCommand1.Connection = sqlConnection1;
					sqlCommand1.CommandText ="select  类型编号 " 
						+" from 仓储库存_收发类型  " 
						+ "  where  类型名称=@TypeName";
					sqlCommand1.Parameters.Add(new SqlParameter("@TypeName", strValue));
					this.sqlConnection1.Open();
					SqlDataReader sqlDataReader1 = sqlCommand1.ExecuteReader();
					if(sqlDataReader1.Read())
					{
						strValue = sqlDataReader1[0].ToString() ;
					}                	
					sqlDataReader1.Close();
					this.sqlConnection1.Close();
				}

				// Single quotes are doubled so the value stays inside its quotes: O'Neil becomes
				// O''Neil, and with 包含 it becomes %O''Neil%.
				strValue = strValue.Replace("'","''");
				if(this.ddlOperator.SelectedItem.Text == "包含" )
					strValue="%" + strValue + "%";

				// Items[0] is enabled once a condition exists and is disabled again by btnClear.
				if (Toolbar1.Items[0].Enabled == false) 
					Toolbar1.Items[0].Enabled = true;

				// The clause is rebuilt from ViewState, so anything typed directly into
				// txtFilterClause is replaced.
				this.txtFilterClause.Text = Convert.ToString(ViewState["FilterClause"]);
				this.txtFilterClause.Text = this.txtFilterClause.Text
					+ this.ddlLogic.SelectedItem.Value 
					+ s
					+  this.ddlOperator.SelectedItem.Value ;
				this.txtFilterClause.Text = this.txtFilterClause.Text
					+ "'"
					+ strValue	
					+ "' \n";
				ViewState["FilterClause"] = this.txtFilterClause.Text;
				// After the first condition the logic list moves from its first entry to its
				// second, so later conditions are joined by the second entry's value.
				if(ddlLogic.SelectedIndex==0)
					ddlLogic.SelectedIndex=1;	

			}
			else if(sender.ToString()=="ToolbarButton - btnChoose")
			{
				// Items[2] is the button whose caption records which value input is active.
				Microsoft.Web.UI.WebControls.ToolbarButton tTemp = (Microsoft.Web.UI.WebControls.ToolbarButton)Toolbar1.Items[2];
				if(tTemp.Text == "选择")
				{


					tTemp.Text = "编辑";
					tTemp.ImageUrl ="../../images/edit.png";
					txtFilterValue.Visible=false;
					ddlFieldMembers.Visible=true;

					// Visibility is switched first because the handler returns early while
					// ddlFieldMembers is hidden.
					ddlField_SelectedIndexChanged(null,null);
				}
				else
				{
					tTemp.Text = "选择";
					tTemp.ImageUrl ="../../images/choose.png";
					txtFilterValue.Visible=true;
					ddlFieldMembers.Visible=false;

				}
			}
			else if(sender.ToString() == "ToolbarButton - btnClear")
			{	//输入串清零
				this.txtFilterClause.Text = "";
				ViewState["FilterClause"] = "";
				Toolbar1.Items[0].Enabled = false;
				ddlLogic.SelectedIndex=0;
			}
			else if(sender.ToString()=="ToolbarButton - btnOK")
			{
				//验证输入语句的合法性
				this.txtFilterClause.Text = Convert.ToString(ViewState["FilterClause"]);
				// The clause is checked by executing it as a query; on any error the message is
				// shown and the dialog stays open.
				SqlCommand sqlCommand1 = new SqlCommand();
				sqlCommand1.Connection = sqlConnection1;
				sqlCommand1.CommandText =" select *  from "
					+ "  采购进货_采购类型  " 
					+ " where " + this.txtFilterClause.Text;
				this.sqlConnection1.Open();
				SqlDataReader sqlDataReader1;
				try
				{
					sqlDataReader1 = sqlCommand1.ExecuteReader();
				}
				catch(Exception e1)
				{
					JSUtil.Alert(this,"筛选字符串格式错误！" + e1.Message);
					this.sqlConnection1.Close();
					return ;
				}
				sqlDataReader1.Close();
				this.sqlConnection1.Close();
				// Event and EventArg in Session carry the clause out of the dialog, and
				// returnValue tells the opener to submit.
				Session.Add("Event", "Filter");
				Session.Add("EventArg", this.txtFilterClause.Text);
				JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
			}
		}

		/// <summary>
		/// Refills ddlFieldMembers with the distinct values of the chosen field and does nothing
		/// while that dropdown is hidden. For 收发类型 it lists names from 仓储库存_收发类型, which btnAdd
		/// later maps to 类型编号; for any other field the item text is used as the column name.
		/// </summary>
		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(this.ddlFieldMembers.Visible == false)
				return ;

			SqlCommand sqlCommand1 = new SqlCommand();
			sqlCommand1.Connection = sqlConnection1;
			if(this.ddlField.SelectedItem.Text =="收发类型")
			{
				sqlCommand1.CommandText = "select distinct " 
					+ " 类型名称  " 
					+ " from 仓储库存_收发类型 order by 类型名称 ";
			}
			else
				sqlCommand1.CommandText = "select distinct " 
					+ ddlField.SelectedItem.Text
					+ " from "  
					+ "  采购进货_采购类型  " 
					+ " order by " + ddlField.SelectedItem.Text;
			this.sqlConnection1.Open();
			SqlDataReader sqlDataReader1 = sqlCommand1.ExecuteReader();
			ddlFieldMembers.Items.Clear();
			while(sqlDataReader1.Read())
			{
				ddlFieldMembers.Items.Add(sqlDataReader1[0].ToString());
			}
			sqlDataReader1.Close();
			this.sqlConnection1.Close();
		}
	}
}
