/*
 * Edits the detail lines of a new document of business type '7101' in a grid of text inputs, then
 * saves them with a header row in one SQL transaction. The rows live in a DataTable kept in
 * ViewState. Each postback copies the posted Name{row}Row{column} inputs back into it, checks the
 * field named by HiddenCommonLocation against the database, and renders every cell as an input
 * again. A double-click posts HiddenCommon, which opens a picker dialog and records the field in
 * ViewState["KindCommon"]; a later postback that finds Session["thingNumber"] set writes that
 * value into the recorded field. Session["Event"] selects deleting a row, adding a row or saving,
 * and Session["strMatter"] supplies the header values.
 */
namespace brametra.inventory.Complete
{
	public class completenothing_main_downAdd : System.Web.UI.Page
	{
        protected brametra.CustomControl.DataGridPro DataGridPro1;
        /// <summary>
        /// Holds the eleven column headers set in the Init handler; DataGridPro_Init then
        /// overwrites the same slots with SQL select expressions whose aliases give theDTable
        /// columns in the same order, so grid column k and table column k line up.
        /// </summary>
        protected string[] strShowFileds;
        /// <summary>
        /// Working copy of the grid rows for this request, read from and stored in
        /// ViewState["theDTable"]; rows with an empty 物料编号 are treated as blank lines and skipped
        /// at save time.
        /// </summary>
        protected System.Data.DataTable theDTable;
        /// <summary>
        /// Used only by AddSave, which opens it, runs the writes inside one transaction and closes
        /// it on each return path.
        /// </summary>
        protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

        private void Page_Load(object sender, System.EventArgs e)
		{
            // Without a user id in Session no grid work is done; uid is also used later as creator
            // and modifier and in the depot permission query.
            if(Session["uid"] == null || Session["uid"].ToString()=="")
            {
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
                return;
            }
            if(!Page.IsPostBack)
			{
                // First visit: build an empty table with five blank rows and render it, then drop
                // any picker value left in Session so it is not written into this grid.
                DataGridPro_Init();
				DataGridPro_Text();
                Session["thingNumber"] = null;
            }
            else
            {
                // On postback the typed values are read back only when no picker result is
                // pending; while both KindCommon and thingNumber are set, the table is taken from
                // ViewState as stored and the picked value is applied to it below.
                if (Session["thingNumber"] == null || ViewState["KindCommon"] == null)
                {
                    DataGridPro_TOtable();
                    DataGridPro_Text();
                }
            }

            // The last four characters of the recorded field name select the column: "Name3Row1"
            // gives "Row1", while "Name3Row10" gives "ow10", so the two never collide. Both
            // markers are cleared after use so the value is applied only once.
            if (ViewState["KindCommon"] != null && Session["thingNumber"] != null)
            {
                //*****处理选择所退物料编号后的事件*****//
                switch (ViewState["KindCommon"].ToString().Substring(ViewState["KindCommon"].ToString().Length - 4, 4))
                {
                    case "Row1":  //物料编号
                        DataGridPro_InsertNumber(ViewState["KindCommon"].ToString(), Session["thingNumber"].ToString());
                        Session["thingNumber"] = null;
                        ViewState["KindCommon"] = null;
                        break;
                    case "ow10":  //原因码
                        DataGridPro_InsertNumber(ViewState["KindCommon"].ToString(), Session["thingNumber"].ToString());
                        Session["thingNumber"] = null;
                        ViewState["KindCommon"] = null;
                        break;

                    case "Row5":
                        // For the depot column the Session value is a string array whose first
                        // element is the depot number; the other columns convert the value with
                        // ToString.
                        DataGridPro_InsertNumber(ViewState["KindCommon"].ToString(), ((string[])Session["thingNumber"])[0]);
                        Session["thingNumber"] = null;
                        ViewState["KindCommon"] = null;
                        break;

                    case "Row6":  //批号
                        DataGridPro_InsertNumber(ViewState["KindCommon"].ToString(), Session["thingNumber"].ToString());
                        Session["thingNumber"] = null;
                        ViewState["KindCommon"] = null;
                        break;
                }

            }
            else
            {
                // No pick pending: a double-clicked field name in HiddenCommon opens the matching
                // picker dialog and remembers the field in ViewState, so the next postback can
                // send the chosen value back to it.
                if (Request["HiddenCommon"] != null)   //处理选择事件
                {
                    if (Request["HiddenCommon"].Length > 4)
                    {
                        if (Request["HiddenCommon"].Substring(Request["HiddenCommon"].Length - 4, 4) == "Row1")     //判断物料编号
                        {
                            // Sets Session["strWhere"] as the filter for the material picker: only
                            // items whose 库存 is 'S' and whose control record has 使用状态 other than
                            // 4, the same rules DataGridPro_NumberToValue applies to typed codes.
                            Session["strWhere"] = "  物料档案_基本档案.库存='S' and 物料档案_基本档案.物料编号 in (SELECT 物料编号  FROM 物料档案_控制档案  WHERE (使用状态 <> 4) ) ";
                            JSUtil.OpenDialog(this, "../Purchase/goodsNumber_choose.aspx", 580, 500, "completenothing_main_downAdd");
                            ViewState["KindCommon"] = Request["HiddenCommon"];
                        }
                        if (Request["HiddenCommon"].Substring(Request["HiddenCommon"].Length - 4, 4) == "ow10")     //判断原因码
                        {
                            JSUtil.OpenDialog(this, "../Purchase/cause_choose.aspx", 240, 500, "completenothing_main_downAdd");
                            ViewState["KindCommon"] = Request["HiddenCommon"];
                        }
                        if (Request["HiddenCommon"].Substring(Request["HiddenCommon"].Length - 4, 4) == "Row5")     //判断仓库编号
                        {
                            JSUtil.OpenDialog(this, "../Purchase/depot_choose_dialog.aspx", 380, 500, "completenothing_main_downAdd");
                            ViewState["KindCommon"] = Request["HiddenCommon"];
                        }
                        if (Request["HiddenCommon"].Substring(Request["HiddenCommon"].Length - 4, 4) == "Row6")     //判断批号
                        {
                            // The batch picker is limited to the material and depot of the clicked
                            // row, found by rebuilding each row's Row6 name; for example
                            // HiddenCommon "Name2Row6" matches x = 2.
                            theDTable = (System.Data.DataTable)ViewState["theDTable"];
                            int x;
                            for (x = 0; x < theDTable.Rows.Count; x++)
                            {
                                if ("Name" + x.ToString() + "Row6" == Request["HiddenCommon"])
                                {
                                    //*****要求选择批号为符合当前物料及仓库集合*****//
                                    Session["strWhere"] = "( 物料编号='" + SqlText(theDTable.Rows[x]["物料编号"].ToString()) + "' and 仓库编号='" + SqlText(theDTable.Rows[x]["仓库编号"].ToString()) + "')";
                                }
                            }

                            JSUtil.OpenDialog(this, "../Purchase/groupNumber_choose_dialog.aspx", 380, 500, "completenothing_main_downAdd");
                            ViewState["KindCommon"] = Request["HiddenCommon"];
                        }
                    }
                }
            }
            // Session["Event"] carries a command for this frame; each case clears it so that it
            // runs once.
            if (Session["Event"] != null)
            {
                switch (Session["Event"].ToString())
                {
                    case "DelRow":
                        // HiddenCommonLocation names the clicked row-number cell, e.g.
                        // "Name1Row0", which DataGridPro_DelRow maps back to row index 1.
                        DataGridPro_DelRow(Request["HiddenCommonLocation"]);
                        DataGridPro_Text();
                        Session["Event"] = null;
                        break;
                    case "AddRow":
                        // Appends one blank row; ShowDataGrid gives it the next 序号 and the render
                        // turns its cells into inputs.
                        theDTable.Rows.Add(theDTable.NewRow());
                        ShowDataGrid(theDTable);
                        DataGridPro_Text();
                        Session["Event"] = null;
                        break;

                    case "AddSave":
                      	Session["Event"] = null;
                        // On -1 AddSave has already shown an alert and, once a transaction was
                        // open, rolled it back; the event becomes "AddSaveMiss" and the top
                        // frame's form is submitted.
                        if ((AddSave()) == -1)
                        {
                            Session["Event"] = "AddSaveMiss";
                            JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].completenothing_top");
                        }

                        else
                        {
                            // After the commit the other frames are refreshed: the left frame's
                            // form is resubmitted and the two main frames load the Show pages for
                            // the saved document number ss[1], URL-encoded.
                            Session["Event"] = "ShowAll";
                            Session["EventArg"] = "Yes{************}";

                            JSUtil.ExecuteBlock(this, "parent.frames[\"frame_left\"].completenothing_left.submit();\n parent.frames[\"frame_main_top\"].location=\"completenothing_main_topShow.aspx?strNumber=" + Server.UrlEncode(((string[])Session["strMatter"])[1]) + "\"");
                            JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].location=\"completenothing_main_downShow.aspx?strNumber=" + Server.UrlEncode(((string[])Session["strMatter"])[1]) + "\"");
                        }
                        break;

                }
            }
            // Empties both hidden fields in the browser after this response, so a later postback
            // does not replay the same pick or location.
            JSUtil.ExecuteBlock(this, "document.all.HiddenCommon.value=\"\";\n document.all.HiddenCommonLocation.value=\"\";");

        }
        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string SqlText(string strValue)
        {
            // Doubles single quotes for values placed inside quoted SQL text, e.g. a'b becomes
            // a''b; null gives an empty string.
            return strValue == null ? "" : strValue.Replace("'", "''");
        }
        /// <summary>
        /// 空字符串代替null
        /// </summary>
        private static string TextOrEmpty(string strValue)
        {
            // Applied to the Session["strMatter"] elements bound as parameters, so a null element
            // is sent as an empty string.
            return strValue == null ? "" : strValue;
        }
        /// <summary>
		/// 删除DataGrid的当前行
		/// </summary>
        private void DataGridPro_DelRow(string strLocation)
        {

            // With fewer than two rows nothing is removed, so this method never deletes the last
            // row. Only the row whose Row0 name matches is removed, and the rebind renumbers 序号.
            theDTable = (System.Data.DataTable)ViewState["theDTable"];
            if (theDTable.Rows.Count < 2)
                return;
            int h;
            for (h = 0; h < theDTable.Rows.Count; h++)
            {
                if ("Name" + h.ToString() + "Row0" == strLocation)
                {
                    theDTable.Rows.RemoveAt(h);
                    ShowDataGrid(theDTable);
                    return;
                }
            }
        }
        /// <summary>
        /// 选择后刷新DataGridPro
        /// </summary>
        private void DataGridPro_InsertNumber(string strLocation, string strNumber)
        {

            // Writes the picked value into the column named by strLocation. Material, depot and
            // batch then go through DataGridPro_NumberToValue; the 原因码 value is written without a
            // lookup. Every path ends by re-rendering the grid.
            theDTable = (System.Data.DataTable)ViewState["theDTable"];
            int h;
            for (h = 0; h < theDTable.Rows.Count; h++)
            {
                if ("Name" + h.ToString() + "Row1" == strLocation)
                {
                    theDTable.Rows[h]["物料编号"] = strNumber;
                    DataGridPro_NumberToValue(strLocation);
                }
                if ("Name" + h.ToString() + "Row5" == strLocation)
                {
                    theDTable.Rows[h]["仓库编号"] = strNumber;
                    DataGridPro_NumberToValue(strLocation);
                }
                if ("Name" + h.ToString() + "Row10" == strLocation)
                {
                    theDTable.Rows[h]["原因码"] = strNumber;
                }
                if ("Name" + h.ToString() + "Row6" == strLocation)
                {
                    // A picked value equal to the asterisk placeholder is stored as an empty
                    // batch.
                    theDTable.Rows[h]["批号"] = (strNumber == "**********") ? "" : strNumber;
                    DataGridPro_NumberToValue(strLocation);
                }
            }
            DataGridPro_Text();
        }
        /// <summary>
        /// Checks and completes one field of one row, chosen by strLocation, against the database.
        /// It reads the table back from ViewState, the object the callers have just written into,
        /// and stops at the first problem after an alert. A problem clears the offending field, or
        /// the whole row for material errors.
        /// </summary>
        private void DataGridPro_NumberToValue(string strLocation)
        {
            DBZenberia theDBZenberia = new DBZenberia();
            theDTable = (System.Data.DataTable)ViewState["theDTable"];
            int h;
            string strCommand;
            for (h = 0; h < theDTable.Rows.Count; h++)
            {
                //*****处理用户输入的光标切换EVENT*****//
                if ("Name" + h.ToString() + "Row1" == strLocation || "Name" + h.ToString() + "Row2" == strLocation)
                {
                    // An emptied material code turns every column of the row into DBNull,
                    // including 序号, until the next ShowDataGrid renumbers it.
                    if (theDTable.Rows[h]["物料编号"].ToString() == "")
                    {
                        int i;
                        for (i = 0; i < theDTable.Columns.Count; i++)
                            theDTable.Rows[h][i] = System.DBNull.Value;
                        return;
                    }
                    //判断物料编号、仓库编号及批号是否与其它行重复
                    int j;
                    // A row clashes when another row has the same non-empty batch, depot and
                    // material. The alert numbers are 1-based: h = 0 and j = 2 are reported as
                    // rows 1 and 3.
                    for (j = 0; j < theDTable.Rows.Count; j++)
                    {
                        if (theDTable.Rows[h]["批号"].ToString() != "" && theDTable.Rows[h]["批号"].ToString() == theDTable.Rows[j]["批号"].ToString()
                            && theDTable.Rows[h]["仓库编号"].ToString() != ""
                            && theDTable.Rows[j]["仓库编号"].ToString() == theDTable.Rows[h]["仓库编号"].ToString()
                            && theDTable.Rows[j]["物料编号"].ToString() != ""
                            && theDTable.Rows[h]["物料编号"].ToString() == theDTable.Rows[j]["物料编号"].ToString()
                            && h != j)
                        {
                            theDTable.Rows[h]["物料编号"] = "";
                            j++;
                            h++;
                            JSUtil.Alert(this, "第" + h.ToString() + "行与第" + j.ToString() + "行资料重复，请重新输入！");
                            return;
                        }

                    }
                    strCommand = "SELECT 物料编号  FROM 物料档案_控制档案  WHERE 使用状态=4 and 物料编号='" + SqlText(theDTable.Rows[h]["物料编号"].ToString()) + "'";
                    // Material whose control record has 使用状态 = 4 is rejected and the row cleared.
                    if (theDBZenberia.ExecuteSelectCommand(strCommand, " 物料档案_控制档案") > 0)
                    {
                        JSUtil.Alert(this, "第" + System.Convert.ToString(h + 1) + "行的物料编号已作废，请重新输入！");
                        int i;
                        for (i = 0; i < theDTable.Columns.Count; i++)
                            theDTable.Rows[h][i] = System.DBNull.Value;
                        return;
                    }

                    //*****根据物料编号Event更新仓库编号，单位字段*****//
                    strCommand = "SELECT 物料档案_基本档案.物料编号, 物料名称, 缺省仓库,库存单位,辅助单位 "
                        + "FROM 物料档案_基本档案 LEFT OUTER JOIN "
                        + " 物料档案_数量档案 ON 物料档案_基本档案.物料编号 = 物料档案_数量档案.物料编号 where  ( 物料档案_基本档案.库存='S' ) and  物料档案_基本档案.物料编号='" + SqlText(theDTable.Rows[h]["物料编号"].ToString()) + "'";
                    // Only material with 库存 = 'S' in 物料档案_基本档案 is accepted. The first matching row
                    // fills 单位, puts the default depot into 仓库编号 and fills 辅助单位, replacing what
                    // the row held.
                    if (theDBZenberia.ExecuteSelectCommand(strCommand, "物料档案_基本档案_物料编号") < 1)
                    {
                        JSUtil.Alert(this, "第" + System.Convert.ToString(h + 1) + "行的物料编号不存在或不是库存品，请重新输入！");
                        int i;
                        for (i = 0; i < theDTable.Columns.Count; i++)
                            theDTable.Rows[h][i] = System.DBNull.Value;
                        return;
                    }
                    System.Data.DataTable theDT1;
                    theDT1 = theDBZenberia.theDataSet.Tables["物料档案_基本档案_物料编号"];
                    theDTable.Rows[h]["单位"] = theDT1.Rows[0]["库存单位"];
                    theDTable.Rows[h]["仓库编号"] = theDT1.Rows[0]["缺省仓库"];
                    theDTable.Rows[h]["辅助单位"] = theDT1.Rows[0]["辅助单位"];

                    strCommand = "Select 批次管理,辅助量控制  from  物料档案_控制档案 where   物料编号='" + SqlText(theDTable.Rows[h]["物料编号"].ToString()) + "'";
                    theDBZenberia.ExecuteSelectCommand(strCommand, "物料档案_控制档案_批次管理_辅助量控制");
                    theDT1 = theDBZenberia.theDataSet.Tables["物料档案_控制档案_批次管理_辅助量控制"];
                    // With no control record, the batch and aux fields are left as they were.
                    if (theDT1.Rows.Count > 0)
                    {
                        // A bit column reads back as a Boolean whose text is "True", hence the
                        // lower-cased compare. Batch-managed items get an empty, editable batch in
                        // place of the placeholder or DBNull; other items get the placeholder,
                        // which renders read-only and passes the batch check in IFDataFull.
                        if (theDT1.Rows[0]["批次管理"].ToString().ToLower()=="true") //如果物料编号的批次管理为1
                        {
                            if(theDTable.Rows[h]["批号"].ToString()=="**********"  || theDTable.Rows[h]["批号"]==System.DBNull.Value)
                                theDTable.Rows[h]["批号"]="";
                        }
                        else
                        {
                            theDTable.Rows[h]["批号"]="**********";
                        }
                        // A non-null 辅助量 is what makes the aux input editable; 0 seeds it, and
                        // IFDataFull later rejects 0 as not entered. Items without aux control get
                        // DBNull and an empty 辅助单位, which renders the input read-only.
                        if (theDT1.Rows[0]["辅助量控制"].ToString().ToLower()=="true") //如果物料编号的辅助量控制为1
                        {
                            if(theDTable.Rows[h]["辅助量"]==System.DBNull.Value)
                                theDTable.Rows[h]["辅助量"]=0;
                        }
                        else
                        {
                            theDTable.Rows[h]["辅助量"]=System.DBNull.Value;
                            theDTable.Rows[h]["辅助单位"]="";
                        }

                    }

                }
                if ("Name" + h.ToString() + "Row5" == strLocation)
                {
                    // An empty depot is allowed here; IFDataFull rejects it at save time.
                    if (theDTable.Rows[h]["仓库编号"].ToString() != "")
                    {
                        int j;
                        //判断物料编号、仓库编号及批号是否与其它行重复
                        for (j = 0; j < theDTable.Rows.Count; j++)
                        {
                            if (theDTable.Rows[h]["批号"].ToString() != "" && theDTable.Rows[h]["批号"].ToString() == theDTable.Rows[j]["批号"].ToString()
                              && theDTable.Rows[h]["仓库编号"].ToString() != ""
                              && theDTable.Rows[j]["仓库编号"].ToString() == theDTable.Rows[h]["仓库编号"].ToString()
                              && theDTable.Rows[j]["物料编号"].ToString() != ""
                              && theDTable.Rows[h]["物料编号"].ToString() == theDTable.Rows[j]["物料编号"].ToString()
                              && h != j)
                            {
                                theDTable.Rows[h]["仓库编号"] = "";
                                j++;
                                h++;
                                JSUtil.Alert(this, "第" + h.ToString() + "行与第" + j.ToString() + "行资料重复，请重新输入！");
                                return;
                            }
                        }
                        // The depot must exist and the user's 员工编号 must be a whole entry of the
                        // comma-separated 负责人 list. Wrapping both sides in commas enforces that:
                        // 负责人 "E01,E02" becomes ",E01,E02," and matches '%,E02,%' but not
                        // '%,E0,%'.
                        strCommand = "Select top 1 仓库编号 from 仓储库存_仓库编号  where 仓库编号='" + SqlText(theDTable.Rows[h]["仓库编号"].ToString()) + "' and (','+负责人+',' like  '%,'+(select top 1 员工编号 from 基础信息_员工编号 where  用户帐号='" + SqlText(Session["uid"].ToString()) + "')+',%')";

                        if (theDBZenberia.ExecuteSelectCommand(strCommand, "仓储库存_仓库编号") < 1)
                        {
                            JSUtil.Alert(this, "你输入的仓库不存在或你无权使用，请重新输入！");
                            theDTable.Rows[h]["仓库编号"] = "";
                            return;
                        }
                    }
                }
                // Batch duplicates are checked when either the batch or the depot changes; empty
                // and placeholder batches are skipped.
                if ("Name" + h.ToString() + "Row6" == strLocation || "Name" + h.ToString() + "Row5" == strLocation)
                {
                    if (theDTable.Rows[h]["批号"].ToString() != "" && theDTable.Rows[h]["批号"].ToString() != "**********")
                    {
                        int j;
                        //判断物料编号、仓库编号及批号是否与其它行重复
                        for (j = 0; j < theDTable.Rows.Count; j++)
                        {
                            if (theDTable.Rows[h]["批号"].ToString() != "" && theDTable.Rows[h]["批号"].ToString() == theDTable.Rows[j]["批号"].ToString()
                               && theDTable.Rows[h]["仓库编号"].ToString() != ""
                               && theDTable.Rows[j]["仓库编号"].ToString() == theDTable.Rows[h]["仓库编号"].ToString()
                               && theDTable.Rows[j]["物料编号"].ToString() != ""
                               && theDTable.Rows[h]["物料编号"].ToString() == theDTable.Rows[j]["物料编号"].ToString()
                               && h != j)
                            {
                                theDTable.Rows[h]["批号"] = "";
                                j++;
                                h++;
                                JSUtil.Alert(this, "第" + h.ToString() + "行与第" + j.ToString() + "行资料重复，请重新输入！");
                                return;
                            }
                        }
                    }
                }
                if ("Name" + h.ToString() + "Row10" == strLocation)
                {
                    if (theDTable.Rows[h]["原因码"].ToString() != "")
                    {
                        // An unknown 原因码 is cleared after the alert; an empty one is allowed.
                        strCommand = "select  top 1 原因码 from  基础信息_原因码表 where 原因码='" + SqlText(theDTable.Rows[h]["原因码"].ToString()) + "'";
                        if (theDBZenberia.ExecuteSelectCommand(strCommand, "基础信息_原因码表") < 1)
                        {
                            JSUtil.Alert(this, "你输入的原因码错误，请重新输入！");
                            theDTable.Rows[h]["原因码"] = "";
                        }
                    }
                }
            }
        }	
		/// <summary>
		/// 将DataGrid的数值转换到表
		/// </summary>
		private void DataGridPro_TOtable(){
            // There is nothing to fill until DataGridPro_Init has stored a table.
            if (ViewState["theDTable"] == null)
                return;
            theDTable = (System.Data.DataTable)ViewState["theDTable"];
			// Walks grid items, not table rows; the counts agree because the grid is bound to this
			// table on each render. Columns 0, 4 and 8 are bound text and are not read back.
			for(int h=0;h<DataGridPro1.theDataGrid.Items.Count;h++)
			{
                theDTable.Rows[h]["物料编号"] = Request.Form["Name" + h.ToString() + "Row1"];
                theDTable.Rows[h]["生产订单号"] = Request.Form["Name" + h.ToString() + "Row2"];
				// A 行号 that fails Int16 conversion keeps its previous value and only raises an
				// alert; empty input becomes DBNull.
				if(Request.Form["Name"+h.ToString()+"Row3"]!="")
				{
					try
					{
                        theDTable.Rows[h]["行号"] = System.Convert.ToInt16(Request.Form["Name" + h.ToString() + "Row3"]);
					}
					catch
					{
						JSUtil.Alert(this,"第" + System.Convert.ToString(h+1) + "行的行号类型出错，请重新输入！");
					}
				}
				else
				{
                    theDTable.Rows[h]["行号"] = System.DBNull.Value;
				}
                theDTable.Rows[h]["仓库编号"] = Request.Form["Name" + h.ToString() + "Row5"];
                // If the stored batch is DBNull or the placeholder, the posted text is taken as
                // is, so a read-only placeholder posts back unchanged. Otherwise a posted
                // placeholder becomes an empty batch.
                if(theDTable.Rows[h]["批号"]==System.DBNull.Value || theDTable.Rows[h]["批号"].ToString()=="**********")
                    theDTable.Rows[h]["批号"] = Request.Form["Name" + h.ToString() + "Row6"];
                else
                    theDTable.Rows[h]["批号"] = (Request.Form["Name" + h.ToString() + "Row6"] == "**********") ? "" : Request.Form["Name" + h.ToString() + "Row6"];

                if (Request.Form["Name"+h.ToString()+"Row7"]!="")
				{
					try
					{
                        // Zero and unparsable quantities both end as DBNull, so IFDataFull reports
                        // them as missing; "0" or "abc" in a row leaves 入库数量 empty.
                        theDTable.Rows[h]["入库数量"] = System.Convert.ToSingle(Request.Form["Name" + h.ToString() + "Row7"]);
                        if (theDTable.Rows[h]["入库数量"].ToString() == "0")
                            theDTable.Rows[h]["入库数量"] = System.DBNull.Value;
                    }
					catch
					{
						theDTable.Rows[h]["入库数量"] = System.DBNull.Value;
						JSUtil.Alert(this,"第" + System.Convert.ToString(h+1) + "行入库数量类型出错，请重新输入！");
					}
				}
				else
				{
                    theDTable.Rows[h]["入库数量"] = System.DBNull.Value;
				}
                // A blank aux input resets a non-null 辅助量 to 0, which keeps the field editable and
                // marks it as not entered for IFDataFull; a DBNull 辅助量 stays DBNull.
                if (Request.Form["Name" + h.ToString() + "Row9"] != "")
                {
                    try
                    {
                        theDTable.Rows[h]["辅助量"] = System.Convert.ToSingle(Request.Form["Name" + h.ToString() + "Row9"]);
                    }
                    catch
                    {
                        JSUtil.Alert(this, "第" + System.Convert.ToString(h + 1) + "行辅助量类型型出错，请重新输入！");
                    }
                }
                else

                    if (theDTable.Rows[h]["辅助量"] != System.DBNull.Value)
                    {
                        theDTable.Rows[h]["辅助量"] = 0 ;
                    }
                    
                theDTable.Rows[h]["原因码"] = Request.Form["Name" + h.ToString() + "Row10"];
                //*****处理用户点击碰数据窗体后的事件*****//
                if (Request["HiddenCommonLocation"] != null)
                {
                    // Only a focus move away from material, depot or 原因码, reported in
                    // HiddenCommonLocation, triggers the database check for that row.
                    if (Request["HiddenCommonLocation"].ToString() == "Name" + h.ToString() + "Row1" || Request["HiddenCommonLocation"].ToString() == "Name" + h.ToString() + "Row5" || Request["HiddenCommonLocation"].ToString() == "Name" + h.ToString() + "Row10")
                    {
                        DataGridPro_NumberToValue(Request["HiddenCommonLocation"].ToString());
                    }
                }

			}	
		}
		/// <summary>
		/// 初始化数据
		/// </summary>
		private void DataGridPro_Init()
		{
            // The aliases turn these expressions into table columns named exactly as the grid
            // headers, in header order; 序号 reuses 采购订单行号 only to get a column, since ShowDataGrid
            // overwrites it.
            strShowFileds[0] = "仓储库存_业务子表.采购订单行号 as 序号";
            strShowFileds[1] = "仓储库存_业务子表.物料编号";
            strShowFileds[2] = "仓储库存_业务子表.采购订单号 as 生产订单号";
            strShowFileds[3] = "仓储库存_业务子表.采购订单行号 as  行号";
            strShowFileds[4] = "仓储库存_业务子表.库存单位 as 单位";
            strShowFileds[5] = "仓储库存_业务子表.调入仓库 as  仓库编号";
            strShowFileds[6] = "仓储库存_业务子表.批次编号  as   批号";
            strShowFileds[7] = "仓储库存_业务子表.采购数量  as  入库数量";
            strShowFileds[8] = "物料档案_数量档案.辅助单位";
            strShowFileds[9] = "仓储库存_业务子表.辅助量 as  辅助量";
            strShowFileds[10] = "仓储库存_业务子表.原因码";

			// top 0 returns only the column schema and no rows, so the table starts empty before
			// five blank rows are added.
			string strCommand="select top 0  "+strShowFileds[0];
			int h;
			for(h=1;h<=strShowFileds.GetUpperBound(0);h++)
			{
				strCommand=strCommand+","+strShowFileds[h];
			}
            strCommand += "  from  仓储库存_业务子表,物料档案_数量档案";
            DBZenberia theDBZenberia = new DBZenberia();
            theDBZenberia.ExecuteSelectCommand(strCommand, "仓储库存_业务子表");
            theDTable = theDBZenberia.theDataSet.Tables["仓储库存_业务子表"];
            for (h = 0; h < 5; h++)
            {
                theDTable.Rows.Add(theDTable.NewRow());
            }
            ShowDataGrid(theDTable);
            // Kept in ViewState so later postbacks restore the same table; the later methods read
            // it back from here and change it in place.
            ViewState["theDTable"] = theDTable;
        }
        /// <summary>
        /// 显示DataGridPro
        /// </summary>
        private void ShowDataGrid(System.Data.DataTable DT)
        {
            // Column 0 (序号) is rewritten as 1..n on each bind, so numbers close up after a delete:
            // removing the second of five rows leaves 1, 2, 3, 4.
            for (int i = 1; i <= DT.Rows.Count; i++)
            {
                DT.Rows[i - 1][0] = i;
            }
            DataGridPro1.DataSource = DT;
            DataGridPro1.DataBind();
        }
		/// <summary>
		/// DataGrid内容转换成文本框
		/// </summary>
		private void DataGridPro_Text()
		{
            // Rebinds, then replaces the cells of columns 1–3, 5–7, 9 and 10 with inputs named
            // Name{row}Row{column}, the names used by DataGridPro_TOtable, HiddenCommon and
            // HiddenCommonLocation. Columns 0, 4 and 8 keep their bound text on a light blue
            // background.
            ShowDataGrid(theDTable);
			string strLocation="";
			for(int h=0;h<DataGridPro1.theDataGrid.Items.Count;h++)
			{
				for(int k=0;k<DataGridPro1.theDataGrid.Columns.Count;k++)
				{
					strLocation="Name"+h.ToString()+"Row"+k.ToString();
					// The 序号 cell gets the id Name{row}Row0, the location DataGridPro_DelRow looks
					// for.
					if(k==0)
					{
						((System.Web.UI.WebControls.WebControl) DataGridPro1.theDataGrid.Items[h].Cells [0]).Attributes.Add("onclick","Color_OnClick(this)");
						((System.Web.UI.WebControls.WebControl) DataGridPro1.theDataGrid.Items[h].Cells [0]).Attributes.Add("onblur","Color_Onblur(this)");
						((System.Web.UI.WebControls.WebControl) DataGridPro1.theDataGrid.Items[h].Cells [0]).Attributes.Add("id",strLocation);
						((System.Web.UI.WebControls.WebControl) DataGridPro1.theDataGrid.Items[h].Cells [0]).Style.Add("TEXT-ALIGN","center");
					}
					switch(k)
					{
						case 0:
						case 4:
                        case 8:
							((System.Web.UI.WebControls.WebControl) DataGridPro1.theDataGrid.Items[h].Cells [k]).BackColor =System.Drawing.Color.LightBlue ;
							break;
					}
					if(k==1)
					{
						// The material input, like the depot (k 5) and 原因码 (k 10) inputs, carries
						// client handlers for change, double-click and focus, each passed the
						// field's own name.
						DataGridPro1.theDataGrid.Items[h].Cells [k].Text = string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\"{1}\"  type=\"text\" title=\"双击选择\"  onchange=\"return DataGridPro_onchange('{2}')\"   OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"   OnFocus=\"return  DataGridPro_OnFocus('{4}')\">",strLocation,Server.HtmlEncode(theDTable.Rows[h][k].ToString()),strLocation,strLocation,strLocation);
					}
					if(k==2)
					{
						DataGridPro1.theDataGrid.Items[h].Cells [k].Text = string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\"  value=\"{1}\" type=\"text\">",strLocation,Server.HtmlEncode(theDTable.Rows[h][k].ToString()));
					}
					if(k==3)
					{
						DataGridPro1.theDataGrid.Items[h].Cells [k].Text = string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px;TEXT-ALIGN: center\" value=\"{1}\"  type=\"text\"  >",strLocation,Server.HtmlEncode(theDTable.Rows[h][k].ToString()));
					}
					if(k==5)
					{
                        DataGridPro1.theDataGrid.Items[h].Cells [k].Text = string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\"{1}\"  type=\"text\" title=\"双击选择\"  onchange=\"return DataGridPro_onchange('{2}')\"   OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"  OnFocus=\"return  DataGridPro_OnFocus('{4}')\">",strLocation,Server.HtmlEncode(theDTable.Rows[h][k].ToString()),strLocation,strLocation,strLocation);
					}
					if(k==6)
					{
                        // A DBNull or placeholder batch renders read-only with the placeholder, so
                        // the posted value is the placeholder again; any other stored batch is
                        // editable and HTML-encoded.
                        if (theDTable.Rows[h]["批号"] == System.DBNull.Value || theDTable.Rows[h]["批号"].ToString()=="**********")
						{
							DataGridPro1.theDataGrid.Items[h].Cells [k].Text = string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\"  readonly value=\"{1}\"   type=\"text\">",strLocation,"**********");
						}
						else
						{
							DataGridPro1.theDataGrid.Items[h].Cells [k].Text = string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\"  value=\"{1}\"  type=\"text\"  >",strLocation,Server.HtmlEncode(theDTable.Rows[h][k].ToString()));
						}
						
					}
					if(k==7)
					{
						DataGridPro1.theDataGrid.Items[h].Cells [k].Text = string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: right\" value=\"{1}\"  type=\"text\" onchange=\"return DataGridPro_onchange('{2}')\"  OnFocus=\"return  DataGridPro_OnFocus('{3}')\">",strLocation,Server.HtmlEncode(theDTable.Rows[h][k].ToString()),strLocation,strLocation);
					}
                    if (k == 9)
                    {
                        // A DBNull 辅助量 renders a read-only input; a stored 0 is shown blank,
                        // matching its meaning of not yet entered.
                        if (theDTable.Rows[h]["辅助量"] == System.DBNull.Value)
                        {
                            DataGridPro1.theDataGrid.Items[h].Cells[k].Text = string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\"  readonly value=\"{1}\"  type=\"text\">", strLocation, Server.HtmlEncode(theDTable.Rows[h][k].ToString()));
                        }
                        else
                        {
                            DataGridPro1.theDataGrid.Items[h].Cells[k].Text = string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: right\"  value=\"{1}\"  type=\"text\">", strLocation, theDTable.Rows[h][k].ToString() == "0" ? "" : Server.HtmlEncode(theDTable.Rows[h][k].ToString()));
                        }
                    }
                    if (k == 10)
                    {
                        DataGridPro1.theDataGrid.Items[h].Cells[k].Text = string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\"{1}\"  type=\"text\"   onchange=\"return DataGridPro_onchange('{2}')\"  title=\"双击选择\" OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"  OnFocus=\"return  DataGridPro_OnFocus('{4}')\">", strLocation, Server.HtmlEncode(theDTable.Rows[h][k].ToString()), strLocation, strLocation, strLocation);
                    }      
				}
			}
		}
		/// <summary>
		/// 检查DataGridPro是否为空
		/// </summary>
		/// <returns>如果为空或资料不全则返回true,反之则返回false</returns>
		private bool IFDataFull()
		{
            // Returns true, meaning do not save, on the first incomplete row after alerting its
            // 1-based number (h = 0 is reported as row 1), or when no row has a material code.
            // Rows with an empty 物料编号 are skipped.
            bool blExist = true;
            int h;
			for(h=0;h<theDTable.Rows.Count;h++)
			{
                if (theDTable.Rows[h]["物料编号"].ToString() != "")
				{
					blExist=false;
                    if (theDTable.Rows[h]["仓库编号"].ToString() == "")
					{
						h++;
						JSUtil.Alert(this,"第"+h.ToString()+"行的仓库编号不能为空，请输入！");
						return true;
					}
                    // The placeholder batch passes; an empty batch fails.
                    if (theDTable.Rows[h]["批号"].ToString() != "**********" && theDTable.Rows[h]["批号"].ToString() == "")
					{
						h++;
						JSUtil.Alert(this,"第"+h.ToString()+"行的批号不能为空，请输入！");
						return true;
					}
                    if (theDTable.Rows[h]["入库数量"].ToString() == "")
					{
						h++;
						JSUtil.Alert(this,"第"+h.ToString()+"行的入库数量不能为空，请输入！");
						return true;
					}
                    // A 0 in a non-null 辅助量 means required but not entered; DBNull means the item
                    // does not use it.
                    if (theDTable.Rows[h]["辅助量"] != System.DBNull.Value)
                        if (theDTable.Rows[h]["辅助量"].ToString() == "0")
                        {
                            h++;
                            JSUtil.Alert(this, "第" + h.ToString() + "行的辅助量不能为空，请输入！");
                            return true;
                        }
                }
			}
			if(blExist)
			{
				JSUtil.Alert(this,"明细列表不能为空，请输入！");
			}
			return blExist;
		}
		/// <summary>
		/// 向数据库添加记录
		/// </summary>
		/// <returns></returns>
		private int AddSave()
		{
			// Checks the grid before touching the database; returns -1 on each handled failure and
			// 0 after the commit.
			if(IFDataFull())
			{
				return -1;
			}
            string str领料员 = "";


            System.Data.SqlClient.SqlCommand myComm = new System.Data.SqlClient.SqlCommand();
            myComm.Connection = sqlConnection1;

            System.Data.SqlClient.SqlDataReader sqlRd;
            // Header values as bound below: [0] number prefix, [1] document number, [2] document
            // date, [3] the 业务单位 value.
            string [] ss=(string[])Session["strMatter"];
            
            //*************************打开连接******************//////
            sqlConnection1.Open();
            // The statements below run in this transaction; each catch rolls it back and closes
            // the connection before returning -1, so no partial document is kept.
            System.Data.SqlClient.SqlTransaction sqlTrans = sqlConnection1.BeginTransaction();
            myComm.Transaction = sqlTrans;

            //***********修改 单据编号_单据编号*****************////////////
			if(ss[0]!="")
			{
                // Advances the counter for prefix ss[0] in group 7101, level 2; skipped when the
                // prefix is empty.
                myComm.CommandText = "update 系统数据_单据编号 set  当前编号=当前编号+1 where  组别='7101' and  级数='2' and 前缀=@prefix";
                myComm.Parameters.Clear();
                myComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@prefix", TextOrEmpty(ss[0])));
				try
				{
					myComm.ExecuteNonQuery();
				}
				catch(System.Exception err)
				{
					JSUtil.Alert(this,"修改系统数据_单据编号出错，出错原因为："+ err.Message.ToString());
					sqlTrans.Rollback();
					sqlConnection1.Close();
					return -1;
				}
			}
            //**********添加 仓储库存_业务主表记录***********//////////
            myComm.CommandText = "insert into 仓储库存_业务主表(业务编号,单据编号,单据日期,业务单位,状态,有无订单,创建日期,创建人,修改日期,修改人) values ('7101',@billNo,@billDate,@unit,'OP','S',@createDate,@creator,@modifyDate,@modifier)";
            // The header row gets status 'OP' and 有无订单 'S', with the current user and the server's
            // DateTime.Now text as creator, modifier and both dates.
            myComm.Parameters.Clear();
            myComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@billNo", TextOrEmpty(ss[1])));
            myComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@billDate", TextOrEmpty(ss[2])));
            myComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@unit", TextOrEmpty(ss[3])));
            myComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@createDate", System.DateTime.Now.ToString()));
            myComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@creator", Session["uid"].ToString()));
            myComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@modifyDate", System.DateTime.Now.ToString()));
            myComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@modifier", Session["uid"].ToString()));
            try
            {
                myComm.ExecuteNonQuery();
            }
            catch (System.Exception err)
            {
                sqlTrans.Rollback();
                sqlConnection1.Close();
                JSUtil.Alert(this, "插入仓储库存_业务主表记录出错，出错原因为：" + err.Message.ToString());
                return -1;
            }
            //*************判断是否要批更新**********/////////
            bool IfBatch = false;
            // The 批次更新 flag for business 7101 decides whether pr_invAffirmSaved runs after the
            // lines; only "Y", in any case, enables it.
            myComm.CommandText = "Select 批次更新 From  系统数据_业务控制  where 业务编号='7101'";
            myComm.Parameters.Clear();
            sqlRd = myComm.ExecuteReader();
            if (sqlRd.Read())
            {
                if (sqlRd[0].ToString().ToUpper() == "Y")
                {
                    IfBatch = true;
                }
            }
            sqlRd.Close();
            //********添加仓储库存_业务子表记录***********///// 
            int number = 1;	
			int h;
			// Only rows with a material code become lines, numbered consecutively from 1: if rows
			// 1 and 3 are filled they get 行号 1 and 2.
			for(h=0;h<theDTable.Rows.Count;h++)
			{
                if (theDTable.Rows[h]["物料编号"].ToString() != "")
				{
                    myComm.CommandText = "insert into 仓储库存_业务子表(业务编号,单据编号,行号,采购订单号,采购订单行号,物料编号,库存单位,调入仓库,数量,采购数量,组号,数据类型,影响成本,采购库存比,是否检验, 原因码, 批次编号,辅助量 )values ('7101',@billNo,@lineNo,@orderNo,@orderLine,@goodsNo,@stockUnit,@depot,@quantity,@purchaseQuantity,@groupNo,'R','N',@ratio,@inspect,@cause,@batch,@auxQuantity)";
                    myComm.Parameters.Clear();
                    myComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@billNo", TextOrEmpty(ss[1])));
                    myComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@lineNo", number));
                    myComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@orderNo", theDTable.Rows[h]["生产订单号"].ToString()));
                    // An empty 行号 or 辅助量 is sent as DBNull; 入库数量 fills both 数量 and 采购数量.
                    myComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@orderLine", theDTable.Rows[h]["行号"].ToString() == "" ? System.DBNull.Value : theDTable.Rows[h]["行号"]));
                    myComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@goodsNo", theDTable.Rows[h]["物料编号"].ToString()));
                    myComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@stockUnit", theDTable.Rows[h]["单位"].ToString()));
                    myComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@depot", theDTable.Rows[h]["仓库编号"].ToString()));
                    myComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@quantity", theDTable.Rows[h]["入库数量"]));
                    myComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@purchaseQuantity", theDTable.Rows[h]["入库数量"]));
                    myComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@groupNo", "71"));
                    myComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@ratio", 1));
                    myComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@inspect", str领料员));
                    myComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@cause", theDTable.Rows[h]["原因码"].ToString()));
                    myComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@batch", theDTable.Rows[h]["批号"].ToString()));
                    myComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@auxQuantity", theDTable.Rows[h]["辅助量"].ToString() == "" ? System.DBNull.Value : theDTable.Rows[h]["辅助量"]));
                    try
                    {
                        myComm.ExecuteNonQuery();
                    }
                    catch (System.Exception err)
                    {
                        JSUtil.Alert(this, "插入仓储库存_业务子表记录出错，出错原因为：" + err.Message.ToString());
                        sqlTrans.Rollback();
                        sqlConnection1.Close();
                        return -1;
                    }
					number++;
				}
			}
            // Runs the stored procedure for this document inside the same transaction, before the
            // commit.
            if (IfBatch)
            {
                myComm.CommandText = "exec pr_invAffirmSaved '7101', @billNo";
                myComm.Parameters.Clear();
                myComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@billNo", TextOrEmpty(ss[1])));
                try
                {
                    myComm.ExecuteNonQuery();
                }
                catch (System.Exception err)
                {
                    sqlTrans.Rollback();
                    sqlConnection1.Close();
                    JSUtil.Alert(this, "修改仓储库存_业务主表记录出错，出错原因为：" + err.Message.ToString());
                    return -1;
                }
            }
            sqlTrans.Commit();
            sqlConnection1.Close();
            return 0;
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent attaches the handlers before base.OnInit raises Init, so
		/// completenothing_main_downAdd_Init runs in this same Init phase.
		/// </summary>
		override protected void OnInit(System.EventArgs e)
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
            this.Init += new System.EventHandler(this.completenothing_main_downAdd_Init);
            this.PreRender += new System.EventHandler(this.completenothing_main_downAdd_PreRender);
		}
		#endregion

        /// <summary>
        /// The grid columns are created in code on each request during Init, so they exist before
        /// Page_Load and DataGridPro_Text index them. Only columns 0, 4 and 8 are data-bound; the
        /// rest are filled with inputs later. Headers 0, 1, 5 and 7 get the MustFillItem style.
        /// </summary>
        private void completenothing_main_downAdd_Init(object sender, System.EventArgs e)
        {
            //**********设置DataGridPro控件属性************//////
            DataGridPro1.bAllowSelection = false;
            DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
            // A page size of 10000 keeps up to that many rows on one page, so grid item h is table
            // row h.
            DataGridPro1.PageSize = 10000;
            // Eleven widths, one per column in strShowFileds order.
            DataGridPro1.szColumnsWidth = "32,100,68,32,40,60,60,60,56,68,48";
            strShowFileds = new string[] {"序号", "物料编号", "生产订单号", "行号", "单位", "仓库编号", "批号", "入库数量", "辅助单位", "辅助量", "原因码" };

            int h;
            System.Web.UI.WebControls.BoundColumn boundCol;
            for (h = 0; h <= strShowFileds.GetUpperBound(0); h++)
            {
                boundCol = new System.Web.UI.WebControls.BoundColumn();
                boundCol.HeaderText = strShowFileds[h];
                if (h == 8 || h == 4 || h == 0)
                {
                    boundCol.DataField = strShowFileds[h];
                }
                if (h == 0 || h == 1 || h == 5 || h == 7)
                {
                    boundCol.HeaderStyle.CssClass = "MustFillItem";
                }
                DataGridPro1.theDataGrid.Columns.Add(boundCol);
            }    
        }

        private void completenothing_main_downAdd_PreRender(object sender, System.EventArgs e)
        {
            // Writes the posted HiddenCommonLocation and HiddenCommon values back as hidden
            // fields, so the client script from Page_Load finds them on the page.
            this.RegisterHiddenField("HiddenCommonLocation", Request["HiddenCommonLocation"]);
            this.RegisterHiddenField("HiddenCommon", Request["HiddenCommon"]);
        }
    }
}
