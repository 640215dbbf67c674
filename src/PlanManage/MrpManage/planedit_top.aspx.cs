/*
 * Top-frame toolbar for the plan-edit screen. It reads the row selection from session state to
 * enable Edit and Delete, and turns each toolbar or radio-button action into session values plus a
 * client-side submit of the form in the lower frame. Every action writes "planedit_top_EventArgs"
 * (the command) and "planedit_Sign" (the chosen rdlSet text), then calls SubmitForm on
 * planedit_down in frame_down, so the lower frame gets both values on its next request. Toolbar1
 * is the normal bar, Toolbar2 replaces it during add and Toolbar3 during edit, and their save or
 * cancel buttons bring Toolbar1 back.
 */
namespace brametra.PlanManage.MrpManage
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	///		planedit_top 的摘要说明。
	/// </summary>
	public class planedit_top : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.RadioButtonList rdlSet;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar3;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar2;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
      

		private void Page_Load(object sender, System.EventArgs e)
		{
            // The stored selection is a string array, and its upper bound rather than its length
            // picks the toolbar state.
            string[] mrpPlaneditSelection=null;
            if( Session["mrpPlaneditSelection"]==null )
            {
                // With no selection stored, neither Edit nor Delete has a row to act on, so both
                // are disabled.
                UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",false);
                UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",false);
            }
            else
            {

                mrpPlaneditSelection=(string[])Session["mrpPlaneditSelection"];
                // An upper bound of 0 means exactly one element, so that row can be edited or
                // deleted. An upper bound above 0 means two or more, so only Delete stays enabled.
                // An empty array has upper bound -1, matches neither branch and leaves both
                // buttons as the markup set them.
                if( mrpPlaneditSelection.GetUpperBound(0)==0 )
                {
                    UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",true);
                    UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",true);                    
                }
                else if( mrpPlaneditSelection.GetUpperBound(0)>0 )
                {
                    UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",false);
                    UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",true);                    
                }
            }
            
            // PlaneditEvent=DeleteSelect is the URL that btnDelete passes to JSUtil.Confirm, so
            // this branch runs only after the user has confirmed the delete.
            if(Request.QueryString["PlaneditEvent"]!=null)
            {
                switch(Request.QueryString["PlaneditEvent"].ToString())
                {
                    case "DeleteSelect":
                        // Points this frame's form back at planedit_top.aspx, then hands the
                        // delete command and the current set choice to the lower frame through the
                        // session.
                        JSUtil.ExecuteBlock(this,"planedit_top.action=\"planedit_top.aspx\"");
                        Session.Add("planedit_top_EventArgs","DeleteSelect");
                        Session.Add("planedit_Sign",rdlSet.SelectedItem.Text.Trim());
                        JSUtil.SubmitForm(this,"top.frames['frame_down'].planedit_down"); 
                        break;
                    default:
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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
            Toolbar1.ButtonClick += new System.EventHandler(Toolbar1_ButtonClick);
            Toolbar2.ButtonClick += new System.EventHandler(Toolbar2_ButtonClick);
            Toolbar3.ButtonClick += new System.EventHandler(Toolbar3_ButtonClick);
            this.rdlSet.SelectedIndexChanged += new System.EventHandler(this.rdlSet_SelectedIndexChanged);
            this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

        #region 导航条事件
        private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
        {
                  
            // The clicked button is identified by the sender's ToString text, so each case must
            // match it exactly, for example "ToolbarButton - btnExit".
            switch(sender.ToString())
            {
                case "ToolbarButton - btnExit":
                    JSUtil.CloseWindow(this);
                    break;
                case "ToolbarButton - btnHelp":
                    // Help falls back in order: first the static planedit.htm under help, then a
                    // database help entry shown through CommonPage/Help.aspx, and last an alert
                    // with the text that hxaccess.Info(1400) returns.
                    if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\PlanManage\\MrpManage\\planedit.htm"))
                    {
                        JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/help/PlanManage/MrpManage/planedit.htm",250);
                    }
                    else if(DBUtil.IsHelpExists("PlanManage/MrpManage/planedit.aspx"))
                    {
                        JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=PlanManage/MrpManage/planedit.aspx",250);     
                    }
                    else
                    {
                        ZenberiaDataBase  hxaccess=new ZenberiaDataBase();
                        JSUtil.Alert(this,hxaccess.Info(1400));
                    }                        
                    break;
                case "ToolbarButton - btnDelete":
                    // Nothing is deleted here. The confirm dialog leads to a request carrying
                    // PlaneditEvent=DeleteSelect, which Page_Load handles.
                    JSUtil.Confirm(this,"您真的要删除选中的数据?",@"top.frames[""frame_top""].planedit_top","planedit_top.aspx?PlaneditEvent=DeleteSelect");
                    break;
                case "ToolbarButton - btnEdit":
                    // Swaps to the edit bar (Toolbar3), so only save and cancel are offered until
                    // edit mode ends.
                    Toolbar1.Visible=false;
                    Toolbar3.Visible=true;
                    Session.Add("planedit_top_EventArgs","planedit_StartEdit");
                    Session.Add("planedit_Sign",rdlSet.SelectedItem.Text.Trim());
                    JSUtil.SubmitForm(this,"top.frames['frame_down'].planedit_down");
                    break;
                case "ToolbarButton - btnAdd":
                    // Swaps to the add bar (Toolbar2). Its save or cancel handler restores
                    // Toolbar1.
                    Toolbar1.Visible=false;
                    Toolbar2.Visible=true;
                    Session.Add("planedit_top_EventArgs","planedit_StartAdd");
                    Session.Add("planedit_Sign",rdlSet.SelectedItem.Text.Trim());
                    JSUtil.SubmitForm(this,"top.frames['frame_down'].planedit_down");   
                    break;
                default:
                    break;
            }

        }
        #endregion




        private void rdlSet_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Change events fire after Page_Load, so the toolbar in this response still reflects
            // the old selection. Removing the stored selection makes later loads disable Edit and
            // Delete until a new selection is stored. Only planedit_Sign is rewritten here, so
            // planedit_top_EventArgs keeps its last stored command.
            Session.Remove("mrpPlaneditSelection");
            Session.Add("planedit_Sign",rdlSet.SelectedItem.Text.Trim());
            JSUtil.SubmitForm(this,"top.frames['frame_down'].planedit_down");             
        }

        private void Toolbar3_ButtonClick(object sender, System.EventArgs e)
        {
            switch(sender.ToString())
            {
                // Saving or cancelling an edit shows Toolbar1 again and sends planedit_SureEdit or
                // planedit_CancelEdit down with the set choice.
                case "ToolbarButton - btnSave":
                    Toolbar1.Visible=true;
                    Toolbar3.Visible=false;
                    Session.Add("planedit_top_EventArgs","planedit_SureEdit");
                    Session.Add("planedit_Sign",rdlSet.SelectedItem.Text.Trim());
                    JSUtil.SubmitForm(this,"top.frames['frame_down'].planedit_down");
                    break;
                case "ToolbarButton - btnCancel":
                    Toolbar1.Visible=true;
                    Toolbar3.Visible=false;
                    Session.Add("planedit_top_EventArgs","planedit_CancelEdit");
                    Session.Add("planedit_Sign",rdlSet.SelectedItem.Text.Trim());
                    JSUtil.SubmitForm(this,"top.frames['frame_down'].planedit_down");    
                    break;
                default:
                    break;
            }
        }

        private void Toolbar2_ButtonClick(object sender, System.EventArgs e)
        {
                   switch(sender.ToString())
            {
                // Add mode follows the same pattern with planedit_SureAdd or planedit_CancelAdd,
                // after which Toolbar1 is shown again.
                case "ToolbarButton - btnSaveAdd":
                    Toolbar1.Visible=true;
                    Toolbar2.Visible=false;    
                    Session.Add("planedit_top_EventArgs","planedit_SureAdd");
                    Session.Add("planedit_Sign",rdlSet.SelectedItem.Text.Trim());
                    JSUtil.SubmitForm(this,"top.frames['frame_down'].planedit_down");
                    break;
                case "ToolbarButton - btnCancelAdd":
                    Toolbar1.Visible=true;
                    Toolbar2.Visible=false;  
                    Session.Add("planedit_top_EventArgs","planedit_CancelAdd");
                    Session.Add("planedit_Sign",rdlSet.SelectedItem.Text.Trim());
                    JSUtil.SubmitForm(this,"top.frames['frame_down'].planedit_down");    
                    break;
                default:
                    break;
            }
        }
	}
}
