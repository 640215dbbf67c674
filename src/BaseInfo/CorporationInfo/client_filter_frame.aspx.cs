/*
 * Builds a filter clause for the 基础信息_客户档案 table one condition at a time and hands the finished
 * clause back to the page that opened this dialog. Page_Load fills the field list from
 * Session["ShowFields"]. Toolbar1_ButtonClick then dispatches on the clicked button: Add appends a
 * condition to the clause kept in ViewState, Choose switches the value input between free text and
 * a list of existing values, Clear resets the clause, and OK test-runs the clause before storing
 * it in Session. ddlField_SelectedIndexChanged fills that list of existing values.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Configuration;
using Microsoft.Web.UI.WebControls;

namespace brametra.BaseInfo.CorporationInfo
{
	/// <summary>
	///	客户筛选对话框；
	/// </summary>
	public class client_filter_frame : System.Web.UI.Page
	{
		protected DropDownList ddlOperator;
		protected DropDownList ddlField;
		protected DropDownList ddlLogic;
		protected TextBox txtFilterValue;
		protected DropDownList ddlFieldMembers;
		protected TextBox txtFilterClause;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Data.SqlClient.SqlConnection sqlConnection1;
		/// <summary>
		/// Used to look up a column's .NET type in the customer table, which decides whether the
		/// contains operator is allowed and how a value is appended.
		/// </summary>
		protected DatabaseCenter theDBCenter = new DatabaseCenter(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected string[] strs;

		private void Page_Load(object sender, System.EventArgs e)
		{
		
			sqlConnection1.ConnectionString = ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];
			// A missing or empty uid in Session sends the user to the login page before any
			// control is filled.
			if (Session["uid"] == null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			if (this.Page.IsPostBack==false)
			{

				strs=(string[])Session["ShowFields"];
				// The loop starts at index 2, so the first two entries are never offered; for
				// example ["a","b","Name","City"] lists only Name and City.
				for (int i=2;i<=strs.GetUpperBound(0);i++)
				{
					ListItem litem=new ListItem(strs[i],strs[i]);
					ddlField.Items.Add(litem);
				}
			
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
			this.sqlConnection1 = new System.Data.SqlClient.SqlConnection();
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.ddlField.SelectedIndexChanged += new System.EventHandler(this.ddlField_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		/// <summary>
		/// Reads only the schema through a Top 0 query. If a column named stArray has SQL type
		/// money, it returns convert(varchar(255),[table].column); otherwise it returns stArray
		/// unchanged.
		/// </summary>
		private string changArrayValue(string stArray,string szTableName)
		{
			SqlCommand theCommand=new SqlCommand();
			theCommand.Connection=sqlConnection1;
			theCommand.CommandText=string.Format("Select Top 0 * From {0}",szTableName);
			theCommand.Connection.Open();
			SqlDataReader theDataReader=theCommand.ExecuteReader();
			for(int i=0;i<theDataReader.FieldCount;i++)
			{
				if(stArray==theDataReader.GetName(i)&&theDataReader.GetDataTypeName(i)=="money")
					return "convert(varchar(255),["+szTableName+"]."+theDataReader.GetName(i)+")";
			}
			theDataReader.Close();
			sqlConnection1.Close();
			return stArray;
		}

		// 响应工具栏上面的按钮点击事件；
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			string szFilter="";
			// Buttons are told apart by comparing sender.ToString() with these exact strings, so
			// each string must match the text the toolbar button produces.
			if (sender.ToString()=="ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
				return;
			}

			if (sender.ToString()=="ToolbarButton - btnAdd")
			{
				// The value comes from whichever input btnChoose has made visible. An empty value
				// stops the Add with an alert.
				if (txtFilterValue.Visible)
				{
					szFilter=txtFilterValue.Text.Trim();
				}
				else if(ddlFieldMembers.SelectedIndex!=-1)
				{
					szFilter=ddlFieldMembers.SelectedItem.Value;
				}

				if(szFilter=="")
				{
					JSUtil.Alert(this,new ZenberiaDataBase().Info(1511));
					return;
				}
				//检查是否存在sql注入，将单引号替换为双单引号
				szFilter = szFilter.Replace("'","''");

				// The contains operator is rejected for any column that is not string-typed. For a
				// string column the value is wrapped as a LIKE pattern, so "abc" becomes "%abc%".
				if (ddlOperator.SelectedItem.Text=="包含" && theDBCenter.GetTableFieldType(ddlField.SelectedItem.Text,"基础信息_客户档案")!=System.Type.GetType("System.String"))
				{
					JSUtil.Alert(this,"包含只能为字符串型");
					return;
				}
				if (ddlOperator.SelectedItem.Text=="包含" && theDBCenter.GetTableFieldType(ddlField.SelectedItem.Text,"基础信息_客户档案")==System.Type.GetType("System.String"))
				{

					szFilter="%"+szFilter+"%";
				}
				// The first Add enables the 确定 button, and Clear disables it again.
				if (!Toolbar1.Items[0].Enabled)
				{
					UIUtil.EnableToolbarButton(Toolbar1,"确定",true);
				}

				// The new clause is the stored clause, then the logic connector, field name and
				// operator, then the quoted value. The first condition uses the connector at index
				// 0, and after that index 1 is preselected for later conditions.
				txtFilterClause.Text=Convert.ToString(ViewState["FilterClause"])+ddlLogic.SelectedItem.Value +ddlField.SelectedItem.Text + ddlOperator.SelectedItem.Value;
				Type theType=theDBCenter.GetTableFieldType(ddlField.SelectedItem.Text,"基础信息_客户档案");
				// The value is quoted for every type, but string and DateTime values also get a
				// trailing newline.
				if(theType==System.Type.GetType("System.String")||theType==System.Type.GetType("System.DateTime"))
					txtFilterClause.Text=txtFilterClause.Text +"'"+szFilter+"' \n";
				else
					txtFilterClause.Text=txtFilterClause.Text +"'"+szFilter+"'";
				ViewState["FilterClause"]=txtFilterClause.Text;

				if (ddlLogic.SelectedIndex==0)
				{
					ddlLogic.SelectedIndex=1;
				}

				return;
			}


			if (sender.ToString()=="ToolbarButton - btnChoose")
			{
				// Items[2] is taken to be the choose button. Its label text records which input
				// mode is active.
				ToolbarButton theLabel=(ToolbarButton)Toolbar1.Items[2];
				if (theLabel.Text=="选择")
				{
					theLabel.Text="编辑";
					theLabel.ImageUrl="../../images/edit.png";
					txtFilterValue.Visible=false;
					ddlFieldMembers.Visible=true;
					// Called directly so the value list is filled at once when it becomes visible.
					ddlField_SelectedIndexChanged(null,null);
				}
				else
				{
					theLabel.Text="选择";
					theLabel.ImageUrl="../../images/choose.png";
					txtFilterValue.Visible=true;
					ddlFieldMembers.Visible=false;
				}
				return;
			}

			if (sender.ToString()=="ToolbarButton - btnClear")
			{
				txtFilterClause.Text="";
				ViewState["FilterClause"]="";
				UIUtil.EnableToolbarButton(Toolbar1,"确定",false);
				ddlLogic.SelectedIndex=0;
				return;
			}

			if (sender.ToString()=="ToolbarButton - btnOK")
			{

				
				// Validates the clause by running it as the WHERE of a Top 0 select. If it fails,
				// the error is shown, the connection is closed and nothing is returned.
				txtFilterClause.Text=Convert.ToString(ViewState["FilterClause"]);
				SqlCommand theSqlCommand=new SqlCommand();
				theSqlCommand.Connection=sqlConnection1;
				theSqlCommand.CommandText="select top 0 * from 基础信息_客户档案 where ";
				theSqlCommand.Connection.Open();

				SqlDataReader theSqlDataReader;
				try
				{
					theSqlCommand.CommandText+=DBUtil.ParameterizeFilter(txtFilterClause.Text,theSqlCommand);
					 theSqlDataReader = theSqlCommand.ExecuteReader();
				}
				catch(Exception ex)
				{
					JSUtil.Alert(this,"筛选字符串格式错误！"+ex.Message);
					sqlConnection1.Close();
					return;
				}

				theSqlDataReader.Close();
				sqlConnection1.Close();

				//把筛选结构返回给父窗体；
				Session.Add("Event","Filter");
				Session.Add("EventArg",txtFilterClause.Text);
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
			}
		}


		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Does nothing unless the value list is visible and a MenuID is stored in Session.
			if (ddlFieldMembers.Visible==false || Session["MenuID"]==null )
			{
				return;
			}

			SqlCommand theSqlCommand=new SqlCommand();
			theSqlCommand.Connection=sqlConnection1;
			// A MenuID of "''" means no category limit. Any other value limits rows to that 分类编号
			// through the @MenuID parameter.
			if (Session["MenuID"].ToString() == "''")
			{
				theSqlCommand.CommandText="select distinct " +	ddlField.SelectedItem.Text + " from  基础信息_客户档案  order by "+ddlField.SelectedItem.Text ;
			}
			else
			{
				theSqlCommand.CommandText="select distinct " +	ddlField.SelectedItem.Text + 
											" from  基础信息_客户档案 where    分类编号=@MenuID order by "+ddlField.SelectedItem.Text ;
				theSqlCommand.Parameters.Add(new SqlParameter("@MenuID",Session["MenuID"].ToString()));
			}
	
			theSqlCommand.Connection.Open();
			SqlDataReader theSqlDataReader=theSqlCommand.ExecuteReader();
			// The list is cleared and then refilled, with each distinct value added as an item.
			ddlFieldMembers.Items.Clear();
			while (theSqlDataReader.Read())
			{
				ddlFieldMembers.Items.Add(theSqlDataReader[0].ToString());
			}
			theSqlDataReader.Close();
			sqlConnection1.Close();
		}
	}
}
