/*
 * Runs an ASP.NET entry grid, inside a frameset, for keying the detail rows of a '7102' document
 * against production order lines, and saves the header and the rows in one SQL transaction. The
 * rows live in a DataTable kept in view state. On each post the page copies the posted inputs
 * named NameiRowc back into that table, checks the changed cell against the database, and redraws
 * every editable cell as raw HTML input. A double-clicked cell arrives in HiddenCommon, opens a
 * chooser and is remembered in ViewState["KindCommon"]; the chooser's result comes back through
 * Session["thingNumber"] on a later post. Row deletion, row addition and saving arrive through
 * Session["Event"], and the header values come from Session["strMatter"].
 */
namespace brametra.inventory.Complete
{
	using System;
	using System.Data;
	using System.Drawing;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
    using System.Data.SqlClient;

	/// <summary>
	/// No user data is kept in fields between requests. theDTable is taken from view state on each
	/// post, and the Init handler rebuilds the column arrays before any load logic runs.
	/// </summary>
	public class untreadhave_main_downAdd : System.Web.UI.Page
	{
		/// <summary>
		/// Custom grid control. Its inner theDataGrid gets its columns from the Init handler and
		/// its items from ShowDataGrid, and DataGridPro_Text then overwrites the item cells with
		/// input HTML.
		/// </summary>
		protected brametra.CustomControl.DataGridPro DataGridPro1;
        /// <summary>
        /// Holds thirteen entries. The Init handler fills it with header names; on first load
        /// DataGridPro_Init replaces them with SQL select expressions, and in both uses index i
        /// matches grid column i.
        /// </summary>
        protected System.String[] strShowFileds;
        /// <summary>
        /// Working copy of the grid rows. The same object is stored as ViewState["theDTable"], so
        /// rows changed through this field are carried to the next post.
        /// </summary>
        protected DataTable theDTable;
        /// <summary>
        /// Only AddSave opens this connection. It runs the whole save in one transaction on it and
        /// closes it before each return that follows the Open.
        /// </summary>
        protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);


		/// <summary>
		/// The order of steps matters. First the grid is created (first load) or rebuilt from the
		/// form, then a pending chooser result or a new chooser request is handled, then a command
		/// in Session["Event"], and last the client is told to blank the hidden fields.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
            // Without a non-empty Session["uid"] the request goes to the login page. uid is used
            // later as creator and modifier and in the depot responsibility check.
            if ((Session["uid"] == null) || Session["uid"].ToString() == "")
            {
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                // Ends the response so that no further page processing follows the redirect.
                Response.End();
                return;
            }
            // On first load the empty five-row table and its inputs are built.
            if (!this.Page.IsPostBack)
            {
                DataGridPro_Init();//初始化数据网格
                DataGridPro_Text();//绘制可以录入的列表
                Session["thingNumber"] = null;//每次重新开始检查是否有选择的数值返回，如果有则才操作。针对：修改和查询操作后
            }
            else
            {
                // When a chooser result is pending for a remembered cell, the posted inputs are
                // not copied into the table on this post. The insert below then works on the
                // view-state copy.
                if (Session["thingNumber"] == null || this.ViewState["KindCommon"] == null)//如果点选择了，就说明回传过来了
                {
                    DataGridPro_TOtable();//从表单中恢复数据（网格中文本框是动态生成）
                    DataGridPro_Text();
                }
            }
            // A chooser result is applied only when both the remembered cell and the returned
            // value are present. Each case then clears both, so a later post cannot apply the
            // result twice.
            if (this.ViewState["KindCommon"] != null && Session["thingNumber"] != null)
            {
                // The last four characters of the cell name pick the column: "Name3Row1" gives
                // "Row1", and "Name0Row12" gives "ow12", which is why that case label is shorter.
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
                        // The depot chooser leaves a string array in the session, and only its
                        // first element is used as the depot number.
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
            else if ((Request["HiddenCommon"] != null) && Request["HiddenCommon"].Length > 4)
            {
                switch (Request["HiddenCommon"].Substring(Request["HiddenCommon"].Length - 4, 4))
                {
                    case "Row1":
                        // Opens the order chooser. Its result later goes through
                        // DataGridPro_InsertNumber, which splits it at the first dot into order
                        // number and line.
                        JSUtil.OpenDialog(this, "../Production/produce_choose.aspx", 600,400, "untreadhave_main_downAdd");
                        this.ViewState["KindCommon"] = Request["HiddenCommon"];
                        break;
                    case "ow12":
                        JSUtil.OpenDialog(this, "../Purchase/cause_choose.aspx", 240,500, "untreadhave_main_downAdd");
                        this.ViewState["KindCommon"] = Request["HiddenCommon"];
                        break;
                    case "Row5":
                        JSUtil.OpenDialog(this, "../Purchase/depot_choose_dialog.aspx", 380,500, "untreadhave_main_downAdd");
                        this.ViewState["KindCommon"] = Request["HiddenCommon"];
                        break;
                    case "Row6":
                        // Batch choices depend on the row. The filter left in Session["strWhere"]
                        // limits them to that row's 物料编号 and 仓库编号, with quotes doubled by SqlText.
                        theDTable = (DataTable)(this.ViewState["theDTable"]);
                        for (int intNi = 0; intNi < theDTable.Rows.Count; intNi++)
                        {
                            if (("Name" + intNi.ToString() + "Row6") == Request["HiddenCommon"])
                            {
                                Session["strWhere"] = "( 物料编号='" + SqlText(theDTable.Rows[intNi]["物料编号"].ToString()) + "' and 仓库编号='" + SqlText(theDTable.Rows[intNi]["仓库编号"].ToString()) + "')";
                            }
                        }
                        JSUtil.OpenDialog(this, "../Purchase/groupNumber_choose_dialog.aspx", 380,500, "untreadhave_main_downAdd");
                        // Remembering the cell name in view state ties the chooser's later
                        // Session["thingNumber"] result to this row and column.
                        this.ViewState["KindCommon"] = Request["HiddenCommon"];
                        break;
                }
            }
            // Commands for this frame arrive in Session["Event"]. Each branch clears it so the
            // same command is not handled again on the next load.
            if (Session["Event"] != null)
            {
                switch (Session["Event"].ToString())
                {
                    case "DelRow":
                        // The row to delete is the Row0 cell named in HiddenCommonLocation.
                        // DataGridPro_DelRow ignores any other name and keeps at least one row.
                        DataGridPro_DelRow(Request["HiddenCommonLocation"]);//那行要被删除
                        DataGridPro_Text();
                        Session["Event"] = null;

                        break;
                    case "AddRow":
                        // theDTable was taken from view state earlier in this load, so the
                        // appended blank row is kept for the next post. ShowDataGrid renumbers 序号
                        // before the inputs are redrawn.
                        theDTable.Rows.Add(theDTable.NewRow());
                        ShowDataGrid(theDTable);
                        DataGridPro_Text();
                        Session["Event"] = null;

                        break;
                    case "AddSave":
                        Session["Event"] = null;
                        // AddSave returns -1 both for incomplete data and for a database error.
                        // Either way the top frame is resubmitted with the AddSaveMiss event.
                        if (AddSave() == -1)
                        {
                            Session["Event"] = "AddSaveMiss";//保存失败
                            JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].untreadhave_top" );
                        }
                        else
                        {
                            // On success the left frame is resubmitted. Both main frames are then
                            // pointed at the show pages for the saved bill, which is element 1 of
                            // Session["strMatter"], URL-encoded.
                            Session["Event"] = "ShowAll";//保存成功
                            Session["EventArg"] = "Yes{************}";
                            JSUtil.ExecuteBlock(this, "parent.frames[\"frame_left\"].untreadhave_left.submit();\n parent.frames[\"frame_main_top\"].location=\"untreadhave_main_topShow.aspx?strNumber=" + Server.UrlEncode(((string[])(Session["strMatter"]))[1]) + "\"" );
                            JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].location=\"untreadhave_main_downShow.aspx?strNumber=" + Server.UrlEncode(((string[])(Session["strMatter"]))[1]) + "\"");
                         }
                        break;
                }
            }


            // PreRender registers these fields again with the posted values, so this script is
            // what stops an old double-click or cell location from being acted on a second time.
            JSUtil.ExecuteBlock(this,"document.all.HiddenCommon.value=\"\";\n document.all.HiddenCommonLocation.value=\"\";");//叫客户端清空所有用过的隐藏字段定位

		}

        ///<summary>
        ///SQL 字符串值中的单引号转义
        ///</summary>
        ///<param name="strValue">要放入 SQL 字符串的值</param>
        private static string SqlText(string strValue)
        {
            // Doubles each single quote so the value fits inside a '...' SQL literal; for example
            // a'b becomes a''b. A null value becomes an empty string.
            return strValue == null ? "" : strValue.Replace("'", "''");
        }

        /// <summary>
        /// Escapes a value for a quoted JavaScript literal inside a script block. Backslashes are
        /// escaped first so the later escapes are not doubled, then quotes and line breaks; &lt;
        /// and &gt; become \x3c and \x3e, so a'b becomes a\'b. The value must not be null.
        /// </summary>
        private static string JsText(string strValue)
        {
            return strValue.Replace("\\","\\\\").Replace("'","\\'").Replace("\"","\\\"").Replace("\r","\\r").Replace("\n","\\n").Replace("<","\\x3c").Replace(">","\\x3e");
        }

        #region 数据录入控件处理
        ///<summary>
        ///DataGrid删除行
        ///</summary>
        ///<param name="strLocation">删除的位置</param>
    
        private void DataGridPro_DelRow(string strLocation)
        {
            theDTable = (DataTable)this.ViewState["theDTable"];
            // The last remaining row is never removed: a table with fewer than two rows is left as
            // it is.
            if (theDTable.Rows.Count < 2)
            {
                return;
            }
            // Only a Row0 name matches. Removing, say, index 1 of three rows shifts the later row
            // up, so its inputs are redrawn under the index 1 names, and ShowDataGrid renumbers 序号
            // as 1 and 2.
            for (int intNi = 0; intNi < theDTable.Rows.Count; intNi++)
            {
                if (("Name" + intNi.ToString() + "Row0") == strLocation)
                {
                    theDTable.Rows.RemoveAt(intNi);
                    ShowDataGrid(theDTable);
                    return;
                }
            }

        }
        ///<summary>
        ///DataGrid插入值
        ///</summary>
        ///<param name="strLocation">插入值被插入的位置</param>
        ///<param name="strNumber">要插入的值</param>
        private void DataGridPro_InsertNumber(string strLocation, string strNumber)
        {
            // Writes a chooser result into the row and column named by strLocation. Looked-up
            // columns are then filled through DataGridPro_NumberToValue, and all inputs are
            // redrawn.
            theDTable = (DataTable)this.ViewState["theDTable"];
            for (int intNi = 0; intNi < theDTable.Rows.Count; intNi++)
            {
                if (("Name" + intNi.ToString() + "Row1") == strLocation)
                {
                    // The order chooser's value must contain a dot. The text before the first dot
                    // becomes 生产订单号 and the rest becomes 行号, so "A100.3" gives A100 and 3.
                    theDTable.Rows[intNi]["生产订单号"] = strNumber.Substring(0, strNumber.IndexOf("."));//物料专用连接处理
                    // If the part after the dot is not an integer, the exception is swallowed and
                    // 行号 keeps its previous value.
                    try
                    {
                        theDTable.Rows[intNi]["行号"] = int.Parse(strNumber.Substring(strNumber.IndexOf(".") + 1, strNumber.Length - 1 - strNumber.IndexOf(".")));
                    }
                    catch
                    { }
                    // Passing the Row1 name makes DataGridPro_NumberToValue fill material, unit,
                    // depot and quantities for this row, but only once both order number and line
                    // are set.
                    DataGridPro_NumberToValue(strLocation);
                }
                if (("Name" + intNi.ToString() + "Row5") == strLocation)
                {
                     // A chosen depot is still checked by the Row5 branch of
                     // DataGridPro_NumberToValue for access and stock.
                     theDTable.Rows[intNi]["仓库编号"] = strNumber;
                    DataGridPro_NumberToValue(strLocation);
                }
                if (("Name" + intNi.ToString() + "Row6") == strLocation)
                {
                    // A returned value equal to the asterisk string is stored as empty. Any other
                    // batch is checked for duplicates and stock by DataGridPro_NumberToValue.
                    theDTable.Rows[intNi]["批号"] = strNumber == "**********" ? "" : strNumber;
                    DataGridPro_NumberToValue(strLocation);
                }
                if (("Name" + intNi.ToString() + "Row12") == strLocation)
                {
                    // A chosen reason code is stored without a lookup. A typed code, by contrast,
                    // is checked by the Row12 branch of DataGridPro_NumberToValue.
                    theDTable.Rows[intNi]["原因码"] = strNumber;                    
                }
            }
            // Redraws every input so the changed row shows its new values.
            DataGridPro_Text();
        }
        ///<summary>
        ///DataGrid输入可换算值
        ///</summary>
        ///<param name="strLocation">可换算值被输入的位置</param>
        private void DataGridPro_NumberToValue(string strLocation)
        {
            // One DBZenberia instance serves every lookup here. Each result is read back from
            // dbh.theDataSet under the table name passed to ExecuteSelectCommand.
            DBZenberia dbh = new DBZenberia();
            string strSql;
            theDTable = (DataTable)this.ViewState["theDTable"];
            // Each branch compares strLocation with this row's cell names, so only the changed row
            // is touched. One name can reach more than one branch (Row5 and Row6 also reach the
            // stock check at the end), and each early return ends the whole scan.
            for (int intNi = 0; intNi < theDTable.Rows.Count; intNi++)
            {
                // Editing either the order number or its line triggers the lookup, but it runs
                // only when both are filled.
                if (("Name" + intNi.ToString() + "Row1") == strLocation || ("Name" + intNi.ToString() + "Row2") == strLocation)
                {
                    if (theDTable.Rows[intNi]["生产订单号"].ToString() != "" && theDTable.Rows[intNi]["行号"].ToString() != "")
                    {

                        // Joins the approved order line with its quantity-change record and the
                        // material's quantity file. 入库数量 is 到货数量1 minus 退货数量, with each null
                        // counted as 0, so 8 received and 2 returned gives 6.
                        strSql = "Select   生产控制_已审订单.生产部门,生产控制_已审订单.物料编号,生产控制_已审订单.库存单位,生产控制_已审订单.预入仓库,生产控制_已审订单.生产数量,coalesce(仓储库存_表变数量.到货数量1,0) - coalesce(仓储库存_表变数量.退货数量,0) as  入库数量,物料档案_数量档案.辅助单位  from   生产控制_已审订单 left outer join  仓储库存_表变数量 on(生产控制_已审订单.生产订单号=仓储库存_表变数量.单据编号 and  生产控制_已审订单.行号=仓储库存_表变数量.单据行号 and 仓储库存_表变数量.数据表名='生产控制_已审订单') left outer  join  物料档案_数量档案  on (生产控制_已审订单.物料编号=物料档案_数量档案.物料编号)   where  生产控制_已审订单.生产订单号='" + SqlText(theDTable.Rows[intNi]["生产订单号"].ToString()) + "' and 生产控制_已审订单.行号=" + theDTable.Rows[intNi]["行号"].ToString() + " ";
                        // A positive return is treated as the order line being found. Otherwise
                        // the else branch below clears 行号.
                        if (dbh.ExecuteSelectCommand(strSql, "生产控制_已审订单") > 0)
                        {
                            DataTable indt = dbh.theDataSet.Tables["生产控制_已审订单"];
                            theDTable.Rows[intNi]["物料编号"] = indt.Rows[0]["物料编号"];//专给弹出物料编号换算成物料名称专用
                            theDTable.Rows[intNi]["单位"] = indt.Rows[0]["库存单位"];//专给弹出物料编号换算成物料名称专用
                            // The order's planned depot replaces whatever depot the row held.
                            theDTable.Rows[intNi]["仓库编号"] = indt.Rows[0]["预入仓库"];
                            theDTable.Rows[intNi]["制造数量"] = indt.Rows[0]["生产数量"];
                            theDTable.Rows[intNi]["入库数量"] = indt.Rows[0]["入库数量"];
                            theDTable.Rows[intNi]["辅助单位"] = indt.Rows[0]["辅助单位"];
                            // 生产部门 is written into the top frame's txtManufacturer field. JsText
                            // escapes it for the single-quoted literal.
                            JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_top\"].untreadhave_main_topAdd.txtManufacturer.value='" + JsText(dbh.theDataSet.Tables["生产控制_已审订单"].Rows[0]["生产部门"].ToString()) + "'");

                            // The material's control record sets two rules for the row: 批次管理
                            // decides whether a batch is required, and 辅助量控制 whether an auxiliary
                            // quantity is used. Without a control record both are left as they
                            // were.
                            strSql = "Select 批次管理,辅助量控制  from  物料档案_控制档案 where   物料编号='" + SqlText(theDTable.Rows[intNi]["物料编号"].ToString()) + "'";
                            dbh.ExecuteSelectCommand(strSql, "物料档案_控制档案_批次管理_辅助量控制");
                            indt = dbh.theDataSet.Tables["物料档案_控制档案_批次管理_辅助量控制"];
                            if (indt.Rows.Count > 0)
                            {
                                if (indt.Rows[0]["批次管理"].ToString().ToLower() == "true")
                                {
                                    // With batch control on, a batch that was the asterisk string
                                    // or null becomes empty. DataGridPro_Text then renders it as
                                    // an editable input, and IFDataFull rejects the row until a
                                    // batch is filled.
                                    if (theDTable.Rows[intNi]["批号"].ToString() == "**********" || theDTable.Rows[intNi]["批号"] == DBNull.Value)
                                    {
                                        theDTable.Rows[intNi]["批号"] = "";
                                    }

                                }
                                else
                                {
                                    // With batch control off, the asterisk string is stored.
                                    // DataGridPro_Text shows it read-only, and IFDataFull accepts
                                    // it as a batch.
                                    theDTable.Rows[intNi]["批号"] = "**********";
                                }
                                if (indt.Rows[0]["辅助量控制"].ToString().ToLower() == "true")
                                {
                                    // With auxiliary control on, a null 辅助量 starts at 0. This
                                    // makes its input editable, but IFDataFull still counts 0 as
                                    // missing.
                                    if (theDTable.Rows[intNi]["辅助量"] == DBNull.Value)
                                    {
                                        theDTable.Rows[intNi]["辅助量"] = 0;
                                    }

                                }
                                else
                                {
                                    // With auxiliary control off, 辅助量 becomes null and its unit
                                    // blank, which renders the input read-only.
                                    theDTable.Rows[intNi]["辅助量"] = DBNull.Value;
                                    theDTable.Rows[intNi]["辅助单位"] = "";


                                }
                            }
                        }
                        else
                        {
                            // An unknown order line clears only 行号. The alert gives the 1-based
                            // row, so index 0 is reported as 第 1 行.
                            theDTable.Rows[intNi]["行号"] = DBNull.Value;
                            JSUtil.Alert(this, "第 " + System.Convert.ToString(intNi + 1) + " 行此生产单号不存在，请重新输入！");
                        }
                    }
                }
                if (("Name" + intNi.ToString() + "Row5") == strLocation)
                {
                    if (theDTable.Rows[intNi]["仓库编号"].ToString() != "")
                    {
                        // The depot must exist and list the user among its 负责人, a comma-separated
                        // list. Wrapping both sides in commas matches whole entries only, so
                        // employee E1 does not match the list "E12,E3".
                        strSql = "Select top 1 仓库编号 from 仓储库存_仓库编号  where 仓库编号='" + SqlText(theDTable.Rows[intNi]["仓库编号"].ToString()) + "' and (','+负责人+',' like  '%,'+(select top 1 员工编号 from 基础信息_员工编号 where  用户帐号='" + SqlText(Session["uid"].ToString()) + "')+',%')";
                        // On failure the depot is blanked and the method returns, skipping the
                        // stock check at the end.
                        if (dbh.ExecuteSelectCommand(strSql, "仓储库存_仓库编号") < 1)
                        {
                            JSUtil.Alert(this, "你输入的仓库不存在或你无权使用，请重新输入！");
                            theDTable.Rows[intNi]["仓库编号"] = "";
                            return;
                        }
                        // A second check needs a stock record for this material, batch and depot.
                        // If there is none, the user is warned but the depot is kept.
                        strSql = "Select count(*) as 名称 from  仓储库存_物料数量  where  物料编号='" + SqlText(theDTable.Rows[intNi]["物料编号"].ToString()) + "'  and  批次编号='" + SqlText(theDTable.Rows[intNi]["批号"].ToString()) + "' and  仓库编号='" + SqlText(theDTable.Rows[intNi]["仓库编号"].ToString()) + "'";
                        dbh.ExecuteSelectCommand(strSql, "仓储库存_物料数量");
                        if ((int)dbh.theDataSet.Tables["仓储库存_物料数量"].Rows[0]["名称"] < 1)
                        {
                            JSUtil.Alert(this, "第" + System.Convert.ToString(intNi + 1) + "行物料仓库档无此仓库！");
                            return;
                        }
                        // The named result table is emptied after use because later checks read
                        // Rows[0] under the same name.
                        dbh.theDataSet.Tables["仓储库存_物料数量"].Clear();
                    }
                }
                if (("Name" + intNi.ToString() + "Row6") == strLocation)
                {
                    // Empty batches and the asterisk string skip both the duplicate check and the
                    // stock check.
                    if (theDTable.Rows[intNi]["批号"].ToString() != "" && theDTable.Rows[intNi]["批号"].ToString() != "**********")
                    {
                        for (int intNj = 0; intNj < theDTable.Rows.Count; intNj++)
                        {
                            // Another row with the same batch, depot and non-empty material counts
                            // as a duplicate. intNi != intNj stops a row from matching itself.
                            if ((theDTable.Rows[intNi]["批号"].ToString() != "") && (theDTable.Rows[intNi]["批号"].ToString() == theDTable.Rows[intNj]["批号"].ToString())
                            && (theDTable.Rows[intNi]["仓库编号"].ToString() != "") && (theDTable.Rows[intNj]["仓库编号"].ToString() == theDTable.Rows[intNi]["仓库编号"].ToString())
                            && (theDTable.Rows[intNj]["物料编号"].ToString() != "") && (theDTable.Rows[intNi]["物料编号"].ToString() == theDTable.Rows[intNj]["物料编号"].ToString())
                            && intNi != intNj)
                            {
                                theDTable.Rows[intNi]["批号"] = "";
                                // Both indexes are raised so the message is 1-based; rows at index
                                // 0 and 2 are reported as 第1行 and 第3行. The return right after
                                // keeps the changed indexes from affecting the loops.
                                intNj++;intNi++;
                                JSUtil.Alert(this, "第" + intNi.ToString() + "行与第" + intNj.ToString() + "行资料重复，请重新输入！");
                                return;
                            }
                        }

                        // The batch must also exist in stock for this material and depot;
                        // otherwise it is blanked.
                        strSql = "Select count(*) as 名称 from  仓储库存_物料数量  where  物料编号='" + SqlText(theDTable.Rows[intNi]["物料编号"].ToString()) + "'  and  批次编号='" + SqlText(theDTable.Rows[intNi]["批号"].ToString()) + "' and  仓库编号='" + SqlText(theDTable.Rows[intNi]["仓库编号"].ToString()) + "'";
                        dbh.ExecuteSelectCommand(strSql, "仓储库存_物料数量");
                        if ((int)dbh.theDataSet.Tables["仓储库存_物料数量"].Rows[0]["名称"] < 1)
                        {
                            theDTable.Rows[intNi]["批号"] = "";
                            JSUtil.Alert(this, "第" + System.Convert.ToString(intNi + 1) + "行物料仓库档无此批号！");
                            return;
                        }
                        dbh.theDataSet.Tables["仓储库存_物料数量"].Clear();
                    }
                }

                // A change to depot, batch or quantity runs the on-hand check again. The check
                // needs quantity, depot and batch to be filled.
                if (("Name" + intNi.ToString() + "Row5") == strLocation || ("Name" + intNi.ToString() + "Row6") == strLocation || ("Name" + intNi.ToString() + "Row9") == strLocation)
                {
                    if (theDTable.Rows[intNi]["退制数量"].ToString() != "" && theDTable.Rows[intNi]["仓库编号"].ToString() != "" && theDTable.Rows[intNi]["批号"].ToString() != "")
                    {
                        strSql = "Select 现有量控制 From  系统数据_业务控制  where 业务编号='7102'";
                        dbh.ExecuteSelectCommand(strSql, "系统数据_业务控制");
                        // A 现有量控制 value of "N" for 业务编号 '7102' turns the check off and ends the
                        // method.
                        if (dbh.theDataSet.Tables["系统数据_业务控制"].Rows[0][0].ToString() == "N")
                        {
                            return;
                        }

                        // Reads the on-hand quantity for this material, batch and depot. If there
                        // is no stock row, it stays 0.
                        strSql = "select 现有数量  from  仓储库存_物料数量  where  物料编号='" + SqlText(theDTable.Rows[intNi]["物料编号"].ToString()) + "' and   批次编号='" + SqlText(theDTable.Rows[intNi]["批号"].ToString() == "" ? "**********" : theDTable.Rows[intNi]["批号"].ToString()) + "' and 仓库编号='" + SqlText(theDTable.Rows[intNi]["仓库编号"].ToString()) + "'";
                        double xxxx = 0;
                        dbh.ExecuteSelectCommand(strSql, "仓储库存_物料数量");

                        if (dbh.theDataSet.Tables["仓储库存_物料数量"].Rows.Count > 0)
                        {
                            xxxx = (double)(dbh.theDataSet.Tables["仓储库存_物料数量"].Rows[0]["现有数量"]);
                        }

                        // With 3 on hand and 5 to return, the alert shows 3. The quantity is
                        // cleared only when 批次更新 is "Y".
                        if (xxxx < (double)(theDTable.Rows[intNi]["退制数量"]))
                        {
                            JSUtil.Alert(this, "第" + System.Convert.ToString(intNi + 1) + "行的“" + theDTable.Rows[intNi]["物料编号"].ToString() + "”物料库存量只有：" + xxxx);

                            strSql = "Select 批次更新 From  系统数据_业务控制  where 业务编号='7102'";
                            dbh.theDataSet.Tables["系统数据_业务控制"].Clear();
                            dbh.ExecuteSelectCommand(strSql, "系统数据_业务控制");
                            if (dbh.theDataSet.Tables["系统数据_业务控制"].Rows[0]["批次更新"].ToString() == "Y")
                            {
                                theDTable.Rows[intNi]["退制数量"] = DBNull.Value;
                            }
                        }
                    }
                }
                // A typed reason code must exist in 基础信息_原因码表; otherwise it is blanked after the
                // alert.
                if (("Name" + intNi.ToString() + "Row12") == strLocation && theDTable.Rows[intNi]["原因码"].ToString() != "")
                {
                    strSql = "select  top 1 原因码 from  基础信息_原因码表 where 原因码='" + SqlText(theDTable.Rows[intNi]["原因码"].ToString()) + "'";
                    if (dbh.ExecuteSelectCommand(strSql, "基础信息_原因码表") < 1)
                    {
                        JSUtil.Alert(this, "你输入的原因码错误，请重新输入！");
                        theDTable.Rows[intNi]["原因码"] = "";
                    }
                }
            }
        }
        ///<summary>
        ///DataGrid内容放到Table里
        ///</summary>
        private void DataGridPro_TOtable()
        {
            // Without a view-state table there is nothing to restore, and the method returns.
            if (this.ViewState["theDTable"] == null)
            {
                return;
            }
            theDTable = (DataTable)this.ViewState["theDTable"];
            // Rows are read by grid item index, so the table holds a row for each item rendered on
            // the previous response. The posted field for row i and column c is named NameiRowc.
            for (int intNi = 0; intNi < DataGridPro1.theDataGrid.Items.Count; intNi++)
            {

                theDTable.Rows[intNi]["生产订单号"] = Request.Form["Name" + intNi.ToString() + "Row1"];
                // An empty 行号 field becomes null. A value Convert.ToInt16 rejects, such as "abc"
                // or 40000, raises an alert and leaves the old value in place.
                if (Request.Form["Name" + intNi.ToString() + "Row2"] != "")
                {
                    try
                    {
                        theDTable.Rows[intNi]["行号"] = System.Convert.ToInt16(Request.Form["Name" + intNi.ToString() + "Row2"]);
                    }
                    catch
                    {
                        JSUtil.Alert(this, "第" + System.Convert.ToString(intNi + 1) + "行的行号类型出错，请重新输入！");
                    }

                }
                else
                {
                    theDTable.Rows[intNi]["行号"] = DBNull.Value;
                }
                // The depot is taken as typed. It is checked only when HiddenCommonLocation names
                // this cell.
                theDTable.Rows[intNi]["仓库编号"] = Request.Form["Name" + intNi.ToString() + "Row5"];
                // When the stored batch is null or the asterisk string, the posted value is kept
                // as it is; the read-only input posts the asterisk string back. When the batch is
                // editable, a posted asterisk string is stored as empty.
                if (theDTable.Rows[intNi]["批号"] == System.DBNull.Value || theDTable.Rows[intNi]["批号"].ToString()=="**********")
                {
                  theDTable.Rows[intNi]["批号"] =Request.Form["Name" + intNi.ToString() + "Row6"];
                }
                else
                {
                  theDTable.Rows[intNi]["批号"] = (Request.Form["Name" + intNi.ToString() + "Row6"] == "**********"?"":Request.Form["Name" + intNi.ToString() + "Row6"]);
                }
                if (Request.Form["Name" + intNi.ToString() + "Row9"] != "")
                {

                    try
                    {
                        // The return quantity goes through Convert.ToSingle. A value that prints
                        // as "0", such as "0.0", is stored as null.
                        theDTable.Rows[intNi]["退制数量"] = System.Convert.ToSingle(Request.Form["Name" + intNi.ToString() + "Row9"]);
                        if (theDTable.Rows[intNi]["退制数量"].ToString() == "0")
                        {
                            theDTable.Rows[intNi]["退制数量"] = DBNull.Value;
                        }
                    }
                    catch
                    {
                        theDTable.Rows[intNi]["退制数量"] = DBNull.Value;
                        JSUtil.Alert(this, "第" + System.Convert.ToString(intNi + 1) + "行退制数量类型出错，请重新输入！");
                    }
                    // The quantity is cleared when the row has no 入库数量 yet or when it exceeds it,
                    // for example 12 against 10. An order line must therefore be looked up before
                    // a quantity is kept.
                    if (theDTable.Rows[intNi]["入库数量"].ToString() == "" || (theDTable.Rows[intNi]["退制数量"].ToString() != "" && (double)theDTable.Rows[intNi]["退制数量"] > (double)theDTable.Rows[intNi]["入库数量"] ))
                    {                        
                        theDTable.Rows[intNi]["退制数量"] = DBNull.Value;
                        JSUtil.Alert(this, "第 " + System.Convert.ToString(intNi + 1) + " 行退制数量不能大于入库数量！");
                    }
                }
                else
                {
                    theDTable.Rows[intNi]["退制数量"] = DBNull.Value;
                }

                if (Request.Form["Name" + intNi.ToString() + "Row11"] != "")
                {
                    try
                    {
                        // A 辅助量 that cannot be converted only raises an alert and keeps the prior
                        // value.
                        theDTable.Rows[intNi]["辅助量"] = System.Convert.ToSingle(Request.Form["Name" + intNi.ToString() + "Row11"]);
                    }
                    catch
                    {
                        JSUtil.Alert(this, "第" + System.Convert.ToString(intNi + 1) + "行辅助量类型型出错，请重新输入！");
                    }
                }
                else
                {
                    // A blank 辅助量 stays null on rows without auxiliary control. Otherwise it
                    // becomes 0, which IFDataFull reports as missing.
                    if (theDTable.Rows[intNi]["辅助量"] != DBNull.Value)
                    {
                        theDTable.Rows[intNi]["辅助量"] = 0;
                    }
                }
                theDTable.Rows[intNi]["原因码"] = Request.Form["Name" + intNi.ToString() + "Row12"];

                // After this row is read, the cell the client named in HiddenCommonLocation is
                // checked. At that moment, rows after this one still hold their values from the
                // previous post.
                if (Request["HiddenCommonLocation"] != null)
                {
                    if (Request["HiddenCommonLocation"].ToString() == "Name" + intNi.ToString() + "Row1" || Request["HiddenCommonLocation"].ToString() == "Name" + intNi.ToString() + "Row2" || Request["HiddenCommonLocation"].ToString() == "Name" + intNi.ToString() + "Row5" || Request["HiddenCommonLocation"].ToString() == "Name" + intNi.ToString() + "Row6" || Request["HiddenCommonLocation"].ToString() == "Name" + intNi.ToString() + "Row9" || Request["HiddenCommonLocation"].ToString() == "Name" + intNi.ToString() + "Row12")
                    {
                        DataGridPro_NumberToValue(Request["HiddenCommonLocation"].ToString());
                    }
                }
            }
        }
        
        #endregion
        #region 数据网格处理
        ///<summary>
        ///初始化当前的 Table，并加载到数据网格控件
        ///</summary>
         private void DataGridPro_Init()
        {
            //取出数据
            strShowFileds[0] = "仓储库存_业务子表.采购订单行号 as 序号";
                // On first load the same array is overwritten with select expressions. Their
                // aliases equal the header names, and their index order fixes the column order of
                // theDTable.
                strShowFileds[1] = "仓储库存_业务子表.采购订单号 as 生产订单号";
                strShowFileds[2] = "仓储库存_业务子表.采购订单行号 as  行号";
                strShowFileds[3] = "仓储库存_业务子表.物料编号";
                strShowFileds[4] = "仓储库存_业务子表.库存单位 as 单位";
                strShowFileds[5] = "仓储库存_业务子表.调入仓库 as  仓库编号";
                strShowFileds[6] = "仓储库存_业务子表.批次编号  as   批号";
                strShowFileds[7] = "生产控制_已审订单.生产数量 as  制造数量";
                strShowFileds[8] = "coalesce(仓储库存_表变数量.到货数量1,0) - coalesce(仓储库存_表变数量.退货数量,0)  as  入库数量";
                strShowFileds[9] = "仓储库存_业务子表.数量  as  退制数量";
                strShowFileds[10] = "物料档案_数量档案.辅助单位";
                strShowFileds[11] = "仓储库存_业务子表.辅助量 as  辅助量";
                strShowFileds[12] = "仓储库存_业务子表.原因码";
            // top 0 returns no rows, so the query supplies only column names and types for the
            // empty table.
            string strSql = "select top 0  " + strShowFileds[0];
            for (int i = 1; i <= strShowFileds.GetUpperBound(0); i++)
            {
                strSql = strSql + "," + strShowFileds[i];
            }
            strSql = strSql + "  from  仓储库存_业务子表,物料档案_数量档案,生产控制_已审订单,仓储库存_表变数量";
            DBZenberia dbh = new DBZenberia();
            dbh.ExecuteSelectCommand(strSql, "仓储库存_业务子表");
            theDTable = dbh.theDataSet.Tables["仓储库存_业务子表"];
            // Five blank rows give the first form, and ShowDataGrid numbers them 1 to 5.
            for (int intNi = 0; intNi < 5; intNi++)
            {
                theDTable.Rows.Add(theDTable.NewRow());
            }
            ShowDataGrid(theDTable);

            // Storing the table in view state lets every later post rebuild the grid without
            // querying again.
            this.ViewState["theDTable"] = theDTable;
        }
        ///<summary>
        ///绘制数据列表
        ///</summary>
        ///<param name="DT">要绘制的DataTable</param>
         private void ShowDataGrid(DataTable DT)
        {
            // Column 0 (序号) is rewritten with 1-based positions before each bind, so numbering
            // stays consecutive after rows are deleted or added.
            for (int intNi = 1; intNi <= DT.Rows.Count; intNi++)
            {
                DT.Rows[intNi - 1][0] = intNi;
            }
            DataGridPro1.DataSource = DT;
            DataGridPro1.DataBind();
        }
        ///<summary>
        ///绘制可以录入的列表
        ///</summary>
       
        private void DataGridPro_Text()
        {
            // Rebinds first so that cells exist for every current row. It then writes inputs named
            // NameiRowc into the editable cells; DataGridPro_TOtable reads these names back, and
            // the client handlers are given them to pass on.
            ShowDataGrid(theDTable);
            string Strs = "";
            for (int intNi = 0; intNi < DataGridPro1.theDataGrid.Items.Count; intNi++)//绘制录入控件，先横，后列显示
            {

                for (int intNj = 0; intNj < DataGridPro1.theDataGrid.Columns.Count; intNj++)
                {
                    Strs = "Name" + intNi.ToString() + "Row" + intNj.ToString();
                    if (intNj == 0)
                    {
                        // Only the 序号 cell gets an id and click handlers. Its id, NameiRow0, is
                        // the name DataGridPro_DelRow matches.
                        DataGridPro1.theDataGrid.Items[intNi].Cells[0].Attributes.Add("onclick", "Color_OnClick(this)");
                        DataGridPro1.theDataGrid.Items[intNi].Cells[0].Attributes.Add("onblur", "Color_Onblur(this)");
                        DataGridPro1.theDataGrid.Items[intNi].Cells[0].Attributes.Add("id", Strs);
                        DataGridPro1.theDataGrid.Items[intNi].Cells[0].Style.Add("TEXT-ALIGN", "center");

                    }
                    // Columns 4, 7, 8 and 10 are bound display columns and are shaded; cells 0 and
                    // 3 get no input.
                    switch (intNj)
                    {
                        case 0:
                            break;
                        case 3:
                            break;
                        case 4:
                            DataGridPro1.theDataGrid.Items[intNi].Cells[intNj].BackColor = Color.LightBlue;
                            break;
                        case 7:
                            DataGridPro1.theDataGrid.Items[intNi].Cells[intNj].BackColor = Color.LightBlue;
                            break;
                        case 8:
                            DataGridPro1.theDataGrid.Items[intNi].Cells[intNj].BackColor = Color.LightBlue;
                            break;
                        case 10:
                            DataGridPro1.theDataGrid.Items[intNi].Cells[intNj].BackColor = Color.LightBlue;
                            break;
                        

                    }

                    // Columns 1, 5, 6 and 12 are yellow and can be double-clicked to open a
                    // chooser, while 2 and 9 are plain inputs. Each of these inputs passes its own
                    // name to its change and focus handlers.
                    if (intNj == 1)
                    {
                        DataGridPro1.theDataGrid.Items[intNi].Cells[intNj].Text = string.Format( "<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\"  value=\"{1}\" type=\"text\" onchange=\"return DataGridPro_onchange('{2}')\"   OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"   OnFocus=\"return  DataGridPro_OnFocus('{4}')\">", Strs, Server.HtmlEncode(theDTable.Rows[intNi][intNj].ToString()), Strs, Strs,Strs);
                    }
                    if (intNj == 2)
                    {
                        DataGridPro1.theDataGrid.Items[intNi].Cells[intNj].Text = string.Format( "<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px;TEXT-ALIGN: center\" value=\"{1}\"  type=\"text\"  onchange=\"return DataGridPro_onchange('{2}')\"    OnFocus=\"return  DataGridPro_OnFocus('{3}')\" >", Strs, Server.HtmlEncode(theDTable.Rows[intNi][intNj].ToString()), Strs, Strs);
                    }
                    if (intNj == 5)
                    {
                        DataGridPro1.theDataGrid.Items[intNi].Cells[intNj].Text = string.Format(  "<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\"{1}\"  type=\"text\" title=\"双击选择\"  onchange=\"return DataGridPro_onchange('{2}')\"   OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"  OnFocus=\"return  DataGridPro_OnFocus('{4}')\">",Strs, Server.HtmlEncode(theDTable.Rows[intNi][intNj].ToString()), Strs, Strs,Strs);
                    }
                    if (intNj == 6)
                    {
                        // The batch input is read-only and shows the asterisk string when the
                        // row's batch is null or already that string.
                        if (theDTable.Rows[intNi]["批号"] == System.DBNull.Value || theDTable.Rows[intNi]["批号"].ToString() == "**********")
                        {
                            DataGridPro1.theDataGrid.Items[intNi].Cells[intNj].Text = string.Format(  "<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\"  readonly value=\"{1}\"   type=\"text\">",Strs, "**********");
                        }
                        else
                        {

                            DataGridPro1.theDataGrid.Items[intNi].Cells[intNj].Text = string.Format( "<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\"  value=\"{1}\"  type=\"text\" onchange=\"return DataGridPro_onchange('{2}')\"   OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"  OnFocus=\"return  DataGridPro_OnFocus('{4}')\">",Strs, Server.HtmlEncode(theDTable.Rows[intNi][intNj].ToString()), Strs, Strs,Strs);
                        }
                    }

                    if (intNj == 9)
                    {
                        DataGridPro1.theDataGrid.Items[intNi].Cells[intNj].Text = string.Format(  "<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: right\" value=\"{1}\"  type=\"text\" onchange=\"return DataGridPro_onchange('{2}')\"  OnFocus=\"return  DataGridPro_OnFocus('{3}')\">", Strs,Server.HtmlEncode(theDTable.Rows[intNi][intNj].ToString()),Strs,Strs);
                    }
                    if (intNj == 11)
                    {
                        // A null 辅助量 gives a read-only input. Otherwise 0 is shown as blank; the
                        // input has no change handler, so its value is taken up only by
                        // DataGridPro_TOtable on a later post.
                        if (theDTable.Rows[intNi]["辅助量"] == DBNull.Value)
                        {
                            DataGridPro1.theDataGrid.Items[intNi].Cells[intNj].Text = string.Format( "<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\"  readonly value=\"{1}\"  type=\"text\">",Strs, Server.HtmlEncode(theDTable.Rows[intNi][intNj].ToString()));
                        }
                        else
                        {
                            DataGridPro1.theDataGrid.Items[intNi].Cells[intNj].Text = string.Format( "<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: right\"  value=\"{1}\"  type=\"text\">", Strs,  theDTable.Rows[intNi][intNj].ToString() == "0" ? "" : Server.HtmlEncode(theDTable.Rows[intNi][intNj].ToString()) );

                        }
                    }
                    // The reason code input, like the other yellow inputs, can be double-clicked
                    // to open the cause chooser and is checked on change.
                    if (intNj == 12)
                    {
                        DataGridPro1.theDataGrid.Items[intNi].Cells[intNj].Text = string.Format(  "<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\"{1}\"  type=\"text\"   onchange=\"return DataGridPro_onchange('{2}')\"  title=\"双击选择\" OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"  OnFocus=\"return  DataGridPro_OnFocus('{4}')\">", Strs, Server.HtmlEncode(theDTable.Rows[intNi][intNj].ToString()), Strs, Strs,Strs);
                        
                    }                    
                    
                }
            }
        }
        #endregion
        #region 增加新行处理函数
        ///<summary>
        ///数据完整性判断
        ///</summary>
         private bool IFDataFull()
        {
            // A true result means the data cannot be saved: either a used row lacks a field, or no
            // row is used at all.
            bool blnNullTure = true;
            for (int intNi = 0; intNi < theDTable.Rows.Count; intNi++)
            {

                // Rows with an empty 生产订单号 are ignored, and AddSave skips them as well.
                if (theDTable.Rows[intNi]["生产订单号"].ToString() != "")
                {
                    blnNullTure = false;
                    if (theDTable.Rows[intNi]["行号"].ToString() == "")
                    {
                        // intNi is raised only so the message shows a 1-based row number; the
                        // method returns right after.
                        intNi++;
                        JSUtil.Alert(this, "第" +intNi.ToString() + "行的行号不能为空，请输入！");
                        return true;
                    }
                    if (theDTable.Rows[intNi]["仓库编号"].ToString() == "")
                    {
                        intNi++;
                        JSUtil.Alert(this, "第" + intNi.ToString() + "行的仓库编号不能为空，请输入！");
                        return true;
                    }
                    // An empty batch fails, while the asterisk string passes.
                    if (theDTable.Rows[intNi]["批号"].ToString() !="**********" && theDTable.Rows[intNi]["批号"].ToString() == "")
                    {
                        intNi++;
                        JSUtil.Alert(this, "第" + intNi.ToString() + "行的批号不能为空，请输入！");
                        return true;
                    }
                    if (theDTable.Rows[intNi]["退制数量"].ToString() == "")
                    {
                        intNi++;
                        JSUtil.Alert(this, "第" + intNi.ToString() + "行的退制数量不能为空，请输入！");
                        return true;
                    }
                    // A 辅助量 of 0 counts as missing, while null passes; null is used on rows
                    // without auxiliary control.
                    if (theDTable.Rows[intNi]["辅助量"] != DBNull.Value && theDTable.Rows[intNi]["辅助量"].ToString() == "0")
                    {
                        intNi++;
                        JSUtil.Alert(this, "第" + intNi.ToString() + "行的辅助量不能为空，请输入！");
                        return true;
                    }
                }
            }
            // When no row is used, this alert is shown and true is returned.
            if (blnNullTure)
            {
                JSUtil.Alert(this, "明细列表不能为空，请输入！");
            }
            return blnNullTure;
        }

        ///<summary>
        ///保存记录
        ///</summary>
         private int AddSave()
        {
            // Validation runs before the connection opens, so a failed check writes nothing.
            if (IFDataFull())
            {
                return -1;
            }
           
            bool bln批次更新 = false;            
            string xpch = "";
            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = this.sqlConnection1;
            // Session["strMatter"] supplies the header. Element 0 is bound as @prefix, 1 as
            // @billNumber, 2 as @billDate and 3 as @businessUnit.
            string[] strMatter = (string[])Session["strMatter"];
            sqlConnection1.Open();
            SqlTransaction myTrans = sqlConnection1.BeginTransaction();
            myCommand.Transaction = myTrans;
            // An empty prefix skips the counter update.
            if (strMatter[0] != "")
            {
                // The counter is raised before the inserts and is rolled back if a later step
                // fails. These statements run in one transaction, so a failure partway leaves
                // nothing in place.
                myCommand.CommandText = "update 系统数据_单据编号 set  当前编号=当前编号+1 where  组别='7102' and  级数='2' and 前缀=@prefix";
                myCommand.Parameters.AddWithValue("@prefix", strMatter[0]);
                try
                {
                    myCommand.ExecuteNonQuery();
                }
                catch (Exception E)
                {
                    JSUtil.Alert(this, "修改系统数据_单据编号出错，出错原因为：" + E.Message.ToString());
                    myTrans.Rollback();
                    sqlConnection1.Close();
                    return -1;
                }
            }
            //---------------------增加主表
            myCommand.Parameters.Clear();
            // The parameters were cleared first because the counter update left @prefix on the
            // same command.
            myCommand.Parameters.AddWithValue("@billNumber", strMatter[1]);
            myCommand.Parameters.AddWithValue("@billDate", strMatter[2]);
            myCommand.Parameters.AddWithValue("@businessUnit", strMatter[3]);
            myCommand.Parameters.AddWithValue("@createDate", System.DateTime.Now.ToString());
            myCommand.Parameters.AddWithValue("@creator", Session["uid"].ToString());
            myCommand.Parameters.AddWithValue("@modifyDate", System.DateTime.Now.ToString());
            myCommand.Parameters.AddWithValue("@modifier", Session["uid"].ToString());
            // The header is written with 状态 'OP' and 有无订单 'R'. The same user and the current time
            // are stamped as both creator and modifier.
            myCommand.CommandText = "insert into 仓储库存_业务主表(业务编号,单据编号,单据日期,业务单位,状态,有无订单,创建日期,创建人,修改日期,修改人) values ('7102',@billNumber,@billDate,@businessUnit,'OP','R',@createDate,@creator,@modifyDate,@modifier)";
            try
            {
                myCommand.ExecuteNonQuery();
            }
            catch (Exception E)
            {
                myTrans.Rollback();
                sqlConnection1.Close();
                JSUtil.Alert(this, "插入仓储库存_业务主表记录出错，出错原因为：" + E.Message.ToString());
                return -1;
            }
            //---------------------增加子表
             bln批次更新 = false;            
            // 批次更新 is read on the transaction's command before any detail row is written. Its
            // value decides whether the stored procedure runs after them.
            myCommand.CommandText = "Select 批次更新 From  系统数据_业务控制  where 业务编号='7102'";

            // The reader is closed before the command is used again for the inserts.
            SqlDataReader sqlDataReader = myCommand.ExecuteReader();
            if (sqlDataReader.Read() && sqlDataReader[0].ToString().ToUpper() == "Y")
            {
                bln批次更新 = true;
            }
            sqlDataReader.Close();
            int intNi = 1;
            for (int intNj = 0; intNj < theDTable.Rows.Count; intNj++)
            {
                if (theDTable.Rows[intNj]["生产订单号"].ToString() != "")
                {
                    myCommand.Parameters.Clear();
                    myCommand.Parameters.AddWithValue("@billNumber", strMatter[1]);
                    myCommand.Parameters.AddWithValue("@lineNumber", intNi);
                    myCommand.Parameters.AddWithValue("@orderNumber", theDTable.Rows[intNj]["生产订单号"].ToString());
                    myCommand.Parameters.AddWithValue("@orderLine", theDTable.Rows[intNj]["行号"]);
                    myCommand.Parameters.AddWithValue("@material", theDTable.Rows[intNj]["物料编号"].ToString());
                    myCommand.Parameters.AddWithValue("@stockUnit", theDTable.Rows[intNj]["单位"].ToString());
                    myCommand.Parameters.AddWithValue("@depot", theDTable.Rows[intNj]["仓库编号"].ToString());
                    // @quantity fills both 数量 and 采购数量. 组号 '71', 数据类型 'R', 影响成本 'N' and the ratio
                    // 1 are written as fixed values.
                    myCommand.Parameters.AddWithValue("@quantity", theDTable.Rows[intNj]["退制数量"]);
                    myCommand.Parameters.AddWithValue("@inspect", xpch);
                    myCommand.Parameters.AddWithValue("@cause", theDTable.Rows[intNj]["原因码"].ToString());
                    myCommand.Parameters.AddWithValue("@batch", theDTable.Rows[intNj]["批号"].ToString());
                    myCommand.Parameters.AddWithValue("@auxiliary", theDTable.Rows[intNj]["辅助量"]);
                    myCommand.CommandText = "insert into 仓储库存_业务子表(业务编号,单据编号,行号,采购订单号,采购订单行号,物料编号,库存单位,调入仓库,数量,采购数量,组号,数据类型,影响成本,采购库存比,是否检验, 原因码, 批次编号,辅助量 )"
                     + "values ('7102',@billNumber,@lineNumber,@orderNumber,@orderLine,@material,@stockUnit,@depot,@quantity,@quantity,'" + "71" + "','R','N'," + "1" + ",@inspect,@cause,@batch,@auxiliary )";
                    try
                    {
                        myCommand.ExecuteNonQuery();
                    }
                    catch (Exception E)
                    {
                        JSUtil.Alert(this, "插入仓储库存_业务子表记录出错，出错原因为：" + E.Message.ToString());
                        myTrans.Rollback();
                        sqlConnection1.Close();
                        return -1;
                    }
                    //更新表变数量
                    myCommand.CommandText = "select count(*) from  仓储库存_表变数量  where  数据表名='生产控制_已审订单' and  单据编号=@orderNumber and  单据行号=@orderLine";
                    // The order line's 退货数量 grows by the returned quantity, either in the existing
                    // record or in a new one. Since 入库数量 is received minus returned, a later entry
                    // for this order line sees less available.
                    if ((int)myCommand.ExecuteScalar() > 0)
                    {
                        myCommand.CommandText = "update 仓储库存_表变数量  set   退货数量=coalesce(退货数量,0)+@quantity  where  数据表名='生产控制_已审订单' and  单据编号=@orderNumber and  单据行号=@orderLine";
                    }
                    else
                    {
                        myCommand.CommandText = "insert   into 仓储库存_表变数量 ( 退货数量,数据表名,单据编号,单据行号) values(@quantity,'生产控制_已审订单',@orderNumber,@orderLine)";
                    }
                    try
                    {
                        myCommand.ExecuteNonQuery();
                    }
                    catch (Exception E)
                    {
                        JSUtil.Alert(this, "对表操作失败！失败原因：" + E.Message.ToString());
                        myTrans.Rollback();
                        sqlConnection1.Close();
                        return -1;
                    }
                    intNi++;
                }
            }
            // pr_invAffirmSaved runs for the bill only when 批次更新 was Y. If it fails, everything
            // above is rolled back.
            if (bln批次更新)
            {
                myCommand.Parameters.Clear();
                myCommand.Parameters.AddWithValue("@billNumber", strMatter[1]);
                myCommand.CommandText = "exec pr_invAffirmSaved '7102', @billNumber";
                try
                {
                    myCommand.ExecuteNonQuery();
                }
                catch (Exception E)
                {
                    myTrans.Rollback();
                    sqlConnection1.Close();
                    JSUtil.Alert(this, "修改仓储库存_业务主表记录出错，出错原因为：" + E.Message.ToString());
                    return -1;
                }
            }
              // Returning 0 tells Page_Load to refresh the left frame and both main frames for the
              // saved bill.
              myTrans.Commit();
              sqlConnection1.Close();
            return 0;
        }
        #endregion

		#region Web Form Designer generated code
		/// <summary>
		/// The handlers are wired in InitializeComponent before base.OnInit raises Init. This lets
		/// the Init handler run in this same call, ahead of view-state loading and Page_Load.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.Load += new System.EventHandler(this.Page_Load);
            this.PreRender += new System.EventHandler(this.untreadhave_main_downAdd_PreRender);
			this.Init += new System.EventHandler(this.untreadhave_main_downAdd_Init);

		}
		#endregion


        /// <summary>
        /// 为绕开CustomControl的执行次序，此数据必须在数据绑定前加载，所以放到Init当中
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void untreadhave_main_downAdd_Init(object sender, System.EventArgs e)
        {
            // The columns are rebuilt on every request, before view state is restored. The grid
            // therefore always has the 13 columns that DataGridPro_Text and the NameiRowc names
            // rely on.
            DataGridPro1.bAllowSelection = false;
            DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
            DataGridPro1.PageSize = 10000;
            // Thirteen widths, one for each column, in the order set below.
            DataGridPro1.szColumnsWidth = "32,78,32,90,40,60,60,60,56,68,58,60,60";
            this.strShowFileds = new string[13];

            this.strShowFileds[0] = "序号";
            this.strShowFileds[1] = "生产订单号";
            this.strShowFileds[2] = "行号";
            this.strShowFileds[3] = "物料编号";
            this.strShowFileds[4] = "单位";
            this.strShowFileds[5] = "仓库编号";
            this.strShowFileds[6] = "批号";
            this.strShowFileds[7] = "制造数量";
            this.strShowFileds[8] = "入库数量";
            this.strShowFileds[9] = "退制数量";
            this.strShowFileds[10] = "辅助单位";
            this.strShowFileds[11] = "辅助量";
            this.strShowFileds[12] = "原因码";

            // Only columns 4, 7, 8 and 10 get a DataField and show table values directly; the
            // other columns have none.
            for (int i = 0; i <= this.strShowFileds.GetUpperBound(0); i++)
            {
                BoundColumn bc = new BoundColumn();
                bc.HeaderText = this.strShowFileds[i];
                switch (i)
                {
                    case 0:
                        break;
                    case 3:
                        break;
                    case 4:
                        bc.DataField = this.strShowFileds[i];
                        break;
                    case 7:
                        bc.DataField = this.strShowFileds[i];
                        break;
                    case 8:
                        bc.DataField = this.strShowFileds[i];
                        break;
                    case 10:
                        bc.DataField = this.strShowFileds[i];
                        break;
                }
                // The headers 序号, 生产订单号, 行号, 仓库编号 and 退制数量 get the MustFillItem style.
                if (i == 0 || i == 1 || i == 2 || i == 5 || i == 9)
                {
                    bc.HeaderStyle.CssClass = "MustFillItem";
                }

                DataGridPro1.theDataGrid.Columns.Add(bc);
            }
          
        }

        /// <summary>
        /// The posted HiddenCommon and HiddenCommonLocation values are written back as hidden
        /// fields, so the page always contains both. The script added in Page_Load then blanks
        /// them.
        /// </summary>
        private void untreadhave_main_downAdd_PreRender(object sender, System.EventArgs e)
        {
            RegisterHiddenField("HiddenCommonLocation", Request["HiddenCommonLocation"]);
            RegisterHiddenField("HiddenCommon", Request["HiddenCommon"]);           

        }


        public untreadhave_main_downAdd()
        {
        }

    }
}
