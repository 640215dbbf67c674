/*
 * Edits the lines of a business-6102 return note, each line returning a quantity of one receipt
 * line. The grid is backed by DTable, kept in ViewState["DTable"]. A postback first copies the
 * posted inputs named Name{i}Row{j} back into DTable and checks the row whose cell triggered it;
 * DataGridPro_Text then renders the inputs again. Double-clicking a receipt or reason cell opens a
 * chooser; its result, in Session["thingNumber"], is written into that cell on the next postback.
 * Session["Event"] drives adding and deleting rows and saving. EditSave undoes the old lines'
 * 退货数量, rewrites header and lines, then reloads the frames with the show pages.
 */
using System;
using System.Data;
using System.Drawing;

using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Configuration;
using System.Data.SqlClient;


namespace brametra.inventory.Purchase
{
	/// <summary>
	/// 收料退回（业务编号 6102）的明细修改：写法同 comeinuntread_main_downAdd。载入单据的行时在检量加回本单已退的数量；
	/// 保存时先从收料行的退货数量中减去旧行，再写入新行并加上其退料数量。
	/// </summary>
    public class comeinuntread_main_downEdit : System.Web.UI.Page
    {
        protected brametra.CustomControl.DataGridPro DataGridPro1;

        protected string[] strShowFileds;

        protected System.Data.DataTable DTable;

        /// <summary>
        /// One connection is shared. Select leaves opening to SqlDataAdapter.Fill, which opens a
        /// closed connection and closes it again; EditSave opens it itself for its transaction.
        /// </summary>
        protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

        private void Page_Load(object sender, System.EventArgs e)
        {
            if (Session["uid"] == null || Session["uid"].ToString() == "")
            {
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
                return;
            }
            if (!Page.IsPostBack)
            {
                // First load builds DTable from the stored lines, renders the inputs and drops any
                // dialog result left in Session.
                DataGridPro_Init(Request.QueryString["strNumber"] == null ? "" : Request.QueryString["strNumber"]);
                DataGridPro_Text();
                Session["thingNumber"] = null;
            }
            else if (Session["thingNumber"] == null || ViewState["KindCommon"] == null)
            {
                // On postbacks that do not carry a pending dialog result, the posted inputs are
                // read into DTable before anything else uses it.
                DataGridPro_TOtable();
                DataGridPro_Text();
            }
            UIUtil.ResetDataGridColumnWidth(DataGridPro1, 97);

            if (ViewState["KindCommon"] != null && Session["thingNumber"] != null)
            {
                string strKind = ViewState["KindCommon"].ToString();
                // The last four characters of the cell name pick the column. "Name3Row1" gives
                // "Row1" for a receipt number and "Name3Row9" gives "Row9" for a reason code.
                switch (strKind.Substring(strKind.Length - 4, 4))
                {
                    case "Row1":
                    case "Row9":
                        DataGridPro_InsertNumber(ViewState["KindCommon"].ToString(), Session["thingNumber"].ToString());
                        Session["thingNumber"] = null;
                        ViewState["KindCommon"] = null;
                        break;
                }
            }
            else if (Request["HiddenCommon"] != null && Request["HiddenCommon"].Length > 4)
            {
                // The length check keeps Substring from failing on values shorter than four
                // characters.
                switch (Request["HiddenCommon"].Substring(Request["HiddenCommon"].Length - 4, 4))
                {
                    case "Row1":
                        // Before the receipt chooser opens, Session["strWhere"] is set to a
                        // condition that excludes 仓储库存_调整子表 rows marked 检验维修='Y'.
                        Session["strWhere"] = "coalesce(仓储库存_调整子表.检验维修,'')<>'Y'";
                        JSUtil.OpenDialog(this, "formAccept_choose.aspx", 480, 500, "comeinuntread_main_downEdit");
                        // The full cell name is kept, so DataGridPro_InsertNumber can find the row
                        // and column the result belongs to.
                        ViewState["KindCommon"] = Request["HiddenCommon"];
                        break;
                    case "Row9":
                        JSUtil.OpenDialog(this, "cause_choose.aspx", 240, 500, "comeinuntread_main_downEdit");
                        ViewState["KindCommon"] = Request["HiddenCommon"];
                        break;
                }
            }

            if (Session["Event"] != null)
            {
                switch (Session["Event"].ToString())
                {
                    case "DelRow":
                        // HiddenCommonLocation names the Row0 cell of the row to delete.
                        DataGridPro_DelRow(Request["HiddenCommonLocation"]);
                        DataGridPro_Text();
                        Session["Event"] = null;
                        break;
                    case "AddRow":
                        // The new empty row is appended to the DTable just read from the posted
                        // inputs.
                        DTable.Rows.Add(DTable.NewRow());
                        ShowDataGrid(DTable);
                        DataGridPro_Text();
                        Session["Event"] = null;
                        break;
                    case "EditSave":
                        Session["Event"] = null;
                        // EditSave returns -1 when validation or any database step fails.
                        // Session["Event"] is cleared first so that a failed save is reported as
                        // "EditSaveMiss" and never leaves "EditSave" set to run again.
                        if (EditSave() == -1)
                        {
                            Session["Event"] = "EditSaveMiss";
                            JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].comeinuntread_top");
                        }
                        else
                        {
                            // After a save, the left frame is submitted and both main frames
                            // navigate to the show pages for the saved number, strMatter[1],
                            // URL-encoded.
                            Session["Event"] = "ShowAll";
                            Session["EventArg"] = "Yes{************}";
                            JSUtil.ExecuteBlock(this, "parent.frames[\"frame_left\"].comeinuntread_left.submit();\n parent.frames[\"frame_main_top\"].location=\"comeinuntread_main_topShow.aspx?strNumber=" + Server.UrlEncode(((string[])Session["strMatter"])[1]) + "\"");
                            JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].location=\"comeinuntread_main_downShow.aspx?strNumber=" + Server.UrlEncode(((string[])Session["strMatter"])[1]) + "\"");
                        }
                        break;
                }
            }
            // Both hidden fields are emptied on the client, so the next postback starts with no
            // pending cell or dialog.
            JSUtil.ExecuteBlock(this, "document.all.HiddenCommon.value=\"\";\n document.all.HiddenCommonLocation.value=\"\";");
        }

        /// <summary>
        /// Runs a select whose values are passed as @p0, @p1, ... and returns its table.
        /// </summary>
        private DataTable Select(string strSQL, params object[] values)
        {
            // Values bind in order: Select(sql, receipt, row) binds receipt to @p0 and row to @p1.
            SqlDataAdapter da = new SqlDataAdapter(strSQL, sqlConnection1);
            for (int i = 0; i < values.Length; i++)
                da.SelectCommand.Parameters.Add(new SqlParameter("@p" + i.ToString(), values[i]));
            DataTable DT = new DataTable();
            da.Fill(DT);
            return DT;
        }

        /// <summary>
        /// One command is reused for every statement in EditSave; clearing the parameters first
        /// keeps values of the previous statement from staying bound.
        /// </summary>
        private static void SetParameters(SqlCommand sqlcmd, string strSQL, params object[] values)
        {
            sqlcmd.CommandText = strSQL;
            sqlcmd.Parameters.Clear();
            for (int i = 0; i < values.Length; i++)
                sqlcmd.Parameters.Add(new SqlParameter("@p" + i.ToString(), values[i]));
        }

        /// <summary>
        /// The quantity this note returned of one receipt line when it was loaded; it is added back to
        /// 在检量, since the stored 退货数量 already holds it.
        /// </summary>
        private double OwnQuantity(object receipt, object row)
        {
            // OldLines is written by DataGridPro_Init. When it is missing, the loop does not run
            // and 0 is returned.
            DataTable DT = (DataTable)ViewState["OldLines"];
            double d = 0;
            // All old lines for the same receipt and row are summed: two old lines with 3 and 2
            // for one receipt line give 5.
            for (int i = 0; DT != null && i < DT.Rows.Count; i++)
            {
                if (DT.Rows[i]["收料单号"].ToString() == receipt.ToString() && DT.Rows[i]["行号"].ToString() == row.ToString())
                    d += Convert.ToDouble(DT.Rows[i]["退料数量"]);
            }
            return d;
        }

        private void DataGridPro_DelRow(string strLocation)
        {
            DTable = (DataTable)ViewState["DTable"];

            // A grid with fewer than two rows is left as it is, so at least one row always
            // remains.
            if (DTable.Rows.Count < 2) return;

            for (int i = 0; i < DTable.Rows.Count; i++)
            {
                // The row is found by its Row0 cell name; ShowDataGrid renumbers 序号 after the
                // removal.
                if ("Name" + i.ToString() + "Row0" == strLocation)
                {
                    DTable.Rows.RemoveAt(i);
                    ShowDataGrid(DTable);
                    break;
                }
            }
        }
        private void DataGridPro_InsertNumber(string strLocation, string strNumber)
        {
            DTable = (DataTable)ViewState["DTable"];

            for (int i = 0; i < DTable.Rows.Count; i++)
            {
                if ("Name" + i.ToString() + "Row1" == strLocation)
                {
                    // The chooser result is split at its first '.': "R001.10" gives receipt "R001"
                    // and 行号 10.
                    DTable.Rows[i]["收料单号"] = strNumber.Substring(0, strNumber.IndexOf("."));
                    try
                    {
                        // A 行号 that does not parse is ignored, leaving the row's previous 行号.
                        DTable.Rows[i]["行号"] = Convert.ToInt16(strNumber.Substring(strNumber.IndexOf(".") + 1, strNumber.Length - strNumber.IndexOf(".") - 1));
                    }
                    catch
                    {
                    }
                    // The receipt and row are then checked and the row's other fields filled.
                    DataGridPro_NumberToValue(strLocation);
                }
                if ("Name" + i.ToString() + "Row9" == strLocation)
                {
                    // The reason code from the chooser is stored as returned.
                    DTable.Rows[i]["原因码"] = strNumber;
                }
            }
            DataGridPro_Text();
        }

        private void DataGridPro_NumberToValue(string strLocation)
        {
            DTable = (DataTable)ViewState["DTable"];

            string strSQL;
            for (int i = 0; i < DTable.Rows.Count; i++)
            {
                // A change in the receipt (Row1) or 行号 (Row2) cell triggers the lookups.
                if ("Name" + i.ToString() + "Row1" == strLocation || "Name" + i.ToString() + "Row2" == strLocation)
                {
                    // Clearing the receipt number empties every field of the row.
                    if (DTable.Rows[i]["收料单号"].ToString() == "")
                    {
                        for (int j = 0; j < DTable.Columns.Count; j++)
                            DTable.Rows[i][j] = DBNull.Value;
                        return;
                    }
                    if (DTable.Rows[i]["行号"].ToString() == "")
                    {
                        return;
                    }

                    //判断是否单据号与行号重复
                    for (int j = 0; j < DTable.Rows.Count; j++)
                    {
                        // Two rows with the same receipt and 行号 are refused by clearing 行号. i and
                        // j are raised only to print 1-based row numbers: i=0 and j=2 report rows
                        // 1 and 3.
                        if (j != i && DTable.Rows[i]["收料单号"].ToString() == DTable.Rows[j]["收料单号"].ToString() && DTable.Rows[i]["行号"].ToString() == DTable.Rows[j]["行号"].ToString())
                        {
                            DTable.Rows[i]["行号"] = DBNull.Value;
                            j++;
                            i++;
                            JSUtil.Alert(this, "第" + i.ToString() + "行输入的收料单号和行号与第" + j.ToString() + "行收料单号和行号重复，请重新输入！");
                            return;
                        }
                    }
                    object receipt = DTable.Rows[i]["收料单号"].ToString();
                    object row = Convert.ToInt32(DTable.Rows[i]["行号"]);
                    // The receipt line must exist in 仓储库存_采购记录.
                    if (Select("select  单据编号  from    仓储库存_采购记录 where  单据编号=@p0 and  单据行号=@p1", receipt, row).Rows.Count < 1)
                    {
                        DTable.Rows[i]["行号"] = DBNull.Value;
                        i++;
                        JSUtil.Alert(this, "第" + i.ToString() + "行输入的收料单号不存在，请重新输入！");
                        return;
                    }

                    // A receipt line whose business-6101 adjustment row has 检验维修='Y' is refused.
                    DataTable DTCheck = Select("select coalesce(检验维修,'')  from 仓储库存_调整子表 where 业务编号='6101' and 单据编号=@p0 and  行号=@p1", receipt, row);
                    if (DTCheck.Rows.Count > 0 && DTCheck.Rows[0][0].ToString() == "Y")
                    {
                        DTable.Rows[i]["行号"] = DBNull.Value;
                        i++;
                        JSUtil.Alert(this, "第" + i.ToString() + "行收料单已转IQC作业！");
                        return;
                    }

                    // 在检量 is 到货数量 - 退货数量 - 验收数量 of the receipt line, each null counted as 0.
                    strSQL = "select  仓储库存_采购记录.供应商,仓储库存_采购记录.物料编号,仓储库存_采购记录.采购单位,仓储库存_采购记录.仓库编号,仓储库存_采购记录.库存,仓储库存_采购记录.采购库存比,仓储库存_采购记录.发票号码,基础信息_供应商档案.供应商名称,仓储库存_采购记录.货币名称,仓储库存_采购记录.到货日期,coalesce(仓储库存_表变数量.到货数量,0)-coalesce(仓储库存_表变数量.退货数量,0)-coalesce(仓储库存_表变数量.验收数量,0) as  在检量 from   仓储库存_采购记录 left outer join 基础信息_供应商档案 on (仓储库存_采购记录.供应商=基础信息_供应商档案.供应商编号)   left outer join 仓储库存_表变数量  on (仓储库存_采购记录.单据编号=仓储库存_表变数量.单据编号 and  仓储库存_采购记录.单据行号=仓储库存_表变数量.单据行号 and   仓储库存_表变数量.数据表名='仓储库存_采购记录' ) where    仓储库存_采购记录.单据编号=@p0 and  仓储库存_采购记录.单据行号=@p1";

                    DataTable DataTableTemp = Select(strSQL, receipt, row);

                    // n counts the rows that have a receipt number, including the one being
                    // checked.
                    int n = 0;
                    for (int j = 0; j < DTable.Rows.Count; j++)
                    {
                        if (DTable.Rows[j]["收料单号"].ToString() != "") n++;
                    }
                    //如果不是第一单
                    if (ViewState["provider"] != null && n > 1 && ViewState["provider"].ToString() != DataTableTemp.Rows[0]["供应商"].ToString())
                    {
                        DTable.Rows[i]["收料单号"] = "";
                        DTable.Rows[i]["行号"] = DBNull.Value;
                        i++;
                        JSUtil.Alert(this, "    第" + i.ToString() + "行输入的收料单号中的供应商与别的收料单号中的供应商不同,\n有应付帐款系统，同一收料单必须是相同的供应商，币别，税别及发票!");
                        return;
                    }
                    // The supplier is written into the top frame as "code.name", escaped by JsText
                    // for the single-quoted script string.
                    JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_top\"].comeinuntread_main_topEdit.txtManufacturer.value='" + JsText(DataTableTemp.Rows[0]["供应商"].ToString() + "." + DataTableTemp.Rows[0]["供应商名称"].ToString()) + "'");

                    ViewState["provider"] = DataTableTemp.Rows[0]["供应商"].ToString();

                    DTable.Rows[i]["收料日期"] = DataTableTemp.Rows[0]["到货日期"];
                    DTable.Rows[i]["物料编号"] = DataTableTemp.Rows[0]["物料编号"];
                    DTable.Rows[i]["单位"] = DataTableTemp.Rows[0]["采购单位"];
                    DTable.Rows[i]["仓库编号"] = DataTableTemp.Rows[0]["仓库编号"];
                    // The note's own returned quantity is added back: 4 left on the receipt line
                    // plus 6 this note returned gives 10, the most 退料数量 may be.
                    DTable.Rows[i]["在检量"] = Convert.ToDouble(DataTableTemp.Rows[0]["在检量"]) + OwnQuantity(receipt, row);

                }
                //对原因码第9列的处理
                if ("Name" + i.ToString() + "Row9" == strLocation)
                {
                    // A non-empty reason code must exist in 基础信息_原因码表; an unknown one is cleared.
                    if (DTable.Rows[i]["原因码"].ToString() != "")
                    {
                        if (Select("select  top 1 原因码 from  基础信息_原因码表 where 原因码=@p0", DTable.Rows[i]["原因码"].ToString()).Rows.Count < 1)
                        {
                            JSUtil.Alert(this, "你输入的原因码错误，请重新输入！");
                            DTable.Rows[i]["原因码"] = "";
                        }
                    }
                }

            }
        }



        private void DataGridPro_TOtable()
        {
            // Without a stored table there is nothing to copy the posted inputs into.
            if (ViewState["DTable"] == null) return;
            DTable = (DataTable)ViewState["DTable"];

            // Each rendered row reads its inputs by name. Form keys are matched
            // case-insensitively, so "name0row2" finds the "Name0Row2" input.
            for (int i = 0; i < DataGridPro1.theDataGrid.Items.Count; i++)
            {
                DTable.Rows[i]["收料单号"] = Request.Form["Name" + i.ToString() + "Row1"];
                DTable.Rows[i]["原因码"] = Request.Form["Name" + i.ToString() + "Row9"];

                // An empty 行号 becomes DBNull; one that does not parse raises an alert and keeps
                // the old value.
                if (Request.Form["name" + i.ToString() + "row2"] != "")
                {
                    try
                    {
                        DTable.Rows[i]["行号"] = Convert.ToInt16(Request.Form["name" + i.ToString() + "row2"].ToString());
                    }
                    catch
                    {
                        JSUtil.Alert(this, "你输入的第" + Convert.ToString(i + 1) + "行行号类型出错，请重新输入！");
                    }
                }
                else
                {
                    DTable.Rows[i]["行号"] = DBNull.Value;
                }


                //如果需要处理收料单号
                if (Request["HiddenCommonLocation"] != null)
                    if (Request["HiddenCommonLocation"].ToString() == "Name" + i.ToString() + "Row1" || Request["HiddenCommonLocation"].ToString() == "Name" + i.ToString() + "Row2" || Request["HiddenCommonLocation"].ToString() == "Name" + i.ToString() + "Row9")
                    {
                        // The triggering cell is checked when its row is reached, after that row's
                        // receipt and 行号 are read and before its 退料数量.
                        DataGridPro_NumberToValue(Request["HiddenCommonLocation"].ToString());
                    }

                if (Request.Form["name" + i.ToString() + "row8"] != "")
                {
                    try
                    {
                        DTable.Rows[i]["退料数量"] = Convert.ToSingle(Request.Form["name" + i.ToString() + "row8"].ToString());
                        // For a row with a receipt, a 退料数量 above 在检量 is refused and cleared; a
                        // value that does not parse is cleared with an alert.
                        if (DTable.Rows[i]["收料单号"].ToString() != "" && (double)DTable.Rows[i]["退料数量"] > (double)DTable.Rows[i]["在检量"])
                        {
                            JSUtil.Alert(this, "第" + Convert.ToString(i + 1) + "行退料数量不能大于在检量，请重新输入！");
                            DTable.Rows[i]["退料数量"] = DBNull.Value;
                        }
                    }
                    catch
                    {
                        JSUtil.Alert(this, "你输入的第" + Convert.ToString(i + 1) + "行退料数量类型出错，请重新输入！");
                        DTable.Rows[i]["退料数量"] = System.DBNull.Value;
                    }
                }
                else
                {
                    DTable.Rows[i]["退料数量"] = DBNull.Value;
                }

            }


        }


        /// <summary>
        /// Builds the empty table shape first, then adds one row per stored line, and records the
        /// old quantities for OwnQuantity and for the save.
        /// </summary>
        private void DataGridPro_Init(string strNumber)
        {
            string strSQL;

            strShowFileds[0] = "仓储库存_业务子表.采购订单行号 as 序号";//应该是1,2,3..但是筛选之后是该单据中的行号10,15,18......
            strShowFileds[1] = "仓储库存_业务子表.采购订单号 as 收料单号";
            strShowFileds[2] = "仓储库存_业务子表.采购订单行号 as  行号";
            strShowFileds[3] = "仓储库存_采购记录.到货日期  as   收料日期";
            strShowFileds[4] = "仓储库存_业务子表.物料编号";
            strShowFileds[5] = "仓储库存_业务子表.库存单位 as 单位";
            strShowFileds[6] = "仓储库存_业务子表.调入仓库 as  仓库编号";
            strShowFileds[7] = "coalesce(仓储库存_表变数量.到货数量,0)-coalesce(仓储库存_表变数量.退货数量,0)-coalesce(仓储库存_表变数量.验收数量,0)  as  在检量";
            strShowFileds[8] = "仓储库存_业务子表.采购数量  as  退料数量";
            strShowFileds[9] = "仓储库存_业务子表.原因码";

            // "top 0" over the three tables returns no rows, only the columns under the aliases
            // that the grid's DataFields expect.
            strSQL = "select top 0  " + strShowFileds[0];
            for (int i = 1; i <= strShowFileds.GetUpperBound(0); i++)
            {
                strSQL = strSQL + "," + strShowFileds[i];
            }
            strSQL = strSQL + "  from  仓储库存_业务子表,仓储库存_采购记录,仓储库存_表变数量";

            DBZenberia h = new DBZenberia();
            h.ExecuteSelectCommand(strSQL, "仓储库存_业务子表");
            DTable = h.theDataSet.Tables["仓储库存_业务子表"];

            // The note's lines, as comeinuntread_main_downShow lists them. 在检量 gets back this note's
            // own quantity, which the stored 退货数量 already holds.
            strSQL = "select  仓储库存_业务子表.采购订单号,仓储库存_业务子表.采购订单行号,仓储库存_采购记录.到货日期,仓储库存_业务子表.物料编号,"
                + "仓储库存_业务子表.库存单位,仓储库存_业务子表.调入仓库,coalesce(仓储库存_表变数量.到货数量,0)-coalesce(仓储库存_表变数量.退货数量,0)-coalesce(仓储库存_表变数量.验收数量,0) as 在检量,"
                + "仓储库存_业务子表.采购数量,仓储库存_业务子表.原因码,仓储库存_采购记录.供应商  from 仓储库存_采购记录"
                + "  left outer join 仓储库存_表变数量 on (仓储库存_采购记录.单据编号=仓储库存_表变数量.单据编号 "
                + "   and  仓储库存_采购记录.单据行号=仓储库存_表变数量.单据行号"
                + "  and 仓储库存_表变数量.数据表名='仓储库存_采购记录'),"
                + "仓储库存_业务子表 where 仓储库存_业务子表.业务编号='6102'"
                + " and  仓储库存_业务子表.采购订单号=仓储库存_采购记录.单据编号 "
                + " and  仓储库存_业务子表.采购订单行号=仓储库存_采购记录.单据行号 and 仓储库存_业务子表.单据编号=@p0 order by 仓储库存_业务子表.行号";
            // The stored lines come in 行号 order, so the grid keeps the note's line order.
            DataTable DT = Select(strSQL, strNumber);
            // DTOld keeps receipt, row and 退料数量 of each loaded line; OwnQuantity reads it from
            // ViewState["OldLines"].
            DataTable DTOld = new DataTable();
            DTOld.Columns.Add("收料单号");
            DTOld.Columns.Add("行号");
            DTOld.Columns.Add("退料数量", typeof(double));
            for (int i = 0; i < DT.Rows.Count; i++)
            {
                DataRow dr = DTable.NewRow();
                dr["收料单号"] = DT.Rows[i]["采购订单号"];
                dr["行号"] = DT.Rows[i]["采购订单行号"];
                dr["收料日期"] = DT.Rows[i]["到货日期"];
                dr["物料编号"] = DT.Rows[i]["物料编号"];
                dr["单位"] = DT.Rows[i]["库存单位"];
                dr["仓库编号"] = DT.Rows[i]["调入仓库"];
                // With 4 left on the receipt line and 6 returned by this line, 在检量 shows 10.
                dr["在检量"] = Convert.ToDouble(DT.Rows[i]["在检量"]) + Convert.ToDouble(DT.Rows[i]["采购数量"]);
                dr["退料数量"] = DT.Rows[i]["采购数量"];
                dr["原因码"] = DT.Rows[i]["原因码"];
                DTable.Rows.Add(dr);
                DTOld.Rows.Add(new object[] { DT.Rows[i]["采购订单号"], DT.Rows[i]["采购订单行号"], DT.Rows[i]["采购数量"] });
                // The supplier of the last loaded line is kept for the supplier check on new rows.
                ViewState["provider"] = DT.Rows[i]["供应商"].ToString();
            }
            ViewState["OldLines"] = DTOld;

            // One empty row follows the note's lines for a new one.
            DTable.Rows.Add(DTable.NewRow());
            ShowDataGrid(DTable);
            // DTable is kept in ViewState so later postbacks can copy their posted inputs into it.
            ViewState["DTable"] = DTable;
        }
        private void ShowDataGrid(DataTable DT)
        {
            // Column 0 (序号) is overwritten with positions 1..n each time the grid is bound.
            for (int i = 1; i <= DT.Rows.Count; i++)
            {
                DT.Rows[i - 1][0] = i;
            }
            DataGridPro1.DataSource = DT;
            DataGridPro1.DataBind();
        }
        /// <summary>
        /// Binds DTable and replaces cells 1, 2, 8 and 9 with input elements named Name{i}Row{j};
        /// those names are what DataGridPro_TOtable reads and what the client handlers post back.
        /// Cell 0 gets the same kind of name as its id, which DataGridPro_DelRow matches. Cell
        /// values are HTML-encoded.
        /// </summary>
        private void DataGridPro_Text()
        {
            ShowDataGrid(DTable);
            String thisID = "";

            for (int i = 0; i < DataGridPro1.theDataGrid.Items.Count; i++)
            {
                for (int j = 0; j < DataGridPro1.theDataGrid.Columns.Count; j++)
                {

                    thisID = "Name" + i.ToString() + "Row" + j.ToString();

                    if (j == 0)
                    {
                        DataGridPro1.theDataGrid.Items[i].Cells[0].Attributes.Add("onclick", "Color_OnClick(this)");
                        DataGridPro1.theDataGrid.Items[i].Cells[0].Attributes.Add("onblur", "Color_Onblur(this)");
                        DataGridPro1.theDataGrid.Items[i].Cells[0].Attributes.Add("id", thisID);
                        DataGridPro1.theDataGrid.Items[i].Cells[0].Style.Add("TEXT-ALIGN", "center");
                    }
                    // Read as j == 0 || (j > 2 && j < 8): 序号 and the looked-up columns 3 to 7 are
                    // shown light blue.
                    if (j == 0 || j > 2 && j < 8) DataGridPro1.theDataGrid.Items[i].Cells[j].BackColor = System.Drawing.Color.LightBlue;

                    if (j == 1)
                    {
                        DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\"{1}\"  type=\"text\" title=\"双击选择\"  onchange=\"return DataGridPro_onchange('{2}')\"   OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"   OnFocus=\"return  DataGridPro_OnFocus('{4}')\">", thisID, Server.HtmlEncode(DTable.Rows[i][j].ToString()), thisID, thisID, thisID);
                    }
                    if (j == 2)
                    {
                        DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px;TEXT-ALIGN: center\"  value=\"{1}\" onchange=\"return DataGridPro_onchange('{2}')\"  type=\"text\">", thisID, Server.HtmlEncode(DTable.Rows[i][j].ToString()), thisID);
                    }
                    if (j == 8)
                    {
                        DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\" value=\"{1}\"  type=\"text\" onchange=\"return DataGridPro_onchange('{2}')\"  >", thisID, Server.HtmlEncode(DTable.Rows[i][j].ToString()), thisID);
                    }
                    if (j == 9)
                    {
                        DataGridPro1.theDataGrid.Items[i].Cells[j].Text = string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\" value=\"{1}\"  type=\"text\"   onchange=\"return DataGridPro_onchange('{2}')\"  title=\"双击选择\" OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"  OnFocus=\"return  DataGridPro_OnFocus('{4}')\">", thisID, Server.HtmlEncode(DTable.Rows[i][j].ToString()), thisID, thisID, thisID);
                    }
                }
            }
        }
        /// <summary>
        /// Returns true to stop the save. That happens when a row with a receipt lacks 行号 or 退料数量,
        /// or when no row has a receipt at all; rows without a receipt are skipped.
        /// </summary>
        private bool IFDataFull()
        {
            bool bFull = true;

            for (int i = 0; i < DTable.Rows.Count; i++)
            {
                if (DTable.Rows[i]["收料单号"].ToString() != "")
                {
                    bFull = false;
                    if (DTable.Rows[i]["行号"].ToString() == "")
                    {
                        i++;
                        JSUtil.Alert(this, "第" + i.ToString() + "行的行号不能为空，请输入！");
                        return true;
                    }
                    if (DTable.Rows[i]["退料数量"].ToString() == "")
                    {
                        i++;
                        JSUtil.Alert(this, "第" + i.ToString() + "行退料数量不能为空，请输入！");
                        return true;
                    }
                }
            }
            if (bFull)
            {
                JSUtil.Alert(this, "明细列表不能为空，请输入！");
            }
            return bFull;
        }
        /// <summary>
        /// Takes the note's stored lines back out of their receipt lines' 退货数量, writes the header
        /// (date, supplier), replaces the lines with the grid's, and adds their quantities to
        /// 退货数量 as comeinuntread_main_downAdd does. No transaction, as in the add page.
        /// </summary>
        private int EditSave()
        {
            if (IFDataFull()) return -1;

            string[] strstock = new string[2];
            SqlCommand sqlcmd = new SqlCommand();
            sqlcmd.Connection = sqlConnection1;
            SqlDataReader SD;
            string[] strMatter = (string[])Session["strMatter"];

            // The stored lines are read before the transaction starts, while the connection is
            // still closed.
            DataTable DTOld = Select("select 采购订单号,采购订单行号,采购数量 from 仓储库存_业务子表 where 业务编号='6102' and 单据编号=@p0", strMatter[1]);
            sqlConnection1.Open();
            SqlTransaction sqlTransaction=sqlConnection1.BeginTransaction();
            sqlcmd.Transaction=sqlTransaction;
            try
            {
                // Each old line's quantity is taken back out of its receipt line's 退货数量 before the
                // lines are replaced.
                for (int i = 0; i < DTOld.Rows.Count; i++)
                {
                    SetParameters(sqlcmd, "update 仓储库存_表变数量 set  退货数量=coalesce(退货数量,0)-@p0 where 数据表名='仓储库存_采购记录' and  单据编号=@p1 and 单据行号=@p2", Convert.ToDouble(DTOld.Rows[i]["采购数量"]), DTOld.Rows[i]["采购订单号"].ToString(), Convert.ToInt32(DTOld.Rows[i]["采购订单行号"]));
                    sqlcmd.ExecuteNonQuery();
                }
                // The header gets the date and supplier from strMatter, with the current time and
                // uid as modifier.
                SetParameters(sqlcmd, "update 仓储库存_业务主表 set 单据日期=@p0,业务单位=@p1,修改日期=@p2,修改人=@p3 where 业务编号='6102' and 单据编号=@p4", strMatter[2], strMatter[3], DateTime.Now.ToString(), Session["uid"].ToString(), strMatter[1]);
                sqlcmd.ExecuteNonQuery();
                // All old lines of the note are deleted; the grid's rows are inserted below in
                // their place.
                SetParameters(sqlcmd, "delete from 仓储库存_业务子表 where 业务编号='6102' and 单据编号=@p0", strMatter[1]);
                sqlcmd.ExecuteNonQuery();
            }
            catch (System.Exception f)
            {
                sqlTransaction.Rollback();
                sqlConnection1.Close();
                JSUtil.Alert(this, "修改仓储库存_业务主表记录出错，出错原因为：" + f.Message.ToString());
                return -1;
            }

            // New lines are numbered 1, 2, 3 over filled rows only, so empty grid rows leave no
            // gaps.
            int iRestrictions = 1;
            for (int i = 0; i < DTable.Rows.Count; i++)
            {
                if (DTable.Rows[i]["收料单号"].ToString() != "")
                {
                    object receipt = DTable.Rows[i]["收料单号"].ToString();
                    object row = Convert.ToInt32(DTable.Rows[i]["行号"]);
                    // The unit and ratio come from the 业务子表 line matching the receipt number and
                    // row, with the ratio defaulting to 1. When none is found, the unit stays ""
                    // and the ratio is forced to 1 below.
                    SetParameters(sqlcmd, "Select 库存单位,coalesce(采购库存比,1) from 仓储库存_业务子表 where  单据编号=@p0 and  行号=@p1", receipt, row);
                    SD = sqlcmd.ExecuteReader();
                    strstock[0] = "";
                    if (SD.Read())
                    {
                        strstock[0] = SD[0].ToString();
                        strstock[1] = SD[1].ToString();
                    }
                    SD.Close();
                    // The ratio applies only when the row's unit is the receipt line's stock unit.
                    if (strstock[0].Trim() != DTable.Rows[i]["单位"].ToString().Trim())
                    {
                        strstock[1] = "1";
                    }
                    // With ratio 12, a matching unit and 退料数量 2, 数量 is stored as 24 and 采购数量 as 2.
                    double dQuantity = Convert.ToDouble(DTable.Rows[i]["退料数量"]);
                    try
                    {
                        SetParameters(sqlcmd, "insert into 仓储库存_业务子表(业务编号,单据编号,行号,采购订单号,采购订单行号,物料编号,库存单位,调入仓库,数量,采购数量,组号,数据类型,影响成本,采购库存比,是否检验, 原因码)values ('6102',@p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7,@p8,'61','R','N',@p9,'',@p10)",
                            strMatter[1], iRestrictions, receipt, row, DTable.Rows[i]["物料编号"].ToString(), DTable.Rows[i]["单位"].ToString(), DTable.Rows[i]["仓库编号"].ToString(),
                            Convert.ToDouble(strstock[1]) * dQuantity, dQuantity, Convert.ToDouble(strstock[1]), DTable.Rows[i]["原因码"].ToString());
                        sqlcmd.ExecuteNonQuery();
                        // The new quantity is added to the receipt line's 退货数量, mirroring the
                        // subtraction of the old lines above.
                        SetParameters(sqlcmd, "update 仓储库存_表变数量 set  退货数量=coalesce(退货数量,0)+@p0 where 数据表名='仓储库存_采购记录' and  单据编号=@p1 and 单据行号=@p2", dQuantity, receipt, row);
                        sqlcmd.ExecuteNonQuery();
                    }
                    catch (System.Exception f)
                    {
                        JSUtil.Alert(this, "插入仓储库存_业务子表记录出错，出错原因为：" + f.Message.ToString());
                        sqlTransaction.Rollback();
                        sqlConnection1.Close();
                        return -1;
                    }
                    iRestrictions = iRestrictions + 1;
                }
            }
            // Old-line reversal, header update, deletion and inserts are committed together; any
            // failure above rolls all of them back.
            sqlTransaction.Commit();
            sqlConnection1.Close();
            return 0;
        }

        private static string JsText(string strValue)
        {
            // Escapes text for a single-quoted string inside a script block: "A'B" becomes "A\'B",
            // and < and > become \x3c and \x3e so the text cannot close the script tag.
            return strValue.Replace("\\","\\\\").Replace("'","\\'").Replace("\"","\\\"").Replace("\r","\\r").Replace("\n","\\n").Replace("<","\\x3c").Replace(">","\\x3e");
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
            this.Load += new System.EventHandler(this.Page_Load);
            this.Init += new System.EventHandler(this.comeinuntread_main_downEdit_Init);
            this.PreRender += new System.EventHandler(this.comeinuntread_main_downEdit_PreRender);

        }
        #endregion

        private void comeinuntread_main_downEdit_Init(object sender, System.EventArgs e)
        {
            // 在此处放置用户代码以初始化页面
            this.DataGridPro1.bAllowSelection = false;

            this.DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;

            this.DataGridPro1.PageSize = 10000;

            // One width for each of the ten columns defined below.
            this.DataGridPro1.szColumnsWidth = "32,80,40,80,70,70,70,70,60,60";
            strShowFileds = new string[10];
            strShowFileds[0] = "序号";
            strShowFileds[1] = "收料单号";
            strShowFileds[2] = "行号";
            strShowFileds[3] = "收料日期";
            strShowFileds[4] = "物料编号";
            strShowFileds[5] = "单位";
            strShowFileds[6] = "仓库编号";
            strShowFileds[7] = "在检量";
            strShowFileds[8] = "退料数量";
            strShowFileds[9] = "原因码";

            for (int i = 0; i <= strShowFileds.GetUpperBound(0); i++)
            {
                BoundColumn NumberBoundColumn = new BoundColumn();
                NumberBoundColumn.HeaderText = strShowFileds[i];
                NumberBoundColumn.DataField = strShowFileds[i];
                // Headers of 序号, 收料单号, 行号 and 退料数量 get the MustFillItem style.
                if (i == 0 || i == 1 || i == 2 || i == 8)
                {
                    NumberBoundColumn.HeaderStyle.CssClass = "MustFillItem";
                }
                DataGridPro1.theDataGrid.Columns.Add(NumberBoundColumn);
            }
        }

        private void comeinuntread_main_downEdit_PreRender(object sender, System.EventArgs e)
        {
            // Both hidden fields are registered again with their posted values, so the client
            // script finds them on every render.
            RegisterHiddenField("HiddenCommonLocation", Request["HiddenCommonLocation"]);
            RegisterHiddenField("HiddenCommon", Request["HiddenCommon"]);
        }
}
}
