/*
 * Runs the toolbar frame of a framed settings page that manages six kinds of office records, and
 * drives the sibling main frame through client script emitted by JSUtil. Every request runs
 * Page_Load in a fixed order: it checks for a logged-in session, copies an Event query value into
 * session, carries out any pending delete named by that event on the number kept in ViewState, and
 * then uses the section name kept in ViewState to show one toolbar and set its buttons. Toolbar
 * clicks are handled after Page_Load. They open add, edit, search or filter dialogs, or ask the
 * browser to confirm and then reload this frame with a delete event. Session "Event" is the
 * channel shared by this frame, the dialogs and the main frame, while ViewState keeps the section
 * and the selected number across postbacks.
 */
namespace brametra.Office.SysManage
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.IO;
	using Microsoft.Web.UI.WebControls;

	/// <summary>
	/// Code-behind page. Apart from the toolbar controls it holds no instance state, so everything
	/// that must survive between requests lives in Session or ViewState.
	/// </summary>
	public class documentparametersetting_top : System.Web.UI.Page
	{
		/// <summary>
		/// Six toolbars declared in the page markup. Each DealWith method shows exactly one of them
		/// and hides the other five, so a new toolbar would have to be hidden in every DealWith
		/// method.
		/// </summary>
		protected Microsoft.Web.UI.WebControls.Toolbar ToolbarDocumentModel;
		protected Microsoft.Web.UI.WebControls.Toolbar ToolbarFlowModel;
		protected Microsoft.Web.UI.WebControls.Toolbar ToolbarDocumentSort;
		protected Microsoft.Web.UI.WebControls.Toolbar ToolbarTransactionDefine;
		protected Microsoft.Web.UI.WebControls.Toolbar ToolbarLogManagement;
		protected Microsoft.Web.UI.WebControls.Toolbar ToolbarSecret;
	
		/// <summary>
		/// Shows the secret-level toolbar and syncs its selection. A non-empty SelectionNumber in
		/// the query replaces the stored one, the marker {*null*} clears it, and the edit and
		/// delete buttons are enabled only while a stored number exists. The other DealWith methods
		/// follow the same pattern for their own toolbars.
		/// </summary>
		private void DealWithSecretLevelSetting()
		{
			ToolbarSecret.Visible = true;
			ToolbarLogManagement.Visible = false;
			ToolbarDocumentModel.Visible = false;
			ToolbarFlowModel.Visible = false;
			ToolbarDocumentSort.Visible = false;
			ToolbarTransactionDefine.Visible = false;
			// Only a non-empty query value changes the selection. On a plain postback the query is
			// absent, so the ViewState value from the earlier request stays in force.
			if(Request.QueryString["SelectionNumber"] != null && Request.QueryString["SelectionNumber"].ToString() != "") 
			{			
				ViewState["SelectionNumber"] = Request.QueryString["SelectionNumber"].ToString();
				// When the value is {*null*}, it is first stored and then replaced by null, so the
				// check below finds no selection and disables the buttons.
				if(Request.QueryString["SelectionNumber"].ToString() == "{*null*}") 
				{
					ViewState["SelectionNumber"] = null;
				}
				// Resets the form action of this frame to the bare page name. Later postbacks then
				// carry no query string and do not apply the same parameters a second time.
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].documentparametersetting_top.action=\"documentparametersetting_top.aspx\"");				
			}
			if(ViewState["SelectionNumber"] != null && ViewState["SelectionNumber"].ToString() != "")
			{
				// Buttons are looked up by caption text, not by ID, so these strings must match
				// the captions in the page markup exactly.
				UIUtil.EnableToolbarButton(ToolbarSecret,"修改密级",true);
				UIUtil.EnableToolbarButton(ToolbarSecret,"删除密级",true);
			}			
			else
			{
				UIUtil.EnableToolbarButton(ToolbarSecret,"修改密级",false);
				UIUtil.EnableToolbarButton(ToolbarSecret,"删除密级",false);
			}			
		}
		/// <summary>
		/// Same selection handling as the secret-level section, applied to the document template
		/// toolbar and its two caption-matched buttons.
		/// </summary>
		private void DealWithDocumentModelSetting()
		{
			ToolbarDocumentModel.Visible = true;
			ToolbarLogManagement.Visible = false;
			ToolbarSecret.Visible = false;
			ToolbarFlowModel.Visible = false;
			ToolbarDocumentSort.Visible = false;
			ToolbarTransactionDefine.Visible = false;
			if(Request.QueryString["SelectionNumber"] != null && Request.QueryString["SelectionNumber"].ToString() != "") 
			{			
				ViewState["SelectionNumber"] = Request.QueryString["SelectionNumber"].ToString();
				if(Request.QueryString["SelectionNumber"].ToString() == "{*null*}") 
				{
					ViewState["SelectionNumber"] = null;
				}
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].documentparametersetting_top.action=\"documentparametersetting_top.aspx\"");				
			}
			if(ViewState["SelectionNumber"] != null && ViewState["SelectionNumber"].ToString() != "")
			{
				UIUtil.EnableToolbarButton(ToolbarDocumentModel,"修改",true);
				UIUtil.EnableToolbarButton(ToolbarDocumentModel,"删除",true);
			}			
			else
			{
				UIUtil.EnableToolbarButton(ToolbarDocumentModel,"修改",false);
				UIUtil.EnableToolbarButton(ToolbarDocumentModel,"删除",false);
			}					
		}
		/// <summary>
		/// Same selection handling for the flow template toolbar. Its edit and delete buttons have
		/// captions that differ from the other sections.
		/// </summary>
		private void DealWithFlowModelSetting()
		{
			ToolbarFlowModel.Visible = true;
			ToolbarLogManagement.Visible = false;
			ToolbarSecret.Visible = false;
			ToolbarDocumentModel.Visible = false;			
			ToolbarDocumentSort.Visible = false;
			ToolbarTransactionDefine.Visible = false;
			if(Request.QueryString["SelectionNumber"] != null && Request.QueryString["SelectionNumber"].ToString() != "") 
			{			
				ViewState["SelectionNumber"] = Request.QueryString["SelectionNumber"].ToString();
				if(Request.QueryString["SelectionNumber"].ToString() == "{*null*}") 
				{
					ViewState["SelectionNumber"] = null;
				}
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].documentparametersetting_top.action=\"documentparametersetting_top.aspx\"");				
			}
			if(ViewState["SelectionNumber"] != null && ViewState["SelectionNumber"].ToString() != "")
			{
				UIUtil.EnableToolbarButton(ToolbarFlowModel,"修改流程模板",true);
                UIUtil.EnableToolbarButton(ToolbarFlowModel,"删除流程模板",true);
			}			
			else
			{
				UIUtil.EnableToolbarButton(ToolbarFlowModel,"修改流程模板",false);
				UIUtil.EnableToolbarButton(ToolbarFlowModel,"删除流程模板",false);
			}			
		}
		/// <summary>
		/// Besides the selection handling, this reacts to a Search or Filter event left in session.
		/// The matching button is switched to the show-all caption and image, and the main frame is
		/// resubmitted, so the next click on that button takes the restore branch in
		/// ToolbarDocumentSort_ButtonClick.
		/// </summary>
		private void DealWithDocumentSortSetting()
		{
			ToolbarDocumentSort.Visible = true;
			ToolbarLogManagement.Visible = false;
			ToolbarSecret.Visible = false;
			ToolbarDocumentModel.Visible = false;			
			ToolbarFlowModel.Visible = false;
			ToolbarTransactionDefine.Visible = false;
			// Only the values Search and Filter act here. Any other value in the Event slot, such
			// as a record number or ShowAll, falls through the switch.
			if(Session["Event"] != null)
			{
                switch(Session["Event"].ToString())
				{	
					case "Search":
						Microsoft.Web.UI.WebControls.ToolbarButton b1;
						b1 = UIUtil.GetToolbarButtonByID(ToolbarDocumentSort, "btnDocumentSortSearch");	
						// A null result means the toolbar has no button with that ID. In that case
						// nothing is changed and the main frame is not submitted.
						if(b1 != null)
						{
							b1.Text = "全部";
							b1.ImageUrl = "../../images/all.png";
							// Posts the document-category main frame form again while the Search
							// event is still in session.
							JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].documentparametersetting_main_documentsort");
						}
						break;
					case "Filter":
						Microsoft.Web.UI.WebControls.ToolbarButton b2;
						b2 = UIUtil.GetToolbarButtonByID(ToolbarDocumentSort, "btnDocumentSortFilter");	
						if(b2 != null)
						{
							b2.Text = "全部";
							b2.ImageUrl = "../../images/all.png";
							JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].documentparametersetting_main_documentsort");
						}		
						break;
				}			
			}
			if(Request.QueryString["SelectionNumber"] != null && Request.QueryString["SelectionNumber"].ToString() != "") 
			{			
				ViewState["SelectionNumber"] = Request.QueryString["SelectionNumber"].ToString();
				if(Request.QueryString["SelectionNumber"].ToString() == "{*null*}") 
				{
					ViewState["SelectionNumber"] = null;
				}
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].documentparametersetting_top.action=\"documentparametersetting_top.aspx\"");				
			}
			if(ViewState["SelectionNumber"] != null && ViewState["SelectionNumber"].ToString() != "")
			{
				UIUtil.EnableToolbarButton(ToolbarDocumentSort,"修改",true);
				UIUtil.EnableToolbarButton(ToolbarDocumentSort,"删除",true);
			}			
			else
			{
				UIUtil.EnableToolbarButton(ToolbarDocumentSort,"修改",false);
				UIUtil.EnableToolbarButton(ToolbarDocumentSort,"删除",false);
			}			
		}	
		/// <summary>
		/// Same Search/Filter caption switch and selection handling as the document-category
		/// section, aimed at the work-item toolbar and its main frame form.
		/// </summary>
		private void DealWithTransactionDefineSetting()
		{
			ToolbarTransactionDefine.Visible = true;
			ToolbarLogManagement.Visible = false;
			ToolbarSecret.Visible = false;
			ToolbarDocumentModel.Visible = false;			
			ToolbarFlowModel.Visible = false;
			ToolbarDocumentSort.Visible = false;
			if(Session["Event"] != null)
			{
                switch(Session["Event"].ToString())
				{	
					case "Search":
						Microsoft.Web.UI.WebControls.ToolbarButton b1;
						b1 = UIUtil.GetToolbarButtonByID(ToolbarTransactionDefine, "btnTransactionDefineSearch");	
						if(b1 != null)
						{
							b1.Text = "全部";
							b1.ImageUrl = "../../images/all.png";
							JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].documentparametersetting_main_transactiondefine");
						}
						break;
					case "Filter":
						Microsoft.Web.UI.WebControls.ToolbarButton b2;
						b2 = UIUtil.GetToolbarButtonByID(ToolbarTransactionDefine, "btnTransactionDefineFilter");	
						if(b2 != null)
						{
							b2.Text = "全部";
							b2.ImageUrl = "../../images/all.png";
							JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].documentparametersetting_main_transactiondefine");
						}		
						break;
				}			
			}
			if(Request.QueryString["SelectionNumber"] != null && Request.QueryString["SelectionNumber"].ToString() != "") 
			{			
				ViewState["SelectionNumber"] = Request.QueryString["SelectionNumber"].ToString();
				if(Request.QueryString["SelectionNumber"].ToString() == "{*null*}") 
				{
					ViewState["SelectionNumber"] = null;
				}
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].documentparametersetting_top.action=\"documentparametersetting_top.aspx\"");				
			}
			if(ViewState["SelectionNumber"] != null && ViewState["SelectionNumber"].ToString() != "")
			{
				UIUtil.EnableToolbarButton(ToolbarTransactionDefine,"修改办理工作",true);
				UIUtil.EnableToolbarButton(ToolbarTransactionDefine,"删除办理工作",true);
			}			
			else
			{
				UIUtil.EnableToolbarButton(ToolbarTransactionDefine,"修改办理工作",false);
				UIUtil.EnableToolbarButton(ToolbarTransactionDefine,"删除办理工作",false);
			}			
		}

		/// <summary>
		/// Same pattern for the log toolbar. Logs have only a delete button that depends on the
		/// selection; there is no edit button.
		/// </summary>
		private void DealWithlogmanagementSetting()
		{
			ToolbarLogManagement.Visible = true;
			ToolbarSecret.Visible = false;
			ToolbarDocumentModel.Visible = false;			
			ToolbarFlowModel.Visible = false;
			ToolbarDocumentSort.Visible = false;
			ToolbarTransactionDefine.Visible = false;
			if(Session["Event"] != null)
			{
				switch(Session["Event"].ToString())
				{	
					case "Search":
						Microsoft.Web.UI.WebControls.ToolbarButton b1;
						b1 = UIUtil.GetToolbarButtonByID(ToolbarLogManagement, "btnLogManagementSearch");	
						if(b1 != null)
						{
							b1.Text = "全部";
							b1.ImageUrl = "../../images/all.png";
							JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].documentparametersetting_main_logmanagement");
						}
						break;
					case "Filter":
						Microsoft.Web.UI.WebControls.ToolbarButton b2;
						b2 = UIUtil.GetToolbarButtonByID(ToolbarLogManagement, "btnLogManagementFilter");	
						if(b2 != null)
						{
							b2.Text = "全部";
							b2.ImageUrl = "../../images/all.png";
							JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].documentparametersetting_main_logmanagement");
						}		
						break;
				}			
			}
			if(Request.QueryString["SelectionNumber"] != null && Request.QueryString["SelectionNumber"].ToString() != "") 
			{			
				ViewState["SelectionNumber"] = Request.QueryString["SelectionNumber"].ToString();
				if(Request.QueryString["SelectionNumber"].ToString() == "{*null*}") 
				{
					ViewState["SelectionNumber"] = null;
				}
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].documentparametersetting_top.action=\"documentparametersetting_top.aspx\"");				
			}
			if(ViewState["SelectionNumber"] != null && ViewState["SelectionNumber"].ToString() != "")
			{
				UIUtil.EnableToolbarButton(ToolbarLogManagement,"删除日志",true);
			}			
			else
			{
				UIUtil.EnableToolbarButton(ToolbarLogManagement,"删除日志",false);
			}				
		}	

		/// <summary>
		/// Doubles each single quote so the value can sit inside a quoted SQL literal; for example,
		/// O'Neil becomes O''Neil. A null input returns an empty string instead of throwing.
		/// </summary>
		private static string QuoteSql(string value)
		{
			if(value == null)
			{
				return "";
			}
			return value.Replace("'", "''");
		}

		/// <summary>
		/// Deletes one secret-level row by its number and then closes the gap, so the remaining
		/// numbers stay consecutive. If the delete fails, an alert is shown and the renumbering is
		/// skipped.
		/// </summary>
		private void DeleteSecretRecord(string strID)
		{
			DBZenberia my=new DBZenberia();
            string sql = "delete from 协同办公_密级权限 where 密级序号='" + QuoteSql(strID) + "'";
			try 
			{
				my.ExecuteDeleteCommand(sql);				
			}
			catch(Exception e) 
			{
				JSUtil.Alert(this,"删除密级出错，出错原因为：" + e.Message.ToString());
				return;
			}
			// Loads the rows left after the delete only to learn how many there are. The row
			// contents are not read.
			sql = "select * from 协同办公_密级权限 order by 密级序号 ASC";//对剩余的所有序号自动排序
			my.ExecuteSelectCommand(sql,"协同办公_密级权限");
			DataTable dt;
			dt = my.theDataSet.Tables["协同办公_密级权限"];
			// Shifts every later row down by one. Example: with rows 1 to 5, deleting 3 leaves
			// four rows, so i runs from 3 to 4, turning 4 into 3 and then 5 into 4, which gives 1
			// to 4. strID must parse as an integer here, and numbers must have been consecutive
			// before the delete.
			for(int i = Int32.Parse(strID); i <= dt.Rows.Count; i++)
			{
				// The updates run in ascending order, so each target number has just been vacated
				// by the previous step. Running them in reverse would put two rows on the same
				// number.
				sql = "update 协同办公_密级权限 set 密级序号=" + i + " where 密级序号=" + (i + 1) + "";
				try 
				{
					// An error from a single update is discarded, and the loop continues with the
					// next number.
					my.ExecuteModifyCommand(sql);
				}
				catch 
				{
				}				
			}
		}
		/// <summary>
		/// Same delete-then-renumber sequence for document templates, keyed by template number.
		/// </summary>
		private void DeleteDocumentModelRecord(string strID)
		{
			DBZenberia my=new DBZenberia();
            string sql = "delete from 协同办公_公文模板 where 模板序号='" + QuoteSql(strID) + "'";
			try 
			{
				my.ExecuteDeleteCommand(sql);				
			}
			catch(Exception e) 
			{
				JSUtil.Alert(this,"删除公文模板出错，出错原因为" + e.Message.ToString());
				return;
			}
			sql = "select * from 协同办公_公文模板 order by 模板序号 ASC";//对剩余的所有序号自动排序
			my.ExecuteSelectCommand(sql,"协同办公_公文模板");
			DataTable dt;
			dt = my.theDataSet.Tables["协同办公_公文模板"];
			// Example: with templates 1 to 3, deleting template 1 leaves two rows, so i runs from
			// 1 to 2, moving 2 to 1 and then 3 to 2.
			for(int i = Int32.Parse(strID); i <= dt.Rows.Count; i++)
			{
				sql = "update 协同办公_公文模板 set 模板序号=" + i + " where 模板序号=" + (i + 1) + "";
				try 
				{
					my.ExecuteModifyCommand(sql);
				}
				catch 
				{
				}				
			}
		}
		/// <summary>
		/// Same delete-then-renumber sequence for flow templates, keyed by flow number.
		/// </summary>
		private void DeleteFlowModelRecord(string strID)
		{
			DBZenberia my=new DBZenberia();
            string sql = "delete from 协同办公_流程模板 where 流程编号='" + QuoteSql(strID) + "'";
			try 
			{
				my.ExecuteDeleteCommand(sql);				
			}
			catch(Exception e) 
			{
				JSUtil.Alert(this,"删除工作流程模板出错，出错原因为" + e.Message.ToString());
				return;
			}
            sql = "select * from 协同办公_流程模板 order by 流程编号 ASC";//对剩余的所有序号自动排序
            my.ExecuteSelectCommand(sql, "协同办公_流程模板");
			DataTable dt;
			dt = my.theDataSet.Tables["协同办公_流程模板"];
			// Example: with flows 1 to 4, deleting 4 leaves three rows, so i starts at 4, which is
			// greater than 3, and no update runs.
			for(int i = Int32.Parse(strID); i <= dt.Rows.Count; i++)
			{
                sql = "update 协同办公_流程模板 set 流程编号=" + i + " where 流程编号=" + (i + 1) + "";
				try 
				{
					my.ExecuteModifyCommand(sql);
				}
				catch 
				{
				}				
			}
		}
		/// <summary>
		/// Deletes a document category together with the agent rows that refer to it, then
		/// renumbers the remaining categories. Agents are deleted first; if that step fails, the
		/// category row is left in place.
		/// </summary>
		private void DeletedocumentsortRecord(string strID)
		{
			string sql;
			DBZenberia my=new DBZenberia();
		    // Agent rows point to the category through their category column, which holds the
		    // category number, so they are removed before the category row itself.
		    sql = "delete from 协同办公_办理代理  where 公文类别='" + QuoteSql(strID) + "'";
			try 
			{
				my.ExecuteDeleteCommand(sql);
			}
			catch(Exception e) 
			{
				JSUtil.Alert(this,"删除办理代理人信息出错，出错原因为" + e.Message.ToString());
				return;
			}
			sql = "delete from 协同办公_公文类别 where 类别序号='" + QuoteSql(strID) + "'";
			try 
			{
				my.ExecuteDeleteCommand(sql);				
			}
			catch(Exception e) 
			{
				JSUtil.Alert(this,"删除公文类别出错，出错原因为" + e.Message.ToString());
				return;
			}
			sql = "select * from 协同办公_公文类别 order by 类别序号 ASC";//对剩余的所有序号自动排序
			my.ExecuteSelectCommand(sql,"协同办公_公文类别");
			DataTable dt;
			dt = my.theDataSet.Tables["协同办公_公文类别"];
			// Same renumbering as the other numbered sections: each later category number moves
			// down by one.
			for(int i = Int32.Parse(strID); i <= dt.Rows.Count; i++)
			{
				sql = "update 协同办公_公文类别 set 类别序号=" + i + " where 类别序号=" + (i + 1) + "";
				try 
				{
					my.ExecuteModifyCommand(sql);
				}
				catch 
				{
				}				
			}
		}	
		/// <summary>
		/// Deletes one work item. Unlike the numbered sections, no renumbering follows, so the
		/// remaining numbers keep any gap.
		/// </summary>
		private void DeletetransactiondefineRecord(string strID)
		{
			DBZenberia my=new DBZenberia();
            string sql = "delete from 协同办公_办理工作 where 办理工作编号='" + QuoteSql(strID) + "'";
			try 
			{
				my.ExecuteDeleteCommand(sql);				
			}
			catch(Exception e) 
			{
				JSUtil.Alert(this,"删除办理工作出错，出错原因为" + e.Message.ToString());
				return;
			}
		}

		/// <summary>
		/// Deletes one log entry by its number, with no renumbering afterwards.
		/// </summary>
		private void DeleteLogManagementRecord(string strID)
		{
			DBZenberia my=new DBZenberia();
            string sql = "delete from 协同办公_日志列表 where 日志序号='" + QuoteSql(strID) + "'";
			try 
			{
				my.ExecuteDeleteCommand(sql);				
			}
			catch(Exception e) 
			{
				JSUtil.Alert(this,"删除日志出错，出错原因为" + e.Message.ToString());
				return;
			}
		}
		
		/// <summary>
		/// Runs on every request to this frame, before any toolbar click handler, since ASP.NET
		/// raises postback events after Load. As a result, the section and selection are already
		/// restored when a click handler reads ViewState.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Without a user id in session, the browser is redirected to the login page and this
			// request goes no further.
			if(Session["uid"] == null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			// The script below clears the query string from the form action, so this Event value
			// is not sent again on the frame's next postback.
			if(Request.QueryString["Event"] != null) //从弹出的单据记录新增或修改对话框得到调用参数，并把它存储到session中，便于在对话框中调用
			{
				Session["Event"] = Request.QueryString["Event"];
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].documentparametersetting_top.action=\"documentparametersetting_top.aspx\"");				
			}
			if(Session["Event"] != null)
			{
				// Delete events arrive here from the confirmation script of the click handlers,
				// which reloads this frame with Event=...Delete. The number deleted is the one
				// stored in ViewState by an earlier request, not a query value.
				switch(Session["Event"].ToString())
				{
					case "SecretDelete":
						// ViewState must already hold SelectionNumber at this point. Each delete
						// button is enabled only while it does.
						DeleteSecretRecord(ViewState["SelectionNumber"].ToString());
						Session["Event"] = "ShowAll";//设定显示全部的信息
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].documentparametersetting_main_secretlevelpurview");
						break;
					case "DocumentModelDelete":
						DeleteDocumentModelRecord(ViewState["SelectionNumber"].ToString());
						Session["Event"] = "ShowAll";//设定显示全部的信息
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].documentparametersetting_main_documentmodel");
						break;
					case "FlowModelDelete":
						DeleteFlowModelRecord(ViewState["SelectionNumber"].ToString());
						Session["Event"] = "ShowAll";//设定显示全部的信息
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].documentparametersetting_main_FlowModel");
						break;
					case "documentsortDelete":
						DeletedocumentsortRecord(ViewState["SelectionNumber"].ToString());
						Session["Event"] = "ShowAll";//设定显示全部的信息
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].documentparametersetting_main_documentsort");
						break;
					case "transactiondefineDelete":
						DeletetransactiondefineRecord(ViewState["SelectionNumber"].ToString());
						Session["Event"] = "ShowAll";//设定显示全部的信息
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].documentparametersetting_main_transactiondefine");
						break;
					case "LogManagementDelete":
						DeleteLogManagementRecord(ViewState["SelectionNumber"].ToString());
						Session["Event"] = "ShowAll";//设定显示全部的信息
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].documentparametersetting_main_logmanagement");
						break;
				}
			}
			// The section name arrives once in the query and is kept in ViewState. It then selects
			// the DealWith method on this request and on every later postback of the frame.
			if(Request.QueryString["action"] != null && Request.QueryString["action"].ToString() != "")
			{
				ViewState["action"] = Request.QueryString["action"].ToString();
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].documentparametersetting_top.action=\"documentparametersetting_top.aspx\"");				
			}
			if(ViewState["action"] != null && ViewState["action"].ToString() != "")
			{
                // A section name that matches no case leaves toolbar visibility and button states
                // unchanged.
                switch(ViewState["action"].ToString())
				{
					case "SecretLevel":
						DealWithSecretLevelSetting();
						break;
					case "DocumentModel":
						DealWithDocumentModelSetting();
						break;
					case "FlowModel":
						DealWithFlowModelSetting();
						break;
					case "DocumentSort":
						DealWithDocumentSortSetting();
						break;
					case "transactiondefine":
						DealWithTransactionDefineSetting();
						break;
					case "logmanagement":
						DealWithlogmanagementSetting();
						break;
				}
			}

		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// Wires the toolbar click handlers and Page_Load through InitializeComponent before the
		/// base Init runs. Without this wiring, none of the handlers on this page would ever be
		/// called.
		/// </summary>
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
			this.ToolbarSecret.ButtonClick += new System.EventHandler(this.ToolbarSecret_ButtonClick);
			this.ToolbarDocumentModel.ButtonClick += new System.EventHandler(this.ToolbarDocumentModel_ButtonClick);
			this.ToolbarFlowModel.ButtonClick += new System.EventHandler(this.ToolbarFlowModel_ButtonClick);
			this.ToolbarDocumentSort.ButtonClick += new System.EventHandler(this.ToolbarDocumentSort_ButtonClick);
			this.ToolbarTransactionDefine.ButtonClick += new System.EventHandler(this.ToolbarTransactionDefine_ButtonClick);
			this.ToolbarLogManagement.ButtonClick += new System.EventHandler(this.ToolbarLogManagement_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// Dispatches on sender.ToString(), which for these toolbar buttons yields "ToolbarButton -
		/// " followed by the button ID. Any button ID changed in the markup must be changed in
		/// these strings too.
		/// </summary>
		private void ToolbarSecret_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString() == "ToolbarButton - btnSecretExit")
			{
				JSUtil.CloseWindow(this);
			}
			else if(sender.ToString() == "ToolbarButton - btnSecretAdd")
			{
				// Opens the add dialog with a fixed size, passing the main frame's secret-level
				// form reference to JSUtil.OpenDialog.
				JSUtil.OpenDialog(this,"documentparametersetting_secretlevelpurview_add_dialog.htm",660,380,"parent.frames[\"frame_main\"].documentparametersetting_main_secretlevelpurview");
			}	
			else if(sender.ToString() == "ToolbarButton - btnSecretEdit")
			{
				// Puts the selected number into the Event slot, the same slot Page_Load switches
				// on. A number matches none of Page_Load's cases, so here the slot only carries
				// the selection along. ViewState must hold a selection, which is also the
				// condition for this button being enabled.
				Session["Event"] = ViewState["SelectionNumber"].ToString();
				JSUtil.OpenDialog(this,"documentparametersetting_secretlevelpurview_add_dialog.htm",660,380,"parent.frames[\"frame_main\"].documentparametersetting_main_secretlevelpurview");
			}			
			else if(sender.ToString() == "ToolbarButton - btnSecretDelete")
			{	
				// Deletion takes two steps. The browser confirms, then reloads the top frame with
				// Event=SecretDelete, and the delete itself runs in Page_Load of that request.
				JSUtil.Confirm(this,"您确定删除所选择的密级吗？","parent.frames[\"frame_top\"].documentparametersetting_top", "documentparametersetting_top.aspx?Event=SecretDelete");
			}	
			else if(sender.ToString() == "ToolbarButton - btnSecretHelp")
			{
				// Help is looked up in this order: a static help file under the application's help
				// folder, then a help entry known to DBUtil for this page path, and otherwise an
				// alert.
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + @"\help\Office\SysManage\documentparametersetting.htm"))
				{
					JSUtil.OpenIEWindowRight(this,"../../help/Office/SysManage/documentparametersetting.htm",250);
				}
				else
				{
					if(DBUtil.IsHelpExists("Office/SysManage/documentparametersetting.aspx"))
					{
						JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=Office/SysManage/documentparametersetting.aspx", 250);
					}
					else
					{
						JSUtil.Alert(this,"帮助不存在！");
					}
				}
			}
		}

		/// <summary>
		/// Same dispatch-by-ID scheme for the document template toolbar. Add and edit share one
		/// dialog and differ only in the selected number placed into session.
		/// </summary>
		private void ToolbarDocumentModel_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString() == "ToolbarButton - btnDocumentModelExit")
			{
				JSUtil.CloseWindow(this);
			}
			else if(sender.ToString() == "ToolbarButton - btnDocumentModelAdd")
			{
				JSUtil.OpenDialog(this,"documentparametersetting_documentmodel_add_dialog.htm",660,680,"parent.frames[\"frame_main\"].documentparametersetting_main_documentmodel");
			}	
			else if(sender.ToString() == "ToolbarButton - btnDocumentModelEdit")
			{
				Session["Event"] = ViewState["SelectionNumber"].ToString();
				JSUtil.OpenDialog(this,"documentparametersetting_documentmodel_add_dialog.htm",660,680,"parent.frames[\"frame_main\"].documentparametersetting_main_documentmodel");
			}			
			else if(sender.ToString() == "ToolbarButton - btnDocumentModelDelete")
			{
				JSUtil.Confirm(this,"您确定删除所选择的模板吗？","parent.frames[\"frame_top\"].documentparametersetting_top", "documentparametersetting_top.aspx?Event=DocumentModelDelete");
			}	
		}

		/// <summary>
		/// Flow template toolbar; the dialog is narrower and shorter than the document template
		/// one.
		/// </summary>
		private void ToolbarFlowModel_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString() == "ToolbarButton - btnFlowModelExit")
			{
				JSUtil.CloseWindow(this);
			}
			else if(sender.ToString() == "ToolbarButton - btnFlowModelAdd")
			{
				JSUtil.OpenDialog(this,"documentparametersetting_FlowModel_add_dialog.htm",610,320,"parent.frames[\"frame_main\"].documentparametersetting_main_FlowModel");
			}	
			else if(sender.ToString() == "ToolbarButton - btnFlowModelEdit")
			{
				Session["Event"] = ViewState["SelectionNumber"].ToString();
				JSUtil.OpenDialog(this,"documentparametersetting_FlowModel_add_dialog.htm",610,320,"parent.frames[\"frame_main\"].documentparametersetting_main_FlowModel");
			}			
			else if(sender.ToString() == "ToolbarButton - btnFlowModelDelete")
			{
				JSUtil.Confirm(this,"您确定删除所选择的流程模板吗？","parent.frames[\"frame_top\"].documentparametersetting_top", "documentparametersetting_top.aspx?Event=FlowModelDelete");
			}	
            else if (sender.ToString() == "ToolbarButton - btnFlowModelSetting")
            {
                // The setting button opens the same dialog as Add, with the same size and target.
                JSUtil.OpenDialog(this, "documentparametersetting_FlowModel_add_dialog.htm", 610, 320, "parent.frames[\"frame_main\"].documentparametersetting_main_FlowModel");
            }
		}
		
		/// <summary>
		/// Document-category toolbar. Besides add, edit and delete, its search and filter buttons
		/// toggle between opening a dialog and restoring the full list.
		/// </summary>
		private void ToolbarDocumentSort_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString() == "ToolbarButton - btnDocumentSortExit")
			{
				JSUtil.CloseWindow(this);
			}
			else if(sender.ToString() == "ToolbarButton - btnDocumentSortSearch")
			{
				// The search button toggles by caption. With the search caption it opens the
				// search dialog, targeted at this frame. With any other caption, such as the
				// show-all caption set in DealWithDocumentSortSetting, it restores the caption and
				// image and sets Event to ShowAll before resubmitting the main frame.
				Microsoft.Web.UI.WebControls.ToolbarButton b1;
				b1 = UIUtil.GetToolbarButtonByID(ToolbarDocumentSort, "btnDocumentSortSearch");	
				if(b1.Text == "搜索")
				{
					JSUtil.OpenDialog(this,"../../Quality/Purchasetask/stock_choose_search_dialog.aspx",240,180,"documentparametersetting_top");
				}
				else
				{
					b1.Text = "搜索";
					b1.ImageUrl = "../../images/search.png";		
					//为了把显示设置保存到session中，便于下次再显示
					Session.Add("Event" , "ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].documentparametersetting_main_documentsort");
				}
			}
			else if(sender.ToString() == "ToolbarButton - btnDocumentSortFilter")
			{
				Microsoft.Web.UI.WebControls.ToolbarButton b1;
				b1 = UIUtil.GetToolbarButtonByID(ToolbarDocumentSort, "btnDocumentSortFilter");	
				// Returns quietly if the toolbar has no filter button with this ID.
				if(b1 == null)
				{
					return;
				}
				if(b1.Text == "筛选")
				{
					// Filter context for the shared filter dialog. Index 0 holds display captions,
					// index 1 the column expressions, and index 2 the table list; entries in
					// indexes 0 and 1 pair up by position.
					string[]selectstring=new string[3];
					selectstring[0]="类别名称,类别说明";
					selectstring[1]="类别名称,类别说明";
					selectstring[2]="协同办公_公文类别 ";
					Session["strContext"] = selectstring;
					// theMemo is written only in this section's filter branch.
					Session["theMemo"] = "类别说明";
					JSUtil.OpenDialog(this,"../../CommonUtility/xuUtility/filter.htm",380,310,"documentparametersetting_top");
				}
				else
				{
					b1.Text = "筛选";
					b1.ImageUrl = "../../images/filter.png";
					//为了把显示设置保存到session中，便于下次再显示
					Session.Add("Event" , "ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].documentparametersetting_main_documentsort");
				}
			}			
			else if(sender.ToString()  == "ToolbarButton - btnDocumentSortAdd")
			{
				JSUtil.OpenDialog(this,"documentparametersetting_documentsort_add_dialog.htm",690,420,"parent.frames[\"frame_main\"].documentparametersetting_main_documentsort");
			}	
			else if(sender.ToString()  == "ToolbarButton - btnDocumentSortEdit")
			{
				Session["Event"] = ViewState["SelectionNumber"].ToString();
				JSUtil.OpenDialog(this,"documentparametersetting_documentsort_add_dialog.htm",690,420,"parent.frames[\"frame_main\"].documentparametersetting_main_documentsort");
			}			
			else if(sender.ToString()  == "ToolbarButton - btnDocumentSortDelete")
			{
				// The confirmation reloads this frame with Event=documentsortDelete.
				// DeletedocumentsortRecord then removes the category's agent rows as well.
				JSUtil.Confirm(this,"您确定删除所选择的类别吗（此类别相关的代理人信息也将被删除）？","parent.frames[\"frame_top\"].documentparametersetting_top", "documentparametersetting_top.aspx?Event=documentsortDelete");
			}	
		}
		/// <summary>
		/// Work-item toolbar, with the same search and filter toggles as the category toolbar but
		/// its own dialog and main frame form.
		/// </summary>
		private void ToolbarTransactionDefine_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString() == "ToolbarButton - btnTransactionDefineExit")
			{
				JSUtil.CloseWindow(this);
			}
			else if(sender.ToString() == "ToolbarButton - btnTransactionDefineSearch")
			{
				Microsoft.Web.UI.WebControls.ToolbarButton b1;
				b1 = UIUtil.GetToolbarButtonByID(ToolbarTransactionDefine, "btnTransactionDefineSearch");	
				if(b1.Text == "搜索")
				{
					JSUtil.OpenDialog(this,"../../Quality/Purchasetask/stock_choose_search_dialog.aspx",240,180,"documentparametersetting_top");
				}
				else
				{
					b1.Text = "搜索";
					b1.ImageUrl = "../../images/search.png";		
					//为了把显示设置保存到session中，便于下次再显示
					Session.Add("Event" , "ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].documentparametersetting_main_transactiondefine");
				}
			}
			else if(sender.ToString() == "ToolbarButton - btnTransactionDefineFilter")
			{
				Microsoft.Web.UI.WebControls.ToolbarButton b1;
				b1 = UIUtil.GetToolbarButtonByID(ToolbarTransactionDefine, "btnTransactionDefineFilter");	
				if(b1 == null)
				{
					return;
				}
				if(b1.Text == "筛选")
				{
					// Here the display captions in index 0 differ from the column names in index
					// 1, so the dialog relies on their positions matching.
					string[]selectstring=new string[3];
					selectstring[0]="编号,工作名称,定制流程";
					selectstring[1]="办理工作编号,办理工作名称,定制流程权限";
					selectstring[2]="协同办公_办理工作 ";
					Session["strContext"] = selectstring;
					JSUtil.OpenDialog(this,"../../CommonUtility/xuUtility/filter.htm",380,310,"documentparametersetting_top");
				}
				else
				{
					b1.Text = "筛选";
					b1.ImageUrl = "../../images/filter.png";
					//为了把显示设置保存到session中，便于下次再显示
					Session.Add("Event" , "ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].documentparametersetting_main_transactiondefine");
				}
			}			
			else if(sender.ToString()  == "ToolbarButton - btnTransactionDefineAdd")
			{
				JSUtil.OpenDialog(this,"documentparametersetting_transactiondefine_add_dialog.htm",690,420,"parent.frames[\"frame_main\"].documentparametersetting_main_transactiondefine");
			}	
			else if(sender.ToString()  == "ToolbarButton - btnTransactionDefineEdit")
			{
				// As in the other edit handlers, the selected number replaces the Event value
				// before the dialog opens.
				Session["Event"] = ViewState["SelectionNumber"].ToString();
				JSUtil.OpenDialog(this,"documentparametersetting_transactiondefine_add_dialog.htm",690,420,"parent.frames[\"frame_main\"].documentparametersetting_main_transactiondefine");
			}			
			else if(sender.ToString()  == "ToolbarButton - btnTransactionDefineDelete")
			{
				JSUtil.Confirm(this,"您确定删除所选择的办理工作吗？","parent.frames[\"frame_top\"].documentparametersetting_top", "documentparametersetting_top.aspx?Event=transactiondefineDelete");
			}		
		}

		/// <summary>
		/// Log toolbar. Search and filter toggle as in the other sections, and only delete depends
		/// on the selection.
		/// </summary>
		private void ToolbarLogManagement_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString() == "ToolbarButton - btnLogManagementExit")
			{
				JSUtil.CloseWindow(this);
			}
			else if(sender.ToString() == "ToolbarButton - btnLogManagementSearch")
			{
				Microsoft.Web.UI.WebControls.ToolbarButton b1;
				b1 = UIUtil.GetToolbarButtonByID(ToolbarLogManagement, "btnLogManagementSearch");	
				if(b1.Text == "搜索")
				{
					JSUtil.OpenDialog(this,"../../Quality/Purchasetask/stock_choose_search_dialog.aspx",240,180,"documentparametersetting_top");
				}
				else
				{
					b1.Text = "搜索";
					b1.ImageUrl = "../../images/search.png";		
					//为了把显示设置保存到session中，便于下次再显示
					Session.Add("Event" , "ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].documentparametersetting_main_logmanagement");
				}
			}
			else if(sender.ToString() == "ToolbarButton - btnLogManagementFilter")
			{
				Microsoft.Web.UI.WebControls.ToolbarButton b1;
				b1 = UIUtil.GetToolbarButtonByID(ToolbarLogManagement, "btnLogManagementFilter");	
				if(b1 == null)
				{
					return;
				}
				if(b1.Text == "筛选")
				{
					// Column expressions in index 1 use the aliases a, b and c declared in the
					// three-table list at index 2, so those aliases must stay in step.
					string[]selectstring=new string[3];
					selectstring[0]="序号,文号,公文标题,修改人,修改日期";
					selectstring[1]="a.日志序号,b.公文字号,b.公文标题,c.员工姓名,a.修改时间";
					selectstring[2]="协同办公_日志列表 a,协同办公_公文时限 b,基础信息_员工编号 c";
					Session["strContext"] = selectstring;
					JSUtil.OpenDialog(this,"../../CommonUtility/xuUtility/filter.htm",380,310,"documentparametersetting_top");
				}
				else
				{
					b1.Text = "筛选";
					b1.ImageUrl = "../../images/filter.png";
					//为了把显示设置保存到session中，便于下次再显示
					Session.Add("Event" , "ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].documentparametersetting_main_logmanagement");
				}
			}			
			else if(sender.ToString()  == "ToolbarButton - btnLogManagementDelete")
			{
				// The confirmation reloads this frame with Event=LogManagementDelete, and
				// Page_Load then deletes the log number held in ViewState.
				JSUtil.Confirm(this,"您确定删除所选择的日志吗？","parent.frames[\"frame_top\"].documentparametersetting_top", "documentparametersetting_top.aspx?Event=LogManagementDelete");
			}		
		}
	}
}
