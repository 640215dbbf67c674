/*
 * Runs an editable entry grid whose rows each reference an order number and line from 生产控制_已审订单,
 * backed by a DataTable kept in ViewState and shown through DataGridPro with hand-built INPUT
 * cells named "Name{row}Row{column}". Each postback first copies the posted inputs back into the
 * table. It then applies a pending picker result, opens a picker requested through HiddenCommon,
 * or runs the action flagged in Session["Event"] (delete row, add row, save). Order and warehouse
 * lookups fill dependent columns from the database and send alerts and values to other frames
 * through JSUtil script. Saving validates the rows and then, in one transaction, writes a master
 * record, one detail record per filled row and the quantity-change totals, using header values
 * from Session["strMatter"].
 */
namespace brametra.inventory.recoil
{
	using System;
	using System.Data;
	using System.Drawing;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Web.UI;
	using System.Data.SqlClient;
	using System.Configuration;
	using System.Xml.Serialization;
	using System.Web.Services;

	/// <summary>
	///Add 的摘要说明。
	/// </summary>
	public class completeuntread_main_downAdd : System.Web.UI.Page
	{
		/// <summary>
		/// Grid that displays theDTable; its columns are created in
		/// completeuntread_main_downAdd_Init, and DataGridPro_Text replaces its editable cells with
		/// INPUT markup.
		/// </summary>
		protected brametra.CustomControl.DataGridPro DataGridPro1;
        /// <summary>
        /// Holds the 12 column header names once the Init handler has run; DataGridPro_Init then
        /// overwrites it with SQL select expressions whose aliases equal those names, so both uses
        /// share the same index order.
        /// </summary>
        protected string[] strShowFileds;
        /// <summary>
        /// Working copy of the grid rows for the current request; it is the same object stored in
        /// ViewState["theDTable"], so in-place edits are saved with the page's view state.
        /// </summary>
        protected DataTable theDTable;

		/// <summary>
		/// Handles each request in a fixed order: login check, building or refreshing the table,
		/// applying a picker result or opening a picker, running the Session["Event"] action, and
		/// finally clearing the client hidden fields.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			//在此处放置用户代码以初始化页面
            if (Session["uid"] == null || Session["uid"].ToString() == "")
            {
                // Requests without a non-empty Session["uid"] are sent to the login page before
                // any grid or database work.
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
                return;
            }

            if (!Page.IsPostBack)
            {
                // First request: builds the empty five-row table and stores it in ViewState;
                // DataGridPro_Text then turns the bound cells into inputs.
                DataGridPro_Init();

                DataGridPro_Text();

                // Clears a picker value left in Session, so the block below cannot apply it to
                // this fresh grid.
                Session["thingNumber"] = null;
            }
            else if (Session["thingNumber"] == null || this.ViewState["KindCommon"] == null)
            {
                // On a postback with no pending picker result, the posted inputs are copied into
                // the table first, so the actions below work on what the user typed; when a result
                // is pending, this copy is skipped and DataGridPro_InsertNumber reloads the table
                // from ViewState instead.
                DataGridPro_TOtable();
                DataGridPro_Text();
            }

            // A picker result is applied only when both the cell remembered in
            // ViewState["KindCommon"] and Session["thingNumber"] are set; both are cleared
            // afterwards so the value is used once.
            if (this.ViewState["KindCommon"] != null && Session["thingNumber"] != null)
            {
                // Dispatches on the last four characters of the remembered cell name: "Name2Row1"
                // gives "Row1", while a two-digit column such as "Name2Row11" gives "ow11" and
                // matches no case.
                switch (this.ViewState["KindCommon"].ToString().Substring(this.ViewState["KindCommon"].ToString().Length - 4, 4))
                {
                    case "Row1": //生产订单号
                        // For an order cell the result is a single string in the form order.line,
                        // which DataGridPro_InsertNumber splits at the first dot.
                        DataGridPro_InsertNumber(this.ViewState["KindCommon"].ToString(), Session["thingNumber"].ToString());
                        Session["thingNumber"] = null;
                        this.ViewState["KindCommon"] = null;
                        break;

                    case "Row5": //仓储编号                   
                        // For a warehouse cell the result is a string array, and only its first
                        // element is used as the warehouse code.
                        DataGridPro_InsertNumber(this.ViewState["KindCommon"].ToString(), ((string[])Session["thingNumber"])[0]);
                        Session["thingNumber"] = null;
                        this.ViewState["KindCommon"] = null;
                        break;
                }
            }
            else if (Request["HiddenCommon"] != null && Request["HiddenCommon"].Length > 4)
            {
                // HiddenCommon carries the name of the cell the user double-clicked; values of
                // four characters or fewer are ignored, so Substring cannot start before the
                // beginning of the string.
                switch (Request["HiddenCommon"].Substring(Request["HiddenCommon"].Length - 4, 4))
                {
                    case "Row1": //生产订单号
                        // Opens the order picker and remembers the requesting cell in ViewState,
                        // so a later postback can put the returned value into that row.
                        JSUtil.OpenDialog(this, "../Production/produce_choose.aspx", 600, 400, "completeuntread_main_downAdd");
                        this.ViewState["KindCommon"] = Request["HiddenCommon"];
                        break;
                    case "Row5": //仓储编号
                        // Same pattern for the warehouse picker; only columns 1 and 5 get a
                        // double-click handler in DataGridPro_Text.
                        JSUtil.OpenDialog(this, "../Purchase/depot_choose_dialog.aspx", 380, 500, "completeuntread_main_downAdd");
                        this.ViewState["KindCommon"] = Request["HiddenCommon"];
                        break;
                }
            }
            // Session["Event"] is set outside this method; each case resets it so the action runs
            // once.
            if (Session["Event"] != null)
            {
                switch (Session["Event"].ToString())
                {
                    case "DelRow": //双击删除行                  
                        // HiddenCommonLocation holds the id of the serial cell in column 0, which
                        // is the value DataGridPro_DelRow compares against.
                        DataGridPro_DelRow(Request["HiddenCommonLocation"]);
                        DataGridPro_Text();
                        Session["Event"] = null;
                        break;
                    case "AddRow": //单击增加行
                        // theDTable is the ViewState table loaded earlier in this request by
                        // DataGridPro_TOtable or DataGridPro_InsertNumber, so the new blank row
                        // persists; ShowDataGrid renumbers the serial column.
                        theDTable.Rows.Add(theDTable.NewRow());
                        ShowDataGrid(theDTable);//显示新增一行的DataGridPro；
                        DataGridPro_Text();
                        Session["Event"] = null;
                        break;
                    case "AddSave":
                        // The flag is cleared before saving, so the save runs only for this
                        // postback; it is then overwritten with the outcome, which the other
                        // frames read.
                        Session["Event"] = null;
                        if (AddSave() == -1) //无保存成功
                        {
                            // AddSaveMiss is read after the top frame's form is resubmitted; the
                            // message explaining the failure has already been queued by IFDataFull
                            // or AddSave.
                            Session["Event"] = "AddSaveMiss"; //控制服务器可以更改TOP的相应保存按钮
                            JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].completeuntread_top");
                        }
                        else //保存成功的相应操作
                        {
                            Session["Event"] = "ShowAll"; //已保存成功的上下帧刷新操作  为了统一数据库单据表单据编号与本子项单据编号的一致性
                            Session["EventArg"] = "Yes{************}";///这句以及上句必须严格按以上写法使用，因为在修复页面输出该判断组的时候，用到了SPLIT（{}）//其中_Yes 为自动下一条，_C为修改不成功
                            // After a successful commit the left list is resubmitted, and both
                            // main frames switch to their Show pages for the saved document number
                            // Session["strMatter"][1], URL-encoded for the query string.
                            JSUtil.ExecuteBlock(this,
                                "parent.frames[\"frame_left\"].completeuntread_left.submit();\n " +
                                //连接左边方框
                                "parent.frames[\"frame_main_top\"].location=\"completeuntread_main_topShow.aspx?strNumber=" +
                                Server.UrlEncode(((string[])Session["strMatter"])[1]) + "\"");  //连接上面方框
                            JSUtil.ExecuteBlock(this,
                                "parent.frames[\"frame_main_down\"].location=\"completeuntread_main_downShow.aspx?strNumber=" +
                                Server.UrlEncode(((string[])Session["strMatter"])[1]) + "\""); //连接下面方框
                        }
                        break;
                }

            }
            // Runs on every response, so the hidden fields registered in PreRender start empty in
            // the browser and a stale cell name is not sent with the next postback.
            JSUtil.ExecuteBlock(this, "document.all.HiddenCommon.value=\"\";\n " +
                "document.all.HiddenCommonLocation.value=\"\";");
		}

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="strValue">要放入SQL字符串中的值</param>
        /// <returns></returns>
        private static string SqlEscape(string strValue)
        {
            // Doubles each single quote, so it's becomes it''s inside a quoted SQL literal; null
            // becomes an empty string.
            return strValue == null ? "" : strValue.Replace("'", "''");
        }

        /// <summary>
        /// 转义放入客户端脚本字符串中的值
        /// </summary>
        private static string JsText(string strValue)
        {
            // Backslashes are escaped first so that the backslashes added by the later
            // replacements are not doubled; for example a'b becomes a\'b. Angle brackets become
            // \x3c and \x3e so the text cannot close the surrounding script element. Unlike
            // SqlEscape, a null argument is not handled, so callers pass ToString() results.
            return strValue.Replace("\\","\\\\").Replace("'","\\'").Replace("\"","\\\"").Replace("\r","\\r").Replace("\n","\\n").Replace("<","\\x3c").Replace(">","\\x3e");
        }

        /// <summary>
        /// 删除选中行
        /// </summary>
        /// <param name="strLocation">获取删除行</param>
        private void DataGridPro_DelRow(string strLocation)
        {
            // Works on the table stored in ViewState, not on the posted input.
            theDTable = (DataTable)(this.ViewState["theDTable"]);

            // A grid with fewer than two rows is left as it is, so at least one row always
            // remains.
            if (theDTable.Rows.Count < 2)
            {
                return;
            }
            else
            {
                for (int i = 0; i < theDTable.Rows.Count; i++)
                {
                    // Row indexes match the serial-cell ids written by DataGridPro_Text; for
                    // example, index 2 has id Name2Row0. Only the first match is removed before
                    // returning, and ShowDataGrid renumbers the remaining serials from 1.
                    if ("Name" + i.ToString() + "Row0" == strLocation)
                    {
                        theDTable.Rows.RemoveAt(i);
                        ShowDataGrid(theDTable);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// 接受编号放置到相应的DataGridPro中，将TextBox变成无法更改的Button
        /// </summary>
        /// <param name="strLocation">返回值应放置的位置</param>
        /// <param name="strNumber">要返回的编号</param>
        private void DataGridPro_InsertNumber(string strLocation, string strNumber)
        {
            // Loads the ViewState table, writes the picked value into the row whose cell name
            // matches, runs the lookup for that cell, and then redraws the grid.
            theDTable = (DataTable)(this.ViewState["theDTable"]);

            for (int i = 0; i < theDTable.Rows.Count; i++)
            {
                if ("Name" + i.ToString() + "Row1" == strLocation) //控制是哪一项
                {
                    theDTable.Rows[i]["生产订单号"] = strNumber.Substring(0, strNumber.IndexOf("."));
                    try
                    {
                        theDTable.Rows[i]["行号"] = Int32.Parse(strNumber.Substring(strNumber.IndexOf(".") + 1, strNumber.Length - 1 - strNumber.IndexOf(".")));
                    }
                    catch
                    { }
                    // The lookup fills item, unit, warehouse and quantities from the order, or
                    // clears the line number and alerts when the order is unknown.
                    DataGridPro_NumberToValue(strLocation);
                }
                if ("Name" + i.ToString() + "Row5" == strLocation)
                {
                    theDTable.Rows[i]["仓库编号"] = strNumber;
                    // Checks the warehouse code against the current user's permissions and empties
                    // it when the check fails.
                    DataGridPro_NumberToValue(strLocation);
                }
            }

            // Redraws the inputs so that the values filled above appear.
            DataGridPro_Text();
        }

        /// <summary>
        /// 自动完成相关项目，应在点击相应按钮（如单号后面的搜索按钮）后选中文本框失去焦点时候触发
        /// </summary>
        /// <param name="strLocation"></param>
        private void DataGridPro_NumberToValue(string strLocation)
        {
			// Runs the lookup for a single cell: an order or line cell copies fields from the
			// approved order, and a warehouse cell checks access. Rows whose cell names do not
			// match strLocation are skipped.
			DBZenberia theDB = new DBZenberia();
            theDTable = (DataTable)(this.ViewState["theDTable"]);
            string strSelect;

            for (int i = 0; i < theDTable.Rows.Count; i++)
            {
                if ("Name" + i.ToString() + "Row1" == strLocation || "Name" + i.ToString() + "Row2" == strLocation)
                {
                    // Nothing is looked up until both the order number and the line are present,
                    // so typing only one of them leaves the row unchanged.
                    if (theDTable.Rows[i]["生产订单号"].ToString() != "" && theDTable.Rows[i]["行号"].ToString() != "")
                    {
                        // 未交数量 is computed in SQL as planned quantity minus 到货数量 plus 退货数量1, with
                        // each null treated as 0; for 100, 40 and 5 it gives 65. The left joins
                        // keep the order row when no quantity-change or quantity-file record
                        // exists.
                        strSelect = string.Format("Select   生产控制_已审订单.生产部门,生产控制_已审订单.物料编号,生产控制_已审订单.库存单位,生产控制_已审订单.预入仓库,生产控制_已审订单.生产数量,coalesce(生产控制_已审订单.生产数量,0)-coalesce(仓储库存_表变数量.到货数量,0)+coalesce(仓储库存_表变数量.退货数量1,0) as  未交数量,物料档案_数量档案.辅助单位  from   生产控制_已审订单 left outer join  仓储库存_表变数量 on(生产控制_已审订单.生产订单号=仓储库存_表变数量.单据编号 and  生产控制_已审订单.行号=仓储库存_表变数量.单据行号 and 仓储库存_表变数量.数据表名='生产控制_已审订单') left outer  join  物料档案_数量档案  on (生产控制_已审订单.物料编号=物料档案_数量档案.物料编号)   where  生产控制_已审订单.生产订单号='{0}' and 生产控制_已审订单.行号={1} ",
                          SqlEscape(theDTable.Rows[i]["生产订单号"].ToString()), theDTable.Rows[i]["行号"].ToString());
                        if (theDB.ExecuteSelectCommand(strSelect, "生产控制_已审订单") > 0)
                        {
                            // Looks for a batch-managed child item in 生产控制_限额领料 whose batch number
                            // is blank or the asterisk marker for this order line.
                            strSelect = string.Format("select top 1 生产控制_限额领料.子项编号 from  生产控制_限额领料,物料档案_控制档案  where 生产控制_限额领料.子项编号=物料档案_控制档案.物料编号  and    物料档案_控制档案.批次管理='1' and   生产控制_限额领料.生产订单号='{0}' and 生产控制_限额领料.生产订单行号={1} and  ( ltrim ( rtrim ( 生产控制_限额领料.批次编号 ) )=''  or  生产控制_限额领料.批次编号='**********') ",
                            SqlEscape(theDTable.Rows[i]["生产订单号"].ToString()), theDTable.Rows[i]["行号"].ToString());//由于该单有单据生成条件，不用担心TOP 和相关品号错误
                            if (theDB.ExecuteSelectCommand(strSelect, "生产控制_限额领料") > 0)//  >0 实际上是 ==1
                            {
                                // Any such child item blocks the line: the line number is cleared,
                                // the first item found is named in the alert, and no fields are
                                // copied.
                                theDTable.Rows[i]["行号"] = DBNull.Value;
                                JSUtil.Alert(this, "此单号的子项物料  " + theDB.theDataSet.Tables["生产控制_限额领料"].Rows[0][0].ToString() + " 批号未设定！");
                                return;
                            }

                            // Copies the order's item, unit, planned warehouse, planned quantity,
                            // open quantity and auxiliary unit into the row, overwriting what was
                            // there.
                            DataTable theDt = theDB.theDataSet.Tables["生产控制_已审订单"];
                            theDTable.Rows[i]["物料编号"] = theDt.Rows[0]["物料编号"];
                            theDTable.Rows[i]["单位"] = theDt.Rows[0]["库存单位"];
                            theDTable.Rows[i]["仓库编号"] = theDt.Rows[0]["预入仓库"];
                            theDTable.Rows[i]["制造数量"] = theDt.Rows[0]["生产数量"];
                            theDTable.Rows[i]["未交数量"] = theDt.Rows[0]["未交数量"];
                            theDTable.Rows[i]["辅助单位"] = theDt.Rows[0]["辅助单位"];

                            // Pushes the order's 生产部门 into the top frame's manufacturer box;
                            // JsText keeps quotes and line breaks in the value from breaking the
                            // single-quoted script string.
                            JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_top\"].completeuntread_main_topAdd.txtManufacturer.value='" + JsText(theDB.theDataSet.Tables["生产控制_已审订单"].Rows[0]["生产部门"].ToString()) + "'");

                            // Reads the item's batch and auxiliary-quantity switches; if the item
                            // has no control record, the batch and auxiliary fields are left
                            // unchanged.
                            strSelect = "Select 批次管理,辅助量控制  from  物料档案_控制档案 where   物料编号='" + SqlEscape(theDTable.Rows[i]["物料编号"].ToString()) + "'";
                            theDB.ExecuteSelectCommand(strSelect, "物料档案_控制档案_批次管理_辅助量控制");
                            theDt = theDB.theDataSet.Tables["物料档案_控制档案_批次管理_辅助量控制"];
                            if (theDt.Rows.Count > 0)
                            {
                                // Bit columns turn into "True"/"False" strings, hence the
                                // lowercase comparison.
                                if (theDt.Rows[0]["批次管理"].ToString().ToLower() == "true")
                                {
                                    // A batch-managed item needs a real batch number: the marker
                                    // or null becomes empty, so DataGridPro_Text renders an
                                    // editable input and IFDataFull demands a value.
                                    if (theDTable.Rows[i]["批号"].ToString() == "**********" || theDTable.Rows[i]["批号"] == DBNull.Value)
                                    {
                                        theDTable.Rows[i]["批号"] = "";
                                    }
                                }
                                else
                                {
                                    // Items without batch control get the asterisk marker, which
                                    // DataGridPro_Text shows in a read-only input and IFDataFull
                                    // accepts as filled.
                                    theDTable.Rows[i]["批号"] = "**********";
                                }
                                // The auxiliary quantity follows the same pattern: null means not
                                // applicable and renders read-only, while 0 means required but not
                                // yet entered.
                                if (theDt.Rows[0]["辅助量控制"].ToString().ToLower() == "true")
                                {
                                    if (theDTable.Rows[i]["辅助量"] == DBNull.Value)
                                    {
                                        theDTable.Rows[i]["辅助量"] = 0;
                                    }
                                }
                                else
                                {
                                    // Clearing both fields here keeps an earlier order's auxiliary
                                    // unit from staying on the row.
                                    theDTable.Rows[i]["辅助量"] = DBNull.Value;
                                    theDTable.Rows[i]["辅助单位"] = "";
                                }
                            }
                        }
                        else
                        {
                            // For an unknown order the line number is cleared, so IFDataFull
                            // rejects the row until a valid line is entered; the alert shows the
                            // 1-based row number.
                            theDTable.Rows[i]["行号"] = DBNull.Value;
                            JSUtil.Alert(this, "第 " + Convert.ToString(i + 1) + " 行此生产单号不存在，请重新输入！");
                        }
                    }
                }
                if ("Name" + i.ToString() + "Row5" == strLocation)
                {
                    if (theDTable.Rows[i]["仓库编号"].ToString() != "")
                    {
                        // The warehouse must exist, and the current user's employee number must be
                        // one entry of the comma-separated 负责人 list. Wrapping both in commas makes
                        // LIKE match whole entries: for the list "12,123", the pattern ",12,"
                        // matches ",12,123,", while user 1 (",1,") does not.
                        strSelect = "Select top 1 仓库编号 from 仓储库存_仓库编号  where 仓库编号='" + SqlEscape(theDTable.Rows[i]["仓库编号"].ToString()) + "' and (','+负责人+',' like  '%,'+(select top 1 员工编号 from 基础信息_员工编号 where  用户帐号='" + SqlEscape(Session["uid"].ToString()) + "')+',%')";
                        if (theDB.ExecuteSelectCommand(strSelect, "仓储库存_仓库编号") < 1)
                        {
                            // On failure the code is emptied and the method returns, so IFDataFull
                            // later reports the missing warehouse.
                            JSUtil.Alert(this, "你输入的仓库不存在或你无权使用，请重新输入！");
                            theDTable.Rows[i]["仓库编号"] = "";
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 将DataGridPro中的TextBox输入的数据放置到Table中
        /// </summary>
        private void DataGridPro_TOtable()
        {
            // Before DataGridPro_Init has run there is no table to fill, so nothing is copied.
            if (this.ViewState["theDTable"] == null)
                return;

            theDTable = (DataTable)(this.ViewState["theDTable"]);

            // Walks the rendered grid items and reads each row's inputs by their
            // Name{row}Row{column} names; table row i corresponds to grid item i because the grid
            // is bound to this table.
            for (int i = 0; i < DataGridPro1.theDataGrid.Items.Count; i++)
            {
                theDTable.Rows[i]["生产订单号"] = Request.Form["Name" + i.ToString() + "Row1"];
                if (Request.Form["Name" + i.ToString() + "Row2"] != "")
                {
                    try
                    {
                        // A non-numeric or out-of-range line number raises an alert but leaves the
                        // previous value in the table.
                        theDTable.Rows[i]["行号"] = Convert.ToInt16(Request.Form["Name" + i.ToString() + "Row2"]);
                    }
                    catch
                    {
                        JSUtil.Alert(this, "第" + Convert.ToString(i + 1) + "行的行号类型出错，请重新输入！");
                    }
                }
                else
                {
                    theDTable.Rows[i]["行号"] = DBNull.Value;
                }
                theDTable.Rows[i]["仓库编号"] = Request.Form["Name" + i.ToString() + "Row5"];
                // When the row holds the marker or null, the input was rendered read-only, so its
                // posted value is taken as is. For an editable batch field, a typed marker is
                // turned into an empty string and IFDataFull then asks for a batch.
                if (theDTable.Rows[i]["批号"] == DBNull.Value || theDTable.Rows[i]["批号"].ToString() == "**********")
                {
                    theDTable.Rows[i]["批号"] = Request.Form["Name" + i.ToString() + "Row6"];
                }
                else
                {
                    theDTable.Rows[i]["批号"] = Request.Form["Name" + i.ToString() + "Row6"] == "**********" ? "" : Request.Form["Name" + i.ToString() + "Row6"];
                }

                if (Request.Form["Name" + i.ToString() + "Row9"] != "")
                {
                    try
                    {
                        // Zero is stored as null, so IFDataFull treats a 0 return quantity like a
                        // blank one. For example, input "0" gives null, and "abc" gives null plus
                        // an alert.
                        theDTable.Rows[i]["退制数量"] = Convert.ToSingle(Request.Form["Name" + i.ToString() + "Row9"]);
                        if (theDTable.Rows[i]["退制数量"].ToString() == "0")
                        {
                            theDTable.Rows[i]["退制数量"] = DBNull.Value;
                        }
                    }
                    catch
                    {
                        theDTable.Rows[i]["退制数量"] = DBNull.Value;
                        JSUtil.Alert(this, "第" + Convert.ToString(i + 1) + "行退制数量类型出错，请重新输入！");
                    }
                    // The return quantity is cleared when the planned quantity is unknown or is
                    // exceeded.
                    if (theDTable.Rows[i]["制造数量"].ToString() == "" || (theDTable.Rows[i]["退制数量"].ToString() != "" && (double)theDTable.Rows[i]["退制数量"] > Convert.ToDouble(theDTable.Rows[i]["制造数量"])))
                    {
                        theDTable.Rows[i]["退制数量"] = DBNull.Value;
                        JSUtil.Alert(this, "第 " + Convert.ToString(i + 1) + " 行退制数量不能大于制造数量！");
                    }
                }
                else
                {
                    theDTable.Rows[i]["退制数量"] = DBNull.Value;
                }

                if (Request.Form["Name" + i.ToString() + "Row11"] != "")
                {
                    try
                    {
                        // A parse failure alerts but keeps the previous auxiliary quantity.
                        theDTable.Rows[i]["辅助量"] = Convert.ToSingle(Request.Form["Name" + i.ToString() + "Row11"]);
                    }
                    catch
                    {
                        JSUtil.Alert(this, "第" + Convert.ToString(i + 1) + "行辅助量类型型出错，请重新输入！");
                    }
                }
                else if (theDTable.Rows[i]["辅助量"] != DBNull.Value)
                {
                    // An emptied editable auxiliary field becomes 0 rather than null, which keeps
                    // it editable and lets IFDataFull report it as missing; a null value, meaning
                    // not applicable, stays null.
                    theDTable.Rows[i]["辅助量"] = 0;
                }

                // HiddenCommonLocation names the input that triggered this postback; when it is
                // this row's order, line or warehouse cell, the matching lookup runs after the
                // row's values have been copied.
                if (Request["HiddenCommonLocation"] != null)
                {
                    if (Request["HiddenCommonLocation"].ToString() == "Name" + i.ToString() + "Row1" || Request["HiddenCommonLocation"].ToString() == "Name" + i.ToString() + "Row2" || Request["HiddenCommonLocation"].ToString() == "Name" + i.ToString() + "Row5")
                    {
                        DataGridPro_NumberToValue(Request["HiddenCommonLocation"].ToString());
                    }
                }
            }
        }

        /// <summary>
        /// 初始化DataGridPro，新开一个行，在DataGridPro上显示出开
        /// </summary>
        private void DataGridPro_Init()
        {
            // Each alias equals a header name set in the Init handler, so the BoundColumn
            // DataFields bind, and the column positions match the cell indexes used elsewhere. The
            // order and line columns reuse the 采购订单号 and 采购订单行号 fields of 仓储库存_业务子表, which is
            // where AddSave writes them.
            strShowFileds[0] = "仓储库存_业务子表.采购订单行号 as 序号";
            strShowFileds[1] = "仓储库存_业务子表.采购订单号 as 生产订单号";
            strShowFileds[2] = "仓储库存_业务子表.采购订单行号 as  行号";
            strShowFileds[3] = "仓储库存_业务子表.物料编号";
            strShowFileds[4] = "仓储库存_业务子表.库存单位 as 单位";
            strShowFileds[5] = "仓储库存_业务子表.调入仓库 as  仓库编号";
            strShowFileds[6] = "仓储库存_业务子表.批次编号  as   批号";
            strShowFileds[7] = "生产控制_已审订单.生产数量 as  制造数量";
            strShowFileds[8] = "coalesce(生产控制_已审订单.生产数量,0)-coalesce(仓储库存_表变数量.到货数量,0)+coalesce(仓储库存_表变数量.退货数量1,0)  as    未交数量";
            strShowFileds[9] = "仓储库存_业务子表.数量  as  退制数量";
            strShowFileds[10] = "物料档案_数量档案.辅助单位";
            strShowFileds[11] = "仓储库存_业务子表.辅助量 as  辅助量";
            // top 0 returns no rows, only the column schema with its database types, so the comma
            // list of four tables never yields a row product.
            string strSelect = "select top 0  " + strShowFileds[0];
            for (int i = 1; i <= strShowFileds.GetUpperBound(0); i++)
            {
                strSelect = strSelect + "," + strShowFileds[i];
            }
            strSelect = strSelect + "  from  仓储库存_业务子表,物料档案_数量档案,生产控制_已审订单,仓储库存_表变数量";
            DBZenberia theDB = new DBZenberia();
            theDB.ExecuteSelectCommand(strSelect, "仓储库存_业务子表");
            theDTable = theDB.theDataSet.Tables["仓储库存_业务子表"];

            //给DataGridPro增加行
            for (int i = 0; i < 5; i++)
            {
                // Five blank rows give an initial entry area; the AddRow event adds more.
                theDTable.Rows.Add(theDTable.NewRow());
            }
            ShowDataGrid(theDTable);
            // Later postbacks reload and modify this stored object.
            this.ViewState["theDTable"] = theDTable;
        }

        /// <summary>
        /// 将DataTable在DataGridPro上显示出来
        /// </summary>
        /// <param name="DT">需要显示的DataTable</param>
        private void ShowDataGrid(DataTable DT)
       {
           // Renumbers column 0 (序号) from 1 on every bind, so serials stay contiguous after a
           // delete: deleting the second of three rows leaves 1 and 2.
           for (int i = 1; i <= DT.Rows.Count; i++)
            {
                DT.Rows[i - 1][0] = i;
            }
            DataGridPro1.DataSource = DT;
            DataGridPro1.DataBind();
        }

        /// <summary>
        /// 给DataGridPro上显示出来的东东添加相应的属性，如添加文本框、行列颜色、双击事件、失去焦点事件
        /// </summary>
        private void DataGridPro_Text()
        {
            // Rebinds first, because setting a cell's Text only affects the items created by the
            // current bind.
            ShowDataGrid(theDTable);
            string strLocation = "";
            for (int rowLoop = 0; rowLoop < DataGridPro1.theDataGrid.Items.Count; rowLoop++)
            {
                for (int cellLoop = 0; cellLoop < DataGridPro1.theDataGrid.Columns.Count; cellLoop++)
                {
                    // Cell names give the row index, then the column index; for example, row 3
                    // column 5 is Name3Row5. The same strings serve as input names, the
                    // serial-cell id, and the values of HiddenCommon and HiddenCommonLocation.
                    strLocation = "Name" + rowLoop.ToString() + "Row" + cellLoop.ToString();

                    // Only the serial cell gets an id plus click and blur handlers; that id is the
                    // value DataGridPro_DelRow compares with.
                    if (cellLoop == 0)
                    {
                        ((TableRow)DataGridPro1.theDataGrid.Items[rowLoop]).Cells[0].Attributes.Add("onclick", "Color_OnClick(this)");
                        ((TableRow)DataGridPro1.theDataGrid.Items[rowLoop]).Cells[0].Attributes.Add("onblur", "Color_Onblur(this)");
                        ((TableRow)DataGridPro1.theDataGrid.Items[rowLoop]).Cells[0].Attributes.Add("id", strLocation);
                        ((TableRow)DataGridPro1.theDataGrid.Items[rowLoop]).Cells[0].Style.Add("TEXT-ALIGN", "center");
                    }
                    // Columns 0, 3, 4, 7, 8 and 10 are the bound, looked-up columns and are shaded
                    // as display-only; the other columns are replaced by inputs below.
                    if (cellLoop == 0 || cellLoop == 3 || cellLoop == 4 || cellLoop == 7 || cellLoop == 8 || cellLoop == 10)
                    {
                        ((TableRow)DataGridPro1.theDataGrid.Items[rowLoop]).Cells[cellLoop].BackColor = Color.LightBlue;
                    }
                    // Order and warehouse inputs pass their cell name to the client double-click
                    // function; order, line, warehouse and return-quantity inputs also pass it to
                    // the client onchange and focus functions.
                    if (cellLoop == 1)//生产订单号
                    {
                        ((TableRow)DataGridPro1.theDataGrid.Items[rowLoop]).Cells[cellLoop].Text = string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; " +
                            "BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\"  value=\"{1}\" " +
                            "type=\"text\" onchange=\"return DataGridPro_onchange('{2}')\"   OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"   OnFocus=\"return  DataGridPro_OnFocus('{4}')\">", strLocation,
                            Server.HtmlEncode(theDTable.Rows[rowLoop][cellLoop].ToString()), strLocation, strLocation, strLocation);
                    }
                    if (cellLoop == 2)//行号
                    {
                        ((TableRow)DataGridPro1.theDataGrid.Items[rowLoop]).Cells[cellLoop].Text = string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; " +
                            "BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px;TEXT-ALIGN: center\" value=\"{1}\" " +
                            " type=\"text\"  onchange=\"return DataGridPro_onchange('{2}')\"    OnFocus=\"return  DataGridPro_OnFocus('{3}')\" >", strLocation,
                            theDTable.Rows[rowLoop][cellLoop].ToString(), strLocation, strLocation);
                    }
                    if (cellLoop == 5)//仓储编号
                    {
                        ((TableRow)DataGridPro1.theDataGrid.Items[rowLoop]).Cells[cellLoop].Text = string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; " +
                            "BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\"{1}\" " +
                            " type=\"text\" title=\"双击选择\"  onchange=\"return DataGridPro_onchange('{2}')\"   OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"  OnFocus=\"return  DataGridPro_OnFocus('{4}')\">",
                            strLocation, Server.HtmlEncode(theDTable.Rows[rowLoop][cellLoop].ToString()), strLocation, strLocation, strLocation);
                    }
                    if (cellLoop == 6)//批号
                    {
                        // A null or marker batch renders read-only showing the marker, and
                        // DataGridPro_TOtable reads that posted marker back unchanged.
                        if (theDTable.Rows[rowLoop]["批号"] == DBNull.Value || theDTable.Rows[rowLoop]["批号"].ToString() == "**********")
                        {
                            ((TableRow)DataGridPro1.theDataGrid.Items[rowLoop]).Cells[cellLoop].Text = string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; " +
                                "BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\"  readonly value=\"{1}\"   type=\"text\">",
                                strLocation, "**********");
                        }
                        else
                        {
                            ((TableRow)DataGridPro1.theDataGrid.Items[rowLoop]).Cells[cellLoop].Text = string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; " +
                                "BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px;\"  value=\"{1}\"  type=\"text\" >",
                                strLocation, Server.HtmlEncode(theDTable.Rows[rowLoop][cellLoop].ToString()));
                        }
                    }
                    if (cellLoop == 9)//退制数量
                    {
                        ((TableRow)DataGridPro1.theDataGrid.Items[rowLoop]).Cells[cellLoop].Text = string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; " +
                            "BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: right\" value=\"{1}\"  type=\"text\" " +
                            "onchange=\"return DataGridPro_onchange('{2}')\"  OnFocus=\"return  DataGridPro_OnFocus('{3}')\">", strLocation,
                            theDTable.Rows[rowLoop][cellLoop].ToString(), strLocation, strLocation);
                    }
                    if (cellLoop == 11)//辅助量
                    {
                        // A null auxiliary quantity renders as a read-only input; otherwise 0 is
                        // shown blank, so a required but unentered amount looks empty.
                        if (theDTable.Rows[rowLoop]["辅助量"] == DBNull.Value)
                        {
                            ((TableRow)DataGridPro1.theDataGrid.Items[rowLoop]).Cells[cellLoop].Text = string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; " +
                                "BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\"  readonly value=\"{1}\"  type=\"text\">",
                                strLocation, theDTable.Rows[rowLoop][cellLoop].ToString());
                        }
                        else
                        {
                            ((TableRow)DataGridPro1.theDataGrid.Items[rowLoop]).Cells[cellLoop].Text = string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; " +
                              "BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: right\"  value=\"{1}\"  type=\"text\">",
							  strLocation, (theDTable.Rows[rowLoop][cellLoop].ToString() == "0" ? "" : theDTable.Rows[rowLoop][cellLoop].ToString()));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 判断表格内数据是否充足
        /// </summary>
        /// <returns></returns>
        private bool IFDataFull()
        {
            // The return value is inverted: true means the data is not ready to save, either
            // because a check failed or because no row has an order number.
            bool flag = true;//true为未输入，false相反
            for (int i = 0; i < theDTable.Rows.Count; i++)
            {
                // Rows without an order number are ignored, so unused blank rows do not block a
                // save.
                if (theDTable.Rows[i]["生产订单号"].ToString() != "")
                {
                    flag = false;
                    if (theDTable.Rows[i]["行号"].ToString() == "")
                    {
                        // The index is bumped only to produce the 1-based row number in the
                        // message, since the method returns at once. Example: a missing line in
                        // the second row (index 1) reports row 2.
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
                    // The asterisk marker counts as a filled batch; only an empty batch on a
                    // batch-managed row fails.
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
                    // A non-null auxiliary quantity of 0 means the item requires one that was not
                    // entered; null means not applicable and passes.
                    if (theDTable.Rows[i]["辅助量"] != DBNull.Value && theDTable.Rows[i]["辅助量"].ToString() == "0")
                    {
                        i++;
                        JSUtil.Alert(this, "第" + i.ToString() + "行的辅助量不能为空，请输入！");
                        return true;
                    }
                }
            }
            // Reached only when every check passed or no row had an order; flag stays true only in
            // the second case.
            if (flag)//明细列表为空
            {
                JSUtil.Alert(this, "明细列表不能为空，请输入！");
            }
            return flag;
        }

        /// <summary>
        /// 保存DataGridPro数据
        /// </summary>
        /// <returns></returns>
        private int AddSave()
        {
            // Returns -1 after a failed check or a caught database error, and 0 after the commit.
            if (IFDataFull())
            {
                return -1;
            }
            string strMIR = "";
            SqlCommand theCommand = new SqlCommand();
            theCommand.Connection = this.sqlConnection1;
            // Header values from Session: index 0 is the number prefix, 1 the document number, 2
            // the document date, 3 the reason code and 4 the business unit, as mapped into the
            // master insert below.
            string[] me = (string[])Session["strMatter"];

            // All writes share one transaction on sqlConnection1; each caught failure below rolls
            // back, closes the connection and returns -1, so the number increment, master record
            // and detail records are kept or dropped together.
            this.sqlConnection1.Open();
            SqlTransaction theTrans = this.sqlConnection1.BeginTransaction();
            theCommand.Transaction = theTrans;
            //首先修改单据编号表中的当前编号
            if (me[0] != "")//单号里可能存在前缀
            {
                // With a prefix, the current number for that prefix is advanced inside the
                // transaction; with an empty prefix this step is skipped.
                theCommand.CommandText = string.Format("update 系统数据_单据编号 set  当前编号=当前编号+1 where  组别='7102' and  级数='2' and 前缀='{0}'", SqlEscape(me[0]));
                try
                {
                    theCommand.ExecuteNonQuery();
                }
                catch (Exception myException)
                {
                    JSUtil.Alert(this, "修改系统数据_单据编号出错，出错原因为：" + myException.Message.ToString());
                    theTrans.Rollback();
                    this.sqlConnection1.Close();
                    return -1;
                }
            }
            //插入单据主表中记录
            theCommand.CommandText = string.Format("insert into 仓储库存_业务主表(业务编号,单据编号,单据日期,业务单位,状态,有无订单,创建日期,创建人,修改日期,修改人,反冲类型,原因码) values ('7102','{0}','{1}',"
                + "'{2}','OP','R','{3}','{4}','{5}','{6}','B','{7}')", SqlEscape(me[1]), SqlEscape(me[2]), SqlEscape(me[4]), DateTime.Now.ToString(), SqlEscape(Session["uid"].ToString()), DateTime.Now.ToString(), SqlEscape(Session["uid"].ToString()), SqlEscape(me[3]));
            // The master record is created with status OP, with Session["uid"] as both creating
            // and modifying user and both timestamps taken from DateTime.Now.
            try
            {
                theCommand.ExecuteNonQuery();
            }
            catch (Exception myException)
            {
                theTrans.Rollback();
                this.sqlConnection1.Close();
                JSUtil.Alert(this, "插入仓储库存_业务主表记录出错，出错原因为：" + myException.Message.ToString());
                return -1;
            }
            //看是否有物料批次更新操作
            bool ifPilerFlag = false;
            SqlDataReader dr;
            theCommand.CommandText = "Select 批次更新 From  系统数据_业务控制  where 业务编号='7102'";
            // A business-control value of Y, in any case, means the document is closed with status
            // CL after the rows are written.
            dr = theCommand.ExecuteReader();
            if (dr.Read())
            {
                if (dr[0].ToString().ToUpper() == "Y")
                {
                    ifPilerFlag = true;
                }
            }
            // The reader must be closed before the same connection runs the next command.
            dr.Close();
            //将表中每一行记录插入到数据库中
            int iRowNum = 1;
            for (int dataGridLoop = 0; dataGridLoop < theDTable.Rows.Count; dataGridLoop++)
            {
                if (theDTable.Rows[dataGridLoop]["生产订单号"].ToString() != "")
                {
                    //插入业务子表数据
                    theCommand.CommandText = string.Format("insert into 仓储库存_业务子表(业务编号,单据编号,行号,采购订单号,采购订单行号,物料编号,库存单位,调入仓库,数量,采购数量,组号,数据类型,影响成本," +
                        "采购库存比,是否检验, 原因码, 批次编号,辅助量 )values ('7102','{0}',{1},'{2}',{3},'{4}','{5}','{6}',{7},{8},'{9}','R','N',{10},'{11}','{12}'"
                        + "    ,'{13}',{14})", SqlEscape(me[1]), iRowNum.ToString(), SqlEscape(theDTable.Rows[dataGridLoop]["生产订单号"].ToString()), theDTable.Rows[dataGridLoop]["行号"].ToString() == "" ? "null" : theDTable.Rows[dataGridLoop]["行号"].ToString(),
                        SqlEscape(theDTable.Rows[dataGridLoop]["物料编号"].ToString()), SqlEscape(theDTable.Rows[dataGridLoop]["单位"].ToString()), SqlEscape(theDTable.Rows[dataGridLoop]["仓库编号"].ToString()),
                        theDTable.Rows[dataGridLoop]["退制数量"].ToString(), theDTable.Rows[dataGridLoop]["退制数量"].ToString(), "71", 1, strMIR, SqlEscape(me[3]), SqlEscape(theDTable.Rows[dataGridLoop]["批号"].ToString()), theDTable.Rows[dataGridLoop]["辅助量"].ToString() == "" ? "null" : theDTable.Rows[dataGridLoop]["辅助量"].ToString());
                    // The return quantity is written to both 数量 and 采购数量, alongside group code 71,
                    // ratio 1 and the header reason code; a blank line or auxiliary quantity is
                    // written as SQL null.
                    try
                    {
                        theCommand.ExecuteNonQuery();
                    }
                    catch (Exception myException)
                    {
                        JSUtil.Alert(this, "插入仓储库存_业务子表记录出错，出错原因为：" + myException.Message.ToString());
                        theTrans.Rollback();
                        this.sqlConnection1.Close();
                        return -1;
                    }
                    //更新表仓储库存_表变数量
                    //看表里是否有生产订单记录
                    theCommand.CommandText = string.Format("select count(*) from  仓储库存_表变数量  where  数据表名='生产控制_已审订单' and  单据编号='{0}' and  单据行号={1}", SqlEscape(theDTable.Rows[dataGridLoop]["生产订单号"].ToString()), theDTable.Rows[dataGridLoop]["行号"].ToString() == "" ? "null" : theDTable.Rows[dataGridLoop]["行号"].ToString());
                    // Adds the return quantity to 退货数量 of the existing quantity-change record for
                    // this order line, or creates that record when none exists; coalesce treats a
                    // null total as 0, so 0 + 5 gives 5.
                    if ((int)theCommand.ExecuteScalar() > 0)
                    {
                        theCommand.CommandText = string.Format("update 仓储库存_表变数量  set   退货数量=coalesce(退货数量,0)+{0}  where  数据表名='生产控制_已审订单' and  单据编号='{1}' and  单据行号={2}", theDTable.Rows[dataGridLoop]["退制数量"].ToString(),
                            SqlEscape(theDTable.Rows[dataGridLoop]["生产订单号"].ToString()), theDTable.Rows[dataGridLoop]["行号"].ToString() == "" ? "null" : theDTable.Rows[dataGridLoop]["行号"].ToString());
                    }
                    else
                    {
                        theCommand.CommandText = string.Format("insert   into 仓储库存_表变数量 ( 退货数量,数据表名,单据编号,单据行号) values({0},'生产控制_已审订单','{1}',{2})", theDTable.Rows[dataGridLoop]["退制数量"].ToString(),
                            SqlEscape(theDTable.Rows[dataGridLoop]["生产订单号"].ToString()), theDTable.Rows[dataGridLoop]["行号"].ToString() == "" ? "null" : theDTable.Rows[dataGridLoop]["行号"].ToString());
                    }
                    try
                    {
                        theCommand.ExecuteNonQuery();
                    }
                    catch (Exception myException)
                    {
                        JSUtil.Alert(this, "对表操作失败！失败原因：" + myException.Message.ToString());
                        theTrans.Rollback();
                        this.sqlConnection1.Close();
                        return -1;
                    }
                    iRowNum++;
                }
            }
            // The status change runs inside the same transaction, so a failure here also undoes
            // the inserted rows.
            if (ifPilerFlag == true)//需要进行批次更新
            {
                theCommand.CommandText = string.Format("update  仓储库存_业务主表 set 状态='CL'  where  业务编号='7102' and  单据编号='{0}'", SqlEscape(me[1]));
                try
                {
                    theCommand.ExecuteNonQuery();
                }
                catch (Exception myException)
                { 
                    theTrans.Rollback();
                    this.sqlConnection1.Close();
                    JSUtil.Alert(this, "修改仓储库存_业务主表记录出错，出错原因为：" + myException.Message.ToString());
                    return -1;
                }
            }
            // Commits only after every row and the optional status update have succeeded.
            theTrans.Commit();
            this.sqlConnection1.Close();
            return 0;
        }
		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent attaches the Init handler before base.OnInit raises the Init event,
		/// so completeuntread_main_downAdd_Init runs on this request and the grid columns exist
		/// before Page_Load.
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器 
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.completeuntread_main_downAdd_Init);
			this.PreRender += new System.EventHandler(this.completeuntread_main_downAdd_PreRender);

		}

		#endregion
		/// <summary>
		/// One connection per page instance, built from the BrametraSqlConnectionString app
		/// setting; only AddSave opens it.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

        /// <summary>
        /// Runs on every request, before Page_Load, so the 12 columns exist when DataGridPro_Text
        /// and DataGridPro_TOtable index the cells.
        /// </summary>
        private void completeuntread_main_downAdd_Init(object sender, System.EventArgs e)
        {
            DataGridPro1.bAllowSelection = false;
            DataGridPro1.Align = CustomControl.DataGridPro.GridAlign.Full;
            // A page size of 10000 keeps all rows on one page, so grid item indexes match table
            // row indexes.
            DataGridPro1.PageSize = 10000;
            DataGridPro1.szColumnsWidth = "32,78,32,90,40,60,60,60,56,68,58,60,60";

            strShowFileds = new string[12];
            strShowFileds[0] = "序号";
            strShowFileds[1] = "生产订单号";
            strShowFileds[2] = "行号";
            strShowFileds[3] = "物料编号";
            strShowFileds[4] = "单位";
            strShowFileds[5] = "仓库编号";
            strShowFileds[6] = "批号";
            strShowFileds[7] = "制造数量";
            strShowFileds[8] = "未交数量";
            strShowFileds[9] = "退制数量";
            strShowFileds[10] = "辅助单位";
            strShowFileds[11] = "辅助量";

            BoundColumn theBC;
            for (int i = 0; i <= strShowFileds.GetUpperBound(0); i++)
            {
                theBC = new BoundColumn();
                theBC.HeaderText = strShowFileds[i];
                // Only the display-only columns get a DataField; the editable columns stay
                // unbound, and DataGridPro_Text supplies their content.
                if (i == 0 || i == 3 || i == 4 || i == 7 || i == 8 || i == 10)
                {
                    theBC.DataField = strShowFileds[i];
                }
                // Columns 0, 1, 2, 5 and 9 get the MustFillItem header style; IFDataFull checks
                // the order, line, warehouse and return-quantity columns among them.
                if (i == 0 || i == 1 || i == 2 || i == 5 || i == 9)//默认
                {
                    theBC.HeaderStyle.CssClass = "MustFillItem";
                }
                DataGridPro1.theDataGrid.Columns.Add(theBC);
            }
        }

        private void completeuntread_main_downAdd_PreRender(object sender, System.EventArgs e)
        {
            // Registers both hidden fields with the values just posted so they exist on every
            // rendered page; the script added in Page_Load then empties them in the browser.
            RegisterHiddenField("HiddenCommonLocation", Request["HiddenCommonLocation"]);
            RegisterHiddenField("HiddenCommon", Request["HiddenCommon"]);
        }
	}
}
