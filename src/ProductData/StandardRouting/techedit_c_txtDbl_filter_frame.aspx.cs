/*
 * Serves a filter dialog that builds a filter clause one condition at a time in txtFilterClause
 * and keeps it in ViewState so it survives postbacks. Each value comes either from the free-text
 * box or from ddlFieldMembers, which ddlField_SelectedIndexChanged fills with the distinct values
 * of the chosen column. The OK button test-runs the clause through DBUtil.ParameterizeFilter
 * against the table, then hands it to the caller through Session["xEvent"]="Filter" and
 * Session["xEventArg"]. Every handler that touches sqlConnection1 opens it and closes it within
 * the same call.
 */
using System;

namespace brametra.ProductData.StandardRouting
{
	/// <summary>
	/// techedit_c_txtDbl_filter_frame 的摘要说明。
	/// </summary>
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using Microsoft.Web.UI.WebControls;
	using System.Configuration;

	public class techedit_c_txtDbl_filter_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		private SqlConnection sqlConnection1 =new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// The clause is restored from ViewState on every load, before the login check;
			// Convert.ToString turns a missing entry into "", so the first request shows an empty
			// box.
			txtFilterClause.Text=Convert.ToString(ViewState["FilterClause"]);
			//在此处放置用户代码以初始化页面
			if(Session["uid"]==null || Session["uid"].ToString()=="")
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
			this.Load += new System.EventHandler(this.Page_Load);
			this.ddlField.SelectedIndexChanged+=new EventHandler(ddlField_SelectedIndexChanged);
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			
		// The toolbar button is recognised by the text of sender.ToString(); a button whose text
		// matches none of the branches does nothing.
		if(sender.ToString()=="ToolbarButton - btnCancel")  //取消
			{
			 	JSUtil.CloseWindow(this);
				return;
			}
			else if(sender.ToString()=="ToolbarButton - btnAdd")     //添加
			{
				string strP;
				// The Choose toggle decides where the value comes from: the text box when it is
				// visible, otherwise the selected dropdown member, where no selection counts as
				// empty.
				if(this.txtFilterValue.Visible)
				{
					strP=this.txtFilterValue.Text.Trim();

					
				}
				else
				{
					strP=this.ddlFieldMembers.SelectedItem == null ? "" : this.ddlFieldMembers.SelectedItem.Value;

				}
				if(strP=="")
				{
				 	JSUtil.Alert(this,"筛选字段的值不能为空!");
					return ;
				}
	
				// Only the four captions listed here produce a condition; any other field returns
				// without changing the clause.
				if(this.ddlField.SelectedItem.Text=="物料编号"||this.ddlField.SelectedItem.Text=="物料名称"||this.ddlField.SelectedItem.Text=="物料规格"||this.ddlField.SelectedItem.Text=="物料序号")
				{	
					// Single quotes are doubled so the value stays inside the quoted literal built
					// below, e.g. a'b becomes a''b.
					strP=strP.Replace("'","''");
					if(this.ddlOperator.SelectedItem.Text=="包含")
					{
						// For this operator the value is wrapped in wildcards, e.g. ab becomes
						// %ab%.
						strP="%"+strP+"%";
					}

					if(!Toolbar1.Items[0].Enabled)
					{
						Toolbar1.Items[0].Enabled=true;
					}
					// Each condition is the logic, field and operator item values joined together,
					// then the quoted value and a newline, so the clause holds one condition per
					// line.
					txtFilterClause.Text+=ddlLogic.SelectedItem.Value+ddlField.SelectedItem.Value+ddlOperator.SelectedItem.Value;
					txtFilterClause.Text+="'"+strP+"' \n";
					// Saving to ViewState is what lets Page_Load restore the appended clause on
					// the next postback.
					ViewState["FilterClause"]=txtFilterClause.Text;
					// After the first condition the connector moves off index 0, so later
					// conditions start with the index 1 item; Clear resets it to 0.
					if(ddlLogic.SelectedIndex==0)
						ddlLogic.SelectedIndex=1;
					return;

				}
				else
				{
					return ;
				}
			}
			else if(sender.ToString()=="ToolbarButton - btnChoose")   //选择类型
			{
				ToolbarButton btn1;
				btn1=(ToolbarButton)Toolbar1.Items[2];
				// The button text is the mode flag; switching to dropdown mode fills the member
				// list at once by calling the change handler with null arguments.
				if(btn1.Text=="选择")
				{
					 btn1.Text="编辑";
					btn1.ImageUrl="../../images/edit.png";
					txtFilterValue.Visible=false;
					ddlFieldMembers.Visible=true;
					ddlField_SelectedIndexChanged(null,null);
				
				}
				else
				{
				 	btn1.Text="选择";
					 btn1.ImageUrl="../../images/choose.png";
					txtFilterValue.Visible=true;
					ddlFieldMembers.Visible=false;
				}
			}
			else if(sender.ToString()=="ToolbarButton - btnClear")     //清除
			{
				// Both the text box and its ViewState copy are emptied; otherwise Page_Load would
				// bring the old clause back.
				txtFilterClause.Text="";
				ViewState["FilterClause"]="";

				Toolbar1.Items[0].Enabled=false;
				ddlLogic.SelectedIndex=0;
			}

			else if(sender.ToString()=="ToolbarButton - btnOK")   //确定
			{
				SqlCommand q2=new SqlCommand();
				q2.Connection=sqlConnection1;
				// The reader is closed without being read, so this query only checks that the
				// parameterized clause executes; any failure is reported as a format error.
				q2.CommandText = "select * from 物料档案_基本档案  where ";
				
				sqlConnection1.Open();
				SqlDataReader drsearch;
				try
				{
					q2.CommandText +=DBUtil.ParameterizeFilter(txtFilterClause.Text,q2);
					drsearch=q2.ExecuteReader();
				}
				catch
				{
					sqlConnection1.Close();
					JSUtil.Alert(this,"筛选字符串格式错误！");
					return;
				}
				drsearch.Close();
				sqlConnection1.Close();

		
				// The main page's Page_Load reads these keys, runs ShowFilterResult for "Filter"
				// and then clears xEvent.
				Session.Add("xEvent","Filter");
				Session.Add("xEventArg",this.txtFilterClause.Text);
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
			}
		}

		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Members are loaded only in dropdown mode.
			if(!ddlFieldMembers.Visible)
				return;
			
				SqlCommand q3=new SqlCommand();
				q3.Connection=sqlConnection1;
				// The column name is the selected item's Text, not its Value, and is used for both
				// the selected column and the ordering; the list is cleared before each refill.
				q3.CommandText = " select distinct "+ddlField.SelectedItem.Text+ " from 物料档案_基本档案 order by " +ddlField.SelectedItem.Text;
				
				sqlConnection1.Open();
				SqlDataReader drField=q3.ExecuteReader();
				ddlFieldMembers.Items.Clear();
						
				while(drField.Read())
				{
					ddlFieldMembers.Items.Add(drField[0].ToString());
				}	
				drField.Close();
				sqlConnection1.Close();

		}

	}
}
