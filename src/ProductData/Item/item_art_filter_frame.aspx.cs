/*
 * Builds a filter clause for rows of 工艺路线_工艺文件, one condition per Add click, then test-runs it
 * against the database before handing it back. The field list comes from the session array
 * "strstemporarily" filled by item_art_frame. The material id comes from EditID or the first grid
 * selection and is then carried in ViewState. The clause text is kept in ViewState["FilterClause"]
 * and restored by Page_Load on every request, before any toolbar handler appends to it. On OK the
 * clause reaches item_art_frame through the session keys "Event" and "EventArg".
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Microsoft.Web.UI.WebControls;

namespace brametra.ProductData.Item
{
	/// <summary>
	/// item_art_filter_frame 的摘要说明。
	/// </summary>
	public class item_art_filter_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected string strID="";
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected DatabaseCenter theDBCenter = new DatabaseCenter(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection();
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Replaces the posted text with the saved clause, so btnAdd always appends to the
			// stored clause and direct edits to the box are dropped.
			txtFilterClause.Text=Convert.ToString(ViewState["FilterClause"]);
			sqlConnection1.ConnectionString =System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];
			// Without a logged-in uid the request is redirected to the login page and ended before
			// any session data below is read.
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
	

			if (! this.Page.IsPostBack)
			{
				// EditID wins over the grid selection; with neither set, strID stays empty and
				// member lookups match 物料编号 = ''.
				if(Session["EditID"]!=null)
				{
					strID=Session["EditID"].ToString();
				}
				else
				{
					if(Session["DataGridSelection"]!=null)
					{
						strID=((string[])Session["DataGridSelection"])[0];
					}
				}
				// Each stored column name becomes both the text and the value of a field choice.
				string[] strs=(string[])Session["strstemporarily"];
				ListItem li;
				for(int i=0;i<=strs.GetUpperBound(0);i++)
				{
					li=new ListItem(strs[i],strs[i]);
					ddlField.Items.Add(li);
				}
				ViewState["strID"]=strID;
			}
			else
			{
				strID=(string)ViewState["strID"];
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
			string temp="";
			// Buttons are told apart by the sender's ToString text, which includes the toolbar
			// button id.
			if(sender.ToString()=="ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
				return;
			}

			if(sender.ToString()=="ToolbarButton - btnAdd")			//添加一个筛选小句
			{
				if( txtFilterValue.Visible)
				{
					temp=txtFilterValue.Text.Trim();
				}
				else
				{
					if(	ddlFieldMembers.SelectedIndex!=-1)
					{
						temp=ddlFieldMembers.SelectedItem.Value;
					}
				}
				if(temp=="")
				{
					JSUtil.Alert(this,new ZenberiaDataBase().Info(1511));
					return;
				}
				// Single quotes are doubled so a value like O'Neil becomes 'O''Neil' inside the
				// quoted literal.
				temp=temp.Replace("'","''");
				// 包含 is refused unless the field's type in 工艺路线_工艺文件 is string; for string fields
				// the value is then wrapped in % signs, e.g. ab becomes %ab%.
				if(ddlOperator.SelectedItem.Text=="包含" && theDBCenter.GetTableFieldType(ddlField.SelectedItem.Text,"工艺路线_工艺文件")!=System.Type.GetType("System.String"))
				{
					JSUtil.Alert(this,"包含只能为字符串型");
					return;
				}

				if(ddlOperator.SelectedItem.Text=="包含" && theDBCenter.GetTableFieldType(ddlField.SelectedItem.Text,"工艺路线_工艺文件")==System.Type.GetType("System.String"))
				{
					temp="%"+temp+"%";
				}
				if(!Toolbar1.Items[0].Enabled)
				{
					UIUtil.EnableToolbarButton(Toolbar1,"确定",true);
				}
				// Each clause is logic value + field name + operator value + value; string values
				// are quoted and end in a newline, other types are appended bare.
				txtFilterClause.Text +=ddlLogic.SelectedItem.Value+ddlField.SelectedItem.Text+ddlOperator.SelectedItem.Value;
				if(theDBCenter.GetTableFieldType(ddlField.SelectedItem.Text,"工艺路线_工艺文件")==System.Type.GetType("System.String"))
				{
					txtFilterClause.Text+="'"+temp+"' \n";
				}
				else
				{
					txtFilterClause.Text +=temp;
				}
				ViewState["FilterClause"]=txtFilterClause.Text;

				// After the first clause the logic list moves to its second entry, so the next
				// clause starts with that connective.
				if(ddlLogic.SelectedIndex==0)
				{
					ddlLogic.SelectedIndex=1;
				}
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnChoose")			//选择字段枚举值<=>输入自定义值
			{
				// The third toolbar item toggles between 选择 and 编辑, and its text tells which value
				// input is currently shown.
				ToolbarButton btn=(ToolbarButton)(Toolbar1.Items[2]);
				if(((ToolbarLabel)btn).Text=="选择")
				{
					((ToolbarLabel)btn).Text="编辑";
					((ToolbarLabel)btn).ImageUrl  ="../../images/edit.png";
					txtFilterValue.Visible=false;
					ddlFieldMembers.Visible=true;
					// Called directly to fill the member list for the current field now that the
					// list is visible.
					ddlField_SelectedIndexChanged(null,null);
				}
				else
				{
					((ToolbarLabel)btn).Text="选择";
					((ToolbarLabel)btn).ImageUrl  ="../../images/choose.png";
					txtFilterValue.Visible=true;
					ddlFieldMembers.Visible=false;
				}
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnClear")
			{
				txtFilterClause.Text="";
				ViewState["FilterClause"]="";
				Toolbar1.Items[0].Enabled=false;
				UIUtil.EnableToolbarButton(Toolbar1,"确定",false);
				ddlLogic.SelectedIndex=0;
				return;

			}
			if(sender.ToString()=="ToolbarButton - btnOK")
			{
				SqlCommand c;
				c=new SqlCommand();
				c.Connection=sqlConnection1;
				// top 0 returns no rows, so the query only checks that the clause is valid SQL for
				// this table; any failure, including one from DBUtil.ParameterizeFilter, is caught
				// and shown.
				c.CommandText="select top 0 * from 工艺路线_工艺文件 where ";
				sqlConnection1.Open();
				SqlDataReader dr;
				try
				{
				c.CommandText+=DBUtil.ParameterizeFilter(txtFilterClause.Text,c);
				dr=c.ExecuteReader(); 
				}
				catch(Exception Ecp)
				{
					JSUtil.Alert(this,"筛选字符串格式错误！"+Ecp.Message);
					sqlConnection1.Close();
					return;
				}
				dr.Close();
				sqlConnection1.Close(); 
				// item_art_frame's Page_Load reads these keys and runs its filter query with the
				// clause; the returnValue tells the opener to submit.
				Session.Add("Event","Filter");
				Session.Add("EventArg",txtFilterClause.Text);
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
				return;
			}

		}

		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(!ddlFieldMembers.Visible)
			{
				return;
			}
			// The field name is bracketed with any ] doubled, e.g. a]b becomes [a]]b], so it is
			// read as one identifier.
			string field="["+ddlField.SelectedItem.Text.Replace("]","]]")+"]";
			SqlCommand c;
			c=new SqlCommand();
			c.Connection=sqlConnection1;
			c.CommandText="select distinct "+field+" from 工艺路线_工艺文件  "+
				" where  物料编号=@id order by "+field;
			c.Parameters.Add(new SqlParameter("@id",strID==null ? "" : strID));
			sqlConnection1.Open();
			SqlDataReader dr;
			dr=c.ExecuteReader(); 
			// Cleared first so values from the previously chosen field do not remain in the list.
			ddlFieldMembers.Items.Clear();
			while(dr.Read())
			{
				ddlFieldMembers.Items.Add(dr[0].ToString());
			}
			dr.Close();
			sqlConnection1.Close();

		}
	}
}
