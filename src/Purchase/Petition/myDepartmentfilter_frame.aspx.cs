/*
 * Builds a SQL filter clause for the 基础信息_部门编号 table one condition at a time and hands it back to
 * the window that opened this one. Each Add click appends a line to txtFilterClause. ViewState
 * carries that text across postbacks, because Page_Load copies it back before any toolbar handler
 * runs. OK test-runs the clause and, if it executes, stores it in Session under xEvent and
 * xEventArg and closes the window. Choose swaps free-text entry for a list of the column's
 * existing values, which ddlField_SelectedIndexChanged fills.
 */
namespace brametra.Purchase.Petition
{
	using System;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using System.Configuration;
	using System.Security.Cryptography;
	using Microsoft.Web.UI.WebControls;
	using CrystalDecisions.CrystalReports;
	using CrystalDecisions.CrystalReports.Engine
	;
	using CrystalDecisions.Shared;
	using CrystalDecisions.ReportSource;
	using CrystalDecisions.Web;

	/// <summary>
	/// Summary description for myDepartmentfilter_frame.
	/// </summary>
	public class myDepartmentfilter_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		/// <summary>
		/// One connection per page instance, built from the connection string in the named app
		/// setting; each handler opens it and closes it again before returning on its normal paths.
		/// </summary>
		private SqlConnection sqlConnection1=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Load runs ahead of postback events, so restoring the clause here lets every click
			// see the text that earlier clicks built.
			txtFilterClause.Text=Convert.ToString(ViewState["FilterClause"]);
			// A missing or empty uid sends the user to PleaseLogin.aspx under the application path
			// and ends the response.
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
		}

		
		#region Web 窗体设计器生成的代码
		/// <summary>
		/// Wires the handlers during Init, which comes before Load and before any postback event,
		/// so none of those events is missed.
		/// </summary>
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

		/// <summary>
		/// Dispatches by comparing sender.ToString() with "ToolbarButton - " plus a button ID; if a
		/// button ID in the markup changes, its branch no longer matches.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			String strFilter;
			if (sender.ToString()=="ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
			}
			else if (sender.ToString()=="ToolbarButton - btnAdd")
			{
				// The value comes from whichever input is showing: trimmed text from
				// txtFilterValue, or the selected ddlFieldMembers entry, where no selection counts
				// as empty.
				if (txtFilterValue.Visible){strFilter=txtFilterValue.Text.Trim();}else{strFilter=ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;}
				if (strFilter=="")
				{
					JSUtil.Alert(this , "筛选字段的值不能为空!");	
					return;
				}
				// Only these ddlField display names produce a condition; any other field passes
				// the empty check but adds nothing and shows no message.
				if	(
						ddlField.SelectedItem.Text=="部门编号" || ddlField.SelectedItem.Text=="编码级次"  ||
						ddlField.SelectedItem.Text=="末级标志" || ddlField.SelectedItem.Text=="部门名称"  ||
						ddlField.SelectedItem.Text=="负责人"	  || ddlField.SelectedItem.Text=="电话"	  ||ddlField.SelectedItem.Text=="地址" || ddlField.SelectedItem.Text=="备注"
					)
				{
					// Doubling single quotes keeps the value inside one SQL string literal, so
					// O'Neil is written as 'O''Neil'.
					strFilter=strFilter.Replace("'","''");
					// With the 包含 operator the value is wrapped in % signs, so abc is written as
					// '%abc%'.
					if (ddlOperator.SelectedItem.Text=="包含") { strFilter	="%" + strFilter + "%"; }
					if (Toolbar1.Items[0].Enabled==false){Toolbar1.Items[0].Enabled=true;}
					// A line is the logic Value, then the field Value, then the operator Value,
					// then the quoted value and " \n". Here ddlField's Value is the SQL text,
					// while its Text is the column name that the member list queries.
					txtFilterClause.Text+=ddlLogic.SelectedItem.Value + ddlField.SelectedItem.Value + ddlOperator.SelectedItem.Value;
					txtFilterClause.Text+="'" + strFilter + "' \n";
					ViewState["FilterClause"]=txtFilterClause.Text;
					// After the first condition the logic list moves from its first entry to its
					// second, so later lines start with that entry; Clear moves it back.
					if (ddlLogic.SelectedIndex==0){ddlLogic.SelectedIndex=1;}
				}
				
			}
			else if (sender.ToString()=="ToolbarButton - btnChoose")
			{
				// Toolbar item 2's label doubles as the mode flag: 选择 means free-text entry is
				// showing, and 编辑 means the member list is showing.
				ToolbarButton btn=((ToolbarButton)Toolbar1.Items[2]);
				if (btn.Text =="选择")
				{
					((ToolbarLabel)btn).Text="编辑";
					((ToolbarLabel)btn).ImageUrl="../../images/edit.png";
					txtFilterValue.Visible=false;
					ddlFieldMembers.Visible=true;
					// Entering list mode refills the list at once, because field changes made
					// while the list was hidden returned early without loading anything.
					ddlField_SelectedIndexChanged(null , null);
				}
				else
				{
					((ToolbarLabel)btn).Text="选择";
					((ToolbarLabel)btn).ImageUrl="../../images/choose.png";
					txtFilterValue.Visible=true;
					ddlFieldMembers.Visible=false;
				}
			}
			else if (sender.ToString()=="ToolbarButton - btnClear")
			{
     				// Both the box and ViewState are emptied; if only the box were cleared,
     				// Page_Load would restore the old clause on the next postback.
     				txtFilterClause.Text="";
     				ViewState["FilterClause"]="";
				Toolbar1.Items[0].Enabled=false;
				ddlLogic.SelectedIndex=0;
			}
			else if (sender.ToString()=="ToolbarButton - btnOK")
			{
				SqlCommand sqlCommand1=new SqlCommand();
                        sqlCommand1.Connection=this.sqlConnection1;
                        // The clause follows "where " as built, so with no conditions the query
                        // ends at where, fails, and shows the format alert.
                        sqlCommand1.CommandText="select * from 基础信息_部门编号 where " + txtFilterClause.Text;
                        sqlConnection1.Open();
                        SqlDataReader oReader;
                        try
				{
                            // A trial run only, and no rows are read. A clause that fails to
                            // execute shows an alert, closes the connection and leaves the window
                            // open.
                            oReader = sqlCommand1.ExecuteReader();
				}
				catch
				{
					JSUtil.Alert(this , "筛选字符串格式错误！");
					sqlConnection1.Close();
					return;
				}
				oReader.Close();
                        
				sqlConnection1.Close();

				// Session.Add replaces any earlier value stored under the same key, so the keys
				// now hold this clause.
				Session.Add("xEvent","Filter");
				Session.Add("xEventArg",txtFilterClause.Text);
				// Sets window.returnValue to SubmitForm before closing; Cancel closes without
				// setting it.
				JSUtil.ExecuteBlock(this , "window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
			}
			
		}

		/// <summary>
		/// Lists the values found in the column named by ddlField's display text. It returns at
		/// once while the list is hidden, which is why Choose calls it directly with null
		/// arguments.
		/// </summary>
		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (ddlFieldMembers.Visible==false){return;}
            SqlCommand sqlCommand1=new SqlCommand();
            sqlCommand1.Connection=this.sqlConnection1;
			// For 备注 the query has neither distinct nor order by, so duplicate values appear and
			// rows come in the server's order.
			if (ddlField.SelectedItem.Text.ToString().Trim()=="备注")
			{
                        sqlCommand1.CommandText="select " + ddlField.SelectedItem.Text + " from 基础信息_部门编号";
			}
			else
			{
                        sqlCommand1.CommandText="select distinct " + ddlField.SelectedItem.Text + " from 基础信息_部门编号" + " order by " + ddlField.SelectedItem.Text;
			}
			sqlConnection1.Open();
                  SqlDataReader oReader = sqlCommand1.ExecuteReader();
			
					
                        ddlFieldMembers.Items.Clear();

                        while(oReader.Read())
			{
                              // Only the first column is read; a NULL becomes an empty entry,
                              // since DBNull converts to an empty string.
                              ddlFieldMembers.Items.Add(oReader[0].ToString());
			}
			oReader.Close();
			sqlConnection1.Close();
		}
	}
}
