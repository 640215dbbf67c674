/*
 * Lets the user build a filter clause line by line from the field, operator, logic and value
 * controls, keeps that text in ViewState across postbacks, and on OK test-runs it against the
 * material table before passing it on through Session and closing the window. Page_Load restores
 * the clause and sends users with no uid in Session to the login page. The Choose button switches
 * the value input between a text box and a dropdown that ddlField_SelectedIndexChanged fills with
 * the chosen field's distinct values. Each handler opens and closes the shared sqlConnection1
 * itself.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using System.Data.SqlClient;
using Microsoft.Web.UI.WebControls;
using System.Configuration;

namespace brametra.ProductData.StandardRouting
{
	/// <summary>
	/// TechQuery_Filter_Frame 的摘要说明。
	/// </summary>
	public class techquery_filter_frame : System.Web.UI.Page
	{
		System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Page_Load runs before control events, so the clause is restored here before any
			// button handler appends to it.
			txtFilterClause.Text=Convert.ToString(ViewState["FilterClause"]);
			if((Session["uid"] == null) ||(Session["uid"].ToString() == ""))
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
		}

		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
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
			#region 底部按钮
			// Buttons are told apart by the sender's string form, "ToolbarButton - " followed by
			// the button id.
			if( sender.ToString()=="ToolbarButton - btnCancel" )
			{
				JSUtil.CloseWindow(this);
			}
			else if( sender.ToString()=="ToolbarButton - btnAdd" ) //【添加】按钮
			{
				string tFliterVale;
				// The value comes from whichever input the Choose button has made visible.
				if( txtFilterValue.Visible==true )
					tFliterVale=txtFilterValue.Text.Trim();
				else
					tFliterVale=ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;
								
				if( tFliterVale=="" )
				{
					JSUtil.Alert(this,"筛选字段的值不能为空!");
					return;
				}
				// A line is appended only for these five field labels; for any other field the
				// click changes nothing.
				if ((ddlField.SelectedItem.Text=="物料编号")||
					(ddlField.SelectedItem.Text=="物料名称")||
					(ddlField.SelectedItem.Text=="物料规格")||
					(ddlField.SelectedItem.Text=="物料序号")||
					(ddlField.SelectedItem.Text=="物料分类")
					)
				{
					// Doubling single quotes keeps the value inside one quoted string literal.
					tFliterVale=tFliterVale.Replace("'","''");
					if( ddlOperator.SelectedItem.Text=="包含" )
					{
							// For example, the value ab with the contains operator becomes %ab%.
							tFliterVale="%"+tFliterVale+"%";
					}
					if( Toolbar1.Items[0].Enabled==false )
					{
						Toolbar1.Items[0].Enabled=true;
					}
					// Each line is logic value, field value, operator value, then the quoted value
					// and a newline.
					txtFilterClause.Text+=ddlLogic.SelectedItem.Value+ddlField.SelectedItem.Value+ddlOperator.SelectedItem.Value;
					txtFilterClause.Text+="'"+tFliterVale+"' \n";
					ViewState["FilterClause"]=txtFilterClause.Text;
					// Index 0 is used only for the first line; later lines use index 1 or the
					// user's choice.
					if(ddlLogic.SelectedIndex==0)
					{
						ddlLogic.SelectedIndex=1;
					}
				}
				
			}
			
			else if( sender.ToString()=="ToolbarButton - btnChoose" ) //【选择】按钮
			{
				// The third toolbar item is taken to be the Choose button, whose caption holds the
				// toggle state.
				Microsoft.Web.UI.WebControls.ToolbarButton tLabel=(Microsoft.Web.UI.WebControls.ToolbarButton)Toolbar1.Items[2];
				if( tLabel.Text=="选择" )
				{
					tLabel.Text="编辑";
					tLabel.ImageUrl="../../images/edit.png";
					txtFilterValue.Visible=false;
					ddlFieldMembers.Visible=true;
					// Called directly so the list is filled for the current field as soon as it
					// appears.
					ddlField_SelectedIndexChanged(null,null);
				}
				else
				{
					txtFilterValue.Visible=true;
					ddlFieldMembers.Visible=false;
					tLabel.Text="选择";
					tLabel.ImageUrl="../../images/choose.png";
				}
			}

			else if( sender.ToString()=="ToolbarButton - btnClear" ) //【清空】按钮
			{
				txtFilterClause.Text="";
				ViewState["FilterClause"]="";
				Toolbar1.Items[0].Enabled=false;
				ddlLogic.SelectedIndex=0;
			}
			
			#endregion

			#region 顶部按钮
			
			else if( sender.ToString()=="ToolbarButton - btnOK" ) //【确定】按钮
			{
				SqlCommand tSqlCommand=new SqlCommand();
				tSqlCommand.Connection=this.sqlConnection1;
				tSqlCommand.CommandText="select * from 物料档案_基本档案  where ";
				sqlConnection1.Open();
				SqlDataReader tReader;
				try
				{
					// Any exception while converting the clause or executing it is reported as a
					// malformed filter string.
					tSqlCommand.CommandText+=DBUtil.ParameterizeFilter(txtFilterClause.Text, tSqlCommand);
					tReader=tSqlCommand.ExecuteReader();
				}
				catch
				{
					JSUtil.Alert(this, "筛选字符串格式错误！");
					sqlConnection1.Close();
					return;
				}
				// The reader only checks that the query runs; no rows are read.
				tReader.Close();
				sqlConnection1.Close();

				// Event and EventArg carry the finished clause to whatever page reads them after
				// the window closes.
				Session.Add("Event", "Filter");
				Session.Add("EventArg", txtFilterClause.Text);

				JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
			}
			#endregion
		}

		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The distinct-value query runs only while the dropdown input is showing.
			if( ddlFieldMembers.Visible==false )
			{
				return;
			}

			// The field label is bracketed, with any ] doubled, so it stays one column identifier.
			string tFieldName="[" + ddlField.SelectedItem.Text.Replace("]","]]") + "]";
			SqlCommand tSqlCommand=new SqlCommand();
			tSqlCommand.Connection=this.sqlConnection1;
			tSqlCommand.CommandText="select distinct " + tFieldName + " from 物料档案_基本档案 order by " + tFieldName;
			sqlConnection1.Open();
			SqlDataReader tReader=tSqlCommand.ExecuteReader();
			// Cleared first so values from a previous field are not mixed in.
			ddlFieldMembers.Items.Clear();
			while(tReader.Read())
			{
				ddlFieldMembers.Items.Add(tReader[0].ToString());
			}
			tReader.Close();
			sqlConnection1.Close();

		}

		
	}
}
