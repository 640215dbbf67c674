/*
 * Builds a filter condition over document headers in a dialog. The user appends logic, field,
 * operator and value lines to a clause that survives postbacks through ViewState, typing a value
 * or picking one from the distinct values stored in the table. On OK the clause is test-run as a
 * zero-row query on the same table. Only if it runs is it stored in the session as a Filter event
 * with the clause as its argument, and the dialog closes with SubmitForm as its return value.
 */
using System;
using System.Configuration;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using Microsoft.VisualBasic;

namespace brametra.inventory.Purchase
{
	public class purchaseincome_filter_frame : System.Web.UI.Page
	{
		protected Toolbar Toolbar1;
		protected DropDownList ddlFieldMembers;
		protected TextBox txtFilterClause;
		protected TextBox txtFilterValue;
		protected DropDownList ddlOperator;
		protected DropDownList ddlField;
		protected DropDownList ddlLogic;
		/// <summary>
		/// Built once per page instance from the BrametraSqlConnectionString app setting; only
		/// btnOK's syntax check opens it.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
	
		
		private void Page_Load(object sender, EventArgs e)
		{
			// The clause is restored from ViewState on every request; on a first visit the entry
			// is null and Convert.ToString gives an empty string.
			txtFilterClause.Text=Convert.ToString(ViewState["FilterClause"]);
			//判读用户是否已经登陆
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}


			// On a first visit the logic list is disabled because the first condition takes no
			// joining word, and the field list gets three column names that serve as both text and
			// value.
			if(!Page.IsPostBack)
			{
				//筛选条件的开始逻辑不可用
				ddlLogic.Enabled=false;

				//下拉框添加选项
				string[] strValue={"单据编号","单据日期","状态"};
				
				ListItem aListItem=new ListItem(strValue[0],strValue[0]);
				ddlField.Items.Add(aListItem);
				aListItem=new ListItem(strValue[1],strValue[1]);
				ddlField.Items.Add(aListItem);
				aListItem=new ListItem(strValue[2],strValue[2]);
				ddlField.Items.Add(aListItem);
				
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
				//筛选条件的开始逻辑可用
				ddlLogic.Enabled=true;

				string strValue;

				//选择或编辑
				if(txtFilterValue.Visible)
				{
					// The value comes from the text box or from the member list, whichever one is
					// visible.
					strValue=txtFilterValue.Text.Trim();
				}
				else
				{
					strValue=ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;
				}

				if(strValue=="")
				{
					JSUtil.Alert(this,"筛选值不能为空！");
					return;
					
				}
				// Apostrophes are doubled, and for 包含 (contains) the value is wrapped in percent
				// signs, so abc becomes '%abc%' in the clause.
				strValue=strValue.Replace("'","''");

				//处理包含条件
				if(ddlOperator.SelectedItem.Text=="包含")
				{
					strValue="%"+strValue+"%";
				}


				//添加筛选条件
				//让确定按钮可用
				if(Toolbar1.Items[0].Enabled==false)
				{
					UIUtil.EnableToolbarButton(Toolbar1,"确定",true);
				}


				//[逻辑]+[字段]+[比较方式]+'[输入值]' \n
				txtFilterClause.Text+=ddlLogic.SelectedItem.Value;
				txtFilterClause.Text+=ddlField.SelectedItem.Value;
				txtFilterClause.Text+=ddlOperator.SelectedItem.Value;
				txtFilterClause.Text+="'"+strValue+"' \n";
				ViewState["FilterClause"]=txtFilterClause.Text;
				if(ddlLogic.SelectedIndex==0)
				{
					ddlLogic.SelectedIndex=1;
				}

				if(ddlField.SelectedItem.Text=="开关")
				{
					//开关值判断
					if(strValue!="0" && strValue!="1")
					{
						JSUtil.Alert(this,"筛选值必须为0或1！");
						return;
					}

					//判读“包含”
					if(ddlOperator.SelectedItem.Text=="包含")
					{
						JSUtil.Alert(this,"筛选条件不能为“包含”！");
						return;
					}

					//重新生成条件
					if(Toolbar1.Items[0].Enabled==false)
					{
						UIUtil.EnableToolbarButton(Toolbar1,"确定",true);
					}


					//[逻辑]+[字段]+[比较方式]+[开关的文本]'
					txtFilterClause.Text+=ddlLogic.SelectedItem.Value;
					txtFilterClause.Text+=ddlField.SelectedItem.Text;
					txtFilterClause.Text+=ddlOperator.SelectedItem.Text;
					txtFilterClause.Text+=strValue+" \n";
					ViewState["FilterClause"]=txtFilterClause.Text;
					if(ddlLogic.SelectedIndex==0)
					{
						ddlLogic.SelectedIndex=1;
					}
					
				}
			}
			if(sender.ToString()=="ToolbarButton - btnChoose")
			{
				// Items[2] toggles between typing a value (caption 选择) and choosing one (caption
				// 编辑); switching to the list fills it for the current field at once.
				ToolbarButton Tbfilter=(ToolbarButton)Toolbar1.Items[2];
				if(Tbfilter.Text=="选择")
				{
					Tbfilter.Text="编辑";
					Tbfilter.ImageUrl="../../images/edit.png";
					txtFilterValue.Visible=false;
					ddlFieldMembers.Visible=true;
					ddlField_SelectedIndexChanged(null,null);
				}
				else
				{
					Tbfilter.Text="选择";
					Tbfilter.ImageUrl="../../images/choose.png";
					txtFilterValue.Visible=true;
					ddlFieldMembers.Visible=false;
				}
			}
			if(sender.ToString()=="ToolbarButton - btnClear")
			{
				// Clear returns to the first-visit state: empty clause, OK disabled, logic list
				// reset and disabled.
				ddlLogic.SelectedIndex=0;
				UIUtil.EnableToolbarButton(Toolbar1,"确定",false);
				ddlLogic.Enabled=false;
				txtFilterClause.Text="";
				ViewState["FilterClause"]="";
			}
			if(sender.ToString()=="ToolbarButton - btnOK")
			{
				#region 判断筛选条件语法格式是否正确

				//查询条件实例化
				System.Data.SqlClient.SqlCommand comSql=new System.Data.SqlClient.SqlCommand();
				comSql.Connection=this.sqlConnection1;
				// TOP 0 returns no rows, so the query only checks that the clause is valid SQL
				// over the columns of 仓储库存_业务主表; any failure is reported as a malformed filter,
				// and the connection is closed before returning.
				comSql.CommandText="select  top 0 * from 仓储库存_业务主表  where "+txtFilterClause.Text;

				//打开数据库
				this.sqlConnection1.Open();

				System.Data.SqlClient.SqlDataReader comSel;
				try
				{
					comSel=comSql.ExecuteReader();
				}
				catch
				{
					JSUtil.Alert(this,"筛选字符串格式错误！");
					this.sqlConnection1.Close();
					return;

				}
				comSel.Close();
				this.sqlConnection1.Close();
				#endregion

				// The event name and clause go into the session, and the SubmitForm return value
				// is left for the page that opened the dialog.
				Session.Add("Event","Filter");
				Session.Add("EventArg",txtFilterClause.Text);


				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);

			}
		}

		/// <summary>
		/// Does nothing while values are typed; otherwise it loads the distinct values of the
		/// chosen column from headers with 业务编号 6302, status OP or CL and 有无订单 R, sorted by that
		/// column.
		/// </summary>
		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(ddlFieldMembers.Visible==false)
			{
				return;
			}
			string strSel="Select distinct "+ddlField.SelectedItem.Text+"  FROM  仓储库存_业务主表 where 业务编号='6302' and    (状态='OP'  or 状态='CL') and upper(有无订单)='R'  order by "+ddlField.SelectedItem.Text;

			DBZenberia objDb=new DBZenberia();
			objDb.ExecuteSelectCommand(strSel,"仓储库存_业务主表");
			DataTable dtTemp=objDb.theDataSet.Tables["仓储库存_业务主表"];
			ddlFieldMembers.Items.Clear();

			for(int i=0;i<dtTemp.Rows.Count;i++)
			{
				//筛选单据状态
				ListItem tempListItem;
				// Index 2 is the 状态 column: its items show OP as 未改库存 and CL as 已改库存 but keep the
				// raw code as value, so the clause still compares against OP or CL.
				if(ddlField.SelectedIndex!=2)
				{
					tempListItem=new ListItem(dtTemp.Rows[i][0].ToString(),dtTemp.Rows[i][0].ToString());
				}
				else
				{
					tempListItem=new ListItem(dtTemp.Rows[i][0].ToString().Replace("OP","未改库存").Replace("CL","已改库存"),dtTemp.Rows[i][0].ToString());
				}
				ddlFieldMembers.Items.Add(tempListItem);
			}
		}


		#region web窗体设计器生成代码

		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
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
			this.ddlField.SelectedIndexChanged += new EventHandler(this.ddlField_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
