/*
 * Builds a filter clause for the 特征选项_选项关系 table in a dialog and hands it back to the calling
 * page. Each add appends one line to the clause from the logic, field and operator lists and a
 * value; the value comes from a text box or, in choose mode, from a list of the field's stored
 * values. The clause lives in ViewState across postbacks. OK test-runs it through
 * DBUtil.ParameterizeFilter and, if it executes, leaves Event "Filter" and the clause in Session
 * before closing.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Configuration;

namespace brametra.ProductData.FeaturesOption
{
	/// <summary>
	/// define_filter_frame 的摘要说明。
	/// </summary>
	public class define_filter_frame : System.Web.UI.Page
	{

		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;

		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		/// <summary>
		/// One connection serves both the value-list query and the test run on OK; each opens and
		/// closes it around its own reader.
		/// </summary>
		private SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void Page_Load(object sender, System.EventArgs e)
		{
           // Runs on every load, so the text box always shows the saved clause and any typing in
           // it is replaced; on the first load ViewState is null and Convert.ToString gives "".
           txtFilterClause.Text = Convert.ToString(ViewState["FilterClause"]);
           if (Session["uid"]==null||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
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
			// Buttons are told apart by their ToString form, "ToolbarButton - " followed by the
			// button id.
			if(sender.ToString()=="ToolbarButton - btnCancel")//取消
			{
				// Cancel asks the opener to show all rows instead of a filtered set.
				Session.Add("Event","ShowAll");
				JSUtil.CloseWindow(this);
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
			}
			else if(sender.ToString()=="ToolbarButton - btnAdd")//加入
			{
				string strValueTemp;
				if(txtFilterValue.Visible)
				{
					strValueTemp = txtFilterValue.Text.Trim();
				}
				else
				{
					// For the 选项关系 field the list shows True or False and these are stored as 1 or
					// 0; any other item gives "", which the empty check below rejects.
					if (this.ddlField.SelectedItem.Text.Trim() == "选项关系" )
					{
						if (this.ddlFieldMembers.SelectedItem.Text == "True")
						{
							strValueTemp = "1";
						}
						else if(this.ddlFieldMembers.SelectedItem.Text == "False")
						{
							strValueTemp = "0";
						}
						else
						{
							strValueTemp ="";
						}
					}
					else
					{
						// SelectedItem is null when the field has no stored values, which also
						// ends in the empty-value alert.
						strValueTemp = ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;
					}
				}
				if(strValueTemp=="")
				{
					JSUtil.Alert(this,"筛选值不能为空！");
					return;
				}
				// Only these three field texts are appended; for any other field the click does
				// nothing.
				if (this.ddlField.SelectedItem.Text == "选中选项" || this.ddlField.SelectedItem.Text == "相关选项"||this.ddlField.SelectedItem.Text == "选项关系")
				{
					// Doubling single quotes keeps the value inside the quotes added on the next
					// lines.
					strValueTemp = strValueTemp.Replace("'","''");
					if(ddlOperator.SelectedItem.Text=="包含")
					{
						strValueTemp = "%" + strValueTemp + "%";
					}
					//修改ToolBar按钮状态
					if(Toolbar1.Items[0].Enabled==false)
					{
						Toolbar1.Items[0].Enabled=true;
					}
                            
					// Line layout: logic value, field text, operator value, then the quoted value,
					// a space and a newline; with field 选中选项, value 01 and 包含 chosen, the value
					// part reads '%01%'.
					txtFilterClause.Text = txtFilterClause.Text + ddlLogic.SelectedItem.Value+ddlField.SelectedItem.Text + ddlOperator.SelectedItem.Value;
					txtFilterClause.Text = txtFilterClause.Text  + "'"+ strValueTemp + "'" +" \n" ;
					ViewState["FilterClause"] = txtFilterClause.Text;
					//加入逻辑后Index自动为"and"
					if(ddlLogic.SelectedIndex==0)
					{
						// After the first term the logic list leaves index 0, so later terms start
						// with a connector.
						ddlLogic.SelectedIndex=1;
					}
				}
			}
			else if(sender.ToString()=="ToolbarButton - btnChoose")//选择
			{
				// Items[2] is the choose/edit toggle; its text shows which input is active.
				Microsoft.Web.UI.WebControls.ToolbarButton btC = (Microsoft.Web.UI.WebControls.ToolbarButton)Toolbar1.Items[2];
				if(btC.Text=="选择")
				{
					btC.Text="编辑";   
					btC.ImageUrl="../../images/edit.png";
					this.txtFilterValue.Visible=false;
					this.ddlFieldMembers.Visible=true;
					// Called directly to fill the value list for the field already selected.
					ddlField_SelectedIndexChanged(null,null);
				}
				else
				{
					btC.Text="选择";   
					btC.ImageUrl="../../images/choose.png";
					this.txtFilterValue.Visible=true;
					this.ddlFieldMembers.Visible=false;
				}
			}
			else if(sender.ToString()=="ToolbarButton - btnClear")//清除
			{
				txtFilterClause.Text = "";
				ViewState["FilterClause"] = "";
				Toolbar1.Items[0].Enabled=false;
				//加入逻辑后Index自动为"and"
				ddlLogic.SelectedIndex=0;
			}
			else if(sender.ToString()=="ToolbarButton - btnOK")//确定
			{	
				SqlCommand SComm = new SqlCommand();

				SComm.Connection = this.sqlConnection1;

				// The test query puts the whole clause after WHERE, so an empty clause fails here
				// and is reported as a format error.
				SComm.CommandText = "select * from 特征选项_选项关系 where ";

				this.sqlConnection1.Open();
				SqlDataReader dreader;
				try
				{
					SComm.CommandText += DBUtil.ParameterizeFilter(txtFilterClause.Text, SComm);
					dreader =  SComm.ExecuteReader();  
				}
				catch(Exception er)
				{
					// On failure the dialog stays open and Session is not changed.
					JSUtil.Alert(this,"筛选字符串格式错误！" + er.Message);
					this.sqlConnection1.Close();
					return;
				}
				dreader.Close();
				this.sqlConnection1.Close();
	

				Session.Add("Event","Filter");
				Session.Add("EventArg",txtFilterClause.Text);
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
			}

		}

		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
         
			//浏览模式的集合选择错误。
			if(ddlFieldMembers.Visible==false)
			{
				// In text mode the value list is hidden, so no query is run.
				return;
			}

			SqlCommand SComm = new SqlCommand();

			SComm.CommandText = "select "+ddlField.SelectedItem.Text+" from 特征选项_选项关系 order by " + ddlField.SelectedItem.Text;
			SComm.Connection = this.sqlConnection1;

			this.sqlConnection1.Open();
			SqlDataReader dreader = SComm.ExecuteReader(); 

		

			//对比筛选项，特征选项是否包含筛选条件，如果已经包含了此条件则筛选条件不再显示
			ddlFieldMembers.Items.Clear();

			while(dreader.Read())
			{
				// Duplicates are skipped by trimmed text, so the list holds each distinct value
				// once, in the query's order.
				if(ddlFieldMembers.Items.FindByText(dreader[0].ToString().Trim())==null)
				{
					ddlFieldMembers.Items.Add(dreader[0].ToString());
				}
			}
			dreader.Close();
			this.sqlConnection1.Close();

		}
	}
}		
