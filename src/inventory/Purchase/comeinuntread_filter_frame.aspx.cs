/*
 * Builds a filter clause over 仓储库存_业务主表 for a logged-in user, one condition at a time, and hands
 * it back to the opening window. Each Add click appends the logic, field expression, operator and
 * quoted value to txtFilterClause and copies the text into ViewState["FilterClause"]. Page_Load
 * copies that back into the box on every request. Choose swaps the free-text box for a dropdown,
 * which ddlField_SelectedIndexChanged fills with distinct column values. OK first test-runs the
 * clause, then passes it through Session and closes the window.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Microsoft.Web.UI.WebControls;

namespace brametra.inventory.Purchase
{
	/// <summary>
	/// comeinuntread_filter_frame 的摘要说明。
	/// </summary>
	public class comeinuntread_filter_frame : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		/// <summary>
		/// Opened only by the OK branch, which closes it on both the success path and the failure
		/// path.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Reloading from ViewState means the saved clause, not any hand edit posted in the
			// box, is what the button handlers extend.
			this.txtFilterClause.Text = Convert.ToString(ViewState["FilterClause"]);
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			
			if(!this.Page.IsPostBack)
			{
				// The first condition takes no connective, so ddlLogic stays disabled until Add is
				// clicked.
				ddlLogic.Enabled=false;

				string[] field_str=new string[3]{"单据编号","单据日期","状态"};
				ListItem li;
				li=new ListItem (field_str[0],field_str[0]);
				ddlField.Items .Add(li);
				// The date item's value wraps the column in convert(char(19),...,20), which yields
				// yyyy-mm-dd hh:mi:ss text. This matches the format of the values that
				// ddlField_SelectedIndexChanged offers for this field.
				li=new ListItem (field_str[1],"convert(char(19),"+field_str[1]+",20)");
				ddlField.Items .Add(li);
				li=new ListItem (field_str[2],field_str[2]);
				ddlField.Items .Add(li);
			}
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by their ToString text, so button ids must match these
			// literals.
			if(sender.ToString ()=="ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
			}
			else if(sender.ToString () =="ToolbarButton - btnAdd")
			{
				ddlLogic.Enabled=true;
			
				string filter_value;
				if(txtFilterValue.Visible==true)
				{
					filter_value=txtFilterValue.Text.Trim();
				}
				else
				{
					filter_value=ddlFieldMembers.SelectedItem .Value;
				}
			
				if(filter_value=="")
				{
					JSUtil.Alert(this,"筛选值不能为空！");
					return;
				}
			
			
				// Quotes are doubled so the value stays inside one SQL literal; for example,
				// O'Neil becomes 'O''Neil'. Under 包含, the value is also wrapped in % wildcards.
				filter_value=filter_value.Replace("'","''");
				if(ddlOperator.SelectedItem .Text =="包含")
					filter_value="%"+filter_value+"%";
			
				// 确定 is enabled once the clause has a condition, and Clear disables it again.
				if(Toolbar1.Items [0].Enabled==false)
					UIUtil.EnableToolbarButton(Toolbar1,"确定",true);

				txtFilterClause.Text +=ddlLogic.SelectedItem .Value +ddlField.SelectedItem .Value +ddlOperator.SelectedItem .Value ;
				txtFilterClause.Text +="'"+filter_value+"' \n";
				ViewState["FilterClause"] = this.txtFilterClause.Text;
				// Clear resets ddlLogic to index 0, and here it moves to index 1. This gives the
				// first condition a different prefix from the ones that follow.
				if(ddlLogic.SelectedIndex ==0)
					ddlLogic.SelectedIndex =1;

			//处理开关类型                      
				if(ddlField.SelectedItem .Text=="开关")
				{
					if(filter_value!="0" && filter_value!="1")
					{
						JSUtil.Alert(this,"筛选值必须为0或1！");
						return;
					}
					if(ddlOperator.SelectedItem .Text=="包含")
					{
						JSUtil.Alert(this,"筛选条件不能为“包含”！");
						return;
					}
				
					if(Toolbar1.Items [0].Enabled==false)
						UIUtil.EnableToolbarButton(Toolbar1,"确定",true);

					txtFilterClause.Text +=ddlLogic.SelectedItem .Value +ddlField.SelectedItem .Text +ddlOperator.SelectedItem .Text ;				
					txtFilterClause.Text +=filter_value+" \n";
					ViewState["FilterClause"] = this.txtFilterClause.Text;
					if(ddlLogic.SelectedIndex ==0)
						ddlLogic.SelectedIndex =1;
				}
			}		
			else if(sender.ToString ()=="ToolbarButton - btnChoose")
			{
				// Items[2] is taken as the Choose button, and its text toggles between 选择 and 编辑
				// to track the input mode.
				ToolbarButton choose_button =(ToolbarButton)Toolbar1.Items [2];
				if(choose_button.Text =="选择")
				{
					choose_button.Text ="编辑";
					choose_button.ImageUrl ="../../images/edit.png";
					txtFilterValue.Visible =false;
					ddlFieldMembers.Visible =true;

					// Called directly so the value list is filled as soon as it becomes visible.
					this.ddlField_SelectedIndexChanged(null,null);
				}
				else
				{
					choose_button.Text ="选择";
					choose_button.ImageUrl ="../../images/choose.png";
					txtFilterValue.Visible =true;
					ddlFieldMembers.Visible =false;
				}
			}
			else if(sender.ToString ()=="ToolbarButton - btnClear")
			{
				ddlLogic.SelectedIndex =0;
				UIUtil.EnableToolbarButton(Toolbar1,"确定",false);
				this.txtFilterClause.Text="";
				ViewState["FilterClause"] = "";
			}
			else if(sender.ToString ()=="ToolbarButton - btnOK")
			{
				//select后面加top 0是为了不产生记录集，便于效率
				string str_sql="select  top 0 * from 仓储库存_业务主表 where " +this.txtFilterClause.Text;
				// Any exception from ExecuteReader is reported as a malformed clause, and the
				// connection is closed before returning.
				SqlCommand sqlCommand1 = new SqlCommand();
				sqlCommand1.Connection = sqlConnection1;
				sqlCommand1.CommandText = str_sql;//设置命令文本(存储过程名或Insert等Sql语句）

				sqlConnection1.Open();
				SqlDataReader rd;
				try
				{
					//ExecuteReader方法将CommandText发送到Connection并生成一个SqlDataReader
					rd=sqlCommand1.ExecuteReader();
				}
				catch
				{
					JSUtil.Alert(this,"筛选字符串格式错误！");
					sqlConnection1.Close();
					return;
				}
				rd.Close();
				sqlConnection1.Close();

				// The clause travels in Session under Event/EventArg. The returnValue "SubmitForm"
				// signals the opener.
				Session.Add ("Event","Filter");
				Session.Add("EventArg",this.txtFilterClause.Text);
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
			}
		}

		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			//如果是输入界面，不起作用
			if(ddlFieldMembers.Visible==false)
				return;

			// Uses the item Text, so the date column is read raw and not through the convert
			// expression. Only rows with 业务编号 '6102' and 状态 OP or CL are included.
			string str_sql="Select distinct "+ddlField.SelectedItem .Text+"  "+
				"FROM  仓储库存_业务主表 where 业务编号='6102' and    (状态='OP'  or 状态='CL')   order by "+ddlField.SelectedItem .Text;

			DBZenberia myDB=new DBZenberia();
			myDB.ExecuteSelectCommand(str_sql,"仓储库存_业务主表");
			
			DataTable dTable=myDB.theDataSet.Tables["仓储库存_业务主表"];
			//初始化ddl
			this.ddlFieldMembers.Items .Clear();
			ListItem li;
			for(int i=0;i<dTable.Rows .Count;i++)
			{
				// Index 1 (单据日期) values take the yyyy-MM-dd HH:mm:ss format to match the converted
				// column. Index 2 (状态) shows OP/CL as 未改库存/已改库存 but keeps the raw code as the item
				// value.
				if(ddlField.SelectedIndex ==1 && dTable.Rows [i][0] is DateTime)
					li=new ListItem (dTable.Rows [i][0].ToString (),((DateTime)dTable.Rows [i][0]).ToString ("yyyy-MM-dd HH:mm:ss"));
				else if(ddlField.SelectedIndex !=2)
					li=new ListItem (dTable.Rows [i][0].ToString (),dTable.Rows [i][0].ToString ());
				else
					li=new ListItem (dTable.Rows [i][0].ToString ().Replace("OP","未改库存").Replace("CL","已改库存"),dTable.Rows [i][0].ToString ());

				this.ddlFieldMembers.Items .Add (li);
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
			this.ddlField.SelectedIndexChanged += new System.EventHandler(this.ddlField_SelectedIndexChanged);
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	}
}
