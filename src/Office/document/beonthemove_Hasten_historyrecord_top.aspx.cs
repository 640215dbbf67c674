/*
 * Lets a logged-in user delete one hasten record, the row in 协同办公_催办记录 that matches a document
 * number and a hasten number. A query string arrives from the frames and carries the selected row
 * key, which is kept in ViewState. An Event value from the query string is kept in Session. On
 * "Delete" the page removes the matching row, sets the session event back to "ShowAll" and
 * resubmits the form in frame_main.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Office.document
{
	/// <summary>
	/// Beonthemove_Hasten_historyrecord_top 的摘要说明。
	/// </summary>
	public class beonthemove_Hasten_historyrecord_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.Label Label1;
	
		/// <summary>
		/// Runs its steps in order. First the login check, then the selection is saved, then the
		/// event is saved. The session event is acted on last, so a Delete arriving in the same
		/// request as its selection already sees that selection.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect( Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;				
			}

			if(Request.QueryString["SelectionNumber"] != null && Request.QueryString["SelectionNumber"].ToString() != "")
			{
				ViewState["SelectionNumber"] = Request.QueryString["SelectionNumber"].ToString();
				// The "{*null*}" marker means the user cleared the selection, so the saved key is
				// dropped instead of stored.
				if(Request.QueryString["SelectionNumber"].ToString() == "{*null*}") ViewState["SelectionNumber"] = null;
				// Points the top form back at this page with no query string, so later submits
				// keep the saved key and do not resend an old one.
				string strTemp="parent.frames[\"frame_top\"].beonthemove_Hasten_historyrecord_top.action=\"beonthemove_Hasten_historyrecord_top.aspx\"";
				JSUtil.ExecuteBlock(this,strTemp);
			}			

			if(Request.QueryString["Event"] != null)
			{
				Session["Event"] = Request.QueryString["Event"];
				string strTemp="parent.frames[\"frame_top\"].beonthemove_Hasten_historyrecord_top.action=\"beonthemove_Hasten_historyrecord_top.aspx\"";
				JSUtil.ExecuteBlock(this,strTemp);
			}
			if(Session["Event"] != null)
			{					
				switch(Session["Event"].ToString())
				{				
					case "Delete":
						// With no selection the delete is refused and the event still falls back
						// to ShowAll.
						if(ViewState["SelectionNumber"] == null)
						{
							JSUtil.Alert(this,"请先选择要删除的催办记录");
							Session["Event"] = "ShowAll";
							break;
						}
						DeleteHistoryRecord(ViewState["SelectionNumber"].ToString());
						Session["Event"] = "ShowAll";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].beonthemove_Hasten_historyrecord_main");
						break;
					default:
						break;
				}
			}
		}
		/// <summary>
		/// Doubles single quotes so the value fits inside a quoted SQL literal, e.g. a'b becomes
		/// a''b. A null value is returned as null.
		/// </summary>
		private static string SqlText(string strValue)
		{
			if(strValue == null) return strValue;
			return strValue.Replace("'","''");
		}
		private void DeleteHistoryRecord(string strID)
		{			
			// The key holds two parts joined by '①', e.g. "12①3" gives 公文序号 '12' and 催办序号 '3'. A
			// key without '①' throws at arrTemp[1], outside the try block.
			string[] arrTemp=strID.Split('①');
			DBZenberia db = new DBZenberia();
			string strSQL;
			strSQL="delete from 协同办公_催办记录 where 公文序号='"+SqlText(arrTemp[0])+"' and 催办序号='"+SqlText(arrTemp[1])+"'";
			try
			{
				db.ExecuteDeleteCommand(strSQL);
			}
			catch(Exception ex)
			{
				// A failed delete only shows an alert, and Page_Load still resubmits the main
				// frame.
				JSUtil.Alert(this,"删除公文出错，出错原因为"+ex.Message.ToString());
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
			this.Toolbar1.ButtonClick += new EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, EventArgs e)
		{   
			// Buttons are identified by the text of sender.ToString().
			if(sender.ToString()=="ToolbarButton - btnExit")
			{//退出
				JSUtil.CloseWindow(this);			
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnDelete")
			{//删除
				// After the user confirms, the top form is sent to this page with Event=Delete,
				// which Page_Load then handles.
				JSUtil.Confirm(this,"您确定删除所选择的催办记录吗？","parent.frames[\"frame_top\"].beonthemove_Hasten_historyrecord_top","beonthemove_Hasten_historyrecord_top.aspx?Event=Delete");
			}
		}
	}
}
