/*
 * Edits the rows of one forecast, named by the number in txtPreNo, in a grid of text boxes. Each
 * saved row goes to 计划管理_预测销售, and a matching requirement row goes to 计划管理_供需展开. Page_Load checks
 * its cases in a fixed order: a grid double-click that opens a picker dialog, then values a dialog
 * left in Session, then a material-number edit, then the first load, then a toolbar command passed
 * through Session from the frame00 page. The edited cell's row and column travel between requests
 * in ViewState as RowColumn, and HiddenEvent carries mode markers. Reads run stored procedures
 * into theDataSet, and each write method runs its statements in one SqlTransaction on the shared
 * connection.
 */
namespace brametra.PlanManage.MrpSource
{
    using System;
    using System.Data;
    using System.Drawing;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using System.Data.SqlClient;
    using System.Collections;
    using System.Configuration;
    using brametra.CustomControl;

    /// <summary>
    /// Code-behind for the page. ASP.NET creates a new instance for each request, so every field
    /// below starts fresh each time. Anything that must survive a postback is kept in ViewState, in
    /// Session or in the posted grid text boxes.
    /// </summary>
    public class input02 : System.Web.UI.Page
    {
        /// <summary>
        /// Holds text-box rows built by input02_Init. Their Cells indices 0 to 7 are 行号, 物料编号,
        /// 物料名称, 产品配制, 销售单位, 数量, 完工日期 and 供应日期, and every Cells[n] cast in this class follows that
        /// order.
        /// </summary>
        protected brametra.CustomControl.DataGridPro DataGridPro1;
        protected System.Web.UI.WebControls.Label Label1;
        /// <summary>
        /// Every load, save and delete uses this forecast number. It becomes read-only and grey
        /// while a forecast is opened for adding or editing, and white and editable again after a
        /// save.
        /// </summary>
        protected System.Web.UI.WebControls.TextBox txtPreNo;
        protected System.Web.UI.HtmlControls.HtmlInputHidden HiddenValue;
        /// <summary>
        /// A hidden input whose value survives postbacks. It carries EditData while an existing
        /// forecast is edited, SaveOk after a row save or cut, and txtPreNo_dblclicked when the
        /// forecast picker is requested.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden HiddenEvent;
  
        /// <summary>
        /// Every method shares these command objects and sets CommandText, CommandType and
        /// Parameters itself before running one, so no setting carries meaning from one call to the
        /// next.
        /// </summary>
        protected System.Data.SqlClient.SqlCommand theSqlSelectCommand = new SqlCommand();
        protected System.Data.SqlClient.SqlCommand theSqlInsertCommand = new SqlCommand();
        protected System.Data.SqlClient.SqlCommand theSqlDeleteCommand = new SqlCommand();
        protected System.Data.SqlClient.SqlCommand theSqlUpdateCommand = new SqlCommand();
        /// <summary>
        /// Each write method and GetPreNoCount open and close this connection by hand.
        /// SqlDataAdapter.Fill opens and closes it by itself when it is closed.
        /// </summary>
        protected System.Data.SqlClient.SqlConnection theSqlConnection = new SqlConnection();
        protected System.Data.SqlClient.SqlDataAdapter theSqlDataAdapter = new SqlDataAdapter();
        /// <summary>
        /// Holds two tables per request: the 计划管理_预测销售 rows of the current forecast, and the 物料信息
        /// rows that MaterInfo loads for one material number.
        /// </summary>
        protected System.Data.DataSet theDataSet=new DataSet();
        protected System.Data.SqlClient.SqlCommandBuilder SqlBuilder=null;

        /// <summary>
        /// Most branches end with return, so the first matching case decides the request. A
        /// double-click post returns before any pending Session value is applied. A dialog's
        /// Session value is applied before any toolbar command. Only the first-load branch falls
        /// through to the toolbar switch.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            // Must run before any database call in this request, because the connection and
            // command objects are created new with each page instance.
            PrepareSqlOperation();

            // The handler is attached again on every request because it lives on the new page
            // instance. It records the selected rows that a later CutRow command deletes.
            this.DataGridPro1.functionSelectedIndexChangedEventHandler += new DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);

            // The post counts as a double-click only when both hidden index fields are present and
            // non-empty. An empty string is treated like a missing field.
            if(Request["iHiddenMouseDblClickedColumnIndex"]!=null&&Request["iHiddenMouseDblClickedColumnIndex"]!=""
                &&Request["iHiddenMouseDblClickedRowIndex"]!=null&&Request["iHiddenMouseDblClickedRowIndex"]!="")
            {

                // The clicked cell is stored as strings in ViewState. The Session branches below
                // use it to find the same cell on the postback that follows the dialog.
                Hashtable htRC=new Hashtable(2);

                htRC["Row"]=Request["iHiddenMouseDblClickedRowIndex"].ToString();

                htRC["Column"]=Request["iHiddenMouseDblClickedColumnIndex"].ToString();

                this.ViewState.Add("RowColumn",htRC);
            

                // Column indices from the client are one higher than the server-side Cells index.
                // Column 2 is Cells[1], 物料编号, so the material picker opens.
                if(Request["iHiddenMouseDblClickedColumnIndex"].Equals("2"))
                {//点击物料编号
                    JSUtil.OpenDialog(this,"mater.aspx",680,480,"input02"); 
                    return;
                }

                // Columns 7 and 8 map to Cells[6] and Cells[7], the 完工日期 and 供应日期 cells, so the
                // date picker opens.
                if(Request["iHiddenMouseDblClickedColumnIndex"].Equals("7")
                    ||Request["iHiddenMouseDblClickedColumnIndex"].Equals("8"))
                {//双击完工日期或供应日期
                    JSUtil.OpenDialog(this,"date.aspx",230,215,"input02"); 
                    return;                
                }

                // Column 4 maps to Cells[3], 产品配制. The configuration dialog needs the product
                // series of the material typed in Cells[1] of the same row.
                if(Request["iHiddenMouseDblClickedColumnIndex"].Equals("4"))
                {//双击产品配制
                    // The row index comes from the request text stored above. int.Parse throws if
                    // that text is not a number.
                    int  index=int.Parse(htRC["Row"].ToString());
                    string val=((TextBox)(((TableRow)DataGridPro1.theDataGrid.Items[index]).Cells[1].Controls[0])).Text.Trim();
                    
                    // MaterInfo refills 物料信息, so Rows[0] below belongs to this row's material. An
                    // unknown material opens no dialog.
                    if(this.MaterInfo(val)!=-1)
                    {
                        string strProduct=theDataSet.Tables["物料信息"].Rows[0]["产品系列"].ToString().Trim();
                        // A material with no product series opens no dialog, and RowColumn stays
                        // in ViewState.
                        if (strProduct.Trim()=="")
                        {
                            return;
                        }
                        else
                        {
                            // The series reaches the configuration dialog through Session.
                            // Session.Add overwrites any earlier value under the same key.
                            Session.Add("strProduct",strProduct);

                            JSUtil.OpenDialog(this,"../../ProductData/BillOfMaterials/chooseitem.dialog.aspx",500,330,"top.frames['frame01'].input01"); 
                        }
                    }
                }
                
                // Every double-click request ends here, whether or not a dialog was opened.
                return;
            }


            // A chosen material number is applied on a later postback into the cell saved in
            // RowColumn. This branch relies on that ViewState entry: without it the Hashtable cast
            // yields null and the lookups throw.
            if(Session["ChooseMaterNo"]!=null)
            {     
                // Example: a double-click at row 3, column 2 stored Row "3" and Column "2", so the
                // number is written into Cells[1] of grid item 3.
                int iRowIndex=System.Convert.ToInt32(((Hashtable)this.ViewState["RowColumn"])["Row"]);
                int iColumnIndex=System.Convert.ToInt32(((Hashtable)this.ViewState["RowColumn"])["Column"]);

                ((TextBox)(((TableRow)DataGridPro1.theDataGrid.Items[iRowIndex]).Cells[iColumnIndex-1].Controls[0])).Text=Session["ChooseMaterNo"].ToString().Trim();

                // When the number is a known material, its name goes into Cells[2] and its sales
                // unit into Cells[4], both read from 物料信息.
                if(this.MaterInfo(Session["ChooseMaterNo"].ToString().Trim())!=-1)
                {
                    ((TextBox)(((TableRow)DataGridPro1.theDataGrid.Items[iRowIndex]).Cells[2].Controls[0])).Text=theDataSet.Tables["物料信息"].Rows[0]["物料名称"].ToString().Trim();
                    ((TextBox)(((TableRow)DataGridPro1.theDataGrid.Items[iRowIndex]).Cells[4].Controls[0])).Text=theDataSet.Tables["物料信息"].Rows[0]["销售单位"].ToString().Trim();
                    string strProduct=theDataSet.Tables["物料信息"].Rows[0]["产品系列"].ToString().Trim();
                    // A non-empty product series chains straight into the configuration dialog, so
                    // a material and its configuration are picked in one sequence.
                    if (strProduct!=null && strProduct!="")
                    {
                        Session.Add("strProduct",strProduct);

                        // The configuration dialog answers into the column-4 cell of this row.
                        Hashtable htRC=(Hashtable)this.ViewState["RowColumn"];
                        htRC["Column"]="4";
                        this.ViewState["RowColumn"]=htRC;

                        JSUtil.OpenDialog(this,"../../ProductData/BillOfMaterials/chooseitem.dialog.aspx",500,330,"top.frames['frame01'].input01"); 
                        // Cleared before the return so the chosen number is not written again.
                        // RowColumn is kept, now pointing at column 4, for the strProductItem
                        // branch below.
                        Session["ChooseMaterNo"]=null;
                        return;
                    }
                }
                // The Session value is cleared, and the saved cell too unless a configuration
                // dialog was opened above, so the value is applied
                // once and is not reapplied on the next postback.
                Session["ChooseMaterNo"]=null;
                this.ViewState["RowColumn"]=null; 
 
                return;
            }

            // A chosen forecast number replaces the text box, and the grid is reloaded for it.
            // Remove runs before the load, so a failed load is not retried on the next postback.
            if(Session["ChooseForecastNo"]!=null)
            {
                this.txtPreNo.Text=Session["ChooseForecastNo"].ToString().Trim();

                Session.Remove("ChooseForecastNo"); 

                // On failure GetPoreSales has already shown an alert, and the grid is not rebound.
                if(GetPoreSales(txtPreNo.Text.Trim())==-1)
                    return; 

                DataGridPro1.DataSource=theDataSet.Tables["计划管理_预测销售"];

                DataGridPro1.DataBind(); 
            
                return;
            }

            // A chosen date goes into Cells[column-1] of the saved cell. Both the Session value
            // and RowColumn are cleared, so the date is applied only once.
            if(Session["ChooseDate"]!=null)
            {
                int iRowIndex=Convert.ToInt32(((Hashtable)ViewState["RowColumn"])["Row"]);
                int iColumnIndex=Convert.ToInt32(((Hashtable)ViewState["RowColumn"])["Column"]);

                ((TextBox)(((TableRow)DataGridPro1.theDataGrid.Items[iRowIndex]).Cells[iColumnIndex-1].Controls[0])).Text=Session["ChooseDate"].ToString().Trim();
                Session["ChooseDate"]=null;
                ViewState["RowColumn"]=null;
                return;
            }
    
            // The configuration choice goes into the saved cell. After the material branch set
            // Column to "4", that cell is Cells[3], 产品配制.
            if(Session["strProductItem"]!=null)
            {     
                int iRowIndex=Convert.ToInt32(((Hashtable)ViewState["RowColumn"])["Row"]);
                int iColumnIndex=Convert.ToInt32(((Hashtable)ViewState["RowColumn"])["Column"]);

                ((TextBox)(((TableRow)DataGridPro1.theDataGrid.Items[iRowIndex]).Cells[iColumnIndex-1].Controls[0])).Text=Session["strProductItem"].ToString().Trim();
                Session["strProductItem"]=null;
                ViewState["RowColumn"]=null;
                return;
            }

            
            
            // The marker is cleared before the forecast picker opens, so the next postback does
            // not open it again.
            if (HiddenEvent.Value!="" && HiddenEvent.Value=="txtPreNo_dblclicked")
            {
                HiddenEvent.Value=null;
                JSUtil.OpenDialog(this,"input03.aspx",500,330,"top.frames['frame01'].input01"); 

                return;
            }
       
            // A text change in the grid posts its row and column. The changed cell,
            // Cells[column-1], is treated as a material number and looked up.
            if(Request["iHiddenTextChangeColumnIndex"]!=null&&Request["iHiddenTextChangeColumnIndex"]!=""
                &&Request["iHiddenTextChangeRowIndex"]!=null&&Request["iHiddenTextChangeRowIndex"]!="")
            {

                int iRowIndex=Convert.ToInt32(Request["iHiddenTextChangeRowIndex"]);
                int iColumnIndex=Convert.ToInt32(Request["iHiddenTextChangeColumnIndex"]);

            
                string val=((TextBox)(((TableRow)DataGridPro1.theDataGrid.Items[iRowIndex]).Cells[iColumnIndex-1].Controls[0])).Text.Trim();
                // An unknown number clears the next cell, Cells[column], and an alert asks for a
                // new number. For column 2 that clears Cells[2], 物料名称.
                if(this.MaterInfo(val)==-1)
                {
                    ((TextBox)(((TableRow)DataGridPro1.theDataGrid.Items[iRowIndex]).Cells[iColumnIndex].Controls[0])).Text=null;
                    JSUtil.Alert(this,"物料编号不存在，重新输入！");
                    return;
                }
                else
                {
                    ((TextBox)(((TableRow)DataGridPro1.theDataGrid.Items[iRowIndex]).Cells[2].Controls[0])).Text=theDataSet.Tables["物料信息"].Rows[0]["物料名称"].ToString().Trim();
                    ((TextBox)(((TableRow)DataGridPro1.theDataGrid.Items[iRowIndex]).Cells[4].Controls[0])).Text=theDataSet.Tables["物料信息"].Rows[0]["销售单位"].ToString().Trim();
                    // A known number fills the name and sales unit as in the picker branch. A
                    // non-empty product series also opens the configuration dialog.
                    string strProduct=theDataSet.Tables["物料信息"].Rows[0]["产品系列"].ToString().Trim();
                    if (strProduct!=null && strProduct!="")
                    {
                        Session.Add("strProduct",strProduct);

                        JSUtil.OpenDialog(this,"../../ProductData/BillOfMaterials/chooseitem.dialog.aspx",500,330,"top.frames['frame01'].input01"); 
                    }
                }
            
                return;
            }

            // The first load binds whatever pr_input02 returns for an empty forecast number. It
            // does not return, so a toolbar command already waiting in Session is still handled
            // below.
            if (!IsPostBack )
            {
            
                this.GetPoreSales("");

                // White marks the number as editable. The AddNew, AddOneRow and EditData cases
                // turn it grey when they lock it.
                this.txtPreNo.BackColor=System.Drawing.Color.White;

                DataGridPro1.DataSource=theDataSet.Tables["计划管理_预测销售"];

                DataGridPro1.DataBind(); 
            }

            // Toolbar commands come from the frame00 page through Session. Each case removes the
            // key first, so a refresh does not repeat the command.
            if(Session["input00_EventArgs"] != null) 
            {   
                // Each case removes the key before doing anything else, so the same command is
                // never run twice, even when it fails partway.
                switch(Session["input00_EventArgs"].ToString())
                {
                    // Starts a new forecast. The number must be non-empty, and pr_PreNoCount must
                    // count no existing rows for it.
                    case "AddNew":
                    {
                        Session.Remove("input00_EventArgs"); 
                         
                        if(this.txtPreNo.Text.Trim()=="") return;

                        // A count above zero means the number is already used. Focus goes back to
                        // the text box along with the alert.
                        if(GetPreNoCount(txtPreNo.Text.Trim())>0)
                        {
                            JSUtil.ExecuteStartup(this,"document.all.txtPreNo.focus();");
                            JSUtil.Alert(this,"资料重复！");
                            return;
                        }

                        // Loads and binds the rows for the new number. The load result is not
                        // checked here.
                        GetPoreSales(txtPreNo.Text.Trim());
                        
                        DataGridPro1.DataSource=theDataSet.Tables["计划管理_预测销售"];
                        
                        DataGridPro1.DataBind(); 
            
                        txtPreNo.ReadOnly=true;
                        txtPreNo.BackColor=System.Drawing.Color.Gray;

                        // Tells the frame00 page through Session that the number was accepted,
                        // then posts that page's input00 form so it reads the value.
                        Session.Add("input00_EventArgs","ValueIsNotRepeat");

                        JSUtil.SubmitForm(this,"top.frames['frame00'].input00");

                        return;
                    }

                    // Before a row is added, the last grid row is saved with SaveAdd, unless
                    // HiddenEvent says the rows are already saved (SaveOk) or are being edited
                    // (EditData); in the edit case SaveEdit writes them later.
                    case "AddOneRow":
                    {
                        Session.Remove("input00_EventArgs");

                        // The && chain calls SaveAdd only when the earlier tests pass. Example:
                        // with 3 rows and HiddenEvent empty, SaveAdd(2) inserts the third row. A
                        // failed save clears HiddenEvent and stops the command.
                        int iRows=DataGridPro1.theDataGrid.Items.Count;

                        if(iRows>0 && HiddenEvent.Value!="SaveOk" && HiddenEvent.Value!="EditData"
                           && this.SaveAdd(iRows-1)==-1)
                        {//最后一行保存不成功，退出
                            HiddenEvent.Value=null;
                            return;
                        }
                        

                        this.txtPreNo.ReadOnly=true;
                        txtPreNo.BackColor=System.Drawing.Color.Gray;
                        HiddenEvent.Value=null;
                        
                        // The grid is reloaded from the database, then an empty row is appended.
                        // Its 行号 comes from the seed GetPoreSales set: if the posted grid's last
                        // 行号 was 3, the new row gets 4.
                        if(this.GetPoreSales(txtPreNo.Text.Trim())==-1) return;   

                        DataRow drTemp=theDataSet.Tables["计划管理_预测销售"].NewRow();                     
                        theDataSet.Tables["计划管理_预测销售"].Rows.Add(drTemp);
                        
                        DataGridPro1.DataSource=theDataSet.Tables["计划管理_预测销售"];
                        DataGridPro1.DataBind(); 
            
                        return;
                    }
                    // The text box is unlocked before the save, so it stays editable even when the
                    // save fails and the case breaks out.
                    case "SaveAdd":
                    {
                        Session.Remove("input00_EventArgs");

                        this.txtPreNo.ReadOnly=false;
                        txtPreNo.BackColor=System.Drawing.Color.White;
                        
                        // Only the last grid row is saved. An empty grid gives -1, and the command
                        // does nothing.
                        int row=DataGridPro1.theDataGrid.Items.Count-1;
                        if(row<0) break;
                        if (SaveAdd(row)==-1) break;
                        
                        // SaveOk stops the next AddOneRow from inserting the same row again.
                        HiddenEvent.Value="SaveOk";
                        // frame00 is told about the success, then the input00 form in frame00 and
                        // the input01 form in frame01 are both posted.
                        Session.Add("input00_EventArgs", "SaveSucceed");
                        JSUtil.SubmitForm(this,"top.frames['frame00'].input00");

                        JSUtil.SubmitForm(this,"top.frames['frame01'].input01");
                        
                        return;
                    }

                    // Opens an existing forecast for editing. EditData is set before the checks,
                    // so it stays set even when the number is empty or unknown.
                    case "EditData":
                    {
                        Session.Remove("input00_EventArgs");

                        HiddenEvent.Value="EditData";
                            
                        
                        if(txtPreNo.Text.Trim()=="") return;

                        // A count of zero reports NotExist to frame00, returns focus to the text
                        // box and shows an alert.
                        if(this.GetPreNoCount(txtPreNo.Text.Trim())==0)
                        {
                            Session.Add("input00_EventArgs","NotExist");
                            JSUtil.SubmitForm(this,"top.frames['frame00'].input00");

                            JSUtil.ExecuteStartup(this,"document.all.txtPreNo.focus();");
                            JSUtil.Alert(this,"无此资料！");
                            return;
                        }

                        // On a load failure the number stays editable and the grid keeps what it
                        // had.
                        if(this.GetPoreSales(txtPreNo.Text.Trim())==-1) return;

                        DataGridPro1.DataSource=theDataSet.Tables["计划管理_预测销售"];
                        
                        DataGridPro1.DataBind(); 
            
                        txtPreNo.ReadOnly=true;
                        txtPreNo.BackColor=System.Drawing.Color.Gray;
                        
                        // Same handshake as AddNew: frame00 learns the number was accepted and its
                        // form is posted.
                        Session.Add("input00_EventArgs","ValueIsNotRepeat");

                        JSUtil.SubmitForm(this,"top.frames['frame00'].input00");

                        return;
                    }

                    // Deletes the selected row that the selection handler recorded. SaveOk is set
                    // first, so the next AddOneRow does not try to save the last row.
                    case "CutRow":
                    {
                        Session.Remove("input00_EventArgs");

                        HiddenEvent.Value="SaveOk";

                        // Without a recorded selection nothing is deleted. After a successful cut
                        // the selection is cleared and the grid is reloaded.
                        if(this.ViewState["RowIndex"]==null) break;

                        if(CutRows((int[])ViewState["RowIndex"])==-1)break;                        

                        ViewState["RowIndex"]=null;

                  
                        this.GetPoreSales(txtPreNo.Text.Trim());
                        
                        DataGridPro1.DataSource=theDataSet.Tables["计划管理_预测销售"];
                        
                        DataGridPro1.DataBind(); 
                        return;
                    }
                
                    case "SaveEdit":
                    {
                        Session.Remove("input00_EventArgs");

                        // On failure SaveEdit has already shown an alert. The text box then stays
                        // locked and frame00 is not notified.
                        if(SaveEdit()==-1)return;

                        txtPreNo.ReadOnly=false;
                        txtPreNo.BackColor=System.Drawing.Color.White;

                        Session.Add("input00_EventArgs", "SaveSucceed");

                        JSUtil.SubmitForm(this,"top.frames['frame00'].input00");

                        // The reload shows the rows as stored, including rows that SaveEdit
                        // skipped because their status was no longer 'N'.
                        this.GetPoreSales(txtPreNo.Text.Trim());
                        
                        DataGridPro1.DataSource=theDataSet.Tables["计划管理_预测销售"];
                        
                        DataGridPro1.DataBind(); 
            
                        break;
                    }
                    // Deletes the whole forecast. The reload uses the old number before the text
                    // box is cleared, then frame01's form is posted.
                    case "DeleteData":
                    {
                        Session.Remove("input00_EventArgs");

                        if(this.DeleteData(txtPreNo.Text.Trim())!=-1)
                        {
                            this.GetPoreSales(txtPreNo.Text);

                            this.txtPreNo.Text=null;

                            this.DataGridPro1.DataSource=theDataSet.Tables["计划管理_预测销售"];
                        
                            this.DataGridPro1.DataBind(); 
                            
                            JSUtil.SubmitForm(this,"top.frames['frame01'].input01");    
                            
                        }
                        
                        break;
                    }
                    default:break;
                }
        
            }   
        }

       
        #region Web 窗体设计器生成的代码
        /// <summary>
        /// InitializeComponent must run before base.OnInit. base.OnInit raises Init, and
        /// input02_Init must already be attached by then to build the grid columns.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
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
            this.Init += new System.EventHandler(this.input02_Init);
        }
        #endregion


        /// <summary>
        /// Reads the connection string from the appSettings key BrametraSqlConnectionString and
        /// points all four commands and the adapter at one connection. Only Fill is ever called on
        /// the adapter in this class; the write methods run the insert and delete commands
        /// directly.
        /// </summary>
        private void PrepareSqlOperation()
        {
            this.theSqlConnection.ConnectionString= System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];
            
            this.theSqlSelectCommand.Connection=this.theSqlConnection;
            this.theSqlInsertCommand.Connection=this.theSqlConnection;
            this.theSqlDeleteCommand.Connection=this.theSqlConnection;
            this.theSqlUpdateCommand.Connection=this.theSqlConnection;

            this.theSqlDataAdapter.SelectCommand=this.theSqlSelectCommand;
            this.theSqlDataAdapter.InsertCommand=this.theSqlInsertCommand;
            this.theSqlDataAdapter.DeleteCommand=this.theSqlDeleteCommand;
            this.theSqlDataAdapter.UpdateCommand=this.theSqlUpdateCommand;
        }

        /// <summary>
        /// Every parameter is sent as NVarChar, so dates and quantities reach SQL Server as text
        /// and the server converts them. CutRows uses this method directly, so an empty cell is
        /// sent there as an empty string.
        /// </summary>
        private void AddParameter(SqlCommand cmd,string name,object value)
        {
            cmd.Parameters.Add(name,System.Data.SqlDbType.NVarChar).Value=value;
        }

        private void AddNullableParameter(SqlCommand cmd,string name,string value)
        {
            // Null or empty text becomes DBNull.Value, so an empty cell is stored as NULL. For
            // example, an empty 产品配制 cell inserts NULL into 产品配制.
            AddParameter(cmd,name,(value==null||value=="")?(object)DBNull.Value:value);
        }

        /// <summary>
        /// Fills 计划管理_预测销售 from pr_input02 for one forecast number. Returns 0, or shows an alert
        /// and returns -1 when Fill throws. On success it makes 行号 auto-increment, so rows added
        /// later in the request are numbered after the grid's last row.
        /// </summary>
        private int GetPoreSales(string No)
        {
            theSqlSelectCommand.CommandText="dbo.[pr_input02]";
            theSqlSelectCommand.CommandType=System.Data.CommandType.StoredProcedure;
            theSqlSelectCommand.Parameters.Clear();
            System.Data.SqlClient.SqlParameter sqlPara=theSqlSelectCommand.Parameters.Add("@PreNo",System.Data.SqlDbType.NVarChar,9); 
            sqlPara.Value=No.Trim();
            // Allows the procedure up to 360 seconds before the command times out.
            theSqlSelectCommand.CommandTimeout = 360;
            try
            {
                theSqlDataAdapter.Fill(theDataSet,"计划管理_预测销售");
            }
            catch(Exception err)
            {
                this.theSqlConnection.Close();

                JSUtil.Alert(this,"从[计划管理_预测销售]取数据不成功，重新再来。"+err.ToString());
                
                return -1;                
            }

            int row=DataGridPro1.theDataGrid.Items.Count;
            // The seed is the last grid row's 行号 plus one, or 1 for an empty grid; the grid still
            // holds the rows posted with this request. That cell must hold an integer, or
            // Int32.Parse throws outside the try above.
            row=row>0?System.Int32.Parse(((TextBox)(((TableRow)DataGridPro1.theDataGrid.Items[row-1]).Cells[0].Controls[0])).Text)+1:1;
            // Existing rows keep their values. Only rows created afterwards with NewRow, as in
            // AddOneRow, take numbers from the seed onward.
            theDataSet.Tables["计划管理_预测销售"].Columns["行号"].AutoIncrement=true;
            theDataSet.Tables["计划管理_预测销售"].Columns["行号"].AutoIncrementSeed=row;
            theDataSet.Tables["计划管理_预测销售"].Columns["行号"].AutoIncrementStep=1;

            return 0;
        }

        private int GetPreNoCount(string No)
        {
            this.theSqlSelectCommand.CommandText="dbo.[pr_PreNoCount]";
            this.theSqlSelectCommand.CommandType=System.Data.CommandType.StoredProcedure;
            this.theSqlSelectCommand.Parameters.Clear();
            this.theSqlSelectCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@PreNoCount", System.Data.SqlDbType.Int, 10, System.Data.ParameterDirection.Output,false, ((System.Byte)(0)), ((System.Byte)(0)), "", System.Data.DataRowVersion.Current, null));
            System.Data.SqlClient.SqlParameter sqlPara=this.theSqlSelectCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@PreNo", System.Data.SqlDbType.NVarChar, 9, System.Data.ParameterDirection.Input, false, ((System.Byte)(10)), ((System.Byte)(0)), "预测单号", System.Data.DataRowVersion.Current, null));
            sqlPara.Value=No;
            this.theSqlConnection.Open();
            this.theSqlSelectCommand.ExecuteNonQuery();
            this.theSqlConnection.Close();
            return (int)(this.theSqlSelectCommand.Parameters["@PreNoCount"].Value);
        }
        
        /// <summary>
        /// Deletes all requirement rows, then all forecast rows, of one forecast number inside one
        /// transaction. Returns 0, or rolls back, shows an alert and returns -1. The insert command
        /// object is reused to run the deletes.
        /// </summary>
        private int DeleteData(string PreNo)
        {
            this.theSqlConnection.Open();
            SqlTransaction TempTran = this.theSqlConnection.BeginTransaction();
            
            // A command run while its connection has an open transaction must have that
            // transaction set, or SqlClient throws.
            this.theSqlInsertCommand.Connection=this.theSqlConnection;
            this.theSqlInsertCommand.Transaction=TempTran;
            
            try
            {
                this.theSqlInsertCommand.Parameters.Clear();
                AddNullableParameter(this.theSqlInsertCommand,"@PreNo",PreNo);

                this.theSqlInsertCommand.CommandText ="DELETE FROM [dbo].[计划管理_供需展开]  WHERE (预测单号 = @PreNo)";
                
                this.theSqlInsertCommand.ExecuteNonQuery();             

                this.theSqlInsertCommand.CommandText ="DELETE FROM [dbo].[计划管理_预测销售]  WHERE (预测单号 = @PreNo)";
                
                this.theSqlInsertCommand.ExecuteNonQuery();

                TempTran.Commit();
            }
            catch(Exception err)
            {

                // Rollback is wrapped in its own try, so an error while rolling back is swallowed
                // and the alert below still shows the first error.
                try
                {
                    TempTran.Rollback();
                }
                catch{}

                JSUtil.Alert(this,"删除数据不成功！\n"+err.ToString());

                return -1;
            }
            finally
            {
                // The connection is closed on both the success path and the failure path.
                this.theSqlConnection.Close();
            }
            return 0;
        }

        /// <summary>
        /// Checks one grid row, then inserts it as a new forecast row plus its requirement row in
        /// one transaction. Returns 0, or shows an alert and returns -1. Nothing is written when
        /// any check fails.
        /// </summary>
        private int SaveAdd(int row)
        {
            string No;//物料编码
            string sDate;//完工日期
            string PreNo;//预测单号
            string sRowNo;//预测行号		
            string sProduction="N";//MPS件
            string TotalCount;//净需求量
            string sDate2;//供应日期
            string sProductConf;//产品配制
        
            No=((TextBox)(((TableRow)DataGridPro1.theDataGrid.Items[row]).Cells[1].Controls[0])).Text.Trim();
            sDate=((TextBox)(((TableRow)DataGridPro1.theDataGrid.Items[row]).Cells[6].Controls[0])).Text.Trim();
            sDate2=((TextBox)(((TableRow)DataGridPro1.theDataGrid.Items[row]).Cells[7].Controls[0])).Text.Trim();
            PreNo=this.txtPreNo.Text.Trim();
            sRowNo=((TextBox)(((TableRow)DataGridPro1.theDataGrid.Items[row]).Cells[0].Controls[0])).Text.Trim();
            TotalCount=((TextBox)(((TableRow)DataGridPro1.theDataGrid.Items[row]).Cells[5].Controls[0])).Text.Trim();
            sProductConf=((TextBox)(((TableRow)DataGridPro1.theDataGrid.Items[row]).Cells[3].Controls[0])).Text.Trim();
            
            
            try
            {
                // The completion date may be today but not earlier. DateTime.Parse uses the
                // server's culture, and any parse failure in this block goes to the catch with one
                // general alert.
                if(System.DateTime.Parse(sDate).CompareTo(System.DateTime.Today)<0)
                {
                    JSUtil.Alert(this,"完工日期不可小于今天");
                    return -1;
                }
                // The supply date is only parsed to prove it is a date; its value is never
                // compared.
                DateTime.Parse(sDate2);
                

                // Zero is accepted. For example, "-1" is refused with the quantity alert, and
                // "abc" throws and is caught.
                if(decimal.Parse(TotalCount)<0)
                {			
                    JSUtil.Alert(this,"数量不可小于零");				
                    return -1;
                }
            }
            catch
            {
                JSUtil.Alert(this,"输入值无效");
                return -1;
            }
        

            // MaterInfo both proves the material exists and supplies its 计划方法. Only the trimmed
            // text MPS gives Y; any other value gives N.
            if(this.MaterInfo(No)!=-1)
            {
                sProduction=theDataSet.Tables["物料信息"].Rows[0]["计划方法"].ToString().Trim().Equals("MPS")?"Y":"N";
            }
            else
            {
                JSUtil.Alert(this,"物料编号不存在，重新输入！");				
                return -1;
            }		

            this.theSqlConnection.Open();
            SqlTransaction TempTran = this.theSqlConnection.BeginTransaction();
            
            this.theSqlInsertCommand.Connection=this.theSqlConnection;
            this.theSqlInsertCommand.Transaction=TempTran;

            try
            {
                this.theSqlInsertCommand.Parameters.Clear();
                AddNullableParameter(this.theSqlInsertCommand,"@No",No);
                AddNullableParameter(this.theSqlInsertCommand,"@Date",sDate);
                AddNullableParameter(this.theSqlInsertCommand,"@Date2",sDate2);
                AddNullableParameter(this.theSqlInsertCommand,"@PreNo",PreNo);
                AddNullableParameter(this.theSqlInsertCommand,"@RowNo",sRowNo);
                AddNullableParameter(this.theSqlInsertCommand,"@Production",sProduction);
                AddNullableParameter(this.theSqlInsertCommand,"@TotalCount",TotalCount);
                AddNullableParameter(this.theSqlInsertCommand,"@ProductConf",sProductConf);

                // The requirement row copies the material, completion date, forecast number, 行号,
                // MPS flag, quantity and configuration. Its other columns get fixed literal
                // values.
                this.theSqlInsertCommand.CommandText ="INSERT INTO [dbo].[计划管理_供需展开] (物料编号, 供需日期, 优先级别, 令单形态, 审核单号, 审核行号, 预测单号, 预测行号, MPS件, 净需求量,产品配制) VALUES(@No, @Date, 0, '6', '*********', 0, @PreNo, @RowNo, @Production, @TotalCount,@ProductConf)";
                this.theSqlInsertCommand.ExecuteNonQuery();
                
                // New forecast rows start in status 'N'. SaveEdit only updates, and CutRows only
                // deletes, forecast rows still in that status.
                this.theSqlInsertCommand.CommandText="INSERT INTO 计划管理_预测销售 (行号, 物料编号, 数量, 完工日期, 供应日期, 预测单号, 状态, 产品配制) VALUES ( @RowNo, @No,@TotalCount, @Date, @Date2,@PreNo, 'N',@ProductConf )";
                this.theSqlInsertCommand.ExecuteNonQuery();
                
                TempTran.Commit();
            }
            catch(Exception err)
            {
                try
                {
                    TempTran.Rollback();
                }
                catch{}
                JSUtil.Alert(this,"保存数据不成功！\n"+err.ToString());
                return -1;
            }
            finally
            {
                this.theSqlConnection.Close();
            }
            return 0;
        }

        /// <summary>
        /// Saves every grid row in one transaction. CheckInputData runs first over all rows, so one
        /// bad row stops the save before anything is written. For each row, the forecast row is
        /// updated only while its status is 'N', with its edit count increased by one, or inserted
        /// if it is new; only then is the requirement deleted and inserted again.
        /// </summary>
        private int SaveEdit()
        {

            // All rows are checked before the connection opens. A null result means some row
            // failed, and an alert has already been shown.
            string[] arr_sProduction=this.CheckInputData();//保存经检查后的数据			
            string No;//物料编码
            string sDate;//完工日期
            string PreNo;//预测单号
            string sRowNo;//预测行号		
            string sProduction="N";//MPS件
            string TotalCount;//净需求量
            string sDate2;
            string sProductConf;
            // An empty grid yields an empty array and also returns -1, this time without an alert.
            if(arr_sProduction==null || arr_sProduction.Length==0) return -1;


            this.theSqlConnection.Open();
            SqlTransaction TempTran = this.theSqlConnection.BeginTransaction();
            
            this.theSqlInsertCommand.Connection=this.theSqlConnection;
            this.theSqlInsertCommand.Transaction=TempTran;

            try
            {
                for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
                {
                    No=((TextBox)(((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[1].Controls[0])).Text.Trim();
                    sDate=((TextBox)(((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[6].Controls[0])).Text.Trim();
                    sDate2=((TextBox)(((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[7].Controls[0])).Text.Trim();
                    PreNo=this.txtPreNo.Text.Trim();
                    sRowNo=((TextBox)(((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0].Controls[0])).Text.Trim();
                    TotalCount=((TextBox)(((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[5].Controls[0])).Text.Trim();
                    // arr_sProduction[i] is the MPS flag CheckInputData found for the row at the
                    // same index.
                    sProduction=arr_sProduction[i];
                    sProductConf=((TextBox)(((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[3].Controls[0])).Text.Trim();
                    
                    theSqlInsertCommand.Parameters.Clear();
                    AddNullableParameter(theSqlInsertCommand,"@No",No);
                    AddNullableParameter(theSqlInsertCommand,"@Date",sDate);
                    AddNullableParameter(theSqlInsertCommand,"@Date2",sDate2);
                    AddNullableParameter(theSqlInsertCommand,"@PreNo",PreNo);
                    AddNullableParameter(theSqlInsertCommand,"@RowNo",sRowNo);
                    AddNullableParameter(theSqlInsertCommand,"@Production",sProduction);
                    AddNullableParameter(theSqlInsertCommand,"@TotalCount",TotalCount);
                    AddNullableParameter(theSqlInsertCommand,"@ProductConf",sProductConf);

                    // A row no longer in status 'N' is left as it is, requirement included. A row
                    // not yet in the forecast table is inserted with status 'N'.
                    theSqlInsertCommand.CommandText="UPDATE 计划管理_预测销售 SET 物料编号 =@No, 产品配制=@ProductConf,完工日期=@Date, 供应日期=@Date2, 数量=@TotalCount, 修改次数=修改次数+1 WHERE  预测单号=@PreNo AND 行号=@RowNo AND 状态= 'N'";
                    if(theSqlInsertCommand.ExecuteNonQuery()==0)
                    {
                        theSqlInsertCommand.CommandText="INSERT INTO 计划管理_预测销售 (行号, 物料编号, 数量, 完工日期, 供应日期, 预测单号, 状态, 产品配制) SELECT @RowNo, @No, @TotalCount, @Date, @Date2, @PreNo, 'N', @ProductConf WHERE NOT EXISTS (SELECT * FROM 计划管理_预测销售 WHERE 预测单号=@PreNo AND 行号=@RowNo)";
                        if(theSqlInsertCommand.ExecuteNonQuery()==0) continue;
                    }

                    // The row's requirement is replaced, not updated: it is deleted by forecast
                    // number and 行号, then inserted again from the current cells.
                    theSqlInsertCommand.CommandText="DELETE FROM 计划管理_供需展开 WHERE (预测单号 =@PreNo) AND (预测行号 =@RowNo)";
                    theSqlInsertCommand.ExecuteNonQuery();

                    theSqlInsertCommand.CommandText="INSERT INTO [dbo].[计划管理_供需展开] (物料编号, 供需日期, 优先级别, 令单形态, 审核单号, 审核行号, 预测单号, 预测行号, MPS件, 净需求量,产品配制) VALUES(@No, @Date, 0, '6', '*********', 0, @PreNo, @RowNo, @Production, @TotalCount,@ProductConf)";
                    theSqlInsertCommand.ExecuteNonQuery();
                }


                TempTran.Commit();
            }
            catch(Exception err)
            {

                try
                {
                    TempTran.Rollback();
                }
                catch{}

                JSUtil.Alert(this,"修改数据不成功！\n"+err.ToString());

                return -1;
            }
            finally
            {
                this.theSqlConnection.Close();
            }

            return 0;
        }

        /// <summary>
        /// Walks every grid row and returns, for each row index, Y or N taken from the material's
        /// 计划方法. At the first bad row it shows an alert with that row's 行号 and returns null. Unlike
        /// SaveAdd, it only parses the completion date and does not compare it with today.
        /// </summary>
        private string[] CheckInputData()
        {
            string No;//物料编码
            string sDate;//完工日期
            string sRowNo;//预测行号	
            string TotalCount;//净需求量
            string sDate2;//供应日期
            // For an empty grid the result is a zero-length array.
            int drc=this.DataGridPro1.theDataGrid.Items.Count;
            string[] arr_sProduction=new string[drc];


            for(int i=0;i<drc;i++)
            {
                No=((TextBox)(((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[1].Controls[0])).Text.Trim();
                sDate=((TextBox)(((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[6].Controls[0])).Text.Trim();
                sDate2=((TextBox)(((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[7].Controls[0])).Text.Trim();
                sRowNo=((TextBox)(((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0].Controls[0])).Text.Trim();
                TotalCount=((TextBox)(((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[5].Controls[0])).Text.Trim();
               
                try
                {
                    DateTime.Parse(sDate);
                    DateTime.Parse(sDate2);

                    if(decimal.Parse(TotalCount)<0)
                    {			
                        JSUtil.Alert(this,"行号"+sRowNo+"\t"+"数量不可小于零");				
                        return null;
                    }
                }
                catch
                {
                    JSUtil.Alert(this,"行号"+sRowNo+"\t"+"输入值无效");
                    return null;
                }         
                
                // Each MaterInfo call refills 物料信息, so Rows[0] is the material of the current row.
                if(this.MaterInfo(No)!=-1)
                {
                    arr_sProduction[i]=theDataSet.Tables["物料信息"].Rows[0]["计划方法"].ToString().Trim().Equals("MPS")?"Y":"N";
                }
                else
                {
                    JSUtil.Alert(this,"行号"+sRowNo+"\t"+"物料编号不存在，重新输入！");				
                    return null;
                }             
            }

            return arr_sProduction;
        }
        /// <summary>
        /// Loads 物料信息 for one material number through pr_MaterInfo. Returns 0 when at least one row
        /// came back, or -1 on an error or no match; callers read Rows[0] right after. The table is
        /// cleared first because Fill would otherwise add to rows left by an earlier lookup in the
        /// same request.
        /// </summary>
        private int MaterInfo(string No)
        {
            theSqlSelectCommand.CommandText="dbo.[pr_MaterInfo]";
            theSqlSelectCommand.CommandType=System.Data.CommandType.StoredProcedure;
            theSqlSelectCommand.Parameters.Clear();
            // @ID is declared NVarChar with size 20.
            System.Data.SqlClient.SqlParameter sqlPara=this.theSqlSelectCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@ID", System.Data.SqlDbType.NVarChar, 20, System.Data.ParameterDirection.Input, false, ((System.Byte)(10)), ((System.Byte)(0)), "物料档案_基本档案.物料编号", System.Data.DataRowVersion.Current, null));
            sqlPara.Value=No;

            try
            {
                if(this.theDataSet.Tables.Contains("物料信息"))
                {
                    this.theDataSet.Tables["物料信息"].Clear(); 
                }                
                this.theSqlDataAdapter.Fill(this.theDataSet,"物料信息");

                
            }
            catch(Exception err)
            {
                this.theSqlConnection.Close();
                JSUtil.Alert(this,"从取数据不成功，重新再来。\n"+err.ToString());
                return -1;
            }
            if(this.theDataSet.Tables["物料信息"].Rows.Count<=0) return -1;
            return 0;
        }

        		#region "定义被选择的DataGrid行被改变后处理事件处理的过程"
		/// <summary>
		/// Records the selected row indices in ViewState under RowIndex for a later CutRow. The
		/// first index comes from GetFirstSelectedItemIndex and each later one from
		/// GetNextSelectedItemIndex, so the calls must stay in this order. Example: three selected
		/// rows give an array of three, filled by one first call and two next calls.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid ,bool[] arr_bSelection,int iMouseClickedRowIndex)
		{
			int i=DataGridPro1.SelectedItemCount;
			// With no rows selected, any earlier RowIndex stays in ViewState.
			if (i==0) return;

            
            int[] arr_iSelectedIndex=new int[this.DataGridPro1.SelectedItemCount];
            arr_iSelectedIndex[0]=this.DataGridPro1.GetFirstSelectedItemIndex();
			for(int j=1;j<=arr_iSelectedIndex.GetUpperBound(0);j++)
			{	
				arr_iSelectedIndex[j]=this.DataGridPro1.GetNextSelectedItemIndex();
			}

            ViewState.Add("RowIndex",arr_iSelectedIndex);
   		}
		#endregion

        /// <summary>
        /// Deletes the grid row at index[0] from both tables in one transaction; any further
        /// entries in index are not read. Returns -1 for a null or empty index, or after an alert
        /// when the delete fails.
        /// </summary>
        private int CutRows(int[] index)
        {
            if(index==null||index.Length==0)return -1;

            string Scjhh;
            string Scjhd;
            string Scjhs;
            string Scjhdh;

            int rowIndex=index[0];
  
            // The row is matched by material, completion date, forecast number and 行号, all taken
            // from the posted cells.
            Scjhh=((TextBox)(((TableRow)DataGridPro1.theDataGrid.Items[rowIndex]).Cells[1].Controls[0])).Text.Trim();//物料编号
            Scjhd=((TextBox)(((TableRow)DataGridPro1.theDataGrid.Items[rowIndex]).Cells[6].Controls[0])).Text.Trim();//完工日期           
            Scjhs=this.txtPreNo.Text.Trim();//预测单号
            Scjhdh=((TextBox)(((TableRow)DataGridPro1.theDataGrid.Items[rowIndex]).Cells[0].Controls[0])).Text.Trim();//预测行号	
            

            this.theSqlConnection.Open();
            SqlTransaction TempTran = this.theSqlConnection.BeginTransaction();
            
            this.theSqlDeleteCommand.Connection=this.theSqlConnection;
            this.theSqlDeleteCommand.Transaction=TempTran;

            try
            {
                this.theSqlDeleteCommand.Parameters.Clear();
                // AddParameter is used here instead of AddNullableParameter, so empty cells are
                // compared as empty strings rather than as NULL.
                AddParameter(this.theSqlDeleteCommand,"@No",Scjhh);
                AddParameter(this.theSqlDeleteCommand,"@Date",Scjhd);
                AddParameter(this.theSqlDeleteCommand,"@PreNo",Scjhs);
                AddParameter(this.theSqlDeleteCommand,"@RowNo",Scjhdh);

                // The requirement delete has no status condition. The forecast delete removes the
                // row only while its status is still 'N'.
                this.theSqlDeleteCommand.CommandText="DELETE FROM 计划管理_供需展开 WHERE (物料编号=@No) AND (供需日期=@Date) AND (预测单号=@PreNo) AND (预测行号=@RowNo)";
                this.theSqlDeleteCommand.ExecuteNonQuery();

                this.theSqlDeleteCommand.CommandText="DELETE FROM 计划管理_预测销售 WHERE (预测单号=@PreNo) AND (行号=@RowNo) AND (物料编号=@No) AND (状态='N')";
                this.theSqlDeleteCommand.ExecuteNonQuery();

                TempTran.Commit();
            }
            catch(Exception err)
            {
                try
                {
                    TempTran.Rollback();
                }
                catch{}
                JSUtil.Alert(this,"删除数据不成功！\n"+err.ToString());
                return -1;
            }
            finally
            {
                this.theSqlConnection.Close();
            }
            return 0;
        }

        /// <summary>
        /// Runs at Init on every request and rebuilds the grid's eight template columns, so the
        /// text boxes are there when Page_Load reads Cells[n].Controls[0]. The order in which the
        /// columns are added fixes the Cells indices used throughout.
        /// </summary>
        private void input02_Init(object sender, System.EventArgs e)
        {
            DataGridPro1.DisplayArrowMark=true;
        
            DataGridPro1.Top=50;
            DataGridPro1.Height=0;
            DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Bottom;

            string[] arr_Header={""};
            for(int i=0;i<=arr_Header.GetUpperBound(0);i++)
            {
                BoundColumn dgCol = new BoundColumn();
                dgCol.HeaderText=arr_Header[i];
                dgCol.DataField=arr_Header[i];
            }

			// Cells[0]: GetPoreSales reads this 行号 to seed the numbering of new rows, and the save
			// methods send it as @RowNo.
			TemplateColumn tp_GHDM8=new TemplateColumn();
			tp_GHDM8.HeaderText="行号";
			tp_GHDM8.ItemTemplate=new CTemplateTextboxColumn("行号",true);
			DataGridPro1.theDataGrid.Columns.Add(tp_GHDM8);

			// The 物料编号, 产品配制, 数量, 完工日期 and 供应日期 headers get the CSS class MustFillItem.
			TemplateColumn tp_GHDM9=new TemplateColumn();
			tp_GHDM9.HeaderText="物料编号";
			tp_GHDM9.ItemTemplate=new CTemplateTextboxColumn("物料编号",true,false);
			tp_GHDM9.HeaderStyle.CssClass="MustFillItem";
			DataGridPro1.theDataGrid.Columns.Add(tp_GHDM9);

			TemplateColumn tp_GHDM10=new TemplateColumn();
			tp_GHDM10.HeaderText="物料名称";
			tp_GHDM10.ItemTemplate=new CTemplateTextboxColumn("物料名称",true);
			DataGridPro1.theDataGrid.Columns.Add(tp_GHDM10);

			TemplateColumn tp_GHDM10_1=new TemplateColumn();
			tp_GHDM10_1.HeaderText="产品配制";
			tp_GHDM10_1.ItemTemplate=new CTemplateTextboxColumn("产品配制",true,false);
			tp_GHDM10_1.HeaderStyle.CssClass="MustFillItem";
			DataGridPro1.theDataGrid.Columns.Add(tp_GHDM10_1);
            
			TemplateColumn tp_GHDM10_2=new TemplateColumn();
			tp_GHDM10_2.HeaderText="销售单位";
			tp_GHDM10_2.ItemTemplate=new CTemplateTextboxColumn("销售单位",true);
			DataGridPro1.theDataGrid.Columns.Add(tp_GHDM10_2);

			TemplateColumn tp_GHDM11=new TemplateColumn();
			tp_GHDM11.HeaderText="数量";
			tp_GHDM11.ItemTemplate=new CTemplateTextboxColumn("数量");
			tp_GHDM11.HeaderStyle.CssClass="MustFillItem";
			DataGridPro1.theDataGrid.Columns.Add(tp_GHDM11);

			// Cells[6] and Cells[7] hold the two dates. Clicks on them arrive as columns 7 and 8
			// and open the date picker.
			TemplateColumn tp_DMSM=new TemplateColumn();
			tp_DMSM.HeaderText="完工日期";
			tp_DMSM.ItemTemplate=new CTemplateTextboxColumn("完工日期",10);
			tp_DMSM.HeaderStyle.CssClass="MustFillItem";
			DataGridPro1.theDataGrid.Columns.Add(tp_DMSM);

			TemplateColumn tp_DMSM2=new TemplateColumn();
			tp_DMSM2.HeaderText="供应日期";
			tp_DMSM2.ItemTemplate=new CTemplateTextboxColumn("供应日期",10);
			tp_DMSM2.HeaderStyle.CssClass="MustFillItem";
			DataGridPro1.theDataGrid.Columns.Add(tp_DMSM2);
        }
	}

}
