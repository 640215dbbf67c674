/*
 * Runs the toolbar frame that drives phasename_main through the session. Page_Load decides which
 * of add, edit and delete are enabled from Session["ClickTree"] and the comma-joined
 * Session["DataGridSelection"], sizes the dialog on the first request, and forwards a pending
 * Event by submitting the main frame's form. Toolbar1_ButtonClick opens dialogs, toggles search
 * and filter between their normal and show-all states, and stores Event values for phasename_main
 * to act on.
 */
namespace brametra.BaseInfo.ProductInfo
{
	using System;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;
	
	/// <summary>
	/// phasename_top 的摘要说明。
	/// </summary>
	public class phasename_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
        protected brametra.CustomControl.DialogDblMaxMin DialogDblMaxMin1;

        #region Web Form 设计器生成的代码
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
            Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
            this.Load += new System.EventHandler(this.Page_Load);
            this.ID = "phasename_top";
        }
        #endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
            // ClickTree is set by phasename_main when it reopens with a PhaseID in the session. It
            // enables add and is removed, so it applies to one request only.
            if(Session["ClickTree"]==null)
            {
                UIUtil.EnableToolbarButton(Toolbar1,"增加",false);
            }
            else if(Session["ClickTree"].ToString()=="true")
            {
                UIUtil.EnableToolbarButton(Toolbar1,"增加",true);
                UIUtil.EnableToolbarButton(Toolbar1,"修改",false);
                UIUtil.EnableToolbarButton(Toolbar1,"删除",false);
                Session.Remove("ClickTree");
            }

            if(Session["DataGridSelection"]==null)//开始是空
            {
                UIUtil.EnableToolbarButton(Toolbar1,"修改",false);
                UIUtil.EnableToolbarButton(Toolbar1,"删除",false);
            }
            else
            {
                // One key such as "A" gives upper bound 0 and enables both edit and delete; "A,B"
                // gives 1 and leaves only delete enabled.
                string[] arr_sDataGridSelection=Session["DataGridSelection"].ToString().Split(',');

                if(arr_sDataGridSelection.GetUpperBound(0)==0)
                {
                    UIUtil.EnableToolbarButton(Toolbar1,"修改",true);
                    UIUtil.EnableToolbarButton(Toolbar1,"删除",true);
                }
                else if(arr_sDataGridSelection.GetUpperBound(0)>0)
                {
                    UIUtil.EnableToolbarButton(Toolbar1,"修改",false);
                    UIUtil.EnableToolbarButton(Toolbar1,"删除",true);
                }
            }

			// This block runs after the state logic above, so a first request always ends with
			// add, edit and delete disabled. Buttons are enabled only on the postbacks that the
			// other frames trigger by submitting this form.
			if(!IsPostBack)
			{
				UIUtil.AdjustToolbar(Toolbar1,Session["uid"].ToString(),"50");
					
                UIUtil.EnableToolbarButton(Toolbar1,"增加",false);
                UIUtil.EnableToolbarButton(Toolbar1,"修改",false);
                UIUtil.EnableToolbarButton(Toolbar1,"删除",false);

                if(Session["nMenuNO"]!=null)
                {
                    // The dialog is maximized only when the setting splits into exactly three
                    // comma parts and the third is max in any letter case: "800,600,MAX" gives
                    // width 800 and height 600. A part that fails to parse leaves that size as it
                    // was.
                    string szMenuDlgInfo=DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString());
                    if(szMenuDlgInfo!=null)
                    {
                        string[] arrDlgSize=szMenuDlgInfo.Split(',');
                        if(arrDlgSize.GetUpperBound(0)==2 && arrDlgSize[2].ToLower()=="max")
                        {
                            DialogDblMaxMin1.IsDialogMax=true;
                            DialogDblMaxMin1.DialogLeft=-1;
                            DialogDblMaxMin1.DialogTop=-1;
                            try
                            {
                                DialogDblMaxMin1.DialogWidth=int.Parse(arrDlgSize[0]);
                            }
                            catch
                            {
                            }
                            try
                            {
                                DialogDblMaxMin1.DialogHeight=int.Parse(arrDlgSize[1]);
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
            // The delete confirmation reloads this page with ?Event=Delete. The value moves into
            // the session, and the form's action is pointed at the bare URL so later submits do
            // not carry the query again.
            if(Request.QueryString["Event"]!=null)
            {
                Session.Add("Event",Request.QueryString["Event"]);
                JSUtil.ExecuteBlock(this,"phasename_top.action=\"phasename_top.aspx\"");
            }
            if(Session["Event"]!=null)
            {
                switch(Session["Event"].ToString())
                {
                    // The main frame performs the delete and clears the event itself.
                    case "Delete":
                        JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].phasename_main");
                        return;
                    case "Search":
                        // After a search the button shows 全部 and its show-all image. PhaseID is
                        // emptied, so clicking the button again lists every row through ShowPart.
                        // The event is left for phasename_main, which runs the search and clears
                        // it. If the button is missing, the main frame is not submitted.
                        ToolbarButton tlbtn=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
                        if(tlbtn==null)
                            return;
                        tlbtn.Text="全部";
                        tlbtn.ImageUrl="../../images/all.png";
                        Session["PhaseID"]="";//全部查询
                        JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].phasename_main");
                        return;
                    case "Filter":
                        // Filter follows the same steps as Search.
                        ToolbarButton tlbtn2=UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
                        if(tlbtn2==null)
                            return;
                        tlbtn2.Text="全部";
                        tlbtn2.ImageUrl="../../images/all.png";
                        Session["PhaseID"]="";//全部查询
                        JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].phasename_main");
                        return;
                }
            }
        }

        private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
        {
            string[] arr_sDataGridSelection;
            ToolbarButton tlbtn;
            // Search and filter toggle on their button text. 搜索 or 筛选 opens the dialog; any other
            // text restores the normal label and image and sends ShowPhase, so the main frame
            // lists the current category again.
            if(sender.ToString()=="ToolbarButton - btnSearch")
            {
                tlbtn=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
                if(tlbtn.Text=="搜索")
                {
                    JSUtil.OpenDialog(this,"phasename_search_dialog.aspx",180,120,"phasename_top");
                    
                }
                else
                {
                    tlbtn.Text="搜索";
                    tlbtn.ImageUrl="../../images/search.png";
                    Session.Add("Event","ShowPhase");
                    JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].phasename_main");
                }
                return;
            }
            if(sender.ToString()=="ToolbarButton - btnFilter")
            {
                tlbtn=UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
                if(tlbtn.Text=="筛选")
                {
                    JSUtil.OpenDialog(this,"phasename_filter_dialog.aspx",360,240,"phasename_top");
                }
                else
                {
                    tlbtn.Text="筛选";
                    tlbtn.ImageUrl="../../images/filter.png";
                    Session.Add("Event","ShowPhase");
                    JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].phasename_main");
                }
                return;
            }
            // Exit removes PhaseID so the next open of phasename_main starts with "firstload",
            // then returns SubmitForm to the opener and closes.
            if(sender.ToString()=="ToolbarButton - btnExit")
			{
                //清除PhaseID
                Session.Remove("PhaseID");
				JSUtil.ExecuteStartup(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
				return;
			}
            if(sender.ToString()=="ToolbarButton - btnAdd")
            {
                JSUtil.OpenDialog(this,"phasename_add_dialog.aspx",245,165,"parent.frames[\"frame_main\"].phasename_main");
            }
            if(sender.ToString()=="ToolbarButton - btnEdit")
            {
                JSUtil.OpenDialog(this,"phasename_edit_dialog.aspx",245,165,"parent.frames[\"frame_main\"].phasename_main");
                
            }
            if(sender.ToString()=="ToolbarButton - btnDelete")
            {
                // Session["DataGridSelection"] must be set here; the delete button is only enabled
                // when it is. The keys are stored as an array in EventArg for DeletePhaseName, and
                // the confirmation text differs for one row or several.
                arr_sDataGridSelection=Session["DataGridSelection"].ToString().Split(',');
                Session.Add("EventArg",arr_sDataGridSelection);
                if(arr_sDataGridSelection.GetUpperBound(0)==0)
                {
                    JSUtil.Confirm(this,"您确认要删除这条记录吗？","parent.frames[\"frame_top\"].phasename_top","phasename_top.aspx?Event=Delete");
                }
                else
                {
                    JSUtil.Confirm(this,"您确认要批量删除记录吗？","parent.frames[\"frame_top\"].phasename_top","phasename_top.aspx?Event=Delete");		
                }
                return;
            }
            if(sender.ToString()=="ToolbarButton - btnHelp")
            {
                // Help is looked up first as a static file, then as a database help entry; if
                // neither exists, an alert shows the text that db.Info returns.
                string szFileName=Server.MapPath("\\brametra")+"\\help\\BaseInfo\\ProductInfo\\phasename.htm";
                if(System.IO.File.Exists(szFileName))
                {
                    JSUtil.OpenIEWindowRight(this,this.Request.ApplicationPath+"/help/BaseInfo/ProductInfo/phasename.htm",250);
                    return;
                }
                if(DBUtil.IsHelpExists("BaseInfo/ProductInfo/phasename.aspx"))
                {
                    JSUtil.OpenIEWindowRight(this,this.Request.ApplicationPath+"/CommonPage/help.aspx?FileName=BaseInfo/ProductInfo/phasename.aspx",250);
                    return;
                }
                ZenberiaDataBase db=new ZenberiaDataBase();
                JSUtil.Alert(this,db.Info(1400));
                return;
            }
            if(sender.ToString()=="ToolbarButton - btnOutput")
            {
                // Output and print are carried out by phasename_main, which reads the event on its
                // next postback and clears it.
                Session.Add("Event","Output");
                JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].phasename_main");
            }
            if(sender.ToString()=="ToolbarButton - btnPrint")
            {
                Session.Add("Event","Print");
                JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].phasename_main");
            }			
        }
	}
}
