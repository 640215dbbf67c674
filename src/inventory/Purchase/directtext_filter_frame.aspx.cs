/*
 * Builds a WHERE clause for 仓储库存_业务主表 one condition at a time in a dialog. Each Add appends a line
 * to txtFilterClause, which is mirrored in ViewState["FilterClause"] and restored on every
 * request. OK test-runs the clause, then passes it in Session as EventArg with Event set to
 * Filter, and closes the dialog.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Configuration;
namespace brametra.inventory.Purchase
{
	public class directtext_filter_frame : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		protected SqlConnection sqlConnection1 = 
			new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Restored first so that appended lines accumulate across postbacks; on first load
			// ViewState is empty and the box starts blank.
			txtFilterClause.Text=Convert.ToString(ViewState["FilterClause"]);
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			if(!this.Page.IsPostBack)
			{
				// The first condition needs no connective, so the logic list stays locked until a
				// line exists. Each field item uses the column name as both its text and its
				// value.
				ddlLogic.Enabled=false;
                string[] strField={"单据编号","单据日期","状态"};

				ListItem Item;				
                Item=new ListItem(strField[0],strField[0]);
                ddlField.Items.Add(Item);
                Item=new ListItem(strField[1],strField[1]);
                ddlField.Items.Add(Item);
                Item=new ListItem(strField[2],strField[2]);
                ddlField.Items.Add(Item);
            }
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
			}
			if(sender.ToString()=="ToolbarButton - btnAdd")
			{
				ddlLogic.Enabled=true;
				string strFilterValue;
				// The value comes from the text box, or in choose mode from the selected list
				// item; an empty value stops here.
				if(txtFilterValue.Visible)
				{
					strFilterValue=txtFilterValue.Text.Trim();
				}
				else
				{
					strFilterValue=ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;
				}
				if(strFilterValue=="")
				{
					JSUtil.Alert(this,"筛选值不能为空！");
					return;
				}
				// Quotes are doubled for the SQL literal, and 包含 wraps the value in percent signs,
				// so abc becomes %abc%.
				strFilterValue=strFilterValue.Replace("'","''");
				if(ddlOperator.SelectedItem.Text=="包含")
				{
					strFilterValue="%"+strFilterValue+"%";
				}
				if(!Toolbar1.Items[0].Enabled)
				{
					UIUtil.EnableToolbarButton(Toolbar1,"确定",true);
				}
				// Each line is logic, field and operator, then the quoted value and a newline.
				// After the first line the logic list moves to its second entry, so later lines
				// get a connective.
				txtFilterClause.Text +=ddlLogic.SelectedItem.Value+ddlField.SelectedItem.Value+ddlOperator.SelectedItem.Value;
					
				txtFilterClause.Text+="'"+strFilterValue+"' \n";
				ViewState["FilterClause"]=txtFilterClause.Text;
				if(ddlLogic.SelectedIndex==0)
				{
					ddlLogic.SelectedIndex=1;
				}
					if(ddlField.SelectedItem.Text=="开关")
					{
						if(strFilterValue!="0" && strFilterValue!="1")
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
						txtFilterClause.Text +=ddlLogic.SelectedItem.Value+ddlField.SelectedItem.Text+ddlOperator.SelectedItem.Text;
					
						txtFilterClause.Text+=strFilterValue+" \n";
						ViewState["FilterClause"]=txtFilterClause.Text;
						if(ddlLogic.SelectedIndex==0)
						{
							ddlLogic.SelectedIndex=1;
						}

					}
			}
			if (sender.ToString()=="ToolbarButton - btnChoose")
			{
				// btnChoose is taken by position as the third item. Its label names the mode the
				// next click switches to, and switching to the list fills it for the current
				// field.
				ToolbarButton tbbtnChoose=(ToolbarButton)Toolbar1.Items[2];
				if(tbbtnChoose.Text=="选择")//非文本框方式
				{
					tbbtnChoose.Text="编辑";//下次按按钮时处于文本框方式
					tbbtnChoose.ImageUrl="../../images/edit.png";	
					txtFilterValue.Visible=false;
					ddlFieldMembers.Visible=true;
					ddlField_SelectedIndexChanged(null,null);
				}
				else//文本框方式
				{
					tbbtnChoose.Text="选择";//下次按按钮时处于非文本框方式
					tbbtnChoose.ImageUrl="../../images/choose.png";	
					txtFilterValue.Visible=true;
					ddlFieldMembers.Visible=false;
				}
			}
			if (sender.ToString()=="ToolbarButton - btnClear")
			{
				ddlLogic.SelectedIndex=0; 
				UIUtil.EnableToolbarButton(Toolbar1,"确定",false);
				ddlLogic.Enabled=false;
				txtFilterClause.Text="";
				ViewState["FilterClause"]="";
			}
			if (sender.ToString()=="ToolbarButton - btnOK")
			{
				SqlCommand cmd = new SqlCommand();
				cmd.Connection=sqlConnection1;
				// TOP 0 returns no rows, but SQL Server must still parse the statement and resolve
				// its columns, so a malformed clause fails in ExecuteReader and is reported.
				cmd.CommandText = "select  top 0 * from 仓储库存_业务主表  where " +txtFilterClause.Text;
				sqlConnection1.Open();
				SqlDataReader Reader;
				try
				{
					Reader=cmd.ExecuteReader();
				}
				catch
				{
					JSUtil.Alert(this,"筛选字符串格式错误！");
					sqlConnection1.Close();
					return;
				}
				Reader.Close();
				sqlConnection1.Close();
				
				Session.Add("Event","Filter");
				Session.Add("EventArg",txtFilterClause.Text);
				// returnValue SubmitForm tells the window that opened the dialog that it ended
				// through OK.
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);

			}
		}

		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(!ddlFieldMembers.Visible)
			{
				return;
			}
            // Distinct values of the chosen column, limited to 业务编号 '6301', 状态 OP or CL and 有无订单 S
            // in any case.
            string StrSql="Select distinct " +ddlField.SelectedItem.Text+"  FROM  仓储库存_业务主表 where "+"业务编号='"+"6301"+"' and " +"    (状态='OP' " +" or 状态='CL') and upper(有无订单)='" + "S" + "'"+"  order by "+ddlField.SelectedItem.Text;

            DBZenberia db=new DBZenberia();
			db.ExecuteSelectCommand(StrSql,"仓储库存_业务主表");
			System.Data.DataTable dt=db.theDataSet.Tables["仓储库存_业务主表"];
			ddlFieldMembers.Items.Clear();
			for(int i=0;i<dt.Rows.Count;i++)
			{
				ListItem Item;
				// For the third field, 状态, OP and CL are shown as 未改库存 and 已改库存, while the item
				// value keeps the code.
				if(ddlField.SelectedIndex!=2)
				{
					Item=new ListItem(dt.Rows[i][0].ToString(),dt.Rows[i][0].ToString());
				}
				else
				{
					Item=new ListItem(dt.Rows[i][0].ToString().Replace("OP","未改库存").Replace("CL","已改库存"),dt.Rows[i][0].ToString());
				}
				ddlFieldMembers.Items.Add(Item);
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
