/*
 * Drives the toolbar frame of a quote-remark editor. It talks to the forms in the main frame
 * (create_remarkdata_main and create_remarkdata_below) only through session keys. Button handlers
 * write a key such as "Event" and then have JSUtil submit another frame's form. On later loads,
 * Page_Load reads the keys other frames left behind to choose which single toolbar is visible and
 * which buttons are enabled. When a quote arrives it fills the client fields from the database and
 * checks the remark table, which decides between add mode (Toolbar1) and edit mode (Toolbar2).
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using brametra.CustomControl;
using System.Configuration;
using System.Data.SqlClient;

namespace brametra.SalesOrder.Price
{
    /// <summary>
    /// create_remarkdata_top 的摘要说明。
    /// </summary>
    public class create_remarkdata_top : System.Web.UI.Page
    {
        /// <summary>
        /// Only one of the four toolbars is shown at a time. Toolbar1 adds remarks to a quote that
        /// has none, Toolbar2 edits existing ones, Toolbar3 is shown while a row is being added and
        /// Toolbar4 while a row is being edited.
        /// </summary>
        protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
        protected System.Web.UI.WebControls.Label Label1;
        protected System.Web.UI.WebControls.Label Label2;
        protected System.Web.UI.WebControls.Label Label3;
        protected System.Web.UI.WebControls.Label Label4;
        protected System.Web.UI.WebControls.TextBox txtQuoteID;
        protected System.Web.UI.WebControls.TextBox txtClientID;
        protected System.Web.UI.WebControls.TextBox txtGroupCode;
        protected System.Web.UI.WebControls.TextBox txtClientName;
        protected Microsoft.Web.UI.WebControls.Toolbar Toolbar2;
        protected Microsoft.Web.UI.WebControls.Toolbar Toolbar3;
        protected Microsoft.Web.UI.WebControls.Toolbar Toolbar4;
        /// <summary>
        /// One connection per page instance, shared by both query helpers.
        /// </summary>
        protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

        //通过报价单号查询客户，客户简称
        private void GetDataByQuoteID(string strQuoteID)
        {
            //查询条件
              SqlCommand sqlCom = new SqlCommand();
              sqlCom.Connection = this.sqlConnection1;
              // Close is called before Open because opening a connection that is already open
              // throws, and Close on a closed connection does nothing.
              this.sqlConnection1.Close();
              this.sqlConnection1.Open();

              sqlCom.CommandText = "  SELECT  A.客户编号, B.客户简称    " +
                  "FROM   销售订单_报价主表 A  INNER JOIN   " +
                  " 基础信息_客户档案  B "+
                  "  ON  A.客户编号 = B.客户编号  where  报价单号=@QuoteID";
              // The quote ID is bound as a parameter, so it is never spliced into the SQL text.
              sqlCom.Parameters.Add(new SqlParameter("@QuoteID", strQuoteID));

              SqlDataReader sqlReader = sqlCom.ExecuteReader();
              // Only the first joined row is used. If no row matches, both text boxes keep
              // whatever they held before.
              if (sqlReader.Read())
              {
                  this.txtClientID.Text=sqlReader[0].ToString().Trim();
                  this.txtClientName.Text=sqlReader[1].ToString().Trim();
              }
              // The reader is closed before the connection it uses.
              sqlReader.Close();
              this.sqlConnection1.Close();
        }
        //报价单号补足9位后加上000，作为备注表中的单据号
        private string GetBillID(string strQuoteID)
        {
            // Pads with spaces on the right to nine characters, then appends "000". For example,
            // "Q123" gets five spaces and becomes a 12-character ID. An ID of nine or more
            // characters gets no padding, so "1234567890" becomes "1234567890000". A null ID
            // throws at Length.
            string strBillID=strQuoteID;

            for (int i = strBillID.Length; i < 9; i++)
            {
                strBillID = strBillID + " ";
            }

            strBillID = strBillID + "000";

            return strBillID;
        }

        //通过报价单号查询此单项是否有备注项
        private bool InspectRemarkByQuoteID(string strQuoteID)
        {
            // Stays false unless a remark row is found whose first column is non-empty.
            bool bFind = false;
            //查询条件
            string strBillID = GetBillID(strQuoteID);
            SqlCommand sqlCom = new SqlCommand();
            sqlCom.Connection = this.sqlConnection1;
            this.sqlConnection1.Close();
            this.sqlConnection1.Open();

            sqlCom.CommandText = "select   行号  from   基础信息_单据备注   " +
                "where  单据种类='QUO'  and   单据号=@BillID ";
            // The stored document number must equal this padded ID exactly, trailing spaces
            // included, for the row to match.
            sqlCom.Parameters.Add(new SqlParameter("@BillID", strBillID));

            SqlDataReader sqlReader = sqlCom.ExecuteReader();
            // Only the first row is checked. A DBNull line number turns into an empty string, so
            // it counts as not found.
            if (sqlReader.Read() && sqlReader[0].ToString()!="")
            {
                bFind = true;
            }
            sqlReader.Close();
            this.sqlConnection1.Close();
            return bFind;
        }
        //设置窗体的显示与隐藏
        private void VisibleToolbar (bool bTb1,bool bTb2,bool bTb3,bool bTb4)
        {
            // Every caller passes exactly one true, so exactly one toolbar is visible after each
            // call.
            Toolbar1.Visible=bTb1;
            Toolbar2.Visible=bTb2;
            Toolbar3.Visible=bTb3;
            Toolbar4.Visible=bTb4;
        }

        private void Page_Load(object sender, System.EventArgs e)
        {
            // Without a logged-in user id the request is sent to the login page and ended, so
            // nothing below runs.
            if (Session["uid"] == null || Session["uid"].ToString() == "")
            {
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
            }
            if (!IsPostBack)
            {
                // The double-click script is attached only on the first GET of the page.
                txtGroupCode.Attributes.Add("Ondblclick", "dblClick()");
            }
            //refresh_left 执行删除窗体
            if (Request.QueryString["Event"] != null)
            {
                // The delete confirmation in Toolbar2 reloads this page with Event=DeleteRow. That
                // value is parked in session, and the form action is reset to the plain URL so
                // later postbacks do not carry the query string again.
                Session.Add("Event_Delete", Request.QueryString["Event"]);
                JSUtil.ExecuteStartup( this,"create_remarkdata_top.action=\"create_remarkdata_top.aspx\"");
            }
            //删除成功后，显示窗体的重置
            if(Session["Event_Delete"]!=null)
            {
                // Because the key was set just above, the same request reaches this block. It
                // consumes the key, raises the strDeleteRow flag and submits the below form so it
                // can perform the delete.
                Session.Remove("Event_Delete");
                Session.Add("strDeleteRow","yes");
                JSUtil.SubmitForm( this ,"parent.frames[\"frame_main\"].create_remarkdata_below"); 
            }

            // This if/else-if chain handles at most one key per load, in this priority:
            // strSelectQuoteID, SaveSuccess, EnableToolbar, strGroupItem. A lower key waits in
            // session until no higher one is present.
            if(Session["strSelectQuoteID"]!=null)
            {  
                //把Session 放入viewstate
                ViewState.Add("strSelectQuoteID",Session["strSelectQuoteID"].ToString() );
                // The key is removed once read, so the quote setup runs only once per selection.
                Session.Remove("strSelectQuoteID");

                txtQuoteID.Text =ViewState["strSelectQuoteID"].ToString();    

                GetDataByQuoteID(ViewState["strSelectQuoteID"].ToString());

                //判断是否存在此报价单的备注
                bool bFind = InspectRemarkByQuoteID(ViewState["strSelectQuoteID"].ToString ());
                //存在则显示编辑部分
                if (bFind)
                {
                    // Edit mode: the row buttons stay disabled until a later EnableToolbar "true"
                    // enables them. The quote ID is republished as strRemarkQuoteID for the other
                    // frames.
                    VisibleToolbar (false ,true ,false ,false );
                    UIUtil.EnableToolbarButtonByID(Toolbar2,"btnDeleteEdit",false );
                    UIUtil.EnableToolbarButtonByID(Toolbar2,"btnEditRow",false );
                    txtGroupCode.Enabled = false ;
                    Session.Add("strRemarkQuoteID",ViewState["strSelectQuoteID"].ToString ());          
                }
                    //表中无此记报价单备注号 则直接显示 添加按钮
                else
                {
                    //把EnableAdd放入ViewState
                    ViewState.Add("strAdd","yes");

                    // Add mode: Delete stays disabled, and the main frame is navigated to the
                    // blank remark entry page.
                    VisibleToolbar (true ,false ,false ,false );
                    UIUtil.EnableToolbarButtonByID (Toolbar1 ,"btnDelete" ,false);             

                    JSUtil.ExecuteStartup(this,"this.parent.document.frames[\"frame_main\"].location=\"create_remarkdata_main.aspx\"");    
                } 
            }
            //保存成功
            else if (Session["SaveSuccess"] != null)
            {
                Session.Remove("SaveSuccess");

                // After a save the page switches to edit mode with no row selected, so both row
                // buttons are disabled.
                VisibleToolbar(false, true, false, false);
                UIUtil.EnableToolbarButtonByID(Toolbar2, "btnEditRow", false);
                UIUtil.EnableToolbarButtonByID(Toolbar2, "btnDeleteEdit", false);
            }
            else if (Session["EnableToolbar"] != null)
            {
                // "true" enables the row buttons and Delete, unless EnableExitEditRow was left in
                // view state by the exit-edit-row handler. In that case only the marker is
                // consumed and the buttons stay as they were. "false" disables the same three
                // buttons. Any other value only removes the key.
                if(Session["EnableToolbar"].ToString()=="true")
                {  
                    //退出编辑行
                    if(ViewState["EnableExitEditRow"]!=null)
                    {
                        ViewState.Remove("EnableExitEditRow");
                    }
                    else
                    {
                        UIUtil.EnableToolbarButtonByID(Toolbar2, "btnEditRow", true);
                        UIUtil.EnableToolbarButtonByID(Toolbar2, "btnDeleteEdit", true);
                        UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", true);
                    }
                }
                else if(Session["EnableToolbar"].ToString()=="false")
                {
                    UIUtil.EnableToolbarButtonByID(Toolbar2, "btnEditRow", false);
                    UIUtil.EnableToolbarButtonByID(Toolbar2, "btnDeleteEdit", false);
                    UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", false);
                }
                Session.Remove("EnableToolbar");
            }
            else if (Session["strGroupItem"] != null)
            {
                // Unlike the keys above, strGroupItem is not removed here, so every load that
                // reaches this branch copies it again and resubmits the main form.
                txtGroupCode.Text = Session["strGroupItem"].ToString();
                JSUtil.SubmitForm( this , "top.frames[\"frame_main\"].create_remarkdata_main"); 
            }
            
        }

        #region Web 窗体设计器生成的代码
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            // InitializeComponent runs first, so the toolbar and Load handlers are attached before
            // any of those events can fire.
            base.OnInit(e);
        }
		
        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {    
            this.Toolbar1.ButtonClick += new EventHandler(this.Toolbar1_ButtonClick);
            this.Toolbar2.ButtonClick += new EventHandler(this.Toolbar2_ButtonClick);
            this.Toolbar3.ButtonClick += new EventHandler(this.Toolbar3_ButtonClick);
            this.Toolbar4.ButtonClick += new EventHandler(this.Toolbar4_ButtonClick);

            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion

        private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
        {
            // Buttons are matched by the text sender.ToString() returns, "ToolbarButton - "
            // followed by the button ID. Renaming a button ID makes its branch silently stop
            // matching.
            if (sender.ToString() == "ToolbarButton - btnExit")
            {
                JSUtil.CloseParent(this);
            }
            else if (sender.ToString () =="ToolbarButton - btnAdd")
            {
                // The group code is locked before the main form is told to start adding.
                txtGroupCode.Enabled = false ;
                Session.Add ("Event","strAdd");       
                JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].create_remarkdata_main");  
            }
            else if (sender.ToString ()=="ToolbarButton - btnDelete")
            {
                Session.Add("Event","strDelete");      
                JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].create_remarkdata_main");    
            }
            else if (sender.ToString ()=="ToolbarButton - btnSave")
            {
                Session.Add ("Event","strSave");      
                JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].create_remarkdata_main");  
            }
        }

        /// <summary>
        /// Edit-mode toolbar. Its row buttons are enabled only after a row has been picked.
        /// </summary>
        private void Toolbar2_ButtonClick(object sender, System.EventArgs e)
        {
            if (sender.ToString()=="ToolbarButton - btnExitEdit")
            {
                JSUtil.CloseParent(this);
            }
            else if (sender.ToString() == "ToolbarButton - btnAddRowEdit")
            {
                // Switches to the add-row toolbar before the below form handles strAddRowEdit.
                VisibleToolbar(false, false, true, false);
                Session.Add("Event", "strAddRowEdit");
                JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].create_remarkdata_below");  
            }
            else if (sender.ToString()=="ToolbarButton - btnEditRow")
            {
                VisibleToolbar(false, false, false, true);
                Session.Add("Event","strEditRow");
                JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].create_remarkdata_below"); 
            }
            else if (sender.ToString()=="ToolbarButton - btnDeleteEdit")
            {     
               // The URL passed here, with Event=DeleteRow, is the query string Page_Load picks up
               // to start the delete.
               JSUtil.Confirm(this,"您确定要删除此记录项吗?","parent.frames[\"frame_top\"].create_remarkdata_top","create_remarkdata_top.aspx?Event=DeleteRow" );
            }  
        }

        private void Toolbar3_ButtonClick(object sender, System.EventArgs e)
        {
            if (sender.ToString()=="ToolbarButton - btnExitAddRow")
            {
                // Returns to the edit toolbar with both row buttons disabled, because no row is
                // selected after leaving add-row mode.
                VisibleToolbar(false, true, false, false);
                UIUtil.EnableToolbarButtonByID (Toolbar2,"btnEditRow",false);
                UIUtil.EnableToolbarButtonByID(Toolbar2,"btnDeleteEdit",false);
                
                Session.Add("Event", "ShowByExitAddRow");
                JSUtil.SubmitForm (this,"parent.frames[\"frame_main\"].create_remarkdata_below");
            }
            else if (sender.ToString()=="ToolbarButton - btnSaveAddRow")
            {
                // Only raises a flag for the below form. The toolbar is not switched here.
                Session.Add("strSaveAddRow","yes");
                JSUtil.SubmitForm (this,"parent.frames[\"frame_main\"].create_remarkdata_below");
            }
        }

        private void Toolbar4_ButtonClick(object sender, System.EventArgs e)
        {
            if (sender.ToString()=="ToolbarButton - btnExitEditRow")
            {
                VisibleToolbar(false, true, false, false);
                UIUtil.EnableToolbarButtonByID (Toolbar2,"btnEditRow",false);
                UIUtil.EnableToolbarButtonByID ( Toolbar2,"btnDeleteEdit",false);
                
                // This marker makes the next EnableToolbar "true" skip re-enabling the row
                // buttons, because the toolbar has just returned to the no-row state.
                ViewState.Add("EnableExitEditRow","yes");
                Session.Add("Event", "ShowByExitEditRow");
                JSUtil.SubmitForm (this ,"parent.frames[\"frame_main\"].create_remarkdata_below");
            }
            else if (sender.ToString()=="ToolbarButton - btnSaveEditRow")
            {
                Session.Add("strSaveEditRow","yes");
                JSUtil.SubmitForm (this,"parent.frames[\"frame_main\"].create_remarkdata_below");  
            }
        }
    }
}
