/*
 * Builds a filter expression for the inventory records list over several postbacks and hands it
 * back to the list page. The clause accumulates in a text box and is mirrored in ViewState, so
 * each Add button click appends one condition. The Choose button switches value entry between free
 * text and a drop-down of existing values loaded from the database. OK test-runs the clause as a
 * zero-row query, and only if that succeeds stores it in Session as Event "Filter" with the clause
 * in EventArg, then closes the dialog. Cancel closes the dialog without storing anything.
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

namespace brametra.inventory.Production
{
	public class createhave_filter_frame : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Data.SqlClient.SqlConnection sqlConnection1=new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Restores the accumulated clause on every request, before anything else, so an Add
			// click appends to what earlier clicks built rather than to an empty box.
			txtFilterClause.Text = Convert.ToString(ViewState["FilterClause"]);
			// Without a non-empty "uid" in Session the request is sent to the login page and
			// ended.
			if ( Session["uid"] == null || Session["uid"].ToString() == "" )
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			
			if ( !Page.IsPostBack )
			{
				ddlLogic.Enabled = false;				
				// These three names are used as both display text and value, and match the columns
				// shown by createhave_left, so a condition names a real column directly.
				string[] strShowFileds=new string[]{"单据编号","单据日期","状态"};				
				ListItem i;
				i = new ListItem(strShowFileds[0],strShowFileds[0]);
				ddlField.Items.Add(i);
				i = new ListItem(strShowFileds[1],strShowFileds[1]);
				ddlField.Items.Add(i);	
				i = new ListItem(strShowFileds[2],strShowFileds[2]);
				ddlField.Items.Add(i);	
			}
		}
		
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// 处理工具条按钮单击事件
			if ( sender.ToString() == "ToolbarButton - btnCancel" )
			{
				JSUtil.CloseWindow(this);
				return;
			}
			//按钮增加筛选条件
			if ( sender.ToString() == "ToolbarButton - btnAdd" )
			{
				// Once one condition exists, the logic drop-down becomes usable for joining the
				// next one.
				ddlLogic.Enabled = true;
				String strFilterValue;
				//返回筛选字符串
				if (txtFilterValue.Visible == true)
				{
					strFilterValue = txtFilterValue.Text.Trim();
				}
				else
				{
					strFilterValue = ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;					
				}
				//如果值为空，返回前台提示“筛选值不能为空！”
				if (strFilterValue == "")
				{
					JSUtil.Alert(this,"筛选值不能为空！");
					return;
				}
				// Doubling single quotes keeps the value inside the quoted literal appended below,
				// for example O'Neil becomes O''Neil.
				strFilterValue=strFilterValue.Replace("'","''");
				//截取筛选值，进行判断是否符合条件“如果筛选条件为包含，则筛选值需加模糊查看符”
				if (ddlOperator.SelectedItem.Text == "包含")
				{
					strFilterValue = "%" + strFilterValue + "%";
				}
				//设置筛选按钮可用，逻辑下拉框及新条件显示
				if (!Toolbar1.Items[0].Enabled)
				{
					UIUtil.EnableToolbarButton(Toolbar1,"确定",true);
				}
				// Each condition is appended as the selected connector, field and operator values,
				// then the quoted value and a newline. The result is saved to ViewState so the
				// next postback sees it.
				txtFilterClause.Text = txtFilterClause.Text + ddlLogic.SelectedItem.Value + ddlField.SelectedItem.Value
					+ ddlOperator.SelectedItem.Value  ;
				txtFilterClause.Text = txtFilterClause.Text +  "'" + strFilterValue + "' \n";
				ViewState["FilterClause"] = txtFilterClause.Text;

				// After the first condition the connector moves off index 0, so later conditions
				// are joined with the item at index 1.
				if (ddlLogic.SelectedIndex == 0)
					ddlLogic.SelectedIndex = 1;
				
				//状态条件做特殊处理
				//如果为开关，则返回0，1进行判断，且条件不能为包含
				if (ddlField.SelectedItem.Text == "开关")
				{
					if (strFilterValue != "0" && strFilterValue != "1")
					{
						JSUtil.Alert(this,"筛选值必须为0或1！");
						return;
					}
				
					if (ddlOperator.SelectedItem.Text == "包含")
					{
						JSUtil.Alert(this,"筛选条件不能为“包含”！");
						return;
					}

					if (!Toolbar1.Items[0].Enabled)
					{
						UIUtil.EnableToolbarButton(Toolbar1,"确定",true);
					}
					txtFilterClause.Text = txtFilterClause.Text + ddlLogic.SelectedItem.Value + ddlField.SelectedItem.Text
						+ ddlOperator.SelectedItem.Text;
					txtFilterClause.Text = txtFilterClause.Text + strFilterValue + " \n";
					ViewState["FilterClause"] = txtFilterClause.Text;

					if (ddlLogic.SelectedIndex == 0)
						ddlLogic.SelectedIndex = 1;
				}
				return;
			}
			
			//按钮选值操作（选择和编辑）
			if ( sender.ToString() == "ToolbarButton - btnChoose" )
			{
				// The button at toolbar position 2 is treated as the Choose/Edit toggle, and its
				// text records which input mode is active.
				ToolbarButton btnChoose = (ToolbarButton)Toolbar1.Items[2];
				//选择情况
				if ( btnChoose.Text == "选择" )
				{
					//选择和编辑按钮显示切换
					btnChoose.Text = "编辑";
					btnChoose.ImageUrl = "../../images/edit.png";
					//文本框隐藏，下拉框显示
					txtFilterValue.Visible = false;
					ddlFieldMembers.Visible = true;
					// Fills the value drop-down for the current field right away. The handler
					// ignores its arguments, so nulls are acceptable.
					ddlField_SelectedIndexChanged(null, null);

				}
				else
				{
					//编辑情况下，选择和编辑按钮显示切换
					btnChoose.Text = "选择";
					btnChoose.ImageUrl = "../../images/choose.png";
					//下拉框隐藏，文本框显示
					txtFilterValue.Visible = true;
					ddlFieldMembers.Visible = false;					
				}
				return;
			}
			
			//重制按钮
			if ( sender.ToString() == "ToolbarButton - btnClear" )
			{
				// Clearing both the text box and ViewState is required, because Page_Load would
				// otherwise restore the old clause on the next postback.
				ddlLogic.SelectedIndex = 0;
				UIUtil.EnableToolbarButton(Toolbar1,"确定",false);
				txtFilterClause.Text = "";	
				ViewState["FilterClause"] = "";
				return;
			}
			
			//确定按钮，筛选并显示结果
			if ( sender.ToString() == "ToolbarButton - btnOK" )
			{
				// "top 0" checks the clause against the table without fetching rows. Any exception
				// from parameterizing or executing the clause is reported as a format error, and
				// the connection is closed on that path too.
				string strSQL="select  top 0 * from 仓储库存_业务主表 where ";
				SqlCommand sqlSelectCommand=new SqlCommand();
				sqlSelectCommand.Connection=sqlConnection1;
				sqlSelectCommand.CommandText=strSQL;
				sqlConnection1.Open();
				SqlDataReader sqlSelectDataReader;
				try
				{
					sqlSelectCommand.CommandText+=DBUtil.ParameterizeFilter(txtFilterClause.Text,sqlSelectCommand);
					sqlSelectDataReader=sqlSelectCommand.ExecuteReader();
				}
				catch
				{
					JSUtil.Alert(this,"筛选字符串格式错误！");
					sqlConnection1.Close();
					return;
				}
				sqlSelectDataReader.Close();
				sqlConnection1.Close();
				
				// createhave_left reads these two Session entries on its next load and runs its
				// filter query with this clause.
				Session.Add("Event","Filter");
				Session.Add("EventArg",txtFilterClause.Text);

				// Sets the dialog's return value for the opener before closing.
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);			
				return;
			}
		}

		/// <summary>
		/// Lists the distinct existing values of the selected field, using the same fixed
		/// conditions as the records list, so the user can pick a value instead of typing it. It
		/// does nothing while the drop-down is hidden.
		/// </summary>
		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (ddlFieldMembers.Visible == false)
				return;
					 
			
			string strSQL="Select distinct " + ddlField.SelectedItem.Text 
				+ "  FROM  仓储库存_业务主表 where 业务编号='8101' and  有无订单='R' and   (状态='OP' or 状态='CL')    order by "+ ddlField.SelectedItem.Text; 
			DBZenberia myDB=new DBZenberia();
			myDB.ExecuteSelectCommand(strSQL,"仓储库存_业务主表");
			DataTable DT=myDB.theDataSet.Tables["仓储库存_业务主表"];
			ddlFieldMembers.Items.Clear();
			ListItem i;
			for (int j=0;j<DT.Rows.Count;j++)
			{
				// Index 2 is the status field. Its codes are shown as labels but kept as values,
				// for example a row with OP appears as 未改库存 with value OP.
				if (ddlField.SelectedIndex != 2)
				{
					i= new ListItem(DT.Rows[j][0].ToString(),DT.Rows[j][0].ToString());
				}
				else
				{
					i= new ListItem(DT.Rows[j][0].ToString().Replace("OP","未改库存").Replace("CL","已改库存"),DT.Rows[j][0].ToString());
				}
				
				ddlFieldMembers.Items.Add(i);
			}
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 Web 窗体设计器所必需的。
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
