/*
 * Drives the lower frame of a material-return bill editor: a grid of return lines that the user
 * fills in through text inputs, selection dialogs and server-side checks against the database.
 * Page_Load routes each request by query-string flags (db for a double-click, cg for a changed
 * cell) and by Session["Event"] commands that arrive from the other frames. The working lines live
 * in a DataTable kept in ViewState across postbacks. Every change posts back, rebuilds the table
 * and rebinds the grid, then rewrites its cells as named HTML inputs. Saving hands the table to
 * the upper frame through Session and submits that frame's form.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;

namespace brametra.Production.Complete
{
    /// <summary>
    /// The grid's column order (set in roleuntread_main_B_Init) must match the SELECT column order
    /// in Table_Init and DataGridPro_Init, because edit_DataGrid reads table column j into grid
    /// column j.
    /// </summary>
    public class roleuntread_main_B : System.Web.UI.Page
    {
        /// <summary>
        /// Working copy of the return lines, shared by all helpers within one request; it is
        /// reloaded from ViewState["DTables"] at the start of each handler.
        /// </summary>
        protected System.Data.DataTable DTable;
        /// <summary>
        /// Only IsOnChang and Insert_To_TextBox open this connection, and they close it on every
        /// path they return by.
        /// </summary>
        protected SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
        /// <summary>
        /// Holds the input name ("Name{row}Row{col}") of the cell the user last acted on;
        /// double-click, change and row-delete handling match it against row indexes.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;
        protected brametra.CustomControl.DataGridPro DataGridPro1;
		private void Page_Load(object sender, System.EventArgs e)
		{
            if(!Page.IsPostBack)
            {
                // Every first load builds the empty template table, so btnAddrow has a schema to
                // fall back on even when no bill is loaded.
                Table_Init();              
                // The client can send the literal text "null", which is treated the same as a
                // missing parameter.
                if(Request.QueryString["strNumber"] != null && Request.QueryString["strNumber"] !="null")
                {
                    // Comma-separated context: index 0 is the bill number, and indexes 3 to 6 are
                    // the order number, order line, process name and process number used by the
                    // lookups below.
                    string[] strarrary = Request.QueryString["strNumber"].Split(',');
                    this.ViewState.Add("senderNum",strarrary);
                    // A new bill starts with no lines, so the end_Add command is turned into
                    // btnAddrow. The form is then resubmitted so that the next postback appends
                    // the first empty row.
                    if(Session["Event"] != null && Session["Event"].ToString() == "end_Add")
                    {
                        Session.Remove("Event");
                        this.ViewState["Editing"] = "ON";
                        Session.Add("Event","btnAddrow");
                        // The form's action is reset so the resubmitted request does not carry
                        // strNumber again and re-enter this branch.
                        JSUtil.ExecuteBlock(this, "window.document.roleuntread_main_B.action=\"roleuntread_main_B.aspx?strNumber=null\";");
                        JSUtil.SubmitForm(this, "parent.frames['frame_main_B'].roleuntread_main_B");
                        return;
                    }
                        // Editing an existing bill: its saved lines are loaded from the database.
                        DataGridPro_Init(((string[])this.ViewState["senderNum"])[0]);//退料单号
                        JSUtil.ExecuteBlock(this, "window.document.roleuntread_main_B.action=\"roleuntread_main_B.aspx?strNumber=null\";");

                        return;
                }
            }

            if(Request.QueryString["db"] == "true")
            {
                // The action is reset to db=false before handling, so later posts from this form
                // do not repeat the double-click handling.
                JSUtil.ExecuteBlock(this, "window.document.roleuntread_main_B.action=\"roleuntread_main_B.aspx?db=false&txt=null\";");
                IsOnDBClick(Hidden1.Value);
                return;
            }
            if(Request.QueryString["cg"] == "true")
            {
                // txt carries the new cell value, and Hidden1 names which cell it belongs to.
                string cellValue = Request.QueryString["txt"].ToString();

                JSUtil.ExecuteBlock(this, "window.document.roleuntread_main_B.action=\"roleuntread_main_B.aspx?cg=false&txt=null\";");
                IsOnChang(Hidden1.Value, cellValue);
                
                return;
            }
            // A value picked in the warehouse dialog comes back as a string array in Session; only
            // its first element is used, for the cell recorded in RowNum.
            if(Session["strRow2"] != null && this.ViewState["RowNum"] != null)
            {
                string pickedValue = ((string[])Session["strRow2"])[0].ToString(); 
                Session.Remove("strRow2");
                Insert_To_TextBox(this.ViewState["RowNum"].ToString(), pickedValue);
                this.ViewState.Remove("RowNum");
            }
            // A picked material is consumed only if a target cell is recorded; the Session entry
            // is removed either way, so it cannot be applied to a later request.
            if(Session["selectMaterial"] != null)
            {
                if(this.ViewState["RowNum"] != null)
                {
                    Insert_To_TextBox(this.ViewState["RowNum"].ToString(), Session["selectMaterial"].ToString());
                    this.ViewState.Remove("RowNum");
                }
                Session.Remove("selectMaterial");
            }
         // Commands from the other frames. Each case removes the Session entry first, so a command
         // runs only once.
         if(Session["Event"] != null)
         {
            switch(Session["Event"].ToString())
            {
                // Drops all edit state and resubmits the frame, leaving an empty grid.
                case "Recover":
                    Session.Remove("Event");
                    this.ViewState.Remove("Editing");
                    this.ViewState.Remove("DTables");
                    this.ViewState.Remove("OldTableRowNum");
                    this.ViewState.Remove("senderNum");
                    JSUtil.SubmitForm(this, "parent.frames['frame_main_B'].roleuntread_main_B");
                    Table_Init();
                    break;
                case "btnAddrow":
                    Session.Remove("Event");
                    DTable =(System.Data.DataTable)this.ViewState["DTables"];
                    if(DTable != null)
                    {
                        // Values typed since the last post exist only in the posted form, so they
                        // are copied into the table before the row is added, or they would be lost
                        // on rebind.
                        DataGridPro_TOtable(DTable);//先存下已输入的行
                    }
                    btnAddrow(DTable);
                    break;
                case "btnCutrow":
                    Session.Remove("Event");
                    DTable =(System.Data.DataTable)this.ViewState["DTables"];
                    DataGridPro_DelRow(Hidden1.Value, DTable);
                    break;
                // Finishing the edit sends the table to the upper frame for saving.
                case "end_edit":
                    Session.Remove("Event");
                    DTable =(System.Data.DataTable)this.ViewState["DTables"];
                    Save_edit(DTable);
                    break;
                case "end_Save":
                    Session.Remove("Event");
                    // end_Save is put back into Session after removal, so the entry is still there
                    // after this request. The grid is then reloaded from the database for the same
                    // bill, and the edit state is cleared.
                    Session.Add("Event","end_Save");
                    DataGridPro_Init( ((string[])this.ViewState["senderNum"])[0]);
                    this.ViewState.Remove("DTables");
                    this.ViewState.Remove("OldTableRowNum");
                    this.ViewState.Remove("senderNum");
                    break;
            }
         }
		}
        #region Web 窗体设计器生成的代码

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
            this.Init += new System.EventHandler(this.roleuntread_main_B_Init);
        }
        #endregion
        /// <summary>
        /// Copies the posted input values back into the table, one row per rendered grid item. The
        /// input names follow edit_DataGrid's scheme: Row1 is the material, Row3 the warehouse,
        /// Row7 the return quantity and Row8 the auxiliary quantity.
        /// </summary>
        private void DataGridPro_TOtable(System.Data.DataTable DTable)//将控件中的数据保存到表中
        {
            for(int i=0; i<this.DataGridPro1.theDataGrid.Items.Count; i++)
            {
                DTable.Rows[i]["物料编号"] = Request.Form["Name" + i.ToString() + "Row1"];
                DTable.Rows[i]["仓库代号"] = Request.Form["Name" + i.ToString() + "Row3"];
                DTable.Rows[i]["退料数量"] = Request.Form["Name" + i.ToString() + "Row7"] == "" ? (object)DBNull.Value : Request.Form["Name" + i.ToString() + "Row7"];
                DTable.Rows[i]["辅助量"] = Request.Form["Name" + i.ToString() + "Row8"] == "" ? 0 : Convert.ToDouble(Request.Form["Name" + i.ToString() + "Row8"]);        
            }
            this.ViewState["DTables"] = DTable;
        }
        /// <summary>
        /// Captures the typed values, puts the table in Session["DTable_new"] with Flag "Save", and
        /// submits the upper frame's form so that page can pick them up.
        /// </summary>
        private void Save_edit(System.Data.DataTable DT)
        {
            DataGridPro_TOtable(DT);           
            DT =(System.Data.DataTable)this.ViewState["DTables"];
            Session["DTable_new"] = DT;
            Session.Add("Flag","Save");
            JSUtil.SubmitForm(this, "parent.frames['frame_main_T'].roleuntread_main_T");
        }
		private void DataGridPro_DelRow(string cellName, System.Data.DataTable DT)//删除行
        {        
            DTable = DT;
            // A bill always keeps at least one line: with fewer than two rows the request is
            // ignored.
            if(DTable.Rows.Count < 2)
            {
                return;
            }
            for(int i=0; i<DTable.Rows.Count; i++)
            {
                // A row matches when the named cell is its material, warehouse or return-quantity
                // input; for example, "Name2Row7" removes row index 2.
                if("Name" + i.ToString() + "Row1" == cellName || "Name" + i.ToString() + "Row3" == cellName || "Name" + i.ToString() + "Row7" == cellName)
                    {
                        DTable.Rows.RemoveAt(i);
                    }
            }
            // Rebinding renumbers the remaining rows, so the input names shift to the new indexes.
            DataGridShow(DTable);
            edit_DataGrid(DTable);
          
        }
        /// <summary>
        /// 自动填充
        /// </summary>
        /// <param name="cellName">文本框名称</param>
        /// <param name="cellValue">文本框值</param>
        private void IsOnChang(string cellName, string cellValue)
        {
            string s_sql;
            // Validates a hand-typed cell value. Material codes must exist in the current order
            // line's material usage, and warehouse codes must exist in the warehouse table. The
            // table changes only when the value checks out; otherwise an alert is shown and the
            // grid is left as it was.
            DTable =(System.Data.DataTable)this.ViewState["DTables"];
            SqlCommand mycmd = new SqlCommand();
            mycmd.Connection = sqlConnection1;
            sqlConnection1.Open();
            SqlDataReader my_dr;
            for(int i=0; i<DTable.Rows.Count; i++)
            {
                // The material check joins task usage with the material master, scoped to the
                // order number and order line at senderNum indexes 3 and 4.
                if("Name" + i.ToString() + "Row1" == cellName)
                {
                    s_sql = " select  * from 生产控制_任务用料 , 物料档案_基本档案 where ( 生产控制_任务用料.生产订单号 = @orderNo" 
                        + " ) and ( 生产控制_任务用料.生产订单行号 = @orderLine"
                        + " ) and ( 生产控制_任务用料.子项编号 = @materialCode"
                        + " ) and ( 生产控制_任务用料.子项编号 =物料档案_基本档案.物料编号) " ;
                    mycmd.CommandText = s_sql;
                    mycmd.Parameters.Add(new SqlParameter("@orderNo", ((string[])this.ViewState["senderNum"])[3].ToString()));//生产订单号
                    mycmd.Parameters.Add(new SqlParameter("@orderLine", ((string[])this.ViewState["senderNum"])[4].ToString()));//生产订单行号
                    mycmd.Parameters.Add(new SqlParameter("@materialCode", cellValue));
                    my_dr = mycmd.ExecuteReader();
                    if(!my_dr.Read())
                    {
                        JSUtil.Alert(this, "无效的物料编号输入！");
                        my_dr.Close();
                        sqlConnection1.Close();
                        return;
                    }
                    else
                    {
                        // The other typed values are captured before the validated code is
                        // written, so the rebind that follows keeps them.
                        DataGridPro_TOtable(DTable);
                        DTable.Rows[i]["物料编号"] = cellValue;
                    }
                    my_dr.Close();
                    sqlConnection1.Close();
                    DataGridShow(DTable);
                    edit_DataGrid(DTable);
                    return;
                }
                else if("Name" + i.ToString() + "Row3" == cellName)
                {
                    // The warehouse check only tests that the code exists; any match is accepted.
                    s_sql = "select  * from 仓储库存_仓库编号 where ( 仓库编号 = @warehouseCode ) ";
                    mycmd.CommandText = s_sql;
                    mycmd.Parameters.Add(new SqlParameter("@warehouseCode", cellValue));
                    my_dr=mycmd.ExecuteReader();
                    if(!my_dr.Read())
                    {
                        JSUtil.Alert(this, "无效的仓库编号输入！");
                        my_dr.Close();
                        sqlConnection1.Close();
                        return;
                        
                    }
                    else
                    {
                        DataGridPro_TOtable(DTable);
                        DTable.Rows[i]["仓库代号"] = cellValue;
                    }
                    my_dr.Close();
                    sqlConnection1.Close();
                    DataGridShow(DTable);
                    edit_DataGrid(DTable);
                    return;
                }
            }
            // Reached when no row matches the cell name; the connection opened above still needs
            // closing here.
            sqlConnection1.Close();
           
        }
                /// <summary>
                /// Applies a value chosen in a dialog to the cell recorded in ViewState["RowNum"].
                /// For a material cell, it looks up the material's units and the order's planned
                /// and issued quantities and batch, then fills the whole row. For a warehouse cell,
                /// the value is copied as is.
                /// </summary>
                private void Insert_To_TextBox(string cellName, string cellValue)
                {
                    // Without a recorded target cell there is nothing to fill.
                    if(this.ViewState["RowNum"] != null)
                    {
                        DTable = (System.Data.DataTable)this.ViewState["DTables"];
                        for(int i=0; i<DTable.Rows.Count; i++)
                        {
                            if("Name" + i.ToString() + "Row1" == cellName)
                            {
                                string[] pickedValues;
                                char[] charArray = new char[1];
                                
                                charArray[0] = ',';
                                // The picked value can hold several comma-separated fields; only
                                // the first, the material code, is used.
                                pickedValues = cellValue.Split(charArray);      
                                SqlCommand mycmd = new SqlCommand();
                                mycmd.Connection = sqlConnection1;
                                sqlConnection1.Open();                              
                                    // First query: stock unit, auxiliary-quantity control, batch
                                    // management and auxiliary unit, joined across the three
                                    // material master tables on the material code.
                                    mycmd.CommandText =
                                        " select 物料档案_数量档案.库存单位 , 物料档案_控制档案.辅助量控制, 物料档案_控制档案.批次管理 , ";
                                        mycmd.CommandText += " 物料档案_数量档案.辅助单位 from 物料档案_基本档案 ,物料档案_控制档案 ,物料档案_数量档案  ";
                                        mycmd.CommandText = mycmd.CommandText + " where ( 物料档案_基本档案.物料编号 = @materialCode ) and (物料档案_控制档案.物料编号=物料档案_基本档案.物料编号) ";
                                        mycmd.CommandText += " and ( 物料档案_数量档案.物料编号 =物料档案_基本档案.物料编号)";
                                        mycmd.Parameters.Add(new SqlParameter("@materialCode", pickedValues[0].ToString()));
                                SqlDataReader my_dr;
                                my_dr=mycmd.ExecuteReader();
                                if(!my_dr.Read())
                                {
                                    JSUtil.Alert(this, "无此记录！");
                                    my_dr.Close();
                                    sqlConnection1.Close();
                                    return;
                                }
                                else
                                {
                                    // The reader is closed and the parameters cleared so the same
                                    // command and connection can run the second query.
                                    string[] materialInfo = new string[]{my_dr.GetValue(0).ToString(), my_dr.GetValue(1).ToString(), my_dr.GetBoolean(2).ToString(), my_dr.GetValue(3).ToString()};//库存单位
                                    string[] searchNumber = (string[])this.ViewState["senderNum"];
                                    my_dr.Close();
                                    mycmd.CommandText = "";
                                    mycmd.Parameters.Clear();
                                    // Second query: the task's required and already-issued
                                    // quantities (null becomes 0) and its batch, matched on order
                                    // number, order line, process name, material and process
                                    // number from senderNum indexes 3 to 6.
                                    mycmd.CommandText = " select coalesce ( 数量1, 0 ) , coalesce (数量2, 0 ) ,批次编号 from 生产控制_任务用料  " 
                                        + " where ( 生产订单号 = @orderNo"  
                                        + " ) and ( 生产订单行号= @orderLine" 
                                        + " ) and ( 工序名称= @processName" 
                                        + " )  ";
                                        mycmd.CommandText += " and ( 子项编号= @materialCode ) and ( 工序号= @processNo ) " ;
                                        mycmd.Parameters.Add(new SqlParameter("@orderNo", searchNumber[3]));
                                        mycmd.Parameters.Add(new SqlParameter("@orderLine", searchNumber[4]));
                                        mycmd.Parameters.Add(new SqlParameter("@processName", searchNumber[5]));
                                        mycmd.Parameters.Add(new SqlParameter("@materialCode", pickedValues[0].ToString()));
                                        mycmd.Parameters.Add(new SqlParameter("@processNo", searchNumber[6]));
                                        
                                    my_dr=mycmd.ExecuteReader();
                                    if(!my_dr.Read())
                                    {
                                        JSUtil.Alert(this, "无此记录！");
                                        my_dr.Close();
                                        sqlConnection1.Close();
                                        return;
                                    }
                                    // Both lookups must succeed before anything is written, so a
                                    // failed lookup leaves the row untouched.
                                    DTable.Rows[i]["物料编号"] = pickedValues[0];
                                    DTable.Rows[i]["库存单位"] = materialInfo[0]; 
                                    DTable.Rows[i]["辅助单位"] = materialInfo[3];
                                    
                                    DTable.Rows[i]["应领量"] = my_dr.GetValue(0).ToString();
                                    DTable.Rows[i]["已领料量"] = my_dr.GetValue(1).ToString();
                                    DTable.Rows[i]["批次编号"] = my_dr.GetValue(2).ToString(); 
                                    my_dr.Close();
                                    sqlConnection1.Close();
                                    DataGridShow(DTable);
                                    edit_DataGrid(DTable);
                                    return;
                                }
                            }
                            else if("Name" + i.ToString() + "Row3" == cellName)
                            {
                                // Warehouse picks are not checked against the database here,
                                // unlike typed warehouse codes in IsOnChang.
                                DTable.Rows[i]["仓库代号"] = cellValue;
                                DataGridShow(DTable);
                                edit_DataGrid(DTable);
                                return;
                            }
                        }
                    }
                }
                /// <summary>
                /// Handles a double-click on a material or warehouse input. It records the target
                /// cell in ViewState["RowNum"] and opens the matching selection dialog; Page_Load
                /// applies the picked value on a later request.
                /// </summary>
                private void IsOnDBClick(string cellName)
                {
                    DTable =(System.Data.DataTable)this.ViewState["DTables"];
                    for(int i=0; i<DTable.Rows.Count; i++)
                    {
                           
                         if("Name" + i.ToString() + "Row1" == cellName)
                        {  
                            if(this.ViewState["senderNum"] != null)
                            {
                                string[] taskInfo ={
                                                   ((string[])this.ViewState["senderNum"])[3].ToString(), //生产订单号
                                                   ((string[])this.ViewState["senderNum"])[4].ToString(), //生产订单行号
                                                   ((string[])this.ViewState["senderNum"])[5].ToString(),  //工序名称
                                                   ((string[])this.ViewState["senderNum"])[6].ToString()  //工序号
                                               };
                                // The material dialog receives the order and process context
                                // through Session. Without senderNum, no dialog opens for a
                                // material cell.
                                Session.Add("Material_info",taskInfo);
                                this.ViewState.Add("RowNum","Name" + i.ToString() + "Row1");   
													JSUtil.OpenDialog(this, "rolemateriel_selectMaterial_dialog.aspx", 500, 400, "roleuntread_main_B");
                            }
                        }
                        else if("Name" + i.ToString() + "Row3" == cellName)
                        {
                            this.ViewState.Add("RowNum","Name" + i.ToString() + "Row3");
                            JSUtil.OpenDialog(this, "../Working/editrole_select_producenum_son_2_dialog.aspx", 500, 400, "roleuntread_main_B");
                        }
                    }
                    
                }                
                /// <summary>
                /// Replaces the bound text of each rendered cell with an HTML input named
                /// "Name{row}Row{column}", which is the key every other handler uses to find the
                /// row. Cell (i, j) shows table column j, so the grid and table column orders must
                /// agree.
                /// </summary>
                private void edit_DataGrid(System.Data.DataTable DT)
                {
                    string name = "";
                    DTable = DT;
                    int linenum = DataGridPro1.theDataGrid.Items.Count;
                    int linenum2 = DataGridPro1.theDataGrid.Columns.Count;
                    for(int i=0; i<linenum; i++)
                    {
                        for(int j=0; j<linenum2; j++)
                        {
                            // For example, row 2, column 3 (the warehouse) becomes "Name2Row3".
                            name = "Name" + i.ToString() + "Row" + j.ToString();
                            DataGridPro1.theDataGrid.Items[i].Cells[j].Style.Add("TEXT-ALIGN","center");
                            // Material and warehouse inputs are editable and wired to the
                            // client-side double-click, focus and change handlers, which pass the
                            // input's own name.
                            if(j == 1 || j == 3)//物料编号
                            {
                                DataGridPro1.theDataGrid.Items[i].Cells[j].Text = 
                                    string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow\" title=\"请双击文本框\"  value=\"{1}\" type=\"text\"  ondblclick=\"Onclick('{2}',this);\" OnFocus=\"return  DataGridPro_OnFocus('{3}')\" onchange=\"Chang('{4}',this);\">",name, HttpUtility.HtmlEncode(DTable.Rows[i][j].ToString()),name, name,name);
                            }  
                            if(j == 4)//批次号
                            {
                                // A batch that is null or the asterisk marker is shown read-only;
                                // a real batch gets an editable input with its own double-click
                                // handler.
                                if(DTable.Rows[i]["批次编号"] == System.DBNull.Value || DTable.Rows[i]["批次编号"].ToString() == "**********")
                                {
                                    DataGridPro1.theDataGrid.Items[i].Cells[j].Text = 
                                        string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\"  readonly value=\"{1}\"   type=\"text\">", name,"**********");
                                }
                                else
                                {
														DataGridPro1.theDataGrid.Items[i].Cells[j].Text = 
                                        string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow;\"  value=\"{1}\"  type=\"text\"     OnDblClick=\"return DataGridPro_OnDblClick('{2}')\"  >", name, HttpUtility.HtmlEncode(DTable.Rows[i][j].ToString()), name);
                                }

                            }
                            if(j == 7)//退料数量
                            {
                                DataGridPro1.theDataGrid.Items[i].Cells[j].BackColor = System.Drawing.Color.LightBlue;
                                DataGridPro1.theDataGrid.Items[i].Cells[j].Text =
                                    string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightblue\" value=\"{1}\" type=\"text\"  onkeydown=\"MyOnKeyDown()\" onkeyup=\"MyOnKeyUp()\" OnFocus=\"return  DataGridPro_OnFocus('{2}')\">", name,HttpUtility.HtmlEncode(DTable.Rows[i][j].ToString()), name);
                            }
                            if(j == 8)//辅助量
                            {
                                // A new row has a null auxiliary quantity, shown as a read-only
                                // "0". Once DataGridPro_TOtable has stored 0, the input becomes
                                // editable and the 0 is shown as blank.
                                if(DTable.Rows[i]["辅助量"].ToString().ToString() == "")
                                {
                                    DataGridPro1.theDataGrid.Items[i].Cells[j].Text = 
                                        string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px\"  readonly value=\"{1}\"  type=\"text\">", name, "0");
                                }
                                else
                                {
                                    DataGridPro1.theDataGrid.Items[i].Cells[j].Text =
                                        string.Format("<INPUT name=\"{0}\"    style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: right\"  value=\"{1}\"  type=\"text\">", name, DTable.Rows[i][j].ToString()=="0" ? "" : HttpUtility.HtmlEncode(DTable.Rows[i][j].ToString()));
                                }
                            } 

                        }
                    }
                }
                /// <summary>
                /// Appends one empty row and redraws the grid. Without a working table it falls
                /// back to the empty template from Table_Init and makes that the working table.
                /// </summary>
                private void btnAddrow(System.Data.DataTable DT)//增加行
                {
                    DTable = DT;
                    if(DTable == null)
                    {
                        DTable =(System.Data.DataTable)this.ViewState["DTable"];
                        this.ViewState["DTables"] = this.ViewState["DTable"];
                    }
                    DataRow mydr = DTable.NewRow();
                    DTable.Rows.Add(mydr);
                    DataGridShow(DTable);
                    edit_DataGrid(DTable);			
                }
                /// <summary>
                /// 显示序号
                /// </summary>
                /// <param name="DT">需要显示序号的 DataTable对象 </param>
                private void DataGridShow(System.Data.DataTable DT)
                {
                    // Line numbers are always rewritten as 1..n, so after deleting the second of
                    // three rows, the rest read 1 and 2.
                    for(int i=0; i<DT.Rows.Count; i++)
                    {
                        DT.Rows[i]["行号"] = i+1;
                    }
                    DataGridPro1.DataSource = DT;
                    DataGridPro1.DataBind();
                }
                /// <summary>
                /// Builds an empty table with the same columns as DataGridPro_Init, used as a
                /// template for new bills and for resets.
                /// </summary>
                private void Table_Init()
                {
                    string str_sql = " SELECT   仓储库存_业务子表.行号 ,  仓储库存_业务子表.物料编号 ,仓储库存_业务子表.库存单位 ,     仓储库存_业务子表.调入仓库 as 仓库代号,     仓储库存_业务子表.批次编号 ,生产控制_任务用料.数量1 as 应领量 ,  coalesce(生产控制_任务用料.数量2,0) as 已领料量,   仓储库存_业务子表.数量 as 退料数量 , 仓储库存_业务子表.辅助量 , 物料档案_数量档案.辅助单位 ,  ";
                    str_sql += " 仓储库存_业务子表.采购订单号 ,    仓储库存_业务子表.采购订单行号 ,        ";
                    str_sql += " 仓储库存_业务子表.采购数量 ,          仓储库存_业务子表.组号 ,   仓储库存_业务子表.影响成本 ,";
                    str_sql +="    仓储库存_业务子表.工序名称 ,     物料档案_控制档案.辅助量控制 ,";
                    str_sql +="  物料档案_控制档案.批次管理 ,                    仓储库存_业务子表.工序号 ,仓储库存_业务子表.业务编号 ,  仓储库存_业务子表.单据编号   ";
                    str_sql += " FROM 仓储库存_业务子表 , 生产控制_任务用料 ,  物料档案_基本档案  ,  物料档案_数量档案,   物料档案_控制档案  ";
                    // The always-false condition returns no rows, only the column schema.
                    str_sql += " WHERE 1=2";
                    
                    DBZenberia db = new DBZenberia();
                    db.ExecuteSelectCommand(str_sql, "仓储库存_业务子表");
                    // Rows from an earlier table are cleared before it is replaced.
                    if(DTable != null)
                    {
                        DTable.Clear();
                    }
                    DTable = db.theDataSet.Tables["仓储库存_业务子表"];
                    this.ViewState["DTable"] = DTable;
                    DataGridShow(DTable);
                   
                }
                /// <summary>
                /// Loads the lines of one return bill. Each warehouse line is joined to its order's
                /// task usage and to the material master tables.
                /// </summary>
                private void DataGridPro_Init(string billNo)
                {
                    string sql = " SELECT   仓储库存_业务子表.行号 ,  仓储库存_业务子表.物料编号 ,仓储库存_业务子表.库存单位 ,     仓储库存_业务子表.调入仓库 as 仓库代号,     仓储库存_业务子表.批次编号 ,生产控制_任务用料.数量1 as 应领量 ,  coalesce(生产控制_任务用料.数量2,0) as 已领料量,   仓储库存_业务子表.数量 as 退料数量 , 仓储库存_业务子表.辅助量 , 物料档案_数量档案.辅助单位 ,  ";
                        sql += " 仓储库存_业务子表.采购订单号 ,    仓储库存_业务子表.采购订单行号 ,        ";
                        sql += " 仓储库存_业务子表.采购数量 ,          仓储库存_业务子表.组号 ,   仓储库存_业务子表.影响成本 ,";
                        sql +="    仓储库存_业务子表.工序名称 ,     物料档案_控制档案.辅助量控制 ,";
                        sql +="  物料档案_控制档案.批次管理 ,                    仓储库存_业务子表.工序号 ,仓储库存_业务子表.业务编号 ,  仓储库存_业务子表.单据编号   ";
                        sql += " FROM 仓储库存_业务子表 , 生产控制_任务用料 ,  物料档案_基本档案  ,  物料档案_数量档案,   物料档案_控制档案  ";
                        sql += " WHERE ( 生产控制_任务用料.生产订单号 = 仓储库存_业务子表.采购订单号 ) and          ( 生产控制_任务用料.生产订单行号 = 仓储库存_业务子表.采购订单行号 ) ";
                     sql += " and   ( 生产控制_任务用料.工序名称 = 仓储库存_业务子表.工序名称 ) and  ";
                    sql += " ( 物料档案_数量档案.物料编号=物料档案_基本档案.物料编号 )   and ";
                     sql += " ( 物料档案_控制档案.物料编号=物料档案_基本档案.物料编号 )  and   ";
                    sql += " ( 生产控制_任务用料.子项编号 = 仓储库存_业务子表.物料编号 ) and    ";

                        sql += " ( 生产控制_任务用料.批次编号 = 仓储库存_业务子表.批次编号 ) and ";
                        sql += " ( 仓储库存_业务子表.物料编号 = 物料档案_基本档案.物料编号 ) and   ";
                        // Only business code '8102' lines of this bill are loaded. Single quotes
                        // in the bill number are doubled so it stays one SQL string literal.
                        sql += " ( ( 仓储库存_业务子表.业务编号 = '8102' ) and ( 仓储库存_业务子表.单据编号 = '"+billNo.Replace("'", "''") +"' ) ) ";
                        sql += " ORDER BY 仓储库存_业务子表.业务编号          ASC,  ";
                        sql +=" 仓储库存_业务子表.单据编号          ASC,           仓储库存_业务子表.行号          ASC   ";
                        DBZenberia db = new DBZenberia();
                    db.ExecuteSelectCommand(sql, "仓储库存_业务子表");
                    DTable = db.theDataSet.Tables["仓储库存_业务子表"];
                    
                    DataGridShow(DTable);
                    this.ViewState["DTables"] = DTable;

                    // A second reference and the loaded row count are kept, presumably for later
                    // comparison with the edited table.
                    this.ViewState["old_DTable"] = DTable;
                    this.ViewState["OldTableRowNum"] = DTable.Rows.Count;
                  
                }

       /// <summary>
       /// Builds the grid's bound columns on each request during Init. The names are both header
       /// text and DataField, so they must match the SELECT aliases.
       /// </summary>
       private void roleuntread_main_B_Init(object sender, EventArgs e)
        {
            this.DataGridPro1.szColumnsWidth = "40,60,60,60,60,56,68,60,60,60,60";
            System.Web.UI.WebControls.BoundColumn NewColumn;
            string[] columnNames = new string[]{"行号","物料编号","库存单位","仓库代号","批次编号","应领量","已领料量","退料数量","辅助量","辅助单位"};
            for(int i = 0; i <columnNames.Length; i ++)
                    {
                        NewColumn = new System.Web.UI.WebControls.BoundColumn();
                        NewColumn.HeaderText = columnNames[i].ToString();
                        NewColumn.DataField	= columnNames[i].ToString();   
                        // The row number, material, warehouse and return-quantity headers get the
                        // MustFillItem style.
                        if(i == 0 || i == 1 || i == 3 || i == 7)
                        {
                            NewColumn.HeaderStyle.CssClass = "MustFillItem";
                        }
                        DataGridPro1.theDataGrid.Columns.Add(NewColumn);

                    }
        }
    
    }

}
