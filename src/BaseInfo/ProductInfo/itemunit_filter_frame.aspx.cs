/*
 * Lets a logged-in user build a filter clause over the item unit table in a popup window and hand
 * it back to the opening page. Each added condition is appended to ViewState["FilterClause"] and
 * mirrored in txtFilterClause, so the clause survives postbacks. The OK button runs the clause
 * against the table to check that it parses, then passes it on through the session keys "Event"
 * and "EventArg" and sets window.returnValue. A choose mode swaps the free-text box for a list of
 * the field's distinct stored values.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Data.OleDb;
using Microsoft.Web.UI.WebControls;

namespace brametra.BaseInfo.ProductInfo
{
	/// <summary>
	/// itemunit_filter_frame 的摘要说明。
	/// </summary>
	public class itemunit_filter_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		/// <summary>
		/// One connection is shared by the handlers, and each handler opens and closes it within a
		/// single call.
		/// </summary>
		private SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void Page_Load(object sender, System.EventArgs e)
		{
			// A missing or empty "uid" counts as not logged in, so the page redirects to the login
			// page and stops.
			if(Session["uid"]==null || Session["uid"].ToString()=="")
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器 
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.ddlField.SelectedIndexChanged += new System.EventHandler(this.ddlField_SelectedIndexChanged);
			this.ID = "itemunit_filter_frame";
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
		
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Handlers tell the buttons apart by the string form of the sender.
			if(sender.ToString()=="ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
				return;
			}

			if(sender.ToString()=="ToolbarButton - btnAdd")
			{
				string l_str1;
				if(txtFilterValue.Visible)
					l_str1=txtFilterValue.Text.Trim();
				else
					l_str1=ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;
				
				// An empty value is rejected with a message and no condition is appended.
				if(l_str1=="")
				{
					JSUtil.Alert(this,new ZenberiaDataBase().Info(1511));
					return;
				}
				
				// Conditions are appended only when this one field is selected; any other field
				// adds nothing.
				if(ddlField.SelectedItem.Text=="物料单位")
				{

					// Single quotes are doubled so the value stays inside its quoted literal.
					l_str1=l_str1.Replace("'","''");
					//处理操作符
					if(ddlOperator.SelectedItem.Text=="包含")
					{
						// With the containment operator, the value gets % wildcards, so abc
						// becomes '%abc%'.
						l_str1="%" + l_str1 + "%";
					}
					
					if(Toolbar1.Items[0].Enabled==false)
						Toolbar1.Items[0].Enabled=true;
			
					string l_clause=(ViewState["FilterClause"]==null) ? "" : ViewState["FilterClause"].ToString();
					l_clause+=ddlLogic.SelectedItem.Value + ddlField.SelectedItem.Text + ddlOperator.SelectedItem.Value;
					l_clause+="'" + l_str1 + "' \n";
					ViewState["FilterClause"]=l_clause;
					txtFilterClause.Text=l_clause;

					// After the first condition, the logic list moves off index 0 so later
					// conditions get a connective; Clear sets it back to 0.
					if(ddlLogic.SelectedIndex==0)
					{
						ddlLogic.SelectedIndex=1;
					}
						
				}
				return;
			}
			
			if(sender.ToString()=="ToolbarButton - btnChoose")
			{
				ToolbarButton tbBtnChoose=(ToolbarButton)Toolbar1.Items[2];
				
				if(((ToolbarLabel)tbBtnChoose).Text=="选择")
				{
					((ToolbarLabel)tbBtnChoose).Text="编辑";
					((ToolbarLabel)tbBtnChoose).ImageUrl=@"../../images/edit.png";
					txtFilterValue.Visible=false;
					ddlFieldMembers.Visible=true;
					// Calling this handler here fills the now-visible list, because it returns
					// early while the list is hidden.
					ddlField_SelectedIndexChanged(null,null);
				}
				else
				{
					((ToolbarLabel)tbBtnChoose).Text="选择";
					((ToolbarLabel)tbBtnChoose).ImageUrl=@"../../images/choose.png";
					txtFilterValue.Visible=true;
					ddlFieldMembers.Visible=false;
				}
				return;
			}
						
			if(sender.ToString()=="ToolbarButton - btnClear")
			{
				txtFilterClause.Text="";
				ViewState.Remove("FilterClause");
				// With no clause, the first toolbar item is disabled again until a condition is
				// added.
				Toolbar1.Items[0].Enabled=false;
				ddlLogic.SelectedIndex=0;	
				return;
			}

			if(sender.ToString()=="ToolbarButton - btnOK")
			{
				SqlCommand sqlComm=new SqlCommand();
				sqlComm.Connection=sqlConnection1;
				string l_filter=(ViewState["FilterClause"]==null) ? "" : ViewState["FilterClause"].ToString();
				sqlComm.CommandText="select * from 物料档案_物料单位 where ";
				
				sqlConnection1.Open();
				SqlDataReader dr;
				
				try
				{
					// The query runs only to check the clause. Any error from parameterizing or
					// executing shows the message and aborts, and the clause is not returned.
					sqlComm.CommandText+=DBUtil.ParameterizeFilter(l_filter,sqlComm);
					dr=sqlComm.ExecuteReader();
				}
				catch(Exception ex)
				{
					JSUtil.Alert(this,"筛选字符串格式错误！" + ex.Message);
					sqlConnection1.Close();
					return;
				}
				
				dr.Close();
				sqlConnection1.Close();

				Session.Add("Event","Filter");
				Session.Add("EventArg",l_filter);
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
				return;
			}
		}

		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(ddlFieldMembers.Visible==false)
				return;

			SqlCommand sqlComm=new SqlCommand();
			sqlComm.Connection=sqlConnection1;
			// The list is rebuilt from the distinct values of the selected column, in sorted
			// order.
			sqlComm.CommandText="select distinct " + ddlField.SelectedItem.Text + " from 物料档案_物料单位 order by " + ddlField.SelectedItem.Text;
			
			sqlConnection1.Open();
			
			SqlDataReader dr=sqlComm.ExecuteReader();
			ddlFieldMembers.Items.Clear();
			while(dr.Read())
			{
				ddlFieldMembers.Items.Add(dr[0].ToString());
			}
			dr.Close();
			sqlConnection1.Close();

			return;

		}
		

	}
}
