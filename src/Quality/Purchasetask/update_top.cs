/*
 * Code-behind for the top toolbar frame of the purchase inspection update screen, which
 * coordinates sibling frames through emitted script. A selection arrives in the query string, is
 * kept in ViewState for later postbacks, and decides whether the edit button is enabled. Pressing
 * edit checks the database for an editable inspection record, swaps Toolbar1 for ToolbarEdit, and
 * loads edit pages into the two main frames. Cancel and save swap the toolbars back; save also
 * sets Session["Event"] and submits the edit form in the top main frame.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

namespace brametra.Quality.Purchasetask
{
	/// <summary>
	/// update_top 的摘要说明。
	/// </summary>
	public class update_top : System.Web.UI.Page
	{
		/// <summary>
		/// Toolbar1 is the browsing toolbar and ToolbarEdit the editing one; each handler that
		/// switches mode shows one and hides the other.
		/// </summary>
		protected Toolbar Toolbar1;
		protected Toolbar ToolbarEdit;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			//处理登录不成功的情况
			if ((Session["uid"]==null) || (Session["uid"].ToString()==""))
			{
				// A missing or empty Session["uid"] sends the user to the login page before any
				// toolbar logic runs.
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			// Only a request with a non-empty SelectionNumber in the query string resets to the
			// browsing toolbar and replaces the stored selection.
			if((Request.QueryString["SelectionNumber"]!=null)&&(Request.QueryString["SelectionNumber"].ToString()!=""))
			{
				Toolbar1.Visible=true;
				ToolbarEdit.Visible=false;
				ViewState["SelectionNumber"]=Request.QueryString["SelectionNumber"].ToString();
				// The literal "{*null*}" clears the stored selection, so the edit button below
				// ends up disabled.
				if(Request.QueryString["SelectionNumber"].ToString()=="{*null*}")
					ViewState["SelectionNumber"]=null;
				// The emitted script points the frame_top form's action at this page without a
				// query string, so later postbacks rely on the ViewState copy of the selection.
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].update_top.action=\"update_top.aspx\"");
			}
			// The button labelled 修改 is enabled only while a non-empty selection is stored in
			// ViewState.
			if((ViewState["SelectionNumber"]!=null)&&(ViewState["SelectionNumber"].ToString()!=""))
			{
				UIUtil.EnableToolbarButton(Toolbar1,"修改",true);
			}
			else
			{
				UIUtil.EnableToolbarButton(Toolbar1,"修改",false);
			}
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					// "EditSaveMiss" redisplays the edit toolbar, and the event is cleared so it
					// applies to one load only.
					case "EditSaveMiss":
						Toolbar1.Visible=false;
						ToolbarEdit.Visible=true;
						Session["Event"]=null;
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
			this.ToolbarEdit.ButtonClick += new System.EventHandler(this.ToolbarEdit_ButtonClick);
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
		/// <summary>
		/// Buttons are told apart by the text of sender.ToString(), for example "ToolbarButton -
		/// btnQuery".
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
				
			}
			if (sender.ToString()== "ToolbarButton - btnQuery")
			{
				JSUtil.OpenDialog(this,"update_QueryWindow.aspx",300,240,"parent.frames[\"frame_left\"].update_left");
			}
			if (sender.ToString()== "ToolbarButton - btnEdit")
			{
				// The selection must hold at least three parts joined by '①'; for example "A①1①V"
				// splits into number "A", line "1" and vendor category "V".
				string strNumber =ViewState["SelectionNumber"].ToString();
				string[] value =strNumber.Split(new Char[] {'①'});
				// Single quotes are doubled inside each literal, and only a row whose 状态 is '2'
				// makes the record editable.
				string sql=" select  检验单号,行号,状态,厂商类别 from 质量检验_检验主表  where 检验单号='"+value[0].Replace("'","''")+"' and  行号='"+value[1].Replace("'","''")+
                           "' and  厂商类别='"+ value[2].Replace("'","''")+ "' and 状态='2' ";
				if(new DBZenberia().ExecuteSelectCommand(sql,"质量检验_检验主表")> 0)
				{
					Toolbar1.Visible=false;
					ToolbarEdit.Visible=true;
					// Both main frames get the whole selection, URL-encoded, as strNumber.
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"update_main_topEdit.aspx?strNumber=" + Server.UrlEncode(ViewState["SelectionNumber"].ToString()) + "\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"update_main_downEdit.aspx?strNumber=" + Server.UrlEncode(ViewState["SelectionNumber"].ToString()) + "\"");
				}
				else
				{
					JSUtil.Alert(this,"此检验单号已确认或未判定，不准修改！");
				}
			}
			if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				// A static help page under the application's help folder is preferred; otherwise
				// the database-registered help page is opened, and if neither exists an alert is
				// shown.
				if(File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\Quality\\Purchasetask\\update.htm"))
				{
					JSUtil.OpenIEWindowRight(this,"../../help/Quality/Purchasetask/update.htm",250);
				}
				else
				{
					if(DBUtil.IsHelpExists("Quality/Purchasetask/update.aspx"))
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=Quality/Purchasetask/update.aspx",250);
					else
						JSUtil.Alert(this,"帮助不存在！");
				}
			}	
		}

		private void ToolbarEdit_ButtonClick(object sender, System.EventArgs e)
		{
			// Cancel returns to browsing mode and reloads the show pages, with strNumber only when
			// a selection is stored.
			if (sender.ToString()=="ToolbarButton - btnEditCancel")
			{
				Toolbar1.Visible=true;
				ToolbarEdit.Visible=false;
				if(ViewState["SelectionNumber"]!=null)
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"update_main_topShow.aspx?strNumber=" + Server.UrlEncode(ViewState["SelectionNumber"].ToString()) + "\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"update_main_downShow.aspx?strNumber=" + Server.UrlEncode(ViewState["SelectionNumber"].ToString()) + "\"");
				}
				else
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"update_main_topShow.aspx\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"update_main_downShow.aspx\"");
				}
				
			}
			// Save returns to browsing mode, records "EditSave" in Session["Event"] and submits
			// the form in frame_main_top.
			if(sender.ToString()=="ToolbarButton - btnEditSave")
			{
				Toolbar1.Visible=true;
				ToolbarEdit.Visible=false;
				Session["Event"]="EditSave";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_top\"].update_main_topEdit");				
			}
	
		}
	}
}
