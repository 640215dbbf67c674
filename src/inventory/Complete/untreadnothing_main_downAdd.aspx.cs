/*
 * Runs a page that lets a signed-in user enter the detail rows of a stock return under business
 * code 7102, then saves them. The rows live in a DataTable kept in ViewState, and each postback
 * copies the posted inputs named Name{row}Row{column} back into it. Double-clicking a cell fills
 * the HiddenCommon field, which opens a chooser dialog; on a later postback the choice is read
 * from Session["thingNumber"] and written to the cell remembered in ViewState["KindCommon"]. Each
 * changed cell is checked against the database. Session["Event"], set from outside this page,
 * triggers row deletion, row addition or a save that writes the header and detail tables in one
 * transaction.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using System.Configuration;

namespace brametra.inventory.Complete
{
	/// <summary>
	/// Summary description for untreadnothing_main_downAdd.
	/// </summary>
	public class untreadnothing_main_downAdd : System.Web.UI.Page
    {
        /// <summary>
        /// Grid control. Its Init handler defines the columns, and DataGridPro_Text rewrites most
        /// of its cells as raw input elements.
        /// </summary>
        protected brametra.CustomControl.DataGridPro DataGridPro1;
        /// <summary>
        /// Created in the Init handler with header captions. On first load DataGridPro_Init
        /// replaces the entries with the SQL select expressions, whose aliases become the column
        /// names of theDTable.
        /// </summary>
        protected string[] strShowFileds;
        /// <summary>
        /// The working rows of the grid. Each method reloads it from ViewState["theDTable"] and
        /// changes that object in place without storing it again.
        /// </summary>
        protected System.Data.DataTable theDTable;
        /// <summary>
        /// Built from the app setting for each page instance. Only AddSave opens it, and AddSave
        /// closes it on every exit path after the open.
        /// </summary>
        protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		/// <summary>
		/// Runs in this order: the login check, loading the table or writing back a pending dialog
		/// result, opening a dialog for a new double-click, then handling the Session event.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
            // A missing or empty uid sends the user to the login page. Response.End stops the
            // request, so nothing below runs.
            if (Session["uid"] == null || Session["uid"].ToString() == "")
            {
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
                return;
            }
			// First load: builds an empty five-row table and renders it. It also drops any chooser
			// result left in Session, so a stale value is not written into the new grid.
			if(! this.Page.IsPostBack)
			{
                DataGridPro_Init();
                DataGridPro_Text();   
                Session["thingNumber"] = null;
            }
            else//如果是回传的话
            {
                // A postback with no complete pending dialog result copies the posted inputs into
                // the table and validates the cell named in HiddenCommonLocation. When both a
                // result and its target cell exist, this step is skipped, and the result is
                // written from the table as stored in ViewState.
                if (Session["thingNumber"] == null || this.ViewState["KindCommon"] == null)
                {
                    DataGridPro_TOtable();
                    DataGridPro_Text();
                }
            }

            // Both values must be present: KindCommon names the cell that opened the dialog, and
            // thingNumber holds what the dialog returned. After use both are cleared, so the
            // result is applied only once.
            if (this.ViewState["KindCommon"] != null && Session["thingNumber"] != null)
            {
                // Picks the column from the last four characters of the cell name. Row10 has five
                // characters, so it matches as "ow10"; for example "Name3Row10" yields "ow10" and
                // "Name3Row1" yields "Row1".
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
                        // The warehouse dialog's result is read as a string array, and only
                        // element 0 is used. The other cases call ToString on the Session value.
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
                        // The item chooser reads Session["strWhere"] as its filter. The condition
                        // keeps 库存='S' items whose control record has 使用状态 other than 4, the same
                        // rules NumberToValue checks after a manual entry.
                        Session["strWhere"] = "  物料档案_基本档案.库存='S' and 物料档案_基本档案.物料编号 in (SELECT 物料编号  FROM 物料档案_控制档案  WHERE (使用状态 <> 4) ) ";
                        JSUtil.OpenDialog(this, "../Purchase/goodsNumber_choose.aspx", 580, 500, "untreadnothing_main_downAdd");
                        // Remembers the cell, so the next postback that carries a result in
                        // Session["thingNumber"] writes it into this cell.
                        this.ViewState["KindCommon"] = Request["HiddenCommon"];
                        break;
                    case "ow10":
                        JSUtil.OpenDialog(this, "../Purchase/cause_choose.aspx", 240, 500, "untreadnothing_main_downAdd");
                        this.ViewState["KindCommon"] = Request["HiddenCommon"];
                        break;
                    case "Row5":
                        JSUtil.OpenDialog(this, "../Purchase/depot_choose_dialog.aspx", 380, 500, "untreadnothing_main_downAdd");
                        this.ViewState["KindCommon"] = Request["HiddenCommon"];
                        break;
                    case "Row6":
                        // The batch chooser is limited to the item and warehouse of the clicked
                        // row. The loop finds that row by rebuilding each row's Row6 cell name and
                        // comparing it with the posted name.
                        theDTable = (DataTable)this.ViewState["theDTable"];
                        for (int i = 0; i < theDTable.Rows.Count; i++)
                        {
                            if ("Name" + i.ToString() + "Row6" == Request["HiddenCommon"])
                            {
                                // SqlText doubles any single quote, so a value such as A'1 is
                                // embedded as 'A''1' and stays one SQL literal.
                                Session["strWhere"] = "( 物料编号='"+ SqlText(theDTable.Rows[i]["物料编号"].ToString()) +"' and 仓库编号='"+ SqlText(theDTable.Rows[i]["仓库编号"].ToString()) +"')";
                            }
                        }
                        JSUtil.OpenDialog(this, "../Purchase/groupNumber_choose_dialog.aspx", 380, 500, "untreadnothing_main_downAdd");
                        this.ViewState["KindCommon"] = Request["HiddenCommon"];
                        break;
                }
            }
            //下来取Event得值，看用户有何操作
            if (Session["Event"] != null)
            {
                switch (Session["Event"].ToString())
                {
                    case "DelRow":
                        // HiddenCommonLocation carries the name of the clicked serial-number cell.
                        DataGridPro_DelRow(Request["HiddenCommonLocation"]);
                        DataGridPro_Text();
                        Session["Event"] = null;
                        break;

                    case "AddRow":
                        // Uses the table loaded earlier in this request by DataGridPro_TOtable.
                        // The new blank row gets its serial number from ShowDataGrid.
                        theDTable.Rows.Add(theDTable.NewRow());
                        ShowDataGrid(theDTable);
                        DataGridPro_Text();
                        Session["Event"] = null;
                        break;

                    case "AddSave":
                        Session["Event"] = null;
                        // AddSave has already shown its own alert on failure. AddSaveMiss together
                        // with the submit of the top frame's form passes the failure to that
                        // frame.
                        if (AddSave() == -1)
                        {
                            Session["Event"] = "AddSaveMiss";
                            JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].untreadnothing_top");
                        }
                        else
                        {
                            Session["Event"] = "ShowAll";
                            // The success path sets ShowAll and reloads the left, top and bottom
                            // frames. The new document number from Session["strMatter"] element 1
                            // is URL-encoded into the query string.
                            Session["EventArg"] = "Yes{************}";
                            JSUtil.ExecuteBlock(this, "parent.frames[\"frame_left\"].untreadnothing_left.submit();\n parent.frames[\"frame_main_top\"].location=\"untreadnothing_main_topShow.aspx?strNumber=" + Server.UrlEncode(((string[])Session["strMatter"])[1]) + "\"");
                            JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].location=\"untreadnothing_main_downShow.aspx?strNumber=" + Server.UrlEncode(((string[])Session["strMatter"])[1]) + "\"");
                        }
                        break;
                }
            }
            // Blanks both hidden fields in the browser after each response, so the next postback
            // does not repeat the same dialog or location action.
            JSUtil.ExecuteBlock(this, "document.all.HiddenCommon.value=\"\";\n document.all.HiddenCommonLocation.value=\"\";");
        }
        #region 表格单元格操作代码*
        /// <summary>
        /// Removes the row whose serial-number cell (column 0) matches strLocation, then re-binds
        /// so the serial numbers close the gap.
        /// </summary>
        private void DataGridPro_DelRow(string strLocation)
        {
            theDTable = (DataTable)this.ViewState["theDTable"];
            // A table with a single row is left unchanged, so the grid always keeps at least one
            // row.
            if (theDTable.Rows.Count < 2)
                return;
            for (int i = 0; i < theDTable.Rows.Count; i++)
            {
                if ("Name" + i.ToString() + "Row0" == strLocation)
                {
                    theDTable.Rows.RemoveAt(i);
                    ShowDataGrid(theDTable);
                    return;
                }
            }
        }
        /// <summary>
        /// Writes a chooser result into the column named by strLocation, validates it, and
        /// re-renders the grid. Every comparison is an exact string match, so "Name1Row1" never
        /// matches "Name1Row10".
        /// </summary>
        private void DataGridPro_InsertNumber(string strLocation, string strNumber)
        {
            //下面执行表格赋值操作
            theDTable = (DataTable)this.ViewState["theDTable"];
            for (int i = 0; i < theDTable.Rows.Count; i++)
            {
                if ("Name" + i.ToString() + "Row1" == strLocation)
                {
                    theDTable.Rows[i]["物料编号"] = strNumber;
                    // Validation may clear the value again, or fill unit, default warehouse and
                    // batch fields from the item records.
                    DataGridPro_NumberToValue(strLocation);
                }
                if ("Name" + i.ToString() + "Row5" == strLocation)
                {
                    theDTable.Rows[i]["仓库编号"] = strNumber;
                    DataGridPro_NumberToValue(strLocation);
                }
                if ("Name" + i.ToString() + "Row10" == strLocation)
                {
                    // A reason code picked from the dialog is stored without the lookup that a
                    // typed code gets in NumberToValue.
                    theDTable.Rows[i]["原因码"] = strNumber;
                }
                if ("Name" + i.ToString() + "Row6" == strLocation)
                {
                    // The batch dialog can return the marker string used for rows without batch
                    // control. It is stored as an empty batch and then checked like a typed one.
                    theDTable.Rows[i]["批号"] = strNumber == "**********" ? "" : strNumber;
                    DataGridPro_NumberToValue(strLocation);
                }
            }
            DataGridPro_Text();

        }

        /// <summary>
        /// Validates the single cell named by strLocation and fills the dependent columns. Each
        /// failed check shows an alert, clears the offending value and returns at once, so later
        /// checks in this call do not run.
        /// </summary>
        private void DataGridPro_NumberToValue(string strLocation)
        {
            // ExecuteSelectCommand's return value is treated as a row count, and its results are
            // read from theDataSet under the table name passed in.
            DBZenberia theDB = new DBZenberia();
            string strsql;
            theDTable = (DataTable)this.ViewState["theDTable"];
            for (int i = 0; i < theDTable.Rows.Count; i++)
            {
                // The item cell (and the Row2 name) runs the full item check.
                if (("Name" + i.ToString() + "Row1" == strLocation || "Name" + i.ToString() + "Row2" == strLocation))
                {
                    // Clearing the item code clears the whole row, serial number included. The
                    // next ShowDataGrid renumbers it.
                    if (theDTable.Rows[i]["物料编号"].ToString() == "")
                    {
                        for (int j = 0; j < theDTable.Columns.Count; j++)
                        {
                            theDTable.Rows[i][j] = System.DBNull.Value;
                        }
                        return;
                    }
                    // Rejects a row that repeats another row's item, warehouse and non-empty
                    // batch. The check returns before the item lookup fills the default warehouse
                    // and batch, so it can only fire when the row already had all three values.
                    for (int k = 0; k < theDTable.Rows.Count; k++)
                    {
                        if (theDTable.Rows[i]["批号"].ToString() != "" && theDTable.Rows[i]["批号"].ToString() == theDTable.Rows[k]["批号"].ToString()
                            && theDTable.Rows[i]["仓库编号"].ToString() != ""
                            && theDTable.Rows[k]["仓库编号"].ToString() == theDTable.Rows[i]["仓库编号"].ToString()
                            && theDTable.Rows[k]["物料编号"].ToString() != ""
                            && theDTable.Rows[i]["物料编号"].ToString() == theDTable.Rows[k]["物料编号"].ToString()
                            && i != k)
                        {
                            theDTable.Rows[i]["物料编号"] = "";
                            // Shifts both zero-based indexes to the one-based row numbers shown in
                            // the grid. For example, i=0 and k=2 give the message for rows 1 and
                            // 3.
                            k ++; i ++;
                            JSUtil.Alert(this, "第" + i.ToString()+"行与第" + k.ToString()+ "行资料重复，请重新输入！");
                            return;
                        }
                    }
                    // A control record with 使用状态=4 makes the item invalid, and the row is wiped.
                    strsql = "SELECT 物料编号  FROM 物料档案_控制档案  WHERE 使用状态=4 and 物料编号='" + SqlText(theDTable.Rows[i]["物料编号"].ToString()) + "'";
                    if (theDB.ExecuteSelectCommand(strsql, " 物料档案_控制档案") > 0)
                    {
                        JSUtil.Alert(this, "第" + Convert.ToString(i + 1) + "行的物料编号已作废，请重新输入！");
                        for (int j = 0; j < theDTable.Columns.Count; j++)
                        {
                            theDTable.Rows[i][j] = System.DBNull.Value;
                        }
                        return;
                    }
                    // The item must exist with 库存='S'. The left join to 物料档案_数量档案 does not filter
                    // any rows out.
                    strsql = "SELECT 物料档案_基本档案.物料编号, 物料名称, 缺省仓库,库存单位,辅助单位 FROM 物料档案_基本档案 LEFT OUTER JOIN  物料档案_数量档案 ON 物料档案_基本档案.物料编号 = 物料档案_数量档案.物料编号 where  ( 物料档案_基本档案.库存='S' ) and  物料档案_基本档案.物料编号='" + SqlText(theDTable.Rows[i]["物料编号"].ToString()) + "'";
                    if (theDB.ExecuteSelectCommand(strsql, "物料档案_基本档案_物料编号") < 1)
                    {
                        JSUtil.Alert(this, "第" + Convert.ToString(i + 1) + "行的物料编号不存在或不是库存品，请重新输入！");
                        for (int j = 0; j < theDTable.Columns.Count; j++)
                        {
                            theDTable.Rows[i][j] = System.DBNull.Value;
                        }
                        return;
                    }
                    DataTable oDT = theDB.theDataSet.Tables["物料档案_基本档案_物料编号"];
                    theDTable.Rows[i]["单位"] = oDT.Rows[0]["库存单位"];

                    // Overwrites any warehouse already entered with the item's default warehouse.
                    theDTable.Rows[i]["仓库编号"] = oDT.Rows[0]["缺省仓库"];
                    theDTable.Rows[i]["辅助单位"] = oDT.Rows[0]["辅助单位"];
                    strsql = "Select 批次管理,辅助量控制  from  物料档案_控制档案 where   物料编号='" + SqlText(theDTable.Rows[i]["物料编号"].ToString()) + "'";
                    theDB.ExecuteSelectCommand(strsql, "物料档案_控制档案_批次管理_辅助量控制");
                    oDT = theDB.theDataSet.Tables["物料档案_控制档案_批次管理_辅助量控制"];
                    if (oDT.Rows.Count > 0)
                    {
                        // Items with batch control keep the entered batch, but a null or marker
                        // value becomes empty so the user must choose one. Items without batch
                        // control get the marker, which DataGridPro_Text shows read-only and
                        // IFDataFull accepts.
                        if (oDT.Rows[0]["批次管理"].ToString().ToLower() == "true")
                        {
                            if (theDTable.Rows[i]["批号"].ToString() == "**********" || theDTable.Rows[i]["批号"] == System.DBNull.Value)
                            {
                                theDTable.Rows[i]["批号"] = "";
                            }
                        }
                        else
                        {
                            theDTable.Rows[i]["批号"] = "**********";
                        }
                        // Auxiliary control starts the quantity at 0, which makes the column
                        // editable. Without that control the quantity is null and the unit is
                        // blank, which keeps the input read-only.
                        if (oDT.Rows[0]["辅助量控制"].ToString().ToLower() == "true")
                        {
                            if (theDTable.Rows[i]["辅助量"] == System.DBNull.Value)
                            {
                                theDTable.Rows[i]["辅助量"] = 0;
                            }
                        }
                        else
                        {
                            theDTable.Rows[i]["辅助量"] = System.DBNull.Value;
                            theDTable.Rows[i]["辅助单位"] = "";
                        }
                    }
                }
                // A new warehouse is checked for duplicates first. It must then exist, and the
                // current user's employee number must appear in its comma-separated 负责人 list.
                if ("Name" + i.ToString() + "Row5" == strLocation && theDTable.Rows[i]["仓库编号"].ToString() != "")
                {
                    for (int k = 0; k < theDTable.Rows.Count; k++)
                    {
                        if (theDTable.Rows[i]["批号"].ToString() != "" && theDTable.Rows[i]["批号"].ToString() == theDTable.Rows[k]["批号"].ToString()
                            && theDTable.Rows[i]["仓库编号"].ToString() != ""
                            && theDTable.Rows[k]["仓库编号"].ToString() == theDTable.Rows[i]["仓库编号"].ToString()
                            && theDTable.Rows[k]["物料编号"].ToString() != ""
                            && theDTable.Rows[i]["物料编号"].ToString() == theDTable.Rows[k]["物料编号"].ToString()
                            && i != k)
                        {
                            theDTable.Rows[i]["仓库编号"] = "";
                            k ++; i ++;
                            JSUtil.Alert(this, "第" + i.ToString()+"行与第" + k.ToString()+ "行资料重复，请重新输入！");
                            return;
                        }
                    }
                    // Wrapping both sides in commas matches whole entries only. For example, 负责人
                    // "A01,B02" becomes ",A01,B02," and matches "%,B02,%", while "B0" does not
                    // match.
                    strsql = "Select top 1 仓库编号 from 仓储库存_仓库编号  where 仓库编号='" + SqlText(theDTable.Rows[i]["仓库编号"].ToString()) + "' and (','+负责人+',' like  '%,'+(select top 1 员工编号 from 基础信息_员工编号 where  用户帐号='" + SqlText(Session["uid"].ToString()) + "')+',%')";
                    if (theDB.ExecuteSelectCommand(strsql, "仓储库存_仓库编号") < 1)
                    {
                        JSUtil.Alert(this, "你输入的仓库不存在或你无权使用，请重新输入！");
                        theDTable.Rows[i]["仓库编号"] = "";
                        return;
                    }
                }
                // A real batch (not empty and not the marker) entered together with a warehouse
                // must exist in stock for that item and warehouse.
                if (("Name" + i.ToString() + "Row6" == strLocation || "Name" + i.ToString() + "Row5" == strLocation))
                {
                    if (theDTable.Rows[i]["仓库编号"].ToString() != "" && theDTable.Rows[i]["批号"].ToString() != "" && theDTable.Rows[i]["批号"].ToString() != "**********")
                    {
                        for (int k = 0; k < theDTable.Rows.Count; k++)
                        {
                            if (theDTable.Rows[i]["批号"].ToString() != "" && theDTable.Rows[i]["批号"].ToString() == theDTable.Rows[k]["批号"].ToString()
                                && theDTable.Rows[i]["仓库编号"].ToString() != ""
                                && theDTable.Rows[k]["仓库编号"].ToString() == theDTable.Rows[i]["仓库编号"].ToString()
                                && theDTable.Rows[k]["物料编号"].ToString() != ""
                                && theDTable.Rows[i]["物料编号"].ToString() == theDTable.Rows[k]["物料编号"].ToString()
                                && i != k)
                            {
                                theDTable.Rows[i]["批号"] = "";
                                k ++;i ++;
                                JSUtil.Alert(this, "第" + i.ToString()+"行与第" + k.ToString() + "行资料重复，请重新输入！");
                                return;
                            }
                        }
                        strsql = string.Format("Select count(*) as 名称 from  仓储库存_物料数量  where  物料编号='{0}'  and  批次编号='{1}' and  仓库编号='{2}'", SqlText(theDTable.Rows[i]["物料编号"].ToString()), SqlText(theDTable.Rows[i]["批号"].ToString()), SqlText(theDTable.Rows[i]["仓库编号"].ToString()));
                        theDB.ExecuteSelectCommand(strsql, "仓储库存_物料数量");
                        // count(*) is read back as an int. Zero means no stock record exists for
                        // that item, batch and warehouse, and the batch is cleared.
                        if ((int)theDB.theDataSet.Tables["仓储库存_物料数量"].Rows[0]["名称"] < 1)
                        {
                            theDTable.Rows[i]["批号"] = "";
                            JSUtil.Alert(this, "第" + Convert.ToString(i + 1) + "行物料仓库档无此批号！");
                            return;
                        }
                        // Empties the table before the same name is used again by the quantity
                        // check below.
                        theDB.theDataSet.Tables["仓储库存_物料数量"].Clear();
                    }
                }
                // Once quantity, warehouse and batch are all filled, the quantity is compared with
                // the on-hand stock, unless the control setting for 7102 turns that check off.
                if (("Name" + i.ToString() + "Row5" == strLocation || "Name" + i.ToString() + "Row6" == strLocation || "Name" + i.ToString() + "Row7" == strLocation))
                {
                    if (theDTable.Rows[i]["退制数量"].ToString() != "" && theDTable.Rows[i]["仓库编号"].ToString() != "" && theDTable.Rows[i]["批号"].ToString() != "")
                    {
                        strsql = "Select 现有量控制 From  系统数据_业务控制  where 业务编号='7102'";
                        theDB.ExecuteSelectCommand(strsql, "系统数据_业务控制");
                        // 现有量控制 = 'N' turns the stock check off for this business code.
                        if (theDB.theDataSet.Tables["系统数据_业务控制"].Rows[0][0].ToString() == "N")
                        {
                            return;
                        }
                        strsql = string.Format("select 现有数量  from  仓储库存_物料数量  where  物料编号='{0}' and   批次编号='{1}' and 仓库编号='{2}'", SqlText(theDTable.Rows[i]["物料编号"].ToString()), SqlText(theDTable.Rows[i]["批号"].ToString() == "" ? "**********" : theDTable.Rows[i]["批号"].ToString()), SqlText(theDTable.Rows[i]["仓库编号"].ToString()));
                        double doubleExists = 0;
                        theDB.ExecuteSelectCommand(strsql, "仓储库存_物料数量");
                        // A missing stock row leaves the on-hand amount at 0, so any positive
                        // quantity triggers the alert.
                        if (theDB.theDataSet.Tables["仓储库存_物料数量"].Rows.Count > 0)
                        {
                            doubleExists = (double)theDB.theDataSet.Tables["仓储库存_物料数量"].Rows[0]["现有数量"];
                        }
                        if (doubleExists < (double)theDTable.Rows[i]["退制数量"])
                        {
                            JSUtil.Alert(this, "第" + Convert.ToString(i + 1) + "行的“" + theDTable.Rows[i]["物料编号"].ToString() + "”物料库存量只有：" + doubleExists.ToString());
                            strsql = "Select 批次更新 From  系统数据_业务控制  where 业务编号='7102'";
                            theDB.theDataSet.Tables["系统数据_业务控制"].Clear();
                            theDB.ExecuteSelectCommand(strsql, "系统数据_业务控制");
                            // A shortage always shows an alert. The entered quantity is cleared
                            // only when 批次更新 is 'Y'.
                            if (theDB.theDataSet.Tables["系统数据_业务控制"].Rows[0]["批次更新"].ToString() == "Y")
                            {
                                theDTable.Rows[i]["退制数量"] = System.DBNull.Value;
                            }
                        }
                    }
                }
                // A typed reason code must exist in 基础信息_原因码表; otherwise it is cleared.
                if ("Name" + i.ToString() + "Row10" == strLocation && theDTable.Rows[i]["原因码"].ToString() != "")
                {
                    strsql = "select  top 1 原因码 from  基础信息_原因码表 where 原因码='" + SqlText(theDTable.Rows[i]["原因码"].ToString()) + "'";
                    if (theDB.ExecuteSelectCommand(strsql, "基础信息_原因码表") < 1)
                    {
                        JSUtil.Alert(this, "你输入的原因码错误，请重新输入！");
                        theDTable.Rows[i]["原因码"] = "";
                    }
                }
            }
        }

        /// <summary>
        /// Copies every posted grid input back into theDTable, then validates the cell named in
        /// HiddenCommonLocation. If ViewState holds no table, it returns without setting theDTable.
        /// </summary>
        private void DataGridPro_TOtable()
        {
            if (this.ViewState["theDTable"] == null)
            {
                return;
            }
            theDTable = (DataTable)this.ViewState["theDTable"];
            // Loops over the rendered grid items, which match the table rows one for one because
            // the grid is bound from this table. Columns 4 and 8 are display-only and are not read
            // back.
            for (int j = 0; j < DataGridPro1.theDataGrid.Items.Count; j++)
            {
                theDTable.Rows[j]["物料编号"] = Request.Form["Name" + j.ToString() + "Row1"];
                theDTable.Rows[j]["生产订单号"] = Request.Form["Name" + j.ToString() + "Row2"];
                if (Request.Form["Name" + j.ToString() + "Row3"] != "")
                {
                    //判断数据类型是否正确
                    try
                    {
                        // A row-number value that does not parse as a 16-bit integer shows an
                        // alert and keeps the previous value.
                        theDTable.Rows[j]["行号"] = Convert.ToInt16(Request.Form["Name" + j.ToString() + "Row3"]);
                    }
                    catch
                    {
                        JSUtil.Alert(this, "第" + Convert.ToString(j + 1) + "行的行号类型出错，请重新输入！");
                    }
                }
                else
                {
                    theDTable.Rows[j]["行号"] = System.DBNull.Value;
                }
                theDTable.Rows[j]["仓库编号"] = Request.Form["Name" + j.ToString() + "Row5"];
                // For a row with a null or marker batch, the read-only input posts the marker back
                // and it is kept as-is. For a batch-controlled row, a posted marker is turned into
                // an empty batch.
                if (theDTable.Rows[j]["批号"] == System.DBNull.Value || theDTable.Rows[j]["批号"].ToString() == "**********")
                {
                    theDTable.Rows[j]["批号"] = Request.Form["Name" + j.ToString() + "Row6"];
                }
                else
                {
                    theDTable.Rows[j]["批号"] = Request.Form["Name" + j.ToString() + "Row6"] == "**********" ? "" : Request.Form["Name" + j.ToString() + "Row6"];
                }
                if (Request.Form["Name" + j.ToString() + "Row7"] != "")
                {
                    //判断数据类型是否正确
                    try
                    {
                        theDTable.Rows[j]["退制数量"] = Convert.ToSingle(Request.Form["Name" + j.ToString() + "Row7"]);
                        // A quantity of 0 is stored as null, so IFDataFull reports it as missing.
                        if (theDTable.Rows[j]["退制数量"].ToString() == "0")
                        {
                            theDTable.Rows[j]["退制数量"] = System.DBNull.Value;
                        }
                    }
                    catch
                    {
                        // Unparseable text clears the quantity as well as showing an alert.
                        theDTable.Rows[j]["退制数量"] = System.DBNull.Value;
                        JSUtil.Alert(this, "第" + Convert.ToString(j + 1) + "行退制数量类型出错，请重新输入！");
                    }
                }
                else
                {
                    theDTable.Rows[j]["退制数量"] = System.DBNull.Value;
                }
                if (Request.Form["Name" + j.ToString() + "Row9"] != "")
                {
                    //判断数据类型是否正确
                    try
                    {
                        theDTable.Rows[j]["辅助量"] = Convert.ToSingle(Request.Form["Name" + j.ToString() + "Row9"]);
                    }
                    catch
                    {
                        JSUtil.Alert(this, "第" + Convert.ToString(j + 1) + "行辅助量类型型出错，请重新输入！");
                    }
                }
                else if (theDTable.Rows[j]["辅助量"] != System.DBNull.Value)
                {
                    theDTable.Rows[j]["辅助量"] = 0;
                }
                theDTable.Rows[j]["原因码"] = Request.Form["Name" + j.ToString() + "Row10"];
                if (Request["HiddenCommonLocation"] != null)
                {
                    // This is the onchange path: the client sets HiddenCommonLocation to the
                    // edited cell, and only that row's validation runs, after the row's values
                    // have been copied in.
                    if (Request["HiddenCommonLocation"].ToString() == "Name" + j.ToString() + "Row1" || Request["HiddenCommonLocation"].ToString() == "Name" + j.ToString() + "Row5"
                        || Request["HiddenCommonLocation"].ToString() == "Name" + j.ToString() + "Row6" || Request["HiddenCommonLocation"].ToString() == "Name" + j.ToString() + "Row7"
                        || Request["HiddenCommonLocation"].ToString() == "Name" + j.ToString() + "Row10")
                    {
                        DataGridPro_NumberToValue(Request["HiddenCommonLocation"].ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Builds the empty working table. The top 0 query returns no rows but gives the column
        /// names and types, in the same order as the grid columns, so cell j of the grid is column
        /// j of the table.
        /// </summary>
        private void DataGridPro_Init()
        {
            // Overwrites the header captions stored by the Init handler, which runs before Load
            // and allocates this array. 序号 and 行号 both come from 采购订单行号 under different aliases.
            strShowFileds[0] = "仓储库存_业务子表.采购订单行号 as 序号";
            strShowFileds[1] = "仓储库存_业务子表.物料编号";
            strShowFileds[2] = "仓储库存_业务子表.采购订单号 as 生产订单号";
            strShowFileds[3] = "仓储库存_业务子表.采购订单行号 as  行号";
            strShowFileds[4] = "仓储库存_业务子表.库存单位 as 单位";
            strShowFileds[5] = "仓储库存_业务子表.调入仓库 as  仓库编号";
            strShowFileds[6] = "仓储库存_业务子表.批次编号  as   批号";
            strShowFileds[7] = "仓储库存_业务子表.采购数量  as  退制数量";
            strShowFileds[8] = "物料档案_数量档案.辅助单位";
            strShowFileds[9] = "仓储库存_业务子表.辅助量 as  辅助量";
            strShowFileds[10] = "仓储库存_业务子表.原因码";
            //下面连接数据库将数据表结构返回，并生成表格
            string strsql = "select top 0  " + strShowFileds[0];
            // Joins the eleven expressions, giving "select top 0 <expr0>,<expr1>,...,<expr10> from
            // 仓储库存_业务子表,物料档案_数量档案".
            for (int i = 1; i <= strShowFileds.GetUpperBound(0); i++)
            {
                strsql = strsql + "," + strShowFileds[i];
            }
            strsql += "  from  仓储库存_业务子表,物料档案_数量档案";
            DBZenberia theDB = new DBZenberia();
            theDB.ExecuteSelectCommand(strsql, "仓储库存_业务子表");
            theDTable = theDB.theDataSet.Tables["仓储库存_业务子表"];
            //增加空白行.
            for (int i = 0; i < 5; i++)
            {
                theDTable.Rows.Add(theDTable.NewRow());//加空行
            }
            //绑定到datagrid
            ShowDataGrid(theDTable);
            this.ViewState["theDTable"] = theDTable;//给表格赋值到ViewState;
        }
        /// <summary>
        /// Renumbers column 0 from 1 in row order before binding. For example, after deleting the
        /// second of four rows, the rest read 1, 2, 3.
        /// </summary>
        private void ShowDataGrid(DataTable DT)
        {
            for (int i = 1; i <= DT.Rows.Count; i++)
            {
                DT.Rows[i - 1][0] = i;//序号自动更新
            }
            DataGridPro1.DataSource = DT;
            DataGridPro1.DataBind();
        }
        /// <summary>
        /// Re-binds, then replaces the cells with raw HTML inputs named Name{row}Row{column}, the
        /// names DataGridPro_TOtable reads back. Every value is HTML-encoded before it goes into a
        /// value attribute.
        /// </summary>
        private void DataGridPro_Text()
        {
            ShowDataGrid(theDTable);
            string Name;
            for (int i = 0; i < DataGridPro1.theDataGrid.Items.Count; i++)
            {
                for (int j = 0; j < DataGridPro1.theDataGrid.Columns.Count; j++)
                {
                    Name = "Name" + i.ToString() + "Row" + j.ToString();
                    if (j == 0)
                    {
                        // The serial-number cell gets an id and click handlers. DelRow identifies
                        // the row to delete by this cell's name.
                        DataGridPro1.theDataGrid.Items[i].Cells[0].Attributes.Add("onclick", "Color_OnClick(this)");
                        DataGridPro1.theDataGrid.Items[i].Cells[0].Attributes.Add("onblur", "Color_Onblur(this)");
                        DataGridPro1.theDataGrid.Items[i].Cells[0].Attributes.Add("id", Name);
                        DataGridPro1.theDataGrid.Items[i].Cells[0].Style.Add("TEXT-ALIGN", "center");
                    }
                    // Columns 0, 4 and 8 are bound display fields and are shaded.
                    if (j == 0 || j == 4 || j == 8)
                    {
                        DataGridPro1.theDataGrid.Items[i].Cells[j].BackColor = System.Drawing.Color.LightBlue;
                    }

                    // Item, warehouse and reason inputs get the yellow background, change,
                    // double-click and focus handlers. The double-click sends the cell name
                    // through HiddenCommon to open a chooser.
                    if (j == 1) 
                    {
                        DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\"{1}\"  type=\"text\" title=\"双击选择\"  onchange=\"return DataGridPro_onchange('{2}')\"   OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"   OnFocus=\"return  DataGridPro_OnFocus('{4}')\">", Name, Server.HtmlEncode(theDTable.Rows[i][j].ToString()), Name, Name,Name);
                    }
                    if (j == 2)
                    {
                        DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\"  value=\"{1}\" type=\"text\">", Name, Server.HtmlEncode(theDTable.Rows[i][j].ToString()));
                    }
                    if (j == 3)
                    {

                        DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px;TEXT-ALIGN: center\" value=\"{1}\"  type=\"text\"  >", Name, Server.HtmlEncode(theDTable.Rows[i][j].ToString()));
                    }
                    if (j == 5)
                    {
                        DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\"{1}\"  type=\"text\" title=\"双击选择\"  onchange=\"return DataGridPro_onchange('{2}')\"   OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"  OnFocus=\"return  DataGridPro_OnFocus('{4}')\">", Name, Server.HtmlEncode(theDTable.Rows[i][j].ToString()), Name, Name,Name);
                    }
                    if (j == 6)
                    {
                        // A null or marker batch renders as a read-only input holding the marker,
                        // which the browser still posts back. Other batches get an editable,
                        // double-clickable input.
                        if (theDTable.Rows[i]["批号"] == System.DBNull.Value || theDTable.Rows[i]["批号"].ToString() == "**********")
                        {
                            DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\"  readonly value=\"{1}\"   type=\"text\">", Name, "**********");
                        }
                        else
                        {
                            DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\"  value=\"{1}\"  type=\"text\" onchange=\"return DataGridPro_onchange('{2}')\"   OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"   OnFocus=\"return  DataGridPro_OnFocus('{4}')\" >", Name, Server.HtmlEncode(theDTable.Rows[i][j].ToString()), Name, Name, Name);
                        }
                    }
                    if (j == 7)
                    {
                        DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: right\" value=\"{1}\"  type=\"text\" onchange=\"return DataGridPro_onchange('{2}')\"  OnFocus=\"return  DataGridPro_OnFocus('{3}')\">", Name, Server.HtmlEncode(theDTable.Rows[i][j].ToString()), Name,Name);
                    }
                    if (j == 9)
                    {
                        // A null auxiliary quantity renders read-only. Otherwise a 0 is shown as
                        // blank, so TOtable stores 0 again when the field is left empty.
                        if (theDTable.Rows[i]["辅助量"] == System.DBNull.Value)
                        {
                            DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\"  readonly value=\"{1}\"  type=\"text\">", Name, Server.HtmlEncode(theDTable.Rows[i][j].ToString()));
                        }
                        else
                        {
                            DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: right\"  value=\"{1}\"  type=\"text\">", Name, Server.HtmlEncode(theDTable.Rows[i][j].ToString()=="0"?"":theDTable.Rows[i][j].ToString()));
                        }
                    }
                    if (j == 10)
                    {
                        DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\"{1}\"  type=\"text\"   onchange=\"return DataGridPro_onchange('{2}')\"  title=\"双击选择\" OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"  OnFocus=\"return  DataGridPro_OnFocus('{4}')\">", Name, Server.HtmlEncode(theDTable.Rows[i][j].ToString()), Name,Name,Name);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Turns null into an empty string.
        /// </summary>
        private static string SqlValue(string value)
        {
            return value == null ? "" : value;
        }

        /// <summary>
        /// Doubles single quotes for embedding in a quoted SQL literal. For example, O'Neil becomes
        /// O''Neil.
        /// </summary>
        private static string SqlText(string value)
        {
            return SqlValue(value).Replace("'", "''");
        }

        /// <summary>
        /// Returns true when saving must stop. That happens when a row with an item code lacks its
        /// warehouse, batch, quantity or a non-zero auxiliary quantity, or when no row has an item
        /// code. Rows with an empty item code are ignored.
        /// </summary>
        private bool IFDataFull()
        {
            //下面判断是否一行有数据，如果有则判断关键字段是否为空
            bool DataFull = true;
            for (int j = 0; j < theDTable.Rows.Count; j++)
            {
                if (theDTable.Rows[j]["物料编号"].ToString() != "")
                {
                    DataFull = false;
                    if (theDTable.Rows[j]["仓库编号"].ToString() == "")
                    {
                        // Turns the zero-based index into the one-based row number shown in the
                        // alert.
                        j++; 
                        JSUtil.Alert(this, "第" + j.ToString() + "行的仓库编号不能为空，请输入！");
                        return true;
                    }
                    // The marker batch passes, so only rows without a chosen batch but with batch
                    // control fail.
                    if (theDTable.Rows[j]["批号"].ToString() != "**********" && theDTable.Rows[j]["批号"].ToString() == "")
                    {
                        j++; 
                        JSUtil.Alert(this, "第" + j.ToString() + "行的批号不能为空，请输入！");
                        return true;
                    }
                    if (theDTable.Rows[j]["退制数量"].ToString() == "")
                    {
                        j++; 
                        JSUtil.Alert(this, "第" + j.ToString() + "行的退制数量不能为空，请输入！");
                        return true;
                    }
                    // Only rows whose auxiliary quantity is in use are checked. A null quantity
                    // means the item has no auxiliary control.
                    if (theDTable.Rows[j]["辅助量"] != System.DBNull.Value && (theDTable.Rows[j]["辅助量"].ToString() == "0"))
                    {
                        j++;
                        JSUtil.Alert(this, "第" + j.ToString() + "行的辅助量不能为空，请输入！");
                        return true;
                    }
                }
            }
            if (DataFull)
            {
                JSUtil.Alert(this, "明细列表不能为空，请输入！");
            }
            return DataFull;
        }

        /// <summary>
        /// Returns -1 on a failed validation or SQL error and 0 on success. The steps run in one
        /// transaction, so a failure part way through rolls back the earlier statements.
        /// </summary>
        private int AddSave()
        {
            if (IFDataFull())
            {
                return -1;
            }
            // Embedded as a quoted SQL literal in each detail insert.
            string fieldSbReason = "";
            System.Data.SqlClient.SqlCommand theSComm = new System.Data.SqlClient.SqlCommand();
            theSComm.Connection = sqlConnection1;
            System.Data.SqlClient.SqlDataReader theSReader;
            //data[0]前缀,data[1]单据编号,data[2]日期

            string[] data = (string[])Session["strMatter"];
            // Everything from here up to Commit uses this single connection and transaction.
            sqlConnection1.Open();
            System.Data.SqlClient.SqlTransaction theSTrans = sqlConnection1.BeginTransaction();
            theSComm.Transaction = theSTrans;
            //取出编号流水码并更新
            if (data[0] != "")
            {
                theSComm.CommandText = "update 系统数据_单据编号 set  当前编号=当前编号+1 where  组别='7102' and  级数='2' and 前缀=@prefix";
                theSComm.Parameters.Clear();
                theSComm.Parameters.Add("@prefix", SqlValue(data[0]));
                try
                {
                    theSComm.ExecuteNonQuery();
                }
                catch (Exception SE) //错误处理
                {
                    JSUtil.Alert(this, "修改系统数据_单据编号出错，出错原因为：" + SE.Message.ToString());
                    theSTrans.Rollback();
                    sqlConnection1.Close();
                    return -1;
                }
            }
            //第一步插入仓储库存_业务主表表--退货出库(退制库存)
            theSComm.CommandText = "insert into 仓储库存_业务主表(业务编号,单据编号,单据日期,业务单位,状态,有无订单,创建日期,创建人,修改日期,修改人) values ('7102',@number,@date,@unit,'OP','S',@createDate,@creator,@modifyDate,@modifier)";
            theSComm.Parameters.Clear();
            theSComm.Parameters.Add("@number", SqlValue(data[1]));
            theSComm.Parameters.Add("@date", SqlValue(data[2]));
            theSComm.Parameters.Add("@unit", SqlValue(data[3]));
            theSComm.Parameters.Add("@createDate", System.DateTime.Now.ToString());
            theSComm.Parameters.Add("@creator", Session["uid"].ToString());
            theSComm.Parameters.Add("@modifyDate", System.DateTime.Now.ToString());
            theSComm.Parameters.Add("@modifier", Session["uid"].ToString());
            try
            {
                theSComm.ExecuteNonQuery();
            }
            catch (Exception SE) //错误处理
            {
                theSTrans.Rollback();
                sqlConnection1.Close();
                JSUtil.Alert(this, "插入仓储库存_业务主表记录出错，出错原因为：" + SE.Message.ToString());
                return -1;
            }
            //查找批次更新控制语句决定是否关闭主表
            bool CloseMainTable = false;
            theSComm.CommandText = "Select 批次更新 From  系统数据_业务控制  where 业务编号='7102'";
            theSComm.Parameters.Clear();
            // No catch surrounds this read. The reader is closed before the next command runs,
            // because the connection cannot execute another command while a reader is open.
            theSReader = theSComm.ExecuteReader();
            if (theSReader.Read())
            {
                if (theSReader[0].ToString().ToUpper() == "Y")
                {
                    CloseMainTable = true;
                }
            }
            theSReader.Close();
            //插入仓储库存_业务子表
            int mySubRow = 1;
            for (int j = 0; j < theDTable.Rows.Count; j++)
            {
                if (theDTable.Rows[j]["物料编号"].ToString() != "")
                {
                    // The constants "71" and "1" go into 组号 and 采购库存比, and fieldSbReason goes into
                    // 是否检验. @quantity appears twice, so 数量 and 采购数量 get the same value.
                    theSComm.CommandText = string.Format("insert into 仓储库存_业务子表(业务编号,单据编号,行号,采购订单号,采购订单行号,物料编号,库存单位,调入仓库,数量,采购数量,组号,数据类型,影响成本,采购库存比,是否检验, 原因码, 批次编号,辅助量 )values ('7102',@number,{0},@orderNumber,@orderRow,@goodsNumber,@stockUnit,@depot,@quantity,@quantity,'{1}','R','N',{2},'{3}',@reason    ,@batch,@auxQuantity)",
                        mySubRow.ToString(),
                        "71",
                        "1",
                        fieldSbReason
                        );
                    theSComm.Parameters.Clear();
                    theSComm.Parameters.Add("@number", SqlValue(data[1]));
                    theSComm.Parameters.Add("@orderNumber", theDTable.Rows[j]["生产订单号"].ToString());
                    // An empty row number is sent as DBNull.Value; otherwise the stored number is
                    // sent.
                    theSComm.Parameters.Add("@orderRow", theDTable.Rows[j]["行号"].ToString() == "" ? System.DBNull.Value : theDTable.Rows[j]["行号"]);
                    theSComm.Parameters.Add("@goodsNumber", theDTable.Rows[j]["物料编号"].ToString());
                    theSComm.Parameters.Add("@stockUnit", theDTable.Rows[j]["单位"].ToString());
                    theSComm.Parameters.Add("@depot", theDTable.Rows[j]["仓库编号"].ToString());
                    theSComm.Parameters.Add("@quantity", theDTable.Rows[j]["退制数量"]);
                    theSComm.Parameters.Add("@reason", theDTable.Rows[j]["原因码"].ToString());
                    theSComm.Parameters.Add("@batch", theDTable.Rows[j]["批号"].ToString());
                    // A null auxiliary quantity becomes an empty string here, so it is sent as
                    // DBNull.Value.
                    theSComm.Parameters.Add("@auxQuantity", theDTable.Rows[j]["辅助量"].ToString() == "" ? System.DBNull.Value : theDTable.Rows[j]["辅助量"]);
                    try
                    {
                        theSComm.ExecuteNonQuery();
                    }
                    catch (Exception SE) //错误处理
                    {
                        JSUtil.Alert(this, "插入仓储库存_业务子表记录出错，出错原因为：" + SE.Message.ToString());
                        theSTrans.Rollback();
                        sqlConnection1.Close();
                        return -1;
                    }
                    mySubRow++;
                }
            }
            // When 批次更新 is 'Y', the stored procedure runs on the new document inside the same
            // transaction, so its failure undoes the header and detail inserts.
            if (CloseMainTable)
            {
                theSComm.CommandText = "exec pr_invAffirmSaved '7102', @number";
                theSComm.Parameters.Clear();
                theSComm.Parameters.Add("@number", SqlValue(data[1]));
                try
                {
                    theSComm.ExecuteNonQuery();
                }
                catch (Exception SE)//错误处理
                {
                    theSTrans.Rollback();
                    sqlConnection1.Close();
                    JSUtil.Alert(this, "修改仓储库存_业务主表记录出错，出错原因为：" + SE.Message.ToString());
                    return -1;
                }
            }
            theSTrans.Commit();
            sqlConnection1.Close();//关闭连接
            return 0;
        }

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// Hooks the page's Init, Load and PreRender handlers before the base Init runs.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
            // CODEGEN:该调用是 ASP.NET Web 窗体设计器所必需的。
            // 请勿使用代码编辑器对其进行修改。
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
            this.Init += new System.EventHandler(this.untreadnothing_main_downAdd_Init);
            this.PreRender += new System.EventHandler(this.untreadnothing_main_downAdd_PreRender);
        }
		#endregion

        /// <summary>
        /// Runs before Page_Load and on every request, so the grid has its eleven columns before
        /// any binding. Widths are listed in column order.
        /// </summary>
        private void untreadnothing_main_downAdd_Init(object sender, System.EventArgs e)
        {
            this.DataGridPro1.bAllowSelection = false;
            this.DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
            this.DataGridPro1.PageSize = 10000;
            this.DataGridPro1.szColumnsWidth = "32,100,68,32,40,60,60,60,56,68,48";
            strShowFileds = new string[11];//前面是数据表对应的名称,后面是数据表格的别名
            strShowFileds[0] = "序号";
            strShowFileds[1] = "物料编号";
            strShowFileds[2] = "生产订单号";
            strShowFileds[3] = "行号";
            strShowFileds[4] = "单位";
            strShowFileds[5] = "仓库编号";
            strShowFileds[6] = "批号";
            strShowFileds[7] = "退制数量";
            strShowFileds[8] = "辅助单位";
            strShowFileds[9] = "辅助量";
            strShowFileds[10] = "原因码";
            BoundColumn bc;
            for (int j = 0; j <= strShowFileds.GetUpperBound(0); j++)
            {
                bc = new BoundColumn();
                bc.HeaderText = strShowFileds[j];
                // Only columns 0, 4 and 8 are bound to data fields; DataGridPro_Text fills the
                // rest as inputs. The field names match the aliases DataGridPro_Init gives the
                // table columns.
                if (j == 8 || j == 4 || j == 0)
                {
                    bc.DataField = strShowFileds[j];
                }
                // Marks the serial-number, item, warehouse and quantity headers with the
                // MustFillItem class.
                if (j == 0 || j == 1 || j == 5 || j == 7)//必填标识列
                {
                    bc.HeaderStyle.CssClass = "MustFillItem";
                }
                this.DataGridPro1.theDataGrid.Columns.Add(bc);
            }
        }

        /// <summary>
        /// Emits the two hidden fields with the values this request posted. Client script reaches
        /// them through document.all, and Page_Load's script blanks them in the browser.
        /// </summary>
        private void untreadnothing_main_downAdd_PreRender(object sender, EventArgs e)
        {
            RegisterHiddenField("HiddenCommonLocation", Request["HiddenCommonLocation"]);
            RegisterHiddenField("HiddenCommon", Request["HiddenCommon"]);
        }
	}
}
