/*
 * Serves the top frame of a bill-of-materials query: it collects a material number, a depth, a
 * child or parent direction and optional stock, control, buy, category and commodity-code filters,
 * then works out the structure links and hands them to the main frame through Session. A query
 * spans two requests. The Query click validates input, builds the filter flag, checks for matrix
 * or preconfigured items, stores its state in ViewState with a QueryBom marker and resubmits. The
 * next Page_Load finds the marker, restores that state and runs QueryBom. QueryBom loads materials
 * and structure rows into memory, walks them recursively, trims the result by the filters, stores
 * it as strShowBomID and sends frame_main to bomquery_main.aspx. Other buttons and dialog results
 * travel through Session keys such as Event, Show, BomID, thingNumber and MatterNumber.
 */
namespace brametra.ProductData.BillOfMaterials
{
    using brametra.CustomControl;
    using Microsoft.Web.UI.WebControls;
    using System;
    using System.Collections;
    using System.Data;
    using System.Data.SqlClient;
    using System.IO;
    using System.Web;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    public class bombomquery_top : Page
    {
        protected Toolbar Toolbar1;
        /// <summary>
        /// The one connection every query here uses. Each method calls Close before Open, so a
        /// connection left open by an earlier step does not make Open throw, and it closes the
        /// connection again once reading is done.
        /// </summary>
        protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
        /// <summary>
        /// The adapter and command are shared by InitData, UpdateQueryResult, GetLowCode,
        /// IsParentBom and Show. Each caller resets CommandText and, where it needs to, Parameters.
        /// </summary>
        protected System.Data.SqlClient.SqlDataAdapter sqlAdapter = new System.Data.SqlClient.SqlDataAdapter();
        protected System.Data.SqlClient.SqlCommand sqlSelectCmd = new System.Data.SqlClient.SqlCommand();
        protected Label Label1;
        protected TextBox TextBox1;
        protected Label Label4;
        protected TextBox TextBox3;
        protected RadioButton RadioButton1;
        protected RadioButton RadioButton2;
        protected Label Label5;
        protected DialogDblMaxMin DialogDblMaxMin1;
        protected Label Label2;
        protected Label Label3;
        protected Label Label7;
        protected DropDownList ddlStock;
        protected DropDownList ddlControl;
        protected DropDownList ddlBuy;
        protected Label lblFlag;
        protected Label Label6;
        protected Label Label8;
        protected Label Label9;
        protected Label Label10;
        protected Label Label11;
        protected Label Label12;
        protected TextBox TextBox8;
        protected TextBox txtBomName;
        protected TextBox txtBomNumber;
        protected TextBox txtBomSpec;
        protected TextBox txtStock;
        protected TextBox txtControl;
        protected TextBox txtBuy;
        /// <summary>
        /// After InitData this holds every material number with its low-level code, and hashList
        /// indexes its rows. UpdateQueryResult later replaces it with just the filtered material
        /// numbers, once the traversal no longer needs the codes.
        /// </summary>
        protected System.Data.DataTable tblBomNew = new DataTable();
        /// <summary>
        /// Structure rows as parent, child and product configuration. Every traversal filters this
        /// table in memory with Select instead of querying the database per node.
        /// </summary>
        protected System.Data.DataTable tblProduct = new DataTable();
        /// <summary>
        /// The item being queried. Page fields last for one request only, so this value crosses the
        /// resubmit in ViewState.
        /// </summary>
        protected string strQueryID = null;
        /// <summary>
        /// Traversal output: a comma list of pairs, with "X,*," marking an item where the walk ends
        /// (a leaf going down, a top item going up).
        /// </summary>
        protected string strShowBom = null;
        /// <summary>
        /// -1 means no depth limit (TextBox3 empty or "ALL"); otherwise a value from 0 to 100
        /// accepted by Inspect.
        /// </summary>
        protected int iDepth = -1;
        /// <summary>
        /// bParent and bChild record the direction chosen on the current Query click; the next
        /// request reads the direction from Session["QueryItem"] instead.
        /// </summary>
        protected bool bParent = false;
        protected bool bChild = false;
        /// <summary>
        /// Set by QueryBom when a traversal throws; the structure-nesting alert is then shown
        /// instead of results.
        /// </summary>
        protected bool bF = false;
        /// <summary>
        /// Non-null exactly when at least one filter is chosen. Outside FilterBomID its text is
        /// only tested against null; the real filter SQL comes from BuildFilterCondition.
        /// </summary>
        protected string strUpdate = null;
        /// <summary>
        /// Maps a trimmed material number to its row index in tblBomNew, for get_LowCode.
        /// </summary>
        protected Hashtable hashList = new Hashtable();
        /// <summary>
        /// Material numbers that pass the filters, filled by UpdateQueryResult and tested by
        /// VerdictID.
        /// </summary>
        protected Hashtable hashUpdate = new Hashtable();
        /// <summary>
        /// Numbers on the current recursion path: each is added before descending and removed
        /// afterwards, so siblings reached through other branches are not mistaken for loops.
        /// </summary>
        private Hashtable hashPath = new Hashtable();
        /// <summary>
        /// Comma list of chosen product options. When it is non-null, QueryBom uses the
        /// ByChooseItem walks, which skip links configured for other options.
        /// </summary>
        protected string strProductItem = null;
        protected Label Label13;
        protected TextBox txtLowCode;
        protected Label Label14;
        protected Label Label15;
        protected TextBox txtBomType;
        protected TextBox txtShangCode;

        protected override void OnInit(EventArgs e)
        {
            // Handlers are wired before base.OnInit, so Page_Load is attached before the Load
            // event is raised.
            this.InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Toolbar1.ButtonClick += new EventHandler(this.Toolbar1_ButtonClick);
            this.ID = "bomquery_top";
            base.Load += new EventHandler(this.Page_Load);
        }

        /// <summary>
        /// Built as a chain of early exits. Each Session or ViewState key handled here is removed
        /// once read, so it acts on one request only. A hit on BomID, thingNumber, MatterNumber or
        /// QueryBom returns before the first-load setup and the Event handling below.
        /// </summary>
        private void Page_Load(object sender, EventArgs e)
        {
            if (((this.Session["uid"] == null) || (this.Session["uid"].ToString() == "")))
            {
                // Response.End stops the request so nothing below runs for a user who is not
                // logged in.
                base.Response.Redirect(string.Concat(base.Request.ApplicationPath + "/PleaseLogin.aspx"));
                base.Response.End();
            }
            if ((this.Session["BomID"] != null))
            {
                // A material number put in Session for this frame is copied into the query box and
                // focused. The request ends here, skipping the rest of the load.
                this.TextBox1.Text = this.Session["BomID"].ToString();
                this.Session.Remove("BomID");
                JSUtil.ExecuteStartup(this, "window.document.all.TextBox1.focus();");
                return;
            }
            if ((this.Session["thingNumber"] != null))
            {
                // Category and commodity-code values arrive the same way and fill their filter
                // boxes; the tooltip shows the full text when the box is too narrow.
                this.txtBomType.Text = this.Session["thingNumber"].ToString();
                this.Session.Remove("thingNumber");
                return;
            }
            if ((this.Session["MatterNumber"] != null))
            {
                this.txtShangCode.Text = this.Session["MatterNumber"].ToString();
                this.txtShangCode.ToolTip = this.txtShangCode.Text.ToString();
                this.Session.Remove("MatterNumber");
                return;
            }
            if ((this.Session["Show"] != null))
            {
                // Turns the result buttons back on; they are disabled on first load and stay off
                // until a result exists. The wait message set by the Query click is cleared as
                // well.
                UIUtil.EnableToolbarButtonByID(this.Toolbar1, "btnSearch", true);
                UIUtil.EnableToolbarButtonByID(this.Toolbar1, "btnFilter", true);
                UIUtil.EnableToolbarButtonByID(this.Toolbar1, "btnSetup", true);
                UIUtil.EnableToolbarButtonByID(this.Toolbar1, "btnPrint", true);
                UIUtil.EnableToolbarButtonByID(this.Toolbar1, "btnOutput", true);
                this.lblFlag.Text = "";
                this.Session.Remove("Show");
            }
            // Second half of a query. The state saved in ViewState by the Query click is moved
            // back into fields, and each key is removed so the page rendered now does not carry it
            // forward.
            if ((this.ViewState["QueryBom"] != null))
            {
                if ((this.Session["strProductItem"] != null))
                {
                    // A value in Session wins over the ViewState one that InspectBomID stores for
                    // a preconfigured item.
                    this.strProductItem = this.Session["strProductItem"].ToString().Trim();
                    this.Session.Remove("strProductItem");
                }
                else
                    if ((this.ViewState["strProductItem"] != null))
                    {
                        this.strProductItem = this.ViewState["strProductItem"].ToString().Trim();
                        this.ViewState.Remove("strProductItem");
                    }
                if ((this.ViewState["strQueryID"] != null))
                {
                    this.strQueryID = this.ViewState["strQueryID"].ToString();
                    this.ViewState.Remove("strQueryID");
                }
                if ((this.ViewState["iDepth"] != null))
                {
                    this.iDepth = ((int)(this.ViewState["iDepth"]));
                    this.ViewState.Remove("iDepth");
                }
                if ((this.ViewState["strUpdate"] != null))
                {
                    this.strUpdate = this.ViewState["strUpdate"].ToString();
                    this.ViewState.Remove("strUpdate");
                }
                // The marker is dropped before QueryBom runs, so a later postback does not repeat
                // the query.
                this.ViewState.Remove("QueryBom");
                this.QueryBom();
                return;
            }
            if ((((Request["TextBox1"] != null) && (Request["TextBox1"].ToString() != ""))))
            {
                // Runs on every request that posts a non-empty TextBox1, so the detail boxes
                // follow whatever number was last entered.
                this.Show(Request["TextBox1"].ToString().Trim());
            }
            if ((!this.IsPostBack))
            {
                this.TextBox1.Attributes.Add("OnDblClick", "dblClick();");
                this.TextBox1.Attributes.Add("onkeydown", "txt_Onclick(this);");
                // "ALL" is the default depth, which the Query click treats as no limit.
                this.TextBox3.Text = "ALL";
                this.TextBox3.Attributes.Add("onfocus", "textbox_onfocus(this)");
                this.TextBox3.Attributes.Add("onkeydown", "return  txt1_Onclick(this)");
                this.txtBomType.Attributes.Add("OnDblClick", "dblClick2()");
                this.txtShangCode.Attributes.Add("OnDblClick", "dblClick3()");
            }
            if ((!this.IsPostBack))
            {
                UIUtil.AdjustToolbar(this.Toolbar1, this.Session["uid"].ToString(), "74");
                if ((this.Session["nMenuNO"] != null))
                {
                    string dialogSize = DBUtil.GetMenuDialogSize(this.Session["nMenuNO"].ToString());
                    if ((dialogSize != null))
                    {
                        string[] sizeParts = dialogSize.Split(new char[] { ',' });
                        // Needs exactly three comma parts with "max" last; for example
                        // "800,600,max" sets width 800 and height 600 with left and top at -1.
                        if (((sizeParts.GetUpperBound(0) == 2) && (sizeParts[2].ToLower() == "max")))
                        {
                            this.DialogDblMaxMin1.IsDialogMax = true;
                            this.DialogDblMaxMin1.DialogLeft = -1;
                            this.DialogDblMaxMin1.DialogTop = -1;
                            try
                            {
                                // A part that does not parse leaves the control's existing size in
                                // place.
                                this.DialogDblMaxMin1.DialogWidth = int.Parse(sizeParts[0]);
                            }
                            catch
                            {
                            }
                            try
                            {
                                this.DialogDblMaxMin1.DialogHeight = int.Parse(sizeParts[1]);
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
            if ((!this.IsPostBack))
            {
                // Result-producing buttons start disabled; the Show key above enables them again.
                UIUtil.EnableToolbarButtonByID(this.Toolbar1, "btnSearch", false);
                UIUtil.EnableToolbarButtonByID(this.Toolbar1, "btnFilter", false);
                UIUtil.EnableToolbarButtonByID(this.Toolbar1, "btnSetup", false);
                UIUtil.EnableToolbarButtonByID(this.Toolbar1, "btnPrint", false);
                UIUtil.EnableToolbarButtonByID(this.Toolbar1, "btnOutput", false);
            }
            // Event is set by the search and filter dialogs or by the buttons below. It is not
            // removed here, so it is still present for the main frame when this form submits to
            // it.
            if ((this.Session["Event"] == null))
            {
                return;
            }
            string eventName = this.Session["Event"].ToString();
            if ((eventName == "Search"))
            {
                ToolbarButton button = UIUtil.GetToolbarButtonByID(this.Toolbar1, "btnSearch");
                // The button is relabelled "全部" (all) so its next click clears the active search
                // instead of opening the dialog again.
                button.Text = "全部";
                button.ImageUrl = "../../images/all.png";
                JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].bomquery_main");
                return;
            }
            if ((eventName == "Filter"))
            {
                ToolbarButton button = UIUtil.GetToolbarButtonByID(this.Toolbar1, "btnFilter");
                button.Text = "全部";
                button.ImageUrl = "../../images/all.png";
                JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].bomquery_main");
            }
        }

        private void Toolbar1_ButtonClick(object sender, EventArgs e)
        {
            // Buttons are told apart by the sender's string form, "ToolbarButton - " followed by
            // the button ID. Every branch returns after acting.
            if ((sender.ToString() == "ToolbarButton - btnExit"))
            {
                JSUtil.CloseParent(this);
                return;
            }
            if ((sender.ToString() == "ToolbarButton - btnSearch"))
            {
                ToolbarButton searchButton = UIUtil.GetToolbarButtonByID(this.Toolbar1, "btnSearch");
                if ((searchButton == null))
                {
                    return;
                }
                // The label doubles as state: "搜索" means no search is active, so the dialog opens.
                // Any other label means a search is showing; the click then restores the label and
                // asks the main frame to show all rows.
                if ((searchButton.Text == "搜索"))
                {
                    JSUtil.OpenDialog(this, "../../BaseInfo/SaleInfo/salefee_search_dialog.aspx", 240, 180, "bomquery_top");
                    JSUtil.SubmitForm(this, "bomquery_top");
                    return;
                }
                searchButton.Text = "搜索";
                searchButton.ImageUrl = "../../images/search.png";
                this.Session.Add("Event", "ShowAll");
                JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].bomquery_main");
                return;
            }
            if ((sender.ToString() == "ToolbarButton - btnFilter"))
            {
                ToolbarButton filterButton = UIUtil.GetToolbarButtonByID(this.Toolbar1, "btnFilter");
                if ((filterButton == null))
                {
                    return;
                }
                // Same toggle as search, keyed on the "筛选" label.
                if ((filterButton.Text == "筛选"))
                {
                    JSUtil.OpenDialog(this, "bomquery_filter_dialog.aspx", 380, 290, "bomquery_top");
                    JSUtil.SubmitForm(this, "bomquery_top");
                    return;
                }
                filterButton.Text = "筛选";
                filterButton.ImageUrl = "../../images/filter.png";
                this.Session.Add("Event", "ShowAll");
                JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].bomquery_main");
                return;
            }
            if ((sender.ToString() == "ToolbarButton - btnQuery"))
            {
                // Checks run in a fixed order, and the first failure alerts and stops: empty
                // number, unknown number, bad depth, then direction checks against the item's
                // low-level code.
                if ((this.TextBox1.Text.ToString().Trim() == ""))
                {
                    JSUtil.Alert(this, "请输入物料编号！");
                    return;
                }
                if ((this.InspectBom(this.TextBox1.Text.ToString().Trim(), "BomID") == -1))
                {
                    JSUtil.Alert(this, "您输入物料编号不存在！");
                    return;
                }
                this.strQueryID = this.TextBox1.Text.ToString().Trim();
                this.ViewState.Add("strQueryID", this.TextBox1.Text.ToString().Trim());
                // Depth is parsed only when it is neither empty nor "ALL". Otherwise iDepth stays
                // -1 and no depth limit applies.
                if ((((this.TextBox3.Text.Trim() != "") && (this.TextBox3.Text.ToString().Trim() != "ALL"))))
                {
                    if ((this.Inspect(this.TextBox3.Text.Trim()) != -1))
                    {
                        this.iDepth = int.Parse(this.TextBox3.Text.Trim());
                        this.ViewState.Add("iDepth", this.iDepth);
                    }
                    else
                    {
                        JSUtil.Alert(this, " 您输入的查询层次有误！ 正确的输入为: ( 0--100 ) ");
                        return;
                    }
                }
                // QueryItem in Session tells QueryBom the direction on the next request. With
                // neither radio checked, both flags stay false and the direction checks below are
                // skipped.
                if (this.RadioButton1.Checked)
                {
                    this.bChild = true;
                    this.Session.Add("QueryItem", "ChildItem");
                }
                else
                    if (this.RadioButton2.Checked)
                    {
                        this.bParent = true;
                        this.Session.Add("QueryItem", "ParentItem");
                    }
                // Besides returning the code, this fills the detail boxes. It returns -1 for an
                // item whose low-level code is empty.
                int lowCode = this.GetLowCode(this.strQueryID);
                if ((this.bChild && (lowCode == -1)))
                {
                    JSUtil.Alert(this, "您输入的物料是独立物料,即无父项也无子项！");
                    return;
                }
                if ((this.bChild && !this.IsParentBom(this.strQueryID)))
                {
                    JSUtil.Alert(this, "您所要查询的物料为最底层物料，其没有子项！");
                    return;
                }
                // Going down, the depth must exceed the item's own code. For code 2, depth 2 is
                // rejected; depth 4 lists children whose codes are at most 4.
                if ((this.bChild && (this.iDepth != -1)) && (lowCode >= this.iDepth))
                {
                    JSUtil.Alert(this, ("您输入的查询层次应大于所要查询物料的低位代码！( >" + lowCode.ToString()) + ")");
                    return;
                }
                // Code 0 marks a top-level item, which has no parents to list.
                if ((this.bParent && (lowCode == 0)))
                {
                    JSUtil.Alert(this, "您所要查询的物料为最顶层物料，其没有父项！");
                    return;
                }
                if ((this.bParent && (lowCode == -1)))
                {
                    JSUtil.Alert(this, "您输入的物料是独立物料,即无父项也无子项！");
                    return;
                }
                // Going up, the depth must be below the item's code. For code 3, depth 1 lists
                // parents whose codes are at least 1.
                if ((this.bParent && (this.iDepth != -1)) && (lowCode <= this.iDepth))
                {
                    JSUtil.Alert(this, ("您输入的查询层次应小于所要查询物料的低位代码！( <" + lowCode.ToString()) + ")");
                    return;
                }
                // FilterBomID saves strUpdate in ViewState, and InspectBomID adds the QueryBom
                // marker and resubmits, so the QueryBom run on the next request sees both.
                // FilterBomID's -1 result is not checked here.
                this.FilterBomID();
                this.InspectBomID(this.strQueryID);
                // The wait text stays until the Show key or a QueryBom alert clears it.
                this.lblFlag.Text = " 正在查询中, 请等待···";
                return;
            }
            if ((sender.ToString() == "ToolbarButton - btnSetup"))
            {
                JSUtil.OpenDialog(this, "../../BaseInfo/SaleInfo/salefee_setup_dialog.aspx", 380, 290, "parent.frames[\"frame_main\"].bomquery_main");
                return;
            }
            if ((sender.ToString() == "ToolbarButton - btnOutput"))
            {
                this.Session.Add("Event", "Output");
                JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].bomquery_main");
                return;
            }
            if ((sender.ToString() == "ToolbarButton - btnPrint"))
            {
                this.Session.Add("Event", "Print");
                JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].bomquery_main");
                return;
            }
            if ((sender.ToString() == "ToolbarButton - btnHelp"))
            {
                // Help is looked up in order: a static page under the application's help folder,
                // then a help entry in the database, then a stored message.
                if (File.Exists((base.Server.MapPath(Request.ApplicationPath) + "\\help\\ProductData\\BillOfMaterials\\bomquery.htm")))
                {
                    JSUtil.OpenIEWindowRight(this, "../../help/ProductData/BillOfMaterials/bomquery.htm", 250);
                }
                else
                    if (DBUtil.IsHelpExists("ProductData/BillOfMaterials/bomquery.aspx"))
                    {
                        JSUtil.OpenIEWindowRight(this, "../../CommonPage/Help.aspx?FileName=ProductData/BillOfMaterials/bomquery.aspx", 250);
                    }
                    else
                    {
                        ZenberiaDataBase database = new ZenberiaDataBase();
                        JSUtil.Alert(this, database.Info(0x578));
                    }
            }
        }

        /// <summary>
        /// Escapes backslashes first, so the backslashes added for quotes, CR and LF are not
        /// doubled again. For example, a"b becomes a\"b inside the script's string literal. On OK
        /// the page at FormName opens in a 480x350 modal dialog. The current time is used as the
        /// script key.
        /// </summary>
        private void Confirm(Page page, string description, string FormName)
        {
            string script;
            string message = description.Replace(@"\", @"\\");
            message = message.Replace("\"", "\\\"");
            message = message.Replace("\r", @"\r");
            message = message.Replace("\n", @"\n");
            script = "<script language=javascript>\n";
            script += ("\tif (window.confirm(\"" + message + "\")==true)\n");
            script += "\t{\n";
            script += ("        retValue=window.showModalDialog( \"" + FormName + "\",null,\"dialogWidth:480px;dialogHeight:350px;help:no;unadorned:yes;resizable:yes;status:no\");\n");
            script += "    }\n";
            script += "</script>";
            string key = DateTime.Now.ToString();
            page.RegisterStartupScript(key, script);
        }

        /// <summary>
        /// Returns 0 when a row with the given code exists and -1 otherwise. strFlag picks the
        /// table: "BomID" for materials, "BomType" for categories, "ShangCode" for commodity codes.
        /// The value is passed as a parameter, not joined into the SQL.
        /// </summary>
        private int InspectBom(string strBomID, string strFlag)
        {
            System.Data.SqlClient.SqlCommand command = new System.Data.SqlClient.SqlCommand();
            command.Connection = this.sqlConnection1;
            command.Parameters.Add(new SqlParameter("@BomID", strBomID));
            if ((strFlag == "BomID"))
            {
                command.CommandText = "select  物料编号  from  物料档案_基本档案   where   物料编号=@BomID ";
            }
            else
                if ((strFlag == "BomType"))
                {
                    command.CommandText = "select   分类编号  from  物料档案_物料分类   where   分类编号=@BomID ";
                }
                else
                    if ((strFlag == "ShangCode"))
                    {
                        command.CommandText = "select   商品代码  from  物料档案_商品代码   where   商品代码=@BomID ";
                    }
            this.sqlConnection1.Close();
            this.sqlConnection1.Open();
            System.Data.SqlClient.SqlDataReader reader = command.ExecuteReader();
            if (!reader.Read())
            {
                reader.Close();
                this.sqlConnection1.Close();
                return -1;
            }
            reader.Close();
            this.sqlConnection1.Close();
            return 0;
        }

        /// <summary>
        /// Builds strUpdate from the chosen filters, where the list value "A" means any. With stock
        /// X and control Y the text is " 库存='X'and  控制= 'Y'", with single quotes doubled. It
        /// returns -1 after an alert when the category or commodity code does not exist, and then
        /// strUpdate is not saved to ViewState.
        /// </summary>
        private int FilterBomID()
        {
            if ((this.ddlStock.SelectedItem.Value != "A"))
            {
                this.strUpdate = (" 库存='" + this.ddlStock.SelectedItem.Value.Replace("'", "''")) + "'";
            }
            if ((this.ddlControl.SelectedItem.Value != "A"))
            {
                if ((this.strUpdate != null))
                {
                    this.strUpdate += "and ";
                }
                this.strUpdate = (this.strUpdate + " 控制= '" + this.ddlControl.SelectedItem.Value.Replace("'", "''") + "'");
            }
            if ((this.ddlBuy.SelectedItem.Value != "A"))
            {
                if ((this.strUpdate != null))
                {
                    this.strUpdate += " and ";
                }
                this.strUpdate = (this.strUpdate + " 购制= '" + this.ddlBuy.SelectedItem.Value.Replace("'", "''") + "'");
            }
            if ((this.txtBomType.Text.Trim() != ""))
            {
                // Only the part before the first '.' is checked and used; "01.abc" is tested as
                // "01".
                if ((this.InspectBom(this.txtBomType.Text.ToString().Trim().Split(new char[] { '.' })[0], "BomType") != -1))
                {
                    string[] typeParts = this.txtBomType.Text.ToString().Trim().Split(new char[] { '.' });
                    if ((typeParts.Length != 0))
                    {
                        if ((this.strUpdate != null))
                        {
                            this.strUpdate += "and ";
                        }
                        this.strUpdate = (this.strUpdate + "物料分类='" + typeParts[0].Replace("'", "''") + "'");
                    }
                }
                else
                {
                    JSUtil.Alert(this, "您输入的物料分类有误！");
                    return -1;
                }
            }
            if ((this.txtShangCode.Text.Trim() != ""))
            {
                string[] codeParts = this.txtShangCode.Text.ToString().Trim().Split(new char[] { '.' });
                if (((codeParts.Length != 0) && (this.InspectBom(codeParts[0], "ShangCode") != -1)))
                {
                    if ((this.strUpdate != null))
                    {
                        this.strUpdate += "and ";
                    }
                    this.strUpdate = (this.strUpdate + "商品代码='" + codeParts[0].Replace("'", "''") + "'");
                }
                else
                {
                    JSUtil.Alert(this, "您输入的商品代码有误！");
                    return -1;
                }
            }
            this.ViewState.Add("strUpdate", this.strUpdate);
            return 0;
        }

        /// <summary>
        /// Loads all material numbers with low-level codes and all structure rows into memory. Both
        /// fills share the adapter and command by swapping CommandText. The 900-second timeout
        /// covers whole-table reads. The loop then builds hashList so get_LowCode can find a row by
        /// number without scanning.
        /// </summary>
        private void InitData()
        {
            System.Data.DataSet dataSet = new System.Data.DataSet();
            this.sqlSelectCmd.CommandText = "select  物料编号,低位代码  from  物料档案_基本档案   order by  物料编号  ";
            this.sqlSelectCmd.CommandTimeout = 900;
            this.sqlSelectCmd.Connection = this.sqlConnection1;
            this.sqlConnection1.Close();
            this.sqlConnection1.Open();
            this.sqlAdapter.SelectCommand = this.sqlSelectCmd;
            this.sqlAdapter.Fill(dataSet, "物料_物料编号_new");
            this.tblBomNew = dataSet.Tables["物料_物料编号_new"];
            this.sqlSelectCmd.CommandText = "select  父项编号,子项编号,产品配制  from  产品结构_结构文件 ";
            this.sqlAdapter.Fill(dataSet, "产品_结构文件");
            this.tblProduct = dataSet.Tables["产品_结构文件"];
            this.sqlConnection1.Close();
            float rowCount = this.tblBomNew.Rows.Count;
            for (int i = 0; (i < rowCount); i++)
            {
                this.hashList.Add(this.tblBomNew.Rows[i][0].ToString().Trim(), i);
            }
        }

        /// <summary>
        /// True when the number appears as a parent in any structure row, meaning it has children;
        /// the walks use a false result to tag a leaf with "*".
        /// </summary>
        private bool CompareParent(string strBomID)
        {
            string filter = " 父项编号='" + strBomID + "'";
            System.Data.DataRow[] rows = this.tblProduct.Select(filter);
            return (rows.Length > 0);
        }

        /// <summary>
        /// True when any non-empty item in the link's comma list equals any chosen option. Link
        /// items are trimmed but the chosen options are not. With link "X, Y" and chosen "Y,Z", the
        /// trimmed " Y" matches "Y" and the result is true.
        /// </summary>
        private bool CompareItem(string strItem)
        {
            bool found = false;
            char[] separators = new char[1] { ',' };
            string[] items = strItem.ToString().Split(separators);
            separators = new char[1] { ',' };
            string[] productItems = this.strProductItem.ToString().Split(separators);
            for (int i = 0; (i <= items.GetUpperBound(0)); i++)
            {
                bool match = false;
                for (int j = 0; (j <= productItems.GetUpperBound(0)); j++)
                {
                    if (((items[i].ToString().Trim() != "") && (productItems[j].ToString().CompareTo(items[i].ToString().Trim()) == 0)))
                    {
                        match = true;
                    }
                }
                found = (found || match);
            }
            return found;
        }

        /// <summary>
        /// Returns the configuration column of the first structure row for the parent and child
        /// pair, or null when no row matches.
        /// </summary>
        private string GetProductItem(string strParentID, string strChildID)
        {
            string item = null;
            string filter = (((" 父项编号='" + strParentID) + "'and 子项编号='") + strChildID) + "'";
            System.Data.DataRow[] rows = this.tblProduct.Select(filter);
            if ((rows.Length != 0))
            {
                item = rows[0][2].ToString().Trim();
            }
            return item;
        }

        /// <summary>
        /// Accepts only digit strings from 0 to 100: "07" gives 0, while "-1" fails the digit test
        /// and "101" fails the range test. The caller passes non-empty text only.
        /// </summary>
        private int Inspect(string strTemp)
        {
            int i = 0;
            while ((i < strTemp.Length))
            {
                if ((((strTemp[i] > '9') || (strTemp[i] < '0'))))
                {
                    return -1;
                }
                i++;
            }
            if ((((int.Parse(strTemp.ToString()) >= 0) && (int.Parse(strTemp.ToString()) <= 100))))
            {
                return 0;
            }
            return -1;
        }

        /// <summary>
        /// Needs InitData first. An unknown number makes the Hashtable return null, and unboxing it
        /// to int throws, which the catch turns into -1. An empty code also gives -1.
        /// </summary>
        private int get_LowCode(string strBomID)
        {
            int index;
            try
            {
                index = ((int)(this.hashList[strBomID]));
            }
            catch
            {
                return -1;
            }
            if ((this.tblBomNew.Rows[index][1].ToString().Trim() != ""))
            {
                return int.Parse(this.tblBomNew.Rows[index][1].ToString().Trim());
            }
            return -1;
        }

        /// <summary>
        /// Depth-first walk downwards. For A with children B and C, where C has child D and B has
        /// none, the output is "A,B,B,*,A,C,C,D,D,*,", in the order Select returns the rows. A
        /// child whose code exceeds iDepth is skipped along with everything below it. An item
        /// reached through several parents is listed once for each path.
        /// </summary>
        private void QueryChildItem(string strBomID)
        {
            string childID = null;
            string filter = (" 父项编号= '" + strBomID) + "'";
            System.Data.DataRow[] rows = this.tblProduct.Select(filter);
            if ((rows.Length != 0))
            {
                int count = rows.Length;
                int i = 0;
                while ((i < count))
                {
                    childID = rows[i][1].ToString().Trim();
                    if ((((this.iDepth == -1) || (this.get_LowCode(childID) <= this.iDepth))))
                    {
                        this.strShowBom = ((((this.strShowBom + strBomID) + ",") + childID) + ",");
                        if (!this.CompareParent(childID))
                        {
                            this.strShowBom = (this.strShowBom + childID + ",*,");
                        }
                        // The items on the current path are tracked, so a structure loop throws.
                        // QueryBom turns any exception here into the nesting message.
                        if (this.hashPath.ContainsKey(childID))
                        {
                            throw new InvalidOperationException();
                        }
                        this.hashPath.Add(childID, null);
                        this.QueryChildItem(childID);
                        this.hashPath.Remove(childID);
                    }
                    i++;
                }
            }
        }

        /// <summary>
        /// Upward twin of QueryChildItem. Pairs are written as child,parent, a parent is kept only
        /// when its code is at least iDepth, and "*" follows a parent with code 0. The walk also
        /// throws on a repeated number in the path.
        /// </summary>
        private void QueryParentItem(string strBomID)
        {
            string parentID = null;
            string filter = (" 子项编号= '" + strBomID) + "'";
            System.Data.DataRow[] rows = this.tblProduct.Select(filter);
            if ((rows.Length != 0))
            {
                int count = rows.Length;
                int i = 0;
                while ((i < count))
                {
                    parentID = rows[i][0].ToString().Trim();
                    if ((((this.iDepth == -1) || (this.get_LowCode(parentID) >= this.iDepth))))
                    {
                        this.strShowBom = ((((this.strShowBom + strBomID) + ",") + parentID) + ",");
                        if ((this.get_LowCode(parentID) == 0))
                        {
                            this.strShowBom = (this.strShowBom + parentID + ",*,");
                        }
                        if (this.hashPath.ContainsKey(parentID))
                        {
                            throw new InvalidOperationException();
                        }
                        this.hashPath.Add(parentID, null);
                        this.QueryParentItem(parentID);
                        this.hashPath.Remove(parentID);
                    }
                    i++;
                }
            }
        }

        /// <summary>
        /// Same walk as QueryChildItem, but a link is followed only when its configuration is empty
        /// (it applies to every option) or shares an option with strProductItem. A rejected link
        /// cuts off its whole subtree.
        /// </summary>
        private void QueryChildItemByChooseItem(string strBomID)
        {
            string childID = null;
            string filter = (" 父项编号= '" + strBomID) + "'";
            System.Data.DataRow[] rows = this.tblProduct.Select(filter);
            if ((rows.Length != 0))
            {
                int count = rows.Length;
                int i = 0;
                while ((i < count))
                {
                    childID = rows[i][1].ToString().Trim();
                    if ((((this.iDepth == -1) || (this.get_LowCode(childID) <= this.iDepth))))
                    {
                        string item = this.GetProductItem(strBomID, childID);
                        if ((!(item.Trim() != "") || this.CompareItem(item)))
                        {
                            this.strShowBom = ((((this.strShowBom + strBomID) + ",") + childID) + ",");
                            if (!this.CompareParent(childID))
                            {
                                this.strShowBom = (this.strShowBom + childID + ",*,");
                            }
                            if (this.hashPath.ContainsKey(childID))
                            {
                                throw new InvalidOperationException();
                            }
                            this.hashPath.Add(childID, null);
                            this.QueryChildItemByChooseItem(childID);
                            this.hashPath.Remove(childID);
                        }
                    }
                    i++;
                }
            }
        }

        /// <summary>
        /// Upward form of the option-aware walk. It reads the configuration of the link from this
        /// parent to the current item.
        /// </summary>
        private void QueryParentItemByChooseItem(string strBomID)
        {
            string parentID = null;
            string filter = (" 子项编号= '" + strBomID) + "'";
            System.Data.DataRow[] rows = this.tblProduct.Select(filter);
            if ((rows.Length != 0))
            {
                int count = rows.Length;
                int i = 0;
                while ((i < count))
                {
                    parentID = rows[i][0].ToString().Trim();
                    if ((((this.iDepth == -1) || (this.get_LowCode(parentID) >= this.iDepth))))
                    {
                        string item = this.GetProductItem(parentID, strBomID);
                        if ((!(item.Trim() != "") || this.CompareItem(item)))
                        {
                            this.strShowBom = ((((this.strShowBom + strBomID) + ",") + parentID) + ",");
                            if ((this.get_LowCode(parentID) == 0))
                            {
                                this.strShowBom = (this.strShowBom + parentID + ",*,");
                            }
                            if (this.hashPath.ContainsKey(parentID))
                            {
                                throw new InvalidOperationException();
                            }
                            this.hashPath.Add(parentID, null);
                            this.QueryParentItemByChooseItem(parentID);
                            this.hashPath.Remove(parentID);
                        }
                    }
                    i++;
                }
            }
        }

        private bool VerdictID(string strBomID)
        {
            // True when the number is among those that passed the filters in UpdateQueryResult.
            return this.hashUpdate.ContainsKey(strBomID);
        }

        /// <summary>
        /// Without filters the walk output is returned unchanged. Otherwise it reads the numbers
        /// that pass the filters and keeps a pair only when its second number passes, and a "*"
        /// marker only when its item passes. If only B and D pass, "A,B,B,*,A,C,C,D,D,*," becomes
        /// "A,B,B,*,C,D,D,*,". It returns null when nothing passes, and QueryBom treats that as no
        /// results.
        /// </summary>
        private string UpdateQueryResult(string strQueryID)
        {
            string result = null;
            if ((this.strUpdate != null))
            {
                System.Data.DataSet dataSet = new System.Data.DataSet();
                string condition = this.BuildFilterCondition(this.sqlSelectCmd);
                if ((condition != null))
                {
                    this.sqlSelectCmd.CommandText = string.Format("select  物料编号  from  物料档案_基本档案  where {0} ", condition);
                }
                else
                {
                    this.sqlSelectCmd.CommandText = "select  物料编号  from  物料档案_基本档案 ";
                }
                this.sqlSelectCmd.Connection = this.sqlConnection1;
                this.sqlConnection1.Close();
                this.sqlConnection1.Open();
                this.sqlAdapter.SelectCommand = this.sqlSelectCmd;
                this.sqlAdapter.Fill(dataSet, "Table1");
                this.tblBomNew = dataSet.Tables["Table1"];
                this.sqlConnection1.Close();
                if ((this.tblBomNew.Rows.Count != 0))
                {
                    float rowCount = this.tblBomNew.Rows.Count;
                    for (int i = 0; (i < rowCount); i++)
                    {
                        this.hashUpdate.Add(this.tblBomNew.Rows[i][0].ToString().Trim(), i);
                    }
                    char[] separators = new char[1] { ',' };
                    // The trailing comma is removed so Split gives an even count of entries with
                    // no empty last one. The loop then reads them two at a time.
                    string[] ids = strQueryID.Remove((strQueryID.Length - 1), 1).Split(separators);
                    int upper = ids.GetUpperBound(0);
                    int j = 0;
                    while ((j <= upper))
                    {
                        if ((ids[(j + 1)] != "*"))
                        {
                            if (this.VerdictID(ids[(j + 1)]))
                            {
                                result = (((((result + ids[j]) + ",") + ids[(j + 1)]) + ","));
                            }
                        }
                        else
                            if (this.VerdictID(ids[j]))
                            {
                                result = ((result + ids[j]) + ",*,");
                            }
                        j++;
                        j++;
                    }
                }
            }
            else
            {
                result = strQueryID;
            }
            return result;
        }

        private string BuildFilterCondition(System.Data.SqlClient.SqlCommand command)
        {
            string condition = null;
            command.Parameters.Clear();
            if ((this.ddlStock.SelectedItem.Value != "A"))
            {
                condition = " 库存=@Stock";
                command.Parameters.Add(new SqlParameter("@Stock", this.ddlStock.SelectedItem.Value));
            }
            if ((this.ddlControl.SelectedItem.Value != "A"))
            {
                condition = ((condition != null) ? condition + " and " : "") + " 控制=@Control";
                command.Parameters.Add(new SqlParameter("@Control", this.ddlControl.SelectedItem.Value));
            }
            if ((this.ddlBuy.SelectedItem.Value != "A"))
            {
                condition = ((condition != null) ? condition + " and " : "") + " 购制=@Buy";
                command.Parameters.Add(new SqlParameter("@Buy", this.ddlBuy.SelectedItem.Value));
            }
            if ((this.txtBomType.Text.Trim() != ""))
            {
                string[] typeParts = this.txtBomType.Text.ToString().Trim().Split(new char[] { '.' });
                condition = ((condition != null) ? condition + " and " : "") + "物料分类=@BomType";
                command.Parameters.Add(new SqlParameter("@BomType", typeParts[0]));
            }
            if ((this.txtShangCode.Text.Trim() != ""))
            {
                string[] codeParts = this.txtShangCode.Text.ToString().Trim().Split(new char[] { '.' });
                condition = ((condition != null) ? condition + " and " : "") + "商品代码=@ShangCode";
                command.Parameters.Add(new SqlParameter("@ShangCode", codeParts[0]));
            }
            return condition;
        }

        private void QueryBom()
        {
            // The application lock is held across the table load and the traversal, so these steps
            // run for one session at a time. The catch blocks turn any exception into bF, so the
            // unlock below is still reached.
            base.Application.Lock();
            this.InitData();
            if ((this.Session["QueryItem"].ToString() == "ChildItem"))
            {
                try
                {
                    if ((this.strProductItem != null))
                    {
                        this.QueryChildItemByChooseItem(this.strQueryID);
                    }
                    else
                    {
                        this.QueryChildItem(this.strQueryID);
                    }
                }
                catch
                {
                    this.bF = true;
                }
            }
            else
                if ((this.Session["QueryItem"].ToString() == "ParentItem"))
                {
                    try
                    {
                        if ((this.strProductItem != null))
                        {
                            this.QueryParentItemByChooseItem(this.strQueryID);
                        }
                        else
                        {
                            this.QueryParentItem(this.strQueryID);
                        }
                    }
                    catch
                    {
                        this.bF = true;
                    }
                }
            base.Application.UnLock();
            if (this.bF)
            {
                this.lblFlag.Text = "";
                JSUtil.Alert(this, "产品结构中有结构嵌套，请先进行结构嵌套检查！");
                return;
            }
            // strShowBom stays null when the start item had no link within the depth or options,
            // and the page then shows nothing further.
            if ((this.strShowBom != null))
            {
                string result = this.UpdateQueryResult(this.strShowBom);
                if ((result != null))
                {
                    // The trailing comma is dropped before the list goes to the main frame.
                    // InitFields signals that frame to set up its columns.
                    this.Session.Add("strShowBomID", result.Remove((result.Length - 1), 1));
                }
                else
                {
                    this.lblFlag.Text = "";
                    JSUtil.Alert(this, "此次查询没有查出符合条件的记录项！");
                    return;
                }
                this.Session.Add("InitFields", "yes");
                JSUtil.ExecuteStartup(this, " this.parent.document.frames[\"frame_main\"].location=\"bomquery_main.aspx\"");
            }
        }

        /// <summary>
        /// Reads the item's low-level code and fills the detail boxes in the same query. It returns
        /// -1 when the item is missing or its code is empty; the boxes are left unchanged when no
        /// row is found.
        /// </summary>
        private int GetLowCode(string strBomID)
        {
            int lowCode = -1;
            this.sqlSelectCmd.Connection = this.sqlConnection1;
            this.sqlConnection1.Close();
            this.sqlConnection1.Open();
            this.sqlSelectCmd.CommandText = " select  低位代码,物料名称,物料规格,物料序号,库存,控制,购制 from  物料档案_基本档案  where 物料编号=@BomID";
            this.sqlSelectCmd.Parameters.Clear();
            this.sqlSelectCmd.Parameters.Add(new SqlParameter("@BomID", strBomID));
            System.Data.SqlClient.SqlDataReader reader = this.sqlSelectCmd.ExecuteReader();
            if (reader.Read())
            {
                if ((reader[0].ToString().Trim() != ""))
                {
                    lowCode = int.Parse(reader[0].ToString().Trim());
                }
                this.txtLowCode.Text = reader[0].ToString();
                this.txtBomName.Text = reader[1].ToString();
                this.txtBomName.ToolTip = reader[1].ToString();
                this.txtBomSpec.Text = reader[2].ToString();
                this.txtBomSpec.ToolTip = reader[2].ToString();
                this.txtBomNumber.Text = reader[3].ToString();
                this.txtStock.Text = reader[4].ToString();
                this.txtControl.Text = reader[5].ToString();
                this.txtBuy.Text = reader[6].ToString();
            }
            reader.Close();
            this.sqlConnection1.Close();
            return lowCode;
        }

        /// <summary>
        /// Database form of CompareParent, used before InitData has loaded the structure table.
        /// </summary>
        private bool IsParentBom(string strBomID)
        {
            bool isParent = false;
            this.sqlSelectCmd.Connection = this.sqlConnection1;
            this.sqlConnection1.Close();
            this.sqlConnection1.Open();
            this.sqlSelectCmd.CommandText = " select   父项编号  from  产品结构_结构文件  where 父项编号=@BomID";
            this.sqlSelectCmd.Parameters.Clear();
            this.sqlSelectCmd.Parameters.Add(new SqlParameter("@BomID", strBomID));
            System.Data.SqlClient.SqlDataReader reader = this.sqlSelectCmd.ExecuteReader();
            if (reader.Read())
            {
                isParent = true;
            }
            reader.Close();
            this.sqlConnection1.Close();
            return isParent;
        }

        /// <summary>
        /// Decides how the query item is to be read before the resubmit. A matrix parent stores its
        /// product series in Session and asks whether to pick options. An item in category "99" is
        /// looked up as a preconfiguration. Any other item is queried as entered. Each path ends by
        /// setting the QueryBom marker and submitting.
        /// </summary>
        private void InspectBomID(string strBomID)
        {
            bool isPreConfig = false;
            string productSeries = null;
            bool isMatrixParent = false;
            System.Data.SqlClient.SqlCommand command = new System.Data.SqlClient.SqlCommand();
            command.Connection = this.sqlConnection1;
            command.Parameters.Add(new SqlParameter("@BomID", strBomID));
            this.sqlConnection1.Close();
            this.sqlConnection1.Open();
            command.CommandText = " select   矩阵父项,产品系列  from  物料档案_设计档案  where 物料编号=@BomID";
            System.Data.SqlClient.SqlDataReader reader = command.ExecuteReader();
            // The empty-string test guards the GetBoolean call, because a null column gives ""
            // from ToString.
            if ((reader.Read() && (reader[0].ToString() != "")))
            {
                isMatrixParent = reader.GetBoolean(0);
                if (isMatrixParent)
                {
                    productSeries = reader[1].ToString().Trim();
                }
            }
            reader.Close();
            this.sqlConnection1.Close();
            if (isMatrixParent)
            {
                this.Session.Add("strProduct", productSeries);
                string question = " 您要选择选项吗？";
                this.Confirm(this, question, "chooseitem.dialog.aspx");
            }
            else
            {
                command.CommandText = " select  物料分类  from  物料档案_基本档案   where  物料编号=@BomID";
                this.sqlConnection1.Close();
                this.sqlConnection1.Open();
                reader = command.ExecuteReader();
                if ((((reader.Read() && (reader[0].ToString().Trim() != "")) && (reader[0].ToString().Trim() == "99"))))
                {
                    isPreConfig = true;
                }
                reader.Close();
                this.sqlConnection1.Close();
                if (isPreConfig)
                {
                    command.CommandText = "select  物料编号,产品配置  from  产品结构_预配置表  where  预配置号=@BomID";
                    this.sqlConnection1.Close();
                    this.sqlConnection1.Open();
                    reader = command.ExecuteReader();
                    if (reader.Read())
                    {
                        if ((reader[0].ToString().Trim() != ""))
                        {
                            // StateBag.Add replaces an existing key, so the number stored by the
                            // Query click is overwritten by the preconfiguration's material
                            // number. The configuration becomes the chosen options.
                            this.ViewState.Add("strQueryID", reader[0].ToString().Trim());
                        }
                        if ((reader[1].ToString().Trim() != ""))
                        {
                            this.ViewState.Add("strProductItem", reader[1].ToString().Trim());
                        }
                    }
                    reader.Close();
                    this.sqlConnection1.Close();
                }
            }
            this.ViewState.Add("QueryBom", "yes");
            JSUtil.SubmitForm(this);
        }

        /// <summary>
        /// Fills the detail boxes for the posted number, with columns in a different order from
        /// GetLowCode. It alerts when the number is unknown.
        /// </summary>
        private void Show(string strBomID)
        {
            this.sqlSelectCmd.Connection = this.sqlConnection1;
            this.sqlConnection1.Close();
            this.sqlConnection1.Open();
            this.sqlSelectCmd.CommandText = " select  物料名称,物料规格,物料序号,库存,控制,购制,低位代码 from  物料档案_基本档案  where 物料编号=@BomID";
            this.sqlSelectCmd.Parameters.Clear();
            this.sqlSelectCmd.Parameters.Add(new SqlParameter("@BomID", strBomID));
            System.Data.SqlClient.SqlDataReader reader = this.sqlSelectCmd.ExecuteReader();
            if (reader.Read())
            {
                this.txtBomName.Text = reader[0].ToString();
                this.txtBomName.ToolTip = reader[0].ToString();
                this.txtBomSpec.Text = reader[1].ToString();
                this.txtBomSpec.ToolTip = reader[1].ToString();
                this.txtBomNumber.Text = reader[2].ToString();
                this.txtStock.Text = reader[3].ToString();
                this.txtControl.Text = reader[4].ToString();
                this.txtBuy.Text = reader[5].ToString();
                this.txtLowCode.Text = reader[6].ToString();
            }
            else
            {
                JSUtil.Alert(this, "您输入物料编号不存在！");
            }
            reader.Close();
            this.sqlConnection1.Close();
        }
    }
}
