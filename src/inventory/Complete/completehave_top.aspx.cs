/*
 * Drives the toolbar frame of a frameset for one kind of inventory document. It takes a selected
 * document number and an event name from the query string, keeps the number in ViewState and the
 * event in Session, and shows one of three toolbars: browse, add or edit. Toolbar clicks rarely
 * change data directly; they point sibling frames at add, edit or show pages, or set
 * Session["Event"] and submit a sibling frame's form so that frame handles the event. Deletion
 * takes a round trip: btnDelete asks for confirmation, which reloads this page with Event=Delete,
 * and Page_Load then removes the document while its status is still 'OP'.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using Microsoft.Web.UI.WebControls;

namespace brametra.inventory.Complete
{
	/// <summary>
	/// Summary description for completehave_top.
	/// </summary>
	public class completehave_top : System.Web.UI.Page
    {
        /// <summary>
        /// Browse toolbar with search, filter, add, edit, delete, help and exit buttons; the code
        /// shows only one of the three toolbars at a time.
        /// </summary>
        protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
        /// <summary>
        /// Shown while a new document is entered in the main frames; its clicks go to
        /// ToolbarAdd_ButtonClick.
        /// </summary>
        protected Microsoft.Web.UI.WebControls.Toolbar ToolbarAdd;
        /// <summary>
        /// Shown while the selected document is edited; its clicks go to ToolbarEdit_ButtonClick.
        /// </summary>
        protected Microsoft.Web.UI.WebControls.Toolbar ToolbarEdit;

		private void Page_Load(object sender, System.EventArgs e)
		{
            // Without a user id in Session the request goes to the login page, and Response.End
            // stops the rest of Page_Load from running.
            if(Session["uid"]==null || Session["uid"].ToString()=="")
            {
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
            }

            //单子选择，从frame_left传来的参数设为ViewState
            if (Request.QueryString["SelectionNumber"] != null && Request.QueryString["SelectionNumber"].ToString() != "")
            {
                // A new selection from the left frame always returns to the browse toolbar,
                // dropping any add or edit mode.
                Toolbar1.Visible = true;
                ToolbarAdd.Visible = false;
                ToolbarEdit.Visible = false;
                
                ViewState["SelectionNumber"] = Request.QueryString["SelectionNumber"];
                // The literal {*null*} from the left frame means nothing is selected, so the
                // stored number is cleared; SelectionNumber={*null*} therefore leaves edit and
                // delete disabled below.
                if (Request.QueryString["SelectionNumber"].ToString() == "{*null*}")
                {
                    ViewState["SelectionNumber"] = null;
                }
                // Points this frame's form action at the bare page URL, so later postbacks from
                // this frame carry no query string.
                JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].completehave_top.action=\"completehave_top.aspx\"");
            }
            //筛选、搜索触发
            if (Request.QueryString["Event"] != null)//接收连接过来的参数
            {

                // The event goes into Session, so it outlasts this request until a branch below or
                // a click handler replaces or clears it.
                Session["Event"] = Request.QueryString["Event"];
                JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].completehave_top.action=\"completehave_top.aspx\"");
            }

            

            //单子选择，按钮设置可用
            if (ViewState["SelectionNumber"]!=null && ViewState["SelectionNumber"].ToString()!="")
            {

                // Edit and delete are enabled only while ViewState holds a non-empty number;
                // ViewState survives this page's own postbacks.
                UIUtil.EnableToolbarButton(Toolbar1,"修改",true);
                UIUtil.EnableToolbarButton(Toolbar1,"删除",true);
            }
            else
            {

                UIUtil.EnableToolbarButton(Toolbar1,"修改",false);
                UIUtil.EnableToolbarButton(Toolbar1,"删除",false);
            }

            //筛选、搜索触发
            if (Request.QueryString["Event"] != null)//接收连接过来的参数
            {

                Session["Event"] = Request.QueryString["Event"];
                JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].completehave_top.action=\"completehave_top.aspx\"");
            }

            // Search and Filter change the matching button's caption to the show-all text, so the
            // next click on that button clears the search instead of opening its dialog.
            if (Session["Event"] != null)
            {
                switch (Session["Event"].ToString())
                {
                    case "Search":
                        {
                            ToolbarButton btnSearch = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
                            btnSearch.Text = "全部";
                            btnSearch.ImageUrl = "../../images/all.png";
                            // Submits the left frame's form while Session["Event"] still holds
                            // Search, so that frame posts back with this event in place.
                            JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].completehave_left");
                            break;
                        }
                    case "Filter":
                        {
                            ToolbarButton btnFilter = UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
                            btnFilter.Text = "全部";
                            btnFilter.ImageUrl = "../../images/all.png";
                            JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].completehave_left");
                            break;
                        }
                    case "AddSaveMiss"://保存出缺货提示后，把添加按钮拿回来  
                        {

                            Toolbar1.Visible = false;
                            ToolbarAdd.Visible = true;
                            // Unlike Search and Filter, these cases clear the event, so the
                            // toolbar swap happens once and is not repeated on later loads.
                            Session["Event"] = null;
                            break;
                        }
                    case "EditSaveMiss"://保存出缺货提示后，把修改按钮拿回来  
                        {
                            Toolbar1.Visible = false;
                            ToolbarEdit.Visible = true;
                            Session["Event"] = null;

                            break;
                        }

                    case "Delete":
                        {
                            // Deletes the confirmed document, then sets ShowAll and submits the
                            // left frame so its list is reloaded without the deleted number.
                            Delete(ViewState["SelectionNumber"].ToString());
                            Session["Event"] = "ShowAll";
                            JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].completehave_left");

                            break;
                        }
             
                }

            }
		}


        /// <summary>
        /// Removes one document's detail rows and then its master row in one batch, both limited to
        /// business code '7101' and status 'OP'. The detail delete checks the master's status
        /// through EXISTS, so a document with any other status keeps its rows in both tables.
        /// Detail rows must go first: once the master row is gone, the EXISTS check would no longer
        /// match.
        /// </summary>
        private void Delete(string strID)
        {
            DBZenberia  mydb = new DBZenberia();
            // Doubles single quotes so a number such as A'1 stays inside the quoted SQL literal as
            // A''1.
            strID = strID.Replace("'", "''");
            string sql = "Delete from 仓储库存_业务子表 where  业务编号='7101' and  单据编号='" + strID + "' and exists (select 1 from 仓储库存_业务主表 where 状态='OP' and  业务编号='7101' and  单据编号='" + strID + "')";

            // The newline joins both statements into one command text that is sent in a single
            // call.
            sql+="\nDelete from 仓储库存_业务主表 where 状态='OP' and  业务编号='7101' and  单据编号='" + strID + "'";
            
            try
            {
                mydb.ExecuteDeleteCommand(sql);
            }
            catch(Exception ee)
            {
                // A database error is shown as an alert with the exception message and is not
                // rethrown, so Page_Load still sets ShowAll and reloads the left frame afterwards.
                JSUtil.Alert(this,"删除仓储库存_业务主表与仓储库存_业务子表出错，出错原因为："+ee.Message.ToString());
            }
            
        }
		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent runs before base.OnInit, so the toolbar and Load handlers are
		/// attached before the page raises Load.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
            this.Toolbar1.ButtonClick += new EventHandler(this.Toolbar1_ButtonClick);  
            this.ToolbarAdd.ButtonClick += new EventHandler(this.ToolbarAdd_ButtonClick);
            this.ToolbarEdit.ButtonClick += new EventHandler(this.ToolbarEdit_ButtonClick);
            this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

        #region toobar事件

        /// <summary>
        /// Buttons are told apart by comparing sender.ToString() with "ToolbarButton - " plus the
        /// button ID; each independent if matches one ID.
        /// </summary>
        private void Toolbar1_ButtonClick(object sender, EventArgs e)
        {


            if (sender.ToString()=="ToolbarButton - btnExit")
            {
                JSUtil.CloseWindow(this);
            }
            if (sender.ToString()=="ToolbarButton - btnSearch")
            {
                ToolbarButton btnSearch = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
                // The caption shows the mode. With the search caption, a dialog opens and targets
                // this frame's form. With any other caption a search is active, so the click
                // restores the caption, sets ShowAll and reloads the left list.
                if (btnSearch.Text=="搜索")
                {
                    JSUtil.OpenDialog(this,"../Purchase/search_dialog.aspx", 280,120,"parent.frames[\"frame_top\"].completehave_top");
               }
                else
                {
                    btnSearch.Text = "搜索";
                    btnSearch.ImageUrl = "../../images/all.png";
                    Session["Event"] = "ShowAll";
                    JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].completehave_left");
                }

            }
            if (sender.ToString() == "ToolbarButton - btnFilter")
            {
                ToolbarButton btnFilter = UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
                if (btnFilter.Text == "筛选")
                {
                    JSUtil.OpenDialog(this,"completehave_filter_dialog.aspx", 385, 320,"parent.frames[\"frame_top\"].completehave_top");

                }
                else
                {
                    btnFilter.Text = "筛选";
                    btnFilter.ImageUrl = "../../images/all.png";
                    Session["Event"] = "ShowAll";
                    JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].completehave_left");
                }
            }
            // Add needs no selection; it switches to the add toolbar and loads the add pages into
            // both main frames.
            if (sender.ToString() == "ToolbarButton - btnAdd")
            {
                ToolbarAdd.Visible = true;
                Toolbar1.Visible = false;
                JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location='completehave_main_topAdd.aspx'");
                JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location='completehave_main_downAdd.aspx'");
            }

            // Editing is allowed only if the selected number still has a master row with status
            // 'OP' under code '7101'; a select result above zero counts as a match.
            if (sender.ToString() == "ToolbarButton - btnEdit")
            {
                //锁定不可以修改
                string sql = "Select  状态 from   仓储库存_业务主表 where 状态='OP' and  业务编号='7101' and  单据编号='" + ViewState["SelectionNumber"].ToString().Replace("'", "''") + "'";
                DBZenberia mydb = new DBZenberia();
 
                if(mydb.ExecuteSelectCommand( sql,"仓储库存_业务主表")>0)
                {

                    Toolbar1.Visible = false;
                    ToolbarEdit.Visible = true;

                    // The number is URL-encoded because it is placed in a query string inside a
                    // JavaScript string literal.
                    JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"completehave_main_topEdit.aspx?strNumber=" + Server.UrlEncode(ViewState["SelectionNumber"].ToString()) + "\"");
                    JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"completehave_main_downEdit.aspx?strNumber=" + Server.UrlEncode(ViewState["SelectionNumber"].ToString()) + "\"");

                }
                else
                {
                    JSUtil.Alert(this,"此单号已入库或不存在，此操作被终止！");
                }
            }
            if (sender.ToString() == "ToolbarButton - btnDelete")
            {
                string sql = "Select  状态 from   仓储库存_业务主表 where 状态='OP' and  业务编号='7101' and  单据编号='" + ViewState["SelectionNumber"].ToString().Replace("'", "''") + "'";
                DBZenberia mydb2=new DBZenberia();

                if(mydb2.ExecuteSelectCommand(sql,"仓储库存_业务主表")>0)
                {
                    // Nothing is deleted here. The confirm script reloads this frame with
                    // Event=Delete, Page_Load performs the delete, and the DELETE statements check
                    // the status again.
                    JSUtil.Confirm(this,"你确定删除此单号吗？","parent.frames[\"frame_top\"].completehave_top","completehave_top.aspx?Event=Delete");

                }
                else
                {
                    JSUtil.Alert(this,"此单号已入库或不存在，此操作被终止！");
                }


            }
            if (sender.ToString() == "ToolbarButton - btnHelp")
            {
                // Help is looked up first as a static page under the application's help folder,
                // then as a record found by DBUtil.IsHelpExists; if neither exists, an alert is
                // shown.
                if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\inventory\\Complete\\completehave.htm"))
                {
                    JSUtil.OpenIEWindowRight(this,"../../help/inventory/Complete/completehave.htm", 250);

                }
                else
                {
                    if (DBUtil.IsHelpExists("inventory/Complete/completehave.aspx"))
                    {
                        JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=inventory/Complete/completehave.aspx",250);


                    }
                    else
                    {
                        JSUtil.Alert(this,"帮助不存在！");
                    }
                }

            }

        }

        /// <summary>
        /// Row add, row delete and save are carried out by the edit frames after a form submit,
        /// with Session["Event"] naming the action for them.
        /// </summary>
        private void ToolbarEdit_ButtonClick(object sender, EventArgs e)
        {

            if (sender.ToString() == "ToolbarButton - btnEditCancel")
            {
                Toolbar1.Visible = true;
                ToolbarEdit.Visible = false;
 
                // Cancel reloads the show pages for the selected number, or the show pages with no
                // number when nothing is selected.
                if (ViewState["SelectionNumber"] != null)
                {

                    JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"completehave_main_topShow.aspx?strNumber=" + Server.UrlEncode(ViewState["SelectionNumber"].ToString()) + "\"");
                    JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"completehave_main_downShow.aspx?strNumber=" + Server.UrlEncode(ViewState["SelectionNumber"].ToString()) + "\"");
                }
                else
                {
                    JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"completehave_main_topShow.aspx\"");
                    JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"completehave_main_downShow.aspx\"");
                }


                
            }
            if (sender.ToString() == "ToolbarButton - btnEditDelRow")
            {
                Session["Event"] = "DelRow";

                JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].completehave_main_downEdit");


            }

            if (sender.ToString() == "ToolbarButton - btnEditAddRow")
            {

                Session["Event"] = "AddRow";

                JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].completehave_main_downEdit");

            }


            // The browse toolbar comes back before the save has run; Page_Load's EditSaveMiss case
            // later brings the edit toolbar back.
            if (sender.ToString() == "ToolbarButton - btnEditSave")
            {
                ToolbarEdit.Visible = false;
                Toolbar1.Visible = true;

                // The event is set before the submit, so the top edit frame's postback finds it in
                // Session.
                Session["Event"] = "EditSave";

                JSUtil.SubmitForm(this,"parent.frames[\"frame_main_top\"].completehave_main_topEdit");

                
            }

            
        }

        /// <summary>
        /// Mirrors the edit handler for a new document but submits the add frames, and Page_Load's
        /// AddSaveMiss case restores this toolbar.
        /// </summary>
        private void ToolbarAdd_ButtonClick(object sender, EventArgs e)
        {


            if (sender.ToString() == "ToolbarButton - btnAddCancel")
            {
                Toolbar1.Visible = true;
                ToolbarAdd.Visible = false;
 
                if (ViewState["SelectionNumber"] != null)
                {

                    JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"completehave_main_topShow.aspx?strNumber=" + Server.UrlEncode(ViewState["SelectionNumber"].ToString()) + "\"");
                    JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"completehave_main_downShow.aspx?strNumber=" + Server.UrlEncode(ViewState["SelectionNumber"].ToString()) + "\"");
                }
                else
                {
                    JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"completehave_main_topShow.aspx\"");
                    JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"completehave_main_downShow.aspx\"");
                }

            }
            if (sender.ToString() == "ToolbarButton - btnAddAddRow")
            {

                Session["Event"] = "AddRow";

                JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].completehave_main_downAdd");
 

            }

            if (sender.ToString() == "ToolbarButton - btnAddDelRow")
            {
                 
                Session["Event"] = "DelRow";

                JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].completehave_main_downAdd");



            }
            if (sender.ToString() == "ToolbarButton - btnAddSave")
            {
                ToolbarAdd.Visible = false;
                Toolbar1.Visible = true;

                Session["Event"] = "AddSave";

                // AddSave is stored before the top add frame's form is submitted, so that frame's
                // postback finds it in Session.
                JSUtil.SubmitForm(this,"parent.frames[\"frame_main_top\"].completehave_main_topAdd");


                
            }
 
        }
        #endregion



    }
}
