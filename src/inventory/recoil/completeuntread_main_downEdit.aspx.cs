/*
 * Edits the detail rows of a stock document in a grid, keeping the rows in a DataTable held in
 * ViewState["theDTable"] between postbacks. On first load it selects the document's existing
 * detail rows by the strNumber query value, binds them and replaces the editable cells with input
 * boxes named "Name{row}Row{column}". On each later postback it copies the posted inputs back into
 * the table, looks up dependent fields for the changed cell and re-renders. Chooser popups for the
 * order and depot cells are opened from the HiddenCommon field, ViewState["KindCommon"] remembers
 * the target cell, and the picked value arrives in Session["thingNumber"]. Session["Event"] drives
 * adding rows, deleting rows and saving, and saving rewrites the document inside one SQL
 * transaction.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using brametra.CustomControl;






namespace brametra.inventory.recoil {
    /// <summary>
    /// 退制单编辑
    /// </summary>
    public class completeuntread_main_downEdit : System.Web.UI.Page {
        protected brametra.CustomControl.DataGridPro DataGridPro1;
        /// <summary>
        /// Used only by EditSave, which opens it, runs every save statement on it within one
        /// transaction, and closes it on each exit path.
        /// </summary>
        protected System.Data.SqlClient.SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
        /// <summary>
        /// The Init handler fills this with the twelve column header names. DataGridPro_Init then
        /// overwrites the same slots with SQL select expressions whose aliases equal those headers,
        /// so each query column lines up with the grid column of the same index.
        /// </summary>
        protected string[] strShowFileds;
        /// <summary>
        /// Working copy of the grid rows. Methods re-read it from ViewState["theDTable"] and edit
        /// that same object, so changes made during a request are kept when view state is saved at
        /// the end of it.
        /// </summary>
        protected System.Data.DataTable theDTable;

        //*******************************执行事件***********************************************************************************************

        private void Page_Load(object sender, System.EventArgs e) {
            //如果Session["uid"]为空或者为空字符时说明没有登录，页面将自动转向到登录界面
            if ((this.Session["uid"] == null) || (this.Session["uid"].ToString() == "")) {
                // A request without a logged-in uid goes to the login page and does no further
                // work.
                this.Response.Redirect(this.Request.ApplicationPath + "/PleaseLogin.aspx");
                this.Response.End();
                return;
            }
            #region 第一次进入主页
            if (!this.Page.IsPostBack) {
                // Without a strNumber value no rows are loaded from the database.
                if (this.Request.QueryString["strNumber"] != null && this.Request.QueryString["strNumber"] != "") {
                    DataGridPro_Init(this.Request.QueryString["strNumber"]);// 初始化DataGrid控制
                }
                DataGridPro_Text();
                //清空Session["thingNumber"]
                this.Session["thingNumber"] = null;
            }
            #endregion
            #region 不是第一次进入主页的
            else {
                // Posted inputs are copied back only when no chooser result is pending. When a
                // result is waiting, the block below fills it into the stored table instead, and
                // the posted form is not read on that request.
                if (this.Session["thingNumber"] == null || this.ViewState["KindCommon"] == null) {
                    DataGridPro_TOtable();//将从表格控件里的数据添加到表型数据
                    DataGridPro_Text();//将表中的信息显示的DataGrid控件上
                }
            }
            #endregion
            #region 如果Session["thingNumber"]里面有临时的信息，根据保存在this.ViewState["KindCommon"]的行列位置确定执行哪个函数保存Session["thingNumber"]的信息
            if (this.ViewState["KindCommon"] != null && this.Session["thingNumber"] != null) {
                // The last four characters of the remembered cell name pick the column. For
                // example, "Name3Row1" gives "Row1" and "Name0Row5" gives "Row5".
                switch (ViewState["KindCommon"].ToString().Substring(ViewState["KindCommon"].ToString().Length - 4, 4)) {
                    case "Row1":
                        #region 保存生产订单号的相关属性
                        // The order chooser's result is read as one string holding order number
                        // and line joined by a dot. Clearing both keys afterwards stops the same
                        // result from being applied again on the next postback.
                        DataGridPro_InsertNumber(this.ViewState["KindCommon"].ToString(), this.Session["thingNumber"].ToString());
                        this.Session["thingNumber"] = null;
                        this.ViewState["KindCommon"] = null;
                        #endregion
                        break;
                    case "Row5":
                        #region 保存仓库编号的相关属性
                        // The depot chooser's result is read as a string array whose first element
                        // is the depot number.
                        DataGridPro_InsertNumber(this.ViewState["KindCommon"].ToString(), ((string[])this.Session["thingNumber"])[0]);
                        this.Session["thingNumber"] = null;
                        this.ViewState["KindCommon"] = null;
                        #endregion
                        break;
                }
            }
//************************************************************************************************************************************ 
            else if (this.Request["HiddenCommon"] != null && this.Request["HiddenCommon"].Length > 4) {//自定义控件的判断条件,弹出SELECT窗口
                // HiddenCommon holds the double-clicked cell name. Storing it in KindCommon lets
                // the postback that follows the dialog know which row and column receive the
                // picked value.
                switch (this.Request["HiddenCommon"].Substring(this.Request["HiddenCommon"].Length - 4, 4)) {
                    case "Row1":
                        JSUtil.OpenDialog(this, "../Production/produce_choose.aspx", 600, 400, "completeuntread_main_downEdit");
                        this.ViewState["KindCommon"] = this.Request["HiddenCommon"];
                        break;
                    case "Row5":
                        JSUtil.OpenDialog(this, "../Purchase/depot_choose_dialog.aspx", 380, 500, "completeuntread_main_downEdit");
                        this.ViewState["KindCommon"] = this.Request["HiddenCommon"];
                        break;

                }

            }
#endregion
            // Session["Event"] carries a one-shot command. Each case clears it so the command runs
            // once.
            if (this.Session["Event"] != null) {//自定义控件的判断条件

                switch (this.Session["Event"].ToString()) {
                    case "DelRow":
                       
                        // HiddenCommonLocation holds the id of the clicked number cell,
                        // "Name{row}Row0", which DataGridPro_DelRow matches to find the row.
                        DataGridPro_DelRow(this.Request["HiddenCommonLocation"]);

                        DataGridPro_Text();

                        this.Session["Event"] = null;
                        break;

                    case "AddRow":
                        // The table is the ViewState object loaded by DataGridPro_TOtable, so the
                        // blank row persists. ShowDataGrid numbers it as the last row.
                        theDTable.Rows.Add(theDTable.NewRow());
                        ShowDataGrid(theDTable);
                        DataGridPro_Text();
                        this.Session["Event"] = null;
                        break;

                    case "EditSave":
                       
                        // Cleared first so that either outcome below sets its own follow-up event.
                        this.Session["Event"] = null;

                        // EditSave returns -1 for a failed check or a failed database step, and 0
                        // after a commit.
                        if (this.EditSave() == -1) {//执行保存主页的线程
                            this.Session["Event"] = "EditSaveMiss";
                            JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].completeuntread_top");
                        }
                        else {
                            // On success the other frames are reloaded to show the saved document,
                            // using the document number in slot 1 of Session["strMatter"].
                            this.Session["Event"] = "ShowAll";
                            this.Session["EventArg"] = "Yes{************}";
                            JSUtil.ExecuteBlock(this, "parent.frames[\"frame_left\"].completeuntread_left.submit();\n parent.frames[\"frame_main_top\"].location=\"completeuntread_main_topShow.aspx?strNumber=" + Server.UrlEncode(((string[])this.Session["strMatter"])[1]) + "\"");
                            JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].location=\"completeuntread_main_downShow.aspx?strNumber=" + Server.UrlEncode(((string[])this.Session["strMatter"])[1]) + "\"");


                            
                        }

                        break;
                }
            }
           // Runs on every request so the hidden command fields are emptied in the browser after
           // the page loads, and a later post does not repeat the last command.
           JSUtil.ExecuteBlock(this,"document.all.HiddenCommon.value=\"\";\n document.all.HiddenCommonLocation.value=\"\";");
        }


        //**************************************用户需要重 载的函数***********************************************************************************

        private void DataGridPro_DelRow(string strLocation) {
            // Delete is refused while fewer than two rows exist, so the grid always keeps at least
            // one row.
            theDTable = (DataTable)this.ViewState["theDTable"];
            if (this.theDTable.Rows.Count < 2) return;

            for (int i = 0; i < this.theDTable.Rows.Count; i++) {
                // Only the first row whose number cell id matches is removed. The rest are
                // renumbered by ShowDataGrid.
                if ("Name" + i.ToString() + "Row0" == strLocation) {
                    theDTable.Rows.RemoveAt(i);
                    this.ShowDataGrid(theDTable);

                    return;
                }
            }
        }



        /// <summary>
        /// Writes a chooser result into the row named by strLocation and then runs the same lookups
        /// as a typed entry.
        /// </summary>
        private void DataGridPro_InsertNumber(string strLocation, string strNumber) {
            theDTable = (DataTable)this.ViewState["theDTable"];
            for (int i = 0; i < theDTable.Rows.Count; i++) {//保存进来的生产订单号
                if ("Name" + i.ToString() + "Row1" == strLocation) {
                    // The text is split at its first dot. For example, "P001.3" stores "P001" as
                    // 生产订单号 and 3 as 行号.
                    this.theDTable.Rows[i]["生产订单号"] = strNumber.Substring(0, strNumber.IndexOf("."));
                    try {
                        // A line part that is not an integer is ignored and leaves 行号 as it was.
                        this.theDTable.Rows[i]["行号"] = int.Parse(strNumber.Substring(strNumber.IndexOf(".") + 1, strNumber.Length - 1 - strNumber.IndexOf(".")));
                    }
                    catch { }
                    DataGridPro_NumberToValue(strLocation);
                }
                // A depot pick is stored as is, then checked against the user's rights in
                // DataGridPro_NumberToValue.
                if ("Name" + i.ToString() + "Row5" == strLocation) {//保存仓库编号
                    theDTable.Rows[i]["仓库编号"] = strNumber;
                    DataGridPro_NumberToValue(strLocation);
                }

            }
            // Re-renders so the new values appear in the input boxes.
            DataGridPro_Text();
        }


        /// <summary>
        /// Fills or checks the fields that depend on the changed cell. Order number or line
        /// triggers an order lookup, and depot triggers a rights check. Both work on the ViewState
        /// table.
        /// </summary>
        private void DataGridPro_NumberToValue(string strLocation) {
            DBZenberia theDBZenberia = new DBZenberia();
            theDTable = (DataTable)this.ViewState["theDTable"];
            for (int i = 0; i < theDTable.Rows.Count; i++) {//保存进来的生产订单号
                #region 生产订单号和行号判断
                if ("Name" + i.ToString() + "Row1" == strLocation || "Name" + i.ToString() + "Row2" == strLocation) {

                    // The lookup only runs once a row has both an order number and a line.
                    if (theDTable.Rows[i]["生产订单号"].ToString() != "" && theDTable.Rows[i]["行号"].ToString() != "") {
                        // 未交数量 is derived as 生产数量 minus 到货数量 plus 退货数量1, each null counted as
                        // zero. For example, 100 − 60 + 5 gives 45.
                        string sqlString = string.Format("Select   生产控制_已审订单.生产部门,生产控制_已审订单.物料编号,生产控制_已审订单.库存单位,生产控制_已审订单.预入仓库,生产控制_已审订单.生产数量,coalesce(生产控制_已审订单.生产数量,0)-coalesce(仓储库存_表变数量.到货数量,0)+coalesce(仓储库存_表变数量.退货数量1,0) as  未交数量,物料档案_数量档案.辅助单位  from   生产控制_已审订单 left outer join  仓储库存_表变数量 on(生产控制_已审订单.生产订单号=仓储库存_表变数量.单据编号 and  生产控制_已审订单.行号=仓储库存_表变数量.单据行号 and 仓储库存_表变数量.数据表名='生产控制_已审订单') left outer  join  物料档案_数量档案  on (生产控制_已审订单.物料编号=物料档案_数量档案.物料编号)   where  生产控制_已审订单.生产订单号='{0}' and 生产控制_已审订单.行号={1} ", SqlText(theDTable.Rows[i]["生产订单号"].ToString()), theDTable.Rows[i]["行号"].ToString());
                        if (theDBZenberia.ExecuteSelectCommand(sqlString, "生产控制_已审订单") > 0) {//生产订单存在
                            // Looks for a batch-managed component on this order line whose 批次编号 is
                            // blank or the asterisk marker. If one exists, the row is not filled.
                            sqlString = String.Format("select top 1 生产控制_限额领料.子项编号 from  生产控制_限额领料,物料档案_控制档案  where 生产控制_限额领料.子项编号=物料档案_控制档案.物料编号  and    物料档案_控制档案.批次管理='1' and   生产控制_限额领料.生产订单号='{0}' and 生产控制_限额领料.生产订单行号={1} and  ( ltrim ( rtrim ( 生产控制_限额领料.批次编号 ) )=''  or  生产控制_限额领料.批次编号='**********') ", SqlText(theDTable.Rows[i]["生产订单号"].ToString()), theDTable.Rows[i]["行号"].ToString());
                            if (theDBZenberia.ExecuteSelectCommand(sqlString, "生产控制_限额领料") > 0) {
                                // Clearing 行号 stops the row from passing the save check until a
                                // usable line is entered.
                                this.theDTable.Rows[i]["行号"] = DBNull.Value;
                                JSUtil.Alert(this, "此单号的子项物料  " + theDBZenberia.theDataSet.Tables["生产控制_限额领料"].Rows[0][0].ToString() + " 批号未设定！");
                                return;
                            }

                            // Only the first returned order row is used.
                            DataTable theSUDTable = theDBZenberia.theDataSet.Tables["生产控制_已审订单"];
                            theDTable.Rows[i]["物料编号"] = theSUDTable.Rows[0]["物料编号"];//添加物料
                            theDTable.Rows[i]["单位"] = theSUDTable.Rows[0]["库存单位"];
                            theDTable.Rows[i]["仓库编号"] = theSUDTable.Rows[0]["预入仓库"];

                            theDTable.Rows[i]["制造数量"] = theSUDTable.Rows[0]["生产数量"];
                            theDTable.Rows[i]["未交数量"] = theSUDTable.Rows[0]["未交数量"];
                            theDTable.Rows[i]["辅助单位"] = theSUDTable.Rows[0]["辅助单位"];

                            //同时写表态控件的属性
                            JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_top\"].completeuntread_main_topEdit.txtManufacturer.value='" + JsText(theDBZenberia.theDataSet.Tables["生产控制_已审订单"].Rows[0]["生产部门"].ToString()) + "'");
                            #region 判断批次管理，辅助量管理是否启用
                            sqlString = "Select 批次管理,辅助量控制  from  物料档案_控制档案 where   物料编号='" + SqlText(this.theDTable.Rows[i]["物料编号"].ToString()) + "'";
                            theDBZenberia.ExecuteSelectCommand(sqlString, "物料档案_控制档案_批次管理_辅助量控制");
                            DataTable theKZDTable = theDBZenberia.theDataSet.Tables["物料档案_控制档案_批次管理_辅助量控制"];
                            if (theKZDTable.Rows.Count > 0) {
                                //判断批次管理控制
                                if (theKZDTable.Rows[0]["批次管理"].ToString().ToLower() == "true") {
                                    if (theDTable.Rows[i]["批号"].ToString() == "**********" || theDTable.Rows[i]["批号"] == DBNull.Value)
                                        theDTable.Rows[i]["批号"] = "";
                                }
                                else
                                    theDTable.Rows[i]["批号"] = "**********";
                                //判断辅助量控制
                                if (theKZDTable.Rows[0]["辅助量控制"].ToString().ToLower() == "true") {
                                    if (theDTable.Rows[i]["辅助量"] == DBNull.Value)
                                        theDTable.Rows[i]["辅助量"] = 0;
                                }
                                else {
                                    theDTable.Rows[i]["辅助量"] = DBNull.Value;
                                    theDTable.Rows[i]["辅助单位"] = "";
                                }
                            }
                            #endregion
                        }
                        else {//此生产单号在主单号里不存在
                            // An unknown order and line clears 行号 and reports the 1-based row
                            // number.
                            this.theDTable.Rows[i]["行号"] = DBNull.Value;
                            JSUtil.Alert(this, "第 " + Convert.ToString(i + 1) + " 行此生产单号不存在，请重新输入！");

                        }
                    }
                }
                #endregion
                if ("Name" + i.ToString() + "Row5" == strLocation && theDTable.Rows[i]["仓库编号"].ToString() != "") {//保存仓库编号

                    // Accepts the depot only if it exists and the user's employee number is in its
                    // comma-separated 负责人 list. Wrapping both sides in commas keeps "E1" from
                    // matching "E12": ",E1,E12," is tested against "%,E12,%".
                    string sqlString = "Select top 1 仓库编号 from 仓储库存_仓库编号  where 仓库编号='" + SqlText(theDTable.Rows[i]["仓库编号"].ToString()) + "' and (','+负责人+',' like  '%,'+(select top 1 员工编号 from 基础信息_员工编号 where  用户帐号='" + SqlText(this.Session["uid"].ToString()) + "')+',%')";
                    if (theDBZenberia.ExecuteSelectCommand(sqlString, "仓储库存_仓库编号") < 1) {
                        JSUtil.Alert(this, "你输入的仓库不存在或你无权使用，请重新输入！");
                        // A rejected depot is blanked and the loop stops, since only one row
                        // matches strLocation.
                        this.theDTable.Rows[i]["仓库编号"] = "";
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// 我们目的是将从表格控件里的数据添加到表型数据里面
        /// </summary>
        private void DataGridPro_TOtable() {
            // Nothing to copy before a table has been loaded.
            if (this.ViewState["theDTable"] == null) return;

            this.theDTable = (System.Data.DataTable)this.ViewState["theDTable"];
            // Grid items and table rows match one to one because the grid was last bound from this
            // same table.
            for (int i = 0; i < this.DataGridPro1.theDataGrid.Items.Count; i++) {

                theDTable.Rows[i]["生产订单号"] = Request.Form["Name" + i.ToString() + "Row1"];

                if (Request.Form["Name" + i.ToString() + "Row2"] != "") {
                    try {
                        // A line that fails to convert leaves the old 行号 and shows an alert.
                        this.theDTable.Rows[i]["行号"] = System.Convert.ToInt16(Request.Form["Name" + i.ToString() + "Row2"]);

                    }
                    catch {
                        JSUtil.Alert(this, "第" + Convert.ToString((i + 1)) + "行的行号类型出错，请重新输入！");
                    }

                }
                else {
                    this.theDTable.Rows[i]["行号"] = DBNull.Value;
                }

                this.theDTable.Rows[i]["仓库编号"] = Request.Form["Name" + i.ToString() + "Row5"];

                // If the row had no batch or the marker, the posted value is taken as is, and the
                // read-only marker input posts the marker back. Otherwise a posted marker is
                // turned into blank, so a batch-managed row cannot keep it.
                if (theDTable.Rows[i]["批号"] == DBNull.Value || theDTable.Rows[i]["批号"].ToString() == "**********")
                    theDTable.Rows[i]["批号"] = Request.Form["Name" + i.ToString() + "Row6"];
                else
                    theDTable.Rows[i]["批号"] = Request.Form["Name" + i.ToString() + "Row6"] == "**********" ? "" : Request.Form["Name" + i.ToString() + "Row6"];

                #region 退制数量
                if (Request.Form["Name" + i.ToString() + "Row9"] != "") {
                    try {
                        // A quantity of 0 is stored as null so that the save check reports it as
                        // missing.
                        theDTable.Rows[i]["退制数量"] = System.Convert.ToSingle(Request.Form["Name" + i.ToString() + "Row9"]);
                        if (theDTable.Rows[i]["退制数量"].ToString() == "0")
                            theDTable.Rows[i]["退制数量"] = System.DBNull.Value;
                    }
                    catch {
                        theDTable.Rows[i]["退制数量"] = System.DBNull.Value;
                        JSUtil.Alert(this, "第" + Convert.ToString((i + 1)) + "行退制数量类型出错，请重新输入！");
                    }
                    // The quantity is cleared when the row has no 制造数量 or when it exceeds 制造数量.
                    // For example, 60 against 50 is cleared with an alert.
                    if (theDTable.Rows[i]["制造数量"].ToString() == "" || theDTable.Rows[i]["退制数量"].ToString() != "" && (double)theDTable.Rows[i]["退制数量"] > Convert.ToDouble(theDTable.Rows[i]["制造数量"])) {
                        theDTable.Rows[i]["退制数量"] = System.DBNull.Value;
                        JSUtil.Alert(this, "第 " + Convert.ToString(i + 1) + " 行退制数量不能大于制造数量！");
                    }
                }
                else {
                    theDTable.Rows[i]["退制数量"] = System.DBNull.Value;
                }
                #endregion

                #region 辅助量数
                if (Request.Form["Name" + i.ToString() + "Row11"] != "") {
                    try {
                        theDTable.Rows[i]["辅助量"] = System.Convert.ToSingle(Request.Form["Name" + i.ToString() + "Row11"]);
                    }
                    catch {
                        JSUtil.Alert(this, "第" + Convert.ToString((i + 1)) + "行辅助量类型型出错，请重新输入！");
                    }
                }
                else if (theDTable.Rows[i]["辅助量"] != System.DBNull.Value) {
                    theDTable.Rows[i]["辅助量"] = 0;
                }
                #endregion

                #region 进行数值的联通显示
                // Once row i is copied, the lookup runs if the changed cell is that row's order,
                // line or depot input. It therefore sees the values just posted.
                if (Request["HiddenCommonLocation"] != null) {
                    if (Request["HiddenCommonLocation"].ToString() == "Name" + i.ToString() + "Row1" || Request["HiddenCommonLocation"].ToString() == "Name" + i.ToString() + "Row2" || Request["HiddenCommonLocation"].ToString() == "Name" + i.ToString() + "Row5")
                        DataGridPro_NumberToValue(Request["HiddenCommonLocation"].ToString());
                }
                #endregion
            }
        }
        /// <summary>
        /// 初始化DataGridPro控制，设置DataGridPro的一些显示属性
        /// </summary>
        private void DataGridPro_Init(string strID) {
            //DataGrid搜索显示字段
            strShowFileds[0] = "仓储库存_业务子表.采购订单行号 as 序号";
            // The select list uses the same order as the grid columns. 序号 takes a placeholder
            // value that ShowDataGrid overwrites.
            strShowFileds[1] = "仓储库存_业务子表.采购订单号 as 生产订单号";
            strShowFileds[2] = "仓储库存_业务子表.采购订单行号 as  行号";
            strShowFileds[3] = "仓储库存_业务子表.物料编号";
            strShowFileds[4] = "仓储库存_业务子表.库存单位 as 单位";
            strShowFileds[5] = "仓储库存_业务子表.调入仓库 as  仓库编号";
            strShowFileds[6] = "仓储库存_业务子表.批次编号  as   批号";
            strShowFileds[7] = "生产控制_已审订单.生产数量 as  制造数量";
            // The same 未交数量 formula as the order lookup, so loaded and looked-up rows agree.
            strShowFileds[8] = "coalesce(生产控制_已审订单.生产数量,0)-coalesce(仓储库存_表变数量.到货数量,0)+coalesce(仓储库存_表变数量.退货数量1,0)  as    未交数量";
            strShowFileds[9] = "仓储库存_业务子表.数量  as  退制数量";
            strShowFileds[10] = "物料档案_数量档案.辅助单位";
            strShowFileds[11] = "仓储库存_业务子表.辅助量 as  辅助量";
            // Joins the twelve expressions with commas after the first.
            string sqlstr = "select  " + strShowFileds[0];
            for (int i = 1; i <= strShowFileds.GetUpperBound(0); i++) {
                sqlstr += "," + strShowFileds[i];
            }
            // Outer joins keep each detail row even when its material, order or quantity record is
            // missing. Those columns then come back null.
            sqlstr += "  from  仓储库存_业务子表 left outer  join  物料档案_数量档案 on (仓储库存_业务子表.物料编号=物料档案_数量档案.物料编号) left outer join  生产控制_已审订单 on (生产控制_已审订单.生产订单号=仓储库存_业务子表.采购订单号 and  生产控制_已审订单.行号=仓储库存_业务子表.采购订单行号) left outer join  仓储库存_表变数量 on(仓储库存_业务子表.采购订单号=仓储库存_表变数量.单据编号 and  仓储库存_业务子表.采购订单行号=仓储库存_表变数量.单据行号 and 仓储库存_表变数量.数据表名='生产控制_已审订单') where  仓储库存_业务子表.业务编号='7102'  and 仓储库存_业务子表.单据编号='" + SqlText(strID) + "'";
            DBZenberia theDBZenberia = new DBZenberia();
            theDBZenberia.ExecuteSelectCommand(sqlstr, "仓储库存_业务子表"); 
            theDTable = theDBZenberia.theDataSet.Tables["仓储库存_业务子表"];
            this.ShowDataGrid(theDTable);
            // Stored in ViewState so that later postbacks rebuild the rows without querying again.
            this.ViewState["theDTable"] = theDTable;
        }
        /// <summary>
        /// Datatable里面的内容显示到DataGridPro控制里
        /// </summary>
        /// <param name="DT">填充过内容的DataTable</param>
        private void ShowDataGrid(DataTable DT) {
            //序号不能从数据库里读取因为自动递增列无法修改故此从1开始显示
            for (int i = 1; i <= DT.Rows.Count; i++) {
                // Column 0 is renumbered from 1 on every bind, so numbers close up after a delete.
                // For example, deleting row 2 of 1,2,3 gives 1,2.
                DT.Rows[i - 1][0] = i;
            }
            this.DataGridPro1.DataSource = DT;
            this.DataGridPro1.DataBind();
        }
        /// <summary>
        /// DataGridPro控制每行里字段之间的匹配
        /// </summary>
        private void DataGridPro_Text() {
            // Binds first, then overwrites cell text. Input names follow "Name{row}Row{column}",
            // and DataGridPro_TOtable reads the posted values back by those names.
            ShowDataGrid(this.theDTable);
            string strLocation = "";
            for (int i = 0; i < DataGridPro1.theDataGrid.Items.Count; i++) {
                for (int j = 0; j < DataGridPro1.theDataGrid.Columns.Count; j++) {
                    strLocation = "Name" + i.ToString() + "Row" + j.ToString();
                    if (j == 0) {
                        DataGridPro1.theDataGrid.Items[i].Cells[0].Attributes.Add("onclick", "Color_OnClick(this)");
                        DataGridPro1.theDataGrid.Items[i].Cells[0].Attributes.Add("onblur", "Color_Onblur(this)");
                        // The id on the number cell is what DelRow later receives as
                        // HiddenCommonLocation.
                        DataGridPro1.theDataGrid.Items[i].Cells[0].Attributes.Add("id", strLocation);
                        DataGridPro1.theDataGrid.Items[i].Cells[0].Style.Add("TEXT-ALIGN", "center");//居中对齐
                    }

                    switch (j) {
                        case 0://序号不需要添加控件只需要显示
                        case 3://物料编号不需要添加控件只需要显示不显示背景，其余要显示背景
                        case 4:
                        case 7:
                        case 8:
                        case 10:
                            // Shades the columns that are shown but not edited.
                            DataGridPro1.theDataGrid.Items[i].Cells[j].BackColor = System.Drawing.Color.LightBlue;
                            break;
                    }

                    //添加HTML上TEXT控制代码
                    if (j == 1) {//对生产订单号操作
                        // The order input has a double-click handler, which leads to the chooser
                        // branch in Page_Load. Values are HTML-encoded before they go into the
                        // value attribute.
                        DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\"  value=\"{1}\" type=\"text\" onchange=\"return DataGridPro_onchange('{2}')\"   OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"   OnFocus=\"return  DataGridPro_OnFocus('{4}')\">", strLocation, Server.HtmlEncode(theDTable.Rows[i][j].ToString()), strLocation, strLocation, strLocation);
                    }
                    if (j == 2) {
                        // The line input has no chooser. A change to it triggers the order lookup
                        // through the onchange handler.
                        DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px;TEXT-ALIGN: center\" value=\"{1}\"  type=\"text\"  onchange=\"return DataGridPro_onchange('{2}')\"    OnFocus=\"return  DataGridPro_OnFocus('{3}')\" >", strLocation, Server.HtmlEncode(theDTable.Rows[i][j].ToString()), strLocation, strLocation);
                    }
                    if (j == 5) {
                        // The depot input opens the depot chooser on double-click.
                        DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\"{1}\"  type=\"text\" title=\"双击选择\"  onchange=\"return DataGridPro_onchange('{2}')\"   OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"  OnFocus=\"return  DataGridPro_OnFocus('{4}')\">", strLocation, Server.HtmlEncode(theDTable.Rows[i][j].ToString()), strLocation, strLocation, strLocation);
                    }
                    if (j == 6) {
                        // Rows with no batch or the marker get a read-only input holding the
                        // marker, and DataGridPro_TOtable passes that value through unchanged.
                        if (theDTable.Rows[i]["批号"] == System.DBNull.Value || theDTable.Rows[i]["批号"].ToString() == "**********")
                            DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\"  readonly value=\"{1}\"   type=\"text\">", strLocation, "**********");
                        else
                            DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px;\"  value=\"{1}\"  type=\"text\" >", strLocation, Server.HtmlEncode(theDTable.Rows[i][j].ToString()));

                    }
                    if (j == 9) {//退制数量
                        // The quantity input reports changes, and a row whose quantity fails the
                        // check was cleared in DataGridPro_TOtable before this render.
                        DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: right\" value=\"{1}\"  type=\"text\" onchange=\"return DataGridPro_onchange('{2}')\"  OnFocus=\"return  DataGridPro_OnFocus('{3}')\">", strLocation, Server.HtmlEncode(theDTable.Rows[i][j].ToString()), strLocation, strLocation);
                    }
                    if (j == 11) {//辅助量
                        // A null 辅助量 renders read-only. A stored 0 shows as an empty box.
                        if (theDTable.Rows[i]["辅助量"] == System.DBNull.Value)
                            DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\"  readonly value=\"{1}\"  type=\"text\">", strLocation, Server.HtmlEncode(theDTable.Rows[i][j].ToString()));
                        else
                            DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: right\"  value=\"{1}\"  type=\"text\">", strLocation, (theDTable.Rows[i][j].ToString() == "0" ? "" : Server.HtmlEncode(theDTable.Rows[i][j].ToString())));

                    }
                }
            }
        }
        /// <summary>
        /// 检查表的信息是否合乎逻辑
        /// </summary>
        /// <returns></returns>
        private bool IFDataFull() {
            // Returns true when the rows fail a check, after alerting. Rows without an order
            // number are skipped, and if no row has one the whole list counts as empty.
            bool bIFNull = true;
            for (int i = 0; i < theDTable.Rows.Count; i++) {
                if (theDTable.Rows[i]["生产订单号"].ToString() != "") {
                    bIFNull = false;
                    if (theDTable.Rows[i]["行号"].ToString() == "") {
                        // Turns the index into the 1-based row number for the message before
                        // returning.
                        i++;
                        JSUtil.Alert(this, "第" + i.ToString() + "行的行号不能为空，请输入！");
                        return true;
                    }
                    if (theDTable.Rows[i]["仓库编号"].ToString() == "") {
                        i++;
                        JSUtil.Alert(this, "第" + i.ToString() + "行的仓库编号不能为空，请输入！");
                        return true;
                    }
                    // The asterisk marker counts as a valid batch. Only a blank batch fails.
                    if (this.theDTable.Rows[i]["批号"].ToString() != "**********" && theDTable.Rows[i]["批号"].ToString() == "") {
                        i++;
                        JSUtil.Alert(this, "第" + i.ToString() + "行的批号不能为空，请输入！");
                        return true;
                    }
                    if (theDTable.Rows[i]["退制数量"].ToString() == "") {
                        i++;
                        JSUtil.Alert(this, "第" + i.ToString() + "行的退制数量不能为空，请输入！");
                        return true;
                    }
                    // For aux-controlled rows 0 counts as not entered. Null means aux is not used
                    // on that row.
                    if (theDTable.Rows[i]["辅助量"] != System.DBNull.Value && (theDTable.Rows[i]["辅助量"].ToString() == "0")) {
                        i++;
                        JSUtil.Alert(this, "第" + i.ToString() + "行的辅助量不能为空，请输入！");
                        return true;
                    }
                }
            }
            if (bIFNull) {
                JSUtil.Alert(this, "明细列表不能为空，请输入！");
            }
            return bIFNull;
        }
        /// <summary>
        /// 执行保存数据，先判断数据是否合乎逻辑.如果数据规范就保存，否则返回去重输入后保存
        /// </summary>
        private int EditSave() {
            // Nothing is written if the checks fail.
            if (IFDataFull()) return -1;
            string update = "";
            //打开连接
            System.Data.SqlClient.SqlCommand theSqlCommand = new SqlCommand();
            theSqlCommand.Connection = this.sqlConnection1;

            // Slots used here: 1 document number, 2 date, 3 reason code, 4 business unit.
            string[] strMatter = (string[])this.Session["strMatter"];
            this.sqlConnection1.Open();
            // Every statement below shares this transaction. Each failure rolls it back, closes
            // the connection and returns -1, so a partial save is never committed.
            SqlTransaction theSqlTrans = this.sqlConnection1.BeginTransaction();
            theSqlCommand.Transaction = theSqlTrans;
            //更改业务主表
            theSqlCommand.CommandText = string.Format("update  仓储库存_业务主表  set  单据日期='{0}', 业务单位='{1}',原因码='{2}',创建人='{3}',修改日期='{4}'   where  业务编号='7102'  and  单据编号='{5}'", SqlText(strMatter[2]), SqlText(strMatter[4]), SqlText(strMatter[3]), SqlText(this.Session["uid"].ToString()), System.DateTime.Now.ToString(), SqlText(strMatter[1]));
            try {
                theSqlCommand.ExecuteNonQuery();
            }
            catch (System.Exception ee) {
                theSqlTrans.Rollback();
                this.sqlConnection1.Close();
                JSUtil.Alert(this, "插入仓储库存_业务主表记录出错，出错原因为：" + ee.Message.ToString());
                return -1;
            }
            //删除业务子表记录（本单原有的退制数量先从订单的退货数量中减去）
            theSqlCommand.CommandText = "update 仓储库存_表变数量 set 退货数量=coalesce(退货数量,0)-(select sum(s.数量) from 仓储库存_业务子表 s where s.业务编号='7102' and s.单据编号=@p0 and s.采购订单号=仓储库存_表变数量.单据编号 and s.采购订单行号=仓储库存_表变数量.单据行号) where 数据表名='生产控制_已审订单' and exists (select * from 仓储库存_业务子表 s where s.业务编号='7102' and s.单据编号=@p0 and s.采购订单号=仓储库存_表变数量.单据编号 and s.采购订单行号=仓储库存_表变数量.单据行号)";
            theSqlCommand.Parameters.Add(new SqlParameter("@p0", strMatter[1]));
            try {
                theSqlCommand.ExecuteNonQuery();
                // Clears @p0 so that later statements on the reused command run without it.
                theSqlCommand.Parameters.Clear();
                theSqlCommand.CommandText = "delete  from   仓储库存_业务子表    where  业务编号='7102'  and  单据编号='" + SqlText(strMatter[1]) + "'";
                theSqlCommand.ExecuteNonQuery();
            }
            catch (System.Exception ee) {
                theSqlTrans.Rollback();
                this.sqlConnection1.Close();
                JSUtil.Alert(this, "对仓储库存_业务子表操作失败，失败原因：" + ee.Message.ToString());
                return -1;
            }
            //插入退制数量
            int iCount = 1;
            for (int i = 0; i < theDTable.Rows.Count; i++) {
                if (theDTable.Rows[i]["生产订单号"].ToString() != "") {//插入退制数量
                    // 退制数量 is written to both 数量 and 采购数量. An empty 行号 or 辅助量 is written as SQL
                    // null.
                    theSqlCommand.CommandText = string.Format("insert into 仓储库存_业务子表(业务编号,单据编号,行号,采购订单号,采购订单行号,物料编号,库存单位,调入仓库,数量,采购数量,组号,数据类型,影响成本,采购库存比,是否检验, 原因码, 批次编号,辅助量 )values ('7102','{0}',{1},'{2}',{3},'{4}','{5}','{6}',{7},{8},'{9}','R','N',{10},'{11}','{12}'    ,'{13}',{14})", SqlText(strMatter[1]), iCount.ToString(), SqlText(theDTable.Rows[i]["生产订单号"].ToString()), theDTable.Rows[i]["行号"].ToString() == "" ? "null" : theDTable.Rows[i]["行号"].ToString(), SqlText(theDTable.Rows[i]["物料编号"].ToString()), SqlText(theDTable.Rows[i]["单位"].ToString()), SqlText(theDTable.Rows[i]["仓库编号"].ToString()), theDTable.Rows[i]["退制数量"].ToString(), theDTable.Rows[i]["退制数量"].ToString(), "71", "1", update, SqlText(strMatter[3]), SqlText(theDTable.Rows[i]["批号"].ToString()), theDTable.Rows[i]["辅助量"].ToString()==""?"null":theDTable.Rows[i]["辅助量"].ToString());
                    try {
                        theSqlCommand.ExecuteNonQuery();
                    }
                    catch (System.Exception ee) {
                        JSUtil.Alert(this, "插入仓储库存_业务子表记录出错，出错原因为：" + ee.Message.ToString());
                        theSqlTrans.Rollback();
                        this.sqlConnection1.Close();
                        return -1;
                    }
                    // Counts the existing quantity record for this order line to decide between
                    // update and insert.
                    theSqlCommand.CommandText = string.Format("select count(*) from  仓储库存_表变数量  where  数据表名='生产控制_已审订单' and  单据编号='{0}' and  单据行号={1}", SqlText(theDTable.Rows[i]["生产订单号"].ToString()), theDTable.Rows[i]["行号"].ToString() == "" ? "null" : theDTable.Rows[i]["行号"].ToString());
                    // When the record exists, the quantity is added to its 退货数量. Otherwise a new
                    // record is inserted with that quantity.
                    if ((int)theSqlCommand.ExecuteScalar() > 0)
                        theSqlCommand.CommandText = string.Format("update 仓储库存_表变数量  set   退货数量=coalesce(退货数量,0)+{0}  where  数据表名='生产控制_已审订单' and  单据编号='{1}' and  单据行号={2}", theDTable.Rows[i]["退制数量"].ToString(), SqlText(theDTable.Rows[i]["生产订单号"].ToString()), theDTable.Rows[i]["行号"].ToString() == "" ? "null" : theDTable.Rows[i]["行号"].ToString());
                    else
                        theSqlCommand.CommandText = string.Format("insert   into 仓储库存_表变数量 ( 退货数量,数据表名,单据编号,单据行号) values({0},'生产控制_已审订单','{1}',{2})", theDTable.Rows[i]["退制数量"].ToString(), SqlText(theDTable.Rows[i]["生产订单号"].ToString()), theDTable.Rows[i]["行号"].ToString() == "" ? "null" : theDTable.Rows[i]["行号"].ToString());
                    try {
                        theSqlCommand.ExecuteNonQuery();
                    }
                    catch (System.Exception ee) {
                        JSUtil.Alert(this, "对表操作失败！失败原因：" + ee.Message.ToString());
                        theSqlTrans.Rollback();
                        this.sqlConnection1.Close();
                        return -1;
                    }

                    iCount++;
                }
            }

            // Committed only after every row has been inserted and its quantity applied.
            theSqlTrans.Commit();
            this.sqlConnection1.Close();
            return 0;
        }

        /// <summary>
        /// 转义放入客户端脚本字符串中的值
        /// </summary>
        private static string JsText(string strValue) {
            // Backslashes are escaped first so the backslashes added by later replacements are not
            // doubled. Angle brackets become hex escapes so a value cannot close the script block.
            // For example, O'Brien becomes O\'Brien.
            return strValue.Replace("\\","\\\\").Replace("'","\\'").Replace("\"","\\\"").Replace("\r","\\r").Replace("\n","\\n").Replace("<","\\x3c").Replace(">","\\x3e");
        }

        /// <summary>
        /// 将文本值中的单引号转义后用于SQL语句
        /// </summary>
        private static string SqlText(string strValue) {
            // Null becomes empty, and single quotes are doubled, so O'Brien becomes O''Brien. The
            // result is only fit for use inside a quoted SQL literal.
            return strValue == null ? "" : strValue.Replace("'", "''");
        }

        #region Web 窗体设计器生成的代码
        override protected void OnInit(EventArgs e) {
            // The handlers must be attached before base.OnInit raises Init, or the page's Init
            // handler would not run.
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        ///		设计器支持所需的方法 - 不要使用代码编辑器
        ///		修改此方法的内容。
        /// </summary>
        private void InitializeComponent() {
            this.Load += new System.EventHandler(this.Page_Load);
            this.Init += new System.EventHandler(this.completeuntread_main_downEdit_Init);
            this.PreRender += new System.EventHandler(this.completeuntread_main_downEdit_PreRender);
        }
        #endregion

        /// <summary>
        /// Runs on every request, so the grid has its twelve columns before Page_Load binds or
        /// reads it.
        /// </summary>
        private void completeuntread_main_downEdit_Init(object sender, System.EventArgs e) {
            DataGridPro1.bAllowSelection = false;//行选中FALSE
            DataGridPro1.Align = DataGridPro.GridAlign.Full;
            // A page size this large keeps all rows on one page, which the row-to-item indexing
            // relies on.
            DataGridPro1.PageSize = 10000;

            DataGridPro1.szColumnsWidth = "32,78,32,90,40,60,60,60,56,68,58,60,60";

            //DataGrid搜索显示字段
            this.strShowFileds = new string[12];

            this.strShowFileds[0] = "序号";
            this.strShowFileds[1] = "生产订单号";
            this.strShowFileds[2] = "行号";
            this.strShowFileds[3] = "物料编号";
            this.strShowFileds[4] = "单位";
            this.strShowFileds[5] = "仓库编号";
            this.strShowFileds[6] = "批号";
            this.strShowFileds[7] = "制造数量";
            this.strShowFileds[8] = "未交数量";
            this.strShowFileds[9] = "退制数量";
            this.strShowFileds[10] = "辅助单位";
            this.strShowFileds[11] = "辅助量";
            //将strShowFileds内字符串数组转化为BoundColumn类型添加进详细列表DataGrid控制里
            BoundColumn theBoundColumn;
            for (int i = 0; i <= strShowFileds.GetUpperBound(0); i++) {
                theBoundColumn = new BoundColumn();
                theBoundColumn.HeaderText = strShowFileds[i];
                switch (i) {
                    case 0:
                    case 3:
                    case 4:
                    case 7:
                    case 8:
                    case 10:
                        // Only the display columns are bound to data. The editable columns start
                        // empty and get input HTML in DataGridPro_Text.
                        theBoundColumn.DataField = this.strShowFileds[i];
                        break;
                }

                if (i == 0 || i == 1 || i == 2 || i == 5 || i == 9) {
                    // Marks the headers of the columns that must be filled.
                    theBoundColumn.HeaderStyle.CssClass = "MustFillItem";
                }

                DataGridPro1.theDataGrid.Columns.Add(theBoundColumn);
            }

        }

        /// <summary>
        /// Re-emits the hidden command fields with their posted values so the form always contains
        /// them. The script from Page_Load then empties them in the browser.
        /// </summary>
        private void completeuntread_main_downEdit_PreRender(object sender, System.EventArgs e) {
            RegisterHiddenField("HiddenCommonLocation", this.Request["HiddenCommonLocation"]);
            RegisterHiddenField("HiddenCommon", this.Request["HiddenCommon"]);
        }
    }
}
