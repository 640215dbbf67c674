/*
 * Edits one record of 协同办公_重大事件. The first request loads the row named by EventNO into the form
 * fields and keeps the key in ViewState for the save postback. Save runs InspectData, then
 * UpdateEvent, and then returns Event_main.aspx?action=ShowAll to the opening window. Exit closes
 * the window without saving.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls ;

namespace brametra.Office.SignificantInfo
{
	public class EditEvent: System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.TextBox txtSubject;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label9;
		protected System.Web.UI.WebControls.TextBox txtTime;
		protected System.Web.UI.WebControls.TextBox txtWriter;
		protected System.Web.UI.WebControls.TextBox txtContent;
		protected System.Web.UI.WebControls.TextBox txtRemark;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.DropDownList ddlGrade;
		protected System.Web.UI.HtmlControls.HtmlGenericControl fieldset1;
		protected System.Web.UI.HtmlControls.HtmlGenericControl fieldset2;
		protected System.Web.UI.HtmlControls.HtmlGenericControl fieldset3;		
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;	
		protected DBZenberia f_database = new DBZenberia() ;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!IsPostBack)
			{
				// Without EventNO nothing is loaded and no key is stored.
				if (Request["EventNO"] == null)
				{
					return ;
				}
				ViewState["EventNO"] = Request["EventNO"] ;  
				DataTable theDataTable ;
				theDataTable = GetEventInfo(int.Parse(Request["EventNO"])) ;
		
				if (theDataTable != null)
				{
					txtSubject.Text = theDataTable.Rows[0]["主题"].ToString();
					txtTime.Text = theDataTable.Rows[0]["发生时间"].ToString();
					txtWriter.Text = theDataTable.Rows[0]["记录人"].ToString();
					txtContent.Text = theDataTable.Rows[0]["内容"].ToString();
					txtRemark.Text = theDataTable.Rows[0]["备注"].ToString();
					// 密级程度 is stored starting from 1 while list indices start at 0, so one is
					// subtracted here and UpdateEvent adds it back. Example: a stored 3 selects
					// index 2, the third item.
					ddlGrade.SelectedIndex = int.Parse(theDataTable.Rows[0]["密级程度"].ToString()) - 1;
				}
			}
		
		}
	
		private DataTable GetEventInfo(int EventNO)
		{
			string sSQL ;

			sSQL = "SELECT * FROM 协同办公_重大事件 WHERE 事件编号=" + EventNO  ; 
			f_database.ExecuteSelectCommand(sSQL,"mumbaby") ; 
			if (f_database.theDataSet.Tables["mumbaby"].Rows.Count == 0)
			{
				return null ;
			}
			return f_database.theDataSet.Tables["mumbaby"] ;
		}

		/// <summary>
		/// Checks fields in order and stops at the first problem with a single alert. The order is
		/// subject, time present, time convertible by Convert.ToDateTime, then content. The remark
		/// is optional.
		/// </summary>
		private bool InspectData()
		{
			if (txtSubject.Text == "")
			{
				JSUtil.Alert(this,"主题不能为空，请填写！") ;
				return false ;
			}
			if (txtTime.Text == "")
			{
				JSUtil.Alert(this,"时间不能为空，请填写！") ;
				return false ;
			}
			try
			{
				// The converted value is discarded; the call only proves the text parses, and
				// UpdateEvent stores the trimmed original text.
				Convert.ToDateTime(txtTime.Text) ;
			}
			catch
			{
				JSUtil.Alert(this,"时间格式不正确，请重新填写！") ;
				return false ;
			}
			if (txtContent.Text == "")
			{
				JSUtil.Alert(this,"事件内容不能为空，请填写！") ;				
				return false ;
			}	
			return true ;
		}

		private void UpdateEvent()
		{
            // Single quotes are doubled in every text value so they stay inside the SQL literals,
            // and the grade and key go in as integers. 修改人 comes from Session["uid"], not from
            // txtWriter.
            string strSql = string.Format
                (@"UPDATE 协同办公_重大事件 
                SET 主题='{0}',修改人='{1}',发生时间='{2}',密级程度={3},内容='{4}',备注='{5}' 
                WHERE 事件编号={6}"
                , txtSubject.Text.Replace("'", "''"),Session["uid"].ToString().Replace("'", "''"),txtTime.Text.Trim().Replace("'", "''"),ddlGrade.SelectedIndex + 1,
                txtContent.Text.Replace("'", "''"),txtRemark.Text.Replace("'", "''") ,int.Parse(ViewState["EventNO"].ToString()) );
            f_database.ExecuteInsertCommand(strSql);
					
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
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// Buttons are told apart by the sender's ToString form. A failed check returns before any
		/// database write, leaving the dialog open for correction.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this) ;				
			}

			if (sender.ToString() == "ToolbarButton - btnSave")
			{
				// 检查数据合法性
				if ( ! InspectData() )
				{
					return ;
				}
				// 更新数据库
				UpdateEvent() ;
				// 返回数据到父窗口
				MCUtil.SetReturnValue(this,"Event_main.aspx?action=ShowAll") ;
			}		
		}
	}
}
