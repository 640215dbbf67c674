/*
 * Builds a row-filter clause one condition at a time in a popup and passes it back to the opening
 * window through session state. Page_Load restores the clause built so far from ViewState and
 * sends users with no session uid to the login page. Add appends a condition from the chosen
 * connector, field, operator and value. Choose swaps the value text box for a list, which
 * IndexChanged fills with the distinct values of the cached comparison table named by
 * Session["IsPage"]. OK checks the clause against a schema-only table, stores it as
 * Session["Event"] and ["EventArg"], and closes the window.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;

namespace brametra.BaseInfo.SaleInfo
{
	/// <summary>
	/// compare_filter_frame 的摘要说明。
	/// </summary>
	public class compare_filter_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		/// <summary>
		/// Used only by OK, where FillSchema reads the column layout of the material table; the
		/// adapter opens and closes the connection itself.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Add and Clear keep ViewState in step with the text box; on first load the key is
			// missing and Convert.ToString turns it into an empty clause.
			txtFilterClause.Text=Convert.ToString(ViewState["FilterClause"]);
			// 在此处放置用户代码以初始化页面
			if(Session["uid"] == null || Session["uid"].ToString()=="")
			{
				Response.Redirect( Request.ApplicationPath + "/PleaseLogin.aspx");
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
			this.ddlField.SelectedIndexChanged += new System.EventHandler(this.IndexChanged);
			this.ID = "compare_filter_frame";
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the string form of the sender, so the button IDs in these
			// literals must match the toolbar's IDs exactly.
			if(sender.ToString()=="ToolbarButton - btnCancel")
			{
				// Cancel drops the cached comparison tables and the page marker that IndexChanged
				// reads.
				Session.Remove("dt_main_top");
				Session.Remove("dt_main_middle");
				Session.Remove("dt_main_below");
				Session.Remove("IsPage");
				JSUtil.CloseWindow(this);
				return;
			}
			else if(sender.ToString()=="ToolbarButton - btnAdd")
			{
				string fPara;
				if(txtFilterValue.Visible)
				{
					fPara=txtFilterValue.Text.Trim();
				}
				else
				{
					fPara=ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;
				}
				if(fPara=="")
				{
					JSUtil.Alert(this,"筛选值为空！");
					return;
				}
				// Quotes are doubled so that a value such as O'Brien becomes 'O''Brien' and stays
				// one literal inside the single-quoted filter value.
				fPara=fPara.Replace("'","''");
				// For the "包含" operator the value is wrapped in % wildcards, so abc is written as
				// '%abc%'.
				if(ddlOperator.SelectedItem.Text == "包含")
				{
					fPara="%"+fPara+"%";
				}
				if(Toolbar1.Items[0].Enabled==false) 
				{
					Toolbar1.Items[0].Enabled=true;
				}
				// The field is written by its display text, which must equal a column name of the
				// table the clause is later applied to.
				txtFilterClause.Text=txtFilterClause.Text + ddlLogic.SelectedItem.Value + 
					ddlField.SelectedItem.Text + ddlOperator.SelectedItem.Value;
				txtFilterClause.Text=txtFilterClause.Text+"'"+fPara+"' \n";
				ViewState["FilterClause"]=txtFilterClause.Text;
				// After the first condition the connector list moves off index 0, so later
				// conditions are joined by the connector the user picks.
				if(ddlLogic.SelectedIndex==0) ddlLogic.SelectedIndex=1;
				return;
			}
			else if(sender.ToString()=="ToolbarButton - btnChoose")
			{
				Microsoft.Web.UI.WebControls.ToolbarButton toolBtn=(Microsoft.Web.UI.WebControls.ToolbarButton)Toolbar1.Items[2];
				if(toolBtn.Text=="选择")
				{
					toolBtn.Text="编辑";
					toolBtn.ImageUrl="../../images/edit.png";
					txtFilterValue.Visible=false;
					ddlFieldMembers.Visible=true;
					// Fills the value list for the current field at once, because IndexChanged
					// does nothing while the list is hidden.
					IndexChanged(null,null);
				}
				else
				{
					toolBtn.Text="选择";
					toolBtn.ImageUrl="../../images/choose.png";
					txtFilterValue.Visible=true;
					ddlFieldMembers.Visible=false;
				}
				return;
			}
			else if(sender.ToString()=="ToolbarButton - btnClear")
			{
				txtFilterClause.Text="";
				ViewState["FilterClause"]="";
				Toolbar1.Items[0].Enabled=false;
				ddlLogic.SelectedIndex=0;
				return;
			}
			else if(sender.ToString()=="ToolbarButton - btnOK")
			{
				SqlDataAdapter myAdapter = new SqlDataAdapter("select * from 物料档案_基本档案", this.sqlConnection1);
				DataTable dt_schema = new DataTable();
				// FillSchema loads columns but no rows, so Select checks the clause's syntax and
				// column names without matching any data; an empty clause passes.
				myAdapter.FillSchema(dt_schema, SchemaType.Source);
				try
				{
					dt_schema.Select(txtFilterClause.Text);
				}
				catch(Exception ex)
				{
					JSUtil.Alert(this,"筛选字符串格式错误！" + ex.Message);
					return;
				}
				// On their next load the compare pages see Event "Filter" and apply EventArg to
				// their cached tables.
				Session.Add("Event","Filter");
				Session.Add("EventArg",txtFilterClause.Text);
				Session.Remove("dt_main_top");
				Session.Remove("dt_main_middle");
				Session.Remove("dt_main_below");
				Session.Remove("IsPage");
				// returnValue tells the opening window to submit its form once this popup closes.
				JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
			}
		}

		private void IndexChanged(object sender, System.EventArgs e)
		{
			bool bInt=false;
			DataTable dt_data=new DataTable();
			if(ddlFieldMembers.Visible==false) return;
			ddlFieldMembers.Items.Clear();
			// With no IsPage marker or no matching cached table, dt_data stays an empty table with
			// no columns, and the list ends up empty.
			if(Session["IsPage"]!=null)
			{
				if(Session["IsPage"].ToString().Trim()=="top")
				{
					if(Session["dt_main_top"]!=null)
					{
						dt_data=(DataTable)Session["dt_main_top"];
					}
				}
				else if(Session["IsPage"].ToString().Trim()=="middle")
				{
					if(Session["dt_main_middle"]!=null)
					{
						dt_data=(DataTable)Session["dt_main_middle"];
					}
				}
				else if(Session["IsPage"].ToString().Trim()=="below")
				{
					if(Session["dt_main_below"]!=null)
					{
						dt_data=(DataTable)Session["dt_main_below"];
					}
				}
			}
			for(int i=0;i<dt_data.Columns.Count;i++)
			{
				// Columns are matched by caption against the field's display text; only the first
				// matching column is read, and then the method returns.
				if(ddlField.SelectedItem.Text == dt_data.Columns[i].Caption.ToString().Trim())
				{
					for(int j=0;j<dt_data.Rows.Count;j++)
					{
						// FindByText keeps the list distinct, so column values 5, 5, 7 give two
						// items.
						if(ddlFieldMembers.Items.FindByText(dt_data.Rows[j][i].ToString().Trim())==null)
						{
							ddlFieldMembers.Items.Add(dt_data.Rows[j][i].ToString().Trim());
						}
					}
					bInt=true;
				}
				if(bInt==true)
				{
					bInt=false;
					return;
				}
			}
		}
	}
}
