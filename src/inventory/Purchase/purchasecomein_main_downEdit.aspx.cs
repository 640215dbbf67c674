/*
 * Edits the detail lines of an existing purchase receipt bill in a grid of hand-built inputs, then
 * rewrites the bill in one database transaction. Page_Load routes each request: a first load reads
 * the bill's lines into a DataTable kept in ViewState, and later postbacks copy the posted inputs
 * back into that table, look up order-line details, open a picker dialog or apply a picked value,
 * and handle the add, delete and save events passed in Session["Event"]. Cells are named
 * "Name{row}Row{column}", and these names travel through the hidden fields HiddenCommon and
 * HiddenCommonLocation and through ViewState["KindCommon"] to say which cell a request is about.
 * ViewState also holds the bill's supplier and currency, which each later order line is compared
 * against. EditSave writes the header, replaces all lines and moves the arrival totals kept in
 * 仓储库存_表变数量.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;

namespace brametra.inventory.Purchase
{
    public class purchasecomein_main_downEdit : System.Web.UI.Page
    {	
		/// <summary>
		/// Built from the BrametraSqlConnectionString app setting; only EditSave opens it, holding
		/// one transaction for the whole save.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

        /// <summary>
        /// The grid whose columns the Init handler adds and whose cells DataGridPro_Text turns into
        /// inputs.
        /// </summary>
        protected brametra.CustomControl.DataGridPro DataGridPro1;        
        /// <summary>
        /// Data field names of the eleven grid columns, filled in the Init handler; column i binds
        /// to strShowFileds[i].
        /// </summary>
        protected string[] strShowFileds=null;
        /// <summary>
        /// Working copy of the bill lines. Handlers reload it from ViewState["DTable"] and change
        /// that object in place, so their edits are what the next postback reads.
        /// </summary>
        protected DataTable DTable;
        /// <summary>
        /// Runs in a fixed order: login check, load or read back the grid, apply a pending picker
        /// result or open a picker, handle Session["Event"], and finally emit script that blanks
        /// the two hidden fields.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            // 在此处放置用户代码以初始化页面
            if (Session["uid"] == null || Session["uid"].ToString() == "")
            {
                // Without a user id in Session nothing below runs; End stops the response after
                // the redirect.
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
                return;
            }
            //重置列宽
            UIUtil.ResetDataGridColumnWidth(DataGridPro1, 96);
            // Only a first load reads from the database, and only when strNumber names the bill;
            // without it DTable stays null.
            if (!this.Page.IsPostBack)
            {
                //第一次进来
                if (Request.QueryString["strNumber"] != null && Request.QueryString["strNumber"] != "")
                {
                    // Loads the bill's lines with their saved supplier and currency, then renders
                    // the inputs.
                    this.DataGridPro_Init(Request.QueryString["strNumber"]);
                    this.DataGridPro_Text();
                }
                // A picker result left in Session by an earlier page would otherwise be applied on
                // this page's first postback, as the branch below needs only it and KindCommon.
                Session["thingNumber"] = null;
            }
            else if (Session["thingNumber"] == null || this.ViewState["KindCommon"] == null)
            {
                // Copies the posted inputs into the table when no picker result is pending. When
                // Session["thingNumber"] and KindCommon are both set this is skipped, so values
                // typed in that same post are not read back.
                this.DataGridPro_TOtable();
                this.DataGridPro_Text();
            }
            if (this.ViewState["KindCommon"] !=null && Session["thingNumber"] !=null)
            {
                // The last four characters of the cell name pick the column, e.g. "Name3Row1"
                // gives "Row1". Both cases write the picked value into that cell and clear both
                // markers so the value is applied once.
                switch (this.ViewState["KindCommon"].ToString().Substring(this.ViewState["KindCommon"].ToString().Length - 4, 4))
                {
                    case "Row1": // 采购订单号
                        this.DataGridPro_InsertNumber(this.ViewState["KindCommon"].ToString(), Session["thingNumber"].ToString());
                        Session["thingNumber"] = null;
                        this.ViewState["KindCommon"] = null;
                        break;
                    case "Row8": //原因码
                        this.DataGridPro_InsertNumber(this.ViewState["KindCommon"].ToString(), Session["thingNumber"].ToString());
                        Session["thingNumber"] = null;
                        this.ViewState["KindCommon"] = null;
                        break;
                }
            }
            else if (Request["HiddenCommon"] != null && Request["HiddenCommon"].Length > 4)
            {
                // HiddenCommon names the cell a picker is wanted for; the length check keeps
                // Substring in range. The cell name is kept in ViewState so that, once
                // Session["thingNumber"] holds the picked value, the branch above knows where to
                // put it.
                switch (Request["HiddenCommon"].Substring(Request["HiddenCommon"].Length - 4, 4))
                {
                    case "Row1": //打开选择采购订单号
                        JSUtil.OpenDialog(this, "stockNumber_choose_dialog.aspx", 560, 500, "purchasecomein_main_downEdit");	
                        this.ViewState["KindCommon"] = Request["HiddenCommon"];           
                        break;
                    case "Row8": //打开选择变动原因
                        JSUtil.OpenDialog(this, "cause_choose.aspx", 240, 500, "purchasecomein_main_downEdit");	
                        this.ViewState["KindCommon"] = Request["HiddenCommon"];           
                        break;
                }
            }
            if (Session["Event"]!=null)
            {
                // Each handled event is cleared from Session so it runs once.
                switch (Session["Event"].ToString())
                {
                    case "DelRow": 
                        // HiddenCommonLocation must name a row's sequence cell, "Name{i}Row0", the
                        // only form DataGridPro_DelRow matches.
                        this.DataGridPro_DelRow(Request["HiddenCommonLocation"]);
                        this.DataGridPro_Text();
                        Session["Event"] = null;
                        break;
                    case "AddRow":
                        // Appends an empty row to the table held in ViewState; ShowDataGrid gives
                        // it the next sequence number.
                        this.DTable.Rows.Add(this.DTable.NewRow());
                        this.ShowDataGrid(DTable);
                        this.DataGridPro_Text();
                        Session["Event"] = null;
                        break;
                    case "EditSave"://编辑保存
                        Session["Event"]=null;
                        // On failure the top frame's form is submitted with EditSaveMiss in
                        // Session; the alert raised inside EditSave gives the reason.
                        if (this.EditSave()==-1)
                        {
                            Session["Event"]="EditSaveMiss";
                            JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].purchasecomein_top");	
                        }
                        else
                        {					
                            //保存成功转到查看页面
                            Session["Event"]="ShowAll";   
                            Session["EventArg"]="Yes{************}";
                            // After a save the left frame is resubmitted and both main frames
                            // switch to the show pages for the bill number in strMatter[1],
                            // URL-encoded for the query string.
                            JSUtil.ExecuteBlock(this,"parent.frames[\"frame_left\"].purchasecomein_left.submit();\n" +
				                " parent.frames[\"frame_main_top\"].location=\"purchasecomein_main_topShow.aspx?strNumber="+Server.UrlEncode(((string[])Session["strMatter"])[1])+"\"");
                            JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"purchasecomein_main_downShow.aspx?strNumber="+Server.UrlEncode(((string[])Session["strMatter"])[1])+"\"");		
                        }
                        break;
                }
            }
            //清空中转站
            JSUtil.ExecuteBlock(this, "document.all.HiddenCommon.value=\"\";\n" +
                " document.all.HiddenCommonLocation.value=\"\";");		
        }
        /// <summary>
        /// Removes the row whose sequence cell is named strLocation, then rebinds so the remaining
        /// rows are renumbered.
        /// </summary>
        private void DataGridPro_DelRow(string strLocation)
        {//删除行
            this.DTable=(DataTable)this.ViewState["DTable"];
            // With fewer than two rows nothing is removed, so a delete never leaves the grid
            // empty.
            if (this.DTable.Rows.Count<(1+1))
            {//保存一行
                return;
            }
            for (int i=0;i<this.DTable.Rows.Count;i++)
            {//删除
                // Only the column-0 name matches; a name for any other column removes nothing.
                if ("Name" + i.ToString() + "Row0"==strLocation)
                {
                    this.DTable.Rows.RemoveAt(i);
                    this.ShowDataGrid(DTable);
                    return;
                }
            }
        }
        /// <summary>
        /// Writes a picker result into the cell named strLocation. For column 1, strNumber is order
        /// number and line joined by a dot; for column 8 it is a cause code, stored without the
        /// lookup DataGridPro_NumberToValue makes for typed codes.
        /// </summary>
        private void DataGridPro_InsertNumber(string strLocation,string strNumber)
        {//插入表单号
            this.DTable=(DataTable)this.ViewState["DTable"];
            for (int i=0;i<this.DTable.Rows.Count;i++)
            {//插入表单号
                if ("Name" + i.ToString() + "Row1"==strLocation)
                {
                    this.DTable.Rows[i]["采购订单号"]=strNumber.Substring(0,strNumber.IndexOf("."));
                    try
                    {
                        // If the text after the dot is not a valid Int16, the old line number is
                        // kept and no alert is shown.
                        this.DTable.Rows[i]["行号"]= Convert.ToInt16(strNumber.Substring(strNumber.IndexOf(".")+1,strNumber.Length-strNumber.IndexOf(".")-1));
                    }
                    catch
                    {
                    }
                    // Fills material, unit, warehouse and quantities for the picked line, or
                    // clears the line number with an alert if the line is not found.
                    this.DataGridPro_NumberToValue(strLocation);
                }
                if ("Name" + i.ToString() + "Row8"==strLocation)
                {
                    this.DTable.Rows[i]["原因码"]=strNumber;
                }
            }
            // Rebinds and rebuilds the inputs so the new values show.
            DataGridPro_Text();
        }
        /// <summary>
        /// Validates the order number, line number or cause code in the cell named strLocation and
        /// fills the dependent columns. Each failed check blanks the offending value and raises one
        /// alert, and the method returns after the first failure.
        /// </summary>
        private void DataGridPro_NumberToValue(string strLocation)
        {
            DBZenberia dbhexie1=new DBZenberia();
            this.DTable=(DataTable)this.ViewState["DTable"];
            string strSql;
            for (int i=0;i<this.DTable.Rows.Count;i++)
            {
                // Columns 1 and 2 together identify the order line, so a change in either reruns
                // the whole lookup.
                if ("Name" + i.ToString() + "Row1"==strLocation ||
                  "Name" + i.ToString() + "Row2"==strLocation)
                {
                    //判断采购订单号是否为空,若为空则清除改行所有数据
                    if (this.DTable.Rows[i]["采购订单号"].ToString()=="")
                    {
                        // A blank order number wipes every column of the row, the sequence number
                        // included; ShowDataGrid refills it on the next bind.
                        for (int j=0;j<this.DTable.Columns.Count;j++)
                        { 
                            this.DTable.Rows[i][j]=DBNull.Value;
                        } 
                        return;
                    }
                    //判断行号是否为空
                    if (this.DTable.Rows[i]["行号"].ToString()=="")
                    {
                        // Nothing to look up until the line number is filled.
                        return;
                    }
                    //判断是否存在采购订单号和行号输入一样的
                    for (int j=0;j<this.DTable.Rows.Count;j++)
                    {
                        if (j!=i)
                        {
                            // The same order and line may appear on one row only. The new entry's
                            // line number is cleared; j++ turns the other row's index into the
                            // 1-based number shown, so index 2 is reported as row 3.
                            if (this.DTable.Rows[i]["采购订单号"].ToString()==this.DTable.Rows[j]["采购订单号"].ToString()
                                && this.DTable.Rows[i]["行号"].ToString()==this.DTable.Rows[j]["行号"].ToString())
                            {//采购订单号和行号输入一样的
                                this.DTable.Rows[i]["行号"]=DBNull.Value;
                                j++;
                                JSUtil.Alert(this,"最新输入的采购订单号和行号与第"+j.ToString()+"行采购订单号和行号重复，请重新输入！");
                                return;	
                            }
                        }
                    }                                                
                    // Checks the order number alone first, so the alert can tell a missing order
                    // from a missing line.
                    strSql="Select top 1 物料编号 from " +
                        " 采购进货_订单子表 " +
                        "  where " +
                        "  采购进货_订单子表.采购订单号='"+this.DTable.Rows[i]["采购订单号"].ToString().Replace("'","''")+"'";
                    if (dbhexie1.ExecuteSelectCommand(strSql,"采购进货_订单子表_采购订单号")<1)
                    {//判断采购订单号是否存在
                        this.DTable.Rows[i]["采购订单号"]="";
                        // i is incremented only to print the 1-based row number; the method
                        // returns right after, so the loop does not go on with it.
                        i++;
                        JSUtil.Alert(this,"第"+i.ToString()+"行输入的采购订单号不存在，请重新输入！");	
                        return;
                    }
                    // 待收数量 is what is still to arrive: ordered minus arrived plus returned plus in
                    // inspection, each null taken as 0. Ordered 100, arrived 60, returned 5 and 10
                    // in inspection gives 55.
                    strSql=string.Format(
                        "Select  " +
                        " 采购进货_订单子表.货币名称," +
                        " 采购进货_订单子表.物料编号," +
                        " 采购进货_订单子表.采购单位," +
                        " 采购进货_订单子表.收料仓库," +
                        " 采购进货_订单子表.数量," +
                        " 采购进货_订单子表.库存," +
                        " 采购进货_订单子表.采购库存比," +
                        " 采购进货_订单子表.供应商," +
                        " 基础信息_供应商档案.供应商名称," +
                        " coalesce(采购进货_订单子表.数量,0)-coalesce(仓储库存_表变数量.到货数量,0)+coalesce(仓储库存_表变数量.退货数量,0)+coalesce(仓储库存_表变数量.在检数量,0) as 待收数量," +
                        " 采购进货_行备注表.备注" +
                        " from " +
                        " 采购进货_订单子表 " +
                        "  left outer join 采购进货_行备注表 on " +
                        "  (采购进货_订单子表.采购订单号=采购进货_行备注表.采购订单号 and " +//添加采购进货_行备注表
                        "  采购进货_订单子表.采购订单行号=采购进货_行备注表.采购订单行号)" +
                        "  left outer join 仓储库存_表变数量 on " +
                        "  (采购进货_订单子表.采购订单号=仓储库存_表变数量.单据编号 and " +
                        "   采购进货_订单子表.采购订单行号=仓储库存_表变数量.单据行号 and "+
                        " 仓储库存_表变数量.数据表名='采购进货_订单子表')"+
                        "  left outer join 基础信息_供应商档案 "+ 
                        "  on " +
                        "  采购进货_订单子表.供应商=基础信息_供应商档案.供应商编号"+  
                        "  where " +
                        "  采购进货_订单子表.采购订单号='{0}' and" +
                        "   采购进货_订单子表.采购订单行号={1}",
                        this.DTable.Rows[i]["采购订单号"].ToString().Replace("'","''"),
                        this.DTable.Rows[i]["行号"].ToString());
                    // No row here means the order exists but has no such line, so only the line
                    // number is cleared.
                    if (dbhexie1.ExecuteSelectCommand(strSql,"采购进货_订单子表")<1)
                    {//判断行号是否存在
                        this.DTable.Rows[i]["行号"]=DBNull.Value;
                        i++;
                        JSUtil.Alert(this,"第"+i.ToString()+"行输入的行号不存在，请重新输入！");	
                        return;
                    }                    
                    DataTable dt1=dbhexie1.theDataSet.Tables["采购进货_订单子表"];
                    // Counts rows that have an order number, this one included. With only one such
                    // row the supplier and currency checks below are skipped, so the first line
                    // sets both freely.
                    int intCountWrite=0;
                    for (int j=0;j<this.DTable.Rows.Count;j++)
                    {
                        if (this.DTable.Rows[j]["采购订单号"].ToString()!="")
                        {
                            intCountWrite++;
                        }
                    }
                    //供应商、币别判断是否相同
                    if (this.ViewState["provider"]!=null && intCountWrite>1 && this.ViewState["provider"].ToString()!=dt1.Rows[0]["供应商"].ToString())
                    {
                        // A line from a supplier other than the one in ViewState is rejected
                        // whole: order and line number are both blanked.
                        this.DTable.Rows[i]["采购订单号"]="";
                        this.DTable.Rows[i]["行号"]=DBNull.Value;
                        i++;
                        JSUtil.Alert(this,"    第"+i.ToString()+"行输入的采购订单号中的供应商与别的采购订单号中的供应商不同,\n有应付帐款系统，同一收料单必须是相同的供应商，币别，税别及发票!");
                        return;                        
                    }
                    // Same rule for the currency, kept in ViewState["strMoney"].
                    if (this.ViewState["strMoney"]!=null && intCountWrite>1 && this.ViewState["strMoney"].ToString()!=dt1.Rows[0]["货币名称"].ToString())
                    {
                        this.DTable.Rows[i]["采购订单号"]="";
                        this.DTable.Rows[i]["行号"]=DBNull.Value;
                        i++;
                        JSUtil.Alert(this,"    第"+i.ToString()+"行输入的采购订单号中的货币名称与别的采购订单号中的货币名称不同,\n有应付帐款系统，同一收料单必须是相同的供应商，币别，税别及发票!");
                        return;                                                
                    }
                    // Shows "supplier code.supplier name" in the top frame's supplier box; JsText
                    // escapes it for the single-quoted script string.
                    JSUtil.ExecuteBlock(this,
                        "parent.frames[\"frame_main_top\"].purchasecomein_main_topEdit.txtManufacturer.value='"+JsText(dt1.Rows[0]["供应商"].ToString()+"."+dt1.Rows[0]["供应商名称"].ToString())+"'");
                    // The accepted line's supplier and currency become the values later lines are
                    // compared against.
                    this.ViewState["provider"]=dt1.Rows[0]["供应商"].ToString();
                    this.ViewState["strMoney"]=dt1.Rows[0]["货币名称"].ToString();
					this.DTable.Rows[i]["物料编号"]=dt1.Rows[0]["物料编号"];
                    // The order line's purchase unit (采购单位) is stored as the row's 库存单位; EditSave
                    // compares it with the material's own purchase unit to choose the conversion
                    // ratio.
                    this.DTable.Rows[i]["库存单位"]=dt1.Rows[0]["采购单位"].ToString();
                    this.DTable.Rows[i]["调入仓库"]=dt1.Rows[0]["收料仓库"];
                    this.DTable.Rows[i]["采购数量"]=dt1.Rows[0]["数量"];
                    this.DTable.Rows[i]["待收数量"]=dt1.Rows[0]["待收数量"];
                    this.DTable.Rows[i]["备注"]=dt1.Rows[0]["备注"].ToString();
                }   
            // 判断原因码是否存在
                if ("Name" + i.ToString() + "Row8"==strLocation)
                {
                    if (this.DTable.Rows[i]["原因码"].ToString()!="")
                    {//判断原因码
                        // A blank cause code is allowed; a non-blank one must exist in 基础信息_原因码表,
                        // or it is blanked after the alert.
                        strSql="select  top 1 原因码 from  基础信息_原因码表 where 原因码='"+this.DTable.Rows[i]["原因码"].ToString().Replace("'","''")+"'";
                        if (dbhexie1.ExecuteSelectCommand(strSql,"基础信息_原因码表")<1)
                        {//原因码不存在
                            JSUtil.Alert(this,"你输入的原因码错误，请重新输入！");	
                            this.DTable.Rows[i]["原因码"]="";
                        }
                    }
                }            
            }            
        }
        /// <summary>
        /// Copies the posted inputs of each grid row into the ViewState table and runs the
        /// DataGridPro_NumberToValue lookup for the cell named in HiddenCommonLocation. Returns
        /// without change when no table was stored, as after a first load without strNumber.
        /// </summary>
        private void DataGridPro_TOtable()
        {//DataGridPro转化DataTable
            if (this.ViewState["DTable"]==null)
            {
                return;
            }
            this.DTable=(DataTable)this.ViewState["DTable"];
            for (int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
            {
                // Row i reads the inputs named Name{i}Row1, Row2, Row8 and Row9. Form keys match
                // without regard to case, so "name…row2" finds the same input.
                this.DTable.Rows[i]["采购订单号"]=Request.Form["Name"+i.ToString()+"Row1"];
                this.DTable.Rows[i]["原因码"]=Request.Form["Name"+i.ToString()+"Row8"];
                // An empty line number clears the cell; text that is not an Int16 raises an alert
                // and leaves the stored value as it was.
                if (Request.Form["name"+i.ToString()+"row2"]!="")
                {
                    try
                    {
                        this.DTable.Rows[i]["行号"]=Convert.ToInt16(Request.Form["name"+i.ToString()+"row2"].ToString());
                    }
                    catch
                    {
                        JSUtil.Alert(this,"第" + Convert.ToString(i+1) + "行输入的行号类型出错，请重新输入！");	
                    }
                }
                else
                {
                    this.DTable.Rows[i]["行号"]=DBNull.Value;
                }
				// The lookup runs before the received quantity is read, so 待收数量 is current for the
				// check below.
				if (Request["HiddenCommonLocation"]!=null)
				{
					if (Request["HiddenCommonLocation"].ToString()=="Name" + i.ToString() + "Row1" ||
						Request["HiddenCommonLocation"].ToString()=="Name" + i.ToString() + "Row2" ||
						Request["HiddenCommonLocation"].ToString()=="Name" + i.ToString() + "Row8")
                    {
                        
                        this.DataGridPro_NumberToValue(Request["HiddenCommonLocation"].ToString());
                    }
				}
                if (Request.Form["name"+i.ToString()+"row9"]!="")
                {
                    try
                    {
                        this.DTable.Rows[i]["收料数量"]=Convert.ToDouble(Request.Form["name"+i.ToString()+"row9"].ToString());
                        // A received quantity above 待收数量 is cleared: with 55 still to arrive, 60
                        // is rejected and 50 kept. When 待收数量 is blank no limit applies.
                        if (this.DTable.Rows[i]["待收数量"].ToString()!="" && (double)this.DTable.Rows[i]["收料数量"] > (double)this.DTable.Rows[i]["待收数量"])
                        {
                            this.DTable.Rows[i]["收料数量"]=DBNull.Value;
                            JSUtil.Alert(this,"第" + Convert.ToString(i+1) + "行收料数量大于待收料量，请重新输入！");	                            
                        }
                    }
                    catch
                    {
                        // Non-numeric text clears the cell.
                        JSUtil.Alert(this,"第" + Convert.ToString(i+1) + "行输入的数量类型出错，请重新输入！");	
                        this.DTable.Rows[i]["收料数量"]=System.DBNull.Value;
                    }
                }
                else
                {
                    this.DTable.Rows[i]["收料数量"]=DBNull.Value;
                }
            }            
        }
        /// <summary>
        /// Loads the lines of bill strID, the saved supplier and the currency, and stores the table
        /// in ViewState for later postbacks.
        /// </summary>
        private void DataGridPro_Init(string strID)
        {//DataGridPro初始化
            // The order line number is selected twice, as 序号 and 行号; ShowDataGrid overwrites 序号
            // with 1, 2, 3. 待收数量 adds back this bill's own received quantity, as the arrival total
            // already holds it: ordered 100, arrived 60 of which this bill 20, nothing returned or
            // in inspection, gives 100 - 60 + 20 = 60.
            string strSql=string.Format(
                "Select  "+
                " 仓储库存_业务子表.采购订单行号 as  序号,"+
                " 仓储库存_业务子表.采购订单号,"+
                " 仓储库存_业务子表.采购订单行号 as  行号,"+
                " 仓储库存_业务子表.物料编号,"+
                " 仓储库存_业务子表.库存单位,"+
                " 仓储库存_业务子表.调入仓库,"+
                " 仓储库存_业务子表.原因码,"+
                " 采购进货_订单子表.数量  as  采购数量," +
                "仓储库存_业务子表.采购数量 as 收料数量,"+
                " coalesce(采购进货_订单子表.数量,0)-coalesce(仓储库存_表变数量.到货数量,0)+coalesce(仓储库存_表变数量.退货数量,0)+coalesce(仓储库存_表变数量.在检数量,0)+coalesce(仓储库存_业务子表.采购数量,0) as 待收数量,"+
                " 采购进货_行备注表.备注" +
                " ,仓储库存_业务子表.货币名称 "+
                " from " +
                " 仓储库存_业务子表" +
                " left outer join 采购进货_行备注表 on " +
                "  (仓储库存_业务子表.采购订单号=采购进货_行备注表.采购订单号 and " +//添加采购订单
                "  仓储库存_业务子表.采购订单行号=采购进货_行备注表.采购订单行号)" +
                " left outer join 仓储库存_表变数量 on " +
                "  (仓储库存_业务子表.采购订单号=仓储库存_表变数量.单据编号 and " +
                "   仓储库存_业务子表.采购订单行号=仓储库存_表变数量.单据行号 and "+
                " 仓储库存_表变数量.数据表名='采购进货_订单子表')"+
                "  left outer join 采购进货_订单子表 "+ 
                "  on " +
                " (仓储库存_业务子表.采购订单号=采购进货_订单子表.采购订单号 and "+
                "  仓储库存_业务子表.采购订单行号= 采购进货_订单子表.采购订单行号 )" +  
                "  where " +
                "   仓储库存_业务子表.业务编号='6101' and" +
                "   仓储库存_业务子表.单据编号='{0}' ",
                strID.Replace("'","''"));
            DBZenberia dbhexie1=new DBZenberia();
            dbhexie1.ExecuteSelectCommand(strSql,"仓储库存_业务子表");
            this.DTable=dbhexie1.theDataSet.Tables["仓储库存_业务子表"];
            this.ShowDataGrid(DTable);
            if (this.DTable.Rows.Count > 0)
            {
                // The currency comes from the first line only; DataGridPro_NumberToValue compares
                // new lines against it.
                this.ViewState["strMoney"] = DTable.Rows[0]["货币名称"].ToString();
            }
            // The header's 业务单位 becomes the supplier that later lines are compared against. No
            // column of the joined 基础信息_供应商档案 is selected.
            strSql="Select  仓储库存_业务主表.业务单位 from  仓储库存_业务主表 left OUTER JOIN  基础信息_供应商档案  on  业务单位=供应商编号 where 业务编号='6101' and  单据编号='"+strID.Replace("'","''")+"'";
            dbhexie1.ExecuteSelectCommand(strSql,"仓储库存_业务主表");
            if (dbhexie1.theDataSet.Tables["仓储库存_业务主表"].Rows.Count>0)
            {
                this.ViewState["provider"]=dbhexie1.theDataSet.Tables["仓储库存_业务主表"].Rows[0]["业务单位"].ToString();
            }
            // Later requests reload the table from here rather than from the database.
            this.ViewState["DTable"]=this.DTable;
        }
        /// <summary>
        /// Numbers 序号 from 1 in row order and binds; each bind in this page goes through here, so
        /// the numbers stay consecutive after adds and deletes.
        /// </summary>
        private void ShowDataGrid(System.Data.DataTable DT)
        {
            for (int i=1;i<=DT.Rows.Count;i++)
            {
                DT.Rows[i-1]["序号"]=i;
            }
            this.DataGridPro1.DataSource=DT;
            this.DataGridPro1.DataBind();            
        }
        /// <summary>
        /// Binds the table, then replaces the text of chosen cells with raw input elements. These
        /// are not server controls: their values come back only through Request.Form, which
        /// DataGridPro_TOtable reads under the same Name{i}Row{j} names.
        /// </summary>
        private void DataGridPro_Text()
        {//DataGridPro添加TextBox  
            ShowDataGrid(DTable);
            string strName="";
            for (int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
            {
                for (int j=0;j<DataGridPro1.theDataGrid.Columns.Count;j++)
                {
                    // Row 2, column 8 gives "Name2Row8"; the same string is the input's form key
                    // and the argument of its client handlers.
                    strName="Name"+i.ToString()+"Row"+j.ToString();
                    // Column 0 keeps its sequence number and gets an id plus click and blur
                    // handlers; DataGridPro_DelRow matches this id.
                    if (j==0)
                    {
                        ((WebControl)((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0]).Attributes.Add("onclick", "Color_OnClick(this)");
                        ((WebControl)((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0]).Attributes.Add("onblur","Color_Onblur(this)");
                        ((WebControl)((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0]).Attributes.Add("id",strName);
                        ((WebControl)((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0]).Style.Add("TEXT-ALIGN","center");
                    }
                    // Order number input, HTML-encoded; it reports a change for its cell and opens
                    // the picker on double-click.
                    if (j==1)
                    {
                        ((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j].Text=string.Format(
                            "<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; " +
                            "BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow; \" " +
                            " value=\"{1}\"  title=\"双击选择\" " +
                            " type=\"text\"   onchange=\"return DataGridPro_onchange('{2}')\"" +
                            "   OnDblClick=\"return DataGridPro_OnDblClick('{3}')\">",strName,HttpUtility.HtmlEncode(DTable.Rows[i]["采购订单号"].ToString()),strName,strName);
                    }
                    // Line number input; it reports a change but has no picker.
                    if (j==2)
                    {
                        ((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j].Text=string.Format(
                            "<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; " +
                            "BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px;TEXT-ALIGN: center\"" +
                            " value=\"{1}\"  type=\"text\"" +
                            "  onchange=\"return DataGridPro_onchange('{2}')\"   >",strName,DTable.Rows[i]["行号"].ToString(),strName);
                    }
                    // Columns 0, 3 to 7 and 10 are shown, not edited; && binds tighter than ||, so
                    // the test reads 3..7, or 10, or 0.
                    if (j>2 && j<8 || j==10 || j==0)
                    {
                        ((WebControl)((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j]).BackColor=Color.LightBlue;
                    }
                    // Cause code input, with a picker on double-click as in column 1.
                    if (j==8)
                    {
                        ((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j].Text=string.Format(
                            "<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; " +
                            "BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px;BACKGROUND-COLOR:lightyellow; \" " +
                            "value=\"{1}\"  type=\"text\" " +
                            "  onchange=\"return DataGridPro_onchange('{2}')\"  "+
                            " title=\"双击选择\" OnDblClick=\"return DataGridPro_OnDblClick('{3}')\""+
                            " onfocus=\"return DataGridPro_OnFocus('{4}')\">",strName,HttpUtility.HtmlEncode(DTable.Rows[i]["原因码"].ToString()),strName,strName,strName);
                    }
                    // The received quantity reports on blur rather than on change.
                    if (j==9)
                    {
                        ((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j].Text=string.Format(
                            "<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; " +
                            "BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\" " +
                            "value=\"{1}\"  type=\"text\" " +
                            "  Onblur=\"return DataGridPro_onchange('{2}')\">",strName,DTable.Rows[i]["收料数量"].ToString(),strName);
                    }
                }
            }
        }	
        /// <summary>
        /// Returns true when the save must stop. Runs the pending lookup for HiddenCommonLocation
        /// first so a value typed just before saving is checked. A row with an order number needs
        /// both a line number and a received quantity; the first gap raises an alert with its
        /// 1-based row number. Rows without an order number are ignored, but at least one row must
        /// have one.
        /// </summary>
        private bool IFDataFull()
        {
            bool boolNull=true;
            if( Request["HiddenCommonLocation"]!=null && Request["HiddenCommonLocation"].ToString()!="")
            {
                this.DataGridPro_NumberToValue(Request["HiddenCommonLocation"].ToString());
            }
            for (int i=0;i<DTable.Rows.Count;i++)
            {//判断行号,数量不能为空
                if (DTable.Rows[i]["采购订单号"].ToString()!="")
                {
                    boolNull=false;
                    if (DTable.Rows[i]["行号"].ToString()=="")
                    {
                        i++;
                        JSUtil.Alert(this,"第" + i.ToString()+ "行的行号不能为空，请输入！");
                        return true;						
                    }
                    if (DTable.Rows[i]["收料数量"].ToString()=="")
                    {
                        i++;
                        JSUtil.Alert(this,"第" + i.ToString()+ "行数量不能为空，请输入！");
                        return true;						
                    }
                }
            }
            // boolNull is still true here only when no row had an order number.
            if (boolNull)
            {//检验都判断一下是否为空 
                JSUtil.Alert(this,"明细列表不能为空，请输入！");
            }
            return boolNull;
        }
        /// <summary>
        /// Returns -1 on failure, after an alert, and 0 on success. It rewrites the bill header,
        /// deletes all its lines and reinserts the filled rows. The old lines' received quantities come
        /// off the order lines' arrived totals, and each inserted row adds its own.
        /// </summary>
        private int EditSave()
        {//编辑保存
            // Nothing touches the database until validation passes.
            if (IFDataFull())
            {
                return -1;
            }            
            string[] strMaterial=new string[2];
            string strCheck="";
            SqlCommand sqlCommand1=new SqlCommand();
            sqlCommand1.Connection=this.sqlConnection1;
            SqlDataReader dr; 
            // strMatter must be in Session before a save: index 1 is the bill number, 2 the bill
            // date, 3 the business unit.
            string[] strID=(string[])Session["strMatter"];
            this.sqlConnection1.Open();
            // All writes below share one transaction; each caught error rolls it back and closes
            // the connection before returning -1.
            SqlTransaction sqlTransaction=sqlConnection1.BeginTransaction();
            sqlCommand1.Transaction=sqlTransaction;
            string strMoney="";
            string  strExchangeNum="";
            // Currency and exchange rate come from the first row with an order number and are
            // written on every inserted line.
            for (int i=0;i<DTable.Rows.Count;i++)
            {
                if (DTable.Rows[i]["采购订单号"].ToString()!="")
                {
                    // The left join keeps the order line when no rate row matches, and coalesce
                    // then gives a rate of 1. Today's date is compared as separate year, month and
                    // day parts.
                    sqlCommand1.CommandText=//兑换率赋值
                        "select 采购进货_订单子表.货币名称,coalesce(基础信息_日期汇率.卖出汇率,1) from "+
                        "采购进货_订单子表 " +
                        " left outer join 基础信息_日期汇率"+
                        " on (采购进货_订单子表.货币名称=基础信息_日期汇率.外币名称) "+
                        " and (datepart(year,基础信息_日期汇率.汇率日期)=@year and datepart(month,基础信息_日期汇率.汇率日期)=@month and datepart(day,基础信息_日期汇率.汇率日期)=@day or " +   
                        " convert(char(8),基础信息_日期汇率.汇率日期,112) ='20991231' ) "+
                        " where  采购进货_订单子表.采购订单号=@orderNumber and   采购进货_订单子表.采购订单行号=@orderLine  order by 基础信息_日期汇率.汇率日期";
                    sqlCommand1.Parameters.Clear();
                    sqlCommand1.Parameters.AddWithValue("@year",System.DateTime.Now.Year.ToString());
                    sqlCommand1.Parameters.AddWithValue("@month",System.DateTime.Now.Month.ToString());
                    sqlCommand1.Parameters.AddWithValue("@day",System.DateTime.Now.Day.ToString());
                    sqlCommand1.Parameters.AddWithValue("@orderNumber",DTable.Rows[i]["采购订单号"].ToString());
                    sqlCommand1.Parameters.AddWithValue("@orderLine",DTable.Rows[i]["行号"].ToString());
                    dr=sqlCommand1.ExecuteReader();                            
                    if (dr.Read())
                    {
                        strMoney=dr[0].ToString();//币别赋初值
                        strExchangeNum=dr[1].ToString();//兑换率
                    }
                    dr.Close();                    
                    // The reader is closed before the next command, as a connection with an open
                    // reader cannot run another; the break stops after the first filled row.
                    break;
                }
            }            
            // Rewrites the header's date, business unit and modification stamp; null strMatter
            // entries are sent as empty strings.
            sqlCommand1.CommandText=//主表
                "update  仓储库存_业务主表 set " +
                " 单据日期=@billDate," +
                " 业务单位=@unit," +
                " 修改日期=@modifyDate," +
                " 修改人=@modifier " +
                " where  业务编号='6101' and " +
                " 单据编号=@billNumber";
            sqlCommand1.Parameters.Clear();
            sqlCommand1.Parameters.AddWithValue("@billDate",strID[2] ?? "");//业务日期
            sqlCommand1.Parameters.AddWithValue("@unit",strID[3] ?? "");//业务单位
            sqlCommand1.Parameters.AddWithValue("@modifyDate",System.DateTime.Now.ToString());//系统日期
            sqlCommand1.Parameters.AddWithValue("@modifier",Session["uid"].ToString());//当前操作员
            sqlCommand1.Parameters.AddWithValue("@billNumber",strID[1] ?? "");
            try
            {
                sqlCommand1.ExecuteNonQuery();
            }
            catch(Exception sqlEx)
            {
                sqlTransaction.Rollback();
                this.sqlConnection1.Close();
                JSUtil.Alert(this,"修改仓储库存_业务主表记录出错，出错原因为："+sqlEx.Message.ToString());
                return -1;
            }
            // The bill's old received quantities (stored as 采购数量) come off the order lines' arrived
            // totals first, as the lines are deleted and reinserted below.
            sqlCommand1.CommandText="update 仓储库存_表变数量 set 到货数量=coalesce(到货数量,0)-(select sum(s.采购数量) from 仓储库存_业务子表 s where s.业务编号='6101' and s.单据编号=@billNumber and s.采购订单号=仓储库存_表变数量.单据编号 and s.采购订单行号=仓储库存_表变数量.单据行号) where 数据表名='采购进货_订单子表' and exists (select * from 仓储库存_业务子表 s where s.业务编号='6101' and s.单据编号=@billNumber and s.采购订单号=仓储库存_表变数量.单据编号 and s.采购订单行号=仓储库存_表变数量.单据行号)";
            sqlCommand1.Parameters.Clear();
            sqlCommand1.Parameters.AddWithValue("@billNumber",strID[1] ?? "");
            try
            {
                sqlCommand1.ExecuteNonQuery();
            }
            catch(Exception sqlEx)
            {
                sqlTransaction.Rollback();
                this.sqlConnection1.Close();
                JSUtil.Alert(this,"更新仓储库存_表变数量表出错，出错原因为："+sqlEx.Message.ToString());
                return -1;
            }
            // Deletes every line of the bill; the filled rows are inserted again below with fresh
            // line numbers.
            sqlCommand1.CommandText=//删子表
                "Delete " +
                " from 仓储库存_业务子表 " +
                " where " +
                "  业务编号='6101' and " +
                "  单据编号=@billNumber";
            sqlCommand1.Parameters.Clear();
            sqlCommand1.Parameters.AddWithValue("@billNumber",strID[1] ?? "");
            try
            {
                sqlCommand1.ExecuteNonQuery();
            }
            catch(Exception sqlEx)
            {
                sqlTransaction.Rollback();
                this.sqlConnection1.Close();
                JSUtil.Alert(this,"删除仓储库存_业务子表中记录出错，出错原因："+sqlEx.Message.ToString());
                return -1;
            }
            int j=1;
            for (int i=0;i<DTable.Rows.Count;i++)
            {
                // Only rows with a material are written; the material is set by a successful
                // order-line lookup.
                if (DTable.Rows[i]["物料编号"].ToString()!="")
                {
					// The material's purchase unit and its ratio to the stock unit, a missing
					// ratio read as 1.
					sqlCommand1.CommandText="Select 采购单位,coalesce(采购库存比,1) from 物料档案_数量档案 where  物料编号=@material";
                    sqlCommand1.Parameters.Clear();
                    sqlCommand1.Parameters.AddWithValue("@material",this.DTable.Rows[i]["物料编号"].ToString());
                    dr=sqlCommand1.ExecuteReader();
                    strMaterial[0]="";//采购单位赋初值
                    if (dr.Read())
                    {
                        strMaterial[0]=dr[0].ToString();//采购单位
                        strMaterial[1]=dr[1].ToString();///采购管理比
                    }
                    dr.Close();
                    // The ratio applies only when the row's unit matches the material's purchase
                    // unit; otherwise the quantity is saved 1 to 1.
                    if (strMaterial[0].Trim()!=this.DTable.Rows[i]["库存单位"].ToString().Trim())
                    {//库存单位和采购单位不同，采购管理比设置为1
                        strMaterial[1]="1";
                    }                    
                    // Inspection flag of the material, left blank when it has no record.
                    sqlCommand1.CommandText="select  是否检验  from  质量检验_物料检验 where 物料编号=@material";
                    sqlCommand1.Parameters.Clear();
                    sqlCommand1.Parameters.AddWithValue("@material",this.DTable.Rows[i]["物料编号"].ToString());
                    dr=sqlCommand1.ExecuteReader();
                    if (dr.Read())
                    {
                        strCheck=dr[0].ToString();
                    }
                    dr.Close();
                    // Each line stores the received quantity twice: 采购数量 as entered and 数量
                    // converted by the ratio. Currency and rate are the ones read for the first
                    // row.
                    sqlCommand1.CommandText=//子表
                    "insert into 仓储库存_业务子表" +
                    "(业务编号," +
                    " 单据编号," +
                    " 行号," +    
                " 采购订单号," +
                " 采购订单行号," +
                    " 物料编号," +//显示
                    " 库存单位," +//显示
                    " 调入仓库," +
                    " 数量," +
                "采购数量," +
					" 组号,数据类型,影响成本," +
                    " 采购库存比," +
                    " 货币名称," +
                    " 是否检验," +
                    " 汇率," +  //兑换率
                    " 原因码 " +
                    ")" +
                "  values " +
                    "('6101',@billNumber,@line,@orderNumber,@orderLine,@material,@unit,@warehouse,@quantity,@purchaseQuantity,@group,'R','N',@ratio,@currency,@check,@rate,@cause)";
                    sqlCommand1.Parameters.Clear();
                    sqlCommand1.Parameters.AddWithValue("@billNumber",strID[1] ?? "");//单据编号
                    sqlCommand1.Parameters.AddWithValue("@line",j.ToString());//行号
                    sqlCommand1.Parameters.AddWithValue("@orderNumber",this.DTable.Rows[i]["采购订单号"].ToString());//采购订单号      
                    sqlCommand1.Parameters.AddWithValue("@orderLine",this.DTable.Rows[i]["行号"].ToString());//采购订单行号    
                    sqlCommand1.Parameters.AddWithValue("@material",this.DTable.Rows[i]["物料编号"].ToString());//物料编号
                    sqlCommand1.Parameters.AddWithValue("@unit",this.DTable.Rows[i]["库存单位"].ToString());//库存单位
                    sqlCommand1.Parameters.AddWithValue("@warehouse",this.DTable.Rows[i]["调入仓库"].ToString());//调入仓库
                    // Ratio 12 and 3 received gives 数量 36 and 采购数量 3.
                    sqlCommand1.Parameters.AddWithValue("@quantity",Convert.ToString(Convert.ToSingle(strMaterial[1]) * (double)this.DTable.Rows[i]["收料数量"]));//采购数量转化为库存单位                    
                    sqlCommand1.Parameters.AddWithValue("@purchaseQuantity",this.DTable.Rows[i]["收料数量"].ToString());//采购数量
                    sqlCommand1.Parameters.AddWithValue("@group","61");
                    sqlCommand1.Parameters.AddWithValue("@ratio",strMaterial[1] ?? "");//采购管理比
                    sqlCommand1.Parameters.AddWithValue("@currency",strMoney);
                    sqlCommand1.Parameters.AddWithValue("@check",strCheck);//是否检验
                    sqlCommand1.Parameters.AddWithValue("@rate",strExchangeNum);
                    sqlCommand1.Parameters.AddWithValue("@cause",this.DTable.Rows[i]["原因码"].ToString());//原因码
                    // Reset so a later row whose material has no inspection record does not take
                    // this row's flag.
                    strCheck="";
                    try
                    {
                        sqlCommand1.ExecuteNonQuery();
                    }
                    catch(Exception sqlEx)
                    {
                        JSUtil.Alert(this,"插入仓储库存_业务子表记录出错，出错原因为："+sqlEx.Message.ToString());
                        sqlTransaction.Rollback();
                        this.sqlConnection1.Close();
                        return -1;
                    }					              
                    //插入或修改仓储库存_表变数量表记录
                    sqlCommand1.CommandText=
                        "select  数据表名 "+
                        " from 仓储库存_表变数量 "+
                        " where "+
                        "   数据表名='采购进货_订单子表'"+
                        "and "+
                        " 单据编号=@orderNumber and " +
                        " 单据行号=@orderLine";
                    sqlCommand1.Parameters.Clear();
                    sqlCommand1.Parameters.AddWithValue("@orderNumber",this.DTable.Rows[i]["采购订单号"].ToString());
                    sqlCommand1.Parameters.AddWithValue("@orderLine",this.DTable.Rows[i]["行号"].ToString());
                    dr=sqlCommand1.ExecuteReader();
                    // The order line's arrival tally gains this row's received quantity, after the
                    // subtraction made before the delete: a tally of 60 holding this bill's 20
                    // drops to 40, then becomes 65 when 25 is saved.
                    if (dr.Read())
                    {//修改
                        dr.Close();
                        sqlCommand1.CommandText=
                            "update 仓储库存_表变数量" +
                            " set " +
                            "  到货数量=coalesce(到货数量,0)+@quantity"+
                            " where \n" +
                            "     数据表名='采购进货_订单子表'"+//添加采购进货_订单子表
						            "and \n"+
                            " 单据编号=@orderNumber and " +
                            " 单据行号=@orderLine";
                        sqlCommand1.Parameters.Clear();
                        sqlCommand1.Parameters.AddWithValue("@quantity",this.DTable.Rows[i]["收料数量"].ToString());//收料数量
                        sqlCommand1.Parameters.AddWithValue("@orderNumber",this.DTable.Rows[i]["采购订单号"].ToString());
                        sqlCommand1.Parameters.AddWithValue("@orderLine",this.DTable.Rows[i]["行号"].ToString());
                        try
                        {
                            sqlCommand1.ExecuteNonQuery();
                        }
                        catch(Exception sqlEx)
                        {
                            JSUtil.Alert(this,"更新仓储库存_表变数量表出错，出错原因为："+sqlEx.Message.ToString());
                            sqlTransaction.Rollback();
                            this.sqlConnection1.Close();
                            return -1;
                        }
                    }
                    else
                    {
                        dr.Close();
                        // No tally row yet: one is created with the ordered quantity as 数量 and
                        // this receipt as the first arrival.
                        sqlCommand1.CommandText=
                            "insert into 仓储库存_表变数量(数据表名,单据编号,单据行号,数量,到货数量)" +
                            "values" +
                            "('采购进货_订单子表',@orderNumber,@orderLine,@purchaseQuantity,@quantity)";//添加采购进货_订单子表
                        sqlCommand1.Parameters.Clear();
                        sqlCommand1.Parameters.AddWithValue("@orderNumber",this.DTable.Rows[i]["采购订单号"].ToString());
                        sqlCommand1.Parameters.AddWithValue("@orderLine",this.DTable.Rows[i]["行号"].ToString());
                        sqlCommand1.Parameters.AddWithValue("@purchaseQuantity",this.DTable.Rows[i]["采购数量"].ToString());//采购数量
                        sqlCommand1.Parameters.AddWithValue("@quantity",this.DTable.Rows[i]["收料数量"].ToString());//收料数量
                        try
                        {
                            sqlCommand1.ExecuteNonQuery();
                        }
                        catch(Exception sqlEx)
                        {
                            JSUtil.Alert(this,"插入仓储库存_表变数量记录出错,出错原因为："+sqlEx.Message.ToString());
                            sqlTransaction.Rollback();
                            this.sqlConnection1.Close();
                            return -1;
                        }
                    }
                    // 到货数量 of the receipt line, which inspections and returns count down from
                    sqlCommand1.CommandText = "update 仓储库存_表变数量 set 到货数量=@qty where 数据表名='仓储库存_采购记录' and 单据编号=@billNumber and 单据行号=@line";
                    sqlCommand1.Parameters.Clear();
                    sqlCommand1.Parameters.AddWithValue("@billNumber", strID[1] ?? "");
                    sqlCommand1.Parameters.AddWithValue("@line", j);
                    sqlCommand1.Parameters.AddWithValue("@qty", this.DTable.Rows[i]["收料数量"]);
                    // Sets rather than adds, as the row is keyed by the new line number j; when no
                    // row matches, one is inserted with the same parameters.
                    if (sqlCommand1.ExecuteNonQuery() == 0)
                    {
                        sqlCommand1.CommandText = "insert into 仓储库存_表变数量(数据表名,单据编号,单据行号,数量,到货数量) values('仓储库存_采购记录',@billNumber,@line,@qty,@qty)";
                        sqlCommand1.ExecuteNonQuery();
                    }
                    // j advances only after a row was written.
                    j++;
                }
            }
            // Reads the control flag for 业务编号 '6101'; "Y", in any case, sets the header's 状态 to 2
            // inside the same transaction, other values leave it.
            sqlCommand1.CommandText="Select 批次更新 From  系统数据_业务控制  where 业务编号='6101'";
            sqlCommand1.Parameters.Clear();
            dr=sqlCommand1.ExecuteReader();
            if (dr.Read())
            {//批次更新
                if (dr[0].ToString().ToUpper()=="Y")
                {//修改
                    dr.Close();
                    sqlCommand1.CommandText=
                        "update  仓储库存_业务主表" +
                        " set " +
                        " 状态=2" +
                        "  where " +
                        "  业务编号='6101' and " +
                        " 单据编号=@billNumber";
                    sqlCommand1.Parameters.Clear();
                    sqlCommand1.Parameters.AddWithValue("@billNumber",strID[1] ?? "");
                    try
                    {
                        sqlCommand1.ExecuteNonQuery();
                    }
                    catch(Exception sqlEx)
                    {
                        sqlTransaction.Rollback();
                        this.sqlConnection1.Close();
                        JSUtil.Alert(this,"修改仓储库存_业务主表记录出错，出错原因为："+sqlEx.Message.ToString());
                        return -1;
                    }
                }
                else
                {
                    dr.Close();///非批次更新时商品在途量要求等入入库验收时再更新，这里不作处理  2006-12-13
                }
            }
            // The header update, the delete and all inserts become visible together here.
            sqlTransaction.Commit();
            sqlConnection1.Close();
            return 0;
        }        
		// 表头各列文字颜色改为蓝色
		private void theDataGridPro_ItemDataBound(object sender,DataGridItemEventArgs e)
		{
			// Changes only the header row. Cells 0, 1, 2 and 9 are the columns given MustFillItem
			// in the Init handler. Each cell's text is lower-cased whole, and a blue colour is
			// added to an inline style attribute when the text has one.
			if(e.Item.ItemType == ListItemType.Header)
			{
				((TableRow)e.Item).Cells[1].Text = ((TableRow)e.Item).Cells[1].Text.ToLower().Replace("style=\""," style=\" COLOR: blue; ");
				((TableRow)e.Item).Cells[1].Text = ((TableRow)e.Item).Cells[1].Text.ToLower().Replace("style='"," style=' COLOR: blue; ");
				((TableRow)e.Item).Cells[2].Text = ((TableRow)e.Item).Cells[2].Text.ToLower().Replace("style=\""," style=\" COLOR: blue; ");
				((TableRow)e.Item).Cells[2].Text = ((TableRow)e.Item).Cells[2].Text.ToLower().Replace("style='"," style=' COLOR: blue; ");
			    ((TableRow)e.Item).Cells[9].Text = ((TableRow)e.Item).Cells[9].Text.ToLower().Replace("style=\""," style=\" COLOR: blue; ");
			    ((TableRow)e.Item).Cells[9].Text = ((TableRow)e.Item).Cells[9].Text.ToLower().Replace("style='"," style=' COLOR: blue; ");
                ((TableRow)e.Item).Cells[0].Text = ((TableRow)e.Item).Cells[0].Text.ToLower().Replace("style=\"", " style=\" COLOR: blue; ");
                ((TableRow)e.Item).Cells[0].Text = ((TableRow)e.Item).Cells[0].Text.ToLower().Replace("style='", " style=' COLOR: blue; ");
               
            }
		}                     

        /// <summary>
        /// Escapes a value for a single-quoted JavaScript string: backslash first so later escapes
        /// are not doubled, then quotes and line breaks, and &lt; and &gt; as \x3c and \x3e so the
        /// text cannot end the surrounding script element. a'b becomes a\'b.
        /// </summary>
        private static string JsText(string strValue)
        {
            return strValue.Replace("\\","\\\\").Replace("'","\\'").Replace("\"","\\\"").Replace("\r","\\r").Replace("\n","\\n").Replace("<","\\x3c").Replace(">","\\x3e");
        }

        #region Web 窗体设计器生成的代码
        /// <summary>
        /// InitializeComponent hooks Load, Init and PreRender before base.OnInit raises Init, so
        /// purchasecomein_main_downEdit_Init runs in this same request.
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
            this.Init += new System.EventHandler(this.purchasecomein_main_downEdit_Init);
            this.PreRender += new System.EventHandler(this.purchasecomein_main_downEdit_PreRender);

        }
        #endregion

        /// <summary>
        /// Builds the grid's columns on every request, before view state loads and before
        /// Page_Load, so DataGridPro_TOtable and DataGridPro_Text find the same eleven columns each
        /// time.
        /// </summary>
        private void purchasecomein_main_downEdit_Init(object sender, System.EventArgs e)
        {
            this.DataGridPro1.theDataGrid.ItemDataBound += new System.Web.UI.WebControls.DataGridItemEventHandler(this.theDataGridPro_ItemDataBound);

            this.DataGridPro1.bAllowSelection= false;
            this.DataGridPro1.Align=DataGridPro.GridAlign.Full; 
            // A page size of 10000 keeps all lines on one page, which the row indexes in the
            // Name{i}Row{j} names depend on.
            this.DataGridPro1.PageSize=10000;
            // Eleven widths, one per column in strShowFileds order.
            this.DataGridPro1.szColumnsWidth="32,80,40,80,70,70,70,70,40,60,100";//涉及表格宽度  
            //增加列头
            this.strShowFileds=new string[11];
            //涉及更换标题
            this.strShowFileds[0]="序号";
            this.strShowFileds[1]="采购订单号";
            this.strShowFileds[2]="行号";
            this.strShowFileds[3]="物料编号";
            this.strShowFileds[4]="库存单位";
            this.strShowFileds[5]="仓库编号";
            this.strShowFileds[6]="采购数量";
            this.strShowFileds[7]="待收数量";
            this.strShowFileds[8]="原因码";
            this.strShowFileds[9]="收料数量";
            this.strShowFileds[10]="备注";
            
            BoundColumn myBoundColumn;
            for (int i=0;i<=strShowFileds.GetUpperBound(0);i++)
            { //必输项加红 
                myBoundColumn=new BoundColumn();
                    myBoundColumn.HeaderText=strShowFileds[i];				
                    // Column 5 shows the header 仓库编号 but binds to 调入仓库: the header text is set
                    // before the field name is replaced.
                    if (i==5)
                    {
                        this.strShowFileds[5] =  "调入仓库"; 
                    }
                myBoundColumn.DataField=strShowFileds[i]; 
                // The columns the user must fill get the MustFillItem header class.
                if (i==0 || i==1 || i==2 || i==9)
                {
                    myBoundColumn.HeaderStyle.CssClass="MustFillItem";
                }
                this.DataGridPro1.theDataGrid.Columns.Add(myBoundColumn);
            }
        }

        /// <summary>
        /// Writes the posted hidden-field values back into the form so both fields exist on the
        /// next postback; the script emitted at the end of Page_Load sets them to empty.
        /// </summary>
        private void purchasecomein_main_downEdit_PreRender(object sender, System.EventArgs e)
        {
            this.RegisterHiddenField("HiddenCommonLocation", Request["HiddenCommonLocation"]);
            this.RegisterHiddenField("HiddenCommon", Request["HiddenCommon"]);
        }

    }
}
