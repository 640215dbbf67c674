/*
 * Runs the toolbar frame of a framed manufacturer inspection screen, showing one of three toolbars
 * (browse, add, edit) and turning button clicks into client script that reloads or submits the
 * main frame. The selected record's key arrives as the SelectionNumber query value and is kept in
 * ViewState. Session["Event"] is a single shared slot through which the frames pass commands such
 * as Delete, AddSave or AddSaveMiss. One page writes a command there and submits another frame's
 * form, and that frame's Page_Load reads it and then clears or replaces it, so the order of these
 * writes and submits matters.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;
using Microsoft.Web.UI.WebControls;

namespace brametra.Quality.Standard
{
	/// <summary>
	/// manufacturer_top 的摘要说明。
	/// </summary>
	public class manufacturer_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar ToolbarEdit;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected Microsoft.Web.UI.WebControls.Toolbar ToolbarAdd;

		/// <summary>
		/// Runs on every request: after the login check it copies query-string input into ViewState
		/// or Session, then acts on any event waiting in Session.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}

			//Jump
			if(Request.QueryString["SelectionNumber"] != null && Request.QueryString["SelectionNumber"].ToString()!="")
			{
				Toolbar1.Visible=true;
				ToolbarAdd.Visible=false;
				ToolbarEdit.Visible=false;
				ViewState["SelectionNumber"]=Request.QueryString["SelectionNumber"].ToString();
				// The {*null*} value is how a caller clears the selection, and the check below
				// then disables the Delete button.
				if(Request.QueryString["SelectionNumber"].ToString()=="{*null*}")
				{ViewState["SelectionNumber"]=null;}
				// Resets the form action to the bare page so later postbacks do not send the
				// SelectionNumber or Event query values again.
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].manufacturer_top.action=\"manufacturer_top.aspx\"");
			}

			if(ViewState["SelectionNumber"]!=null && ViewState["SelectionNumber"].ToString()!="")
			{
				UIUtil.EnableToolbarButton(Toolbar1,"删除",true);
			}
			else
			{
				UIUtil.EnableToolbarButton(Toolbar1,"删除",false);
			}

			
			// An Event in the query string, such as Event=Delete from the confirm step, is copied
			// into Session so that the switch below handles it.
			if(Request.QueryString["Event"] != null)
			{                
				Session["Event"]=Request.QueryString["Event"];
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].manufacturer_top.action=\"manufacturer_top.aspx\"");				
			}

			//If save record Miss
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
						
					// Deletes the confirmed record, then leaves Query in the shared slot before
					// submitting the main frame's form, so that page sees a query request and
					// refreshes.
					case "Delete":
						Delete(ViewState["SelectionNumber"].ToString());
						Session["Event"]="Query";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].manufacturer_mainShow");
						break;
					// A failed save on the add or edit page reports back with AddSaveMiss or
					// EditSaveMiss. The save buttons had already switched to the browse toolbar,
					// so the matching toolbar is shown again here.
					case "AddSaveMiss":
						Toolbar1.Visible=false;
						ToolbarAdd.Visible=true;
						Session["Event"]=null;
						break;
					case "EditSaveMiss":
						Toolbar1.Visible=false;
						ToolbarEdit.Visible=true;
						Session["Event"]=null;
						break;
					default:
						break;
				}
			}

		}

		/// <summary>
		/// Takes the composite key joined by the ① character, for example A①B①C, and splits it into
		/// the three key values in the order of the where clause. Single quotes are doubled in each
		/// part before it enters the SQL text, and errors are shown as a browser alert instead of
		/// being thrown.
		/// </summary>
		private void Delete(string strID)		
		{
			string segment = strID;
			string[] words = segment.Split('①');

			DBZenberia db = new DBZenberia();
			string strSql = string.Format("delete from 质量检验_厂商检验 where " +
				"(质量检验_厂商检验.厂商类别 ='{0}' and 质量检验_厂商检验.厂商编号 ='{1}'"+
				"  and "+
				" 质量检验_厂商检验.物料编号 ='{2}')",
				words[0].Replace("'","''"),words[1].Replace("'","''"),words[2].Replace("'","''"));	
			try
			{
				db.ExecuteDeleteCommand(strSql);
			}
			catch(Exception ex)
			{
				JSUtil.Alert(this, "删除质量检验_抽样子表中记录出错，出错原因为：" + ex.Message.ToString());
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
		/// 设计器支持所需的方法 -- 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.ToolbarAdd.ButtonClick += new System.EventHandler(this.ToolbarAdd_ButtonClick);
			this.ToolbarEdit.ButtonClick += new System.EventHandler(this.ToolbarEdit_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		/// <summary>
		/// Buttons are told apart by the sender's ToString text, so renaming a button ID changes
		/// the string these branches must match.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString() == "ToolbarButton - btnExit")
			{				
				Session["①SaveDataTable①"]=null;
				JSUtil.CloseWindow(this);
			}
			else if(sender.ToString() == "ToolbarButton - btnQuery")
			{
				JSUtil.OpenDialog(this,"manufacturer_QueryWindow.aspx", 270 , 210,"parent.frames[\"frame_main\"].manufacturer_mainShow");
			}
			else if(sender.ToString() == "ToolbarButton - btnDelete") 
			{
				// Checks that the selected record still exists before asking for confirmation. The
				// delete itself happens later, when Page_Load receives Event=Delete.
				string[] words=ViewState["SelectionNumber"].ToString().Split('①');
				string strSql =" select  质量检验_厂商检验.厂商类别, 质量检验_厂商检验.厂商编号,质量检验_厂商检验.物料编号,质量检验_厂商检验.检验状态"+
					" FROM"+
					" 质量检验_厂商检验"+
							" where 质量检验_厂商检验.厂商类别='"+words[0].Replace("'","''")+"' and 质量检验_厂商检验.厂商编号='"+words[1].Replace("'","''")+"'"+
							"  and 质量检验_厂商检验.物料编号='"+words[2].Replace("'","''")+"'"+
							"";

				DBZenberia db = new DBZenberia();
				//检查此记录是否存在
				if(db.ExecuteSelectCommand(strSql,"质量检验_厂商检验")>0)
				{
					JSUtil.Confirm(this,"你确定删除此记录吗？","parent.frames[\"frame_top\"].manufacturer_top","manufacturer_top.aspx?Event=Delete");
				}
				else
				{
					JSUtil.Alert(this, "无任何可供删除的资料！");
				}
			}
			else if(sender.ToString() == "ToolbarButton - btnAdd") 
			{
				// Switches to the add toolbar while the main frame loads the add page; from then
				// on ToolbarAdd_ButtonClick handles the buttons.
				Toolbar1.Visible=false;
				ToolbarAdd.Visible=true;
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main\"].location=\"manufacturer_mainAdd.aspx\"");
			}
			else if(sender.ToString() == "ToolbarButton - btnEdit") 
			{
				string strSql = " select  质量检验_厂商检验.厂商类别, 质量检验_厂商检验.厂商编号,质量检验_厂商检验.物料编号,质量检验_厂商检验.检验状态"+
					" FROM"+
					" 质量检验_厂商检验";

				DBZenberia db = new DBZenberia();
				//检查此记录是否存在
				if(db.ExecuteSelectCommand(strSql,"质量检验_抽样主表")>0)
				{
					Toolbar1.Visible=false;
					ToolbarEdit.Visible=true;
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main\"].location=\"manufacturer_mainEdit.aspx\"");
				}
				else
				{
					JSUtil.Alert(this, "此检验水平编号不存在，操作被终止！");
				}
			}
			else if(sender.ToString() == "ToolbarButton - btnHelp")
			{
				// Help is looked up in this order: a static page under help\Quality\Standard, then
				// an entry checked by DBUtil.IsHelpExists, and otherwise an alert.
				if(File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\Quality\\Standard\\manufacturer.htm") == true)
				{
					JSUtil.OpenIEWindowRight(this,"../../help/Quality/Standard/manufacturer.htm",250);
				}
				else if(DBUtil.IsHelpExists("Quality/Standard/manufacturer.aspx") == true)
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=Quality/Standard/manufacturer.aspx",250);
		
				}
				else
				{
					JSUtil.Alert(this,"帮助不存在！");
				}

			}
		}

		/// <summary>
		/// Handles the add toolbar. AddRow and DelRow only set the event and submit the add page's
		/// form, and that page does the row work.
		/// </summary>
		private void ToolbarAdd_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString() == "ToolbarButton - btnAddCancel")
			{
				Toolbar1.Visible=true;
				ToolbarAdd.Visible=false;
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main\"].location=\"manufacturer_mainShow.aspx\"");
			}
			else if(sender.ToString() == "ToolbarButton - btnAddQuery")
			{
				JSUtil.OpenDialog(this,"manufacturer_QueryWindow.aspx", 270 , 210,"parent.frames[\"frame_main\"].manufacturer_mainAdd");
			}
			else if(sender.ToString() == "ToolbarButton - btnAddAddRow")
			{
				Session["Event"]="AddRow";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].manufacturer_mainAdd");
			}
			else if(sender.ToString() == "ToolbarButton - btnAddDelRow")
			{
				Session["Event"]="DelRow";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].manufacturer_mainAdd");
			}
			else if(sender.ToString() == "ToolbarButton - btnAddSave") 
			{
				// Switches back to the browse toolbar before the save runs; if the save fails, an
				// AddSaveMiss reply through Page_Load brings the add toolbar back.
				Toolbar1.Visible=true;
				ToolbarAdd.Visible=false;
				Session["Event"]="AddSave";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].manufacturer_mainAdd");
			}
		}

		/// <summary>
		/// Works like the add toolbar but for the edit page, and has no add-row button.
		/// </summary>
		private void ToolbarEdit_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString() == "ToolbarButton - btnEditCancel")
			{
				Toolbar1.Visible=true;
				ToolbarEdit.Visible=false;
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main\"].location=\"manufacturer_mainShow.aspx\"");
			}
			else if(sender.ToString() == "ToolbarButton - btnEditQuery")
			{
				JSUtil.OpenDialog(this,"manufacturer_QueryWindow.aspx", 270 , 210,"parent.frames[\"frame_main\"].manufacturer_mainEdit");
			}
			else if(sender.ToString() == "ToolbarButton - btnEditDelRow")
			{
				Session["Event"]="DelRow";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].manufacturer_mainEdit");
			}
			else if(sender.ToString() == "ToolbarButton - btnEditSave") 
			{
				Toolbar1.Visible=true;
				ToolbarEdit.Visible=false;
				Session["Event"]="EditSave";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].manufacturer_mainEdit");
			}
		}
	}
}
