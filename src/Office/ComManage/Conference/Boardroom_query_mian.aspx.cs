/*
 * Asks for a booking or registration period for one room and counts the matching records. Only
 * when that count is nonzero does it hand the conditions to the result page. Page_Load keeps the
 * room number from the first request. The 确定 button checks the end time, runs DoQuery, stores the
 * conditions in Session under boardroomQuery and returns Boardroom_query.aspx to the opener.
 */
using Microsoft.Web.UI.WebControls;
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
namespace brametra.Office.ComManage.Conference 
{
	/// <summary>
	/// Boardroom_query_mian 的摘要说明。
	/// </summary>
	public class Boardroom_query_mian : System.Web.UI.Page
	{
		protected DBZenberia f_database = new DBZenberia();
		//----------------------------------------------------------
		protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtStartTime;
		protected System.Web.UI.WebControls.Label Label3;
		protected Microsoft.Web.UI.WebControls.Toolbar f_toolbar;
		//----------------------------------------------------------
		protected System.Web.UI.WebControls.TextBox txtEndTime;
		/// <summary>
		/// Keeps the room number from the first request in ViewState, because later postbacks from
		/// the toolbar no longer carry it in the query string.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!IsPostBack)
			{				
				this.ViewState["boardroomNO"] = Request["boardroomNO"];
			}
		}
		//-----------------------------------------------------
		private bool DoQuery()
		{
			string szSQL;
			// Index 0 counts bookings (申请) and any other index counts registrations (登记); both
			// queries differ only in their table names.
			if (RadioButtonList1.SelectedIndex == 0)
			{
				// Quotes are doubled so each value stays inside its SQL literal. A period counts
				// only when a booking lies wholly inside it, starting at or after the start and
				// ending at or before the end.
				szSQL = string.Format("SELECT COUNT(*) FROM 协同办公_事务申请,协同办公_会议室预定 WHERE 协同办公_事务申请.申请序号=协同办公_会议室预定.申请序号 AND 协同办公_会议室预定.起始时间>='{0}'AND 协同办公_会议室预定.结束时间<='{1}' AND 会议室编号='{2}'",txtStartTime.Text.Trim().Replace("'", "''"),txtEndTime.Text.Trim().Replace("'", "''"),ViewState["boardroomNO"].ToString().Replace("'", "''"));
			}
			else
			{
				// Applies the same test to registrations: for the period 08:00 to 12:00, a
				// registration from 09:00 to 11:00 counts and one from 10:00 to 13:00 does not.
				szSQL = string.Format("SELECT COUNT(*) FROM 协同办公_事务登记,协同办公_会议室登记 WHERE 协同办公_事务登记.登记序号=协同办公_会议室登记.登记序号 AND 协同办公_会议室登记.起始时间>='{0}'AND 协同办公_会议室登记.结束时间<='{1}' AND 会议室编号='{2}'",txtStartTime.Text.Trim().Replace("'", "''"),txtEndTime.Text.Trim().Replace("'", "''"),ViewState["boardroomNO"].ToString().Replace("'", "''"));
			}
			// The count is read back from the table stored under "result".
			f_database.ExecuteSelectCommand(szSQL,"result");
			// COUNT(*) always returns one row, so Rows[0] exists; the cast to int assumes the
			// provider returns that count as an Int32.
			if ((int)f_database.theDataSet.Tables["result"].Rows[0][0] == 0)
			{
				// false means no records lie in the period, so the caller shows an alert and the
				// dialog stays open.
				return false;
			}
			else
			{
				return true;
			}
		}
		//----------------------------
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
			this.f_toolbar.ButtonClick += new System.EventHandler(this.f_toolbar_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void f_toolbar_ButtonClick(object sender, System.EventArgs e)
		{
			// The cast requires the sender to be a ToolbarButton; only f_toolbar's click is wired
			// to this handler.
			ToolbarButton btnButtonClicked = (ToolbarButton)sender;

			// Buttons are told apart by their visible caption, so renaming "确定" in the markup
			// makes every click act as the close branch.
			if (btnButtonClicked.Text == "确定")
			{
				// Only the end time is checked for emptiness; an empty start time becomes '' in
				// the query, and that comparison decides the result.
				if (txtEndTime.Text == "")
				{
					JSUtil.Alert(this,"结束时间不能为空，请填写！");
					return;
				}
				if (!DoQuery())
				{
					JSUtil.Alert(this,"查询条件内无任何数据！");
					return;
				}
				// The array order is read back by Boardroom_query.aspx through Session: type,
				// start, end, room number.
				string[] QueryCondition = new string[4];
				// The selected option's text, not its index, is passed on as the type.
				QueryCondition[0] = RadioButtonList1.SelectedItem.Text;
				QueryCondition[1] = txtStartTime.Text.Trim();
				QueryCondition[2] = txtEndTime.Text.Trim();
				QueryCondition[3] = ViewState["boardroomNO"].ToString();
				Session["boardroomQuery"] = QueryCondition;
				// Tells the opener which page to load next; that page reads the conditions just
				// stored in Session.
				MCUtil.SetReturnValue(this,"Boardroom_query.aspx");
			}
			else
			{
				// Any other button closes the dialog without storing any conditions.
				JSUtil.CloseParent(this);
			}
		}
	}
}
