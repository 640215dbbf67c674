/*
 * Drives the toolbar frame of a framed inspection-content screen. It shows one of three toolbars
 * (browse, add or edit) and works the sibling frames by emitting client script. The selected
 * content number arrives in the query string and is kept in ViewState, while Session["Event"]
 * carries commands between frames. Page_Load copies an Event query value into the session and then
 * acts on it in the same request. Button handlers set the session event, switch toolbars and
 * reload or submit the main and left frames. A delete runs only after a browser confirm posts back
 * with Event=Delete.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using System.Data.SqlClient;
using brametra.CustomControl;

namespace brametra.Quality.Standard
{
	public class testcontent_top : System.Web.UI.Page
	{
		/// <summary>
		/// Only one of these toolbars is meant to show at a time, so every handler that shows one
		/// also hides another.
		/// </summary>
		protected Microsoft.Web.UI.WebControls.Toolbar ToolbarEdit;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected Microsoft.Web.UI.WebControls.Toolbar ToolbarAdd;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			
			// Without a logged-in user id the request goes to the login page, and Response.End
			// stops the rest of Page_Load.
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}

			// A non-empty SelectionNumber resets the page to the browse toolbar and stores the
			// number; the literal "{*null*}" means no selection and clears it.
			if(Request.QueryString["SelectionNumber"]!=null && Request.QueryString["SelectionNumber"].ToString()!="")
			{
				Toolbar1.Visible = true;
				ToolbarAdd.Visible = false;
				ToolbarEdit.Visible = false;
				ViewState["SelectionNumber"] = Request.QueryString["SelectionNumber"];
				if(Request.QueryString["SelectionNumber"].ToString() == "{*null*}")
				{
					ViewState["SelectionNumber"] = null;
				}
				// Points the form back at the bare page URL, so later submits do not resend the
				// SelectionNumber or Event query values.
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].testcontent_top.action=\"testcontent_top.aspx\"");
			}

			// The 修改 and 删除 buttons are enabled only while a selection number is held.
			if(ViewState["SelectionNumber"]!=null && ViewState["SelectionNumber"].ToString() !="")
			{
				UIUtil.EnableToolbarButton(Toolbar1,"修改",true);
				UIUtil.EnableToolbarButton(Toolbar1,"删除",true);
			}
			else
			{
				UIUtil.EnableToolbarButton(Toolbar1,"修改",false);
				UIUtil.EnableToolbarButton(Toolbar1,"删除",false);
			}


			if(Request.QueryString["Event"]!=null)
			{
				Session["Event"] = Request.QueryString["Event"];
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].testcontent_top.action=\"testcontent_top.aspx\"");
			}


			// Session["Event"] is shared with the other frames, so each handled case clears or
			// replaces it to avoid acting on it twice.
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					// This page never sets AddSaveMiss or EditSaveMiss itself; receiving one of
					// them brings back the add or edit toolbar.
					case "AddSaveMiss":
						Toolbar1.Visible = false;
						ToolbarAdd.Visible = true;
						Session["Event"] = null;
						break;
					case "EditSaveMiss":
						Toolbar1.Visible = false;
						ToolbarEdit.Visible = true;
						Session["Event"] = null;
						break;
					// Reached on the confirm's postback with Event=Delete. The number comes from
					// ViewState. After deleting, the event becomes Query and the left frame is
					// resubmitted so its list refreshes.
					case "Delete":
						Delete(ViewState["SelectionNumber"].ToString());
						Session["Event"] = "Query";
						JSUtil.SubmitForm(this ,"parent.frames[\"frame_left\"].testcontent_left");
						break;
				}
			}
		}


		/// <summary>
		/// Removes one content number from three tables in a single batch, first the sub table,
		/// then the main table, then the content table. Single quotes are doubled, so O'1 becomes
		/// O''1 inside the literals. A failure is shown as an alert instead of being thrown, so
		/// Page_Load still goes on to refresh the left frame.
		/// </summary>
		private void Delete(string strID)
		{
			DBZenberia dbZenberia = new DBZenberia();
			if(strID != null)
			{
				strID = strID.Replace("'", "''");
			}
			string strSQL = 
				string.Format(
				"Delete from 质量检验_内容子表 where  检验内容编号='{0}'   \n"
				+" Delete from 质量检验_内容主表  where  检验内容编号='{1}'   \n"
				+" Delete from 质量检验_检验内容  where  检验内容编号='{2}'",
				strID,
				strID,
				strID);
			try
			{
				dbZenberia.ExecuteDeleteCommand(strSQL);
			}
			catch(Exception ex)
			{
				JSUtil.Alert(this, "删除检验内容编号出错，出错原因为：" + ex.Message.ToString());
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
			this.ToolbarEdit.ButtonClick += new System.EventHandler(this.ToolbarEdit_ButtonClick);
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.ToolbarAdd.ButtonClick += new System.EventHandler(this.ToolbarAdd_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		/// <summary>
		/// Buttons are told apart by the sender's string form, which ends with the button id.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString() == "ToolbarButton - btnExit") 
			{
				JSUtil.CloseWindow(this);
			}
			if (sender.ToString() == "ToolbarButton - btnQuery") 
			{
				Session["Event"] ="Query";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].testcontent_left");
			}
			
			if (sender.ToString()=="ToolbarButton - btnDelete" )
			{
				// Delete only checks that the number exists and asks for confirmation in the
				// browser; the rows are removed on the confirm's postback, not here.
				string SQLStr = "SELECT 质量检验_检验内容.检验内容编号 FROM 质量检验_检验内容 where 检验内容编号='"+ViewState["SelectionNumber"].ToString().Replace("'", "''")+"'";
				DBZenberia db = new DBZenberia();
				if(db.ExecuteSelectCommand(SQLStr,"质量检验_检验内容")>0)
				{
					JSUtil.Confirm(this, "你确定删除此编号吗？", "parent.frames[\"frame_top\"].testcontent_top", "testcontent_top.aspx?Event=Delete");
				}
				else
				{
					JSUtil.Alert(this, "无任何可供删除的编号！");
				}
				return;
			}
			
			// Add switches to the add toolbar, flags ToolbarEnable in the session and loads the
			// add pages into both main frames.
			if (sender.ToString() == "ToolbarButton - btnAdd")
			{
				Toolbar1.Visible = false;
				ToolbarAdd.Visible = true;
				Session["ToolbarEnable"] = "ToolbarEnable";
				JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_top\"].location=\"testcontent_main_topAdd.aspx\"");
				JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].location=\"testcontent_main_downAdd.aspx\"");
			}

			if (sender.ToString() == "ToolbarButton - btnEdit")
			{
				// Edit opens the edit pages only when the number is found, passing it URL-encoded
				// as strNumber.
				string SQLStr = "Select 检验内容编号 from 质量检验_内容主表 where 检验内容编号='"+ViewState["SelectionNumber"].ToString().Replace("'", "''")+"'";
				DBZenberia db = new DBZenberia();
				if(db.ExecuteSelectCommand(SQLStr,"仓储库存_业务主表")>0)
				{
					Toolbar1.Visible =false;
					ToolbarEdit.Visible = true;
					Session["ToolbarEnable"] = "ToolbarEnable";
					JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_top\"].location=\"testcontent_main_topEdit.aspx?strNumber="+Server.UrlEncode(ViewState["SelectionNumber"].ToString())+"\"");
					JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].location=\"testcontent_main_downEdit.aspx?strNumber="+Server.UrlEncode(ViewState["SelectionNumber"].ToString())+"\"");
				}
				else
				{
					JSUtil.Alert(this, "此检验内容编号不存在，操作被终止！");
				}
				return;
			}
			
			if (sender.ToString()=="ToolbarButton - btnHelp" )
			{
				// Help prefers a static page under the application's help folder and falls back to
				// Help.aspx when DBUtil reports an entry for this screen.
				if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+ "\\help\\Quality\\Standard\\testcontent.htm"))
				{
					JSUtil.OpenIEWindowRight(this,"../../help/Quality/Standard/testcontent.htm",250);
				}
				else
				{
					if(DBUtil.IsHelpExists("Quality/Standard/testcontent.aspx"))
					{
						JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=Quality/Standard/testcontent.aspx",250);
					}
					else
					{
						JSUtil.Alert(this, "帮助不存在！");
					}
				}
			}
		}


		/// <summary>
		/// Cancel returns to the browse toolbar and clears ToolbarEnable. It reloads the show pages
		/// with the current number, or with no strNumber when nothing is selected. The row and save
		/// buttons only set Session["Event"] and submit the matching main frame, so that frame
		/// receives the command through the session.
		/// </summary>
		private void ToolbarAdd_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString() == "ToolbarButton - btnAddCancel") 
			{
				Toolbar1.Visible = true;
				ToolbarAdd.Visible = false;
				Session["ToolbarEnable"] = null;
				if(ViewState["SelectionNumber"]!=null)
				{
					JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_top\"].location=\"testcontent_main_topShow.aspx?strNumber="+Server.UrlEncode(ViewState["SelectionNumber"].ToString())+"\"");
					JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].location=\"testcontent_main_downShow.aspx?strNumber="+Server.UrlEncode(ViewState["SelectionNumber"].ToString())+"\"");
				}
				else
				{
					JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_top\"].location=\"testcontent_main_topShow.aspx\"");
					JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].location=\"testcontent_main_downShow.aspx\"");
				}
			}
			
			if (sender.ToString() == "ToolbarButton - btnAddAddRow")
			{
				Session["Event"] = "AddRow";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].testcontent_main_downAdd");
			}
			
			if (sender.ToString() == "ToolbarButton - btnAddDelRow")
			{
				Session["Event"] = "DelRow";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].testcontent_main_downAdd");
			}
			
			// Save switches back to the browse toolbar before the save is submitted to the top add
			// frame.
			if (sender.ToString() == "ToolbarButton - btnAddSave")
			{
				Toolbar1.Visible = true;
				ToolbarAdd.Visible = false;
				Session["Event"] = "AddSave";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_top\"].testcontent_main_topAdd");
			}
		}


		/// <summary>
		/// Mirrors the add toolbar handler, with the same events and toolbar switching, but it
		/// submits the edit frames instead of the add frames.
		/// </summary>
		private void ToolbarEdit_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString() == "ToolbarButton - btnEditCancel") 
			{
				Toolbar1.Visible = true;
				ToolbarEdit.Visible = false;
				Session["ToolbarEnable"] = null;
				if(ViewState["SelectionNumber"]!=null)
				{
					JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_top\"].location=\"testcontent_main_topShow.aspx?strNumber="+Server.UrlEncode(ViewState["SelectionNumber"].ToString())+"\"");
					JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].location=\"testcontent_main_downShow.aspx?strNumber="+Server.UrlEncode(ViewState["SelectionNumber"].ToString())+"\"");
				}
				else
				{
					JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_top\"].location=\"testcontent_main_topShow.aspx\"");
					JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].location=\"testcontent_main_downShow.aspx\"");
				}
			}

			if (sender.ToString() == "ToolbarButton - btnEditDelRow")
			{
				Session["Event"] = "DelRow";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].testcontent_main_downEdit");
			}
			if (sender.ToString() == "ToolbarButton - btnEditAddRow")
			{
				Session["Event"] = "AddRow";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].testcontent_main_downEdit");
			}
			if (sender.ToString() == "ToolbarButton - btnEditSave")
			{
				Toolbar1.Visible = true;
				ToolbarEdit.Visible = false;
				Session["Event"] = "EditSave";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_top\"].testcontent_main_topEdit");
			}
		}
	}
}
