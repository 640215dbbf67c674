/*
 * A pop-up page for building a filter: the user picks a field, an operator and a value, and Add
 * appends one condition line to txtFilterClause, whose text survives postbacks through
 * ViewState["FilterClause"]. The Choose button switches value entry between free text and a
 * drop-down of distinct values of the chosen field, read from 仓储库存_业务主表. OK test-runs the clause
 * as the WHERE part of a zero-row query on that table, then hands it to the opener through the
 * Session keys "Event" and "EventArg" and closes the window. Clear empties the clause.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI.WebControls;
using System.Web;
using System.Web.UI;
using Microsoft.Web.UI.WebControls;

namespace brametra.inventory.Production
{
	/// <summary>
	/// createhaveuntread_filter_frame 的摘要说明。
	/// </summary>

    //在OnInit方法中，先调用InitializeComponent方法，再OnInit初始化，目地使主框架图的控件能够运行
	public class createhaveuntread_filter_frame : System.Web.UI.Page
	{
		protected Toolbar Toolbar1;
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		/// <summary>
		/// Built for each page instance from the app setting; only the OK branch opens and closes
		/// it.
		/// </summary>
		protected SqlConnection sqlConnection1=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Restores the clause on every request; on the first request ViewState holds nothing
			// and Convert.ToString yields "".
			txtFilterClause.Text=Convert.ToString(ViewState["FilterClause"]);
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			if(!Page.IsPostBack)
			{
				// The first condition needs no connector, so ddlLogic stays disabled until the
				// first Add enables it.
				ddlLogic.Enabled=false;
				// Each item's Value equals its Text, and that text goes straight into the clause
				// and into the SQL as a column name; index 2 gets special display handling in
				// ddlField_SelectedIndexChanged.
				string[] arrField = new string[]{"单据编号", "单据日期", "状态"};
				ListItem item=new ListItem(arrField[0], arrField[0]);
				ddlField.Items.Add(item);
				item=new ListItem(arrField[1], arrField[1]);
				ddlField.Items.Add(item);
				item=new ListItem(arrField[2], arrField[2]);
				ddlField.Items.Add(item);
			}
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// The clicked button is recognised by its ToString text, "ToolbarButton - " followed
			// by its id.
			if(sender.ToString() == "ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
				return;
			}
			if(sender.ToString() == "ToolbarButton - btnAdd")
			{
				ddlLogic.Enabled=true;
				string strVal;
				// The value source follows whichever control the Choose toggle has made visible.
				if(txtFilterValue.Visible)
					strVal=txtFilterValue.Text.Trim();
				else
					strVal=ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;
				if(strVal=="")
				{
					JSUtil.Alert(this, "筛选值不能为空！");
					return;
				}
				// Doubling quotes keeps the value inside its quoted literal, e.g. O'Neil becomes
				// 'O''Neil'.
				strVal=strVal.Replace("'", "''");
				// For 包含 the value is wrapped in %, e.g. A1 becomes %A1%.
				if(ddlOperator.SelectedItem.Text=="包含")
					strVal="%" + strVal + "%";
				if(!Toolbar1.Items[0].Enabled)
					UIUtil.EnableToolbarButton(Toolbar1, "确定", true);
				// Each line is the connector Value, field Value and operator Value, then the
				// quoted value, a space and a newline.
				txtFilterClause.Text+=ddlLogic.SelectedItem.Value
					+ ddlField.SelectedItem.Value + ddlOperator.SelectedItem.Value;
				txtFilterClause.Text+="'" + strVal + "' \n";
				ViewState["FilterClause"]=txtFilterClause.Text;
				// After the first condition the connector moves off index 0, so later lines get
				// one from the list.
				if(ddlLogic.SelectedIndex==0)
					ddlLogic.SelectedIndex=1;
              
				if(ddlField.SelectedItem.Text=="开关")
				{
					if(strVal!="0" && strVal!="1")
					{
						JSUtil.Alert(this, "筛选值必须为0或1！");
						return;
					}
					if(ddlOperator.SelectedItem.Text=="包含")
					{
						JSUtil.Alert(this, "筛选条件不能为“包含”！");
						return;
					}
					if(!Toolbar1.Items[0].Enabled)
						UIUtil.EnableToolbarButton(Toolbar1, "确定", true);
					txtFilterClause.Text+=ddlLogic.SelectedItem.Value
						+ ddlField.SelectedItem.Text + ddlOperator.SelectedItem.Text;
					txtFilterClause.Text+=strVal + " \n";
					ViewState["FilterClause"]=txtFilterClause.Text;
					if(ddlLogic.SelectedIndex==0)
						ddlLogic.SelectedIndex=1;
				}
				return;
			}
			if(sender.ToString() == "ToolbarButton - btnChoose")
			{
				// Items[2] is taken to be the Choose button; its text flips between 选择 and 编辑.
				ToolbarButton button=(ToolbarButton)Toolbar1.Items[2];
				if(button.Text=="选择")
				{
					button.Text="编辑";
					button.ImageUrl = "../../images/edit.png";
					txtFilterValue.Visible=false;
					ddlFieldMembers.Visible=true;
					// Fills the value list for the current field right after it becomes visible;
					// the handler returns early while the list is hidden.
					ddlField_SelectedIndexChanged(null, null);
				}
				else
				{
					button.Text="选择";
					button.ImageUrl = "../../images/choose.png";
					txtFilterValue.Visible=true;
					ddlFieldMembers.Visible=false;
				}
				return;
			}
			if(sender.ToString() == "ToolbarButton - btnClear")
			{
				ddlLogic.SelectedIndex=0;
				UIUtil.EnableToolbarButton(Toolbar1, "确定", false);
				txtFilterClause.Text="";
				ViewState["FilterClause"]="";
				return;
			}
			if(sender.ToString() == "ToolbarButton - btnOK")
			{
				//检验筛选字符串的语法是否正确
				SqlCommand sqlc=new SqlCommand();
				sqlc.Connection=sqlConnection1;
				// top 0 returns no rows, so the query only checks that the clause is accepted.
				sqlc.CommandText="select  top 0 * from 仓储库存_业务主表 " +
					"where ";
				sqlConnection1.Open();
				SqlDataReader sqld;
				try
				{
					sqlc.CommandText+=DBUtil.ParameterizeFilter(txtFilterClause.Text, sqlc);
					sqld=sqlc.ExecuteReader();
				}
				catch
				{
					// Any exception from building or running the command lands here; the
					// connection is closed before returning.
					JSUtil.Alert(this, "筛选字符串格式错误！");
					sqlConnection1.Close();
					return;
				}
				sqld.Close();
				sqlConnection1.Close();

				//将筛选条件设置到主框架上
				Session.Add("Event", "Filter");
				Session.Add("EventArg", txtFilterClause.Text);
				JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
				return;
			}
		}

		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(!ddlFieldMembers.Visible)
				return;
            string  strSQL;

            // Distinct values of the chosen field, limited to rows with 业务编号 '8102', 有无订单 'R' and
            // 状态 OP or CL, sorted by that field.
            strSQL = @"Select distinct " + ddlField.SelectedItem.Text +
               @"  FROM  仓储库存_业务主表 where 业务编号='8102' and  有无订单='R' and   (状态='OP' or 状态='CL')  
                    order by " + ddlField.SelectedItem.Text;
            DBZenberia myDBase = new DBZenberia();
            myDBase.ExecuteSelectCommand(strSQL, "仓储库存_业务主表");
            DataTable thisTable = myDBase.theDataSet.Tables["仓储库存_业务主表"];

            // Cleared first so switching fields does not pile up old values.
            ddlFieldMembers.Items.Clear();
            ListItem item;           
            for (int i = 0; i < thisTable.Rows.Count; i++)
            {
                // For 状态 the shown text maps OP and CL to labels, while Value keeps the raw code
                // used in the clause.
                if (ddlField.SelectedIndex != 2)
                    item = new ListItem(thisTable.Rows[i][0].ToString(), thisTable.Rows[i][0].ToString());
                else
                    item = new ListItem(thisTable.Rows[i][0].ToString().Replace("OP", "未改库存").Replace("CL", "已改库存"), thisTable.Rows[i][0].ToString());
                ddlFieldMembers.Items.Add(item);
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器
		/// 修改此方法的内容。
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
