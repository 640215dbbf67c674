/*
 * Holds the two toolbars for the completion screen: Toolbar1 for browsing and Toolbar2 while lines
 * are being entered, with only one visible at a time. Buttons change no data themselves: they put
 * a command into Session["Flag"] for the header frame or Session["Event"] for the detail frame,
 * then submit that frame's form so its Page_Load picks the command up. On its own postbacks this
 * page reads Event again and swaps the toolbars for bg_edit and end_Save.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace brametra.Production.Complete
{
	/// <summary>
	/// 工序完工的工具栏（frame_top）。通过 Session["Flag"]（单头 frame_main_T）和
	/// Session["Event"]（明细 frame_main_B）传命令，明细用 Event 回告 bg_edit、end_Save。
	/// </summary>
	public class rolecomplete_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar2;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Toolbar visibility is kept in view state, so only the first load resets it to browse
			// mode.
			if(!IsPostBack)
			{
				Toolbar1.Visible=true;
				Toolbar2.Visible=false;
			}

			//选择对话框返回单据编号范围 {起, 止}：左边列出此范围的单据
			if(Session["strData"]!=null)
			{
				// The query dialog stores {from, to} document numbers, and the left frame lists
				// that range.
				string[] range = (string[])Session["strData"];
				Session.Remove("strData");
				JSUtil.ExecuteBlock(this,"parent.frames['frame_left'].location='rolecomplete_left.aspx?TJ="+Server.UrlEncode(range[0]+","+range[1]).Replace("'","%27")+"'");
			}

			//左边列表选中的单据：strNumber = 单据编号,单据日期,
			if(Request.QueryString["strNumber"]!=null && Request.QueryString["strNumber"]!="null")
			{
				// Only the presence of this value is used: Delete acts only after a document has
				// been selected, and the value is cleared after one delete.
				ViewState["senderNum"]=Request.QueryString["strNumber"].Split(',');
				JSUtil.ExecuteBlock(this,"window.document.rolecomplete_top.action=\"rolecomplete_top.aspx?strNumber=null\";");
			}

			if(Session["Event"]!=null)
			{
				// Event is removed only for the two values handled here; any other value stays for
				// the detail frame.
				switch(Session["Event"].ToString())
				{
					case "bg_edit":
						Session.Remove("Event");
						Toolbar1.Visible=false;
						Toolbar2.Visible=true;
						break;
					case "end_Save":
						Session.Remove("Event");
						Toolbar1.Visible=true;
						Toolbar2.Visible=false;
						break;
				}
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
			this.Toolbar2.ButtonClick += new System.EventHandler(this.Toolbar2_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by their ToString text "ToolbarButton - " plus the button id,
			// so renaming an id breaks the match.
			if(sender.ToString()=="ToolbarButton - btnQuery")
			{
				JSUtil.OpenDialog(this,"rolemateriel_choose_dialog.aspx",370,260,"parent.frames['frame_top'].rolecomplete_top");
			}
			else if(sender.ToString()=="ToolbarButton - btnAdd")
			{
				Toolbar1.Visible=false;
				Toolbar2.Visible=true;
				// A stale Event is removed so the header's bg_Add starts from a known state before
				// it sets Recover for the detail frame.
				Session.Remove("Event");
				Session.Add("Flag","bg_Add");
				JSUtil.SubmitForm(this,"parent.frames['frame_main_T'].rolecomplete_main_T");
			}
			else if(sender.ToString()=="ToolbarButton - btnEdit1")
			{
				Session.Remove("Event");
				Session.Add("Event","bg_edit");
				JSUtil.SubmitForm(this,"parent.frames['frame_main_B'].rolecomplete_main_B");
			}
			else if(sender.ToString()=="ToolbarButton - btnDelete")
			{
				if(ViewState["senderNum"]!=null)
				{
					ViewState.Remove("senderNum");
					// Once confirmed, the detail frame's form is submitted to
					// rolecomplete_main_B.aspx with Event=delete in the query.
					JSUtil.Confirm(this,"您是否要删除此信息！","parent.frames[\"frame_main_B\"].rolecomplete_main_B","rolecomplete_main_B.aspx?Event=delete");
				}
			}
			else if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				// Help is looked for in this order: a static page under help, then a database
				// entry through DBUtil, and if neither exists a message is shown.
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\Production\\Complete\\rolecomplete.htm"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/help/Production\\Complete/rolecomplete.htm",250);
				}
				else if(DBUtil.IsHelpExists("Production\\Complete/rolecomplete.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=Production\\Complete/rolecomplete.aspx",250);
				}
				else
				{
					JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
				}
			}
			else if(sender.ToString()=="ToolbarButton - btnExit1")
			{
				JSUtil.CloseWindow(this);
			}
		}

		private void Toolbar2_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnCutrow")
			{
				Session.Remove("Event");
				Session.Add("Event","btnCutrow");
				JSUtil.SubmitForm(this,"parent.frames['frame_main_B'].rolecomplete_main_B");
			}
			else if(sender.ToString()=="ToolbarButton - btnSave2")
			{
				Session.Remove("Event");
				Session.Add("Event","btnSave2");
				JSUtil.SubmitForm(this,"parent.frames['frame_main_B'].rolecomplete_main_B");
			}
			else if(sender.ToString()=="ToolbarButton - btnExit2")
			{
				Session.Remove("Event");
				// Leaving edit mode tells the header to clear and lock its fields. The toolbars
				// are switched back here at once rather than waiting for an event.
				Session.Add("Flag","Recover_Main_T");
				JSUtil.SubmitForm(this,"parent.frames['frame_main_T'].rolecomplete_main_T");
				Toolbar1.Visible=true;
				Toolbar2.Visible=false;
			}
		}
	}
}
