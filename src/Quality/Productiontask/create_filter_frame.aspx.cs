/*
 * Builds a filter clause in a pop-up window and returns it to the calling page. Each Add click
 * appends one condition line (connector, field, operator, quoted value) to a clause kept in
 * ViewState. The value comes from the text box, or from a list of distinct database values filled
 * by ddlField_SelectedIndexChanged when Choose mode is on. OK first runs the clause against a
 * zero-row query with fixed join conditions. Only if that succeeds does it store the clause in
 * Session and close the window.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient; 
using System.Configuration;
using brametra.CustomControl;
namespace brametra.Quality.Productiontask
{
	/// <summary>
	/// create_filter_frame 的摘要说明。
	/// </summary>
	public class create_filter_frame : System.Web.UI.Page
	{
		/// <summary>
		/// The selected value is placed in front of each new condition; the list stays disabled
		/// until the first Add.
		/// </summary>
		protected System.Web.UI.WebControls.DropDownList ddlLogic; 
		protected System.Web.UI.WebControls.DropDownList ddlField; 
		protected System.Web.UI.WebControls.DropDownList ddlOperator; 
		protected System.Web.UI.WebControls.TextBox txtFilterValue; 
		protected System.Web.UI.WebControls.TextBox txtFilterClause; 
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
 
		//声明SqlConnection连接，并获取连接字符串。
		protected SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);			

		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1; 
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Runs on every request, before the login check, so the accumulated clause survives
			// postbacks even though its box is rewritten here.
			this.txtFilterClause.Text=Convert.ToString(ViewState["FilterClause"]);
			// 在此处放置用户代码以初始化页面
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				// Ends the request so no page code runs without a logged-in user.
				Response.End();
			}

			if (!this.Page.IsPostBack)
			{
				this.ddlLogic.Enabled=false;

				// Text and value are both display names; the SQL built later swaps 报废单号 and 报废日期
				// for real column names, while 状态 is used unchanged.
				string[] arr_Fields={"报废单号","报废日期","状态"};
				ListItem ltm;
				ltm=new ListItem(arr_Fields[0],arr_Fields[0]);
				ddlField.Items.Add(ltm);
				ltm=new ListItem(arr_Fields[1],arr_Fields[1]);
				ddlField.Items.Add(ltm);
				ltm=new ListItem(arr_Fields[2],arr_Fields[2]);
				ddlField.Items.Add(ltm);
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
			this.ddlField.SelectedIndexChanged += new System.EventHandler(this.ddlField_SelectedIndexChanged);
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			string valueToFilter="";
			// The clicked button is identified only by its ToString() text, so button ids must
			// match these strings.
			if(sender.ToString()=="ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
					
			}
			else if(sender.ToString()=="ToolbarButton - btnAdd")
			{
				ddlLogic.Enabled=true;
				if(this.txtFilterValue.Visible==true)
				{
					valueToFilter=this.txtFilterValue.Text.Trim();
				}
				else
				{
					if(this.ddlFieldMembers.SelectedItem!=null)
					{
						valueToFilter=this.ddlFieldMembers.SelectedItem.Value;
					}
				}

				if(valueToFilter=="")
				{
					 JSUtil.Alert(this,"筛选值不能为空！");
					 return;
				}
				
				// Doubling single quotes keeps the value inside the single-quoted literal added
				// below.
				valueToFilter=valueToFilter.Replace("'","''") ;
				//拼接SQL语句。		
				if(this.ddlOperator.SelectedItem.Text=="包含")
				{
					// For 包含, the value gets wildcards on both sides, so ABC becomes %ABC%.
					valueToFilter="%"+valueToFilter+"%";
				}
										
				// Items[0] is taken to be the 确定 (OK) button, which stays disabled until a
				// condition exists.
				if( Toolbar1.Items[0].Enabled==false)
				{
					UIUtil.EnableToolbarButton(Toolbar1,"确定",true);
				}
										
				// Example: field 状态 with value OP appends the connector, then 仓储库存_业务主表.状态, the
				// operator value and 'OP', ending in a newline.
				this.txtFilterClause.Text=this.txtFilterClause.Text + this.ddlLogic.SelectedItem.Value + 
					"仓储库存_业务主表." + this.ddlField.SelectedItem.Value + this.ddlOperator.SelectedItem.Value ;

				this.txtFilterClause.Text=this.txtFilterClause.Text + "'" + valueToFilter + "' \n" ;	
				// Saved so that Page_Load restores it on the next request.
				ViewState["FilterClause"]=this.txtFilterClause.Text;
										
				//后续的连接符选择默认为And。
				if(this.ddlLogic.SelectedIndex==0)
				{			
					// After the first condition, the connector moves from index 0 to index 1.
					this.ddlLogic.SelectedIndex=1;
				}
			}
			else if(sender.ToString()=="ToolbarButton - btnChoose")
			{
				Microsoft.Web.UI.WebControls.ToolbarButton btnSingle=(Microsoft.Web.UI.WebControls.ToolbarButton)this.Toolbar1.Items[2];
				// The button text itself records the current mode: 选择 means text entry, 编辑 means
				// list entry.
				if(btnSingle.Text=="选择")
				{
					btnSingle.Text="编辑";
					btnSingle.ImageUrl="../../images/edit.png";
					this.txtFilterValue.Visible=false;
					this.ddlFieldMembers.Visible=true;
					// Fills the list for the current field straight away; the handler does not use
					// sender or e.
					ddlField_SelectedIndexChanged( null, null) ;
				}
				else
				{
					btnSingle.Text="选择";
					btnSingle.ImageUrl="../../images/choose.png";
					this.txtFilterValue.Visible=true;
					this.ddlFieldMembers.Visible=false;				
				}			
			}
			else if(sender.ToString()=="ToolbarButton - btnClear")
			{
				// Returns the page to its first-load state: no clause, connector reset and
				// disabled, OK disabled.
				this.ddlLogic.SelectedIndex=0;
				UIUtil.EnableToolbarButton(Toolbar1,"确定",false );
				this.ddlLogic.Enabled=false;
				this.txtFilterClause.Text="";
				ViewState["FilterClause"]="";

			}
			else if(sender.ToString()=="ToolbarButton - btnOK")
			{
				SqlCommand mycomm=new SqlCommand();
				mycomm.Connection=this.sqlConnection1;
				// top 0 returns no rows, so executing the query only checks that the clause is
				// accepted.
				mycomm.CommandText="select  top 0 * from 仓储库存_业务主表 ,仓储库存_业务子表" ;
				mycomm.CommandText +=" where ( 仓储库存_业务子表.业务编号 = 仓储库存_业务主表.业务编号 )  and ( 仓储库存_业务子表.单据编号 = 仓储库存_业务主表.单据编号 )" ;
				mycomm.CommandText +=" and ( 仓储库存_业务主表.业务编号 = 'OBS' ) and   ( upper(仓储库存_业务主表.有无订单) in ( 'R','S' ) ) and  ( 仓储库存_业务主表.状态 in ( 'OP','CL' ) ) " ;
				mycomm.CommandText +=" and  ( coalesce(仓储库存_业务子表.工序名称,'') = '' ) and  ( 仓储库存_业务主表.反冲类型 <> 'B') " ;
				// The clause is joined to the fixed conditions as one more AND term.
				mycomm.CommandText=mycomm.CommandText+ " and ";
				//执行条件搜索。
				sqlConnection1.Open();
				SqlDataReader dreader;
				try
				{
					// Display names are mapped to columns only in the SQL; any exception from
					// parameterizing or executing shows the format alert.
					mycomm.CommandText += DBUtil.ParameterizeFilter(this.txtFilterClause.Text, mycomm).Replace("报废单号","单据编号").Replace("报废日期","单据日期");
					dreader=mycomm.ExecuteReader();
				}
				catch
				{
					JSUtil.Alert(this,  "筛选字符串格式错误！"   );
					sqlConnection1.Close();
					return;
				}
				dreader.Close();
				sqlConnection1.Close();
				
				//成功执行条件搜索之后，保存SQL条件，并提交主窗体，返回到'frame_main'窗体。
				Session.Add("Event","Filter");
				// The clause is passed on with display field names, as typed in the box.
				Session.Add("EventArg", this.txtFilterClause.Text);
				// The returnValue tells the opener to submit its form.
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
				
			}
		}
	
		// 当字段选择发生变化时，绑定该字段下拉的所有的可选的字段值。
		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			#region 绑定该字段下拉的所有的可选的字段值。
			// In text mode, changing the field does not query the database.
			if(this.ddlFieldMembers.Visible==false)
			{
				return;
			}
			// Uses the same join and fixed conditions as the OK check, so the list offers only
			// values that this filter can match.
			string selectstr="select  distinct 仓储库存_业务主表." + this.ddlField.SelectedItem.Text.Replace("报废单号","单据编号").Replace("报废日期","单据日期")+ " from 仓储库存_业务主表 ,仓储库存_业务子表 " ;
			selectstr +=" where ( 仓储库存_业务子表.业务编号 = 仓储库存_业务主表.业务编号 )  and ( 仓储库存_业务子表.单据编号 = 仓储库存_业务主表.单据编号 ) " ;
			selectstr +=" and ( 仓储库存_业务主表.业务编号 = 'OBS' ) and   ( upper(仓储库存_业务主表.有无订单) in ( 'R','S' ) ) and  ( 仓储库存_业务主表.状态 in ( 'OP','CL' ) ) " ;
			selectstr +=" and  ( coalesce(仓储库存_业务子表.工序名称,'') = '' ) and  ( 仓储库存_业务主表.反冲类型 <> 'B') " ;
			selectstr +=" order by  仓储库存_业务主表." + this.ddlField.SelectedItem.Text.Replace("报废单号","单据编号").Replace("报废日期","单据日期");

			DBZenberia dbhelper=new DBZenberia();
			dbhelper.ExecuteSelectCommand(selectstr,"仓储库存_业务主表");
			DataTable MyTable=dbhelper.theDataSet.Tables["仓储库存_业务主表"];

			ddlFieldMembers.Items.Clear();

			for(int i=0;i<MyTable.Rows.Count ;i++)
			{
				ListItem ltm;
				// Index 2 is 状态: its codes are shown as labels (OP as 未改库存, CL as 已改库存), but the
				// item value keeps the raw code used in the clause.
				if(this.ddlField.SelectedIndex!=2)
				{
					ltm=new ListItem(MyTable.Rows[i][0].ToString() ,MyTable.Rows[i][0].ToString() );
				}
				else
				{
					ltm=new ListItem(MyTable.Rows[i][0].ToString().Replace("OP","未改库存").Replace("CL","已改库存"),MyTable.Rows[i][0].ToString() );
				}
				this.ddlFieldMembers.Items.Add(ltm);
			}
			#endregion 
		}
	}
}
