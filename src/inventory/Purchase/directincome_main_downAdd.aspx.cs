/*
 * Runs the editable detail grid of a receipt entry page. The line items live in a DataTable kept
 * in ViewState, and each cell is rendered as an HTML input named Name{row}Row{column}. On postback
 * the posted inputs are copied back into the table. Changed or chosen codes are checked against
 * the database, and related fields such as unit, depot and batch state are filled in. Codes picked
 * in chooser dialogs come back through ViewState["KindCommon"] and Session["thingNumber"].
 * Commands passed in Session["Event"] add a row, delete a row, or save the header and all filled
 * rows in one SQL transaction.
 */
namespace brametra.inventory.Purchase
{
	using System;
	using System.Data;
	using System.Drawing;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
    using System.Configuration;
    using System.Data.SqlClient;

	/// <summary>
	/// Code-behind page. Grid columns are built in the Init handler, and the table is created or
	/// reloaded in Page_Load, so the Init handler must run first.
	/// </summary>
	public class directincome_main_downAdd : System.Web.UI.Page
	{
        /// <summary>
        /// Custom grid whose inner theDataGrid holds the 11 columns added in
        /// directincome_main_downAdd_Init.
        /// </summary>
        protected brametra.CustomControl.DataGridPro DataGridPro1;
        /// <summary>
        /// Holds the 11 header names set in the Init handler. DataGridPro_Init overwrites it with
        /// the SQL select expressions for the same 11 columns, in the same order.
        /// </summary>
        protected string[] strShowFileds;
        /// <summary>
        /// Working reference to the table read from ViewState["DTable"]. Methods reload it before
        /// editing, and column indexes 0 to 10 line up with the grid columns.
        /// </summary>
        protected System.Data.DataTable DTable;
        /// <summary>
        /// Order per request: check the login, rebuild or reload the table, apply a pending dialog
        /// choice or open a new dialog, run a pending Session command, then blank the client hidden
        /// fields.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            // No user id in Session ends the request with a redirect to the login page, so nothing
            // below runs.
            if (Session["uid"] == null || Session["uid"].ToString() == "")
            {
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
                return;
            }
            UIUtil.ResetDataGridColumnWidth(DataGridPro1, 469);
            #region 页面第一次加载
            // First load builds five blank rows. It also drops any Session["thingNumber"] left by
            // an earlier page, which would otherwise be taken as a dialog result.
            if (!Page.IsPostBack)
            {
                DataGridPro_Init();
                DataGridPro_Text();
                Session["thingNumber"] = null;
            }
            else
                if (Session["thingNumber"] == null || this.ViewState["KindCommon"] == null)
                {
                    // Runs on a postback with no dialog result pending. Typed values are copied
                    // from the form into the table before re-rendering; with a result pending,
                    // DataGridPro_InsertNumber loads the stored table instead.
                    DataGridPro_TOtable();
                    DataGridPro_Text();
                }
            #endregion
            #region 首先判断是否有物料编号、仓库编号、原因码选择返回（ Session["thingNumber"] != null）
            // KindCommon holds the cell name saved when the dialog was opened, and its last four
            // characters pick the case. For example, "Name3Row1" ends in "Row1" and "Name3Row10"
            // ends in "ow10", so the two are kept apart. Both state values are cleared only in a
            // matched case.
            if (this.ViewState["KindCommon"] != null && Session["thingNumber"] != null)
            {
                switch (this.ViewState["KindCommon"].ToString().Substring(this.ViewState["KindCommon"].ToString().Length - 4, 4))
                {
                    case "Row1":
                        DataGridPro_InsertNumber(this.ViewState["KindCommon"].ToString(), Session["thingNumber"].ToString());
                        Session["thingNumber"] = null;
                        this.ViewState["KindCommon"] = null;
                        break;
                    case "ow10":
                        DataGridPro_InsertNumber(this.ViewState["KindCommon"].ToString(), Session["thingNumber"].ToString());
                        Session["thingNumber"] = null;
                        this.ViewState["KindCommon"] = null;
                        break;
                    case "Row5":
                        // The depot chooser returns a string array rather than a string, and only
                        // its first element is inserted.
                        DataGridPro_InsertNumber(this.ViewState["KindCommon"].ToString(), ((string[])Session["thingNumber"])[0] );
                        Session["thingNumber"] = null;
                        this.ViewState["KindCommon"] = null;
                        break;
                }
            }
            else  // 没有物料编号、仓库编号、原因码选择返回
            {
                // The length test keeps Substring from failing on short values. HiddenCommon names
                // the double-clicked cell, and its last four characters choose which dialog opens.
                if (Request["HiddenCommon"] != null && Request["HiddenCommon"].Length > 4)
                {
                    switch (Request["HiddenCommon"].Substring(Request["HiddenCommon"].Length - 4, 4))
                    {
                        case "Row1":
                            // Session["strWhere"] carries the filter for the goods chooser: stock
                            // items whose control record does not have 使用状态 4.
                            Session["strWhere"] = "  物料档案_基本档案.库存='S' and 物料档案_基本档案.物料编号 in (SELECT 物料编号  FROM 物料档案_控制档案  WHERE (使用状态 <> 4) ) ";
                            JSUtil.OpenDialog(this, "goodsNumber_choose.aspx", 580, 500, "directincome_main_downAdd");
                            // Saving the cell name lets the later postback, once the dialog has
                            // put its pick in Session["thingNumber"], write that pick into this
                            // cell.
                            this.ViewState["KindCommon"] = Request["HiddenCommon"];
                            break;
                        case "ow10":
                            JSUtil.OpenDialog(this, "cause_choose.aspx", 240, 500, "directincome_main_downAdd");
                            this.ViewState["KindCommon"] = Request["HiddenCommon"];
                            break;
                        case "Row5":
                            JSUtil.OpenDialog(this, "depot_choose_dialog.aspx", 380, 500, "directincome_main_downAdd");
                            this.ViewState["KindCommon"] = Request["HiddenCommon"];
                            break;
                    }
                }
            }
            #endregion
            #region 判断是按钮执行（ Session["Event"] != null）
            // Session["Event"] carries a command for this page. Each handled case sets it to null
            // first or right after, so the command runs only once.
            if (Session["Event"] != null)
            {
                switch (Session["Event"].ToString())
                {
                    case "DelRow":
                        // HiddenCommonLocation must be the id of a row's column-0 cell
                        // (Name{i}Row0), which DataGridPro_Text places on that cell.
                        DataGridPro_DelRow(Request["HiddenCommonLocation"]);
                        DataGridPro_Text();
                        Session["Event"] = null;
                        break;
                    case "AddRow":
                        // DTable here is the table that DataGridPro_TOtable loaded on this
                        // postback. A blank row is appended, then numbered and rendered.
                        DTable.Rows.Add(DTable.NewRow());
                        ShowDataGrid(DTable);
                        DataGridPro_Text();
                        Session["Event"] = null;
                        break;
                    case "AddSave":
                        Session["Event"] = null;
                        // On failure the event becomes "AddSaveMiss" and the top frame's form is
                        // submitted. On success the left frame and both main frames are reloaded
                        // with the show pages for document number strMatter[1].
                        if (AddSave() == -1)
                        {
                            Session["Event"] = "AddSaveMiss";
                            JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].directincome_top");
                        }
                        else
                        {
                            Session["Event"] = "ShowAll";
                            Session["EventArg"] = "Yes{************}";
                            JSUtil.ExecuteBlock(this, "parent.frames[\"frame_left\"].directincome_left.submit();\n parent.frames[\"frame_main_top\"].location=\"directincome_main_topShow.aspx?strNumber=" + Server.UrlEncode(((string[])Session["strMatter"])[1]) + "\"");
                            JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].location=\"directincome_main_downShow.aspx?strNumber=" + Server.UrlEncode(((string[])Session["strMatter"])[1]) + "\"");
                        }
                        break;
                }
            }
            #endregion
            // Blanks the hidden fields in the browser after each render, so the next postback does
            // not replay the same cell command.
            JSUtil.ExecuteBlock(this, "document.all.HiddenCommon.value=\"\";\n document.all.HiddenCommonLocation.value=\"\";");
        }
        /// <summary>
        /// 功能：删除行
        /// </summary>
        /// <param name="strLocation"></param>
        private void DataGridPro_DelRow(string strLocation)
        {
            // Stops at fewer than two rows, so the grid always keeps at least one row. The match
            // uses the column-0 cell id. For example, "Name2Row0" removes the third row, and
            // ShowDataGrid then renumbers the former fourth row as 3.
            DTable = (DataTable)this.ViewState["DTable"];
            if (DTable.Rows.Count < 2) return;
            for (int i = 0; i < DTable.Rows.Count; i++)
            {
                if ("Name" + i.ToString() + "Row0" == strLocation)
                {
                    DTable.Rows.RemoveAt(i);
                    ShowDataGrid(DTable);
                    break;
                }
            }
        }
        /// <summary>
        /// 功能：双击插入数据到明细列表
        /// </summary>
        /// <param name="strLocation">单元格位置</param>
        /// <param name="strNumber">编号</param>
        private void DataGridPro_InsertNumber(string strLocation, string strNumber)
        {
            // Puts the chosen code into the column named by the cell suffix. A material code
            // (Row1) and a depot code (Row5) are then checked and expanded by
            // DataGridPro_NumberToValue; a reason code (Row10) is only stored. Comparisons are
            // exact, so "Name1Row10" never matches "Name1Row1".
            DTable = (DataTable)this.ViewState["DTable"];
            for (int i = 0; i < DTable.Rows.Count; i++)
            {
                if ("Name" + i.ToString() + "Row1" == strLocation)
                {
                    DTable.Rows[i]["物料编号"] = strNumber;
                    DataGridPro_NumberToValue(strLocation);
                }
                if ("Name" + i.ToString() + "Row5" == strLocation)
                {
                    DTable.Rows[i]["仓库编号"] = strNumber;
                    DataGridPro_NumberToValue(strLocation);
                }
                if ("Name" + i.ToString() + "Row10" == strLocation)
                {
                    DTable.Rows[i]["原因码"] = strNumber;
                }
            }
            // Re-renders all inputs, because the rows changed since the last binding.
            DataGridPro_Text();
        }
        /// <summary>
        /// 根据编号自动生成相关数据
        /// </summary>
        /// <param name="strLocation"></param>
        private void DataGridPro_NumberToValue(string strLocation)
        {
            // Validates the code in the cell named by strLocation and updates that row. It returns
            // early on the first material or depot failure, leaving later rows untouched.
            DBZenberia db = new DBZenberia();
            DTable = (DataTable)this.ViewState["DTable"];
            string strsql;
            for (int i = 0; i < DTable.Rows.Count; i++)
            {
                if ("Name" + i.ToString() + "Row1" == strLocation || "Name" + i.ToString() + "Row2" == strLocation)
                {
                    // An empty material code resets every column of the row to DBNull, including
                    // the sequence number, which ShowDataGrid rewrites on the next render.
                    if (DTable.Rows[i]["物料编号"].ToString() == "")
                    {
                        for (int j = 0; j < DTable.Columns.Count; j++) DTable.Rows[i][j] = System.DBNull.Value;
                        return;
                    }
                    // The duplicate scan skips the row itself and empty codes. Before alerting, i
                    // and j are raised to 1-based numbers: editing index 2 with the same code as
                    // index 0 reports rows 3 and 1.
                    for (int j = 0; j < DTable.Rows.Count; j++)
                    {
                        if (DTable.Rows[j]["物料编号"].ToString() != "" && DTable.Rows[i]["物料编号"].ToString() == DTable.Rows[j]["物料编号"].ToString() && i != j)
                        {
                            DTable.Rows[i]["物料编号"] = "";
                            j++;
                            i++;
                            JSUtil.Alert(this, "第" + i.ToString() + "行物料编号与第" + j.ToString() + "行物料编号重复，请重新输入！");
                            return;
                        }
                    }
                    // A material whose control record has 使用状态 4 is refused, and the whole row is
                    // cleared.
                    strsql = "SELECT 物料编号  FROM 物料档案_控制档案  WHERE 使用状态=4 and 物料编号='" + SqlText(DTable.Rows[i]["物料编号"].ToString()) + "'";
                    if (db.ExecuteSelectCommand(strsql, " 物料档案_控制档案") > 0)
                    {
                        JSUtil.Alert(this, "第" + Convert.ToString(i + 1) + "行的物料编号已作废，请重新输入！");
                        for (int j = 0; j < DTable.Columns.Count; j++) DTable.Rows[i][j] = System.DBNull.Value;
                        return;
                    }
                    // The material must exist with 库存 'S'. From its first result row, the stock
                    // unit, default depot and auxiliary unit are copied into the grid row.
                    strsql = "SELECT 物料档案_基本档案.物料编号, 物料名称, 缺省仓库,库存单位,辅助单位 FROM 物料档案_基本档案 " +
                             "LEFT OUTER JOIN  物料档案_数量档案 ON 物料档案_基本档案.物料编号 = 物料档案_数量档案.物料编号 " + 
                             "where  ( 物料档案_基本档案.库存='S' ) and  物料档案_基本档案.物料编号='" + SqlText(DTable.Rows[i]["物料编号"].ToString()) + "'";
                    if (db.ExecuteSelectCommand(strsql, "物料档案_基本档案_物料编号") < 1)
                    {
                        JSUtil.Alert(this, "第" + Convert.ToString(i + 1) + "行的物料编号不存在或不是库存品，请重新输入！");
                        for (int j = 0; j < DTable.Columns.Count; j++) DTable.Rows[i][j] = System.DBNull.Value;
                        return;
                    }
                    DataTable DT = db.theDataSet.Tables["物料档案_基本档案_物料编号"];
                    DTable.Rows[i]["单位"] = DT.Rows[0]["库存单位"];
                    DTable.Rows[i]["仓库编号"] = DT.Rows[0]["缺省仓库"];
                    DTable.Rows[i]["辅助单位"] = DT.Rows[0]["辅助单位"];
                    // With batch control on, a placeholder batch is cleared so the user must type
                    // one. With it off, the placeholder is set; DataGridPro_Text then renders the
                    // input read-only and IFDataFull skips the batch check.
                    strsql = "Select 批次管理,辅助量控制  from  物料档案_控制档案 where   物料编号='" + SqlText(DTable.Rows[i]["物料编号"].ToString()) + "'";
                    db.ExecuteSelectCommand(strsql, "物料档案_控制档案_批次管理_辅助量控制");
                    DT = db.theDataSet.Tables["物料档案_控制档案_批次管理_辅助量控制"];
                    if (DT.Rows.Count > 0)
                    {
                        if (DT.Rows[0]["批次管理"].ToString().ToLower() == "true")
                        {
                            if (DTable.Rows[i]["批号"].ToString() == "**********") DTable.Rows[i]["批号"] = "";
                        }
                        else
                            DTable.Rows[i]["批号"] = "**********";
                        // With auxiliary control on, a null quantity becomes 0, so the input
                        // renders editable and IFDataFull requires a value. With it off, the
                        // quantity is DBNull and the unit blank, so the input renders read-only.
                        if (DT.Rows[0]["辅助量控制"].ToString().ToLower() == "true")
                        {
                            if (DTable.Rows[i]["验收辅助量"] == System.DBNull.Value) DTable.Rows[i]["验收辅助量"] = 0;
                        }
                        else
                        {
                            DTable.Rows[i]["验收辅助量"] = System.DBNull.Value;
                            DTable.Rows[i]["辅助单位"] = "";
                        }
                    }
                }
                if ("Name" + i.ToString() + "Row4" == strLocation && DTable.Rows[i]["单位"].ToString() != "")
                {
                    // The typed unit must equal either the stock unit or the purchase unit for
                    // this material; otherwise it is blanked.
                    strsql = string.Format("Select  库存单位,采购单位  from  物料档案_数量档案  where  物料编号='{0}' and (库存单位='{1}'  or  采购单位='{2}')", 
                                        SqlText(DTable.Rows[i]["物料编号"].ToString()), SqlText(DTable.Rows[i]["单位"].ToString()), SqlText(DTable.Rows[i]["单位"].ToString()));
                    if (db.ExecuteSelectCommand(strsql, "物料档案_数量档案") < 1)
                    {
                        JSUtil.Alert(this, "你输入的单位没有定义，请重新输入！");
                        DTable.Rows[i]["单位"] = "";
                    }
                }
                //仓库
                if ("Name" + i.ToString() + "Row5" == strLocation && DTable.Rows[i]["仓库编号"].ToString() != "")
                {
                    // The depot must exist and list the current user's employee number in its
                    // comma-separated 负责人. Commas are added on both sides so "E1" does not match
                    // inside "E12": ",E1,E12," is tested against "%,E12,%".
                    strsql = "Select top 1 仓库编号 from 仓储库存_仓库编号  where 仓库编号='" + SqlText(DTable.Rows[i]["仓库编号"].ToString()) +
                             "' and (','+负责人+',' like  '%,'+(select top 1 员工编号 from 基础信息_员工编号 where  用户帐号='" + SqlText(Session["uid"].ToString()) + "')+',%')";
                    if (db.ExecuteSelectCommand(strsql, "仓储库存_仓库编号") < 1)
                    {
                        JSUtil.Alert(this, "你输入的仓库不存在或你无权使用，请重新输入！");
                        DTable.Rows[i]["仓库编号"] = "";
                        return;
                    }
                }
                //原因码
                if ("Name" + i.ToString() + "Row10" == strLocation && DTable.Rows[i]["原因码"].ToString() != "")
                {
                    // A reason code not found in the reason table is blanked after the alert, but
                    // the loop continues.
                    strsql = "select  top 1 原因码 from  基础信息_原因码表 where 原因码='" + SqlText(DTable.Rows[i]["原因码"].ToString()) + "'";
                    if (db.ExecuteSelectCommand(strsql, "基础信息_原因码表") < 1)
                    {
                        JSUtil.Alert(this, "你输入的原因码错误，请重新输入！");
                        DTable.Rows[i]["原因码"] = "";
                    }
                }
            }
        }
        /// <summary>
        /// 功能：明细列表转化为DataTable
        /// </summary>
        private void DataGridPro_TOtable()
        {
            // Without a stored table there is nothing to fill, and DTable keeps its value. The
            // loop runs over the rendered item count, which ShowDataGrid set from this same
            // table's row count.
            if (this.ViewState["DTable"] == null) return;
            DTable = (DataTable)this.ViewState["DTable"];
            for (int i = 0; i < DataGridPro1.theDataGrid.Items.Count; i++)
            {
                DTable.Rows[i]["物料编号"] = Request.Form["Name" + i.ToString() + "Row1"];
                DTable.Rows[i]["采购订单号"] = Request.Form["Name" + i.ToString() + "Row2"];
                if (Request.Form["Name" + i.ToString() + "Row3"] != "")
                {
                    try
                    {
                        // A 行号 that fails to convert to a 16-bit integer raises an alert and keeps
                        // the previous value.
                        DTable.Rows[i]["行号"] = System.Convert.ToInt16(Request.Form["Name" + i.ToString() + "Row3"]);
                    }
                    catch
                    {
                        JSUtil.Alert(this, "第" + Convert.ToString(i + 1) + "行的行号类型出错，请重新输入！");
                    }
                }
                else
                    DTable.Rows[i]["行号"] = System.DBNull.Value;
                DTable.Rows[i]["单位"] = Request.Form["Name" + i.ToString() + "Row4"];
                DTable.Rows[i]["仓库编号"] = Request.Form["Name" + i.ToString() + "Row5"];
                // A row with a null or placeholder batch takes the posted text as it is, since the
                // read-only input posts the placeholder back. A row with a typed batch turns a
                // posted placeholder into an empty string.
                if (DTable.Rows[i]["批号"] == System.DBNull.Value || DTable.Rows[i]["批号"].ToString() == "**********")
                    DTable.Rows[i]["批号"] = Request.Form["Name" + i.ToString() + "Row6"];
                else
                    DTable.Rows[i]["批号"] = Request.Form["Name" + i.ToString() + "Row6"] == "**********" ? "" : Request.Form["Name" + i.ToString() + "Row6"];
                // Quantities convert with Convert.ToSingle. Text that fails to convert raises an
                // alert and leaves the quantity DBNull, so IFDataFull later blocks the save.
                if (Request.Form["Name" + i.ToString() + "Row7"] != "")
                {
                    try
                    {
                        DTable.Rows[i]["验收数量"] = System.Convert.ToSingle(Request.Form["Name" + i.ToString() + "Row7"]);
                    }
                    catch
                    {
                        JSUtil.Alert(this, "第" + Convert.ToString(i + 1) + "行验收数量类型出错，请重新输入！");
                        DTable.Rows[i]["验收数量"] = System.DBNull.Value;
                    }
                }
                else
                    DTable.Rows[i]["验收数量"] = System.DBNull.Value;
                // A blank auxiliary quantity becomes 0 only when the column is already non-null.
                // That keeps the required-but-empty state that IFDataFull checks, while read-only
                // rows stay DBNull.
                if (Request.Form["Name" + i.ToString() + "Row9"] != "")
                {
                    try
                    {
                        DTable.Rows[i]["验收辅助量"] = System.Convert.ToSingle(Request.Form["Name" + i.ToString() + "Row9"]);
                    }
                    catch
                    {
                        JSUtil.Alert(this, "第" + Convert.ToString(i + 1) + "行验收辅助量类型型出错，请重新输入！");
                    }
                }
                else
                    if (DTable.Rows[i]["验收辅助量"] != System.DBNull.Value)
                        DTable.Rows[i]["验收辅助量"] = 0;
                DTable.Rows[i]["原因码"] = Request.Form["Name" + i.ToString() + "Row10"];
                if (Request["HiddenCommonLocation"] != null)
                {
                    // HiddenCommonLocation names the cell the client reported as changed. Only
                    // material, unit, depot and reason cells trigger validation, and it runs while
                    // the matching row is being copied.
                    if (Request["HiddenCommonLocation"].ToString() == "Name" + i.ToString() + "Row1" || Request["HiddenCommonLocation"].ToString() == "Name" + i.ToString() + "Row4" || Request["HiddenCommonLocation"].ToString() == "Name" + i.ToString() + "Row5" || Request["HiddenCommonLocation"].ToString() == "Name" + i.ToString() + "Row10")
                        DataGridPro_NumberToValue(Request["HiddenCommonLocation"].ToString());
                }
            }
        }
		#region 函数-设置明细列表的表头和数据结构，增加5行纪录
		private void DataGridPro_Init()
		{
            // Each entry is a select expression whose alias matches a grid header, so the result
            // columns arrive in grid order (index 0 is the sequence, index 8 the auxiliary unit).
            strShowFileds[0] = "仓储库存_业务子表.采购订单行号 as 序号";
            strShowFileds[1] = "仓储库存_业务子表.物料编号";
            strShowFileds[2] = "仓储库存_业务子表.采购订单号 as 采购订单号";
            strShowFileds[3] = "仓储库存_业务子表.采购订单行号 as  行号";
            strShowFileds[4] = "仓储库存_业务子表.库存单位 as 单位";
            strShowFileds[5] = "仓储库存_业务子表.调入仓库 as  仓库编号";
            strShowFileds[6] = "仓储库存_业务子表.批次编号  as   批号";
            strShowFileds[7] = "仓储库存_业务子表.采购数量  as  验收数量";
            strShowFileds[8] = "物料档案_数量档案.辅助单位";
            strShowFileds[9] = "仓储库存_业务子表.辅助量 as  验收辅助量";
            strShowFileds[10] = "仓储库存_业务子表.原因码";
            // "top 0" returns no rows, only the column schema of the two tables, which yields an
            // empty typed table.
            string strSql = "select top 0  " + strShowFileds[0];
            for (int i = 1; i <= strShowFileds.GetUpperBound(0); i++) strSql = strSql + "," + strShowFileds[i];
            strSql = strSql + "  from  仓储库存_业务子表,物料档案_数量档案";
            DBZenberia db = new DBZenberia();
            db.ExecuteSelectCommand(strSql, "仓储库存_业务子表");
            DTable = db.theDataSet.Tables["仓储库存_业务子表"];
            // Five blank rows give the user a starting grid; the table is then bound and stored in
            // ViewState for later postbacks.
            for (int i = 0; i < 5; i++)
            {
                DTable.Rows.Add(DTable.NewRow());
            }
            ShowDataGrid(DTable);
            this.ViewState["DTable"] = DTable;
		}
		#endregion
		
        #region 函数-把DataTable显示为明细列表
        private void ShowDataGrid(DataTable DT)
        {
            // Writes a 1-based sequence into column 0 before binding. Three rows are numbered 1, 2
            // and 3, whatever their order after deletions.
            for (int i = 1; i <= DT.Rows.Count; i++)
            {
                DT.Rows[i - 1][0] = i;
            }
            DataGridPro1.DataSource = DT;
            DataGridPro1.DataBind();
        }
        #endregion
		
        #region 函数-设置明细列表的列内容
        private void DataGridPro_Text()
        {
            // Binds, then replaces the text of columns 1 to 7, 9 and 10 with inputs named
            // Name{i}Row{j}. These are the names DataGridPro_TOtable reads back and the client
            // handlers report through the hidden fields.
            ShowDataGrid(DTable);
            string LocHtml = "";
            for (int i = 0; i < DataGridPro1.theDataGrid.Items.Count; i++)
            {
                for (int j = 0; j < DataGridPro1.theDataGrid.Columns.Count; j++)
                {
                    LocHtml = "Name" + i.ToString() + "Row" + j.ToString();
                    if (j == 0)
                    {
                        // The column-0 cell takes the id Name{i}Row0 and the click and blur
                        // handlers, which makes it the row target for deletion.
                        DataGridPro1.theDataGrid.Items[i].Cells[0].Attributes.Add("onclick", "Color_OnClick(this)");
                        DataGridPro1.theDataGrid.Items[i].Cells[0].Attributes.Add("onblur", "Color_Onblur(this)");
                        DataGridPro1.theDataGrid.Items[i].Cells[0].Attributes.Add("id", LocHtml);
                        DataGridPro1.theDataGrid.Items[i].Cells[0].Style.Add("TEXT-ALIGN", "center");
                    }
                    // Columns 0 and 8 show bound values (sequence and auxiliary unit) rather than
                    // inputs, and are shaded to show they are not editable.
                    if (j == 0 || j == 8)
                    {
                        DataGridPro1.theDataGrid.Items[i].Cells[j].BackColor = Color.FromName("LightBlue");
                    }
                    if (j == 1)
                    {
                        // Material, depot and reason inputs (columns 1, 5, 10) are yellow and
                        // support double-click, which sets HiddenCommon and opens the matching
                        // chooser.
                        DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\"{1}\"  type=\"text\" title=\"双击选择\"  onchange=\"return DataGridPro_onchange('{2}')\"   OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"   OnFocus=\"return  DataGridPro_OnFocus('{4}')\">", LocHtml, HttpUtility.HtmlEncode(DTable.Rows[i][j].ToString()), LocHtml, LocHtml, LocHtml);
                    }
                    if (j == 2)
                    {
                        DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\"  value=\"{1}\" type=\"text\">", LocHtml, HttpUtility.HtmlEncode(DTable.Rows[i][j].ToString()));
                    }
                    if (j == 3)
                    {
                        DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px;TEXT-ALIGN: center\" value=\"{1}\"  type=\"text\"  >", LocHtml, HttpUtility.HtmlEncode(DTable.Rows[i][j].ToString()));
                    }
                    if (j == 4)
                    {
                        DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px;TEXT-ALIGN: center;\" value=\"{1}\"  type=\"text\"   onchange=\"return DataGridPro_onchange('{2}')\"  OnFocus=\"return  DataGridPro_OnFocus('{3}')\">", LocHtml, HttpUtility.HtmlEncode(DTable.Rows[i][j].ToString()), LocHtml, LocHtml);
                    }
                    if (j == 5)
                    {
                        DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\"{1}\"  type=\"text\" title=\"双击选择\"  onchange=\"return DataGridPro_onchange('{2}')\"   OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"  OnFocus=\"return  DataGridPro_OnFocus('{4}')\">", LocHtml, HttpUtility.HtmlEncode(DTable.Rows[i][j].ToString()), LocHtml, LocHtml, LocHtml);
                    }
                    if (j == 6)
                    {
                        // A null or placeholder batch renders as a read-only input showing the
                        // placeholder. Any other value renders as an editable, HTML-encoded input.
                        if (DTable.Rows[i]["批号"] == System.DBNull.Value || DTable.Rows[i]["批号"].ToString() == "**********")
                        {
                            DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\"  readonly value=\"{1}\"   type=\"text\">", LocHtml, "**********");
                        }
                        else
                        {
                            DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\"  value=\"{1}\"  type=\"text\">", LocHtml, HttpUtility.HtmlEncode(DTable.Rows[i][j].ToString()));
                        }

                    }
                    if (j == 7)
                    {
                        DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: right\" value=\"{1}\"  type=\"text\" onchange=\"return DataGridPro_onchange('{2}')\">", LocHtml, HttpUtility.HtmlEncode(DTable.Rows[i][j].ToString()), LocHtml, LocHtml);
                    }
                    if (j == 9)
                    {
                        // A DBNull auxiliary quantity renders read-only. A stored 0 renders as an
                        // empty editable box, so the user sees no value to replace.
                        if (DTable.Rows[i]["验收辅助量"] == System.DBNull.Value)
                        {
                            DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\"  readonly value=\"{1}\"  type=\"text\">", LocHtml, HttpUtility.HtmlEncode(DTable.Rows[i][j].ToString()));
                        }
                        else
                        {
                            DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: right\"  value=\"{1}\"  type=\"text\">", LocHtml, DTable.Rows[i][j].ToString() == "0" ? "" : HttpUtility.HtmlEncode(DTable.Rows[i][j].ToString()));
                        }
                    }
                    if (j == 10)
                    {
                        DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\"{1}\"  type=\"text\"   onchange=\"return DataGridPro_onchange('{2}')\"  title=\"双击选择\" OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"  OnFocus=\"return  DataGridPro_OnFocus('{4}')\">", LocHtml, HttpUtility.HtmlEncode(DTable.Rows[i][j].ToString()), LocHtml, LocHtml, LocHtml);
                    }
                }
            }
        }
        #endregion
		
        #region 函数-检查数据是否填完，如果一行有输入则全部不能为空
        private bool IFDataFull()
        {
            // Returns true when saving must stop: a filled row misses a required field, or no row
            // has a material code. Rows with an empty material code are ignored.
            bool IFMtableNull = true;//明细列表为空
            for (int i = 0; i < DTable.Rows.Count; i++)
            {
                if (DTable.Rows[i]["物料编号"].ToString() != "")
                {
                    IFMtableNull = false;
                    if (DTable.Rows[i]["单位"].ToString() == "")
                    {
                        // i is raised to a 1-based number just before the alert and return, so
                        // index 0 is reported as row 1.
                        i++;
                        JSUtil.Alert(this, "第" + i.ToString() + "行的单位不能为空，请输入！");
                        return true;
                    }
                    if (DTable.Rows[i]["仓库编号"].ToString() == "")
                    {
                        i++;
                        JSUtil.Alert(this, "第" + i.ToString() + "行的仓库编号不能为空，请输入！");
                        return true;
                    }
                    if (DTable.Rows[i]["批号"].ToString() != "**********" && DTable.Rows[i]["批号"].ToString() == "")
                    {
                        i++;
                        JSUtil.Alert(this, "第" + i.ToString() + "行的批号不能为空，请输入！");
                        return true;
                    }
                    if (DTable.Rows[i]["验收数量"].ToString() == "")
                    {
                        i++;
                        JSUtil.Alert(this, "第" + i.ToString() + "行的验收数量不能为空，请输入！");
                        return true;
                    }
                    // A non-null 0 means auxiliary control is on but nothing was entered, because
                    // DataGridPro_TOtable stores a blank input as 0.
                    if (DTable.Rows[i]["验收辅助量"] != System.DBNull.Value && DTable.Rows[i]["验收辅助量"].ToString()=="0")
                    {
                        i++;
                        JSUtil.Alert(this, "第" + i.ToString() + "行的验收辅助量不能为空，请输入！");
                        return true;
                    }
                }
            }
            if (IFMtableNull == true) JSUtil.Alert(this, "明细列表不能为空，请输入！");
            return IFMtableNull;
        }
        #endregion
		
        #region 函数-单据保存
        private int AddSave()
        {
            // Session["strMatter"] supplies the header: [0] the numbering prefix, [1] the document
            // number, [2] the date, [3] the party and supplier code, [4] the value for 发票号码 and
            // [5] the value for 发票日期.
            if (IFDataFull()) return (-1);
            string[] strTaxNumberRate = { "", "" };
            string strTaxrate = "";
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = sqlConnection1;
            string[] strMatter = (string[])Session["strMatter"];
            // Every later failure path rolls back, closes the connection and returns -1. Only the
            // end of the method commits.
            sqlConnection1.Open();
            SqlTransaction tran = sqlConnection1.BeginTransaction();
            cmd.Transaction = tran;
            //保存主表和子表到数据,完成后关闭数据库连接
            if (strMatter[0] != "")
            {
                // The document counter for the prefix is raised inside the transaction, and only
                // when a prefix was given.
                cmd.CommandText = string.Format("update 系统数据_单据编号 set  当前编号=当前编号+1 where  组别='6302' and  级数='2' and 前缀='{0}'", SqlText(strMatter[0]));
                try { cmd.ExecuteNonQuery(); }
                catch (System.Exception error)
                {
                    JSUtil.Alert(this, "修改系统数据_单据编号出错，出错原因为：" + error.Message.ToString());
                    tran.Rollback();
                    sqlConnection1.Close();
                    return (-1);
                }
            }
            // The header row gets status 'OP', with the current time and user as both creator and
            // modifier.
            cmd.CommandText = string.Format("insert into 仓储库存_业务主表(业务编号,单据编号,单据日期,业务单位,状态,有无订单,创建日期,创建人,修改日期,修改人) values ('6302','{0}','{1}','{2}','OP','S','{3}','{4}','{5}','{6}')", SqlText(strMatter[1]), SqlText(strMatter[2]), SqlText(strMatter[3]), System.DateTime.Now.ToString(), SqlText(Session["uid"].ToString()), System.DateTime.Now.ToString(), SqlText(Session["uid"].ToString()));
            try { cmd.ExecuteNonQuery(); }
            catch (System.Exception error)
            {
                tran.Rollback();
                sqlConnection1.Close();
                JSUtil.Alert(this, "插入仓储库存_业务主表记录出错，出错原因为：" + error.Message.ToString());
                return (-1);
            }
            //insert 子表
            bool IFUpp = false;
            // A 批次更新 value of "Y", in any case, makes the save run the stored procedure after all
            // detail rows are inserted.
            cmd.CommandText = "Select 批次更新 From  系统数据_业务控制  where 业务编号='6302'";
            SqlDataReader dr = cmd.ExecuteReader();
            if (dr.Read())
                if (dr[0].ToString().ToUpper() == "Y") IFUpp = true;
            dr.Close();
            string[] Taxinformation = { "", "", "", "", "" };
            int tnumber = 1;
            for (int i = 0; i < DTable.Rows.Count; i++)
            {
                if (DTable.Rows[i]["物料编号"].ToString() != "")
                {
                    // Reads the purchase unit and the purchase-to-stock ratio; a null ratio
                    // becomes 1.
                    cmd.CommandText = "Select 采购单位,coalesce(采购库存比,1) from 物料档案_数量档案 where  物料编号='" + SqlText(DTable.Rows[i]["物料编号"].ToString()) + "'";
                    dr = cmd.ExecuteReader();
                    if (dr.Read())
                    {
                        strTaxNumberRate[0] = dr[0].ToString();
                        strTaxNumberRate[1] = dr[1].ToString();
                    }
                    dr.Close();
                    // The ratio applies only when the entered unit matches the purchase unit;
                    // otherwise it is forced to 1.
                    if (strTaxNumberRate[0].Trim() != DTable.Rows[i]["单位"].ToString().Trim()) strTaxNumberRate[1] = "1";
                    // Joins the supplier with either today's rate row or the fixed date in the
                    // query. Ascending date order puts today's rate first when both exist, and the
                    // first row read is used.
                    cmd.CommandText = string.Format("SELECT 基础信息_供应商档案.发票联式, 基础信息_供应商档案.税别, 基础信息_供应商档案.货币名称, 基础信息_供应商档案.付款条件,  基础信息_日期汇率.卖出汇率  FROM 基础信息_供应商档案 LEFT OUTER JOIN 基础信息_日期汇率 ON   (基础信息_供应商档案.货币名称 = 基础信息_日期汇率.外币名称  and (datepart(year,基础信息_日期汇率.汇率日期)='{0}' and datepart(month,基础信息_日期汇率.汇率日期)='{1}' and datepart(day,基础信息_日期汇率.汇率日期)='{2}' or  convert(char(8),基础信息_日期汇率.汇率日期,112) ='20991231' ))   where 供应商编号='{3}' order by 基础信息_日期汇率.汇率日期",
                                    System.DateTime.Now.Year.ToString(), System.DateTime.Now.Month.ToString(), System.DateTime.Now.Day.ToString(), SqlText(strMatter[3]));
                    dr = cmd.ExecuteReader();
                    if (dr.Read())
                    {
                        Taxinformation[0] = dr["发票联式"].ToString();
                        Taxinformation[1] = dr["税别"].ToString();
                        Taxinformation[2] = dr["货币名称"].ToString();
                        Taxinformation[3] = dr["付款条件"].ToString();
                        Taxinformation[4] = dr["卖出汇率"].ToString();
                    }
                    dr.Close();
                    // 数量 is ratio times the entered quantity, and 采购数量 is the entered quantity:
                    // ratio 12 and quantity 5 store 60 and 5. An empty 行号, auxiliary quantity,
                    // rate or invoice date is written as SQL null.
                    cmd.CommandText = string.Format("insert into 仓储库存_业务子表(业务编号,单据编号,行号,采购订单号,采购订单行号,物料编号,库存单位,调入仓库,数量,采购数量,组号,数据类型,影响成本,采购库存比,是否检验, 原因码, 批次编号,辅助量,发票号码,税率编号,发票联式,货币名称,付款条件,汇率,发票日期 )values ('6302','{0}',{1},'{2}',{3},'{4}','{5}','{6}',{7},{8},'{9}','R','N',{10},'{11}','{12}'    ,'{13}',{14},'{15}','{16}','{17}','{18}','{19}',{20},{21})",
                    SqlText(strMatter[1]), tnumber,
                    SqlText(DTable.Rows[i]["采购订单号"].ToString()),
                    DTable.Rows[i]["行号"].ToString() == "" ? "null" : DTable.Rows[i]["行号"].ToString(),
                    SqlText(DTable.Rows[i]["物料编号"].ToString()),
                    SqlText(DTable.Rows[i]["单位"].ToString()),
                    SqlText(DTable.Rows[i]["仓库编号"].ToString()),
                    Convert.ToString(Convert.ToSingle(strTaxNumberRate[1]) * (double)DTable.Rows[i]["验收数量"]),
                    DTable.Rows[i]["验收数量"].ToString(),
                    "63",strTaxNumberRate[1],
                    strTaxrate,
                   SqlText(DTable.Rows[i]["原因码"].ToString()),
                    SqlText(DTable.Rows[i]["批号"].ToString()),
                    DTable.Rows[i]["验收辅助量"].ToString() == "" ? "null" : DTable.Rows[i]["验收辅助量"].ToString(),
                    SqlText(strMatter[4]),
                    SqlText(Taxinformation[1]),SqlText(Taxinformation[0]),SqlText(Taxinformation[2]),SqlText(Taxinformation[3]),Taxinformation[4]==""?"null":Taxinformation[4],strMatter[5]==""?"null":"'"+SqlText(strMatter[5])+"'"
                    );
                    try { cmd.ExecuteNonQuery(); }
                    catch (System.Exception error)
                    {
                        JSUtil.Alert(this, "插入仓储库存_业务子表记录出错，出错原因为：" + error.Message.ToString());
                        tran.Rollback();
                        sqlConnection1.Close();
                        return (-1);
                    }
                    tnumber++;
                }
            }
            if (IFUpp)
            {//批次进位，过数
                // The document number goes in as a SQL parameter. The procedure runs inside the
                // same transaction, so its failure also rolls back the header and detail inserts.
                cmd.CommandText = "exec pr_invAffirmSaved '6302', @docNo";
                cmd.Parameters.Clear();
                cmd.Parameters.AddWithValue("@docNo",strMatter[1]);
                try { cmd.ExecuteNonQuery(); }
                catch (System.Exception error)
                {
                    tran.Rollback();
                    sqlConnection1.Close();
                    JSUtil.Alert(this, "修改仓储库存_业务主表记录出错，出错原因为：" + error.Message.ToString());
                    return (-1);
                }
            }
            //关闭连接
            tran.Commit();
            // Reached only when every statement succeeded, just after the commit.
            sqlConnection1.Close();
            return (0);
        }
        #endregion

        /// <summary>
        /// Doubles each single quote so a value can sit inside a quoted SQL literal, turning a'b
        /// into a''b. Null is returned unchanged.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent must run before base.OnInit so the Init, Load and PreRender
			// handlers are attached in time.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
            this.Init += new System.EventHandler(this.directincome_main_downAdd_Init);
            this.PreRender += new System.EventHandler(this.directincome_main_downAdd_PreRender);

		}
		#endregion

        /// <summary>
        /// Runs on every request before Page_Load, because dynamically added columns are not
        /// restored by the page. It shows all rows on one page and sets 11 widths for the 11
        /// columns.
        /// </summary>
        private void directincome_main_downAdd_Init(object sender, System.EventArgs e)
        {
            DataGridPro1.bAllowSelection = false;
            DataGridPro1.Align = CustomControl.DataGridPro.GridAlign.Full;
            DataGridPro1.PageSize = 10000;
            DataGridPro1.szColumnsWidth = "32,100,68,32,40,60,60,60,56,68,48";
            strShowFileds = new string[11];
            strShowFileds[0] = "序号";
            strShowFileds[1] = "物料编号";
            strShowFileds[2] = "采购订单号";
            strShowFileds[3] = "行号";
            strShowFileds[4] = "单位";
            strShowFileds[5] = "仓库编号";
            strShowFileds[6] = "批号";
            strShowFileds[7] = "验收数量";
            strShowFileds[8] = "辅助单位";
            strShowFileds[9] = "验收辅助量";
            strShowFileds[10] = "原因码";
            for (int i = 0; i <= strShowFileds.GetUpperBound(0); i++)
            {
                System.Web.UI.WebControls.BoundColumn bl = new System.Web.UI.WebControls.BoundColumn();
                bl.HeaderText = strShowFileds[i];
                // Only the sequence (0) and auxiliary unit (8) columns bind to data fields. The
                // others stay empty until DataGridPro_Text fills them with inputs.
                if (i == 8 || i == 0) bl.DataField = strShowFileds[i];
                // The headers of columns 0, 1, 4, 5 and 7 get the MustFillItem style.
                if (i == 0 || i == 1 || i == 4 || i == 5 || i == 7) bl.HeaderStyle.CssClass = "MustFillItem";
                DataGridPro1.theDataGrid.Columns.Add(bl);
            }
        }
        private void directincome_main_downAdd_PreRender(object sender, System.EventArgs e)
        {
            // Re-registers both hidden fields with the posted values, so the client scripts always
            // find them. The script added at the end of Page_Load then blanks them in the browser.
            RegisterHiddenField("HiddenCommonLocation", Request["HiddenCommonLocation"]);
            RegisterHiddenField("HiddenCommon", Request["HiddenCommon"]);
        }

        /// <summary>
        /// Each page instance gets its own connection from the BrametraSqlConnectionString app
        /// setting, opened and closed only in AddSave.
        /// </summary>
        protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
    }
}
