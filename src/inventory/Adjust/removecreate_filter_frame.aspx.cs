/*
 * Builds a SQL WHERE clause one condition at a time and hands it to the grid frame. Each toolbar
 * click appends a condition, clears the clause, switches between typed and picked values, or
 * checks and submits the clause. The clause lives in ViewState so that it survives postbacks. When
 * the member list is visible, it is filled from the distinct values of the chosen field. On OK,
 * the clause is stored in Session under "Event"/"EventArg" for removecreate_left's Page_Load, and
 * the window closes.
 */
namespace brametra.inventory.Adjust
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using Microsoft.Web.UI.WebControls;

	/// <summary>
	///		Summary description for removecreate_filter_frame.
	/// </summary>
	public class removecreate_filter_frame : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		protected SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Restored on every request, before any handler runs, so each append builds on the
			// text already gathered; btnClear and btnAdd keep this ViewState entry in step with
			// the textbox.
			txtFilterClause.Text = Convert.ToString(ViewState["FilterClause"]);
			if ((Session["uid"] == null) || (Session["uid"].ToString()==""))
			{
				// Response.End stops the page, so no later code runs for a user who is not logged
				// in.
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
						
			if (!this.Page.IsPostBack)
			{
				ddlLogic.Enabled = false;

				// The third item's value is qualified with the table name while its text stays
				// bare: the clause is built from Value, and the member query is built from Text.
				string[] strFilterFields = {"单据编号","单据日期","状态"};
				ListItem lstItem;

				lstItem = new ListItem(strFilterFields[0],strFilterFields[0]);
				ddlField.Items.Add(lstItem);

				lstItem = new ListItem(strFilterFields[1],strFilterFields[1]);
				ddlField.Items.Add(lstItem);

				lstItem = new ListItem(strFilterFields[2],"仓储库存_业务主表."+strFilterFields[2]);
				ddlField.Items.Add(lstItem);
			}
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString()=="ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
				return ;
			}

			if (sender.ToString()=="ToolbarButton - btnAdd")
			{
				ddlLogic.Enabled = true;
				string strFilterValue;//定义筛选值

				if (txtFilterValue.Visible)
				{
					strFilterValue = txtFilterValue.Text.Trim();
				}
				else
				{
					// An empty member list yields "", which the empty check below rejects.
					strFilterValue = ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;
				}

				if (strFilterValue=="")
				{
					JSUtil.Alert(this,"筛选值不能为空！");
					return;
				}	
				
				// Doubles single quotes so the value stays inside its quoted literal, e.g. O'Neil
				// becomes 'O''Neil'.
				strFilterValue = strFilterValue.Replace("'","''");

				// For 包含, the value is wrapped in wildcards, e.g. A1 becomes %A1%, before it is
				// quoted.
				if (ddlOperator.SelectedItem.Text=="包含")
					strFilterValue = "%" + strFilterValue + "%";

				//使工具条按钮[确定]可用
				if (Toolbar1.Items[0].Enabled ==false)
					UIUtil.EnableToolbarButton(Toolbar1,"确定",true);

				//给txtFilterClause赋值
				txtFilterClause.Text = txtFilterClause.Text + ddlLogic.SelectedItem.Value + ddlField.SelectedItem.Value+ddlOperator.SelectedItem.Value;

				// Each condition ends in a quoted value and a newline, e.g. logic + field +
				// operator + 'A1' followed by \n, so the clause grows line by line.
				txtFilterClause.Text = txtFilterClause.Text + "'" + strFilterValue + "' \n";
				ViewState["FilterClause"] = txtFilterClause.Text;

				// Only btnClear sets index 0 again, so the first condition after a clear uses item
				// 0 and every later condition is joined with an item from index 1 on.
				if (ddlLogic.SelectedIndex == 0)
				{
					ddlLogic.SelectedIndex = 1;
				}

				if (ddlField.SelectedItem.Text=="开关" )
				{

					if (strFilterValue!="0" && strFilterValue!="1")
					{
						JSUtil.Alert(this,"筛选值必须为0或1！");
						return;
					}

					if (ddlOperator.SelectedItem.Text=="包含")
					{
						JSUtil.Alert(this,"筛选条件不能为“包含”！");
						return;
					}

					//使工具条按钮[确定]可用
					if (Toolbar1.Items[0].Enabled ==false)
						UIUtil.EnableToolbarButton(Toolbar1,"确定",true);

					//给txtFilterClause赋值
					txtFilterClause.Text = txtFilterClause.Text + ddlLogic.SelectedItem.Value + ddlField.SelectedItem.Text+ddlOperator.SelectedItem.Text;

					txtFilterClause.Text = txtFilterClause.Text + strFilterValue + " \n";
					ViewState["FilterClause"] = txtFilterClause.Text;
					
					if (ddlLogic.SelectedIndex == 0)
					{
						ddlLogic.SelectedIndex = 1;
					}
				}					

				return;
			}

			if (sender.ToString()=="ToolbarButton - btnChoose")
			{
				// Items[2] is taken to be the choose button, and its Text ("选择" or "编辑") is the
				// only record of which input mode is active.
				ToolbarButton btnChoose = (ToolbarButton)Toolbar1.Items[2];

				if (btnChoose.Text=="选择")
				{
					btnChoose.Text = "编辑";		
					btnChoose.ImageUrl = "../../images/edit.png";

					txtFilterValue.Visible = false;
					ddlFieldMembers.Visible = true;
					// Called with nulls to refill the members for the current field; the handler
					// ignores both arguments.
					ddlField_SelectedIndexChanged(null,null);
				}
				else
				{
					btnChoose.Text = "选择";
					btnChoose.ImageUrl = "../../images/choose.png";

					txtFilterValue.Visible = true;
					ddlFieldMembers.Visible = false;
				}

				return;
			}

			if (sender.ToString()=="ToolbarButton - btnClear")
			{
				// ViewState must be emptied as well as the textbox, because Page_Load refills the
				// textbox from ViewState on every request.
				ddlLogic.SelectedIndex = 0;

				UIUtil.EnableToolbarButton(Toolbar1,"确定",false);

				txtFilterClause.Text = "";
				ViewState["FilterClause"] = "";

				return;
			}


			if (sender.ToString()=="ToolbarButton - btnOK")
			{				
				SqlCommand myCommand = new SqlCommand();
				myCommand.Connection = sqlConnection1;
				// TOP 0 makes SQL Server parse and run the clause against the table without
				// returning rows; any exception is reported as a format error, and the connection
				// is closed before returning.
				myCommand.CommandText = "select  top 0 * from 仓储库存_业务主表 where " + txtFilterClause.Text;
				sqlConnection1.Open();

				SqlDataReader myReader;
				try
				{
					myReader = myCommand.ExecuteReader();
				}
				catch
				{
					JSUtil.Alert(this,"筛选字符串格式错误！");
					sqlConnection1.Close();
					return ;
				}
				
				myReader.Close();
				sqlConnection1.Close();

				// removecreate_left's Page_Load reads "Filter" and passes EventArg to
				// ShowFilterResult, then clears Event.
				Session.Add("Event","Filter");
				Session.Add("EventArg",txtFilterClause.Text);

				// Sets window.returnValue before the window closes.
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";"); //使[确定]按钮按下
				JSUtil.CloseWindow(this);
			}

		}

		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Members are queried only in choose mode; in typed mode the list is hidden and left
			// as it is.
			if (!ddlFieldMembers.Visible)
			{
				return;
			}

			string strSQL;
			
			//generate SQL
            strSQL = "Select distinct 仓储库存_业务主表." + ddlField.SelectedItem.Text + "  FROM  仓储库存_业务主表  where 业务编号='TFO'  and  反冲类型<>'A' and  反冲类型<>'C' and     (仓储库存_业务主表.状态='OP' or 仓储库存_业务主表.状态='CL')     order by 仓储库存_业务主表." + ddlField.SelectedItem.Text;
            
			// The distinct query uses the same row set as the left grid (业务编号 TFO, 反冲类型 neither A
			// nor C, 状态 OP or CL), so the offered values match the listed records.
			DBZenberia myDB = new DBZenberia();			
			myDB.ExecuteSelectCommand(strSQL,"仓储库存_业务主表");
			
			DataTable dtMain;			
			dtMain = myDB.theDataSet.Tables["仓储库存_业务主表"];
			
			// Cleared before refilling so that switching fields does not leave the previous
			// field's values.
			ddlFieldMembers.Items.Clear();
			
			for(int i=0;i<dtMain.Rows.Count;i++)
			{
				ListItem lstItem;
				
				// For index 2 (状态), the shown text maps OP and CL to labels while the value keeps
				// the raw code that the clause compares against.
				if (ddlField.SelectedIndex != 2)
				{
					lstItem = new ListItem(dtMain.Rows[i][0].ToString(),dtMain.Rows[i][0].ToString());
				}
				else
				{
					lstItem = new ListItem(dtMain.Rows[i][0].ToString().Replace("OP","未改库存").Replace("CL","已改库存"),dtMain.Rows[i][0].ToString());
				}
				ddlFieldMembers.Items.Add(lstItem);
			}

		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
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
