/*
 * Builds a SQL WHERE clause one condition at a time, checks it against the database and passes it
 * back through the session. Each btnAdd click appends a logic operator, a field, a comparison and
 * a value to txtFilterClause. ViewState["FilterClause"] carries that text across postbacks,
 * because Page_Load reloads the box from it. btnChoose switches between typing a value and picking
 * one from a list, which ddlField_SelectedIndexChanged fills from the database. btnOK runs the
 * clause in a test query; if the query runs, it stores Event "Filter" and the clause in the
 * session and closes the window with returnValue "SubmitForm".
 */
namespace brametra.Quality.Purchasetask
{
	using System;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls ;


	///<summary>
    ///Form of stock_choose_filter_frame.
    ///</summary>
	public class stock_choose_filter_frame : System.Web.UI.Page
	{
		
		#region Define web controls and variables

		///<summary>
        ///Define variables.
        ///</summary>	
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		/// <summary>
		/// Both query paths share this connection. Each opens it just before running a command and
		/// closes it after reading.
		/// </summary>
		private System.Data.SqlClient.SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		
		#endregion	Define web controls and variables


		#region Event handler

		///<summary>
        ///Actions for page loading.
        ///</summary>	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// This runs before the session check on every request. Convert.ToString turns a
			// missing entry into an empty string, so the first load shows an empty clause.
			txtFilterClause.Text=Convert.ToString(ViewState["FilterClause"]);
			//Check session whether exists.
			if(Session["uid"] == null || Session["uid"].ToString()=="") 
			{
				//Session timeout, redirect to the login page and end current processing.
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			if(!Page.IsPostBack)
			{
				// The caller's optional base condition is copied only once. Storing "" when it is
				// absent keeps the ToString call in ddlField_SelectedIndexChanged from failing on
				// later postbacks.
				if(Session["strWhere"] != null)
				{
					ViewState["strWhere"] = Session["strWhere"];
				}
				else
				{
					ViewState["strWhere"] = "";
				}
				
				// The first condition needs no joining operator, so this list stays disabled until
				// btnAdd enables it.
				ddlLogic.Enabled=false;
			}
		}

		#endregion	

		#region Web Form Designer generated code

		///<summary>
        ///This call is required by the ASP.NET Web Form Designer.
        ///</summary>	
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		///<summary>
        ///Required method for Designer support - do not modify
        ///the contents of this method with the code editor.
        ///</summary>	
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.ddlField.SelectedIndexChanged += new System.EventHandler(this.ddlField_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion				


		private void Toolbar1_ButtonClick(object sender, System.EventArgs e) 
		{
			string strFilterValue="";

			// Buttons are told apart by the sender's string form, which includes the button ID.
			// Renaming a button ID stops its branch from matching.
			if(sender.ToString()=="ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
			}
			else if(sender.ToString()=="ToolbarButton - btnAdd")
			{
				ddlLogic.Enabled=true;
				// The value comes from whichever input is visible, as set by btnChoose.
				if(txtFilterValue.Visible)
					strFilterValue=txtFilterValue.Text.Trim();
				else
				{
					if(ddlFieldMembers.SelectedItem!=null)
						strFilterValue=ddlFieldMembers.SelectedItem.Text.ToString();
				}
				if(strFilterValue=="")
				{
					JSUtil.Alert(this, "筛选值不能为空！");
					return;
				}
				int intFilterValue;
				// For example, field 行号 with value "12a" fails TryParse and is rejected. The other
				// fields accept any text.
				if((ddlField.SelectedItem.Text=="行号" || ddlField.SelectedItem.Text=="采购订单行号") && !int.TryParse(strFilterValue, out intFilterValue))
				{
					JSUtil.Alert(this, "筛选值必须为数值！");
					return;
				}
				// Doubling single quotes turns a'b into a''b, so the value stays inside the quoted
				// literal written below.
				strFilterValue=strFilterValue.Replace("'","''");
				// With operator 包含, the value ab becomes %ab%, a wildcard pattern that matches any
				// text containing ab.
				if(ddlOperator.SelectedItem.Text=="包含")
					strFilterValue="%"+strFilterValue+"%";
				if(Toolbar1.Items[0].Enabled==false)
				{
					Toolbar1.Items[0].Enabled=true;
				}
				// This appends the logic item's value, the field name and the operator's value.
				// The value follows below: quoted for the three text fields, padded with spaces
				// for the two numeric ones.
				txtFilterClause.Text+=ddlLogic.SelectedItem.Value+ddlField.SelectedItem.Text+ddlOperator.SelectedItem.Value;
				if(ddlField.SelectedItem.Text=="单据编号" || ddlField.SelectedItem.Text=="采购订单号"
					|| ddlField.SelectedItem.Text=="物料编号") //字符型
				{
					txtFilterClause.Text+="'"+strFilterValue+"' \n";
				}
				else if(ddlField.SelectedItem.Text=="行号" || ddlField.SelectedItem.Text=="采购订单行号") //数值型
				{						
					txtFilterClause.Text+="  "+strFilterValue+"   \n";
				}
				ViewState["FilterClause"]=txtFilterClause.Text;
				// After the first condition the logic list moves from item 0 to item 1, so the
				// next condition gets a joining operator by default.
				if(ddlLogic.SelectedIndex==0)
				{
					ddlLogic.SelectedIndex=1;
				}
			}
			else if(sender.ToString()=="ToolbarButton - btnChoose")
			{
				ToolbarButton tb=UIUtil.GetToolbarButtonByID(Toolbar1,"btnChoose");
				
				if(tb.Text=="选择")
				{
					tb.Text="编辑";
					tb.ImageUrl="../../images/edit.png";
					txtFilterValue.Visible=false;
					ddlFieldMembers.Visible=true;
					// Called directly with null arguments to fill the value list now that it is
					// visible.
					ddlField_SelectedIndexChanged(null,null);
				}
				else
				{
					tb.Text="选择";
					tb.ImageUrl="../../images/choose.png";
					txtFilterValue.Visible=true;
					ddlFieldMembers.Visible=false;
				}
			}
			else if(sender.ToString()=="ToolbarButton - btnClear")
			{
				// Both the box and its ViewState copy are reset; otherwise Page_Load would restore
				// the old text on the next postback.
				txtFilterClause.Text="";
				ViewState["FilterClause"]="";
				Toolbar1.Items[0].Enabled=false; //撤销
				ddlLogic.SelectedIndex=0; //逻辑设置置空
			}
			else if(sender.ToString()=="ToolbarButton - btnOK")
			{
				if(txtFilterClause.Text.Trim()=="")
				{
					JSUtil.Alert(this,"筛选字符串不能为空！");
					return;
				}
				SqlDataReader dreader;
				SqlCommand cmd1=new SqlCommand();
				
				cmd1.Connection=this.sqlConnection1;
				//检验筛选字符串的语法是否正确
				cmd1.CommandText="select * from 仓储库存_调整子表 where "+txtFilterClause.Text;
				// The clause is run once as a query against 仓储库存_调整子表. If execution fails, the
				// error message is shown and the dialog stays open.
				sqlConnection1.Open();
				try
				{
					dreader=cmd1.ExecuteReader();
				}
				catch(Exception ex)
				{
					JSUtil.Alert(this,"筛选字符串格式错误！"+ex.Message);
					sqlConnection1.Close();
					return;
				}
				dreader.Close();
				sqlConnection1.Close();

				// stock_choose_top's Page_Load reads Event "Filter" to relabel its filter button
				// and resubmit the main frame. The clause travels in EventArg.
				Session.Add("Event","Filter");
				Session.Add("EventArg",txtFilterClause.Text);
				JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
			}
		}

		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Returns early while the typed-value input is active, so no query runs when only
			// ddlField changes.
			if(ddlFieldMembers.Visible==false)
				return;
			SqlCommand cmd=new SqlCommand();
			SqlDataReader dreader;

			cmd.Connection=this.sqlConnection1;
			//定位到筛选字段 去掉数据重复项
			cmd.CommandText="SELECT distinct 仓储库存_调整子表."+ddlField.SelectedItem.Text+"";
			// Only rows of 仓储库存_调整子表 that match a 仓储库存_业务子表 row on order number and line number
			// contribute values. The distinct and the order by give a sorted list with no repeats.
			cmd.CommandText+=" from 仓储库存_调整子表,仓储库存_业务子表  where (仓储库存_业务子表.采购订单号=仓储库存_调整子表.单据编号 and 仓储库存_业务子表.采购订单行号=仓储库存_调整子表.行号 )";
			// ViewState["strWhere"] was set on first load to the session condition or to "". A
			// non-empty condition narrows the values further.
			if(ViewState["strWhere"].ToString() !="")
				cmd.CommandText+=" and  "+ViewState["strWhere"].ToString();
			
			cmd.CommandText+=" order by 仓储库存_调整子表."+ddlField.SelectedItem.Text;

			sqlConnection1.Open();
			dreader=cmd.ExecuteReader();

			// Old items are cleared first, so switching fields replaces the list instead of adding
			// to it.
			ddlFieldMembers.Items.Clear();
			while(dreader.Read())
			{
				ddlFieldMembers.Items.Add(dreader[0].ToString());
			}
			dreader.Close();
			sqlConnection1.Close();
		}
	}
}
