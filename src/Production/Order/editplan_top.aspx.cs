/*
 * Serves as the toolbar frame for plan editing and steers the other frames through session values.
 * After a postback that finds Session["ChoosedItem"] set, it copies that value into ViewState,
 * points frame_main at the matching editing page and submits the editplan_left form in frame_left.
 * The Edit, Save and Quit buttons each store their name in Session["Event"] and then submit the
 * form of whichever main page the stored choice names, so that page can act on the event during
 * its own postback. Save and Quit are enabled by Edit and disabled again by Quit.
 */
namespace brametra.Production.Order
{
	using System;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
    using Microsoft.Web.UI.WebControls;

	public class editplan_top : System.Web.UI.Page
	{
        protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		/// <summary>
		/// On the first request it clears any choice left in the session and disables the three
		/// edit buttons, so nothing can be edited before a display mode is chosen.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
            if(!IsPostBack)
            {
                Session.Remove("arrPara");
                Session.Remove("ChoosedItem");
                UIUtil.EnableToolbarButtonByID(Toolbar1,"btnSave",false);
                UIUtil.EnableToolbarButtonByID(Toolbar1,"btnQuit",false);
                UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",false);
            }
            else
            {
                // While the session entry stays set, every postback takes this branch, including
                // those raised by toolbar clicks.
                if(Session["ChoosedItem"]!=null)//在选择后，
                {
                    // The click handlers read the choice from ViewState, not from the session, to
                    // decide which main-frame form to submit.
                    ViewState.Add("ChoosedItem",Session["ChoosedItem"].ToString());
                    // The three tests are independent. A value that matches none of them leaves
                    // frame_main where it is and only submits the left frame. For example,
                    // "按照—销售订单" loads editplan_saleorder.aspx.
                    if(Session["ChoosedItem"].ToString()=="按照—规划员")
                    {
                        JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main\"].location=\"editplan_planmen.aspx\"");

                    }
                    if(Session["ChoosedItem"].ToString()=="按照—销售订单")
                    {
                        JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main\"].location=\"editplan_saleorder.aspx\"");
                    }
                    if(Session["ChoosedItem"].ToString()=="按照—物料")
                    {
                        JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main\"].location=\"editplan_stuffclassify.aspx\"");
                    }
                    // Runs for any chosen value, so the left frame always posts back after a
                    // choice.
                    JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].editplan_left");
                }
                else
                {
                    // The flag is consumed here and removed together with left_submit, so this
                    // reset happens once per flag.
                    if(Session["backbuttonflage"]!=null)
                    {
                        Session.Remove("left_submit");
                        Session.Remove("backbuttonflage");
                        UIUtil.EnableToolbarButtonByID(Toolbar1,"btnSave",false);
                        UIUtil.EnableToolbarButtonByID(Toolbar1,"btnQuit",false);
                        UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",false);
                    }
                    else
                    {
                        // Removing the flag right after use means Edit is re-enabled only on the
                        // one postback that follows the flag being set. In this page, only this
                        // branch enables Edit.
                        if(Session["DataGridSelection_editplan_top"]==null)
                        {
                            UIUtil.EnableToolbarButtonByID(Toolbar1,"btnSave",false);
                            UIUtil.EnableToolbarButtonByID(Toolbar1,"btnQuit",false);
                            UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",false);
                        }
                        else//在退出订单编辑后，顶端菜单转到初始状态。
                        {
                            UIUtil.EnableToolbarButtonByID(Toolbar1,"btnSave",false);
                            UIUtil.EnableToolbarButtonByID(Toolbar1,"btnQuit",false);
                            UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",true);
                            Session.Remove("DataGridSelection_editplan_top");
                        }
                    }
                }
            }
		}
		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
            this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
            this.Load += new System.EventHandler(this.Page_Load);
		}
        #endregion

        #region Toolbar单击事件
        private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
        {

            // Buttons are recognised by their ToString text "ToolbarButton - <id>", so renaming a
            // button ID also means changing these strings.
            if(sender.ToString()=="ToolbarButton - btnExit")
            {
                // Clearing these keys keeps the next visit from inheriting a display choice or a
                // pending event.
                Session.Remove("arrPara");
                Session.Remove("ChoosedItem");
                Session.Remove("Event");
                JSUtil.CloseParent(this);
            }
            //编辑物料时脚本处理
            else if(sender.ToString()=="ToolbarButton - btnEdit")
            {
                // Edit swaps the buttons so that only Save and Quit are usable, then records the
                // event that the main page reads when its form is submitted below.
                UIUtil.EnableToolbarButtonByID(Toolbar1,"btnSave",true);
                UIUtil.EnableToolbarButtonByID(Toolbar1,"btnQuit",true);
                UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",false);
                Session.Remove("Event");
                Session.Add("Event","Edit");
                // If no choice has been stored yet, the cast yields null and matches nothing. The
                // buttons and Session["Event"] still change, but no form is submitted.
                if((String)ViewState["ChoosedItem"]=="按照—规划员")
                {
                    JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].editplan_planmen");
                }
                if((String)ViewState["ChoosedItem"]=="按照—销售订单")
                {
                    JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].editplan_saleorder");
                }
                if((String)ViewState["ChoosedItem"]=="按照—物料")
                {
                    JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].editplan_stuffclassify");
                }
            }
            //保存物料时脚本处理
            else if(sender.ToString()=="ToolbarButton - btnSave")
            {
                // Save leaves Save and Quit usable (Page_Load has disabled them on this postback),
                // so editing can go on after a save or after a refused value.
                UIUtil.EnableToolbarButtonByID(Toolbar1,"btnSave",true);
                UIUtil.EnableToolbarButtonByID(Toolbar1,"btnQuit",true);
                Session.Remove("Event");
                // The main page sees "Save" on the postback triggered below. The same three-way
                // dispatch as Edit picks which form that is.
                Session.Add("Event","Save");
                if((String)ViewState["ChoosedItem"]=="按照—规划员")
                {
                    JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].editplan_planmen");
                }
                if((String)ViewState["ChoosedItem"]=="按照—销售订单")
                {
                    JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].editplan_saleorder");
                }
                if((String)ViewState["ChoosedItem"]=="按照—物料")
                {
                    JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].editplan_stuffclassify");
                }
            }
            //撤消物料编辑时脚本处理
            else if(sender.ToString()=="ToolbarButton - btnQuit")
            {
                // Quit disables Edit too, so editing can only resume after Page_Load's
                // DataGridSelection_editplan_top branch runs.
                UIUtil.EnableToolbarButtonByID(Toolbar1,"btnSave",false);
                UIUtil.EnableToolbarButtonByID(Toolbar1,"btnQuit",false);
                UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",false);
                Session.Remove("Event");
                Session.Add("Event","Quit");
                if((String)ViewState["ChoosedItem"]=="按照—规划员")
                {
                    JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].editplan_planmen");
                }
                if((String)ViewState["ChoosedItem"]=="按照—销售订单")
                {
                    JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].editplan_saleorder");
                }
                if((String)ViewState["ChoosedItem"]=="按照—物料")
                {
                    JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].editplan_stuffclassify");
                }
            }
            //单击 选择显示方式 时
            else if(sender.ToString()=="ToolbarButton - btnChoose")
            {
                // The buttons are disabled while a new display mode is being picked, because the
                // current choice may be about to change.
                UIUtil.EnableToolbarButtonByID(Toolbar1,"btnSave",false);
                UIUtil.EnableToolbarButtonByID(Toolbar1,"btnQuit",false);
                UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",false);
                string script="";
                // The script runs in the browser. It opens the mode dialog modally and, only if
                // the dialog returns "SubmitForm", posts this page's form editplan_top so that
                // Page_Load can act on the choice.
                script = script+"\tretValue=window.showModalDialog(\"../Plan/chooseplanfashion_dialog.aspx\",null,\"dialogWidth:360px;dialogHeight:275px;"+
                                "help:no;unadorned:yes;resizable:no;status:no;edge:raised;center:yes\");\n";
                script = script+"\tif (retValue!=null)\n";
                script = script+"\t{\n";
                script = script+"\t\tif (retValue==\"SubmitForm\")\n";
                script = script+"\t\t\teditplan_top.submit();\n";
                script = script+"\t}\n";
                JSUtil.ExecuteBlock(this,script);
            }
            else if(sender.ToString()=="ToolbarButton - btnHelp")
            {
                // LocalhelpPath is only tested for existence on disk; the browser opens
                // WebhelpPath, the URL of the same file.
                string LocalhelpPath =Server.MapPath(Request.ApplicationPath)+"\\help\\Production\\Order\\editplan.htm";
                string WebhelpPath=Request.ApplicationPath+"/help/Production/Order/editplan.htm";
                string systemhelppath="Production/Order/editplan.aspx";

                if(System.IO.File.Exists(LocalhelpPath))
                    JSUtil.OpenIEWindowRight(this,WebhelpPath,250) ;
                else
                {
                    // If there is no static help file, help is looked up through DBUtil and shown
                    // via CommonPage/Help.aspx; otherwise a stored message is shown as an alert.
                    if(DBUtil.IsHelpExists(systemhelppath))
                        JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName="+systemhelppath,250);
                    else
                        JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
                }
            }
        }
        #endregion

	}
}
