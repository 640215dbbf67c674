/*
 * Builds a filter clause for the equipment table in a pop-up window, one condition at a time, and
 * hands it back to the window that opened it. Each Add click appends the selected logic, field and
 * operator values plus a quoted value to txtFilterClause. That text is mirrored into ViewState and
 * restored on every load. The Choose button switches the value input between free text and a list
 * of existing column values loaded by ddlField_SelectedIndexChanged. OK test-runs the clause
 * against the table, stores it in Session under xEvent and xEventArg, and closes the window with
 * returnValue SubmitForm.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Microsoft.Web.UI.WebControls;

namespace brametra.ProductData.StandardRouting
{
	/// <summary>
	/// Summary description for techedit_d_selectEquipName_filter_frame.
	/// </summary>
	public class techedit_d_selectEquipName_filter_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);


		#region 事件处理

		private void Page_Load (object sender, EventArgs e)
		{
			// The clause is restored from ViewState before any toolbar handler runs, so Add
			// appends to the text built on earlier postbacks.
			txtFilterClause.Text = Convert.ToString(ViewState["FilterClause"]);
			// 在此处放置向页面添加的用户代码
			if ((Session["uid"]==null)||(Session["uid"].ToString() == ""))//显然没有登录,
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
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
			this.ddlField.SelectedIndexChanged+=new System.EventHandler(ddlField_SelectedIndexChanged);
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		#endregion



		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart only by the text of sender.ToString(), so these literals must
			// match the toolbar button names.
			if (sender.ToString()=="ToolbarButton - btnCancel")
			{
				brametra.JSUtil.CloseWindow(this);
			}		
		
			if (sender.ToString()=="ToolbarButton - btnAdd")
			{
				string vr_filterValue;
				// Whichever input is visible supplies the value: the text box when typing,
				// otherwise the selected member, which becomes empty when the list has no items.
				if (txtFilterValue.Visible==true)
				{
					vr_filterValue=txtFilterValue.Text.Trim();
				}
				else
				{
					vr_filterValue=ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;
				}

				if (vr_filterValue=="")
				{
					brametra.JSUtil.Alert(this,"筛选字段的值不能为空!");
					return;
				}//end if

				//对生产设备编号 生产设备名称 生产设备规格 设备分类 检查单引号
				if ((ddlField.SelectedItem.Text=="生产设备编号") || (ddlField.SelectedItem.Text=="生产设备名称") || (ddlField.SelectedItem.Text=="生产设备规格") ||(ddlField.SelectedItem.Text=="设备分类") || (ddlField.SelectedItem.Text=="备注")) 
				{
                    // Only these five field captions reach this point, and for any other caption
                    // the click adds nothing to the clause. Single quotes are doubled, so a'b
                    // becomes a''b inside the quoted value.
                    vr_filterValue=vr_filterValue.Replace("'","''");	
					if (ddlOperator.SelectedItem.Text=="包含") 
					{
						// With the contains operator the input ab becomes %ab%, so the match may
						// fall anywhere in the column.
						vr_filterValue="%"+vr_filterValue+"%";
					}//end if 

					// Items[0] is enabled once a clause exists, and Clear disables it again.
					if (Toolbar1.Items[0].Enabled==false) Toolbar1.Items[0].Enabled=true;	
					//组织筛选语句
					txtFilterClause.Text +=ddlLogic.SelectedItem.Value+ddlField.SelectedItem.Value+ddlOperator.SelectedItem.Value;
					// Each condition is the logic, field and operator values, then the quoted
					// value and a newline. For example, values L, F and O with input abc add
					// LFO'abc' and a newline.
					txtFilterClause.Text +="'"+vr_filterValue + "' \n";
					ViewState["FilterClause"] = txtFilterClause.Text;
					
					// After the first condition the logic list moves to index 1 so later
					// conditions are joined to earlier ones, and Clear sets it back to 0.
					if (ddlLogic.SelectedIndex==0)
					{
						ddlLogic.SelectedIndex=1;//此时意味着第一次添加
					}
				}//end if 
			}//end if 

			if (sender.ToString()=="ToolbarButton - btnChoose")
			{
				// Items[2] is cast as the Choose button, and its caption records which input mode
				// is active.
				ToolbarButton vr_btnChoose=(ToolbarButton)Toolbar1.Items[2];
				if (vr_btnChoose.Text=="选择")//选择->编辑
				{
					vr_btnChoose.Text="编辑";
					vr_btnChoose.ImageUrl="../../images/edit.png";

					txtFilterValue.Visible=false;
					ddlFieldMembers.Visible=true;
					// The handler is called directly so the member list is filled as soon as it
					// becomes visible, not only on the next field change.
					ddlField_SelectedIndexChanged(null,null);


				}
				else//编辑->选择
				{
					vr_btnChoose.Text="选择";
					vr_btnChoose.ImageUrl="../../images/choose.png";

					txtFilterValue.Visible=true;
					ddlFieldMembers.Visible=false;	
				}//end if
			
			}//end if 


			if (sender.ToString()=="ToolbarButton - btnClear")
			{
				// Clear empties both the text box and its ViewState copy, otherwise Page_Load
				// would restore the old clause on the next request.
				txtFilterClause.Text="";
				ViewState["FilterClause"] = "";
				Toolbar1.Items[0].Enabled=false;
				ddlLogic.SelectedIndex=0;
			}//end if 


			if (sender.ToString()=="ToolbarButton - btnOK")
			{
				//判断筛选字符串是否有误
				SqlCommand vr_cmdExecute=new SqlCommand();
				vr_cmdExecute.Connection=sqlConnection1;
				vr_cmdExecute.CommandText="select * from 工艺路线_生产设备  where ";
				sqlConnection1.Open();
				SqlDataReader vr_drTemp;
				try
				{					
					// The clause and the command go to DBUtil.ParameterizeFilter, and its return
					// value completes the where part. A failure there or in executing lands in the
					// catch.
					vr_cmdExecute.CommandText+=DBUtil.ParameterizeFilter(txtFilterClause.Text,vr_cmdExecute);
					vr_drTemp=vr_cmdExecute.ExecuteReader();
				}
				catch
				{
					brametra.JSUtil.Alert(this,"筛选字符串格式错误！");
					sqlConnection1.Close();
					return ;
				}//end try
				
				// The reader only proves the clause runs, and its rows are discarded.
				vr_drTemp.Close();
				sqlConnection1.Close();


				// The main selection page reads xEvent Filter and xEventArg on its next load and
				// applies the clause there.
				Session.Add("xEvent","Filter");
				Session.Add("xEventArg",txtFilterClause.Text);
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
			}//end if 
		}

		/// <summary>
		/// 当选择字段后,填充对应的字段成员下拉框.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ddlField_SelectedIndexChanged(object sender, EventArgs e)
		{
            // Nothing happens while the free-text box is in use, so changing the field then does
            // not query the database.
            if (ddlFieldMembers.Visible==false) 
				return;//如果需要输入,则不用筛选
			SqlCommand vr_cmdCommand=new SqlCommand();
			vr_cmdCommand.Connection=sqlConnection1;

			// The remarks caption reads that column without distinct or ordering. Every other
			// caption queries its distinct values in order, using the caption text itself as the
			// column name.
			if (ddlField.SelectedItem.Text.ToString()=="备注")
			{
                vr_cmdCommand.CommandText="select  备注  from 工艺路线_生产设备 ";
			}
			else
			{
                vr_cmdCommand.CommandText="select distinct "+ddlField.SelectedItem.Text+ " from 工艺路线_生产设备 order by "+ddlField.SelectedItem.Text;
			}//end if 
			sqlConnection1.Open();
			SqlDataReader vr_drCommand=vr_cmdCommand.ExecuteReader();
			
			//先清除字段的成员
			ddlFieldMembers.Items.Clear();
			
			while (vr_drCommand.Read())
			{
				// Only the first column is read, and each row becomes an item whose text and value
				// are the same string.
				ddlFieldMembers.Items.Add(vr_drCommand[0].ToString());
			}
			vr_drCommand.Close();
			sqlConnection1.Close();
		}
	}
}
