/*
 * Builds a WHERE clause for the basic item table one condition at a time. The field list comes
 * from the session's ShowFields array. Each Add appends logic, field, operator and value to
 * txtFilterClause and copies the text to ViewState, from which Page_Load restores it on every
 * request. The Choose button swaps the free-text box for a list of distinct values of the field
 * within the current category. OK test-runs the clause, then hands it back through the session
 * with an Event of Filter and closes the window.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.ProductData.Item
{
	/// <summary>
	///		itembase_filter_frame 的摘要说明。
	/// </summary>
	public class itembase_filter_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		/// <summary>
		/// Used only to look up a column's .NET type in the basic item table; that type decides
		/// quoting and whether 包含 is allowed.
		/// </summary>
		protected DatabaseCenter theDBCenter=new DatabaseCenter(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Data.SqlClient.SqlConnection sqlConnection1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Convert.ToString gives an empty string when nothing is stored yet.
			txtFilterClause.Text=Convert.ToString(ViewState["FilterClause"]);
			sqlConnection1.ConnectionString=System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];
	

			// 检查是否已经登录
			if( Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			if( !this.Page.IsPostBack)
			{
				//被筛选字段--------------------------
				string[] strAllFields=(string[])Session["ShowFields"];
				
				ListItem li;
				for(int i=0;i<=strAllFields.GetUpperBound(0);i++)
				{
					li=new ListItem(strAllFields[i],strAllFields[i]);
					ddlField.Items.Add(li);
				}
			}	
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			sqlConnection1=new System.Data.SqlClient.SqlConnection();
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.ddlField.SelectedIndexChanged += new System.EventHandler(this.ddlField_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			string strValue="";

			if(sender.ToString()=="ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
			}
			else if(sender.ToString()=="ToolbarButton - btnAdd")
			{
				// The value comes from whichever input is visible; an empty result stops with a
				// message.
				if(this.txtFilterValue.Visible==true)
					strValue=this.txtFilterValue.Text.Trim();
				else if(this.ddlFieldMembers.SelectedIndex!=-1)
					strValue=this.ddlFieldMembers.SelectedItem.Value;

				if(strValue=="")
				{
					JSUtil.Alert(this,new ZenberiaDataBase().Info(1511));
					return;
				}


				// Doubling single quotes keeps the value inside the quoted SQL literal built
				// below.
				strValue=strValue.Replace("'","''");
				//检测
				if(this.ddlOperator.SelectedItem.Text=="包含" && theDBCenter.GetTableFieldType(ddlField.SelectedItem.Text,"物料档案_基本档案") != typeof(System.String))
				{
					JSUtil.Alert(this,"包含只能为字符串型");
					return;
				}

				if(this.ddlOperator.SelectedItem.Text=="包含" && theDBCenter.GetTableFieldType(ddlField.SelectedItem.Text,"物料档案_基本档案") == typeof(System.String))
				{
					strValue="%"+strValue+"%";
				}
				

				// The first toolbar item stays disabled until a condition exists; Clear disables
				// it again.
				if(!this.Toolbar1.Items[0].Enabled)//假确定按钮未允许
					UIUtil.EnableToolbarButton(Toolbar1,"确定",true);

				// Each condition is the logic value, field name and operator value written
				// together. String values are quoted and end with a space and a newline; other
				// values are appended bare.
				txtFilterClause.Text +=ddlLogic.SelectedItem.Value+ddlField.SelectedItem.Text+ddlOperator.SelectedItem.Value;
				if(theDBCenter.GetTableFieldType(ddlField.SelectedItem.Text,"物料档案_基本档案") == typeof(System.String))
					txtFilterClause.Text+="'"+strValue+"' \n";
				else
					txtFilterClause.Text+=strValue;
				ViewState["FilterClause"]=txtFilterClause.Text;

				// After the first condition the logic list moves from its first entry to its
				// second, and Clear moves it back.
				if(this.ddlLogic.SelectedIndex==0)
					ddlLogic.SelectedIndex=1;
			}

			else if(sender.ToString()=="ToolbarButton - btnChoose")
			{
				// The third toolbar item toggles between the text box and the member list;
				// entering list mode loads the members at once.
				Microsoft.Web.UI.WebControls.ToolbarButton tb=(Microsoft.Web.UI.WebControls.ToolbarButton)Toolbar1.Items[2];
				if(tb.Text=="选择")
				{
					tb.Text="编辑";
					tb.ImageUrl="../../images/edit.png";
					this.txtFilterValue.Visible=false;
					this.ddlFieldMembers.Visible=true;
					ddlField_SelectedIndexChanged(null,null);
				}
				else
				{
					tb.Text="选择";
					tb.ImageUrl="../../images/choose.png";
					this.txtFilterValue.Visible=true;
					this.ddlFieldMembers.Visible=false;	
				}
			}
			else if(sender.ToString()=="ToolbarButton - btnClear")
			{
				txtFilterClause.Text="";
				ViewState["FilterClause"]="";
				UIUtil.EnableToolbarButton(Toolbar1,"确定",false);
				Toolbar1.Items[0].Enabled=false;
				ddlLogic.SelectedIndex=0;
			}
			else if(sender.ToString()=="ToolbarButton - btnOK")
			{
				//检查筛选命令的语法是否正确
				SqlCommand cmd=new SqlCommand();
				cmd.Connection=sqlConnection1;
				cmd.CommandText="select top 0 * from 物料档案_基本档案 where "+txtFilterClause.Text;
				sqlConnection1.Open();
				SqlDataReader objReader;
				try
				{
					objReader=cmd.ExecuteReader();
				}
				catch(Exception ex)
				{
					JSUtil.Alert(this,"筛选字符串格式错误！"+ex.Message);
					sqlConnection1.Close();
					return;
				}

				objReader.Close();
				sqlConnection1.Close();



				// The clause leaves through the session under EventArg, with Event set to Filter,
				// and the opener gets SubmitForm as the return value.
				Session.Add("Event","Filter");
				//注册到Session变量
				this.Session.Add("EventArg",this.txtFilterClause.Text);

				JSUtil.ExecuteBlock(this,"window.returnValue=\""+"SubmitForm\";");
				JSUtil.CloseWindow(this);
			}
		}

		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Members are loaded only in list mode and only when a category is in the session.
			if(!this.ddlFieldMembers.Visible || Session["MenuID"]==null)
				return;

			SqlCommand cmd=new SqlCommand();
			cmd.Connection = sqlConnection1;
			// Selects the distinct values of the chosen field, limited to the category in MenuID
			// and sorted by that field; the category goes in as a parameter.
			cmd.CommandText="select distinct "+ddlField.SelectedItem.Text+" from 物料档案_基本档案  "+
				" where  物料分类=@MenuID order by "+ddlField.SelectedItem.Text;
			cmd.Parameters.Add(new SqlParameter("@MenuID",Session["MenuID"].ToString()));
			SqlDataReader objReader;
			sqlConnection1.Open();
			objReader=cmd.ExecuteReader();
			// The list is cleared first, so switching fields never mixes old values in.
			ddlFieldMembers.Items.Clear();
			while(objReader.Read())
			{
				ddlFieldMembers.Items.Add(objReader[0].ToString());
			}

			objReader.Close();
			sqlConnection1.Close();
		}
	}
}
