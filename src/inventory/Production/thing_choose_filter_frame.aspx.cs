/*
 * A popup filter builder for the joined requisition and material tables. Page_Load checks the
 * login session, copies the session where-clause into ViewState and fills the field list with
 * table-qualified column names shown under captions. Toolbar clicks are told apart by the sender's
 * string form. Add appends a logic-field-operator-value fragment to the clause text, which is kept
 * in ViewState. Choose switches value entry between a text box and a dropdown of existing values
 * loaded by ddlField_SelectedIndexChanged, and clear resets the clause. OK test-runs the clause
 * and hands it back through the session as a Filter event before closing the window.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using System.Data.SqlClient;
namespace brametra.inventory.Production
{
	public class thing_choose_filter_frame : System.Web.UI.Page
	{
        protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
        protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
        protected System.Web.UI.WebControls.TextBox txtFilterClause;
        protected System.Web.UI.WebControls.TextBox txtFilterValue;
        protected System.Web.UI.WebControls.DropDownList ddlOperator;
        protected System.Web.UI.WebControls.DropDownList ddlField;
        protected System.Web.UI.WebControls.DropDownList ddlLogic;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Restored on every request, postbacks included, because ViewState holds the copy that
			// each add or clear writes.
			txtFilterClause.Text=Convert.ToString(ViewState["FilterClause"]);
			if(Session["uid"]==null||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			if(!this.Page.IsPostBack)
			{
				// The session where-clause only narrows the distinct-value lookup; an empty string
				// means no extra condition.
				if(Session["strWhere"]!=null)
				{
					ViewState["strWhere"]=Session["strWhere"];
				}
				else
				{
					ViewState["strWhere"]="";
				}
				
				string[] columns=new string[4];
                columns[0] = "生产控制_限额领料.子项编号";
                columns[1] = "物料档案_基本档案.物料名称";
                columns[2] = "生产控制_限额领料.领料仓库";
                columns[3] = "生产控制_限额领料.批次编号";
				string[] columnsname=new string[4];
                columnsname[0] = "物料编号";
                columnsname[1] = "物料名称";
                columnsname[2] = "领料仓库";
                columnsname[3] = "批次编号";
				// The logic dropdown stays disabled until the first add, so the first fragment
				// uses the item at index 0.
				ddlLogic.Enabled=false;
				for(int i=0;i<=columns.GetUpperBound(0);i++)
				{
					// Display text is the caption; the value is the qualified column name that
					// goes into the clause.
					ListItem theItem=new ListItem(columnsname[i],columns[i]);
					ddlField.Items.Add(theItem);
				}
		
			}
			
		}
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are identified by the sender's ToString text, which carries the button id.
			if(sender.ToString()=="ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
			}
			if(sender.ToString()=="ToolbarButton - btnAdd")
			{
				ddlLogic.Enabled=true;
				string strToAdd;
				// The value comes from whichever input btnChoose has made visible.
				if(txtFilterValue.Visible)
					strToAdd=txtFilterValue.Text.Trim();
				else
					strToAdd=ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;
				
				if(strToAdd=="")
				{
					JSUtil.Alert(this,"筛选值不能为空！");
					return;
				}

				// Single quotes are doubled so the value stays inside the quoted literal appended
				// below; O'Neil becomes O''Neil.
				strToAdd=strToAdd.Replace("'","''");

				// For the contains operator, abc becomes %abc%, so the value matches anywhere in
				// the column.
				if(ddlOperator.SelectedItem.Text=="包含")
				{
					strToAdd="%"+strToAdd+"%";
				}

				// Enables the OK button once a first fragment exists.
				if(!Toolbar1.Items[0].Enabled)
				{
					UIUtil.EnableToolbarButton(Toolbar1,"确定",true);
				}
				// Each fragment is the logic value, field value, operator value and quoted value,
				// ended by a newline.
				txtFilterClause.Text=txtFilterClause.Text+ddlLogic.SelectedItem.Value+ddlField.SelectedItem.Value
					+ddlOperator.SelectedItem.Value;

				txtFilterClause.Text=txtFilterClause.Text+"'"+strToAdd+"' "+"\n";
				ViewState["FilterClause"]=txtFilterClause.Text;
				// After the first fragment the logic dropdown moves to index 1, so later fragments
				// use that connector.
				if(ddlLogic.SelectedIndex==0)
				{
					ddlLogic.SelectedIndex=1;
				}

				#region 增加：如果选择域是开关，则当场检查
				if(ddlField.SelectedItem.Text=="开关")
				{
					if(strToAdd!="0"&&strToAdd!="1")
					{
						JSUtil.Alert(this,"筛选值必须为0或1！");
						return;
					}
					if(ddlOperator.SelectedItem.Text=="包含")
					{
						JSUtil.Alert(this,"筛选条件不能为“包含”！");
						return;
					}
					if(!Toolbar1.Items[0].Enabled)
					{
						UIUtil.EnableToolbarButton(Toolbar1,"确定",true);
					}
					txtFilterClause.Text=txtFilterClause.Text+ddlLogic.SelectedItem.Value+ddlField.SelectedItem.Text
						+ddlOperator.SelectedItem.Text;

					txtFilterClause.Text=txtFilterClause.Text+strToAdd+" "+"\n";
					ViewState["FilterClause"]=txtFilterClause.Text;
					if(ddlLogic.SelectedIndex==0)
					{
						ddlLogic.SelectedIndex=1;
					}
			

				}
				#endregion

			}
			if(sender.ToString()=="ToolbarButton - btnChoose")
			{
				// The third toolbar item is taken as the choose button; its text toggles between
				// 选择 and 编辑.
				Microsoft.Web.UI.WebControls.ToolbarButton theToolbarButton=(Microsoft.Web.UI.WebControls.ToolbarButton)Toolbar1.Items[2];
				if(theToolbarButton.Text=="选择")
				{
					theToolbarButton.Text="编辑";
					theToolbarButton.ImageUrl="../../images/edit.png";
					txtFilterValue.Visible=false;
					ddlFieldMembers.Visible=true;
					// Called directly with null arguments, after the dropdown is made visible,
					// because the handler returns early while it is hidden.
					ddlField_SelectedIndexChanged(null,null);
				}	
				else
				{
					theToolbarButton.Text="选择";
					theToolbarButton.ImageUrl="../../images/choose.png";
					txtFilterValue.Visible=true;
					ddlFieldMembers.Visible=false;
				}
			}
			if(sender.ToString()=="ToolbarButton - btnClear")
			{
				// Clearing returns logic to its first item and disables OK until a new fragment is
				// added.
				ddlLogic.SelectedIndex=0;
				UIUtil.EnableToolbarButton(Toolbar1,"确定",false);
				txtFilterClause.Text="";
				ViewState["FilterClause"]="";
			}
			if(sender.ToString()=="ToolbarButton - btnOK")
			{
				SqlCommand cmd=new SqlCommand();
				cmd.Connection=this.sqlConnection1;
                // Top 0 fetches no rows; the query only checks that the clause runs against the
                // joined tables.
                cmd.CommandText = "select  top 0 * from  生产控制_限额领料,物料档案_基本档案  where ";
				sqlConnection1.Open();
				SqlDataReader dr;
				try
				{
					// Any exception while building or executing the command is reported as a
					// format error, and the connection is closed before returning.
					cmd.CommandText+=DBUtil.ParameterizeFilter(txtFilterClause.Text,cmd);
					dr=cmd.ExecuteReader();
				}
				catch
				{
					JSUtil.Alert(this,"筛选字符串格式错误！");
					sqlConnection1.Close();
					return;
				}
				dr.Close();
				sqlConnection1.Close();
				// The main grid page reads Event and EventArg on its next load; returnValue tells
				// the opener to submit.
				Session.Add("Event","Filter");
				Session.Add("EventArg",txtFilterClause.Text);
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
			}
		}

		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(!ddlFieldMembers.Visible)
				return;
            // Distinct values of the chosen column from the inner join, sorted by that column.
            string strSql = "Select distinct " + ddlField.SelectedItem.Value + "  FROM   生产控制_限额领料,物料档案_基本档案 where   生产控制_限额领料.子项编号=物料档案_基本档案.物料编号  ";
			if(ViewState["strWhere"].ToString()!="")
			{
				strSql=strSql+" and   "+ViewState["strWhere"].ToString();
			}
			strSql=strSql+" order by "+ddlField.SelectedItem.Value;
            DBZenberia theDBZenberia = new DBZenberia();

            theDBZenberia.ExecuteSelectCommand(strSql, "生产控制_限额领料");
            DataTable dt = theDBZenberia.theDataSet.Tables["生产控制_限额领料"];
			// The list is rebuilt on each call, and each row's first column becomes both text and
			// value.
			ddlFieldMembers.Items.Clear();
			for(int i=0;i<dt.Rows.Count;i++)
			{
				ListItem	theItem=new ListItem(dt.Rows[i][0].ToString(),dt.Rows[i][0].ToString());
				ddlFieldMembers.Items.Add(theItem);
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

        protected SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

	}
}
