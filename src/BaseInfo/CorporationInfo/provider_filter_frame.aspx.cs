/*
 * Builds an SQL filter clause for the supplier table one condition at a time in a popup window,
 * then checks it against the database and hands it to provider_main through the session. Page_Load
 * fills the field list from Session["ShowFields"], which provider_main sets up in its Init.
 * Toolbar clicks are dispatched on the sender's string form. Add appends a condition. Choose
 * switches between a free-text value and a list of distinct column values, which
 * ddlField_SelectedIndexChanged loads. Clear resets the clause. OK runs a zero-row query with the
 * clause; if that succeeds it stores Event="Filter" and EventArg in the session and closes the
 * window.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;
	
namespace brametra.BaseInfo.CorporationInfo
{
	/// <summary>
	/// Summary description for provider_filter_frame.
	/// </summary>
	public class provider_filter_frame : System.Web.UI.Page
	{
		/// <summary>
		/// Used only to look up a column's .NET type, which decides whether the value is quoted and
		/// whether the "包含" operator is allowed.
		/// </summary>
		protected DatabaseCenter theDBCenter=new DatabaseCenter(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Data.SqlClient.SqlConnection sqlConnection1;
		protected string[] strs;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// The designer creates sqlConnection1 without a connection string, so it is set on
			// every request before any handler uses it.
			sqlConnection1.ConnectionString=ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];

			// A missing or empty user id sends the browser to the login page, and Response.End
			// stops the rest of the page from running.
			if (Session["uid"]==null||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			if(!this.Page.IsPostBack)
			{
				// The field list is filled only on the first request; on postbacks the dropdown
				// keeps its items through view state.
				strs=(string[])Session["ShowFields"];

				for(int i=0;i<=strs.GetUpperBound(0);i++)
				{
					ListItem li=new ListItem(strs[i],strs[i]);
					ddlField.Items.Add(li);
				}
			}
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			string strTemp="";
			// Buttons are told apart by comparing the sender's ToString text with strings of the
			// form "ToolbarButton - " plus the button id.
			if(sender.ToString()=="ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnAdd")
			{
				// In edit mode the value is the trimmed text box. In choose mode it is the picked
				// distinct value. An empty value shows message 1511 and adds nothing.
				if(txtFilterValue.Visible==true)
					strTemp=txtFilterValue.Text.Trim();
				else
				{
					if(ddlFieldMembers.SelectedIndex!=-1)
						strTemp=ddlFieldMembers.SelectedItem.Value;
				}

				if(strTemp=="")
				{
					ZenberiaDataBase db=new ZenberiaDataBase();
					JSUtil.Alert(this,db.Info(1511));
					return;
				}

				// Single quotes are doubled so that O'Neil becomes O''Neil inside the quoted
				// literal.
				strTemp=strTemp.Replace("'","''");

				if(ddlOperator.SelectedItem.Text=="包含"&&theDBCenter.GetTableFieldType(ddlField.SelectedItem.Text,"基础信息_供应商档案")!=typeof(string))
				{
					JSUtil.Alert(this,"包含只能为字符串型");
					return;
				}
				
				// For a string column, "包含" wraps the value in wildcards, so abc becomes %abc%.
				if(ddlOperator.SelectedItem.Text=="包含"&&theDBCenter.GetTableFieldType(ddlField.SelectedItem.Text,"基础信息_供应商档案")==typeof(string))
				{
					strTemp="%"+strTemp+"%";
				}
				// The first Add re-enables the OK button ("确定"), which Clear disables.
				if(Toolbar1.Items[0].Enabled==false)
				{
					UIUtil.EnableToolbarButton(Toolbar1,"确定",true);
				}
				// The connector, field name and operator value are joined with no added spaces, so
				// any spacing comes from the list values themselves.
				txtFilterClause.Text+=ddlLogic.SelectedItem.Value+ddlField.SelectedItem.Text+ddlOperator.SelectedItem.Value;
				Type aType=theDBCenter.GetTableFieldType(ddlField.SelectedItem.Text,"基础信息_供应商档案");
				// String and date values are quoted and followed by a newline; other types are
				// appended bare.
				if(aType==typeof(string)||aType==typeof(DateTime))
					txtFilterClause.Text+="'"+strTemp+"' \n";
				else
					txtFilterClause.Text+=strTemp;
				// Index 0 of the logic list is used only for the first condition; later Adds start
				// from index 1 until Clear resets it.
				if(ddlLogic.SelectedIndex==0)
				{
					ddlLogic.SelectedIndex=1;
				}
				return;
			}
			
			if(sender.ToString()=="ToolbarButton - btnChoose")
			{
				// Items[2] is taken as the Choose button; its text, "选择" or "编辑", records which
				// input is currently shown.
				Microsoft.Web.UI.WebControls.ToolbarButton  theToolbarButton=(Microsoft.Web.UI.WebControls.ToolbarButton)Toolbar1.Items[2];
				if(theToolbarButton.Text=="选择")
				{
					theToolbarButton.Text="编辑";
					theToolbarButton.ImageUrl="../../images/edit.png";
					txtFilterValue.Visible=false;
					ddlFieldMembers.Visible=true;
					// The handler is called directly so the distinct values for the current field
					// load as soon as the list becomes visible.
					ddlField_SelectedIndexChanged(null,null);
				}
				else
				{
					theToolbarButton.Text="选择";
					theToolbarButton.ImageUrl="../../images/choose.png";
					txtFilterValue.Visible=true;
					ddlFieldMembers.Visible=false;
				}
				return;
			}

			if(sender.ToString()=="ToolbarButton - btnClear")
			{
				txtFilterClause.Text="";
				UIUtil.EnableToolbarButton(Toolbar1,"确定",false);
				ddlLogic.SelectedIndex=0;
				return;
			}

			if(sender.ToString()=="ToolbarButton - btnOK")
			{
				SqlCommand sqlQueryCommand=new SqlCommand();
				sqlQueryCommand.Connection=sqlConnection1;
				// "top 0" returns no rows, so running the query only tests that the clause is
				// accepted for this table.
				sqlQueryCommand.CommandText="select top 0 * from 基础信息_供应商档案 where ";
				sqlConnection1.Open();
				SqlDataReader reader;
				try
				{
					sqlQueryCommand.CommandText+=DBUtil.ParameterizeFilter(txtFilterClause.Text,sqlQueryCommand);
					reader=sqlQueryCommand.ExecuteReader();
				}
				catch(Exception err)
				{
					JSUtil.Alert(this,"筛选字符串格式错误！"+err.Message);
					sqlConnection1.Close();
					return;
				}
				reader.Close();
				sqlConnection1.Close();

				// provider_main's Page_Load reads these on its next postback and runs
				// ShowFilterResult with this clause text.
				Session.Add("Event","Filter");
				Session.Add("EventArg",txtFilterClause.Text);

				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
				return;
			}
		}

		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Nothing is loaded while the text box is in use, or when no MenuID is in the session.
			if(ddlFieldMembers.Visible==false)
				return;
			if(Session["MenuID"]==null)
			{
				return;
			}

			SqlCommand cmd=new SqlCommand();
			cmd.Connection=sqlConnection1;
			// "''" is the marker provider_main stores when no menu id was given; in that case
			// values come from every row, otherwise only from rows whose 分类编号 matches.
			if(Session["MenuID"].ToString()=="''")
			{
				cmd.CommandText="select distinct "+ddlField.SelectedItem.Text+
												" from  基础信息_供应商档案 "+
												 " order by "+ddlField.SelectedItem.Text;
			}
			else
			{
				cmd.CommandText="select distinct "+ddlField.SelectedItem.Text+
												" from  基础信息_供应商档案 where "+
												"   分类编号=@MenuID"+
												" order by "+ddlField.SelectedItem.Text;
				cmd.Parameters.Add(new SqlParameter("@MenuID",Session["MenuID"].ToString()));
			}
		
			sqlConnection1.Open();
			SqlDataReader reader=cmd.ExecuteReader();
			// The list is rebuilt from scratch with the sorted distinct values; a NULL value
			// appears as an empty entry.
			ddlFieldMembers.Items.Clear();

			while(reader.Read())
			{
				ddlFieldMembers.Items.Add(reader[0].ToString());
			}
			reader.Close();
			sqlConnection1.Close();
			return;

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
			this.sqlConnection1 = new System.Data.SqlClient.SqlConnection();
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.ddlField.SelectedIndexChanged += new System.EventHandler(this.ddlField_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	}
}
