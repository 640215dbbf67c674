/*
 * Toolbar page in the top frame that drives a list page in the main frame through a shared Session
 * "Event" value. Toolbar clicks set Event and have the browser submit the main-frame form, which
 * reads it. ViewState keeps the selected row key (SelectionRow) and a pending-change flag (strTemp
 * set to "SaveIntoDataBase" during add or edit) across postbacks. Query-string values sent back to
 * this page update that state. A confirmed delete reloads this page with Event=Delete, and
 * Page_Load then removes the row and switches Event to Query so the main frame refreshes.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Microsoft.Web.UI.WebControls;

namespace brametra.Standard
{
	public class levelnumber_top : Page
	{
		
		#region 非 web 设计器生成的代码
		

		protected Toolbar Toolbar1;
		

		private void Page_Load(object sender, System.EventArgs e)
		{
			// The marker "{*null*}" clears the stored selection, while an empty value leaves it
			// unchanged. Resetting the form action to the bare page URL keeps later postbacks from
			// carrying this query string again.
			if(Request.QueryString["SelectionRow"] != null && Request.QueryString["SelectionRow"].ToString()!="")
			{
				ViewState["SelectionRow"] = Request.QueryString["SelectionRow"];	
				if(Request.QueryString["SelectionRow"].ToString()== "{*null*}")
					ViewState["SelectionRow"] = null;
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].levelnumber_top.action=\"levelnumber_top.aspx\"");
			}
			if(Request.QueryString["strTemp"] != null && Request.QueryString["strTemp"].ToString()!="")
			{
				ViewState["strTemp"] = Request.QueryString["strTemp"];	
				if(Request.QueryString["strTemp"].ToString()== "{*null*}")
					ViewState["strTemp"] = null;
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].levelnumber_top.action=\"levelnumber_top.aspx\"");
			}
			// Copies an Event passed in the URL, such as the one sent after delete confirmation,
			// into Session, where Page_Load and the main frame read it.
			if(Request.QueryString["Event"] != null)
			{
				Session.Add("Event",Request.QueryString["Event"]); 
				JSUtil.ExecuteBlock(this,"levelnumber_top.action=\"levelnumber_top.aspx\"");
			}
			if(Request.QueryString["Event"]!= null)
			{
				Session.Add("Event",Request.QueryString["Event"]); 
				JSUtil.ExecuteBlock(this,"levelnumber_top.action=\"levelnumber_top.aspx\"");
			}

			// Only "Delete" is acted on here; every other event is left in Session for the main
			// frame to handle.
			if(Session["Event"] != null)
			{
				switch(Session["Event"].ToString())
				{
                    case "Delete":
						// The submit runs in the browser after this response, by which time Event
						// has been set to "Query", so the main frame reloads the list without the
						// deleted row. SelectionRow must be set here, or ToString throws.
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].levelnumber_main");
						Session["Event"] = null;
						Delete(ViewState["SelectionRow"].ToString());
						ViewState["SelectionRow"] = null;				
						ViewState["strTemp"] = null;
						Session.Add("Event","Query");
						break;
				}
			}
		}

	    /// <summary>
	    /// Builds the key filter from ViewState["SelectionRow"] with single quotes doubled. Errors
	    /// are shown as a browser alert, not rethrown.
	    /// </summary>
	    private void Delete(string strID)
		{
			DBZenberia a = new DBZenberia();
			string str="Delete from 质量检验_检验水平" + 
					"  where " +
					" 检验水平编号='" + Convert.ToString(ViewState["SelectionRow"]).Replace("'", "''") + "'"; 
			try
			{
				a.ExecuteDeleteCommand(str);
			}
		    catch(Exception e)
			{
				JSUtil.Alert(this,"删除质量检验_检验水平出错，出错原因为：" +e.Message.ToString());;
			}
			return;		    
		}


		protected override void OnInit(EventArgs e)
		{
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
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
		/// Buttons are recognised by the sender's string form, and each branch sets Session Event
		/// before submitting the main-frame form.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
			}
			if(sender.ToString() == "ToolbarButton - btnQuery")
			{
				ViewState["strTemp"] = null;
				Session.Add("Event","Query"); 
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].levelnumber_main");							
			}
			if(sender.ToString() == "ToolbarButton - btnAdd")
			{
				ViewState["strTemp"] = "SaveIntoDataBase";
				Session.Add("Event","Add"); 
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].levelnumber_main");
			}
			if(sender.ToString() == "ToolbarButton - btnDelete")
			{
				// While an add or edit is pending, Delete goes straight to the main frame;
				// otherwise a saved row needs a selection and a confirmation.
				if(ViewState["strTemp"] != null && ViewState["strTemp"].ToString()=="SaveIntoDataBase")
				{		
					Session.Add("Event","Delete");			
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].levelnumber_main");
				}	
				else
				{
					if(ViewState["SelectionRow"]!= null && ViewState["SelectionRow"].ToString() != "")
						JSUtil.Confirm(this,"是否真的删除该记录？","parent.frames[\"frame_top\"].levelnumber_top","levelnumber_top.aspx?Event=Delete"); 			
				}
			}

			if(sender.ToString() == "ToolbarButton - btnSave")
			{
				// Save is allowed only while an add or edit is pending; clearing the flag makes a
				// second Save show the alert.
				if(ViewState["strTemp"] != null && ViewState["strTemp"].ToString()=="SaveIntoDataBase")
				{
					Session.Add("Event","Save"); 
					ViewState["strTemp"] = null;
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].levelnumber_main");	
				}
				else
					JSUtil.Alert(this,"此时不需保存记录或记录重复！");

			}
			if(sender.ToString() == "ToolbarButton - btnEdit")
			{
				ViewState["strTemp"] = "SaveIntoDataBase";
				Session.Add("Event","Edit"); 
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].levelnumber_main");
			}
			if(sender.ToString() == "ToolbarButton - btnHelp")
			{
                // A local help file is preferred, then help known to DBUtil, and only if neither
                // exists is an alert shown.
                if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\Quality\\Standard\\levelnumber.htm"))
                    JSUtil.OpenIEWindowRight(this, "../../help/Quality/Standard/levelnumber.htm", 250);
                else if (DBUtil.IsHelpExists("Quality/Standard/levelnumber.aspx"))
                    JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=Quality/Standard/levelnumber.aspx", 250);
                else JSUtil.Alert(this, "帮助不存在！");
			}
		
		}



	}
}
