/*
 * Runs the toolbar in the top frame of the create screen. Most buttons write an event name into
 * Session["Event"] and then call JSUtil.SubmitForm on the create_main form in frame_main. Exit
 * closes the parent window, and Help opens a help page. Delete works only after a postback has
 * copied a selection from Session["DataGridSelected"] into ViewState["DeleteItem"]. It then asks
 * for confirmation, posts this frame back with Event=Delete, and Page_Load passes the Delete event
 * on to the main frame.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;


namespace brametra.Production.Materiel
{
	/// <summary>
	/// create_top 的摘要说明。
	/// </summary>
	public class create_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

	private void Page_Load(object sender, System.EventArgs e)
	{
		if (!this.IsPostBack)
		{
			// An empty first element means nothing is selected, and the btnDelete branch tests
			// exactly that element.
			string[] tmp = {"", null, null, null};
			ViewState.Add("DeleteItem", tmp);
		}
		else 
		{
			// Page_Load runs before the toolbar click handler, so a selection handed over here is
			// already in ViewState when btnDelete checks it. The value must be a string[], because
			// the click handler casts it that way.
			if (Session["DataGridSelected"]!=null)
			{
				ViewState.Add("DeleteItem", Session["DataGridSelected"]);
				Session.Remove("DataGridSelected");
			}
			else
			{
				//选择了删除菜单
				if (Request.QueryString["Event"]=="Delete")
				{
					// This resets the form action so a later postback from this frame does not
					// carry Event=Delete and repeat the delete.
					JSUtil.ExecuteBlock(this,"window.document.create_top.action=\"create_top.aspx?Event=false\";");  
					Session.Remove("Event");
					Session.Add("Event","Delete");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].create_main"); 
				} 
			}
		}
	}

	protected override void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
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
			this.Load += new System.EventHandler(this.Page_Load);

		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are matched by their ToString() text, which includes the button ID, so
			// renaming a button breaks this dispatch.
			if (sender.ToString()=="ToolbarButton - btnExit")
			{
				Session.Remove("Event");
				JSUtil.CloseParent(this);
			}
			else if (sender.ToString()=="ToolbarButton - btnHelp")
			{
				// Help is looked up in this order: the static create.htm under the application's
				// help folder, then help registered for create.aspx through Help.aspx, and
				// otherwise message 1400 is shown as an alert.
				if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\Production\\Materiel\\create.htm"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/help/Production/Materiel/create.htm",250);
				}
				else
				{
					if (DBUtil.IsHelpExists("Production/Materiel/create.aspx"))
					{
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=Production/Materiel/create.aspx",250);
					}
					else
					{
						JSUtil.Alert(this,(new ZenberiaDataBase()).Info(1400));
					}
				}
			}
			else if (sender.ToString()=="ToolbarButton - btnAdd")
			{
				Session.Remove("Event");
				Session.Add("Event","Add");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].create_main");
			}
			else if (sender.ToString()=="ToolbarButton - btnEdit")
			{
				Session.Remove("Event");
				Session.Add("Event","Edit");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].create_main");
			}
			else if (sender.ToString()=="ToolbarButton - btnAddRow")
			{
				Session.Remove("Event");
				Session.Add("Event","AddRow");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].create_main");
			}
			else if (sender.ToString()=="ToolbarButton - btnCutRow")
			{
				Session.Remove("Event");
				Session.Add("Event","CutRow");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].create_main");
			}
			else if (sender.ToString()=="ToolbarButton - btnQuit")
			{
				Session.Remove("Event");
				Session.Add("Event","Quit");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].create_main");
			}
			else if (sender.ToString()=="ToolbarButton - btnSave")
			{
				Session.Remove("Event");
				Session.Add("Event","Save");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].create_main");
			}
			else if (sender.ToString()=="ToolbarButton - btnDelete")
			{
				// With nothing selected the click is ignored and gives no message.
				if (((string[])ViewState["DeleteItem"])[0]!="")
				{
					// After confirmation the form goes back to this page with Event=Delete, which
					// the Page_Load Delete branch handles.
					JSUtil.Confirm(this,"删除当前显示的申请单据否？",
						 "parent.frames[\"frame_top\"].create_top",
						 "create_top.aspx?Event=Delete");
				}
			}
		}
	}
}
