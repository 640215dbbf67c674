/*
 * Builds a text filter in a popup window. The user picks a field, an operator and a value, and
 * each Add appends one condition line to txtFilterClause, which is mirrored into ViewState so it
 * survives postbacks. OK tests the clause by running it in a zero-row query, then hands it to the
 * session and closes the window with the return value "SubmitForm". When list mode is on, changing
 * the field refills ddlFieldMembers with that field's distinct values.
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
using System.Configuration;

using HS=brametra.inventory.Production;
namespace brametra.inventory.Production
{
	/// <summary>
	/// createnothing_filter_frame 的摘要说明。
	/// </summary>
	public class createnothing_filter_frame : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		/// <summary>
		/// The connection is built from the app setting when the page object is created, but it is
		/// opened only by the OK button.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1=new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// The clause is restored before the login check. On a first request the ViewState
			// entry is null, and Convert.ToString turns that into an empty string.
			txtFilterClause.Text=Convert.ToString(ViewState["FilterClause"]);
			// 在此处放置用户代码以初始化页面
			if(Session["uid"]==null||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			if(!this.IsPostBack)
			{
				// The connective list stays disabled until the first condition is added, because
				// that condition needs no connective.
				ddlLogic.Enabled=false;
				
				// Each item uses the same text as its value, and that value is put straight into
				// the clause as a column name.
				string[] FilterValue = { "单据编号", "单据日期","状态" };
				ListItem item = new ListItem(FilterValue[0], FilterValue[0]);
				this.ddlField.Items.Add(item);
				item = new ListItem(FilterValue[1], FilterValue[1]);
				this.ddlField.Items.Add(item);
				item = new ListItem(FilterValue[2], FilterValue[2]);
				this.ddlField.Items.Add(item);
			}
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by comparing the sender's string form with fixed texts, one
			// per button id.
			if(sender.ToString()=="ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnAdd")
			{
				ddlLogic.Enabled=true;
				string strfiltervalue;
				// The value comes from whichever input btnChoose has made visible: the free-text
				// box or the list of existing values.
				if(this.txtFilterValue.Visible)strfiltervalue=txtFilterValue.Text.Trim();else strfiltervalue=ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;
				if(strfiltervalue==""){
					JSUtil.Alert(this, "筛选值不能为空！");
					return;
				}
				// Single quotes are doubled so the value stays inside the quoted literal; for
				// example, a'b becomes a''b.
				strfiltervalue=strfiltervalue.Replace("'","''");
				// With 包含, the value is wrapped in % wildcards, so abc becomes %abc%.
				if(ddlOperator.SelectedItem.Text=="包含")strfiltervalue="%"+strfiltervalue+"%";
				if(!Toolbar1.Items[0].Enabled)
					UIUtil.EnableToolbarButton(Toolbar1,"确定",true);

				// Each line is built as connective + field + operator + 'value' + newline. For
				// example, field 单据编号 with value 001 gives …单据编号<op>'001' followed by a newline.
				txtFilterClause.Text+=ddlLogic.SelectedItem.Value+ddlField.SelectedItem.Value+ddlOperator.SelectedItem.Value;
				txtFilterClause.Text+="'"+strfiltervalue+"' \n";
				ViewState["FilterClause"]=txtFilterClause.Text;
				// Index 0 is used only for the first condition; later conditions default to index
				// 1.
				if(ddlLogic.SelectedIndex==0)ddlLogic.SelectedIndex=1;
				// For 开关, the value must be 0 or 1 and 包含 is refused. When both checks pass, a
				// second, unquoted line built from the item texts is also appended.
				if(ddlField.SelectedItem.Text=="开关")
				{
					if(strfiltervalue!="0"&&strfiltervalue!="1")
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
						UIUtil.EnableToolbarButton(Toolbar1,"确定",true);
					txtFilterClause.Text+=ddlLogic.SelectedItem.Value+ddlField.SelectedItem.Text+ddlOperator.SelectedItem.Text;
					txtFilterClause.Text+=strfiltervalue+" \n";
					ViewState["FilterClause"]=txtFilterClause.Text;
					if(ddlLogic.SelectedIndex==0)ddlLogic.SelectedIndex=1;
				}
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnChoose")
			{
				// Items[2] is the mode toggle, and its label text records the current mode.
				ToolbarButton btn=((ToolbarButton)Toolbar1.Items[2]);
				if(((ToolbarLabel)btn).Text=="选择")
				{
					((ToolbarLabel)btn).Text="编辑";
					((ToolbarLabel)btn).ImageUrl="../../images/edit.png";
					this.txtFilterValue.Visible=false;
					this.ddlFieldMembers.Visible=true;
					// Entering list mode refills the value list at once for the current field; the
					// handler ignores its arguments, so nulls are fine.
					this.ddlField_SelectedIndexChanged(null,null);
				}else
				{
					((ToolbarLabel)btn).Text="选择";
					((ToolbarLabel)btn).ImageUrl="../../images/choose.png";
					this.txtFilterValue.Visible=true;
					this.ddlFieldMembers.Visible=false;
				}
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnClear")
			{
				// Clear resets the connective to the first index, disables 确定, and empties both
				// the textbox and its ViewState copy.
				ddlLogic.SelectedIndex=0;
				UIUtil.EnableToolbarButton(Toolbar1,"确定",false);
				txtFilterClause.Text="";
				ViewState["FilterClause"]="";
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnOK")
			{
				SqlCommand cmd = new SqlCommand();
				cmd.Connection = this.sqlConnection1;
				// Top 0 returns no rows, so the query only makes the server parse the clause; a
				// malformed clause throws and is reported to the user.
				cmd.CommandText =
					"select  top 0 * from 仓储库存_业务主表 where "+txtFilterClause.Text;//强迫报错
				sqlConnection1.Open();
				SqlDataReader dr;
				try
				{
					 dr = cmd.ExecuteReader();
				}
				catch
				{
					JSUtil.Alert(this, "筛选字符串格式错误！");
					sqlConnection1.Close();
					return;
				}

				dr.Close();
				sqlConnection1.Close() ;
					
				// The opener is expected to read Event and EventArg from the session after the
				// window returns "SubmitForm".
				Session.Add("Event", "Filter");
				Session.Add("EventArg", txtFilterClause.Text);

				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
				return;
			}
		}

		

		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// In free-text mode there is no list to fill, so no query is made.
			if(!this.ddlFieldMembers.Visible)return;
			// Lists the distinct values of the selected field, taken only from rows with 业务编号
			// 8101, 有无订单 S and 状态 OP or CL, sorted by that field.
			string strsql="Select distinct "+this.ddlField.SelectedItem.Text+"  FROM  仓储库存_业务主表 where 业务编号='8101' and  有无订单='S' and   (状态='OP' or 状态='CL')    order by "+this.ddlField.SelectedItem.Text;
					
			DBZenberia DBZenberia1=new DBZenberia();
			DBZenberia1.ExecuteSelectCommand(strsql,"仓储库存_业务主表");
			System.Data.DataTable dt=DBZenberia1.theDataSet.Tables["仓储库存_业务主表"];
			this.ddlFieldMembers.Items.Clear();
			for(int i=0;i<dt.Rows.Count;i++)
			{
				ListItem item;
				// For index 2 (状态), OP and CL are shown as 未改库存 and 已改库存, while the raw code is
				// kept as the value used in the filter.
				if(this.ddlField.SelectedIndex!=2) item=new ListItem(dt.Rows[i][0].ToString(),dt.Rows[i][0].ToString());
				else item=new ListItem(dt.Rows[i][0].ToString().Replace("OP","未改库存").Replace("CL","已改库存"),dt.Rows[i][0].ToString());
				this.ddlFieldMembers.Items.Add(item);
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
