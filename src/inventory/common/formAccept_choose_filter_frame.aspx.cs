/*
 * Lets a logged-in user build a filter clause one condition at a time and checks it before handing
 * it back to the calling window. Page_Load fills the field list and keeps the inherited
 * where-clause in ViewState. Toolbar clicks add conditions, clear them, switch between typed
 * values and a list of existing values, or submit. The clause text is mirrored into
 * ViewState["FilterClause"] and restored on each load. On OK the clause is test-run, then passed
 * back through Session["Event"] and Session["EventArg"].
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;

namespace brametra.inventory.common
{
	/// <summary>
	/// formAccept_choose_filter_frame 的摘要说明。
	/// </summary>
	public class formAccept_choose_filter_frame : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			// This runs before the login check on every request, so the textbox always shows the
			// clause built so far.
			txtFilterClause.Text = Convert.ToString(ViewState["FilterClause"]);
		

			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{	
				Response.Redirect (Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End ();
				return;
			}


			if (!Page.IsPostBack)	
			{

				// The caller's where-clause is copied once into ViewState. The empty-string
				// fallback gives ddlField_SelectedIndexChanged a value to call ToString() on.
				if (Session["strWhere"] != null )
				{
					ViewState.Add("strWhere",Session["strWhere"]);
				}
				else
				{
					ViewState.Add("strWhere","");
				}

				// No connective is offered until the first condition exists. btnAdd re-enables the
				// list and moves it off index 0.
				ddlLogic.Enabled = false; 

				string[] astrField = new string[]{"单据编号","单据行号","物料编号","采购单号","采购单行号","到货日期","供应商"};

				for (int i=0;i<= astrField.GetUpperBound (0);i++)
				{
					ListItem li;
					// Index 5 is the date field. Its value is already table-qualified and
					// converted with SQL Server style 20 (yyyy-mm-dd hh:mi:ss), so btnAdd adds no
					// table prefix for it.
					if (i==5)
						li = new ListItem(astrField[i],"convert(char(19),仓储库存_采购记录." + astrField[i] + ",20)");
					else
						li = new ListItem(astrField[i],astrField[i]);		
				ddlField.Items.Add (li);
				}			

			}
		}
		
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString ()== "ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow (this);
				return;
			}

			
			if (sender.ToString ()== "ToolbarButton - btnAdd")
			{
				ddlLogic.Enabled = true; 
				string strValue;

				if (txtFilterValue.Visible)
				{
					// The visible control decides the value source: the typed text or the member
					// picked from the list.
					strValue = txtFilterValue.Text.Trim ();;
				}
				else
				{
					strValue = ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;
				}

				if (strValue == "" )
				{
					JSUtil.Alert (this,"筛选值不能为空！");
					return;
				}

				// Quotes are doubled so the value stays one literal, e.g. O'Neil becomes O''Neil.
				// With the "包含" operator it then becomes %O''Neil%.
				strValue = strValue.Replace ("'","''");

				if (ddlOperator.SelectedItem.Text == "包含")
				{
					strValue = "%" + strValue + "%";
				}

				// The OK button is disabled after a clear, and adding a condition enables it
				// again.
				if (!Toolbar1.Items[0].Enabled)
					UIUtil.EnableToolbarButton (Toolbar1,"确定",true);

				txtFilterClause.Text  += ddlLogic.SelectedItem.Value + (ddlField.SelectedIndex == 5 ? "   " : "   仓储库存_采购记录.") + ddlField.SelectedItem.Value + ddlOperator.SelectedItem.Value;

				// The two row-number fields take the value unquoted. All other fields wrap it in
				// single quotes.
				if (ddlField.SelectedItem.Value == "单据行号" || ddlField.SelectedItem.Value =="采购单行号")
				{
					txtFilterClause.Text  += "  " + strValue + "   \n";
				}
				else
				{
					txtFilterClause.Text  += "'" + strValue + "' \n";
				}
				ViewState["FilterClause"] = txtFilterClause.Text;
					

				// From index 0, later conditions get the connective at index 1. A user-chosen
				// connective is kept.
				if (ddlLogic.SelectedIndex == 0)
				{
					ddlLogic.SelectedIndex = 1;
				}

				if (ddlField.SelectedItem.Text == "开关")
				{
					if (strValue !="0" && strValue!="1")
					{
						JSUtil.Alert (this,"筛选值必须为0或1！");
						return;						
					}

					if (ddlOperator.SelectedItem.Text == "包含")
					{
						JSUtil.Alert (this,"筛选条件不能为“包含”！");
						return;						
					}

					if (!Toolbar1.Items[0].Enabled)
						UIUtil.EnableToolbarButton (Toolbar1,"确定",true);

					txtFilterClause.Text  += ddlLogic.SelectedItem.Value + ddlField.SelectedItem.Text + ddlOperator.SelectedItem.Text;
					txtFilterClause.Text  += strValue + " \n";
					ViewState["FilterClause"] = txtFilterClause.Text;

					if (ddlLogic.SelectedIndex == 0)
					{
						ddlLogic.SelectedIndex = 1;
					}

				}

			
				return;
			}

			if (sender.ToString ()== "ToolbarButton - btnChoose")
			{
				Microsoft.Web.UI.WebControls.ToolbarButton tb = (Microsoft.Web.UI.WebControls.ToolbarButton)Toolbar1.Items[2];
				// Items[2] flips between its two labels, and its caption records which value mode
				// is active.
				if (((Microsoft.Web.UI.WebControls.ToolbarLabel)tb).Text == "选择")
				{
					((Microsoft.Web.UI.WebControls.ToolbarLabel)tb).Text = "编辑";
					((Microsoft.Web.UI.WebControls.ToolbarLabel)tb).ImageUrl = "../../images/edit.png";
					txtFilterValue.Visible = false;	
					ddlFieldMembers.Visible = true;	
			
					// The member list is filled right away for the current field, because
					// ddlField_SelectedIndexChanged returns early while the list is hidden.
					ddlField_SelectedIndexChanged (null ,null);
				}
				else
				{
					((Microsoft.Web.UI.WebControls.ToolbarLabel)tb).Text = "选择";
					((Microsoft.Web.UI.WebControls.ToolbarLabel)tb).ImageUrl = "../../images/choose.png";
					txtFilterValue.Visible = true;	
					ddlFieldMembers.Visible = false;	
				}
				return;
			}

			if (sender.ToString ()== "ToolbarButton - btnClear")
			{
				// These steps put the page back in its initial state: no connective, OK disabled,
				// and an empty clause in both the textbox and ViewState.
				ddlLogic.SelectedIndex = 0;
				ddlLogic.Enabled = false; 
				UIUtil.EnableToolbarButton (Toolbar1,"确定",false);
				txtFilterClause.Text = "";
				ViewState["FilterClause"] = "";
				return;
			}

			if (sender.ToString ()== "ToolbarButton - btnOK")
			{
				SqlCommand cmd = new SqlCommand ();
				cmd.Connection = sqlConnection1;
				// top 0 returns no rows. The statement only checks that the clause parses and
				// runs, and any exception is reported as a format error.
				cmd.CommandText = "select  top 0 * from 仓储库存_采购记录,仓储库存_调整子表  where ";
				sqlConnection1.Open ();
				SqlDataReader sqlDataReader;
				try
				{
					cmd.CommandText += DBUtil.ParameterizeFilter(txtFilterClause.Text, cmd);
					sqlDataReader = cmd.ExecuteReader ();
 				}
				catch
				{
					JSUtil.Alert (this,"筛选字符串格式错误！");
					sqlConnection1.Close ();
					return;
				}
				sqlDataReader.Close ();
				sqlConnection1.Close ();

				// The calling page reads these session values after the dialog returns
				// "SubmitForm".
				Session.Add("Event","Filter");
				Session.Add("EventArg",txtFilterClause.Text);
				JSUtil.ExecuteBlock (this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow (this);

			}

		}
		
		
		/// <summary>
		/// Each page instance gets its own connection from the app setting, and only btnOK opens
		/// it.
		/// </summary>
		protected SqlConnection sqlConnection1= new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (!ddlFieldMembers.Visible)
				return;

			string strSQL;
			// Distinct values come from records joined to the adjustment rows where the stored
			// quantity difference is nonzero. The field's display text is used, so the date field
			// lists raw values rather than the converted form.
			strSQL = "Select distinct 仓储库存_采购记录." + ddlField.SelectedItem.Text + "   from 仓储库存_采购记录,仓储库存_调整子表  where 仓储库存_调整子表.业务编号='6101' and 仓储库存_调整子表.单据编号=仓储库存_采购记录.单据编号 and 仓储库存_调整子表.行号=仓储库存_采购记录.单据行号  and  仓储库存_采购记录.有无订单 in ('R','S') and (select  coalesce(a.到货数量,0)-coalesce(a.退货数量,0)-coalesce(a.验收数量,0) ";
			strSQL +="  from  仓储库存_表变数量 as  a  where  a.数据表名='仓储库存_采购记录' and a.单据编号=仓储库存_采购记录.单据编号  and  a.单据行号=仓储库存_采购记录.单据行号)<>0 ";

			// The caller's where-clause further narrows the offered values.
			if (ViewState["strWhere"].ToString() != "")
			{
				strSQL += " and (" + ViewState["strWhere"].ToString() + " ) ";
			}

			strSQL +=" order by 仓储库存_采购记录." + ddlField.SelectedItem.Text ;

			DBZenberia theDB = new DBZenberia ();
			theDB.ExecuteSelectCommand (strSQL,"仓储库存_采购记录");
			System.Data.DataTable dt = theDB.theDataSet.Tables["仓储库存_采购记录"];
			ddlFieldMembers.Items.Clear ();
			for (int i=0;i< dt.Rows.Count;i++)
			{
				// Each item uses the same string as text and value, and btnAdd inserts the value
				// as is.
				ListItem li = new ListItem (dt.Rows[i][0].ToString (),dt.Rows[i][0].ToString ());
				ddlFieldMembers.Items.Add (li);
			}
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent runs before base.OnInit, so the Load handler is attached before
			// the Load event fires.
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
	}
}
