/*
 * An ASP.NET page that lets a logged-in user build a filter clause one condition at a time, then
 * test it against a table and return it to the window that opened it. The settings arrive once in
 * Session["strContext"] and are moved into ViewState so later postbacks still have them. The
 * toolbar handler adds conditions to txtFilterClause, switches between typed and chosen values,
 * clears the clause, or checks it with a query. Changing the field refills the list of choosable
 * values, either from presets or from distinct database values.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.inventory.Query
{
	/// <summary>
	/// common_filter_frame 的摘要说明。
	/// </summary>
	public class common_filter_frame : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;

		/// <summary>
		/// Slots: [0] comma-separated field captions, [1] matching field values, [2] table name,
		/// [3] optional extra where condition, [4] onward preset lists of the form
		/// "caption,value,text,value,text…".
		/// </summary>
		protected string[] theContext;

		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new
			System.Data.SqlClient.SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		

		private void Page_Load(object sender, System.EventArgs e)
		{
			// The clause is rebuilt from ViewState on every request, so it survives postbacks.
			txtFilterClause.Text = Convert.ToString(ViewState["FilterClause"]);
			if (Session["uid"]==null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			if ( ! this.Page.IsPostBack )
			{
				if (Session["strContext"]!=null)
				{
						this.ViewState["strContext"] = Session["strContext"];
				}

				// Clearing the session copy means the context is used only once; ViewState keeps
				// it from here on.
				Session["strContext"] = null ;

				ddlLogic.Enabled = false ;

				theContext = (string[])this.ViewState["strContext"] ;

				string [] showtext,showvalue;

				// Captions and values are paired by index, so [1] needs at least as many entries
				// as [0].
				showtext = theContext[0].Split(',');
				showvalue = theContext[1].Split(',');

				int i ;
				ListItem li ;
				for(i=0;i<=showtext.GetUpperBound(0);i++)
				{
					li = new ListItem(showtext[i],showvalue[i]);
					ddlField.Items.Add(li);
				}
			}

			// Page fields are not kept between requests, so the array is read again from ViewState
			// each time.
			theContext = (string[])this.ViewState["strContext"] ;

		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by their ToString text, "ToolbarButton - " followed by the
			// button id.
			if (sender.ToString() == "ToolbarButton - btnCancel") 
			{
				ddlLogic.Enabled = false;
				JSUtil.CloseWindow(this);
				return;
			}

			if (sender.ToString() == "ToolbarButton - btnAdd") 
			{
				string txtValue ;

				// The value comes from whichever input is visible; an empty member list gives "",
				// which is rejected.
				if ( txtFilterValue.Visible == true	)
					txtValue = txtFilterValue.Text.Trim() ;
				else if (ddlFieldMembers.Items.Count > 0) 
						txtValue = ddlFieldMembers.SelectedItem.Value;
					else txtValue = "";

				if (txtValue == "")	
				{ 	
					JSUtil.Alert(this,"筛选值不能为空！") ;
					return ;
				}
 
				ddlLogic.Enabled = true;

				// Single quotes are doubled, and for 包含 the value is wrapped, e.g. abc becomes
				// %abc%.
				txtValue = txtValue.Replace("'","''");
				
				if (ddlOperator.SelectedItem.Text == "包含")
					txtValue = "%"+txtValue+"%" ;

				if (Toolbar1.Items[0].Enabled == false )
					UIUtil.EnableToolbarButton(Toolbar1,"确定",true);

				// Each line is logic + field + operator + 'value' + newline; the first line uses
				// logic item 0, after which item 1 is selected for later lines.
				txtFilterClause.Text = txtFilterClause.Text + ddlLogic.SelectedItem.Value + ddlField.SelectedItem.Value + ddlOperator.SelectedItem.Value ;
				txtFilterClause.Text = txtFilterClause.Text + "'" + txtValue + "' \n" ;
				ViewState["FilterClause"] = txtFilterClause.Text;

				if (ddlLogic.SelectedIndex == 0)
					ddlLogic.SelectedIndex = 1 ;

				return;
			}
			if (sender.ToString() == "ToolbarButton - btnChoose") 
			{
				// Toolbar item 2 is treated as the choose button; its caption switches between 选择
				// and 编辑.
				ToolbarButton tbButton = (ToolbarButton)Toolbar1.Items[2];
				if (tbButton.Text == "选择") 
				{
					tbButton.Text = "编辑";
					tbButton.ImageUrl="../../images/edit.png";
					txtFilterValue.Visible = false ;
					ddlFieldMembers.Visible= true ;
					// Called directly so the member list fills as soon as it becomes visible.
					ddlField_SelectedIndexChanged(null,null);
				}
				else
				{
					tbButton.Text = "选择";
					tbButton.ImageUrl="../../images/choose.png";
					txtFilterValue.Visible = true ;
					ddlFieldMembers.Visible= false ;
				}

				return;
			}
			if (sender.ToString() == "ToolbarButton - btnClear") 
			{
				ddlLogic.SelectedIndex = 0 ;
				UIUtil.EnableToolbarButton(Toolbar1,"确定",false);
				txtFilterClause.Text = "" ;
				ViewState["FilterClause"] = "";
				return;
			}
			
			if (sender.ToString() == "ToolbarButton - btnOK") 
			{
				SqlCommand cm = new SqlCommand();
				cm.Connection = sqlConnection1 ;
				SqlDataAdapter myCommand = new SqlDataAdapter();
				DataSet myDataSet = new DataSet();
 
				// Only one row is fetched, since the query just checks that the clause runs; any
				// exception while parameterizing or filling shows the format alert.
				cm.CommandText = "select  top 1 * from " + theContext[2] + "  where " ;
				
				myCommand.SelectCommand = cm;

				try
				{
					cm.CommandText += DBUtil.ParameterizeFilter(txtFilterClause.Text, cm);
					myCommand.Fill(myDataSet);
				}
				catch
				{
					JSUtil.Alert(this,"筛选字符串格式错误！");
					sqlConnection1.Close();
					return ;
				}

				// Success is passed back through session keys and window.returnValue before the
				// window closes.
				Session.Add("Event","Filter");
				Session.Add("EventArg",txtFilterClause.Text);
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
				return;
					
			}
		}

		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Values are loaded only while the member list is shown.
			if ( ddlFieldMembers.Visible == false	)
				return ;

			ddlFieldMembers.Items.Clear();

			ListItem li;
			String [] values;

			if ( theContext.Length >= 5 )
			{
				for(int i=4; i<theContext.Length ;i++)
				{
					values = theContext[i].Split(',');
					
					if ( values[0] == ddlField.SelectedItem.Text )
					{
						// Value sits at j and text at j+1, so a preset entry needs an odd length.
						for(int j=1;j<values.Length;j=j+2)
						{
							li = new ListItem(values[j+1],values[j]);
							ddlFieldMembers.Items.Add(li);
						}
						return;
					}
				}
			}

			DBZenberia db = new DBZenberia();
			string strSql = "Select distinct " + ddlField.SelectedItem.Value + "  FROM  " + theContext[2] ;

			// This first query is used only to check the column type; date columns are queried
			// again as mm/dd/yyyy text (style 101).
			db.ExecuteSelectCommand(strSql,"类型");
			
			if (db.theDataSet.Tables["类型"].Columns[0].DataType
				== System.Type.GetType("System.DateTime"))
			{
				strSql = "Select distinct convert(char(10)," + ddlField.SelectedItem.Value + ",101) as " + ddlField.SelectedItem.Text 
					+ "  FROM  " + theContext[2] ;
			}

			if (theContext.Length >= 4 && theContext[3] != null && theContext[3] != "")
				strSql = strSql + " where  " + theContext[3];

			strSql = strSql + " order by " + ddlField.SelectedItem.Value ;
			db.ExecuteSelectCommand(strSql,"表名");

			DataTable dt = db.theDataSet.Tables["表名"];

			for (int i=0;i<dt.Rows.Count;i++)
			{
				// The text and the value of each item are the same database value.
				li = new ListItem(dt.Rows[i][0].ToString(),
									dt.Rows[i][0].ToString()
									);

				ddlFieldMembers.Items.Add(li);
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
	}
}
