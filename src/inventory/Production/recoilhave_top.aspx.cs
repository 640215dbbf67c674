/*
 * Drives the toolbar frame of a multi-frame page. It swaps between a browse toolbar and an add
 * toolbar, and reaches sibling frames only through client script and shared session keys. The
 * selected document number comes in on the query string and is kept in ViewState, and 修改 and 删除
 * are enabled only while a number is set. Session["Event"] carries requests between frames: after
 * Search or Filter the matching button turns into 全部 and the left frame is resubmitted, and
 * pressing 全部 posts ShowAll. Saving from the add toolbar sets AddSave and submits the add form in
 * the main top frame, while AddSaveMiss brings the add toolbar back.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.inventory.Production
{
	public class recoilhave_top : System.Web.UI.Page
	{
		/// <summary>
		/// Add-mode toolbar with btnAddSave and btnAddCancel; every switch in this class shows one
		/// of it and Toolbar1 and hides the other.
		/// </summary>
		protected Microsoft.Web.UI.WebControls.Toolbar ToolbarAdd;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Without a session user id the page redirects to the login page, and Response.End
			// stops the rest of the handler from running.
			if(Session["uid"]==null||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			// A non-empty SelectionNumber in the query string shows the browse toolbar and stores
			// the number in ViewState, so later postbacks keep it without the query string.
			if(Request.QueryString["SelectionNumber"]!=null&&Request.QueryString["SelectionNumber"].ToString()!="")
			{
				Toolbar1.Visible=true;
				ToolbarAdd.Visible=false;
				ViewState["SelectionNumber"]=Request.QueryString["SelectionNumber"];
				// The literal {*null*} is how a cleared selection arrives; storing null here makes
				// the block below disable 修改 and 删除.
				if(Request.QueryString["SelectionNumber"].ToString()=="{*null*}")
				{
					ViewState["SelectionNumber"]=null;
				}
				// Resets this frame's form action to the bare page URL, so the next postback no
				// longer carries the query string.
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].recoilhave_top.action=\"recoilhave_top.aspx\"");
			}
            #region 重新刷新
            if (Request.QueryString["Event"] != null)
            {
                // A query-string Event overrides whatever request is pending in Session["Event"].
                Session["Event"] = Request.QueryString["Event"];
                JSUtil.ExecuteBlock(this, "parent.frames[\"frame_top\"].recoilhave_top.action=\"recoilhave_top.aspx\"");
            }
            #endregion
			// Runs on every request, so 修改 and 删除 always match whether ViewState holds a
			// selection.
			if(ViewState["SelectionNumber"]!=null && ViewState["SelectionNumber"].ToString()!="")
			{
				UIUtil.EnableToolbarButton(this.Toolbar1,"修改",true);
				UIUtil.EnableToolbarButton(this.Toolbar1,"删除",true);
			}
			else
			{
				UIUtil.EnableToolbarButton(this.Toolbar1,"修改",false);
				UIUtil.EnableToolbarButton(this.Toolbar1,"删除",false);
			}
			
			
            if (Request.QueryString["Event"] != null)
            {
                Session["Event"] = Request.QueryString["Event"];
                JSUtil.ExecuteBlock(this, "parent.frames[\"frame_top\"].recoilhave_top.action=\"recoilhave_top.aspx\"");
            }
			if(Session["Event"]!=null)
			{
                switch (Session["Event"].ToString())
                {
                    // A failed save puts the user back into add mode and consumes the event.
                    case "AddSaveMiss":
                        Toolbar1.Visible=false;
                        ToolbarAdd.Visible=true;
                        Session["Event"]=null;
                        break;
                    // After a search the button becomes a 全部 button. Session["Event"] is not
                    // cleared here, and the left frame's form is submitted, so its postback still
                    // finds Search in the session.
                    case "Search":
                        {
                            Microsoft.Web.UI.WebControls.ToolbarButton item=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
                            item.Text="全部";
                            item.ImageUrl="../../images/all.png";
                            JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].recoilhave_left");
                            break;
                        }
                    case "Filter":
                        {
                            Microsoft.Web.UI.WebControls.ToolbarButton item=UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
                            item.Text="全部";
                            item.ImageUrl="../../images/all.png";
                            JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].recoilhave_left");
                            break;
                        }
					
				}

			}
		}
       // 删除时负责删除仓储库存---业务母表与仓储库存---业务子表
		private void Delete(string strID)
		{
			DBZenberia	theDBZenberia=new DBZenberia();
			// Doubling single quotes lets the number sit inside the SQL literals; for example AB'1
			// becomes AB''1. ViewState must hold a number when this runs.
			string strSelectionNumber=this.ViewState["SelectionNumber"].ToString().Replace("'","''");
			// One batch of two statements. Detail rows are deleted first, and only while their
			// header with the same 业务编号 and number is still in status OP; then that OP header is
			// deleted. The order matters: once the header is gone, the EXISTS test would match
			// nothing and the details would stay.
			string strSQLDelete="Delete from 仓储库存_业务子表 where  业务编号='8101' and  单据编号='"+strSelectionNumber+"' and exists(select 1 from 仓储库存_业务主表 m where m.状态='OP' and m.业务编号='8101' and m.单据编号='"+strSelectionNumber+"')"+"\n"+"Delete from 仓储库存_业务主表 where 状态='OP' and  业务编号='8101' and  单据编号='"+strSelectionNumber+"'" ;
			try
			{

				theDBZenberia.ExecuteDeleteCommand(strSQLDelete);
			}
			
			
			catch(Exception Ex)
			{
				// Errors are shown to the user as an alert and are not rethrown.
				JSUtil.Alert(this,"删除仓储库存_业务主表与仓储库存_业务子表出错，出错原因为："+Ex.Message.ToString());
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
			this.ToolbarAdd.ButtonClick += new System.EventHandler(this.ToolbarAdd_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the sender's ToString, which reads "ToolbarButton - "
			// followed by the button ID. The checks are separate ifs, so button IDs must stay
			// distinct.
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
			}
            Microsoft.Web.UI.WebControls.ToolbarButton theToolbarButton;
			if(sender.ToString()=="ToolbarButton - btnSearch")
			{
                theToolbarButton = UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
                // The caption doubles as state. 搜索 means no search is active, so the search dialog
                // opens. Any other caption, such as the 全部 set in Page_Load after a Search event,
                // restores the button and asks the left frame to show all rows.
                if (theToolbarButton.Text == "搜索")
				{
					JSUtil.OpenDialog(this,"../Purchase/search_dialog.aspx",280,120,"parent.frames[\"frame_top\"].recoilhave_top");
				}	
				else
				{
                    theToolbarButton.Text = "搜索";
                    theToolbarButton.ImageUrl = "../../images/search.png";
					Session["Event"]="ShowAll";
					JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].recoilhave_left");	
				}
			}
			if(sender.ToString()=="ToolbarButton - btnFilter")
			{
                theToolbarButton = UIUtil.GetToolbarButtonByID(Toolbar1, "btnFilter");
                // Works the same toggle as the search button, keyed on the 筛选 caption and opening
                // the filter dialog instead.
                if (theToolbarButton.Text == "筛选")
				{
					JSUtil.OpenDialog(this,"createhave_filter_dialog.aspx",385,320,"parent.frames[\"frame_top\"].recoilhave_top");
				}	
				else
				{
                    theToolbarButton.Text = "筛选";
                    theToolbarButton.ImageUrl = "../../images/search.png";
					Session["Event"]="ShowAll";
					JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].recoilhave_left");				
				}
			}
			if(sender.ToString()=="ToolbarButton - btnAdd")
			{
				// Entering add mode swaps the toolbars and points both main frames at the add
				// pages.
				Toolbar1.Visible=false;
				ToolbarAdd.Visible=true;
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"recoilhave_main_topAdd.aspx\"");
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"recoilhave_main_downAdd.aspx\"");
			}

			
			if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				// Help is looked up in order: first a static page under the application's help
				// folder, then a help entry checked through DBUtil and shown by
				// CommonPage/Help.aspx, and otherwise an alert.
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\inventory\\production\\recoilhave.htm"))
				{
                    JSUtil.OpenIEWindowRight(this, "../../help/inventory/production/recoilhave.htm", 250);
				}
				else
				{
					if(DBUtil.IsHelpExists("inventory/production/recoilhave.aspx"))
					{
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=inventory/production/recoilhave.aspx",250);
	
					}
					else
						JSUtil.Alert(this,"帮助不存在！");
				}
		
			}


		}

        private void ToolbarAdd_ButtonClick(object sender, System.EventArgs e)
        {
            // Cancel leaves add mode and reloads both main frames in show mode. The kept selection
            // number is passed URL-encoded so the same document is shown again; with no selection,
            // the show pages load without a number.
            if (sender.ToString() == "ToolbarButton - btnAddCancel")
            {
                Toolbar1.Visible = true;
                ToolbarAdd.Visible = false;
                if (this.ViewState["SelectionNumber"] != null)
                {
                    JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_top\"].location=\"recoilhave_main_topShow.aspx?strNumber=" + Server.UrlEncode(this.ViewState["SelectionNumber"].ToString()) + "\"");
                    JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].location=\"recoilhave_main_downShow.aspx?strNumber=" + Server.UrlEncode(this.ViewState["SelectionNumber"].ToString()) + "\"");
                }
                else
                {
                    JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_top\"].location=\"recoilhave_main_topShow.aspx\"");
                    JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].location=\"recoilhave_main_downShow.aspx\"");
                }
            }
            if (sender.ToString() == "ToolbarButton - btnAddSave")
            {
                Toolbar1.Visible = true;
                ToolbarAdd.Visible = false;
                // AddSave is left in the session for the add form in the main top frame, which is
                // submitted next; Page_Load handles AddSaveMiss by restoring the add toolbar.
                Session["Event"] = "AddSave";
                JSUtil.SubmitForm(this, "parent.frames[\"frame_main_top\"].recoilhave_main_topAdd");
            }
        }
    }
}
