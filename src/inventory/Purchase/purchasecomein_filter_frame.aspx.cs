/*
 * Builds a filter WHERE clause for purchase receipts one condition at a time and hands it to the
 * opening window through session. Each Add appends logic, field, operator and a quoted value to
 * txtFilterClause, mirrored in ViewState so the text survives postbacks; Clear empties both. OK
 * tests the clause with a zero-row query against the business table, then sets Session["Event"] to
 * "Filter" and Session["EventArg"] to the clause and closes with a return value. The choose button
 * switches the value input between free text and a drop-down of distinct existing values.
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

namespace brametra.inventory.Purchase
{
	/// <summary>
	/// purchasecomein_filter_frame 的摘要说明。
	/// </summary>
	public class purchasecomein_filter_frame : System.Web.UI.Page
	{
		protected SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;


		#region 窗体加载

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Restored from ViewState on every request before anything else, so the clause text
			// persists across toolbar postbacks.
			txtFilterClause.Text=Convert.ToString(ViewState["FilterClause"]);
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect( Request.ApplicationPath + "/PleaseLogin.aspx" );
				Response.End();
			}
			if(!this.Page.IsPostBack)
			{
				// The connector list stays disabled until the first condition is added, because
				// the first condition has no connector.
				ddlLogic.Enabled=false; //将“逻辑”下拉框设置为不可用
				// Each field's display text and value are the same column name, used directly in
				// the clause and in the member query.
				string[] strFilterField={"单据编号","单据日期","状态"};
				ListItem itemTemp=new ListItem(strFilterField[0],strFilterField[0]);
				ddlField.Items.Add(itemTemp);
				itemTemp=new ListItem(strFilterField[1],strFilterField[1]);
				ddlField.Items.Add(itemTemp);
				itemTemp=new ListItem(strFilterField[2],strFilterField[2]);
				ddlField.Items.Add(itemTemp);
			}
		}
		#endregion

		#region 工具条按钮事件
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		//工具条按钮响应函数
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			//取消对话框
			if(sender.ToString()=="ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
				return;
			}
			//添加筛选字符串
			if(sender.ToString()=="ToolbarButton - btnAdd")
			{
				//使“逻辑”可用
				ddlLogic.Enabled=true; 
				//获取筛选值
				string strFilter;
				if(txtFilterValue.Visible)
				{
					strFilter=txtFilterValue.Text.Trim();
				}
				else
				{
					// An empty member list gives "", which the next check rejects.
					strFilter=ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;
				}
				//判断是否填了筛选值
				if(strFilter=="") 
				{
					JSUtil.Alert(this, "筛选值不能为空！");
					return;
				}
				//对筛选值进行处理
				strFilter=strFilter.Replace("'","''");
				if(ddlOperator.SelectedItem.Text=="包含")
				{
					// The "contains" operator is matched by wrapping the value in %, e.g. 12
					// becomes %12%.
					strFilter="%"+strFilter+"%"; 
				}
				//使“确认”按钮可用
				if(!Toolbar1.Items[0].Enabled)
					UIUtil.EnableToolbarButton(Toolbar1, "确定", true);
				//首先将筛选字段写入到txtFilterClause文本框
				txtFilterClause.Text=txtFilterClause.Text + ddlLogic.SelectedItem.Value + ddlField.SelectedItem.Value + ddlOperator.SelectedItem.Value;
 
				//判断是否使选择己绑定字段
				txtFilterClause.Text=txtFilterClause.Text + "'" + strFilter + "' \n";
				ViewState["FilterClause"]=txtFilterClause.Text;
				// Moves the connector off the empty entry so the next added condition is joined to
				// this one.
				if(ddlLogic.SelectedIndex==0) ddlLogic.SelectedIndex=1; //取消“空”

				//若筛选字段列的内容为己绑定到字典库的字段，则进行不同的筛选值得处理
				if(ddlField.SelectedItem.Text=="开关")
				{
					if(strFilter!="0"&&strFilter!="1" ) //开关类型的筛选字段只能为0、1
					{
						JSUtil.Alert(this, "筛选值必须为0或1！");
						return;
					}
					if(ddlOperator.SelectedItem.Text=="包含") //开关类型的筛选字段条件不能为包含
					{
						JSUtil.Alert(this, "筛选条件不能为“包含”！");
						return;
					}
					//使“确认”按钮可用
					if(!Toolbar1.Items[0].Enabled)
						UIUtil.EnableToolbarButton(Toolbar1, "确定", true);
					//写入筛选表达字符串
					txtFilterClause.Text=txtFilterClause.Text + ddlLogic.SelectedItem.Value + ddlField.SelectedItem.Text + ddlOperator.SelectedItem.Text;
					txtFilterClause.Text=txtFilterClause.Text + strFilter + " \n";
					ViewState["FilterClause"]=txtFilterClause.Text;
					if(ddlLogic.SelectedIndex==0) ddlLogic.SelectedIndex=1; //取消“空”
				}
				return;
			}
			//选择或编辑筛选值按钮
			if(sender.ToString()=="ToolbarButton - btnChoose")
			{
				ToolbarButton btn=(ToolbarButton)Toolbar1.Items[2];
				if(((ToolbarLabel)btn).Text=="选择")
				{
					((ToolbarLabel)btn).Text="编辑";
					((ToolbarLabel)btn).ImageUrl="../../images/edit.png";
					txtFilterValue.Visible=false;
					ddlFieldMembers.Visible=true;
					// Fills the member list for the current field at the moment the list becomes
					// visible.
					ddlField_SelectedIndexChanged(null,null);
				}
				else				
				{
					((ToolbarLabel)btn).Text="选择";
					((ToolbarLabel)btn).ImageUrl="../../images/choose.png";
					txtFilterValue.Visible=true;
					ddlFieldMembers.Visible=false;
				}
				return;
			}
			//清除按钮响应函数
			if(sender.ToString()=="ToolbarButton - btnClear")
			{
				// Puts the connector back on the empty entry so the next first condition starts
				// without one.
				ddlLogic.SelectedIndex=0; //目的是将逻辑条件设置为“空”
				UIUtil.EnableToolbarButton(Toolbar1,"确定",false);//使确认按钮不可用
				ddlLogic.Enabled=false;//然后设置逻辑条件为不可用
				txtFilterClause.Text="";//清空显示筛选条件的文本框
				ViewState["FilterClause"]="";
				return; //清除
			}
			//确认按钮：先校验筛选字符串，再通知父窗体
			if(sender.ToString()=="ToolbarButton - btnOK")
			{
				SqlCommand sqlCommand = new SqlCommand();
				sqlCommand.Connection = this.sqlConnection1;
				// "top 0" returns no rows, so running it only checks that the clause is valid
				// against this table; a failure alerts and keeps the dialog open.
				sqlCommand.CommandText = "select  top 0 * from 仓储库存_业务主表  where "+ txtFilterClause.Text;
				sqlConnection1.Open();
				SqlDataReader dataReader;
				try
				{
					dataReader = sqlCommand.ExecuteReader();
				}
				catch
				{
					JSUtil.Alert(this, "筛选字符串格式错误！");
					// The connection is opened before the try, so the failure path must close it
					// itself.
					sqlConnection1.Close();
					return;
				}
				dataReader.Close();
				sqlConnection1.Close();
				Session.Add("Event","Filter");
				// The opener's page reads this clause in its filter method and appends it to its
				// own WHERE.
				Session.Add("EventArg",txtFilterClause.Text);
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";"); // 该行为是关键
				JSUtil.CloseWindow(this);//触发父窗体的SubmitForm事件
			}
		}
		#endregion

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
			this.ddlField.SelectedIndexChanged += new System.EventHandler(this.ddlField_SelectedIndexChanged);
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
		#region 改变选择后的动作
		//改变选择后的动作
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;

		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			//筛选字符串选择为"开关"项或不显示文本框时不进行处理
			if(!ddlFieldMembers.Visible) return;

			// Distinct values come from the same subset of receipts the left list shows (business
			// code 6101, status OP or CL, order flag R), sorted by that field.
			string strCommand="Select distinct "+this.ddlField.SelectedItem.Text+"  FROM  仓储库存_业务主表 where 业务编号='6101' and    (状态='OP'  or 状态='CL') and upper(有无订单)='R'  order by "+this.ddlField.SelectedItem.Text;
			DBZenberia db=new DBZenberia();
			db.ExecuteSelectCommand(strCommand,"仓储库存_业务主表");
			System.Data.DataTable dTable=db.theDataSet.Tables["仓储库存_业务主表"];
			ddlFieldMembers.Items.Clear();
			for(int i=0; i<dTable.Rows.Count;i++)
			{ 
				ListItem item;
				// Index 2 is the status field: its display text maps OP and CL to labels, while
				// the value keeps the raw code so the clause compares codes.
				if(this.ddlField.SelectedIndex!=2) //当改变选择为设备状态时
					item=new ListItem(dTable.Rows[i][0].ToString(),dTable.Rows[i][0].ToString());
				else
					item=new ListItem(dTable.Rows[i][0].ToString().Replace("OP","未改库存").Replace("CL","已改库存"),dTable.Rows[i][0].ToString());

				ddlFieldMembers.Items.Add(item);
			}			
		}
		#endregion
	}
}
