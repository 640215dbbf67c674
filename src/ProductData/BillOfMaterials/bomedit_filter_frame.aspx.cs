/*
 * Builds a WHERE clause over 物料档案_基本档案 one condition at a time and returns it to the opening
 * window. The clause lives in ViewState["FilterClause"] and is copied back into txtFilterClause on
 * each load; btnAdd appends conditions, btnChoose swaps the free-text value box for a list of
 * existing values, btnClear empties the clause, and btnOK test-runs it before handing it over
 * through Session["Event"] and Session["EventArg"].
 */
using System;

namespace brametra.ProductData.BillOfMaterials
{
	/// <summary>
	/// Summary description for bomedit_filter_frame.
	/// </summary>
	public class bomedit_filter_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		private System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Restored before anything else, so the box shows the accumulated conditions on every
			// round trip.
			txtFilterClause.Text=Convert.ToString(ViewState["FilterClause"]);
			// Put user code to initialize the page here
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
		}

		#region Web Form Designer generated code
		override protected void OnInit(System.EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.ddlField.SelectedIndexChanged += new System.EventHandler(this.ddlField_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString()=="ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
			}
			else if (sender.ToString()=="ToolbarButton - btnAdd")
			{
				string strsvalue;
				if (txtFilterValue.Visible)
				{
					strsvalue=txtFilterValue.Text.Trim();
				}
				else
				{
					// In list mode the value is the selected member, or empty when the list has no
					// selection.
					strsvalue=ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;
				}
				// An empty value is rejected with message 1416 and nothing is appended.
				if (strsvalue=="")
				{
					ZenberiaDataBase myhexiedatabase;
					myhexiedatabase=new ZenberiaDataBase();
					JSUtil.Alert(this,myhexiedatabase.Info(1416));
					return;
				}

				// Only these five fields are appended; any other field choice falls through
				// without a message.
				if (ddlField.SelectedItem.Text=="物料编号" || ddlField.SelectedItem.Text=="物料名称" || ddlField.SelectedItem.Text=="物料规格"
					|| ddlField.SelectedItem.Text=="物料序号" || ddlField.SelectedItem.Text=="购制")
				{
					// Single quotes are doubled so the value stays inside its literal; with 包含 it
					// is also wrapped in %, so ab'c becomes '%ab''c%'.
					strsvalue=strsvalue.Replace("'","''");
					if (ddlOperator.SelectedItem.Text=="包含")
					{
						strsvalue="%" + strsvalue + "%";
					}
					if (!Toolbar1.Items[0].Enabled)//设置撤消按钮有效
					{
						Toolbar1.Items[0].Enabled=true;
					}
					// Each condition is ddlLogic's value, the field name, ddlOperator's value and
					// the quoted value, ending in a newline; the whole text is then saved back to
					// view state.
					txtFilterClause.Text+=ddlLogic.SelectedItem.Value+ddlField.SelectedItem.Text+ddlOperator.SelectedItem.Value;
					txtFilterClause.Text+="'" + strsvalue + "' \n";	
					ViewState["FilterClause"]=txtFilterClause.Text;
					// After the first condition ddlLogic moves off its first entry, so following
					// conditions begin with its second entry; btnClear moves it back.
					if (ddlLogic.SelectedIndex==0)
					{
						ddlLogic.SelectedIndex=1;
					}
				}	
			}
			else if (sender.ToString()=="ToolbarButton - btnChoose")
			{
				Microsoft.Web.UI.WebControls.ToolbarButton item=(Microsoft.Web.UI.WebControls.ToolbarButton) Toolbar1.Items[2];
				if (((Microsoft.Web.UI.WebControls.ToolbarLabel)item).Text=="选择")
				{
					((Microsoft.Web.UI.WebControls.ToolbarLabel)item).Text="编辑";
					((Microsoft.Web.UI.WebControls.ToolbarLabel)item).ImageUrl="../../images/edit.png";
					txtFilterValue.Visible=false;
					ddlFieldMembers.Visible=true;
					// Called directly with null arguments to fill ddlFieldMembers for the current
					// field now that the list is visible.
					ddlField_SelectedIndexChanged(null,null);
				}
				else
				{
					((Microsoft.Web.UI.WebControls.ToolbarLabel)item).Text="选择";
					((Microsoft.Web.UI.WebControls.ToolbarLabel)item).ImageUrl="../../images/choose.png";
					txtFilterValue.Visible=true;
					ddlFieldMembers.Visible=false;
				}
			}
			else if (sender.ToString()=="ToolbarButton - btnClear")
			{
				txtFilterClause.Text="";
				ViewState["FilterClause"]="";
				Toolbar1.Items[0].Enabled=false;
				ddlLogic.SelectedIndex=0;
			}
			else if (sender.ToString()=="ToolbarButton - btnOK")
			{
				System.Data.SqlClient.SqlCommand sqlCommand1=new System.Data.SqlClient.SqlCommand();
				sqlCommand1.Connection=sqlConnection1;
				// The clause is run once only to see whether SQL Server accepts it, and the reader
				// is closed unread; an empty clause leaves a bare where, fails and shows the
				// alert.
				sqlCommand1.CommandText="select * from 物料档案_基本档案 where " + txtFilterClause.Text;
				sqlConnection1.Open();
				System.Data.SqlClient.SqlDataReader sqlDataReader1;
				try
				{
					sqlDataReader1=sqlCommand1.ExecuteReader();
				}
				catch (Exception ex)
				{
					JSUtil.Alert(this,"筛选字符串格式错误！" + ex.Message);
					sqlConnection1.Close();
					return;
				}
				sqlDataReader1.Close();
				sqlConnection1.Close();
				// On success the clause goes to Session as EventArg with Event "Filter", the
				// window's return value becomes "SubmitForm" and it closes.
				Session.Add("Event","Filter");
				Session.Add("EventArg",txtFilterClause.Text);
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
				JSUtil.CloseWindow(this);
			}
		}

		/// <summary>
		/// Fills ddlFieldMembers with the sorted distinct values of the selected field, doing
		/// nothing while the free-text box is in use.
		/// </summary>
		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (!ddlFieldMembers.Visible)
			{
				return;
			}
			System.Data.SqlClient.SqlCommand sqlCommand1=new System.Data.SqlClient.SqlCommand();
			sqlCommand1.Connection=sqlConnection1;
			sqlCommand1.CommandText="select distinct " + ddlField.SelectedItem.Text + " from 物料档案_基本档案 order by " + 
				ddlField.SelectedItem.Text;
			sqlConnection1.Open();
			System.Data.SqlClient.SqlDataReader sqlDataReader1=sqlCommand1.ExecuteReader();
			ddlFieldMembers.Items.Clear();
			while (sqlDataReader1.Read())
			{
				ddlFieldMembers.Items.Add(sqlDataReader1[0].ToString());
			}
			sqlDataReader1.Close();
			sqlConnection1.Close();
		}

	}
}
