/*
 * Lets the user build a WHERE clause for the document list one condition at a time. For each
 * condition the user picks a field, an operator and a connector, then either types a value or
 * picks one from the values present in the table. The clause text lives in txtFilterClause and is
 * mirrored in ViewState["FilterClause"] so it survives postbacks. OK test-runs the clause against
 * SQL Server. If it parses, OK stores it in Session["EventArg"] with Session["Event"] set to
 * "Filter", sets window.returnValue to "SubmitForm" and closes the dialog.
 */
namespace brametra.inventory.Production
{
	using System;
	using System.ComponentModel;
	using System.Data;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using brametra.CustomControl;
	using System.Data.SqlClient;
	using Microsoft.Web.UI.WebControls;

	//------------------------------------------------
	//		 class createformal_filter_frame:Page
	//  用于处理筛选框的代码文件
	//------------------------------------------------
	public class createformal_filter_frame : System.Web.UI.Page
	{
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;

		#region private void Page_Load(object sender, System.EventArgs e)
		private void Page_Load(object sender, System.EventArgs e)
		{
			// This runs on every request, before the login check; Convert.ToString turns a missing
			// entry into an empty string.
			txtFilterClause.Text=Convert.ToString(ViewState["FilterClause"]);
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			if (Page.IsPostBack==false)
			{
				// The first condition takes no connector, so the connector list stays disabled
				// until a condition has been added.
				ddlLogic.Enabled=false;
				string[] strFileds=new string[3];
				strFileds[0]="单据编号";
				strFileds[1]="单据日期";
				strFileds[2]="状态";
				System.Web.UI.WebControls.ListItem li=new System.Web.UI.WebControls.ListItem(strFileds[0],strFileds[0]);
				ddlField.Items.Add(li);
				li=new System.Web.UI.WebControls.ListItem(strFileds[1],strFileds[1]);
				ddlField.Items.Add(li);
				// Only the status item's value is qualified with the table name, and that value is
				// what goes into the clause. The text stays bare for display and for the member
				// query.
				li=new System.Web.UI.WebControls.ListItem(strFileds[2],"仓储库存_业务主表." + strFileds[2]);
				ddlField.Items.Add(li);
			}

		}
		#endregion

		#region 添加字段筛选条件的事件处理函数

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString()=="ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
				return;
			}

			if (sender.ToString()=="ToolbarButton - btnAdd")
			{
				ddlLogic.Enabled=true;
				string strTmp;
				if (txtFilterValue.Visible)
				{
					strTmp=txtFilterValue.Text.Trim();
				}
				else
				{
					strTmp=ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;
				}

				if (strTmp=="")
				{
					JSUtil.Alert(this,"筛选值不能为空！");
					return;
				}

				// Doubling single quotes keeps the value a single SQL string literal, e.g. ab'c
				// becomes ab''c.
				strTmp=strTmp.Replace("'","''");

				// For "包含" the value is wrapped in % wildcards, e.g. abc ends up as '%abc%' in the
				// clause.
				if (ddlOperator.SelectedItem.Text=="包含")
				{
					strTmp="%" + strTmp + "%";
				}

				if (!Toolbar1.Items[0].Enabled)
				{
					UIUtil.EnableToolbarButton(Toolbar1,"确定",true);
				}

				// Each condition adds one line: the connector value, the field value, the operator
				// value, then the quoted value.
				txtFilterClause.Text+=ddlLogic.SelectedItem.Value+ddlField.SelectedItem.Value+ddlOperator.SelectedItem.Value;
				txtFilterClause.Text+="'" + strTmp + "' \n";
				ViewState["FilterClause"]=txtFilterClause.Text;

				// After the first condition the connector leaves index 0, so later conditions join
				// onto the earlier ones; Clear sets it back to 0.
				if (ddlLogic.SelectedIndex==0) 
				{
					ddlLogic.SelectedIndex=1;
				}

				if (ddlField.SelectedItem.Text=="开关")
				{
					if (strTmp!="0" && strTmp!="1")
					{
						JSUtil.Alert(this,"筛选值必须为0或1！");
						return;
					}

					if (ddlOperator.SelectedItem.Text=="包含")
					{
						JSUtil.Alert(this,"筛选条件不能为“包含”！");
						return;
					}
					
					if (!Toolbar1.Items[0].Enabled)
					{
						UIUtil.EnableToolbarButton(Toolbar1,"确定",true);
					}

					txtFilterClause.Text+=ddlLogic.SelectedItem.Value+ddlField.SelectedItem.Text+ddlOperator.SelectedItem.Text;
					txtFilterClause.Text+=strTmp + " \n";
					ViewState["FilterClause"]=txtFilterClause.Text;

					if (ddlLogic.SelectedIndex==0) 
					{
						ddlLogic.SelectedIndex=1;
					}
				}
				return;
			}

			if (sender.ToString()=="ToolbarButton - btnChoose")
			{
				Microsoft.Web.UI.WebControls.ToolbarButton tmpBtn=(Microsoft.Web.UI.WebControls.ToolbarButton)this.Toolbar1.Items[2];
				
				if (tmpBtn.Text=="选择")
				{
					tmpBtn.Text="编辑";
					tmpBtn.ImageUrl="../../images/edit.png";
					txtFilterValue.Visible=false;
					ddlFieldMembers.Visible=true;
					// This is called directly to fill the member list for the field already
					// selected, since no selection change has been raised.
					ddlField_SelectedIndexChanged(null,null);
				}
				else
				{
					tmpBtn.Text="选择";
					tmpBtn.ImageUrl="../../images/choose.png";
					txtFilterValue.Visible=true;
					ddlFieldMembers.Visible=false;
				}
				return;
			}

			if (sender.ToString()=="ToolbarButton - btnClear")
			{
				ddlLogic.SelectedIndex=0;
				UIUtil.EnableToolbarButton(Toolbar1,"确定",false);
				txtFilterClause.Text="";
				ViewState["FilterClause"]="";
				return;
			}

			if (sender.ToString()=="ToolbarButton - btnOK")
			{
				SqlCommand cmdFiler=new SqlCommand();
				cmdFiler.Connection=sqlConnection1;
				// TOP 0 returns no rows, but the server must still parse the whole WHERE clause,
				// so any error in it surfaces here. An empty clause leaves nothing after WHERE and
				// fails the same way.
				cmdFiler.CommandText="select  top 0 * from 仓储库存_业务主表 where " + txtFilterClause.Text;
				sqlConnection1.Open();
				SqlDataReader myReader;
				try
				{
					myReader=cmdFiler.ExecuteReader();
				}
				catch
				{
					// On this path the connection is closed before returning; on success it is
					// closed after the reader.
					JSUtil.Alert(this,"筛选字符串格式错误！");
					sqlConnection1.Close();
					return;
				}
				myReader.Close();
				sqlConnection1.Close();
				Session.Add("Event","Filter");
				Session.Add("EventArg",txtFilterClause.Text);
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
			}
		}

		#endregion


		#region 
		/// <summary>
		/// 当筛选列选择发生变化时
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (!ddlFieldMembers.Visible)
				return;
			// Lists the distinct values of the chosen column, sorted by that column. The rows are
			// the same documents the list frame shows: the join, 业务编号 '8101', 有无订单 'S', and status
			// OP or CL.
			string strSQL="Select distinct 仓储库存_业务主表." + ddlField.SelectedItem.Text + "  FROM  仓储库存_业务主表,仓储库存_申请主表  where 仓储库存_业务主表.采购订单号=仓储库存_申请主表.申请单号  and   业务编号='8101' and  有无订单='S' and     (仓储库存_业务主表.状态='OP' or 仓储库存_业务主表.状态='CL')     order by 仓储库存_业务主表." + ddlField.SelectedItem.Text;
			DBZenberia myClass=new DBZenberia();
			myClass.ExecuteSelectCommand(strSQL,"仓储库存_业务主表");
			DataTable theDataTable=myClass.theDataSet.Tables["仓储库存_业务主表"];
			ddlFieldMembers.Items.Clear();
			for (int i=0;i<theDataTable.Rows.Count;i++)
			{
				System.Web.UI.WebControls.ListItem myListItem;       
				if (ddlField.SelectedIndex!=2) 
				{
					myListItem=new System.Web.UI.WebControls.ListItem(theDataTable.Rows[i][0].ToString(),theDataTable.Rows[i][0].ToString());
				}
				else
				{
					// For the status field the text shows the display name while the value keeps
					// the stored code, e.g. a row holding OP is listed as 未改库存 with value OP.
					myListItem=new System.Web.UI.WebControls.ListItem(theDataTable.Rows[i][0].ToString().Replace("OP","未改库存").Replace("CL","已改库存"),theDataTable.Rows[i][0].ToString());
				}
				ddlFieldMembers.Items.Add(myListItem);
			} 
		}
		#endregion

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		

		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.ddlField.SelectedIndexChanged += new System.EventHandler(this.ddlField_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		

	}
}
