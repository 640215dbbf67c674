/*
 * Dialog that builds a filter on 工艺路线_模具编号 one term at a time. Each add appends logic, field,
 * operator and quoted value to the FilterClause kept in view state, and shows the result in
 * txtFilterClause. The value comes from free text or, after btnChoose, from a list of the field's
 * existing values. OK test-runs the clause. If it executes, the clause is handed on through
 * Session["Event"] = "Filter" and Session["EventArg"] before the window closes.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Configuration;
using Microsoft.Web.UI.WebControls;

namespace brametra.BaseInfo.EquipmentInfo
{
	/// <summary>
	/// dieid_filter_frame 的摘要说明。
	/// </summary>
	public class dieid_filter_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		/// <summary>
		/// Kept in ViewState so terms accumulate across postbacks; it reads as "" until something
		/// is stored.
		/// </summary>
		private string FilterClause
		{
			get
			{
				object o = ViewState["FilterClause"];
				return o == null ? "" : (string)o;
			}
			set
			{
				ViewState["FilterClause"] = value;
			}
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"] == null || Session["uid"].ToString()=="")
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
			if(sender.ToString() == "ToolbarButton - btnCancel") 
			{
				JSUtil.CloseWindow(this);
				return ;
			}
			if(sender.ToString() == "ToolbarButton - btnAdd") 
			{
				string strValue;
				// Whichever input is visible supplies the value; an empty list counts as an empty
				// value.
				if(txtFilterValue.Visible)
					strValue = txtFilterValue.Text.Trim();
				else
					strValue = ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;
				if( strValue == "")
				{
					JSUtil.Alert(this,"筛选字段的值不能为空!");
					return;
				}
				// Only these four fields produce a term; any other field returns with the clause
				// unchanged.
				if(ddlField.SelectedItem.Text == "模具编号" || ddlField.SelectedItem.Text == "模具名称" ||
					ddlField.SelectedItem.Text == "模具规格" || ddlField.SelectedItem.Text == "备注")
				{
					// Doubling single quotes keeps the value inside one quoted SQL literal. 包含
					// then wraps it in % wildcards, so ab becomes '%ab%'.
					strValue = strValue.Replace("'","''");
					if(ddlOperator.SelectedItem.Text =="包含")
						strValue="%"+strValue+"%";
					if(!Toolbar1.Items[0].Enabled)
						Toolbar1.Items[0].Enabled = true;
					// Each term is logic + field + operator + quoted value + newline. After the
					// first term the logic list moves from index 0 to 1, so later terms get a
					// connector; btnClear sets it back to 0.
					FilterClause =  FilterClause + ddlLogic.SelectedItem.Value + ddlField.SelectedItem.Value +
						ddlOperator.SelectedItem.Value + 
						"'" + strValue + "' \n";
					txtFilterClause.Text = FilterClause;

					if(ddlLogic.SelectedIndex == 0)
						ddlLogic.SelectedIndex = 1;
				}
				
				return ;
			}
			if(sender.ToString() == "ToolbarButton - btnChoose") 
			{
				// The toggle button is found by its position, Items[2], so reordering the toolbar
				// breaks it.
				ToolbarButton tbb = (ToolbarButton)Toolbar1.Items[2];	//非常重要的细节
				if( tbb.Text == "选择" )
				{
					tbb.Text = "编辑";
					tbb.ImageUrl = "../../images/edit.png";
					txtFilterValue.Visible = false;
					ddlFieldMembers.Visible = true;
					// Called directly so the value list is loaded as soon as it becomes visible.
					ddlField_SelectedIndexChanged(null,null);
				}
				else
				{
					tbb.Text = "选择";
					tbb.ImageUrl = "../../images/choose.png";
					txtFilterValue.Visible = true;
					ddlFieldMembers.Visible = false;
				}
				return ;
			}
			if(sender.ToString() == "ToolbarButton - btnClear") 
			{
				txtFilterClause.Text = "";
				FilterClause = "";
				Toolbar1.Items[0].Enabled = false;
				ddlLogic.SelectedIndex = 0 ;
				return ;
			}
			if(sender.ToString() == "ToolbarButton - btnOK") 
			{
				SqlCommand myCommand = new SqlCommand();
				myCommand.Connection = sqlConnection1;
				// The query only checks that the clause runs; no rows are read. An empty clause
				// gives "... where ", which fails and shows the format alert.
				myCommand.CommandText="select * from 工艺路线_模具编号 " + " where " + FilterClause;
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

				// The clause is handed on through the shared session, not through returnValue.
				Session.Add("Event","Filter");
				Session.Add("EventArg",FilterClause);
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
				return ;
			}
		}

		/// <summary>
		/// Does nothing while the free-text box is in use. 备注 values are listed as stored, with
		/// duplicates and no order. Other fields are listed distinct and sorted, with the item text
		/// used as the column name.
		/// </summary>
		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(!ddlFieldMembers.Visible)
				return ;
			SqlCommand myCommand = new SqlCommand();
			myCommand.Connection = sqlConnection1;
			if(ddlField.SelectedItem.Text.ToString()=="备注") 
			{
				myCommand.CommandText="select  备注  from 工艺路线_模具编号 ";
			}
			else 
			{
				myCommand.CommandText="select distinct " + ddlField.SelectedItem.Text +
				" from 工艺路线_模具编号 order by " + ddlField.SelectedItem.Text;
			}
			sqlConnection1.Open();
			SqlDataReader myReader = myCommand.ExecuteReader();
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
