/*
 * Builds a SQL filter for the sale-type grid one condition at a time. Each Add turns the chosen
 * field, operator and value into a line appended to ViewState["FilterClause"], mapping displayed
 * values to stored ones. Choose swaps the free-text box for a dropdown of existing values, loaded
 * by ddlField_SelectedIndexChanged, and Clear resets the text. OK runs a trial SELECT with the
 * clause and, if the database accepts it, passes it to saletype_main through
 * Session["Event"]="Filter" and Session["EventArg"]. There ShowFilterResult appends it after
 * "and".
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Configuration;
using System.Data.SqlClient;
using Microsoft.Web.UI.WebControls;


namespace brametra.BaseInfo.SaleInfo
{
	/// <summary>
	/// saletype_filter_frame 的摘要说明。
	/// </summary>
	public class saletype_filter_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void Page_Load(object sender, System.EventArgs e)
		{

			if(Session["uid"]==null||Session["uid"].ToString()=="" )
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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.ddlField.SelectedIndexChanged += new System.EventHandler(this.ddlField_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
       
		//工具栏事件
		private void Toolbar1_ButtonClick(Object sender, EventArgs e) 
		{
			if(sender.ToString()=="ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
				return;
			}
			else if(sender.ToString()=="ToolbarButton - btnAdd")
			{
				string filterValue;
				// Whichever control is visible supplies the value; an empty members dropdown gives
				// "".
				if(this.txtFilterValue.Visible)
					filterValue=this.txtFilterValue.Text.Trim();
				else
					filterValue=this.ddlFieldMembers.SelectedItem == null ? "" : this.ddlFieldMembers.SelectedItem.Value;
				if(filterValue=="")
				{
					JSUtil.Alert(this,"筛选值为空！");
					return;
				}

				// The members dropdown lists 默认值 as boolean text, "True" or "False", so the value
				// becomes 0 or 1; any other text also becomes 1.
				if(this.ddlField.SelectedItem.Text=="默认值")
				{
					if (filterValue=="False")
						filterValue="0";
					else
						filterValue="1";
				}

				// 类型编号 and 类型名称 are qualified because saletype_main joins 仓储库存_收发类型, which has
				// columns of the same names; unqualified they would be ambiguous there.
				string filField=null;
				if(this.ddlField.SelectedItem.Text=="类型编号")
					filField="销售订单_销售类型.类型编号";
				else if(this.ddlField.SelectedItem.Text=="类型名称")
					filField="销售订单_销售类型.类型名称";
				else
					filField=this.ddlField.SelectedItem.Text;

				// The column stores 仓储库存_收发类型.类型编号, but the user picks or types its 类型名称, so the
				// name is swapped for the id; with no match the name is kept.
				if(this.ddlField.SelectedItem.Text=="收发类型")
				{
					//取得收发类型编号
					SqlCommand cmd=new SqlCommand();
					cmd.Connection=this.sqlConnection1;
					cmd.CommandText="select  类型编号  from 仓储库存_收发类型  where  类型名称=@typeName";
					cmd.Parameters.AddWithValue("@typeName",filterValue);
					this.sqlConnection1.Open();
					SqlDataReader dr=cmd.ExecuteReader();
					if(dr.Read())
					{
						filterValue=dr[0].ToString();
					}
					dr.Close();
					this.sqlConnection1.Close();
				}//if

				// Doubling quotes keeps a value such as ab'c inside the single-quoted literal as
				// ab''c.
				filterValue=filterValue.Replace("'","''");
				if(this.ddlOperator.SelectedItem.Text=="包含")
					filterValue="%"+filterValue+"%";

				//激活筛选执行按钮
				if(this.Toolbar1.Items[0].Enabled==false)
					this.Toolbar1.Items[0].Enabled=true;

				// A null ViewState entry concatenates as "", so the first Add starts fresh. Each
				// line is the logic value, field, operator value and quoted value, ending in a
				// newline.
				ViewState["FilterClause"]=ViewState["FilterClause"]+this.ddlLogic.SelectedItem.Value+filField+this.ddlOperator.SelectedItem.Value+"'"+filterValue+"' \n";
				this.txtFilterClause.Text=(string)ViewState["FilterClause"];
				// After the first condition the logic dropdown moves to index 1, so later
				// conditions use that item's connective; Clear moves it back to 0.
				if(this.ddlLogic.SelectedIndex==0)
					this.ddlLogic.SelectedIndex=1;

				return;
			}//ToolbarButton - btnAdd
			else if(sender.ToString()=="ToolbarButton - btnChoose")
			{
				// Items[2] is the toggle button, and its text records which input is active.
				ToolbarButton button=(ToolbarButton)Toolbar1.Items[2];
				if(button.Text=="选择")
				{
					button.Text="编辑";
					button.ImageUrl="../../images/edit.png";
					this.txtFilterValue.Visible=false;
					this.ddlFieldMembers.Visible=true;
					//按需加载Ddl的列值
					this.ddlField_SelectedIndexChanged(null,null);
					
				}
				else
				{
					button.Text="选择";
					button.ImageUrl="../../images/choose.png";
					this.txtFilterValue.Visible=true;
					this.ddlFieldMembers.Visible=false;
					
				}
				return;
			}//ToolbarButton - btnChoose
			else if(sender.ToString()=="ToolbarButton - btnClear")
			{
				this.txtFilterClause.Text="";
				ViewState["FilterClause"]="";
				this.Toolbar1.Items[0].Enabled=false;

				//将逻辑运算符复归原始
				this.ddlLogic.SelectedIndex=0;

				return;
			}//ToolbarButton - btnClear
			else if(sender.ToString()=="ToolbarButton - btnOK")
			{
				//试查询
				this.txtFilterClause.Text=Convert.ToString(ViewState["FilterClause"]);
				SqlCommand cmdTry=new SqlCommand();
				cmdTry.Connection=this.sqlConnection1;
				// The trial query only checks that the clause is accepted; its rows are never
				// read.
				cmdTry.CommandText="select * from 销售订单_销售类型   where "+this.txtFilterClause.Text;
				this.sqlConnection1.Open();
				SqlDataReader dr;
				try
				{
					dr=cmdTry.ExecuteReader();
				}
				catch(Exception ex)
				{
					JSUtil.Alert(this,"筛选字符串格式错误！"+ex.Message);
					this.sqlConnection1.Close();
					return;
				}
				dr.Close();
				this.sqlConnection1.Close();

				// saletype_main's Page_Load consumes both keys on its next postback.
				Session.Add("Event","Filter");
				Session.Add("EventArg",this.txtFilterClause.Text);
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);

				return;
			}//ToolbarButton - btnOK
		}

		

		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Members load only while the dropdown is shown, so changing the field in text mode
			// runs no query.
			if(this.ddlFieldMembers.Visible==false)
				return;

			SqlCommand cmd=new SqlCommand();
			cmd.Connection=this.sqlConnection1;
			// For 收发类型 it lists names, which Add maps back to ids; other fields list distinct
			// values of the same-named column of 销售订单_销售类型.
			if(this.ddlField.SelectedItem.Text=="收发类型")
				cmd.CommandText="select distinct 类型名称  from 仓储库存_收发类型 order by 类型名称 ";
			else
				cmd.CommandText="select distinct "+this.ddlField.SelectedItem.Text+" from 销售订单_销售类型"+
					" order by "+this.ddlField.SelectedItem.Text;
			this.sqlConnection1.Open();
			SqlDataReader dr=cmd.ExecuteReader();
			this.ddlFieldMembers.Items.Clear();
			while(dr.Read())
			{
				this.ddlFieldMembers.Items.Add(dr[0].ToString());
			}
			dr.Close();
			this.sqlConnection1.Close();
		}//ddlField_SelectedIndexChanged

	}
}
