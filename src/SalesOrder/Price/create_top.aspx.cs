/*
 * Drives the toolbar frame of the quote create/edit screen. It works with the frame_left
 * (create_left), frame_main (create_main) and frame_below (create_below or create_addbom) forms
 * through session keys and cross-frame form submits. Only one of five toolbars is visible at a
 * time: browsing, adding a quote, editing a quote, editing a row, and adding a row while editing.
 * Handlers switch toolbars and publish an "Event" or flag key. On later loads, Page_Load reads
 * results left by the other frames, such as success flags and selections, to set the toolbar
 * state. On first load it also sizes the dialog from the menu's configured size.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using brametra.CustomControl;
using System.Data.SqlClient;

namespace brametra.SalesOrder.Price
{
    /// <summary>
    /// create_top 的摘要说明。
    /// </summary>
    public class create_top : System.Web.UI.Page
    {
        protected Microsoft.Web.UI.WebControls.Toolbar Toolbar2;
        protected Microsoft.Web.UI.WebControls.Toolbar Toolbar3;
        protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		
        /// <summary>
        /// Dialog sizing control that is set up on first load from the menu's configured size
        /// string.
        /// </summary>
        protected DialogDblMaxMin DialogDblMaxMin1;
        protected Microsoft.Web.UI.WebControls.Toolbar Toolbar4;
        
	protected Microsoft.Web.UI.WebControls.Toolbar Toolbar5;
        
        /// <summary>
        /// Every caller passes exactly one true.
        /// </summary>
        private void VisibleToolbar (bool bTb1,bool bTb2,bool bTb3,bool bTb4, bool bTb5)
        {
            Toolbar1.Visible = bTb1;
            Toolbar2.Visible = bTb2;
            Toolbar3.Visible = bTb3;
            Toolbar4.Visible = bTb4;
		Toolbar5.Visible = bTb5;
        }

        private void Page_Load(object sender, System.EventArgs e)
        {
            // Without a logged-in user id the request is sent to the login page and ended, so
            // nothing below runs.
            if (Session["uid"] == null || Session["uid"].ToString() == "")
            {
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
            }
            
            if (!IsPostBack)
			{
				UIUtil.AdjustToolbar(Toolbar1,Session["uid"].ToString(),"285");

				//确定是模式还是非模式对话框,将不要的图片按钮去掉改为文字
				//Max 为真是模式窗口，为假时是非模式
				if (Session["nMenuNO"] != null )
				{
					// A null result means the menu has no size setting, and the dialog is left as
					// it is.
					string strFrmSize = DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString());

					if (strFrmSize != null)
					{
                        //strFrmSize=1023,536,Min
						string[] arr = strFrmSize.Split(new char[]{','});
						//判断最后一个值为MAX，则为对话框模式
						if (arr.GetUpperBound(0) == 2 && arr[2].ToLower() == "max")
						{
							this.DialogDblMaxMin1.IsDialogMax = true;

							this.DialogDblMaxMin1.DialogLeft =-1;
							this.DialogDblMaxMin1.DialogTop =-1;

							// Each parse failure is swallowed on its own, so a bad width still
							// lets the height be applied, and the reverse.
							try
							{
								this.DialogDblMaxMin1.DialogWidth = int.Parse(arr[0]);
							}
							catch
							{}
							try
							{
								this.DialogDblMaxMin1.DialogHeight = int.Parse(arr[1]);
							}
							catch 
							{}
						}
					}
				}
			}
            if (!IsPostBack)
            {
                // First view: only the browse toolbar is shown, with the four selection-dependent
                // buttons off until an Edit_Del event enables them.
                VisibleToolbar(true, false, false, false, false);
                UIUtil.EnableToolbarButtonByID(Toolbar1, "btnEdit", false);
                UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", false);
                UIUtil.EnableToolbarButtonByID(Toolbar1, "btnCopy", false);
                UIUtil.EnableToolbarButtonByID(Toolbar1, "btnRemarkData", false);
            }
            //Refresh_Left 引起的窗体重置
            if (Request.QueryString["Event"] != null)
            {
                // The query value becomes the session Event handled just below in this same load.
                // The form action is reset so postbacks drop the query string.
                Session.Add("Event", Request.QueryString["Event"]);
                JSUtil.ExecuteStartup(this, "create_top.action=\"create_top.aspx\"");
            }
            // When Event is present, none of the other branches run on this load.
            if (Session["Event"] != null)
            {
                if (Session["Event"].ToString() == "Edit_Del")
                {
                    VisibleToolbar(true, false, false, false, false);
                    UIUtil.EnableToolbarButtonByID(Toolbar1, "btnEdit", true);
                    UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", true);
                    UIUtil.EnableToolbarButtonByID(Toolbar1, "btnCopy", true);
                    UIUtil.EnableToolbarButtonByID(Toolbar1, "btnRemarkData", true);
                }
                else if (Session["Event"].ToString() == "Delete")
                {
                    Session.Add("Event_Delete", "yes");
                    // The actual delete is forwarded to the left frame's form through the
                    // Event_Delete flag.
                    JSUtil.SubmitForm(this, "parent.frames[\"frame_left\"].create_left");
                }
                    //点击删除框的列表
                else if (Session["Event"].ToString() == "DeleteEdit")
                {  
                    Session.Add("DeleteEdit","yes");
                    JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].create_below");
                }  
                // The key is removed whatever its value, including values this page's own handlers
                // set for other frames, so those frames must read it before this page loads again.
                Session.Remove("Event");//每次都执行一遍
            }
            else if (Session["strSelectRow"] != null)
            {
                Session.Remove("strSelectRow");
                // A row picked in the below frame enables the edit-mode row buttons.
                UIUtil.EnableToolbarButtonByID(Toolbar3, "btnEditRow", true);
                UIUtil.EnableToolbarButtonByID(Toolbar3, "btnDeleteEdit", true);
            }
            else if (Session["DelSuccess"] != null)//删除报价单成功
            {
                Session.Remove("DelSuccess");
                UIUtil.EnableToolbarButtonByID(Toolbar1, "btnEdit", false);
                UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", false);
                UIUtil.EnableToolbarButtonByID(Toolbar1, "btnCopy", false);
                UIUtil.EnableToolbarButtonByID(Toolbar1, "btnRemarkData", false);
            }
                //备注数据的框中出现
            else if (Session["strSelectQuoteID"] != null)
            {
                UIUtil.EnableToolbarButtonByID(Toolbar1, "btnEdit", false);
                UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", false);
                UIUtil.EnableToolbarButtonByID(Toolbar1, "btnCopy", false);
                UIUtil.EnableToolbarButtonByID(Toolbar1, "btnRemarkData", false);
                // strSelectQuoteID is not removed here. The remark toolbar page removes it when it
                // reads it.
                JSUtil.OpenDialog(this, "create_remarkdata.aspx", 580, 450,"top.frames[\"frame_top\"].create_top" );
            }
            else if (Session["SaveEditRowSuccess"] != null)//保存编辑行成功
            {
                Session.Remove("SaveEditRowSuccess");
                // After a row save, the page returns to the edit toolbar.
                VisibleToolbar(false, false, true, false, false);
            }
            else if (Session["SaveAddRowSuccess"] != null)//保存新增行成功
            {
                Session.Remove("SaveAddRowSuccess");
                VisibleToolbar(false, false, true, false, false);
            }
            else if (Session["SaveSucceed"] != null)//添加数据成功
            {
                Session.Remove("SaveSucceed");
                VisibleToolbar(true, false, false, false, false);
                // After adding a quote, the page returns to browsing, and the left list form is
                // resubmitted.
                JSUtil.SubmitForm(this, "parent.frames[\"frame_left\"].create_left");
            }
            else if (Session["SaveSuccessByEdit"] != null)//保存修改数据成功
            {
                Session.Remove("SaveSuccessByEdit");
                VisibleToolbar(true, false, false, false, false);
                // After an edit save no quote is selected, so the selection buttons are disabled
                // again.
                UIUtil.EnableToolbarButtonByID(Toolbar1, "btnEdit", false);
                UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", false);
                UIUtil.EnableToolbarButtonByID(Toolbar1, "btnCopy", false);
                UIUtil.EnableToolbarButtonByID(Toolbar1, "btnRemarkData", false);
            }
            else if (Session["EnableToolbar"] != null)
            {
                Session.Remove("EnableToolbar");
                // This only disables the edit-mode row buttons. Nothing here enables them again.
                UIUtil.EnableToolbarButtonByID(Toolbar3, "btnEditRow", false);
                UIUtil.EnableToolbarButtonByID(Toolbar3, "btnDeleteEdit", false);  
            }
        }

        #region Web 窗体设计器生成的代码
        /// <summary>
        /// InitializeComponent runs before base.OnInit, so all handlers are attached before Load.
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
            this.Toolbar1.ButtonClick += new EventHandler(this.Toolbar1_ButtonClick);
            this.Toolbar2.ButtonClick += new EventHandler(this.Toolbar2_ButtonClick);
            this.Toolbar3.ButtonClick += new EventHandler(this.Toolbar3_ButtonClick);
            this.Toolbar4.ButtonClick += new EventHandler(this.Toolbar4_ButtonClick);
	    this.Toolbar5.ButtonClick += new EventHandler(this.Toolbar5_ButtonClick);

            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

        private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
        {
            // Buttons are matched by sender.ToString(), "ToolbarButton - " followed by the ID. A
            // renamed ID silently stops matching.
            if (sender.ToString () == "ToolbarButton - btnExit")
            {
                JSUtil.CloseParent(this);
            }
            else if (sender.ToString() == "ToolbarButton - btnAdd")
            {
                // Add mode: the main frame gets a fresh create_main.aspx, and the below frame
                // switches to create_addbom.aspx for line entry.
                Session.Add("Event", "Add");
                VisibleToolbar(false, true, false, false, false);
                UIUtil.EnableToolbarButtonByID(Toolbar1, "btnEdit", false);
                UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", false);
                UIUtil.EnableToolbarButtonByID(Toolbar1, "btnCopy", false);
                UIUtil.EnableToolbarButtonByID(Toolbar1, "btnRemarkData", false);
                JSUtil.ExecuteStartup(this, " this.parent.document.frames[\"frame_main\"].location=\"create_main.aspx\"");
                JSUtil.ExecuteStartup(this, " this.parent.document.frames[\"frame_below\"].location=\"create_addbom.aspx\"");
            }
            else if (sender.ToString() == "ToolbarButton - btnCopy")
            {
                // Opens the copy dialog and refreshes the left list. The selection buttons are
                // disabled until a new selection raises Edit_Del.
                JSUtil.OpenDialog(this, "create_copy.aspx", 285, 175, "top.frames[\"frame_left\"].create_left");
                JSUtil.SubmitForm(this, "top.frames[\"frame_left\"].create_left");

                UIUtil.EnableToolbarButtonByID(Toolbar1, "btnEdit", false);
                UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", false);
                UIUtil.EnableToolbarButtonByID(Toolbar1, "btnCopy", false);
                UIUtil.EnableToolbarButtonByID(Toolbar1, "btnRemarkData", false);
            }
            else if (sender.ToString() == "ToolbarButton - btnRemarkData")
            {
                // This only flags the left frame, which is expected to supply the selected quote.
                Session.Add("strRemarkData", "yes");
                JSUtil.SubmitForm(this, "parent.frames[\"frame_left\"].create_left");
            }
            //选择窗体的编辑
            else if (sender.ToString() == "ToolbarButton - btnEdit")
            {
                // Edit mode starts with both row buttons disabled until strSelectRow arrives. Both
                // the main and below forms are submitted so they can react to Event=Edit.
                VisibleToolbar(false, false, true, false, false);
                UIUtil.EnableToolbarButtonByID(Toolbar3, "btnEditRow", false);
                UIUtil.EnableToolbarButtonByID(Toolbar3, "btnDeleteEdit", false);
                Session.Add("Event", "Edit");
                JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].create_main");
                JSUtil.SubmitForm(this, "parent.frames[\"frame_below\"].create_below"); 
            }
            else if (sender.ToString() == "ToolbarButton - btnDelete")
            {
                // If confirmed, this page is reloaded with Event=Delete, which Page_Load forwards
                // to the left frame.
                JSUtil.Confirm(this, "确定要删除此报价单吗?", "parent.frames[\"frame_top\"].create_top", "create_top.aspx?Event=Delete");
            }
            else if (sender.ToString() == "ToolbarButton - btnHelp")
            {
                // Help is looked up in this order: a static page under the application root, then
                // a help entry in the database. If neither exists, the user gets an alert with
                // message 1400 from the info table.
                string strFilePath = Server.MapPath(Request.ApplicationPath);
                if (System.IO.File.Exists(strFilePath + "\\help\\SalesOrder\\Price\\create.htm"))
                {
                    JSUtil.OpenIEWindowRight(this, "../../help/SalesOrder/Price/create.htm", 250);
                    return;
                }
                if (DBUtil.IsHelpExists("SalesOrder/Price/create.aspx"))
                {
                    JSUtil.OpenIEWindowRight(this, "../../CommonPage/help.aspx?FileName=SalesOrder/Price/create.aspx", 250);
                    return;
                }
                JSUtil.Alert(this, new ZenberiaDataBase().Info(1400));
            }
        }

        private void Toolbar2_ButtonClick(object sender, System.EventArgs e)
        {
            if (sender.ToString() == "ToolbarButton - btnExitAdd")
            {
                // Leaving add mode restores the browse toolbar and swaps the below frame back from
                // create_addbom.aspx to create_below.aspx.
                VisibleToolbar(true, false, false, false, false);
                Session.Add("Event", "ExitAdd");
                JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].create_main");
                JSUtil.ExecuteStartup(this, " this.parent.document.frames[\"frame_below\"].location=\"create_below.aspx\"");
            }
            else if (sender.ToString() == "ToolbarButton - btnSaveAdd")
            {
                Session.Add("SaveAdd", "yes");
				// The save itself is done by the main form. This page switches toolbars only when
				// SaveSucceed comes back.
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].create_main");
            }
            else if (sender.ToString() == "ToolbarButton - btnAddRow")
            {
                Session.Add("AddRow", "yes");
                JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].create_main");
            }
            else if (sender.ToString() == "ToolbarButton - btnDeleteRowAdd")
            {
                Session.Add("DeleteRowAdd", "yes");
                // Rows added in add mode live in create_addbom, so that form handles the row
                // delete.
                JSUtil.SubmitForm(this, "parent.frames[\"frame_below\"].create_addbom");
            }
        }

        private void Toolbar3_ButtonClick(object sender, System.EventArgs e)
        {
            //退出编辑框
            if (sender.ToString() == "ToolbarButton - btnExitEdit")
            {
                // Leaving edit mode restores the browse toolbar with the selection buttons off,
                // the same state as after a delete.
                VisibleToolbar(true, false, false, false, false);
                UIUtil.EnableToolbarButtonByID(Toolbar1, "btnEdit", false);
                UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", false);
                UIUtil.EnableToolbarButtonByID(Toolbar1, "btnCopy", false);
                UIUtil.EnableToolbarButtonByID(Toolbar1, "btnRemarkData", false);
                Session.Add("Event", "ExitEdit");
                JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].create_main");
            }
            //点击编辑行
            else if (sender.ToString() == "ToolbarButton - btnEditRow")
            {
                // The row-edit toolbar stays visible until exit, or until SaveEditRowSuccess
                // switches back to Toolbar3.
                VisibleToolbar(false, false, false, true, false);
                Session.Add("Event", "EditRow");
                JSUtil.SubmitForm(this, "parent.frames[\"frame_below\"].create_below");
            }
		//点击编辑下的新增行
	     else if (sender.ToString() == "ToolbarButton - btnAddRowEdit")
            {
                // The add-row toolbar stays visible until exit, or until SaveAddRowSuccess
                // switches back to Toolbar3.
                VisibleToolbar(false, false, false, false, true);
                Session.Add("AddRowByEdit", "yes");
                JSUtil.SubmitForm(this, "parent.frames[\"frame_below\"].create_below");
            }
            else if (sender.ToString() == "ToolbarButton - btnDeleteEdit")
            {
                // If confirmed, this page is reloaded with Event=DeleteEdit, which Page_Load
                // forwards to the below form.
                JSUtil.Confirm(this, "确定要删除此报价单记录项吗?", "top.frames[\"frame_top\"].create_top", "create_top.aspx?Event=DeleteEdit");
            }
            else if (sender.ToString() == "ToolbarButton - btnSaveEdit")
            {
                // The main form performs the save and reports back with SaveSuccessByEdit.
                Session.Add("Event", "SaveEdit");
                JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].create_main");
            }
        }

        private void Toolbar4_ButtonClick(object sender, System.EventArgs e)
        {
            if (sender.ToString() == "ToolbarButton - btnExitEditRow")
            {
                // Returns to the edit toolbar with the row buttons off, since no row is selected
                // after leaving row edit.
                VisibleToolbar(false, false, true, false, false);
                UIUtil.EnableToolbarButtonByID(Toolbar3, "btnEditRow", false);
                UIUtil.EnableToolbarButtonByID(Toolbar3, "btnDeleteEdit", false);
                Session.Add("Event", "ShowAllByExit");
                JSUtil.SubmitForm(this, "parent.frames[\"frame_below\"].create_below");
            }
            else if (sender.ToString() == "ToolbarButton - btnSaveEditRow")
            {
                // The row buttons are disabled at once. The toolbar switch waits for
                // SaveEditRowSuccess from the below form.
                UIUtil.EnableToolbarButtonByID(Toolbar3, "btnEditRow", false);
                UIUtil.EnableToolbarButtonByID(Toolbar3, "btnDeleteEdit", false);
				
                Session.Add("Event", "strSaveEditRow");
                JSUtil.SubmitForm(this, "parent.frames[\"frame_below\"].create_below");
            }
        }

	private void Toolbar5_ButtonClick(object sender, System.EventArgs e)
        {
            if (sender.ToString() == "ToolbarButton - btnExitAddRow")
            {
                // Same as leaving row edit, but the below form is told ShowAllByExitAddRow.
                VisibleToolbar(false, false, true, false, false);
                UIUtil.EnableToolbarButtonByID(Toolbar3, "btnEditRow", false);
                UIUtil.EnableToolbarButtonByID(Toolbar3, "btnDeleteEdit", false);
                Session.Add("Event", "ShowAllByExitAddRow");
                JSUtil.SubmitForm(this, "parent.frames[\"frame_below\"].create_below");
            }
            else if (sender.ToString() == "ToolbarButton - btnSaveAddRow")
            {
                // The toolbar switch waits for SaveAddRowSuccess from the below form.
                UIUtil.EnableToolbarButtonByID(Toolbar3, "btnEditRow", false);
                UIUtil.EnableToolbarButtonByID(Toolbar3, "btnDeleteEdit", false);
				
                Session.Add("Event", "strSaveAddRow");
                JSUtil.SubmitForm(this, "parent.frames[\"frame_below\"].create_below");
            }
        }

        }
        
}
