/*
 * Lets a logged-in user edit the detail lines of a type-7102 stock document, which returns
 * quantities from production orders, in an editable grid. The lines are held as a DataTable in
 * ViewState. On the first load, DataGridPro_Init fills that table from the database. On later
 * postbacks, DataGridPro_TOtable copies the posted inputs back into it and DataGridPro_Text
 * renders it again as HTML inputs named NameiRowj. Cell edits and dialog picks are routed through
 * the HiddenCommon and HiddenCommonLocation fields, ViewState["KindCommon"] and
 * Session["thingNumber"] into DataGridPro_InsertNumber and DataGridPro_NumberToValue, which look
 * up and check values. An EditSave event then rewrites the document's header, detail rows and
 * order return totals in one transaction.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace brametra.inventory.Complete
{
	public class untreadhave_main_downEdit : System.Web.UI.Page
	{

        /// <summary>
        /// Used only by EditSave, which opens it for the save transaction and closes it on every
        /// exit path; lookups elsewhere go through DBZenberia.
        /// </summary>
        protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
        protected brametra.CustomControl.DataGridPro DataGridPro1;

        /// <summary>
        /// Holds the 13 column headings while the grid columns are built in the Init handler;
        /// DataGridPro_Init then overwrites the same slots with SELECT expressions whose aliases
        /// match those headings.
        /// </summary>
        protected string[] strShowFileds;                                    //用于保存DataGridPro的字段
        /// <summary>
        /// Working copy of the grid rows for the current request; most methods reload it from
        /// ViewState["theDTable"] before use, and changes persist only because the table is stored
        /// back into ViewState.
        /// </summary>
        protected System.Data.DataTable theDTable;

		private void Page_Load(object sender, System.EventArgs e)
		{
            #region  *********************************非法用户判断  ***********************************
            // Every request without a non-empty uid in the session is sent to the login page and
            // ended before any grid state is touched.
            if (Session["uid"] == null || Session["uid"].ToString() == "")
            {
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
                return;
            }
            #endregion
			if(!this.Page.IsPostBack)
			{
                // Only a non-empty strNumber loads existing lines; without it theDTable stays
                // unset when DataGridPro_Text runs.
                if (Request.QueryString["strNumber"] != null && Request.QueryString["strNumber"] != "")
                {
                    DataGridPro_Init(Request.QueryString["strNumber"]);
                }
                DataGridPro_Text();
                // Clears any pick left in the session so the first postback does not apply it to
                // this grid.
                Session["thingNumber"] = null;

			}
            else
            {
                // A pending dialog pick (KindCommon in ViewState plus a value in Session) skips
                // reading the form, so the pick is applied to the stored table below; otherwise
                // the posted inputs are merged in and re-rendered.
                if ( Session["thingNumber"] == null || this.ViewState["KindCommon"] == null)
                {
                    DataGridPro_TOtable();
                    DataGridPro_Text();
                }

            }
           
            // KindCommon holds a cell location such as "Name3Row5". Its last four characters pick
            // the column, so "Name3Row12" is matched by "ow12". Each case applies the value and
            // then clears both markers so the pick is used once.
            if (this.ViewState["KindCommon"] != null && Session["thingNumber"] != null)
            {
                switch (this.ViewState["KindCommon"].ToString().Substring(this.ViewState["KindCommon"].ToString().Length - 4, 4))
                {
                    case "Row1":
                        DataGridPro_InsertNumber(this.ViewState["KindCommon"].ToString(), Session["thingNumber"].ToString());
                        Session["thingNumber"] = null;
                        this.ViewState["KindCommon"] = null;
                        break;
                    case "ow12":
                        DataGridPro_InsertNumber(this.ViewState["KindCommon"].ToString(), Session["thingNumber"].ToString());
                        Session["thingNumber"] = null;
                        this.ViewState["KindCommon"] = null;
                        break;
                    case "Row5":
                        // For the warehouse picker, the session value is a string array, and only
                        // its first element is taken as the warehouse number.
                        DataGridPro_InsertNumber(this.ViewState["KindCommon"].ToString(), ((string[])Session["thingNumber"])[0]);
                        Session["thingNumber"] = null;
                        this.ViewState["KindCommon"] = null;
                        break;
                    case "Row6":
                        DataGridPro_InsertNumber(this.ViewState["KindCommon"].ToString(), Session["thingNumber"].ToString());
                        Session["thingNumber"] = null;
                        this.ViewState["KindCommon"] = null;
                        break;
                }
            }
            else if (Request["HiddenCommon"] != null && Request["HiddenCommon"].Length > 4)
            {
                switch (Request["HiddenCommon"].Substring(Request["HiddenCommon"].Length - 4, 4))
                {
                    case "Row1":
                        JSUtil.OpenDialog(this, "../Production/produce_choose.aspx", 600, 400, "untreadhave_main_downEdit");       //用于修改订单行号列
                        ViewState["KindCommon"] = Request["HiddenCommon"];
                        break;
                    case "ow12":
                        JSUtil.OpenDialog(this, "../Purchase/cause_choose.aspx", 240, 500, "untreadhave_main_downEdit");
                        ViewState["KindCommon"] = Request["HiddenCommon"];
                        break;
                    case "Row5":
                        JSUtil.OpenDialog(this, "../Purchase/depot_choose_dialog.aspx", 380, 500, "untreadhave_main_downEdit");
                        ViewState["KindCommon"] = Request["HiddenCommon"];
                        break;
                    case "Row6":
                        // Before the batch picker opens, the material and warehouse of the clicked
                        // row are put into Session["strWhere"] as a filter condition. The values
                        // are quote-escaped with SqlText.
                        theDTable = (DataTable)ViewState["theDTable"];
                        for (int i = 0; i < theDTable.Rows.Count; i++)
                        {
                            // Compares the full location text, so "Name1Row6" matches row index 1
                            // only, not row 11.
                            if ("Name" + i.ToString() + "Row6" == Request["HiddenCommon"])
                            {
                                Session["strWhere"] = "( 物料编号='" + SqlText(theDTable.Rows[i]["物料编号"].ToString()) + "' and 仓库编号='" + SqlText(theDTable.Rows[i]["仓库编号"].ToString()) + "')";
                            }
                        }

                        JSUtil.OpenDialog(this, "../Purchase/groupNumber_choose_dialog.aspx", 380, 500, "untreadhave_main_downEdit");
                        ViewState["KindCommon"] = Request["HiddenCommon"];
                        break;

                }
            }
            // Session["Event"] carries one command per request. Each branch clears it after
            // handling so the command is not repeated on the next postback.
            if (Session["Event"] != null)
            {
                switch (Session["Event"].ToString())
                {
                    case "DelRow":
                        // HiddenCommonLocation names the row to delete through its column-0 id,
                        // such as "Name2Row0".
                        DataGridPro_DelRow(Request["HiddenCommonLocation"]);
                        DataGridPro_Text();
                        Session["Event"] = null;
                        break;
                    case "AddRow":
                        // Appends a blank row to the table loaded earlier in this request;
                        // ShowDataGrid numbers it and DataGridPro_Text renders its inputs.
                        theDTable.Rows.Add(theDTable.NewRow());
                        ShowDataGrid(theDTable);
                        DataGridPro_Text();
                        Session["Event"] = null;
                        break;
                    case "EditSave":
                        Session["Event"] = null;
                        // EditSave returns -1 on any validation or database failure; the top frame
                        // form is then submitted with Event set to EditSaveMiss.
                        if (EditSave() == -1)
                        {
                            Session["Event"] = "EditSaveMiss";
                            JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].untreadhave_top");
                        }
                        else
                        {
                            // On success, the left frame is resubmitted and both main frames
                            // switch to the read-only Show pages for the document number in
                            // strMatter[1], URL-encoded.
                            Session["Event"] = "ShowAll";
                            Session["EventArg"] = "Yes{************}";
                            JSUtil.ExecuteBlock(this, "parent.frames[\"frame_left\"].untreadhave_left.submit();\n parent.frames[\"frame_main_top\"].location=\"untreadhave_main_topShow.aspx?strNumber="+Server.UrlEncode(((string[])Session["strMatter"])[1])+"\"");
                            JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].location=\"untreadhave_main_downShow.aspx?strNumber=" + Server.UrlEncode(((string[])Session["strMatter"])[1]) + "\"");
                        }
                        break;
                }
            }
            // Clears the hidden command fields in the browser after every request so a stale
            // location or command is not posted again.
            JSUtil.ExecuteBlock(this, "document.all.HiddenCommon.value=\"\";\n document.all.HiddenCommonLocation.value=\"\";");
        }

        #region 对控件初始化，绑定时间
        /// <summary>
        /// Wires the Init, Load and PreRender handlers before base.OnInit runs, so the grid columns
        /// exist when Init fires.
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
            this.Load += new System.EventHandler(this.Page_Load);
            this.Init += new System.EventHandler(this.untreadhave_main_downEdit_Init);
            this.PreRender += new System.EventHandler(this.untreadhave_main_downEdit_PreRender);

        }
        #endregion

        #region  初始化控件，以DataGridPro的方式显示
        /// <summary>
        /// Builds the 13 grid columns once per request. Only columns 0, 3, 4, 7, 8 and 10 get a
        /// DataField and show bound, read-only text; the other columns get input HTML in
        /// DataGridPro_Text.
        /// </summary>
        private void untreadhave_main_downEdit_Init(object sender, System.EventArgs e)
        {

            DataGridPro1.bAllowSelection = false;                  //不允许选择
            DataGridPro1.Align = CustomControl.DataGridPro.GridAlign.Full;
            // A page size of 10000 keeps all lines on one page, which the row indexes in the input
            // names rely on.
            DataGridPro1.PageSize = 10000;
            // Gives thirteen widths, one for each entry in strShowFileds.
            DataGridPro1.szColumnsWidth = "32,78,32,90,40,60,60,60,56,68,58,60,60";
            strShowFileds = new string[13];
            strShowFileds[0] = "序号";
            strShowFileds[1] = "生产订单号";
            strShowFileds[2] = "行号";
            strShowFileds[3] = "物料编号";
            strShowFileds[4] = "单位";
            strShowFileds[5] = "仓库编号";
            strShowFileds[6] = "批号";
            strShowFileds[7] = "制造数量";
            strShowFileds[8] = "入库数量";
            strShowFileds[9] = "退制数量";
            strShowFileds[10] = "辅助单位";
            strShowFileds[11] = "辅助量";
            strShowFileds[12] = "原因码";



            BoundColumn mytbc = new BoundColumn();
            for (int i = 0; i <= strShowFileds.GetUpperBound(0); i++)
            {
                mytbc = new BoundColumn();
                mytbc.HeaderText = strShowFileds[i];
                switch (i)
                {
                    case 0: mytbc.DataField = strShowFileds[i]; break;
                    case 3: mytbc.DataField = strShowFileds[i]; break;
                    case 4: mytbc.DataField = strShowFileds[i]; break;
                    case 7: mytbc.DataField = strShowFileds[i]; break;
                    case 8: mytbc.DataField = strShowFileds[i]; break;
                    case 10: mytbc.DataField = strShowFileds[i]; break;
                }


                // Marks the headings of the sequence, order, line, warehouse and return-quantity
                // columns with the MustFillItem style.
                if (i == 0 || i == 1 || i == 2 || i == 5 || i == 9)
                {
                    mytbc.HeaderStyle.CssClass = "MustFillItem";
                }

                DataGridPro1.theDataGrid.Columns.Add(mytbc);
            }
        }

        /// <summary>
        /// Writes the posted HiddenCommon and HiddenCommonLocation values back as hidden fields so
        /// the form always contains both inputs on the next postback.
        /// </summary>
        private void untreadhave_main_downEdit_PreRender(object sender, System.EventArgs e)
        {
            RegisterHiddenField("HiddenCommonLocation", Request["HiddenCommonLocation"]);
            RegisterHiddenField("HiddenCommon", Request["HiddenCommon"]);
        }
        #endregion

        #region *******************************主子控制事件  *******************************

        /// <summary>
        /// Removes the row whose column-0 id equals strLocation and rebinds the grid. With fewer
        /// than two rows nothing is removed, so the grid always keeps at least one line.
        /// </summary>
        private void DataGridPro_DelRow(string strLocation)
        {
            theDTable = (DataTable)ViewState["theDTable"];
            if (theDTable.Rows.Count < 2)
            {
                return;
            }
            for (int i = 0; i < theDTable.Rows.Count; i++)
            {
                // Stops at the first match, because RemoveAt shifts the later rows down one index.
                if ("Name" + i.ToString() + "Row0" == strLocation)
                {
                    theDTable.Rows.RemoveAt(i);
                    ShowDataGrid(theDTable);
                    return;
                }
            }
        }
        /// <summary>
        /// Writes a value chosen in a picker dialog into the target cell and re-runs the lookups
        /// for that cell. For example, "Name2Row5" with "W01" sets row 2's 仓库编号 to W01 and then
        /// checks it.
        /// </summary>
        private void DataGridPro_InsertNumber(string strLocation, string strNumber)
        {
            theDTable = (DataTable)ViewState["theDTable"];
            for (int i = 0; i < theDTable.Rows.Count; i++)
            {
                if ("Name" + i.ToString() + "Row1" == strLocation)
                {
                    // The order picker returns "order.line". For "P100.3", IndexOf(".") is 4, so
                    // the order number is "P100" and Substring(5, 6-1-4=1) gives line "3".
                    theDTable.Rows[i]["生产订单号"] = strNumber.Substring(0, strNumber.IndexOf("."));
                    try
                    {
                        // A line part that does not parse is ignored, which keeps the previous 行号.
                        theDTable.Rows[i]["行号"] = Int32.Parse(strNumber.Substring(strNumber.IndexOf(".") + 1, strNumber.Length - 1 - strNumber.IndexOf(".")));
                    }
                    catch
                    {

                    }
                    DataGridPro_NumberToValue(strLocation);
                }
                if ("Name" + i.ToString() + "Row5" == strLocation)
                {
                    theDTable.Rows[i]["仓库编号"] = strNumber;
                    DataGridPro_NumberToValue(strLocation);
                }
                if ("Name" +i.ToString()+"Row6" ==strLocation)
                {
                    // The asterisk marker from the batch picker is stored as an empty batch
                    // number.
                    theDTable.Rows[i]["批号"] = (strNumber == "**********" ? "" : strNumber);
                    DataGridPro_NumberToValue(strLocation);
                }
                // A chosen reason code is stored without the lookup that typed codes get in
                // DataGridPro_NumberToValue.
                if ("Name" + i.ToString() + "Row12" == strLocation)
                {
                    theDTable.Rows[i]["原因码"] = strNumber;
                }
            }

            DataGridPro_Text();
        }
        /// <summary>
        /// Validates a changed cell and fills the fields that depend on it, based on the column in
        /// strLocation: 1 or 2 for order lookup, 5 for warehouse rights, 6 for batch, 5, 6 or 9 for
        /// stock on hand, and 12 for the reason code. Each early return stops checking for all
        /// remaining rows.
        /// </summary>
        private void DataGridPro_NumberToValue(string strLocation)
        {
            DBZenberia dbhexie = new DBZenberia();
            theDTable = (DataTable)ViewState["theDTable"];
            for (int i = 0; i < theDTable.Rows.Count; i++)
            {
                if ("Name" + i.ToString() + "Row1" == strLocation || "Name" + i.ToString() + "Row2" == strLocation)
                {
                    // The order lookup runs only when both the order number and the line number
                    // are present, so editing one of them alone changes nothing.
                    if ((theDTable.Rows[i]["生产订单号"].ToString() != "" && theDTable.Rows[i]["行号"].ToString() != ""))
                    {
                        // 入库数量 is the order line's arrived quantity minus its returned quantity,
                        // with missing totals as 0. For example, 100 arrived and 30 returned gives
                        // 80.
                        string strSql = string.Format(@"Select   生产控制_已审订单.生产部门,生产控制_已审订单.物料编号,生产控制_已审订单.库存单位,生产控制_已审订单.预入仓库,生产控制_已审订单.生产数量,coalesce(仓储库存_表变数量.到货数量1,0) - coalesce(仓储库存_表变数量.退货数量,0) as  入库数量,物料档案_数量档案.辅助单位  from   生产控制_已审订单 left outer join  仓储库存_表变数量 on(生产控制_已审订单.生产订单号=仓储库存_表变数量.单据编号 and  生产控制_已审订单.行号=仓储库存_表变数量.单据行号 and 仓储库存_表变数量.数据表名='生产控制_已审订单') left outer  join  物料档案_数量档案  on (生产控制_已审订单.物料编号=物料档案_数量档案.物料编号)   where  生产控制_已审订单.生产订单号='{0}' and 生产控制_已审订单.行号={1} ", SqlText(theDTable.Rows[i]["生产订单号"].ToString()), theDTable.Rows[i]["行号"].ToString());
                        if (dbhexie.ExecuteSelectCommand(strSql, "生产控制_已审订单") > 0)
                        {
                            // Copies the material, units, default warehouse and quantities from
                            // the first matching order line into the grid row.
                            DataTable mydt = dbhexie.theDataSet.Tables["生产控制_已审订单"];
                            theDTable.Rows[i]["物料编号"] = mydt.Rows[0]["物料编号"];
                            theDTable.Rows[i]["单位"] = mydt.Rows[0]["库存单位"];
                            theDTable.Rows[i]["仓库编号"] = mydt.Rows[0]["预入仓库"];
                            theDTable.Rows[i]["制造数量"] = mydt.Rows[0]["生产数量"];
                            theDTable.Rows[i]["入库数量"] = mydt.Rows[0]["入库数量"];
                            theDTable.Rows[i]["辅助单位"] = mydt.Rows[0]["辅助单位"];

                            // Passes the order's production department to the top frame's
                            // txtManufacturer field; JsText escapes it for the single-quoted
                            // script string.
                            JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_top\"].untreadhave_main_topEdit.txtManufacturer.value='" + JsText(dbhexie.theDataSet.Tables["生产控制_已审订单"].Rows[0]["生产部门"].ToString()) + "'");

                            // Reads the material's batch-control and auxiliary-quantity flags,
                            // which decide whether 批号 and 辅助量 can be edited.
                            strSql = "Select 批次管理,辅助量控制  from  物料档案_控制档案 where   物料编号='" + SqlText(theDTable.Rows[i]["物料编号"].ToString()) + "'";
                            dbhexie.ExecuteSelectCommand(strSql, "物料档案_控制档案_批次管理_辅助量控制");
                            mydt = dbhexie.theDataSet.Tables["物料档案_控制档案_批次管理_辅助量控制"];
                            if (mydt.Rows.Count > 0)
                            {
                                if (mydt.Rows[0]["批次管理"].ToString().ToLower() == "true")
                                {
                                    // For a batch-controlled material, the asterisk marker or a
                                    // null is turned into an empty string, which makes
                                    // DataGridPro_Text render an editable batch input that
                                    // IFDataFull then requires.
                                    if (theDTable.Rows[i]["批号"].ToString() == "**********" || theDTable.Rows[i]["批号"] == System.DBNull.Value)
                                    {
                                        theDTable.Rows[i]["批号"] = "";
                                    }
                                }
                                else
                                {
                                    // For a material without batch control, the batch is set to
                                    // the asterisk marker, which DataGridPro_Text renders
                                    // read-only and IFDataFull accepts.
                                    theDTable.Rows[i]["批号"] = "**********";
                                }
                                if (mydt.Rows[0]["辅助量控制"].ToString().ToLower() == "true")
                                {
                                    if (theDTable.Rows[i]["辅助量"] == System.DBNull.Value)
                                    {
                                        theDTable.Rows[i]["辅助量"] = 0;
                                    }

                                }
                                else
                                {
                                    // Without auxiliary control, a null 辅助量 makes column 11
                                    // read-only and leaves it out of the IFDataFull check.
                                    theDTable.Rows[i]["辅助量"] = System.DBNull.Value;
                                    theDTable.Rows[i]["辅助单位"] = "";
                                }
                            }
                        }
                        else
                        {
                            // An unknown order and line clears the line number so the row cannot
                            // pass IFDataFull until it is corrected.
                            theDTable.Rows[i]["行号"] = System.DBNull.Value;
                            JSUtil.Alert(this, "第 " + System.Convert.ToString(i + 1) + " 行此生产单号不存在，请重新输入！");
                        }


                    }
                }
                if ("Name" + i.ToString() + "Row5" == strLocation && theDTable.Rows[i]["仓库编号"].ToString() != "")
                {
                    // Accepts the warehouse only if the user's employee number is in its
                    // comma-separated 负责人 list. Wrapping both sides in commas makes "E01,E02"
                    // match ",E02," exactly and not "E0".
                    string strSql = "Select top 1 仓库编号 from 仓储库存_仓库编号  where 仓库编号='" + SqlText(theDTable.Rows[i]["仓库编号"].ToString()) + "' and (','+负责人+',' like  '%,'+(select top 1 员工编号 from 基础信息_员工编号 where  用户帐号='" + SqlText(Session["uid"].ToString()) + "')+',%')";
                    if (dbhexie.ExecuteSelectCommand(strSql, "仓储库存_仓库编号") < 1)
                    {
                        JSUtil.Alert(this, "你输入的仓库不存在或你无权使用，请重新输入！");
                        theDTable.Rows[i]["仓库编号"] = "";
                        return;
                    }

                    string strSql1 = string.Format ("Select count(*) as 名称 from  仓储库存_物料数量  where  物料编号='{0}'  and  批次编号='{1}' and  仓库编号='{2}'", SqlText(theDTable.Rows[i]["物料编号"].ToString()), SqlText(theDTable.Rows[i]["批号"].ToString()), SqlText(theDTable.Rows[i]["仓库编号"].ToString()));
                    dbhexie.ExecuteSelectCommand(strSql1, "仓储库存_物料数量");
                    // A zero count of stock rows for this material, batch and warehouse triggers
                    // an alert, but the warehouse value is kept.
                    if ((int)dbhexie.theDataSet.Tables["仓储库存_物料数量"].Rows[0]["名称"] < 1)
                    {
                        JSUtil.Alert(this, "第" + System.Convert.ToString(i + 1) + "行物料仓库档无此仓库！");
                        return;
                    }
                    dbhexie.theDataSet.Tables["仓储库存_物料数量"].Clear();
                }
                if ("Name" + i.ToString() + "Row6" == strLocation && theDTable.Rows[i]["批号"].ToString() != "" && theDTable.Rows[i]["批号"].ToString() != "**********")
                {
                    
                    // Rejects a batch that another row already uses with the same material and
                    // warehouse. The batch is cleared, and i and j are raised by one so the alert
                    // shows 1-based row numbers.
                    for (int j = 0; j < theDTable.Rows.Count; j++)
                    {
                        if (theDTable.Rows[i]["批号"].ToString() != "" && theDTable.Rows[i]["批号"].ToString() == theDTable.Rows[j]["批号"].ToString() && theDTable.Rows[i]["仓库编号"].ToString() != ""
                            && theDTable.Rows[j]["仓库编号"].ToString() == theDTable.Rows[i]["仓库编号"].ToString() && theDTable.Rows[j]["物料编号"].ToString() != "" &&
                            theDTable.Rows[i]["物料编号"].ToString() == theDTable.Rows[j]["物料编号"].ToString() && i != j)
                        {
                            theDTable.Rows[i]["批号"] = "";
                            j++;
                            i++;
                            JSUtil.Alert(this, "第" + i.ToString() + "行与第" + j.ToString() + "行资料重复，请重新输入！");
                            return;
                        }
                    }

                    // The batch must already exist in stock for this material and warehouse;
                    // otherwise the batch is cleared.
                    string strSql1 = string.Format("Select count(*) as 名称 from  仓储库存_物料数量  where  物料编号='{0}'  and  批次编号='{1}' and  仓库编号='{2}'", SqlText(theDTable.Rows[i]["物料编号"].ToString()), SqlText(theDTable.Rows[i]["批号"].ToString()), SqlText(theDTable.Rows[i]["仓库编号"].ToString()));
                    dbhexie.ExecuteSelectCommand(strSql1, "仓储库存_物料数量");
                    if ((int)dbhexie.theDataSet.Tables["仓储库存_物料数量"].Rows[0]["名称"] < 1)
                    {
                        theDTable.Rows[i]["批号"] = "";
                        JSUtil.Alert(this, "第" + System.Convert.ToString(i + 1) + "行物料仓库档无此批号！");
                        return;
                    }
                    dbhexie.theDataSet.Tables["仓储库存_物料数量"].Clear();
                }
                if ("Name" + i.ToString() + "Row5" == strLocation || "Name" + i.ToString() + "Row6" == strLocation || "Name" + i.ToString() + "Row9" == strLocation)
                {
                    // The stock check runs only when the return quantity, warehouse and batch are
                    // all filled.
                    if (theDTable.Rows[i]["退制数量"].ToString() != "" && theDTable.Rows[i]["仓库编号"].ToString()!="" && theDTable.Rows[i]["批号"].ToString()!="")
                    {
                        // When the first column of control record 7102 reads "N", stock on hand is
                        // not checked at all.
                        string strSql = "Select 现有量控制 From  系统数据_业务控制  where 业务编号='7102'";
                        dbhexie.ExecuteSelectCommand(strSql, "系统数据_业务控制");
                        if (dbhexie.theDataSet.Tables["系统数据_业务控制"].Rows[0][0].ToString() == "N")
                        {
                            return;
                        }
                        // An empty batch is looked up under the asterisk marker. When no stock row
                        // is found, the quantity on hand is treated as 0.
                        strSql = string.Format ("select 现有数量  from  仓储库存_物料数量  where  物料编号='{0}' and   批次编号='{1}' and 仓库编号='{2}'", SqlText(theDTable.Rows[i]["物料编号"].ToString()), SqlText(theDTable.Rows[i]["批号"].ToString() == "" ? "**********" : theDTable.Rows[i]["批号"].ToString()), SqlText(theDTable.Rows[i]["仓库编号"].ToString()));
                        double num = 0;
                        dbhexie.ExecuteSelectCommand(strSql, "仓储库存_物料数量");
                        if (dbhexie.theDataSet.Tables["仓储库存_物料数量"].Rows.Count > 0)
                        {
                            num = (double)dbhexie.theDataSet.Tables["仓储库存_物料数量"].Rows[0]["现有数量"];
                        }
                        // For example, a return of 12 against 10 on hand raises an alert showing
                        // 10.
                        if (num < (double)theDTable.Rows[i]["退制数量"])
                        {
                            JSUtil.Alert(this, "第" + System.Convert.ToString(i + 1) + "行的“" + theDTable.Rows[i]["物料编号"].ToString() + "”物料库存量只有：" + num.ToString());

                            strSql = "Select 批次更新 From  系统数据_业务控制  where 业务编号='7102'";
                            dbhexie.theDataSet.Tables["系统数据_业务控制"].Clear();
                            dbhexie.ExecuteSelectCommand(strSql, "系统数据_业务控制");
                            // Only when the 批次更新 setting of record 7102 is "Y" is the too-large
                            // return quantity cleared; otherwise it is kept after the alert.
                            if (dbhexie.theDataSet.Tables["系统数据_业务控制"].Rows[0]["批次更新"].ToString() == "Y")
                            {
                                theDTable.Rows[i]["退制数量"] = System.DBNull.Value;
                            }
                            
                        }

                    }

                }
                // A reason code typed into the cell must exist in 基础信息_原因码表, or it is cleared.
                if ("Name" + i.ToString() + "Row12" == strLocation && theDTable.Rows[i]["原因码"].ToString() != "")
                {
                    string strSql = "select  top 1 原因码 from  基础信息_原因码表 where 原因码='" + SqlText(theDTable.Rows[i]["原因码"].ToString()) + "'";
                    if (dbhexie.ExecuteSelectCommand(strSql, "基础信息_原因码表") < 1)
                    {
                        JSUtil.Alert(this, "你输入的原因码错误，请重新输入！");
                        theDTable.Rows[i]["原因码"] = "";
                    }
                }


            }
        }

        /// <summary>
        /// Copies the posted inputs of every rendered row back into the ViewState table. It does
        /// nothing when no table was stored. Bound read-only columns keep their stored values, and
        /// the cell named in HiddenCommonLocation is passed to DataGridPro_NumberToValue.
        /// </summary>
        private void DataGridPro_TOtable()
        {
            if (ViewState["theDTable"] == null)
            {
                return;
            }
            else
            {
                theDTable = (DataTable)ViewState["theDTable"];
            }
            // Row count comes from the grid items of this request, which match the table because
            // DataGridPro_Text rendered the grid from it.
            for (int i = 0; i < DataGridPro1.theDataGrid.Items.Count; i++)
            {
                theDTable.Rows[i]["生产订单号"] = Request.Form["Name" + i.ToString() + "Row1"];
                // A line number that does not convert keeps its old value and only triggers an
                // alert.
                if (Request.Form["Name" + i.ToString() + "Row2"] != "")          //行号
                {
                    try
                    {
                        theDTable.Rows[i]["行号"] = System.Convert.ToInt16(Request.Form["Name" + i.ToString() + "Row2"]);
                    }
                    catch
                    {
                        JSUtil.Alert(this, "第" + System.Convert.ToString(i + 1) + "行的行号类型出错，请重新输入！");
                    }
                }
                else
                {
                    theDTable.Rows[i]["行号"] = System.DBNull.Value;
                }
                theDTable.Rows[i]["仓库编号"] = Request.Form["Name" + i.ToString() + "Row5"];
                // A row with no batch or with the asterisk marker takes the posted value as it
                // stands, which for the read-only input is the marker. Otherwise, a posted marker
                // is stored as an empty string.
                if (theDTable.Rows[i]["批号"] == System.DBNull.Value || theDTable.Rows[i]["批号"].ToString() == "**********")
                {
                    theDTable.Rows[i]["批号"] = Request.Form["Name" + i.ToString() + "Row6"];
                }
                else
                {
                    theDTable.Rows[i]["批号"] = (Request.Form["Name" + i.ToString() + "Row6"] == "**********" ? "" : Request.Form["Name" + i.ToString() + "Row6"]);
                }
               
                if (Request.Form["Name" + i.ToString() + "Row9"] != "")
                {
                    try
                    {
                        theDTable.Rows[i]["退制数量"] = System.Convert.ToSingle(Request.Form["Name" + i.ToString() + "Row9"]);
                        // A zero return quantity is stored as null, so IFDataFull reports it as
                        // missing.
                        if (theDTable.Rows[i]["退制数量"].ToString() == "0")
                        {
                            theDTable.Rows[i]["退制数量"] = System.DBNull.Value;
                        }
                    }
                    catch
                    {
                        theDTable.Rows[i]["退制数量"] = System.DBNull.Value;
                        JSUtil.Alert(this, "第" + System.Convert.ToString(i + 1) + "行退制数量类型出错，请重新输入！");
                    }
                    // The return quantity is cleared when it exceeds 入库数量 or when no 入库数量 is
                    // known. For example, 90 against 80 received is rejected.
                    if (theDTable.Rows[i]["入库数量"].ToString() == "" || (theDTable.Rows[i]["退制数量"].ToString() != "" && (double)theDTable.Rows[i]["退制数量"] > (double)theDTable.Rows[i]["入库数量"]))
                    {
                        theDTable.Rows[i]["退制数量"] = System.DBNull.Value;
                        JSUtil.Alert(this, "第 " + System.Convert.ToString(i + 1) + " 行退制数量不能大于入库数量！");
                    }
                }
                else
                {
                    theDTable.Rows[i]["退制数量"] = System.DBNull.Value;
                }
                // A blank auxiliary input becomes 0 only while the row is under auxiliary control,
                // that is, while the value is not null; null rows stay null.
                if (Request.Form["Name" + i.ToString() + "Row11"] != "")          //辅助量
                {
                    try
                    {
                        theDTable.Rows[i]["辅助量"] = System.Convert.ToSingle(Request.Form["Name" + i.ToString() + "Row11"]);
                    }
                    catch
                    {
                        JSUtil.Alert(this, "第" + System.Convert.ToString(i + 1) + "行辅助量类型型出错，请重新输入！");
                    }
                }
                else if (theDTable.Rows[i]["辅助量"] != System.DBNull.Value)
                {
                    theDTable.Rows[i]["辅助量"] = 0;
                }
                theDTable.Rows[i]["原因码"] = Request.Form["Name" + i.ToString() + "Row12"];

               

                //主要用于处理编辑COMBOX的CHANGE事件
                if (Request["HiddenCommonLocation"] != null)
                {
                    if (Request["HiddenCommonLocation"].ToString() == "Name" + i.ToString() + "Row1" || Request["HiddenCommonLocation"].ToString() == "Name" + i.ToString() + "Row2" || Request["HiddenCommonLocation"].ToString() == "Name" + i.ToString() + "Row5" || Request["HiddenCommonLocation"].ToString() == "Name" + i.ToString() + "Row6" || Request["HiddenCommonLocation"].ToString() == "Name" + i.ToString() + "Row9" || Request["HiddenCommonLocation"].ToString() == "Name" + i.ToString() + "Row12")
                    {
                        DataGridPro_NumberToValue(Request["HiddenCommonLocation"].ToString());
                    }
                }
            }
            
        }
        #endregion

        #region 初始化数据gird
        /// <summary>
        /// Loads the document's existing detail lines for business code 7102 and the given number,
        /// with aliases matching the grid headings. It binds them and stores the table in ViewState
        /// for later postbacks.
        /// </summary>
        private void DataGridPro_Init(string strID)
        {
            strShowFileds[0] = "仓储库存_业务子表.采购订单行号 as 序号";
            strShowFileds[1] = "仓储库存_业务子表.采购订单号 as 生产订单号";
            strShowFileds[2] = "仓储库存_业务子表.采购订单行号 as  行号";
            strShowFileds[3] = "仓储库存_业务子表.物料编号";
            strShowFileds[4] = "仓储库存_业务子表.库存单位 as 单位";
            strShowFileds[5] = "仓储库存_业务子表.调入仓库 as  仓库编号";
            strShowFileds[6] = "仓储库存_业务子表.批次编号  as   批号";
            strShowFileds[7] = "生产控制_已审订单.生产数量 as  制造数量";
            // Adds this document's own quantity back, because the stored return total already
            // contains it. For example, 100 arrived, 30 returned including this document's 10,
            // gives 80 available to return again.
            strShowFileds[8] = "coalesce(仓储库存_表变数量.到货数量1,0) - coalesce(仓储库存_表变数量.退货数量,0) + coalesce(仓储库存_业务子表.数量,0)  as  入库数量";
            strShowFileds[9] = "仓储库存_业务子表.数量  as  退制数量";
            strShowFileds[10] = "物料档案_数量档案.辅助单位";
            strShowFileds[11] = "仓储库存_业务子表.辅助量 as  辅助量";
            strShowFileds[12] = "仓储库存_业务子表.原因码";


            // Joins the thirteen expressions into a single SELECT list, in column order.
            string strSql = "select  " + strShowFileds[0];
            for (int i = 1; i <= strShowFileds.GetUpperBound(0); i++)
            {
                strSql = strSql + "," + strShowFileds[i];
            }
            strSql = strSql + "  from  仓储库存_业务子表 left outer join 生产控制_已审订单 on ( 生产控制_已审订单.生产订单号=仓储库存_业务子表.采购订单号  and  生产控制_已审订单.行号=仓储库存_业务子表.采购订单行号) left outer join 仓储库存_表变数量 on ( 仓储库存_业务子表.采购订单号=仓储库存_表变数量.单据编号 and  仓储库存_业务子表.采购订单行号=仓储库存_表变数量.单据行号 and 仓储库存_表变数量.数据表名='生产控制_已审订单' ) left  outer  join   物料档案_数量档案  on (仓储库存_业务子表.物料编号=物料档案_数量档案.物料编号)  where 仓储库存_业务子表.业务编号='7102'  and  仓储库存_业务子表.单据编号='" + SqlText(strID) + "'";
            DBZenberia dbhexie = new DBZenberia();
            dbhexie.ExecuteSelectCommand(strSql, "仓储库存_业务子表");
            theDTable = dbhexie.theDataSet.Tables["仓储库存_业务子表"];
            ShowDataGrid(theDTable);
            ViewState["theDTable"] = theDTable;
        }

        /// <summary>
        /// Renumbers column 0 from 1 before binding, so after a row is deleted the rows read 1, 2,
        /// … with no gaps.
        /// </summary>
        private void ShowDataGrid(DataTable DT)
        {
            for (int i = 1; i <= DT.Rows.Count; i++)
            {
                DT.Rows[i - 1][0] = i;
            }
            DataGridPro1.DataSource = DT;
            DataGridPro1.DataBind();
        }

        /// <summary>
        /// Rebinds the grid and replaces each editable cell's text with an HTML input named
        /// NameiRowj, where i is the row and j the column. These names are what DataGridPro_TOtable
        /// reads back and what the location checks compare against.
        /// </summary>
        private void DataGridPro_Text()
        {
            ShowDataGrid(theDTable);
            string strLocation = "";
            for (int i = 0; i < DataGridPro1.theDataGrid.Items.Count; i++)
            {
                for (int j = 0; j < DataGridPro1.theDataGrid.Columns.Count; j++)
                {
                    strLocation = "Name" + i.ToString() + "Row" + j.ToString();
                    // The column-0 cell gets the location as its id and the click handlers, which
                    // is how a row is addressed for deletion.
                    if (j == 0)
                    {
                        DataGridPro1.theDataGrid.Items[i].Cells[0].Attributes.Add("onclick", "Color_OnClick(this)");
                        DataGridPro1.theDataGrid.Items[i].Cells[0].Attributes.Add("onblur", "Color_Onblur(this)");
                        DataGridPro1.theDataGrid.Items[i].Cells[0].Attributes.Add("id", strLocation);
                        DataGridPro1.theDataGrid.Items[i].Cells[0].Style.Add("TEXT-ALIGN", "center");

                    }
                    // Light blue marks the bound columns that are filled only by lookups and
                    // cannot be typed into.
                    if (j == 0 || j == 3 || j == 4 || j == 7 || j == 8 || j == 10)
                    {
                        DataGridPro1.theDataGrid.Items[i].Cells[j].BackColor = System.Drawing.Color.LightBlue;
                    }
                    if (j == 1)
                    {
                        DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\"  value=\"{1}\" type=\"text\" onchange=\"return DataGridPro_onchange('{2}')\"   OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"   OnFocus=\"return  DataGridPro_OnFocus('{4}')\">", strLocation, HttpUtility.HtmlEncode(theDTable.Rows[i][j].ToString()), strLocation, strLocation, strLocation);
                    }
                    if (j == 2)
                    {
                        DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px;TEXT-ALIGN: center\" value=\"{1}\"  type=\"text\"  onchange=\"return DataGridPro_onchange('{2}')\"    OnFocus=\"return  DataGridPro_OnFocus('{3}')\" >", strLocation, HttpUtility.HtmlEncode(theDTable.Rows[i][j].ToString()), strLocation, strLocation);
                    }
                    if (j == 5)
                    {
                        DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\"{1}\"  type=\"text\" title=\"双击选择\"  onchange=\"return DataGridPro_onchange('{2}')\"   OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"  OnFocus=\"return  DataGridPro_OnFocus('{4}')\">", strLocation, HttpUtility.HtmlEncode(theDTable.Rows[i][j].ToString()), strLocation, strLocation, strLocation);
                    }
                    if (j == 6)
                    {
                        // A null or asterisk batch renders as a read-only input holding the marker
                        // and without change handlers, so no picker or lookup starts from it.
                        if (theDTable.Rows[i]["批号"] == System.DBNull.Value || theDTable.Rows[i]["批号"].ToString() == "**********")
                        {
                            DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\"  readonly value=\"{1}\"   type=\"text\">", strLocation, "**********");
                        }
                        else
                        {
                            DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\"  value=\"{1}\"  type=\"text\" onchange=\"return DataGridPro_onchange('{2}')\"   OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"  OnFocus=\"return  DataGridPro_OnFocus('{4}')\">", strLocation, HttpUtility.HtmlEncode(theDTable.Rows[i][j].ToString()), strLocation, strLocation, strLocation);
                        }
                    }
                    if (j == 9)
                    {
                        DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: right\" value=\"{1}\"  type=\"text\" onchange=\"return DataGridPro_onchange('{2}')\"  OnFocus=\"return  DataGridPro_OnFocus('{3}')\">", strLocation, HttpUtility.HtmlEncode(theDTable.Rows[i][j].ToString()), strLocation, strLocation);
                    }
                    if (j == 11)
                    {
                        // A null auxiliary quantity renders read-only; otherwise a stored 0 is
                        // shown as an empty input.
                        if (theDTable.Rows[i]["辅助量"] == System.DBNull.Value)
                        {
                            DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\"  readonly value=\"{1}\"  type=\"text\">", strLocation,HttpUtility.HtmlEncode(theDTable.Rows[i][j].ToString()));
                        }
                        else
                        {
                            DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: right\"  value=\"{1}\"  type=\"text\">", strLocation, (theDTable.Rows[i][j].ToString() == "0" ? "" : HttpUtility.HtmlEncode(theDTable.Rows[i][j].ToString())));
                        }
                    }
                    if (j == 12)
                    {
                        DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\"{1}\"  type=\"text\"   onchange=\"return DataGridPro_onchange('{2}')\"  title=\"双击选择\" OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"  OnFocus=\"return  DataGridPro_OnFocus('{4}')\">", strLocation, HttpUtility.HtmlEncode(theDTable.Rows[i][j].ToString()), strLocation, strLocation, strLocation);
                    }

                }
            }

        }

        #endregion

        #region 检测所有的文本框不能为空
        /// <summary>
        /// Returns true when the lines are not ready to save, after alerting about the first gap
        /// found. Rows without an order number are skipped, and if every row is skipped the
        /// empty-list alert is shown.
        /// </summary>
        private bool IFDataFull()
        {
            bool returnNUll = true;
            for (int i = 0; i < theDTable.Rows.Count; i++)
            {

                if ((theDTable.Rows[i]["生产订单号"].ToString() != ""))
                {
                    returnNUll = false;
                    if (theDTable.Rows[i]["行号"].ToString() == "")
                    {
                        // Raises i to give a 1-based row number in the message; the method returns
                        // straight after, so the loop does not go on.
                        i++;
                        JSUtil.Alert(this, "第" + i.ToString() + "行的行号不能为空，请输入！");
                        return true;
                    }
                    if (theDTable.Rows[i]["仓库编号"].ToString() == "")
                    {
                        i++;
                        JSUtil.Alert(this, "第" + i.ToString() + "行的仓库编号不能为空，请输入！");
                        return true;
                    }
                    // The asterisk marker counts as a filled batch; only an empty string fails.
                    if (theDTable.Rows[i]["批号"].ToString() != "**********" && theDTable.Rows[i]["批号"].ToString() == "")
                    {
                        i++;
                        JSUtil.Alert(this, "第" + i.ToString() + "行的批号不能为空，请输入！");
                        return true;
                    }
                    if (theDTable.Rows[i]["退制数量"].ToString() == "")
                    {
                        i++;
                        JSUtil.Alert(this, "第" + i.ToString() + "行的退制数量不能为空，请输入！");
                        return true;
                    }
                    // A row under auxiliary control, meaning its value is not null, must have an
                    // auxiliary quantity other than 0.
                    if (theDTable.Rows[i]["辅助量"] != System.DBNull.Value && theDTable.Rows[i]["辅助量"].ToString() == "0")
                    {
                        i++;
                        JSUtil.Alert(this, "第" + i.ToString() + "行的辅助量不能为空，请输入！");
                        return true;
                    }
                }


            }
            if (returnNUll)
            {
                JSUtil.Alert(this, "明细列表不能为空，请输入！");
            }
            return returnNUll;

        }
        #endregion

        #region  处理修改时存储过程  EditSave()

        /// <summary>
        /// Saves the edited document inside one transaction. It updates the header, takes this
        /// document's old quantities out of the order return totals, deletes its old lines, then
        /// inserts each current line and adds its quantity back. It returns 0 on commit, or -1
        /// after a failed check or a rollback.
        /// </summary>
        private int EditSave()
        {
            //检测所有资料是否完整
            if (IFDataFull())
            {
                return -1;
            }
            string strWhere = "";
            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.Connection = sqlConnection1;
            // strMatter holds the header values: index 1 is the document number, 2 the document
            // date and 3 the business unit.
            string[] theStr = (string[])Session["strMatter"];
            sqlConnection1.Open();
            SqlTransaction sqlTran = sqlConnection1.BeginTransaction();
            sqlCmd.Transaction = sqlTran;
            // 修改单据主表
            sqlCmd.CommandText = string.Format("update   仓储库存_业务主表  set   单据日期='{0}',业务单位='{1}',修改日期='{2}',修改人='{3}'  where   业务编号='7102' and   单据编号='{4}'", SqlText(theStr[2]), SqlText(theStr[3]), System.DateTime.Now.ToString(), SqlText(Session["uid"].ToString()), SqlText(theStr[1]));
            try
            {
                sqlCmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                sqlTran.Rollback();
                sqlConnection1.Close();
                JSUtil.Alert(this, "修改仓储库存_业务主表记录出错，出错原因为：" + ex.Message.ToString());
                return -1;
            }

            //修改明细表,先将原来的删除,再增加
            //本单原有的退制数量先从订单的退货数量中减去
            sqlCmd.CommandText = "update 仓储库存_表变数量 set 退货数量=coalesce(退货数量,0)-(select sum(s.数量) from 仓储库存_业务子表 s where s.业务编号='7102' and s.单据编号=@p0 and s.采购订单号=仓储库存_表变数量.单据编号 and s.采购订单行号=仓储库存_表变数量.单据行号) where 数据表名='生产控制_已审订单' and exists (select * from 仓储库存_业务子表 s where s.业务编号='7102' and s.单据编号=@p0 and s.采购订单号=仓储库存_表变数量.单据编号 and s.采购订单行号=仓储库存_表变数量.单据行号)";
            sqlCmd.Parameters.Add(new SqlParameter("@p0", theStr[1]));
            try
            {
                sqlCmd.ExecuteNonQuery();
                sqlCmd.Parameters.Clear();
                // Parameters are cleared first so the delete and later statements run on the same
                // command without @p0.
                sqlCmd.CommandText = "delete  from   仓储库存_业务子表    where  业务编号='7102'  and  单据编号='" + SqlText(theStr[1]) + "'";
                sqlCmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                sqlTran.Rollback();
                sqlConnection1.Close();
                JSUtil.Alert(this, "对仓储库存_业务子表操作失败，失败原因：" + ex.Message.ToString());
                return -1;
            }
            int j = 1;
            for (int i = 0; i < theDTable.Rows.Count; i++)
            {
                if (theDTable.Rows[i]["生产订单号"].ToString() != "")
                {

                    // The return quantity is written to both 数量 and 采购数量, and the same quantity is
                    // later added to the order's return total.
                    sqlCmd.CommandText = string.Format("insert into 仓储库存_业务子表(业务编号,单据编号,行号,采购订单号,采购订单行号,物料编号,库存单位,调入仓库,数量,采购数量,组号,数据类型,影响成本,采购库存比,是否检验, 原因码, 批次编号,辅助量 )values ('7102','{0}',{1},'{2}',{3},'{4}','{5}','{6}',{7},{8},'{9}','R','N',{10},'{11}','{12}'    ,'{13}',{14})", SqlText(theStr[1]), j.ToString(), SqlText(theDTable.Rows[i]["生产订单号"].ToString()), (theDTable.Rows[i]["行号"].ToString() == "" ? "null" : theDTable.Rows[i]["行号"].ToString()), SqlText(theDTable.Rows[i]["物料编号"].ToString()), SqlText(theDTable.Rows[i]["单位"].ToString()), SqlText(theDTable.Rows[i]["仓库编号"].ToString()), theDTable.Rows[i]["退制数量"].ToString(), theDTable.Rows[i]["退制数量"].ToString(), "71", "1", strWhere, SqlText(theDTable.Rows[i]["原因码"].ToString()), SqlText(theDTable.Rows[i]["批号"].ToString()), (theDTable.Rows[i]["辅助量"].ToString() == "" ? "null" : theDTable.Rows[i]["辅助量"].ToString()));
                    try
                    {
                        sqlCmd.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        JSUtil.Alert(this, "修改仓储库存_业务子表记录出错，出错原因为：" + ex.Message.ToString());
                        sqlTran.Rollback();
                        sqlConnection1.Close();
                        return -1;
                    }

                    // Either updates the order line's existing return total or creates the row for
                    // it, so each order line keeps one running 退货数量.
                    sqlCmd.CommandText = string.Format("select count(*) from  仓储库存_表变数量  where  数据表名='生产控制_已审订单' and  单据编号='{0}' and  单据行号={1}", SqlText(theDTable.Rows[i]["生产订单号"].ToString()), (theDTable.Rows[i]["行号"].ToString() == "" ? "null" : theDTable.Rows[i]["行号"].ToString()));
                    if ((int)sqlCmd.ExecuteScalar() > 0)
                    {
                        sqlCmd.CommandText = string.Format("update 仓储库存_表变数量  set   退货数量=coalesce(退货数量,0)+{0}  where  数据表名='生产控制_已审订单' and  单据编号='{1}' and  单据行号={2}", theDTable.Rows[i]["退制数量"].ToString(), SqlText(theDTable.Rows[i]["生产订单号"].ToString()), (theDTable.Rows[i]["行号"].ToString() == "" ? "null" : theDTable.Rows[i]["行号"].ToString()));

                    }
                    else
                    {
                        sqlCmd.CommandText = string.Format("insert   into 仓储库存_表变数量 ( 退货数量,数据表名,单据编号,单据行号) values({0},'生产控制_已审订单','{1}',{2})", theDTable.Rows[i]["退制数量"].ToString(), SqlText(theDTable.Rows[i]["生产订单号"].ToString()), (theDTable.Rows[i]["行号"].ToString() == "" ? "null" : theDTable.Rows[i]["行号"].ToString()));
                    }
                    try
                    {
                        sqlCmd.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        JSUtil.Alert(this, "对表操作失败！失败原因：" + ex.Message.ToString());
                        sqlTran.Rollback();
                        sqlConnection1.Close();
                        return -1;
                    }
                    j++;
                }
            }
            // Commits only after every line and total is written; each earlier failure has already
            // rolled back and closed the connection.
            sqlTran.Commit();
            sqlConnection1.Close();
            return 0;
        }

        #endregion

        #region 文本值转为SQL字符串
        /// <summary>
        /// Doubles single quotes so a value fits inside a quoted SQL literal; null is passed
        /// through.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Escapes a value for a single- or double-quoted JavaScript string. Backslashes are
        /// escaped first so the added ones are not doubled; line breaks become \r and \n; and angle
        /// brackets become \x3c and \x3e, so the text cannot close the surrounding script tag.
        /// </summary>
        private static string JsText(string strValue)
        {
            return strValue.Replace("\\","\\\\").Replace("'","\\'").Replace("\"","\\\"").Replace("\r","\\r").Replace("\n","\\n").Replace("<","\\x3c").Replace(">","\\x3e");
        }
        #endregion

	}
}
