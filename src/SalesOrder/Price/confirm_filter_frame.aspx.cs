/*
 * Builds a row-filter expression in a dialog frame. The column list comes from a DataTable handed
 * over once through Session["tblShowBom"] and then kept in ViewState. Each Add appends one
 * condition to the clause text: the chosen logic word, the column caption, the operator and the
 * quoted value. The clause survives postbacks through ViewState["FilterClause"]. The choose button
 * swaps the free-text value box for a drop-down of the column's distinct values. OK passes
 * "Filter" and the clause to confirm_main through Session as Event and EventArg, then closes the
 * window.
 */
namespace brametra.SalesOrder.Price
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Configuration;
	using System.Data.SqlClient;
	using Microsoft.Web.UI.WebControls;

	/// <summary>
	///		confirm_filter_frame 的摘要说明。
	/// </summary>
	public class confirm_filter_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		protected SqlConnection sqlConnection1=new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Restored first on every request so the box holds the clause before a button handler
			// appends to it; until the first Add the entry is missing and Convert.ToString gives
			// an empty string.
			txtFilterClause.Text=Convert.ToString(ViewState["FilterClause"]);
			int i;
			ToolbarButton oToolbarButton;
			DataTable tbl=new DataTable();

			// A missing or empty uid sends the user to the login page, and Response.End stops the
			// rest of the request.
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}

			// The table arrives through Session only once, so later postbacks return here; the
			// field list is filled only on the request that took the table over.
			if (Session["tblShowBom"]==null)
				return;
			oToolbarButton=(ToolbarButton) Toolbar1.Items[0];
			oToolbarButton.ImageUrl="../../images/yes_.png";
			// Moving the table from Session into ViewState ties it to this page's postbacks and
			// clears the Session key for the next hand-over.
			tbl=(DataTable) Session["tblShowBom"];
			ViewState.Add("tblShowBom",tbl);
			Session.Remove("tblShowBom");

			// Fields are listed by Caption and the same caption is written into the clause;
			// confirm_main passes that clause to DataTable.Select, which resolves column names,
			// and a caption defaults to the column name.
			for(i=0;i<tbl.Columns.Count;i++)
			{
				this.ddlField.Items.Add(tbl.Columns[i].Caption);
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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.ID = "confirm_filter_frame";
			this.Load += new System.EventHandler(this.Page_Load);
			this.ddlField.SelectedIndexChanged += new System.EventHandler(this.ddlField_SelectedIndexChanged);

		}
		#endregion

		/// <summary>
		/// Buttons are told apart by the sender's ToString text, which ends with the button ID, so
		/// renaming an ID makes its branch stop matching.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			string szFieldValue=null;
			
			if (sender.ToString()=="ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
				return;
			}
			if (sender.ToString()=="ToolbarButton - btnAdd")//添加
			{
				// The value comes from whichever input is visible: the text box in typing mode, or
				// the selected member in choose mode.
				if (txtFilterValue.Visible==true)
					szFieldValue=txtFilterValue.Text.Trim();
				else
				{
					if (ddlFieldMembers.SelectedIndex!=-1)
						szFieldValue=ddlFieldMembers.SelectedItem.Value;
				}
				// An empty value only raises an alert and leaves the clause as it was.
				if (szFieldValue==null || szFieldValue=="")
				{
					JSUtil.Alert(this,"筛选值为空！");
					return;
				}
				// Doubling each quote keeps the value a single quoted literal, e.g. O'Neil is
				// written as 'O''Neil'.
				szFieldValue=szFieldValue.Replace("'","''");//替换单引号为双引号
				// For this operator the value is wrapped in % wildcards, e.g. abc becomes '%abc%'.
				if (ddlOperator.SelectedItem.Text=="包含")
					szFieldValue="%"+szFieldValue+"%";
				// The first toolbar button is switched on with its yes.png icon once the clause
				// has content; Clear switches it off again.
				if (Toolbar1.Items[0].Enabled==false)
				{
					Toolbar1.Items[0].Enabled=true;
					ToolbarButton oTB=(ToolbarButton) Toolbar1.Items[0];
					oTB.ImageUrl="../../images/yes.png";
				}
				// Each condition is logic value + caption + operator value + quoted value + a
				// space and newline; e.g. operator value = and value 01 yield <caption>='01'
				// followed by a new line.
				txtFilterClause.Text+=ddlLogic.SelectedItem.Value+ddlField.SelectedItem.Text
					+ddlOperator.SelectedItem.Value;
				txtFilterClause.Text+="'"+szFieldValue+"' \n";
				ViewState["FilterClause"]=txtFilterClause.Text;
				// After the first condition the logic list moves from index 0 to 1, so later
				// conditions use the second logic item; Clear sets it back to 0.
				if (ddlLogic.SelectedIndex==0)
					ddlLogic.SelectedIndex=1;
				return;
				
			}
			if (sender.ToString()=="ToolbarButton - btnChoose")//选 择
			{
				// Items[2] toggles between modes, and its caption text is the only record of which
				// value input is active.
				ToolbarButton oTB=(ToolbarButton) Toolbar1.Items[2];
				if (oTB.Text=="选择")
				{
					oTB.Text="编辑";
					oTB.ImageUrl="../../images/edit.png";
					txtFilterValue.Visible=false;
					ddlFieldMembers.Visible=true;
					// Called directly with null arguments so the member list is filled as soon as
					// it becomes visible; the handler does not read its arguments.
					ddlField_SelectedIndexChanged(null,null);
				}
				else 
				{
					oTB.Text="选择";
					oTB.ImageUrl="../../images/choose.png";
					txtFilterValue.Visible=true;
					ddlFieldMembers.Visible=false;
				}
				return;
			}
			if (sender.ToString()=="ToolbarButton - btnClear")//清 除
			{
				txtFilterClause.Text="";
				ViewState["FilterClause"]="";
				Toolbar1.Items[0].Enabled=false;
				ddlLogic.SelectedIndex=0;
				return;
				
			}
			// Session.Add replaces any earlier value under the same key; confirm_main's Page_Load
			// sees Event Filter and calls ShowFilterResult, which reads EventArg.
			if (sender.ToString()=="ToolbarButton - btnOK")//确 定
			{
				Session.Add("Event","Filter");
				Session.Add("EventArg",this.txtFilterClause.Text);
				// The return value is set before closing so the code that opened the dialog
				// receives SubmitForm.
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
			}
			
		}

		/// <summary>
		/// Refills ddlFieldMembers with the distinct text values of the column whose caption
		/// matches the selected field. It does nothing in typing mode or when no table is in
		/// ViewState. Values are compared as text, so rows 01, 02, 01 give two members, kept in
		/// order of first appearance.
		/// </summary>
		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			
			int j;
			DataTable tbl;
			// This single ListItem only holds the text being looked up; it is never added to the
			// list.
			ListItem li=new ListItem();

			if (ddlFieldMembers.Visible==false) 
				return;
			if (ViewState["tblShowBom"]==null)
				return;
			tbl=(DataTable)ViewState["tblShowBom"];
			// Every column is scanned, and each match clears the list first, so with duplicate
			// captions the last matching column wins.
			for(j=0;j<tbl.Columns.Count;j++)
			{
				if (ddlField.SelectedItem.Text==tbl.Columns[j].Caption)
				{
					ddlFieldMembers.Items.Clear();
					for (int i=0;i<tbl.Rows.Count;i++)
					{
						li.Text=tbl.Rows[i][j].ToString();
						if (ddlFieldMembers.Items.FindByText(li.Text)==null)
							ddlFieldMembers.Items.Add(tbl.Rows[i][j].ToString());
					}
				}
			}
		}
	}
}
