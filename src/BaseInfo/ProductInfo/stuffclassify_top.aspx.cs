/*
 * Runs the toolbar frame for the 材料分类 list and talks to the main frame only through session keys.
 * On each load it enables Edit and Delete and swaps Add and Copy according to how many rows
 * DataGridSelection holds. Toolbar clicks either open dialogs or set Event and resubmit the main
 * frame, which performs the action. Delete is a two-step round trip: the click stores the selected
 * keys in EventArg and asks for confirmation, and the confirmed request returns with
 * ?Event=Delete. That request deletes the rows here and then sends the main frame Event ShowAll.
 */
namespace brametra.BaseInfo.ProductInfo
{
    using System;
    using System.Web;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using Microsoft.Web.UI.WebControls;
    using System.Data.SqlClient;
    using System.Configuration;
    using System.IO;

    /// <summary>
    ///		stuffclassify_top 的摘要说明。
    /// </summary>
    public class stuffclassify_top : System.Web.UI.Page
    {
        /// <summary>
        /// Supplies the message texts, looked up by number, shown in the delete confirmation.
        /// </summary>
        protected ZenberiaDataBase hexiedb = new ZenberiaDataBase();
        protected Toolbar Toolbar1;
        protected CustomControl.DialogDblMaxMin DialogDblMaxMin1;
        private System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

        /// <summary>
        /// 删除数据库中的记录
        /// </summary>
        /// <param name="KeyWords"></param>
        private void Delete(string[] KeyWords)
        {
            // One command is reused for every key; clearing the parameters each time keeps exactly
            // one @KeyWord. A failure alerts for that key, and the loop goes on with the remaining
            // keys.
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = sqlConnection1;
            sqlConnection1.Open();//打开数据库连接
            for (int i = 0; i <= KeyWords.GetUpperBound(0); i++ )
            {
                cmd.CommandText = "delete from 物料档案_材料分类 where 材料=@KeyWord";
                cmd.Parameters.Clear();
                cmd.Parameters.Add(new SqlParameter("@KeyWord", KeyWords[i]));
                try
                {
                    cmd.ExecuteNonQuery();
                    // A log entry is written for each row deleted without error.
                    DBUtil.WriteLog(Session["uid"].ToString(), Request.UserHostAddress, 48, null, "删除材料分类成功！");
                }
                catch (System.Exception ss)
                {
                    JSUtil.Alert(this, "删除材料分类" + KeyWords[i] + "出错！" + ss.Message );
                }
            }
            sqlConnection1.Close();//关闭数据库连接

        }
                

        private void Page_Load(object sender, System.EventArgs e)
        {
			if ( Session["uid"] == null || Session["uid"].ToString ()=="" )
			{
				Response.Redirect (Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End (); 
			}
            
            if (!IsPostBack)
            {
                //根据系统用户权限调整工具条权限
                UIUtil.AdjustToolbar(Toolbar1,Session["uid"].ToString (),"48");
                //清空全局变量
                Session["DataGridSelection"] = null;
                //设置是否最大化
                if (Session["nMenuNO"] != null)
                {
                    // The menu's dialog size is a comma string; only a three-part value whose
                    // third part is "max" (any case) maximises the dialog. For example,
                    // "800,600,max" gives width 800, height 600 and left and top -1.
                    string strTmp = DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString());
                    if (strTmp != null)
                    {
                        string[] strMaxDlgSize = strTmp.Split(',');
                        if (strMaxDlgSize.GetUpperBound(0) == 2)//是否最大化
                        {
                            if (strMaxDlgSize[2].ToLower() == "max")
                            {
                                DialogDblMaxMin1.IsDialogMax  = true;
                                DialogDblMaxMin1.DialogLeft = -1;
                                DialogDblMaxMin1.DialogTop = -1;
                                //设置大小
                                try
                                {
                                    // A non-numeric width or height is ignored by the empty catch,
                                    // and the control keeps its existing size.
                                    DialogDblMaxMin1.DialogWidth = int.Parse (strMaxDlgSize[0]);
                                }
                                catch{}
                                try
                                {
                                    DialogDblMaxMin1.DialogHeight = int.Parse (strMaxDlgSize[1]);
                                }
                                catch{}
                            }
                        }
                    }
                }
            }
            //根据所选数据调整程序按钮
            switch (Session["DataGridSelection"] == null)
            {
                // With no selection, Edit and Delete are disabled, and a Copy button is renamed
                // back to Add with the add icon.
                case true:  //无数据时
                    UIUtil.EnableToolbarButtonByID(Toolbar1, "btnEdit", false);
                    UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", false);
                    UIUtil.ChangeToolbarButtonText(Toolbar1, "复制", "增加");
                    UIUtil.ChangeToolbarButtonImage(Toolbar1,"增加","..\\..\\images\\add.png");
                    break;
                case false:   //有数据时
                    // The number of selected rows is taken from the comma list: "A" gives upper
                    // bound 0 (one row), and "A,B" gives 1 (several rows).
                    string[] sa = Session["DataGridSelection"].ToString ().Split(',');
                    //选中一行数据时
                    if (sa.GetUpperBound(0) == 0)
                    {
                        // Exactly one row: Edit and Delete are enabled, and Add becomes Copy with
                        // the copy icon.
                        UIUtil.EnableToolbarButtonByID(Toolbar1, "btnEdit", true);
                        UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", true);
                        UIUtil.ChangeToolbarButtonText(Toolbar1, "增加", "复制");
                        UIUtil.ChangeToolbarButtonImage(Toolbar1, "复制", "..\\..\\images\\copy.png");
                    }
                    //选中多行数据时
                    else
                        if (sa.GetUpperBound(0) > 0)
                        {
                            // Several rows: Edit is disabled while Delete stays enabled, and Copy
                            // returns to Add.
                            UIUtil.EnableToolbarButtonByID(Toolbar1, "btnEdit", false);
                            UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", true);
                            UIUtil.ChangeToolbarButtonText(Toolbar1, "复制", "增加");
                            UIUtil.ChangeToolbarButtonImage(Toolbar1, "增加", "..\\..\\images\\add.png");
                        }
                    break;
            }
            //根据地址参数设置事件
            if (Request.QueryString["Event"] != null)
            {
                // An Event in the query string, such as the Delete sent back by the confirmation,
                // is moved into the session for the switch below. The form action is reset to the
                // bare page, so later posts do not carry the parameter again.
                Session.Add("Event", Request.QueryString["Event"]);
                JSUtil.ExecuteBlock(this, "stuffclassify_top.action=\"stuffclassify_top.aspx\"");
            }
            //根据事件名称设置toolbar
                if (Session["Event"] != null)
                {
                    ToolbarButton tlbtn;
                    switch (Session["Event"].ToString())
                    {
                        // Search and Filter relabel their button to 全部 and resubmit the main
                        // frame, which runs the query and clears Event itself.
                        case "Search":
                            //修改Toolbar1中的Search按钮内容
                            tlbtn = UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
                            // If the button is not on the toolbar, the rest of Page_Load is
                            // skipped and the main frame is not submitted.
                            if (tlbtn == null) { return; }
                            ((ToolbarLabel)tlbtn).Text = "全部";
                            ((ToolbarLabel)tlbtn).ImageUrl = "../../images/all.png";
                            JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].stuffclassify_main");
                            break;
                        case "Filter":
                            //修改Toolbar1中的Filter按钮内容
                            tlbtn = UIUtil.GetToolbarButtonByID(Toolbar1, "btnFilter");
                            if (tlbtn == null) { return; }
                            ((ToolbarLabel)tlbtn).Text = "全部";
                            ((ToolbarLabel)tlbtn).ImageUrl = "../../images/all.png";
                            JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].stuffclassify_main");
                            break;
                        case "Delete":
                            // EventArg holds the string array of keys stored by the Delete click.
                            // Event is then replaced with ShowAll, so the resubmitted main frame
                            // reloads the full list.
                            Delete((string[]) Session["EventArg"]);
                            //显示所有记录
                            Session["Event"] = "ShowAll";
                            JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].stuffclassify_main");
                            break;
                        default :
                            break;
                    }
                }
 

        }

        #region Web 窗体设计器生成的代码

        protected override void OnInit(EventArgs e)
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
            this.ID = "stuffclassify_top";
            this.Load += new System.EventHandler(this.Page_Load);

        }

        #endregion

        /// <summary>
        /// Each button is recognised by the sender's text, "ToolbarButton - " followed by its ID;
        /// each branch returns, so only one action runs per click.
        /// </summary>
        private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
        {
            //退出操作
            if (sender.ToString() == "ToolbarButton - btnExit")
            {
                JSUtil.CloseWindow(this);
                return;
            }
            //搜索操作,搜索字段在标题中保存，方便修改
            if (sender.ToString() == "ToolbarButton - btnSearch")
            {
                ToolbarButton tlbtn = UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
                // The button's label holds the state. 搜索 means no search is active, so the dialog
                // opens; any other label means a search is shown, so the click restores the label
                // and shows all rows.
                if (((ToolbarLabel)tlbtn).Text == "搜索")
                {
                    // The dialog is given this frame's form name as its target.
                    JSUtil.OpenDialog(this, "../UserManage/sys_user_search_dialog.aspx", 180, 120, "stuffclassify_top");
                }
                else
                {
                    //恢复搜索按钮的状态为ShowAll,并执行ShowAll操作
                    ((ToolbarLabel)tlbtn).Text = "搜索";
                    ((ToolbarLabel)tlbtn).ImageUrl = "../../images/search.png";
                    Session.Add("Event", "ShowAll");
                    JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].stuffclassify_main");
                }
                return;
            }
            //筛选操作
            if (sender.ToString() == "ToolbarButton - btnFilter")
            {
                ToolbarButton tlbtn = UIUtil.GetToolbarButtonByID(Toolbar1, "btnFilter");
                if (((ToolbarLabel)tlbtn).Text == "筛选")
                {
                    // The same label toggle as Search, using 筛选 and this list's own filter dialog.
                    JSUtil.OpenDialog(this, "stuffclassify_filter_dialog.aspx", 350, 250, "stuffclassify_top");
                }
                else
                {
                    //恢复筛选按钮的状态为ShowAll,并执行ShowAll操作
                    ((ToolbarLabel)tlbtn).Text = "筛选";
                    ((ToolbarLabel)tlbtn).ImageUrl = "../../images/filter.png";
                    Session.Add("Event", "ShowAll");
                    JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].stuffclassify_main");
                }
                return;
            }
            //工具条新增操作
            if (sender.ToString() == "ToolbarButton - btnAdd")
            {
                // The add and edit dialogs target the main frame's form rather than this one.
                JSUtil.OpenDialog(this, "stuffclassify_add_dialog.aspx", 240, 180, "parent.frames[\"frame_main\"].stuffclassify_main");
                return;
            }

            //工具条编辑操作
            if (sender.ToString() == "ToolbarButton - btnEdit")
            {
                JSUtil.OpenDialog(this, "stuffclassify_edit_dialog.aspx", 240, 180, "parent.frames[\"frame_main\"].stuffclassify_main");
                return;
            }
            //工具条删除操作
            if (sender.ToString() == "ToolbarButton - btnDelete")
            {
                // The selection is split into a key array and stored in EventArg before
                // confirming. This branch is reached only when a selection exists, since Delete is
                // disabled otherwise.
                string[] sa = Session["DataGridSelection"].ToString().Split(',');
                Session.Add("EventArg", sa);
                if (sa.GetUpperBound(0) == 0)
                {
                    // One message number is used for a single row and another for several; both
                    // confirm by loading this page with ?Event=Delete.
                    JSUtil.Confirm(this, hexiedb.Info(1179),
                        "parent.frames[\"frame_top\"].stuffclassify_top",
                        "stuffclassify_top.aspx?Event=Delete");
                }
                else
                {
                    JSUtil.Confirm(this, hexiedb.Info(1180),
                        "parent.frames[\"frame_top\"].stuffclassify_top",
                        "stuffclassify_top.aspx?Event=Delete");
                }
                return ;
            }
            //工具条设置操作
            if (sender.ToString() == "ToolbarButton - btnSetup")
            {
                JSUtil.OpenDialog(this, "../UserManage/sys_user_setup_dialog.aspx", 360, 250, "parent.frames[\"frame_main\"].stuffclassify_main");
                return;
            }
            //导出操作
            if (sender.ToString() == "ToolbarButton - btnOutput")
            {
                // Output and Print only set Event and resubmit the main frame, which builds the
                // export or print script.
                Session.Add("Event", "Output");
                JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].stuffclassify_main");
                return;
            }
            //打印操作
            if (sender.ToString() == "ToolbarButton - btnPrint")
            {
                Session.Add("Event", "Print");
                JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].stuffclassify_main");
                return;
            }
            //按功能模块分文件夹来查找帮助
            if (sender.ToString() == "ToolbarButton - btnHelp")
            {
                // Help is looked up in order: a static htm file on disk, then a help page
                // registered in the database, and otherwise message 1400 is shown.
                if (File.Exists(Server.MapPath ("\\brametra") +"\\help\\BaseInfo\\ProductInfo\\stuffclassify.htm" ))
                {
                    JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/help/BaseInfo/ProductInfo/stuffclassify.htm", 250);
                }
                else
                {
                    if (DBUtil.IsHelpExists("BaseInfo/ProductInfo/stuffclassify.aspx") )
                    {
                        JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/CommonPage/help.aspx?FileName=BaseInfo/ProductInfo/stuffclassify.aspx", 250);
                    }
                    else
                    {
                        JSUtil.Alert(this, new ZenberiaDataBase().Info(1400));
                    }
                }
                return;
            }

        }

    }
}
