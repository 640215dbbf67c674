/*
 * Runs the detail-grid frame for entering a new purchase receipt: an editable grid of lines, each
 * tied to a purchase order number and order line, kept as a DataTable in view state between
 * postbacks. Each postback first copies the posted text inputs into that table
 * (DataGridPro_TOtable), which looks up the order line and fills the read-only columns
 * (DataGridPro_NumberToValue), then redraws the grid as HTML inputs (DataGridPro_Text). A chooser
 * dialog is opened for a cell, and its result, left in Session["thingNumber"], is written back
 * into that cell on a later request. Session["Event"] carries commands to delete a row, add a row
 * or save. AddSave writes the header, the lines and the quantity-tracking rows in one transaction,
 * then points the other frames at the saved document.
 */
namespace brametra.inventory.Purchase
{
    using brametra.CustomControl;
    using System;
    using System.Configuration;
    using System.Data;
    using System.Drawing;
    using System.Data.SqlClient;
    using System.Web.UI;
    using System.Web.UI.WebControls;

    /// <summary>
    /// purchasecomein_main_downAdd 的摘要说明。
    /// </summary>
    public class purchasecomein_main_downAdd : System.Web.UI.Page
    {
        /// <summary>
        /// Used only by AddSave, which opens it, runs every save statement in one transaction on
        /// it, and closes it on each exit path.
        /// </summary>
        protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
        protected brametra.CustomControl.DataGridPro DataGridPro1;
        /// <summary>
        /// Filled in the Init handler, first with grid column names and then partly rewritten as
        /// SELECT aliases for DataGridPro_Init.
        /// </summary>
        protected string[] strShowFileds;
        /// <summary>
        /// The working grid table; each method reloads it from ViewState["DTable"] and edits that
        /// same object, so those edits are what view state saves at the end of the request.
        /// </summary>
        protected DataTable DTable;

        private void Page_Load(object sender, System.EventArgs e)
        {
            // Every request, postbacks included, stops here when there is no user id in the
            // session.
            if (Session["uid"]== null || Session["uid"].ToString()=="")//检查用户是否已经登录
			{
				Response.Redirect(Request.ApplicationPath +  "/PleaseLogin.aspx"); 
				Response.End();		//如果没有登录则结束执行代码		
				return;
			}
            UIUtil.ResetDataGridColumnWidth(DataGridPro1, 96);

            if (!this.IsPostBack)
            {
                
                // First request: build the empty five-row table and render it.
                DataGridPro_Init();
                DataGridPro_Text();
                // Drops any chooser result left in the session so it is not applied to this fresh
                // grid.
                Session["thingNumber"] = null;
                
            }
            else
            {
                // When a chooser result is waiting (both the session value and the remembered cell
                // are set), the posted inputs are not copied in this round; the result is written
                // straight into the view-state table below.
                if (Session["thingNumber"] == null || this.ViewState["KindCommon"] == null)
                {
                    DataGridPro_TOtable();
                    DataGridPro_Text();
                }
               
            }

            #region 共用窗口信息返回
            if (this.ViewState["KindCommon"] != null && Session["thingNumber"] != null)
            {
                // The remembered value is a cell name such as "Name3Row1"; its last four
                // characters pick the column, "Row1" for the order number or "Row8" for 原因码. It
                // was taken from HiddenCommon only when longer than four characters, so the
                // Substring has room.
                switch (this.ViewState["KindCommon"].ToString().Substring(
                    this.ViewState["KindCommon"].ToString().Length - 4, 4))
                {
                    case "Row1":
                        // Writes the chosen value into the cell, then clears both markers so the
                        // same result is not applied again on the next postback.
                        DataGridPro_InsertNumber(this.ViewState["KindCommon"].ToString(), Session["thingNumber"].ToString());
                        Session["thingNumber"] = null;
                        this.ViewState["KindCommon"] =  null;
                        break;
                    case "Row8":
                        DataGridPro_InsertNumber(this.ViewState["KindCommon"].ToString(), Session["thingNumber"].ToString());
                        Session["thingNumber"] = null;
                        this.ViewState["KindCommon"] = null;
                        break;
                }
            }
            else if(Request["HiddenCommon"]!=null && Request["HiddenCommon"].Length>4)
            {
                // A double-click asked for a chooser: open the matching dialog and remember which
                // cell asked, so the result can be placed once both markers are present on a later
                // request.
                switch (Request["HiddenCommon"].Substring(Request["HiddenCommon"].Length - 4, 4))
                {
                    case "Row1":
                        JSUtil.OpenDialog(this, "stockNumber_choose_dialog.aspx", 560, 500,"purchasecomein_main_downAdd");
                        this.ViewState["KindCommon"] = (string)Request["HiddenCommon"];
                        break;
                    case "Row8":
                        JSUtil.OpenDialog(this, "cause_choose.aspx", 240, 500,"purchasecomein_main_downAdd");
                        this.ViewState["KindCommon"] = (string)Request["HiddenCommon"];
                        break;
                }

            }
            #endregion 共用窗口信息返回

            // A missing event is treated as an empty string, so no case matches.
            switch (Session["Event"]== null ?"":Session["Event"].ToString())
            {
                case "DelRow":
                    // HiddenCommonLocation names the clicked 序号 cell, e.g. "Name2Row0" for the
                    // third row.
                    DataGridPro_DelRow(Request["HiddenCommonLocation"]); 			//删除行，HiddenCommonLocation是所在的位置
                    DataGridPro_Text();
                    Session["Event"] =  null;
                    break;
                case "AddRow":
                    // DTable here is the view-state table loaded earlier in this request by
                    // DataGridPro_TOtable or DataGridPro_InsertNumber; ShowDataGrid gives the new
                    // row its 序号.
                    DTable.Rows.Add(DTable.NewRow());
                    ShowDataGrid(DTable);
                    DataGridPro_Text();
                    Session["Event"] = null;
                    break;
                case "AddSave":
                    // The event is cleared before saving so a failed save does not run again on
                    // the next postback.
                    Session["Event"]=  null;
                    // AddSave returns -1 when validation fails or a statement fails and the
                    // transaction is rolled back; the top frame's form is then submitted with the
                    // AddSaveMiss event.
                    if (AddSave() == -1)
                    {
                        Session["Event"] = "AddSaveMiss";
                        JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].purchasecomein_top");
                    }
                    else
                    {
                        // On success the other frames are sent to the saved document: the left
                        // frame is resubmitted, and the top and bottom frames load the Show pages
                        // for the document number at index 1 of Session["strMatter"].
                        Session["Event"] = "ShowAll";
                        Session["EventArg"] = "Yes{************}";
                        JSUtil.ExecuteBlock(this, "parent.frames[\"frame_left\"].purchasecomein_left.submit();\n "
                        +"parent.frames[\"frame_main_top\"].location=\"purchasecomein_main_topShow.aspx?strNumber=" + Server.UrlEncode(((string[])Session["strMatter"])[1]) + "\"");
                        JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].location="
                        +"\"purchasecomein_main_downShow.aspx?strNumber=" + Server.UrlEncode(((string[])Session["strMatter"])[1]) + "\"");
                    }

                    break;
            }
            // PreRender registers the hidden fields again with the posted values; this script
            // blanks them so a stale cell name or command is not sent again.
            JSUtil.ExecuteBlock(this, "document.all.HiddenCommon.value=\"\";\n document.all.HiddenCommonLocation.value=\"\";");
        }




        private void DataGridPro_DelRow(string strLocation)
        {
            // Row deletion leaves at least one row; with fewer than two rows nothing is removed.
            DTable = (DataTable)this.ViewState["DTable"];
            if (DTable.Rows.Count < 2)
            {
                return;
            }
            else
            {
                for (int i = 0; i < DTable.Rows.Count; i++)
                {
                    // Rows are matched by their 序号 cell id, which DataGridPro_Text sets to
                    // "Name{row}Row0"; only the first match is removed, and ShowDataGrid then
                    // renumbers 序号 from 1.
                    if ("Name" + i.ToString() + "Row0" == strLocation) //如果相等就删除
                    {
                        DTable.Rows.RemoveAt(i);
                        ShowDataGrid(DTable);
                        break;
                    }
                }
            }
        }

        //把从表单返回的值插入DataTable
        private void DataGridPro_InsertNumber(string strLocation, string strNumber)
        {
            // The order chooser returns "order.line" for the order-number cell, e.g. "PO88.3"
            // gives order "PO88" and 行号 3.
            DTable = (DataTable)this.ViewState["DTable"];
            for (int i = 0; i < DTable.Rows.Count; i++)
            {
                if ("Name" + i.ToString() + "Row1" == strLocation)//判断是否等于
                {
                    DTable.Rows[i]["采购订单号"] = strNumber.Substring(0, strNumber.IndexOf("."));
                
                    // A line part that does not parse as a 16-bit number is ignored, and the
                    // previous 行号 stays.
                    try
                    {
                        DTable.Rows[i]["行号"] = Convert.ToInt16(strNumber.Substring(strNumber.IndexOf(".") + 1, strNumber.Length - strNumber.IndexOf(".") - 1));
                    }
                    catch
                    { }
                    // Looks up and checks the filled order line, which also fills the read-only
                    // columns of the row.
                    DataGridPro_NumberToValue(strLocation);
                }
                if ("Name" + i.ToString() + "Row8" == strLocation)//判断是否等于
                {
                    // The code from the cause chooser is stored without a lookup here;
                    // DataGridPro_NumberToValue checks codes only when it is called for a Row8
                    // cell.
                    DTable.Rows[i]["原因码"] = strNumber; 
                }
                  
               
            }
            // Redraws the grid so the new values appear in the inputs.
            DataGridPro_Text();
        }

       //编号变名称和某些赋值操作和检验
        private void DataGridPro_NumberToValue(string strLocation)
        {
             // DBZenberia runs each lookup, and the result table is read back from its theDataSet
             // by the name passed in.
             DBZenberia DH=new DBZenberia();
            DTable = (DataTable)this.ViewState["DTable"];
            string sqlStr;
            for(int i=0;i<DTable.Rows.Count;i++)
            {
                // Runs for the row whose order-number (Row1) or line (Row2) cell triggered the
                // call.
                if("Name" + i.ToString() + "Row1" == strLocation || "Name" + i.ToString() + "Row2" == strLocation)
                {
                    int j;
                    // Clearing the order number blanks the whole row, 序号 included; ShowDataGrid
                    // fills 序号 again on the next draw.
                    if (DTable.Rows[i]["采购订单号"].ToString() == "")
                    {
                        for (j = 0; j < DTable.Columns.Count; j++)
                        {
                            DTable.Rows[i][j] = DBNull.Value;
                        }
                        return;
                    }
                    // Without a line number the lookup waits until one is entered.
                    if (DTable.Rows[i]["行号"].ToString() == "")
                    {
                        return;
                    }

                    // The same order and line may appear on only one row; on a repeat, the line
                    // number of the edited row is cleared.
                    for (j = 0; j < DTable.Rows.Count; j++)
                    {
                        if (j != i)
                        {
                            if (DTable.Rows[i]["采购订单号"].ToString() == DTable.Rows[j]["采购订单号"].ToString())
                            {
                                if (DTable.Rows[i]["行号"].ToString() == DTable.Rows[j]["行号"].ToString())
                                {
                                    DTable.Rows[i]["行号"] = DBNull.Value;
                                    // Both indexes are raised to 1-based row numbers for the
                                    // message: a clash between indexes 0 and 2 reports rows 1 and
                                    // 3. The method returns right after, so the changed loop
                                    // indexes are not used again.
                                    j++;
                                    i++;
                                    JSUtil.Alert(this, "第" + i.ToString() + "行输入的采购订单号和行号与第" + j.ToString() + "行采购订单号和行号重复，请重新输入！");
                                    return;
                
                                }
                            }
                        }
                    }

                    // First checks that the order number exists at all, so an unknown order and an
                    // unknown line get different messages.
                    sqlStr = "Select top 1 物料编号 from  采购进货_订单子表  where  采购进货_订单子表.采购订单号='" + DTable.Rows[i]["采购订单号"].ToString().Replace("'", "''") + "'";
                    if (DH.ExecuteSelectCommand(sqlStr, "采购进货_订单子表_采购订单号") < 1)
                    {
                        DTable.Rows[i]["采购订单号"] = "";
                        i++;
                        JSUtil.Alert(this, "第" + i.ToString() + "行输入的采购订单号不存在，请重新输入！");
                        return;
                    }
                    // Reads the order line with its supplier name, its line remark, and the
                    // quantity still to receive. That quantity is 数量 minus 到货数量 plus 退货数量 plus
                    // 在检数量, each missing value counted as 0; e.g. 100 ordered, 60 arrived, 5
                    // returned and 10 in inspection leaves 55.
                    sqlStr = string.Format(@"Select   采购进货_订单子表.货币名称,采购进货_订单子表.物料编号,采购进货_订单子表.采购单位,
                        采购进货_订单子表.收料仓库,采购进货_订单子表.数量,采购进货_订单子表.库存,采购进货_订单子表.采购库存比,
                        采购进货_订单子表.供应商,基础信息_供应商档案.供应商名称,
                        coalesce(采购进货_订单子表.数量,0)-coalesce(仓储库存_表变数量.到货数量,0)+coalesce(仓储库存_表变数量.退货数量,0)+coalesce(仓储库存_表变数量.在检数量,0) as 待收数量,
                        采购进货_行备注表.备注

                        from  采购进货_订单子表 left outer join 采购进货_行备注表 on  
                        (采购进货_订单子表.采购订单号=采购进货_行备注表.采购订单号 and  采购进货_订单子表.采购订单行号=采购进货_行备注表.采购订单行号)left outer join 仓储库存_表变数量 on 
                        (采购进货_订单子表.采购订单号=仓储库存_表变数量.单据编号 and   采购进货_订单子表.采购订单行号=仓储库存_表变数量.单据行号 and 仓储库存_表变数量.数据表名='采购进货_订单子表') 
                         left outer join 基础信息_供应商档案  on  
                        采购进货_订单子表.供应商=基础信息_供应商档案.供应商编号

                         where 采购进货_订单子表.采购订单号='{0}' and   采购进货_订单子表.采购订单行号={1}", DTable.Rows[i]["采购订单号"].ToString().Replace("'", "''"), DTable.Rows[i]["行号"].ToString());
                    if (DH.ExecuteSelectCommand(sqlStr, "采购进货_订单子表") < 1)
                    {
                        DTable.Rows[i]["行号"] = DBNull.Value;
                        i++;
                        JSUtil.Alert(this, "第" + i.ToString() + "行输入的行号不存在，请重新输入！");
                        return;
                    }
                    DataTable thedataTable = DH.theDataSet.Tables["采购进货_订单子表"];
                    // k counts the rows that have an order number, this row included, so k > 1
                    // means other lines already exist to compare with.
                    int k = 0;
                    for (j = 0; j < DTable.Rows.Count; j++)
                    {
                        if (DTable.Rows[j]["采购订单号"].ToString() != "")
                        {
                            k++;
                        }
                    }

                    // A receipt holds one supplier and one currency. Once another line is present,
                    // a line whose supplier or currency differs from the ones remembered from the
                    // last accepted lookup is cleared.
                    if (this.ViewState["provider"] != null)
                    {
                        if (k > 1)
                        {
                            if (this.ViewState["provider"].ToString() != thedataTable.Rows[0]["供应商"].ToString())
                            {
                                DTable.Rows[i]["采购订单号"] =  "";
                                DTable.Rows[i]["行号"] = DBNull.Value;
                                i++;
                                JSUtil.Alert(this, "    第" + i.ToString() + "行输入的采购订单号中的供应商与别的采购订单号中的供应商不同,\n有应付帐款系统，同一收料单必须是相同的供应商，币别，税别及发票!");
                                return;

                            }
                        }
                    }

                    if (this.ViewState["strMoney"] != null)
                    {
                        if (k > 1)
                        {
                            if (this.ViewState["strMoney"].ToString() != thedataTable.Rows[0]["货币名称"].ToString())
                            {
                                DTable.Rows[i]["采购订单号"] =  "";
                                DTable.Rows[i]["行号"] = DBNull.Value;
                                i++;
                                JSUtil.Alert(this, "    第" + i.ToString() + "行输入的采购订单号中的货币名称与别的采购订单号中的货币名称不同,\n有应付帐款系统，同一收料单必须是相同的供应商，币别，税别及发票!");
                                return;

                            }
                        }
                    }                    


                    // Shows the supplier as "code.name" in the top frame's txtManufacturer field;
                    // JsEscape keeps quotes or line breaks in the name from ending the script
                    // string.
                    JSUtil.ExecuteBlock(this, "parent.frames[\"" + "frame_main_top"
                        + "\"].purchasecomein_main_topAdd.txtManufacturer.value='"
                        + JsEscape(thedataTable.Rows[0]["供应商"].ToString() + "." + thedataTable.Rows[0]["供应商名称"].ToString()) + "'");
                    // Remembered for the supplier and currency checks on later lines.
                    this.ViewState["provider"] = thedataTable.Rows[0]["供应商"].ToString();
                    this.ViewState["strMoney"] = thedataTable.Rows[0]["货币名称"].ToString();
                    DTable.Rows[i]["物料编号"] = thedataTable.Rows[0]["物料编号"];
                    // 库存单位 takes the order's 采购单位; AddSave later compares it with the material's
                    // purchase unit to pick the conversion ratio.
                    DTable.Rows[i]["库存单位"] = thedataTable.Rows[0]["采购单位"].ToString();
                    DTable.Rows[i]["调入仓库"] = thedataTable.Rows[0]["收料仓库"];
                    DTable.Rows[i]["采购数量"] = thedataTable.Rows[0]["数量"] ;
                    DTable.Rows[i]["待收数量"] =  thedataTable.Rows[0]["待收数量"];
                    DTable.Rows[i]["备注"] =  thedataTable.Rows[0]["备注"].ToString();
                  

                }
                // For a cause-code cell, the typed code is checked against 基础信息_原因码表 and blanked
                // if it is not found.
                if ("Name" + i.ToString() + "Row8" == strLocation)
                {
                    if (DTable.Rows[i]["原因码"].ToString() != "")
                    {
                        sqlStr = "select  top 1 原因码 from  基础信息_原因码表 where 原因码='" + DTable.Rows[i]["原因码"].ToString().Replace("'", "''") + "'";
                        if (DH.ExecuteSelectCommand(sqlStr, "基础信息_原因码表") < 1)
                        {
                            JSUtil.Alert(this, "你输入的原因码错误，请重新输入！");
                            DTable.Rows[i]["原因码"] = "";
                        }
                    }
                }
            }

        }


        //把dataGrid的值转到DataTable
        private void DataGridPro_TOtable()
        {
            // Before the table exists in view state there is nothing to copy into.
            if (this.ViewState["DTable"] == null)
            {
                return;
            }

            DTable = (DataTable)this.ViewState["DTable"];
            // Rows are matched by index to the rendered grid items, whose inputs DataGridPro_Text
            // names Name{row}Row{column}.
            for (int i = 0; i < DataGridPro1.theDataGrid.Items.Count; i++)
            {
                DTable.Rows[i]["采购订单号"] = Request.Form["Name" + i.ToString() + "Row1"];
                DTable.Rows[i]["原因码"] = Request.Form["Name" + i.ToString() + "Row8"];
                // An empty line input clears 行号; a value that does not parse as a 16-bit number
                // keeps the old value and shows an alert.
                if (Request.Form["name" + i.ToString() + "row2"] != "")
                {
                    try
                    {
                        DTable.Rows[i]["行号"] = Convert.ToInt16(Request.Form["name" + i.ToString() + "row2"].ToString());
                    }
                    catch
                    {
                        JSUtil.Alert(this, "第" + Convert.ToString(i + 1) + "行输入的行号类型出错，请重新输入！");
                    }
                }
                else
                {
                    DTable.Rows[i]["行号"] = DBNull.Value;
                }
                // If the changed or double-clicked cell is this row's order, line or cause cell,
                // the lookup runs now, before the quantity is read, so 待收数量 is current for the
                // check below.
                if (Request["HiddenCommonLocation"] != null)
                {
                    if (Request["HiddenCommonLocation"].ToString() == "Name" + i.ToString() + "Row1"
                        || Request["HiddenCommonLocation"].ToString() == "Name" + i.ToString() + "Row2"
                        || Request["HiddenCommonLocation"].ToString() == "Name" + i.ToString() + "Row8")
                    {
                        DataGridPro_NumberToValue(Request["HiddenCommonLocation"].ToString());
                    }
                }

              

              

                // 收料数量 must be a number no larger than 待收数量 when that is known; e.g. with 待收数量 55,
                // entering 60 clears the field and shows an alert. A value that is not a number is
                // cleared too.
                if (Request.Form["name" + i.ToString() + "row9"] != "")
                {
                    try
                    {
                        DTable.Rows[i]["收料数量"] = Convert.ToDouble(Request.Form["name" + i.ToString() + "row9"].ToString());
                        if (DTable.Rows[i]["待收数量"].ToString() != "")
                        {
                            if ((double)DTable.Rows[i]["收料数量"] > (double)DTable.Rows[i]["待收数量"])
                            {
                                DTable.Rows[i]["收料数量"] = DBNull.Value;
                                JSUtil.Alert(this, "第" + Convert.ToString(i + 1) + "行收料数量大于待收料量，请重新输入！");
                            }
                        }
                    }
                    catch
                    {
                        JSUtil.Alert(this, "第" + Convert.ToString(i + 1) + "行输入的数量类型出错，请重新输入！");
                        DTable.Rows[i]["收料数量"] = System.DBNull.Value;
                    }
                }
                else
                {
                        DTable.Rows[i]["收料数量"] = DBNull.Value;
                }
            
            }
        }

        private void DataGridPro_Init()
        {
            // A top-0 select from 仓储库存_业务子表 with the aliased field list yields an empty table
            // whose columns carry the grid's data-field names, in grid order.
            string sqlStr = "select top 0  " + strShowFileds[0];
            for (int i = 1; i <= strShowFileds.GetUpperBound(0); i++)
            {
                sqlStr = sqlStr + "," + strShowFileds[i];
            }
            sqlStr = sqlStr + "  from  仓储库存_业务子表";

            DBZenberia DH=new DBZenberia();
            DH.ExecuteSelectCommand(sqlStr, "仓储库存_业务子表");
            DTable = (DataTable)DH.theDataSet.Tables["仓储库存_业务子表"];

            // Starts with five blank rows.
            for (int j = 0; j < 5; j++)
            {
                DTable.Rows.Add(DTable.NewRow());
            }

            ShowDataGrid(DTable);

            // Stored once here; later requests load this table back and edit it in place.
            this.ViewState["DTable"] = DTable;
        }
        //显示DataGrid
        private void ShowDataGrid(DataTable DT)
        {
            // Column 0 is 序号 and is rewritten on every draw as 1..n, so the numbers stay
            // consecutive after rows are added or removed.
            for (int i = 1; i <= DT.Rows.Count; i++)
            {
                DT.Rows[i - 1][0] = i;
            }

            this.DataGridPro1.DataSource = DT;
            this.DataGridPro1.DataBind();

        }

        /// <summary>
        /// 对datagrid 的属性进行的命令
        /// </summary>
        private void DataGridPro_Text()
        {
            // Binds the grid, then rewrites cells as HTML inputs; DataGridPro_TOtable reads the
            // values back by these input names.
            ShowDataGrid(DTable);
            string strName = "";
            for (int k = 0; k < DataGridPro1.theDataGrid.Items.Count; k++)
            {
                for (int i = 0; i < DataGridPro1.theDataGrid.Columns.Count; i++)
                {
                    // Each cell is named "Name{row}Row{column}", e.g. "Name2Row1" for the third
                    // row's order number; Page_Load, DataGridPro_InsertNumber and
                    // DataGridPro_NumberToValue all match on this pattern.
                    strName = "Name" + k.ToString() + "Row" + i.ToString();

                    // The 序号 cell gets the id used to pick a row for deletion.
                    if (i == 0 )
                    {

                        DataGridPro1.theDataGrid.Items[k].Cells[0].Attributes.Add("onclick", "Color_OnClick(this)");
                        DataGridPro1.theDataGrid.Items[k].Cells[0].Attributes.Add("onblur", "Color_Onblur(this)");
                        DataGridPro1.theDataGrid.Items[k].Cells[0].Attributes.Add("id", strName);
                        DataGridPro1.theDataGrid.Items[k].Cells[0].Style.Add("TEXT-ALIGN", "center");
                    }
                    if (i == 1)
                    {
                        // Order-number input: a change calls back for the lookup, and a
                        // double-click asks for the order-line chooser. The value is HTML-encoded
                        // into the attribute.
                        DataGridPro1.theDataGrid.Items[k].Cells[i].Text = string.Format("<INPUT name=\"{0}\"" 
                            + "    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow; \"" 
                            +"  value=\"{1}\"  title=\"双击选择\"  type=\"text\"   onchange=\"return DataGridPro_onchange('{2}')\"" 
                            +"   OnDblClick=\"return DataGridPro_OnDblClick('{3}')\">", strName, Server.HtmlEncode(DTable.Rows[k][i].ToString()), strName, strName);


                         
                    }
                    // Line-number input, with no chooser.
                    if (i == 2)
                    {
                        DataGridPro1.theDataGrid.Items[k].Cells[i].Text = string.Format("<INPUT name=\"{0}\"" 
                            + " style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; " 
                            + "WIDTH: 100%; HEIGHT: 15px;TEXT-ALIGN: center\" value=\"{1}\"  type=\"text\"" 
                            + "  onchange=\"return DataGridPro_onchange('{2}')\"   >", 
                             strName, Server.HtmlEncode(DTable.Rows[k][i].ToString()), strName);
                    }
                    // Columns filled by the lookup (3 to 7), the remark (10) and 序号 are shown
                    // shaded and get no input.
                    if ((i > 2 && i < 8) || i == 10 || i == 0)
                    {
                        DataGridPro1.theDataGrid.Items[k].Cells[i].BackColor = Color.LightBlue;
                    }
                    // Cause-code input with a chooser, like the order-number cell.
                    if (i == 8)
                    {
                        DataGridPro1.theDataGrid.Items[k].Cells[i].Text = string.Format("<INPUT name=\"{0}\""
                            + " style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px;"
                            + "BACKGROUND-COLOR:lightyellow; \" value=\"{1}\"  type=\"text\"" 
                            + "   onchange=\"return DataGridPro_onchange('{2}')\"  title=\"双击选择\""
                            + " OnDblClick=\"return DataGridPro_OnDblClick('{3}')\"  onfocus=\"return DataGridPro_OnFocus('{4}')\">", 
                            strName, Server.HtmlEncode(DTable.Rows[k][i].ToString()), strName,strName,strName);

                    }
                    // Received-quantity input; it reports on blur instead of on change.
                    if (i == 9)
                    {
                        DataGridPro1.theDataGrid.Items[k].Cells[i].Text = string.Format("<INPUT name=\"{0}\" " 
                            + "style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\" value=\"{1}\"  type=\"text\"" 
                            +"   Onblur=\"return DataGridPro_onchange('{2}')\">", 
                             strName, Server.HtmlEncode(DTable.Rows[k][i].ToString()), strName);
                    }
                    
                    

                }
                

            }

 
        }



        //检查行是否不为空
        private bool IFDataFull()
        {
            // The result means "block the save". It is true when a filled row lacks 行号 or 收料数量, or
            // when no row has an order number. It is false only when at least one filled row
            // exists and every filled row is complete; blank rows are skipped.
            bool returemat = true;

            for (int i = 0; i < DTable.Rows.Count; i++)
            {
                if (DTable.Rows[i]["采购订单号"].ToString() != "")
                {
                    returemat = false;
                    if (DTable.Rows[i]["行号"].ToString() == "")
                    {
                        i++;
                        JSUtil.Alert(this, "第" + i.ToString() + "行的行号不能为空，请输入！");
                        return true;
                    }
                    if (DTable.Rows[i]["收料数量"].ToString() == "")
                    {
                        i++;
                        JSUtil.Alert(this, "第" + i.ToString() + "行数量不能为空，请输入！");
                        return true;
                    }
                  
                }

            }
            if (returemat == true)
            {
                JSUtil.Alert(this, "明细列表不能为空，请输入！");
            }

            return returemat;
        }

        /// <summary>
        /// 保持新添加的记录
        /// </summary>
        private int AddSave()
        {


            // Nothing is written when the grid fails validation.
            if (IFDataFull())
            {
                return -1;
            }
            string[] strAry = new string[2];
            string strMoney="";
            string strRate = "";
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = sqlConnection1;
            string IfCheck = "";
            SqlDataReader sdr;

            // Session["strMatter"] holds the header values: index 0 a numbering prefix, 1 the
            // document number, 2 the document date and 3 the business unit.
            string[] strMatter = (string[])Session["strMatter"];

            sqlConnection1.Open();
            // Every write below runs in this transaction and is committed only at the end.
            SqlTransaction tran = sqlConnection1.BeginTransaction();
            cmd.Transaction = tran;
            // With a prefix, the document-number counter for that prefix is advanced inside the
            // same transaction.
            if (strMatter[0] != "")
            {
                cmd.CommandText = "update 系统数据_单据编号 set  当前编号=当前编号+1 where  组别='6101' and  级数='2' and 前缀=@prefix";
                cmd.Parameters.Clear();
                cmd.Parameters.AddWithValue("@prefix", strMatter[0]);
                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (Exception exp)
                {
                    JSUtil.Alert(this, "修改系统数据_单据编号出错，出错原因为：" + exp.Message.ToString());
                    tran.Rollback();
                    sqlConnection1.Close();
                    return -1;
                }
            }


            // Currency and rate are read from the first filled line only; the single-currency rule
            // in DataGridPro_NumberToValue makes them apply to every line.
            for (int j = 0; j < DTable.Rows.Count; j++)
            {
                if (DTable.Rows[j]["采购订单号"].ToString() != "")
                {
                    // The rate joins on today's date or on the 20991231 row. Ordering by date puts
                    // today's rate first, and coalesce gives 1 when no rate row joins.
                    cmd.CommandText = string.Format(@"select 采购进货_订单子表.货币名称,coalesce(基础信息_日期汇率.卖出汇率,1) 
                        from 采购进货_订单子表  left outer join 基础信息_日期汇率 
                        on (采购进货_订单子表.货币名称=基础信息_日期汇率.外币名称)  
                        and (datepart(year,基础信息_日期汇率.汇率日期)='{0}' and datepart(month,基础信息_日期汇率.汇率日期)='{1}' and datepart(day,基础信息_日期汇率.汇率日期)='{2}' 
                        or  convert(char(8),基础信息_日期汇率.汇率日期,112) ='20991231' )
                         where 采购进货_订单子表.采购订单号=@orderNo and   采购进货_订单子表.采购订单行号={3}  order by 基础信息_日期汇率.汇率日期",
                         DateTime.Now.Year.ToString(), DateTime.Now.Month.ToString(), DateTime.Now.Day.ToString(), DTable.Rows[j]["行号"].ToString());
                    cmd.Parameters.Clear();
                    cmd.Parameters.AddWithValue("@orderNo", DTable.Rows[j]["采购订单号"].ToString());
                    sdr = cmd.ExecuteReader();
                    if (sdr.Read())
                    {
                        strMoney = sdr[0].ToString();
                        strRate = sdr[1].ToString();
                    }
                    sdr.Close();
                    break;
                }
            }


            // The header is inserted with status 'OP', and its creation and modification stamps
            // come from the server clock.
            cmd.CommandText = string.Format("insert into 仓储库存_业务主表(业务编号,单据编号,单据日期,业务单位,状态,有无订单,创建日期,创建人,修改日期,修改人) values " 
                + "('6101',@docNo,@docDate,@unit,'OP','R','{0}',@user,'{1}',@user)",   
                    DateTime.Now.ToString(), DateTime.Now.ToString());
            cmd.Parameters.Clear();
            cmd.Parameters.AddWithValue("@docNo", strMatter[1]);
            cmd.Parameters.AddWithValue("@docDate", strMatter[2]);
            cmd.Parameters.AddWithValue("@unit", strMatter[3]);
            cmd.Parameters.AddWithValue("@user", Session["uid"].ToString());
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch (Exception exp)
            {
                tran.Rollback();
                sqlConnection1.Close();
                JSUtil.Alert(this, "插入仓储库存_业务主表记录出错，出错原因为：" + exp.Message.ToString());
                return -1;
            }
            bool strBatch = false;
            // A 'Y' in 批次更新, in either case, makes the save end with the pr_invAffirmSaved call.
            cmd.CommandText = "Select 批次更新 From  系统数据_业务控制  where 业务编号='6101'";
            cmd.Parameters.Clear();
            sdr = cmd.ExecuteReader();
            if (sdr.Read())
            {
                if (sdr[0].ToString().ToUpper() == "Y")
                {
                    strBatch = true;
                }
            }
            sdr.Close();

              
            int intRow = 1;
            for (int i = 0; i < DTable.Rows.Count; i++)
            {
                if (DTable.Rows[i]["采购订单号"].ToString() !="")
                {
                    cmd.CommandText = "Select 采购单位,coalesce(采购库存比,1) from 物料档案_数量档案 where  物料编号=@material";
                    cmd.Parameters.Clear();
                    cmd.Parameters.AddWithValue("@material", DTable.Rows[i]["物料编号"].ToString());
                    sdr = cmd.ExecuteReader();
                    // Reset so that a material missing from 物料档案_数量档案 compares as an empty unit.
                    strAry[0] = "";
                    if (sdr.Read())
                    {
                        strAry[0] = sdr[0].ToString();//库存单位
                        strAry[1] = sdr[1].ToString();//转换系数
                    }
                    sdr.Close();
                    // The material's 采购库存比 is used only when its 采购单位 matches the unit on the
                    // line; otherwise the ratio is 1.
                    if (strAry[0].Trim() != DTable.Rows[i]["库存单位"].ToString().Trim())
                    {
                        strAry[1] = "1";//转换系数
                    }
                    // Reuses the @material parameter still on the command from the previous query.
                    cmd.CommandText = "select  是否检验  from  质量检验_物料检验 where 物料编号=@material";
                    IfCheck = "";
                    sdr = cmd.ExecuteReader();
                    if (sdr.Read())
                    {
                        IfCheck = sdr[0].ToString();
                    }
                    sdr.Close();
                    // 数量 is the received quantity times the ratio, and 采购数量 is the received
                    // quantity as entered: ratio 12 with 3 received gives 36 and 3.
                    cmd.CommandText = string.Format("insert into 仓储库存_业务子表(业务编号,单据编号,行号,采购订单号" 
                        + ",采购订单行号,物料编号,库存单位,调入仓库,数量,采购数量,组号,"
                        +"数据类型,影响成本,采购库存比,货币名称,是否检验,汇率, 原因码)"
                        +"values ('6101',@docNo,{0},@orderNo,{1},@material,@unit,@warehouse,{2},{3},'{4}','R','N',{5},@money,@check,{6},@cause)",
                        intRow.ToString(), DTable.Rows[i]["行号"].ToString(),
                        Convert.ToString(Convert.ToSingle(strAry[1]) * (double)DTable.Rows[i]["收料数量"]), DTable.Rows[i]["收料数量"].ToString(),
                        "61",  strAry[1], strRate);
                    cmd.Parameters.Clear();
                    cmd.Parameters.AddWithValue("@docNo", strMatter[1]);
                    cmd.Parameters.AddWithValue("@orderNo", DTable.Rows[i]["采购订单号"].ToString());
                    cmd.Parameters.AddWithValue("@material", DTable.Rows[i]["物料编号"].ToString());
                    cmd.Parameters.AddWithValue("@unit", DTable.Rows[i]["库存单位"].ToString());
                    cmd.Parameters.AddWithValue("@warehouse", DTable.Rows[i]["调入仓库"].ToString());
                    cmd.Parameters.AddWithValue("@money", strMoney);
                    cmd.Parameters.AddWithValue("@check", IfCheck);
                    cmd.Parameters.AddWithValue("@cause", DTable.Rows[i]["原因码"].ToString());

                    try
                    {
                        cmd.ExecuteNonQuery();
                    }
                    catch (Exception exp)
                    {
                        JSUtil.Alert(this, "插入仓储库存_业务子表记录出错，出错原因为：" + exp.Message.ToString());
                        tran.Rollback();
                        sqlConnection1.Close();
                        return -1;
                    }
                    // The order line's tracking row in 仓储库存_表变数量 gets the received quantity added
                    // to 到货数量. When no such row exists, one is created with the ordered 数量 and
                    // this quantity.
                    cmd.CommandText=string.Format("select  数据表名 from 仓储库存_表变数量 where   数据表名='采购进货_订单子表'"
                        +"and  单据编号=@orderNo and 单据行号={0}", DTable.Rows[i]["行号"].ToString()); 
                    cmd.Parameters.Clear();
                    cmd.Parameters.AddWithValue("@orderNo", DTable.Rows[i]["采购订单号"].ToString());
                    sdr = cmd.ExecuteReader();
                    if (sdr.Read())
                    {
                        // The reader must be closed before another command runs on this
                        // connection.
                        sdr.Close();
                        cmd.CommandText = string.Format("update 仓储库存_表变数量 set  到货数量=coalesce(到货数量,0)+{0} " 
                            + "where     数据表名='采购进货_订单子表'and  单据编号=@orderNo and 单据行号={1}",  
                            DTable.Rows[i]["收料数量"].ToString(), DTable.Rows[i]["行号"].ToString()); 
                        try
                        {
                            cmd.ExecuteNonQuery();
                        }
                        catch (Exception exp)
                        {
                            JSUtil.Alert(this, "更新仓储库存_表变数量表出错，出错原因为：" + exp.Message.ToString());
                        }
                    }
                    else
                    {
                        sdr.Close();
                        cmd.CommandText = string.Format("insert into 仓储库存_表变数量(数据表名,单据编号,单据行号,数量,到货数量)"
                            +"values('采购进货_订单子表',@orderNo,{0},{1},{2})",
                             DTable.Rows[i]["行号"].ToString(),
                            DTable.Rows[i]["采购数量"].ToString(),  DTable.Rows[i]["收料数量"].ToString());
                        try
                        {
                            cmd.ExecuteNonQuery();
                        }
                        catch (Exception exp)
                        {
                            JSUtil.Alert(this, "插入仓储库存_表变数量记录出错,出错原因为：" + exp.Message.ToString());
                            tran.Rollback();
                            sqlConnection1.Close();
                            return -1;
                        }
                    }
                    // 到货数量 of the receipt line, which inspections and returns count down from
                    cmd.CommandText = "insert into 仓储库存_表变数量(数据表名,单据编号,单据行号,数量,到货数量) values('仓储库存_采购记录',@docNo,@row,@qty,@qty)";
                    cmd.Parameters.Clear();
                    cmd.Parameters.AddWithValue("@docNo", strMatter[1]);
                    cmd.Parameters.AddWithValue("@row", intRow);
                    cmd.Parameters.AddWithValue("@qty", DTable.Rows[i]["收料数量"]);
                    cmd.ExecuteNonQuery();
                    // Only filled rows advance the line counter.
                    intRow++;
                }
 
            }

            if (strBatch == true)//更新主表状态
            {
                // Runs the stored procedure for the saved document inside the transaction.
                cmd.CommandText = "exec pr_invAffirmSaved '6101', @docNo";
                cmd.Parameters.Clear();
                cmd.Parameters.AddWithValue("@docNo", strMatter[1]);
                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (Exception exp)
                {
                    tran.Rollback();
                    sqlConnection1.Close();
                    JSUtil.Alert(this, "修改仓储库存_业务主表记录出错，出错原因为：" + exp.Message.ToString());
                    return -1;
                }
            }

            // Commits only after every line and tracking row is written; the 0 result tells
            // Page_Load to show the saved document.
            tran.Commit();
            sqlConnection1.Close();
            return 0;
        }

        //转换为可放入脚本单引号字符串中的文本
        private static string JsEscape(string s)
        {
            // Backslashes are doubled first so the escapes added after them are not doubled again;
            // e.g. O'Neil becomes O\'Neil. Angle brackets become \x3c and \x3e so the text cannot
            // end a script block.
            return s.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\"", "\\\"")
                .Replace("\r", "\\r").Replace("\n", "\\n").Replace("<", "\\x3c").Replace(">", "\\x3e");
        }

        #region Web 窗体设计器生成的代码
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            // InitializeComponent runs first so the Init handler is wired before base.OnInit
            // raises Init.
            base.OnInit(e);
        }
        
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
            this.Load += new System.EventHandler(this.Page_Load);
            this.Init += new System.EventHandler(this.purchasecomein_main_downAdd_Init);
            this.PreRender += new System.EventHandler(this.purchasecomein_main_downAdd_PreRender);
		}
		#endregion

        #region 变量初始化
        private void purchasecomein_main_downAdd_Init(object sender, System.EventArgs e)
        {
            // Runs on Init, before Page_Load, so strShowFileds and the bound columns exist when
            // DataGridPro_Init builds its query.
            this.DataGridPro1.bAllowSelection = false;  //允许进行选择否
            this.DataGridPro1.Align = DataGridPro.GridAlign.Full;
            this.DataGridPro1.PageSize = 10000;	//每页显示的行数	
            // One width per column, eleven in all, matching the eleven bound columns.
            this.DataGridPro1.szColumnsWidth = "32,80,40,80,70,70,70,70,40,60,100";
            //例如_strColWidth="30,50,100,30，200"表示从左到右的宽度为30,50,100,30,200

            int i = 0;
            BoundColumn bc;
            strShowFileds = new string[11];
            strShowFileds[0] = "序号";
            strShowFileds[1] = "采购订单号";
            strShowFileds[2] = "行号";
            strShowFileds[3] = "物料编号";
            strShowFileds[4] = "库存单位";
            strShowFileds[5] = "仓库编号";
            strShowFileds[6] = "采购数量";
            strShowFileds[7] = "待收数量";
            strShowFileds[8] = "原因码";
            strShowFileds[9] = "收料数量";
            strShowFileds[10] = "备注";
            // Builds one bound column per name, with the header taken from the name.
            for (i = 0; i <= strShowFileds.GetUpperBound(0); i++)
            {
                bc = new BoundColumn();
                bc.HeaderText = strShowFileds[i];
                // Column 5 keeps the header 仓库编号 but binds to 调入仓库, the name the table uses.
                if (i == 5)
                {
                    strShowFileds[5] = "调入仓库";
                }
                // 序号, the order number, the line number and the received quantity are styled as
                // required.
                if (i == 0 || i == 1 || i == 2 || i == 9)
                {
                    bc.HeaderStyle.CssClass = "MustFillItem";
                }
                bc.DataField = strShowFileds[i];
                DataGridPro1.theDataGrid.Columns.Add(bc);
            }
            // After the columns are bound, some names become SELECT aliases, so DataGridPro_Init's
            // query maps columns of 仓储库存_业务子表 onto the names 序号, 行号, 待收数量 and 收料数量.
            strShowFileds[0] = "采购订单行号 as 序号";
            strShowFileds[2] = "采购订单行号 as  行号";
            strShowFileds[7] = "数量 as 待收数量 ";
            strShowFileds[9] = "数量 AS  收料数量";
        }
        #endregion

        private void purchasecomein_main_downAdd_PreRender(object sender, System.EventArgs e)
        {
            // Re-adds the hidden fields with the values just posted, so every rendered page
            // carries them for the client to set.
            RegisterHiddenField("HiddenCommonLocation", Request["HiddenCommonLocation"]); 
            RegisterHiddenField("HiddenCommon", Request["HiddenCommon"]);

        }

    }
}
