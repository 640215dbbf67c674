/*
 * Backs a filter dialog that builds a SQL WHERE clause one predicate at a time. The user picks a
 * field, an operator and a value, and each Add appends a predicate joined by the logic list. The
 * clause is kept in txtFilterClause and mirrored in ViewState["FilterClause"]. The value comes
 * from a free text box or, in choose mode, from a dropdown of distinct column values. OK test-runs
 * the clause against the header table, then stores it in Session["EventArg"] with Event set to
 * Filter. It then sets window.returnValue and closes.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Configuration;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Xml.Serialization;
using System.Web.Mail;
using System.Security.Cryptography;
using Microsoft.Web.UI.WebControls;


namespace brametra.inventory.Purchase
{
	/// <summary>
	/// purchasetext_filter_frame 的摘要说明。
	/// </summary>
	public class purchasetext_filter_frame : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1; 
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers; 
		protected System.Web.UI.WebControls.TextBox txtFilterClause; 
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlLogic; 

		/// <summary>
		/// One connection per page instance, opened only while OK test-runs the clause and closed
		/// on both the error path and the success path.
		/// </summary>
		protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);   

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Restores the clause built so far from ViewState at the start of every load.
			txtFilterClause.Text=Convert.ToString(ViewState["FilterClause"]);
			//如果没有验证
			if(Session["uid"]==null||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}

			//在此处放置用户代码以初始化页面
			if(!this.Page.IsPostBack)
			{
				//隐藏条件域
				ddlLogic.Enabled=false;

				//设置字段域
				string[] condition_field=new string[3];
				// The three filterable header columns, added only on the first load. Each field's
				// text is used as the column name in the clause and in the distinct-values query.
				condition_field[0]="单据编号";
				condition_field[1]="单据日期";
				condition_field[2]="状态";
				//添加一条
				ListItem theItem=new ListItem(condition_field[0],condition_field[0]);
				ddlField.Items.Add(theItem);
				theItem=new ListItem(condition_field[1],condition_field[1]);
				ddlField.Items.Add(theItem);
				theItem=new ListItem(condition_field[2],condition_field[2]);
				ddlField.Items.Add(theItem);
			}
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			//退出
			if(sender.ToString()=="ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
			}
			//添加逻辑
			else if(sender.ToString()=="ToolbarButton - btnAdd")
			{
				//激活条件域
				ddlLogic.Enabled=true;

				//filterValue
				string filterValue;
				//保存筛选的信息
				if(txtFilterValue.Visible)
				{
					// The value comes from whichever input is visible, which the choose/edit
					// button switches.
					filterValue=txtFilterValue.Text.Trim();
				}
				else
				{
					// An empty dropdown gives an empty value, which is rejected just below.
					filterValue=ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value.ToString();
				}
				//如果为空
				if(filterValue=="")
				{
					JSUtil.Alert(this,"筛选值不能为空！");
					return;
				}
				
				//防止有单引号
				filterValue=filterValue.Replace("'","''");
				//定义搜索条件
				if(ddlOperator.SelectedItem.Text=="包含")
				{
					// With the 包含 operator the value is wrapped in % wildcards: ABC becomes %ABC%,
					// later quoted as '%ABC%'.
					filterValue="%"+filterValue+"%";
				}
				//激活确定按钮
				if(Toolbar1.Items[0].Enabled==false)
				{
					// The first toolbar item's enabled state decides whether 确定 still needs
					// enabling once a predicate exists.
					UIUtil.EnableToolbarButton(Toolbar1,"确定",true);
				} 
				//追加SQL谓词
				txtFilterClause.Text=txtFilterClause.Text+ddlLogic.SelectedItem.Value.ToString()+
					ddlField.SelectedItem.Value.ToString()+
					ddlOperator.SelectedItem.Value.ToString();
				// Each predicate is the logic value, field, operator value, quoted value, a space
				// and a newline. For field 单据编号, an operator value of = and value A1, the appended
				// text ends with 单据编号='A1'.
				txtFilterClause.Text=txtFilterClause.Text+"'"+filterValue+"' \n";
				ViewState["FilterClause"]=txtFilterClause.Text;





				
				//修改逻辑选项
				if(ddlLogic.SelectedIndex==0)
				{
					// After the first predicate the logic list moves from index 0 to 1, so later
					// predicates carry the connector at index 1. Clearing resets it to 0.
					ddlLogic.SelectedIndex=1;
				}
				//如果有开关类型
				if(ddlField.SelectedItem.Text=="开关")
				{
					//如果筛选值不为0或者1
					if(filterValue!="0" && filterValue!="1")
					{
						// A 开关 field accepts only 0 or 1, and refuses the 包含 operator.
						JSUtil.Alert(this,"筛选值必须为0或1！");
						return;
					}
					//如果项为包含
					if(ddlOperator.SelectedItem.Text=="包含")
					{
						JSUtil.Alert(this,"筛选条件不能为“包含”！");
						return;
					}
					//激活确定按钮
					if(Toolbar1.Items[0].Enabled==false)
					{
						UIUtil.EnableToolbarButton(Toolbar1,"确定",true);
					} 
					//追加SQL谓词
					txtFilterClause.Text=txtFilterClause.Text+ddlLogic.SelectedItem.Value.ToString()+
						ddlField.SelectedItem.Text+
						ddlOperator.SelectedItem.Text;
					// This predicate is built from the display texts of the field and the operator
					// and leaves the value unquoted, for example 开关=1.
					txtFilterClause.Text=txtFilterClause.Text+filterValue+" \n";
					ViewState["FilterClause"]=txtFilterClause.Text;

					//修改逻辑选项
					if(ddlLogic.SelectedIndex==0)
					{
						ddlLogic.SelectedIndex=1;
					}
					
				}
			}
				//选择/编辑
			else if(sender.ToString()=="ToolbarButton - btnChoose")
			{
				// Items[2] is the choose/edit toggle and its label records the active input.
				// Switching to the dropdown relabels it 编辑 and fills the dropdown by calling the
				// field-change handler directly.
				ToolbarButton theToolbarButton=(ToolbarButton)Toolbar1.Items[2];
				if(((ToolbarLabel)theToolbarButton).Text=="选择")
				{
					((ToolbarLabel)theToolbarButton).Text="编辑";
					((ToolbarLabel)theToolbarButton).ImageUrl="../../images/edit.png";
					txtFilterValue.Visible=false;
					ddlFieldMembers.Visible=true;	
					//初始化后
					ddlField_SelectedIndexChanged(null,null);
				}
				else
				{
					((ToolbarLabel)theToolbarButton).Text="选择";
					((ToolbarLabel)theToolbarButton).ImageUrl="../../images/choose.png";
					txtFilterValue.Visible=true;
					ddlFieldMembers.Visible=false;
				}
			
			}
				//清空
			else if(sender.ToString()=="ToolbarButton - btnClear")
			{
				//设置逻辑框为默认
				ddlLogic.SelectedIndex=0;
				//钝化确定按钮
				UIUtil.EnableToolbarButton(Toolbar1,"确定",false);
				//隐藏条件域
				ddlLogic.Enabled=false;
				//情况文本框
				txtFilterClause.Text="";
				// Clearing empties both the text box and the ViewState copy; otherwise the next
				// load would put the old clause back.
				ViewState["FilterClause"]="";
			}
			

			//如果是确定按钮
			else if(sender.ToString()=="ToolbarButton - btnOK")
			{
				//首先验证是否有效
				SqlCommand objCmd = new SqlCommand();
				objCmd.Connection = sqlConnection1;
				// top 0 makes the server parse and run the WHERE clause without returning rows, so
				// a clause that does not parse fails here before it is passed on.
				objCmd.CommandText ="select  top 0 * from 仓储库存_业务主表  where "+txtFilterClause.Text;
				sqlConnection1.Open();
				SqlDataReader objDR;
				try
				{
					objDR=objCmd.ExecuteReader();
				}
				catch
				{
					JSUtil.Alert(this,"筛选字符串格式错误！");
					sqlConnection1.Close();
					return;
				}
				objDR.Close();
				sqlConnection1.Close();


				//如果有效
				Session.Add("Event","Filter");
				// Event=Filter and EventArg hand the clause on; in purchaseincome_top the Filter
				// case relabels its filter button 全部.
				Session.Add("EventArg",txtFilterClause.Text);
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
			}
			

		}

		/// <summary>
		/// Works only in dropdown mode. It loads the distinct values of the chosen column from
		/// headers with business number '6301', state OP or CL and upper(有无订单)='R', sorted by that
		/// column.
		/// </summary>
		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			//如果不是选择模式
			if(!ddlFieldMembers.Visible)
			{
				return;
			}


			//设置字段成员域
			string SQLString="Select distinct "+ddlField.SelectedItem.Text+"  FROM  仓储库存_业务主表 where 业务编号='6301' and    (状态='OP'  or 状态='CL') and upper(有无订单)='R'  order by "+ddlField.SelectedItem.Text;

			//创建实例
			DBZenberia theDBZenberia=new DBZenberia();
			//执行查询
			theDBZenberia.ExecuteSelectCommand(SQLString,"仓储库存_业务主表");
			//获得该表
			DataTable theDataTable=theDBZenberia.theDataSet.Tables["仓储库存_业务主表"];
			// Clearing first keeps values of a previously chosen field from mixing with the new
			// list.
			ddlFieldMembers.Items.Clear();
			//添加
			for(int i=0;i<theDataTable.Rows.Count;i++)
			{
				ListItem theItem;
				// For the third field, 状态, the shown text maps OP to 未改库存 and CL to 已改库存 while the
				// value keeps the raw code: picking 未改库存 filters on OP.
				if(ddlField.SelectedIndex!=2)
				{
					theItem=new ListItem(theDataTable.Rows[i][0].ToString(),theDataTable.Rows[i][0].ToString());
				}
				else
				{
					theItem=new ListItem(theDataTable.Rows[i][0].ToString().Replace("OP","未改库存").Replace("CL","已改库存"),theDataTable.Rows[i][0].ToString());
				}
				ddlFieldMembers.Items.Add(theItem);
			}
		
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// Attaches the toolbar, field-change and Load handlers before base.OnInit runs.
		/// </summary>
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
