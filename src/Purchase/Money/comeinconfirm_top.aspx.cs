/*
 * Server side of a toolbar frame in a receipt-confirmation frameset. Each toolbar click becomes
 * client script that checks or submits forms in the sibling frames frame_main1, frame_left and
 * frame_hidden, or opens a query dialog or help. Edit and Save first write Session "Event" (Edit,
 * SaveTable_1) and Give Up clears it, so the page posted in frame_main1 can tell which action
 * submitted it.
 */
namespace brametra.Purchase.Money
{
    using System;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;

    public class comeinconfirm_top : System.Web.UI.Page
    {
        protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

        private void Page_Load(object sender, System.EventArgs e)
        {
            // Routes the toolbar's move, enter and down mouse events to the client function
            // myMouse1, and mouse-out to myMouse2.
            this.Toolbar1.Attributes.Add("OnMouseMove", "myMouse1()");
            this.Toolbar1.Attributes.Add("OnMouseEnter", "myMouse1()");
            this.Toolbar1.Attributes.Add("OnMouseDown", "myMouse1()");
            this.Toolbar1.Attributes.Add("OnMouseOut", "myMouse2()");
        }

        #region Web 窗体设计器生成的代码

        protected override void OnInit(EventArgs e)
        {
            // InitializeComponent runs first so the Init handler it subscribes is already attached
            // when base.OnInit raises Init.
            this.InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Toolbar1.ButtonClick += new EventHandler(this.Toolbar1_ButtonClick);
            this.Load += new System.EventHandler(this.Page_Load);
            this.Init += new System.EventHandler(this.comeinconfirm_top_Init);
        }
        private void comeinconfirm_top_Init(object sender, System.EventArgs e)
        {
        }
        #endregion

        private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
        {
            // Buttons are told apart by the sender's string form, "ToolbarButton - " plus the
            // button ID, so renaming a button in the markup means changing these literals too.
            if (sender.ToString() == "ToolbarButton - btnExit")
            {
                JSUtil.CloseParent(this);
            }
            else if (sender.ToString() == "ToolbarButton - btnQuery")
            {
                JSUtil.OpenDialog(this, "../Order/comeinconfirm_query.aspx", 340, 240, "parent.frames[\"frame_left\"].comeinconfirm_left");
            }
            else if (sender.ToString() == "ToolbarButton - btnEdit")
            {
                // Session "Event" becomes "Edit" on the server before the client checks run, so it
                // stays set even if the script refuses. The script refuses, in this order, when
                // txtPayment is already enabled (already editing), when no acceptance number is
                // loaded, or when the left frame's myState is "CP" (already turned into payables).
                // Each refusal submits the hidden frame instead of the main form.
                Session.Add("Event","Edit");
                String strScript = "<script language=javascript>";																
				strScript +="if(parent.frames[\"frame_main1\"].comeinconfirm_main1.document.all.txtPayment.disabled==false)\n";
                strScript +="{  alert('已经在修改状态！');parent.frames[\"frame_hidden\"].comeinconfirm_hidden.submit();}\n";
                strScript +="else \n";
                strScript +="if(parent.frames[\"frame_main1\"].comeinconfirm_main1.document.all.txtCheck_AcceptNum.value==\"\")\n ";
                strScript +="{  alert('请选择一验收单进行修改！');parent.frames[\"frame_hidden\"].comeinconfirm_hidden.submit();}\n";
                strScript +="else \n";
                strScript +="if(parent.frames[\"frame_left\"].comeinconfirm_left.document.all.myState.value==\"CP\")\n ";
                strScript +="{  alert('本单据已转应付，不可修改或删除！');parent.frames[\"frame_hidden\"].comeinconfirm_hidden.submit();}\n";
                strScript +="else \n";
                strScript +=" { parent.frames[\"frame_main1\"].comeinconfirm_main1.action=\"comeinconfirm_main1.aspx\";\n ";				
                strScript +="   parent.frames[\"frame_main1\"].comeinconfirm_main1.submit();}\n";
                strScript +="</script>";
                RegisterStartupScript("edit1"+System.DateTime.Now.ToString(), strScript);
            }
            else if (sender.ToString() == "ToolbarButton - btnSave")
            {
                Session.Add("Event","SaveTable_1");
                String strScript = "<script language=javascript>";
                // Saving goes ahead only while txtPayment is enabled, that is after Edit has
                // unlocked the main form; otherwise the hidden frame is submitted and nothing is
                // posted.
                strScript +="if(parent.frames[\"frame_main1\"].comeinconfirm_main1.document.all.txtPayment.disabled==true)\n ";
                strScript +=" { alert('请在修改的时候进行保存！');parent.frames[\"frame_hidden\"].comeinconfirm_hidden.submit();}\n";
                strScript +="else \n";
                strScript +="{parent.frames[\"frame_main1\"].comeinconfirm_main1.action=\"comeinconfirm_main1.aspx\"; parent.frames[\"frame_main1\"].comeinconfirm_main1.submit();}\n";
                strScript +="</script>";
                RegisterStartupScript("save1"+System.DateTime.Now.ToString(), strScript);
            }
            else if (sender.ToString() == "ToolbarButton - btnGiveUp")
            {
                // Clears the pending action and sets shownoneinmain1 before frame_main1 is
                // reposted to the plain comeinconfirm_main1.aspx address.
                Session["Event"] = null;
                Session.Add("shownoneinmain1","true");
                String lefttemp;
                lefttemp="parent.frames[\"frame_main1\"].comeinconfirm_main1.action=\"comeinconfirm_main1.aspx\";";
                JSUtil.ExecuteStartup(this,lefttemp);
                JSUtil.SubmitForm(this,"parent.frames[\"frame_main1\"].comeinconfirm_main1");
            }
            else if (sender.ToString() == "ToolbarButton - btnHelp")
            {
                // Help falls back in three steps: a static page under the application's help
                // folder, then a help entry known to the database shown through Help.aspx, then an
                // alert with message 1400 from ZenberiaDataBase.
                if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+ "\\help\\Purchase\\Money\\comeinconfirm.htm")) 
                {
                    JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/help/Purchase/Money/comeinconfirm.htm", 250);
                }
                else if(DBUtil.IsHelpExists("Purchase/Money/comeinconfirm.aspx") == true)
                {
                    JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=" + "Purchase/Order/comeinconfirm.aspx", 250);
                }
                else
                {
                    ZenberiaDataBase objHelp = new ZenberiaDataBase();
                    JSUtil.Alert(this, objHelp.Info(1400));
                }
            }
        }

    }

}
