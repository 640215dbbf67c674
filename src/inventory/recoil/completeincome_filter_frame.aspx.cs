/*
 * Builds a filter clause over 仓储库存_业务主表 in a dialog. Each Add appends one condition, made of
 * joiner, field, operator and quoted value, to a clause kept in ViewState and shown in
 * txtFilterClause. OK test-runs the clause with a TOP 0 query. If that succeeds, the clause goes
 * into Session["EventArg"], Session["Event"] is set to "Filter", and window.returnValue asks the
 * opener to submit. Values are either typed or picked from distinct existing values loaded by
 * ddlField_SelectedIndexChanged.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Configuration;
using System.Data.SqlTypes;
using System.Data.SqlClient;
using Microsoft.Web.UI.WebControls;

namespace brametra.inventory.recoil
{
	/// <summary>
	/// 不良品冲销筛选
	/// </summary>
	public class completeincome_filter_frame : System.Web.UI.Page
	{
		/// <summary>
		/// Opened only for the OK check, and closed on both its success and failure paths.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1=new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Restores the built clause before anything else so a postback keeps it. On first load
			// Convert.ToString of null gives "", so the box starts empty.
			txtFilterClause.Text = Convert.ToString(ViewState["FilterClause"]);
			if( Session["uid"] == null || Session["uid"].ToString() == "" )
			{
				Response.Redirect( Request.ApplicationPath + "/PleaseLogin.aspx" );
				Response.End();
				return;
			}	
			// The joiner list stays disabled until the first Add, because the first condition is
			// taken with the list's first entry.
			if( !Page.IsPostBack )
			{
				// 读取表字段
				ddlLogic.Enabled = false;
				// 生成单据
				string[] strFieldNames=new string[3]{"单据编号","单据日期","状态"};
				ListItem li1 = new ListItem( strFieldNames[0], strFieldNames[0] );
				ddlField.Items.Add( li1 );
				ListItem li2 = new ListItem( strFieldNames[1], strFieldNames[1] );
				ddlField.Items.Add( li2 );
				// The status item's value is qualified with the table name while its text stays
				// bare. The other two items use the bare column name for both.
				ListItem li3 = new ListItem( strFieldNames[2], "仓储库存_业务主表." + strFieldNames[2] );
				ddlField.Items.Add( li3 );
			}
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if( sender.ToString() == "ToolbarButton - btnCancel" )
			{
				JSUtil.CloseWindow( this );
				return;
			}
			if( sender.ToString() == "ToolbarButton - btnAdd" )
			{
				ddlLogic.Enabled = true;
				// The value is either typed text or, in choose mode, the selected member's value.
				// An empty value stops the Add.
				string strValue;
				// 存储筛选项
				if( txtFilterValue.Visible )
				{
					strValue = txtFilterValue.Text.Trim();
				}
				else
				{
					strValue = ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;
				}
				if( strValue == "" )
				{
					JSUtil.Alert( this, "筛选值不能为空！" );
					return;
				}
				// Quotes are doubled so the value stays inside one SQL string literal. For 包含 the
				// value is wrapped in % on both sides.
				strValue = strValue.Replace( "'", "''" );
				if( ddlOperator.SelectedItem.Text == "包含" )
				{
					strValue = "%" + strValue + "%";
				}
				// Item 0, the 确定 button, is enabled once at least one condition exists.
				if( !Toolbar1.Items[0].Enabled )
				{
					UIUtil.EnableToolbarButton( Toolbar1, "确定", true );
				}
				// Example: with field 单据编号 and value A'1, this appends the joiner's value, then
				// 单据编号, then the operator's value, then 'A''1' and a newline.
				txtFilterClause.Text += ddlLogic.SelectedItem.Value +             // 判断子句
					ddlField.SelectedItem.Value +   // 字段
					ddlOperator.SelectedItem.Value; // 操作符
				txtFilterClause.Text += "'" + strValue + "' \n";	// 值
				ViewState["FilterClause"] = txtFilterClause.Text;
				// After the first condition the joiner moves from index 0 to index 1, so later
				// conditions get a real joiner.
				if( ddlLogic.SelectedIndex == 0 )
				{
					ddlLogic.SelectedIndex = 1;
				}
				if( ddlField.SelectedItem.Text == "开关" )
				{
					if( strValue != "0" && strValue != "1" )
					{
						JSUtil.Alert( this, "筛选值必须为0或1！" );
						return;
					}
					if( ddlOperator.SelectedItem.Text == "包含" )
					{
						JSUtil.Alert( this, "筛选条件不能为“包含”！" );
						return;
					}
					if( !Toolbar1.Items[0].Enabled )
					{
						UIUtil.EnableToolbarButton( Toolbar1, "确定", true );
					}
					txtFilterClause.Text += ddlLogic.SelectedItem.Value + 
						ddlField.SelectedItem.Text + 
						ddlOperator.SelectedItem.Text;
					txtFilterClause.Text += strValue + " \n";	// 值
					ViewState["FilterClause"] = txtFilterClause.Text;
					if( ddlLogic.SelectedIndex == 0 )
					{
						ddlLogic.SelectedIndex = 1;
					}
				}
				return;
			}
			// 选择/编辑
			if( sender.ToString() == "ToolbarButton - btnChoose" )
			{
				ToolbarButton tbbtn;
				// The toggle is found by position, so item 2 must remain the choose/edit button.
				// Entering choose mode reloads members for the current field.
				tbbtn = (ToolbarButton) Toolbar1.Items[2];
				if( tbbtn.Text == "选择" )
				{
					tbbtn.Text = "编辑";
					tbbtn.ImageUrl = "../../images/edit.png";
					txtFilterValue.Visible = false;
					ddlFieldMembers.Visible = true;
					ddlField_SelectedIndexChanged( null, null );
				}
				else
				{
					tbbtn.Text = "选择";
					tbbtn.ImageUrl = "../../images/choose.png";
					txtFilterValue.Visible = true;
					ddlFieldMembers.Visible = false;
				}
				return;
			}
			if( sender.ToString() == "ToolbarButton - btnClear" )
			{
				// Clear resets the joiner, disables OK and empties the clause in both the text box
				// and ViewState.
				ddlLogic.SelectedIndex = 0;
				UIUtil.EnableToolbarButton( Toolbar1, "确定", false );
				txtFilterClause.Text = "";
				ViewState["FilterClause"] = "";
				return;
			}
			if( sender.ToString() == "ToolbarButton - btnOK" )
			{
				// SELECT TOP 0 returns no rows but still makes the server parse and bind the
				// clause. A malformed clause is therefore alerted here, before it reaches the
				// opener.
				SqlCommand SelectCmd=new SqlCommand("select  top 0 * from 仓储库存_业务主表 where "+txtFilterClause.Text,sqlConnection1);
				// 若筛选字段为开关，可能出错
				sqlConnection1.Open();
				SqlDataReader objReader;
				try
				{
					objReader=SelectCmd.ExecuteReader();	
				}
				catch
				{
					JSUtil.Alert(this,"筛选字符串格式错误！");
					sqlConnection1.Close();
					return;
				}
				objReader.Close();
				sqlConnection1.Close();

				// 激活筛选
				Session.Add( "Event", "Filter" );
				Session.Add( "EventArg", txtFilterClause.Text );
				JSUtil.ExecuteBlock( this, "window.returnValue=\"SubmitForm\";" );
				JSUtil.CloseWindow( this );
			}
		}
		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Fills the member list only in choose mode; while typing, a field change does
			// nothing.
			if( !ddlFieldMembers.Visible )
			{
				return;
			}
			// Lists the distinct values of the chosen column among rows with 业务编号 '7101', 有无订单
			// 'R', 反冲类型 'B' and status 'OP' or 'CL', sorted by that column. The column comes from
			// the item's Text.
			string strSelect = "Select distinct 仓储库存_业务主表." + ddlField.SelectedItem.Text 
				+ "  FROM  仓储库存_业务主表  where  业务编号='7101' and  有无订单='R' and     反冲类型='B'  and   (仓储库存_业务主表.状态='OP' or 仓储库存_业务主表.状态='CL')     order by 仓储库存_业务主表." 
				+ ddlField.SelectedItem.Text;             
			DBZenberia dh = new DBZenberia();
			dh.ExecuteSelectCommand( strSelect, "仓储库存_业务主表" );
			DataTable dtValue = dh.theDataSet.Tables["仓储库存_业务主表"];
			ddlFieldMembers.Items.Clear();
			for( int j = 0 ; j < dtValue.Rows.Count ; j ++ )
			{
				ListItem li;
				// For the status field at index 2, the shown text turns OP and CL into labels
				// while the value keeps the raw code.
				if( ddlField.SelectedIndex != 2 )
				{
					li = new ListItem( dtValue.Rows[j][0].ToString(), 
						dtValue.Rows[j][0].ToString() );
				}
				else
				{
					li = new ListItem( dtValue.Rows[j][0].ToString().Replace( "OP", "未改库存" ).Replace( "CL", "已改库存" ), 
						dtValue.Rows[j][0].ToString() );
				}
				ddlFieldMembers.Items.Add( li );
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
