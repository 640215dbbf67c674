/*
 * Code-behind for the top frame of a quote query screen. It collects a start and end 报价单号 and four
 * status check boxes, turns them into a SQL condition fragment, and passes that fragment through
 * the session to the frame named frame_main. A query runs in a fixed order: the IDs are checked
 * against 销售订单_报价主表 by InspectQuoteID, InsCheckBox builds the status exclusions, GetShowTerm joins
 * both into Session["strShowTerm"], and Session["strQuery"] is set before the main frame's form is
 * submitted. Page_Load also finishes handoffs with dialogs: a double-click opens quoteid_choose,
 * and the chosen ID comes back in Session["strQuoteID_Query"]. Session["Event"] and
 * Session["EnableSearch_Filter"] switch the search and filter buttons.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using System.Configuration;

namespace brametra.SalesOrder.Price
{
	public class query_top : System.Web.UI.Page
	{
        //----------------------------控件变量-------------------------------
        protected System.Web.UI.WebControls.Label Label1;
        protected System.Web.UI.WebControls.Label Label2;
        protected System.Web.UI.WebControls.CheckBox CheckBox1;
        protected System.Web.UI.WebControls.CheckBox CheckBox2;
        protected System.Web.UI.WebControls.CheckBox CheckBox3;
        protected System.Web.UI.WebControls.CheckBox CheckBox4;
        protected System.Web.UI.WebControls.TextBox txtBeginID;
        protected System.Web.UI.WebControls.TextBox txtEndID;
        //--------------------------------------------------------------------
        protected SqlConnection sqlConnection1 = new SqlConnection( ConfigurationSettings.AppSettings["BrametraSqlConnectionString"] );
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1; //加入工具栏
		/// <summary>
		/// Holds the trimmed start ID, or "ALL" when the box is blank or holds ALL; set during
		/// validation and read by GetShowTerm in the same request, since each request gets a new
		/// page instance.
		/// </summary>
		protected string strBeginQuoteID=null;
        protected string strEndQuoteID=null;
        /// <summary>
        /// Null when all four boxes are checked; otherwise holds the status exclusions joined with
        /// and. Built by InsCheckBox and appended by GetShowTerm.
        /// </summary>
        protected string strStatusChoose=null;

		//工具栏按钮响应
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
            // Buttons are identified by comparing the sender's string form with "ToolbarButton - "
            // plus the button ID, so a renamed button ID must be changed in these tests too.
            if (sender.ToString() == "ToolbarButton - btnExit")
            {
                JSUtil.CloseParent(this); //关闭主窗口
                return;
            }

            if (sender.ToString() == "ToolbarButton - btnSearch")
            {
                ToolbarButton theToolbarButton = UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
                if (theToolbarButton == null)
                    return;

                // The button's text doubles as its state. 搜索 means no search is active, so the
                // search dialog opens and this frame is resubmitted. Any other text (Page_Load
                // sets 全部 when Session["Event"] is "Search") means a search is showing, so the
                // button is reset and the main frame is asked to show all rows.
                if (theToolbarButton.Text == "搜索")
                {
                    JSUtil.OpenDialog(this, "../../BaseInfo/SaleInfo/salefee_search_dialog.aspx",210,160, "query_top");
                    JSUtil.SubmitForm(this, "query_top");
                }
                else
                {
                    theToolbarButton.Text = "搜索";
                    theToolbarButton.ImageUrl = "../../images/search.png";
                    // ShowAll travels through the session to the main frame, whose form is
                    // submitted next.
                    Session.Add("Event", "ShowAll");
                    JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].query_main");
                }
                return;
            }

            if (sender.ToString() == "ToolbarButton - btnFilter")
            {
                ToolbarButton theToolbarButton = UIUtil.GetToolbarButtonByID(Toolbar1, "btnFilter");
                if (theToolbarButton == null)
                    return;
                // 筛选 means no filter is active, so Session["strFilter"] is set for the main frame.
                // Otherwise the button is reset and a show-all is requested, as for search.
                if (theToolbarButton.Text == "筛选")
                {
                    Session.Add("strFilter", "yes");
                    JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].query_main");
                }
                else
                {
                    theToolbarButton.Text = "筛选";
                    theToolbarButton.ImageUrl = "../../images/filter.png";
                    Session.Add("Event", "ShowAll");
                    JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].query_main");
                }
                return;
            }


            if (sender.ToString() == "ToolbarButton - btnQuery")
            {
                //检验报价单号是否存在，或者为ALL
                if (( txtBeginID.Text.ToString().Trim() == "ALL") || ( txtBeginID.Text.ToString().Trim() == ""))
                {  
                    strBeginQuoteID = "ALL";

                }
                else
                {
                     if (false == InspectQuoteID(txtBeginID.Text.ToString().Trim()) )
                     {
                         JSUtil.Alert(this, "您输入的开始报价单号不存在！");
                         return;
                     }
                     else
                     {
                         // Only an ID confirmed by InspectQuoteID is stored, so GetShowTerm never
                         // sees an unknown start ID.
                         strBeginQuoteID = txtBeginID.Text.ToString().Trim();

                     }
                }

                //检验报价单号是否存在，或者为ALL
                if ((txtEndID.Text.ToString().Trim() == "ALL") || (txtEndID.Text.ToString().Trim() == ""))
                {  
                    // Same rule for the upper bound: blank or ALL means no limit.
                    strEndQuoteID = "ALL";

                }
                else
                {
                    if (false == InspectQuoteID(txtEndID.Text.ToString().Trim()))
                    {
                        JSUtil.Alert(this, "您输入的结束报价单号不存在！");
                        return;
                    }
                    else
                    {
                        strEndQuoteID = txtEndID.Text.ToString().Trim();

                    }
                }

                //判断开始报价单号，是否大于结束报价单号
                if ( (strBeginQuoteID != "ALL") && (strEndQuoteID != "ALL"))
                {

                    // The comparison runs only when both bounds are given, and IDs are compared as
                    // text. For example, a start of Q9 with an end of Q10 compares positive and is
                    // rejected.
                    if ( strBeginQuoteID.CompareTo(strEndQuoteID) == 1 )
                    {
                        JSUtil.Alert(this, "开始报价单号不能大于结束报价单号！");
                        return;

                    }

                }

                //检验复选框中是否选中状态，结果存入strStatusChoose
                InsCheckBox();

               //根据所有选择，设定Session["strShowTerm"]，用于显示查询
               GetShowTerm();

               // By this point InsCheckBox has run before GetShowTerm, which needs
               // strStatusChoose. strQuery is set only after strShowTerm, so both are in the
               // session when the main frame loads.
               Session.Add("strQuery","yes" );
               JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].query_main");

                return;

            }

            //帮助
             if ( sender.ToString() == "ToolbarButton - btnHelp" )
             {

                // Help is looked up in order: first a static page under the application's help
                // folder, then a help record in the database. Message 1400 from the database
                // helper is shown only when neither exists.
                if ( System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+ "\\help\\SalesOrder\\Price\\query.htm") )
                {
                  JSUtil.OpenIEWindowRight(this, "../../help/SalesOrder/Price/query.htm", 250);
                  return;
                }

                if ( DBUtil.IsHelpExists("SalesOrder/Price/query.aspx") )
                {
                  JSUtil.OpenIEWindowRight(this, "../../CommonPage/help.aspx?FileName=SalesOrder/Price/query.aspx", 250);
                  return;
                }
             
                JSUtil.Alert(this, new ZenberiaDataBase().Info(1400));

             }
		}
        
        //检验报价单号是否存在，存在返回true，否则返回false
        private bool InspectQuoteID(string strQuoteID)
        {

            // Returns true only when a row with this 报价单号 exists and its value is not blank. The
            // ID is passed as a SQL parameter rather than joined into the command text.
            bool bResult=false;
           

            //查询报价单号
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = sqlConnection1;
	
            // Closing first lets the call work whether or not an earlier step left the shared
            // connection open.
            sqlConnection1.Close();
            sqlConnection1.Open();
		
            cmd.CommandText= "select   报价单号   from   销售订单_报价主表   where   报价单号=@QuoteID";  
            cmd.Parameters.Add(new SqlParameter("@QuoteID", strQuoteID));

            SqlDataReader myReader2 = cmd.ExecuteReader();

            // Only the first row is read; one match is enough to prove the ID exists.
            if (  myReader2.Read() && myReader2[0].ToString().Trim() !="")
            {
                bResult = true;
            }

            myReader2.Close();
            sqlConnection1.Close();

            return bResult;

        }

        //检验复选框是否被选中，如果没有被选中，那么
        //strStatusChoose中设定不显示值
        private void InsCheckBox()
        {
            // Reset on every call so conditions from an earlier call are not repeated. Each
            // unchecked box adds one exclusion: with boxes 2 and 4 unchecked, the result holds
            // 状态!=2 and 状态!=4. With all four checked it stays null and no status condition is
            // applied.
            strStatusChoose = null;

            if (!CheckBox1.Checked)
            {
                strStatusChoose = strStatusChoose + " 销售订单_报价主表.状态!=1";

            }

            if (!CheckBox2.Checked)
            {
                // A non-null value shows that an earlier box already added a condition, so and
                // goes only between conditions, never before the first.
                if (strStatusChoose !=null )
                {
                     strStatusChoose = strStatusChoose + "and ";
                }

                strStatusChoose = strStatusChoose + " 销售订单_报价主表.状态!=2";

            }

            if (!CheckBox3.Checked)
            {
                if (strStatusChoose !=null )
                {
                    strStatusChoose = strStatusChoose + "and ";
                }

                strStatusChoose = strStatusChoose + " 销售订单_报价主表.状态!=3";

            }

            if (!CheckBox4.Checked)
            {
                if (strStatusChoose !=null )
                {
                    strStatusChoose = strStatusChoose + "and ";
                }

                strStatusChoose = strStatusChoose + " 销售订单_报价主表.状态!=4";

            }

        }

        //检查文本框的输入内容
        //返回-1，没有通过检查，返回0通过
        private int InsTextBox()
        {

                // Runs the same checks as the toolbar's query branch but returns -1 after the
                // alert instead of leaving the handler, so the check box handlers can stop before
                // building a query. On success (0) both bounds are set for GetShowTerm.
                if ((txtBeginID.Text.ToString().Trim() == "ALL") || (txtBeginID.Text.ToString().Trim() == ""))
                {  
                    strBeginQuoteID = "ALL";

                }
                else
                {
                    if (false == InspectQuoteID(txtBeginID.Text.ToString().Trim()))
                    {
                        JSUtil.Alert(this, "您输入的开始报价单号不存在！");
                        return -1;
                    }
                    else
                    {
                        strBeginQuoteID = txtBeginID.Text.ToString().Trim();

                    }
                }

                //检验报价单号是否存在，或者为ALL
                if ((txtEndID.Text.ToString().Trim() == "ALL") || (txtEndID.Text.ToString().Trim() == ""))
                {  
                    strEndQuoteID = "ALL";

                }
                else
                {
                    if (false == InspectQuoteID(txtEndID.Text.ToString().Trim()))
                    {
                        JSUtil.Alert(this, "您输入的结束报价单号不存在！");
                        return -1;
                    }
                    else
                    {
                        strEndQuoteID = txtEndID.Text.ToString().Trim();

                    }
                }

                //判断开始报价单号，是否大于结束报价单号
                if ((strBeginQuoteID != "ALL") && (strEndQuoteID != "ALL"))
                {

                    if (strBeginQuoteID.CompareTo(strEndQuoteID) == 1)
                    {
                        JSUtil.Alert(this, "开始报价单号不能大于结束报价单号！");
                        return -1;

                    }

                }

                return 0;

        }

        //根据所有选择设置Session["strShowTerm"]
        private void GetShowTerm()
        {

            // Builds a WHERE fragment from the bounds and status exclusions. It stays null when
            // both bounds are ALL and every box is checked, in which case Session["strShowTerm"]
            // is not written.
            string strShowTerm = null;


            //根据报价单号的起始编号
            if ((strBeginQuoteID != "ALL") && (strEndQuoteID != "ALL"))
            {

                  // Single quotes are doubled so an ID containing a quote stays inside its SQL
                  // literal. Example: Q001 to Q010 gives 报价单号>= 'Q001'and 报价单号<= 'Q010'.
                  strShowTerm = " 销售订单_报价主表.报价单号>= '" + strBeginQuoteID.Replace("'", "''") + "'" + "and  销售订单_报价主表.报价单号<= '" + strEndQuoteID.Replace("'", "''") +"'";

            }
            //根据报价单号的起始纪录
            else if (strBeginQuoteID !="ALL")
            {

                // Only a start bound was given, so the range is open at the top.
                strShowTerm = " 销售订单_报价主表.报价单号>= '" + strBeginQuoteID.Replace("'", "''") + "'";
            }
            //根据报价单号的结束纪录
            else if (strEndQuoteID !="ALL" )
            {

                strShowTerm = " 销售订单_报价主表.报价单号<= '" + strEndQuoteID.Replace("'", "''") + "'";

            }
           

            //加入状态term
            if (strStatusChoose !=null)
            {
               // and is added only when both an ID range and status exclusions exist.
               if (strShowTerm != null)
               {
                   strShowTerm = strShowTerm + "and ";
               }

                strShowTerm = strShowTerm + strStatusChoose;

            }

            //设置到session["strShowTerm"]中
            if (strShowTerm !=null)
            {
              Session.Add("strShowTerm", strShowTerm);
            }



        }

		private void Page_Load(object sender, System.EventArgs e)
		{
            //----------------------------------权限检验-------------------
            if ((Session["uid"] == null) || (Session["uid"].ToString() == ""))
            {

                // A request with no user id in the session is sent to the login page, and
                // processing ends.
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();

            }

            // First-load setup only; on later postbacks the text, attributes and check states come
            // back through view state.
            if (!IsPostBack)
            {

                // The toolbar is adjusted for this user with code 288. Search and filter then
                // start disabled and stay so until Session["EnableSearch_Filter"] turns them on.
                UIUtil.AdjustToolbar(Toolbar1, Session["uid"].ToString(), "288");

                //不能搜索
                UIUtil.EnableToolbarButtonByID(Toolbar1, "btnSearch", false);
                UIUtil.EnableToolbarButtonByID(Toolbar1, "btnFilter", false);



                 ///初始化页面
                txtBeginID.Text = "ALL";
                // Both bounds start as ALL, which the query treats as no limit.
                txtEndID.Text = "ALL";

                // Client handlers are attached by name, so textbox_onfocus, txt_Onclick, dblClick
                // and dblClick1 must exist in the page's script.
                txtBeginID.Attributes.Add("onfocus", "textbox_onfocus(this)");
                txtBeginID.Attributes.Add("onkeydown", "return  txt_Onclick(this)");
                txtEndID.Attributes.Add("onfocus", "textbox_onfocus(this)");
                txtEndID.Attributes.Add("onkeydown", "return  txt_Onclick(this)");

                //双击
                txtBeginID.Attributes.Add("Ondblclick", "dblClick()");
                txtEndID.Attributes.Add("Ondblclick", "dblClick1()");

                //四个CheckBox都被选中
                                
                CheckBox1.Checked=true;
                // All statuses are shown by default, so a first query has no status condition.
                CheckBox2.Checked=true;
                CheckBox3.Checked=true;
                CheckBox4.Checked=true;
            }

            //搜索条件
            if (Session["tblShowFilter"] != null)
            {
                // A table left in Session["tblShowFilter"] is moved to Session["tblShowBom"] and
                // removed, so the filter dialog opens only once. The return skips the rest of the
                // load.
                DataTable tblShow=(DataTable) Session["tblShowFilter"];
                Session.Add("tblShowBom",tblShow);
                Session.Remove("tblShowFilter");
                JSUtil.OpenDialog(this, "query_filter_dialog.aspx",380,285,"query_top");
                return;
            }

            // A posted Dbl_BeginID of "true" opens the chooser. The startup script sets the field
            // back to false so the dialog does not reopen on the next postback, and ViewState
            // records which box the chosen ID is for.
            if (Request["Dbl_BeginID"] == "true")
            {
                JSUtil.ExecuteStartup(this, "document.all.Dbl_BeginID.value=\"false\";");
                ViewState.Add("strBeginID", "yes");
                JSUtil.OpenDialog(this, "quoteid_choose.aspx", 480, 350, "query_top");
            }

            if (Request["Dbl_EndID"] == "true")
            {
                JSUtil.ExecuteStartup(this, "document.all.Dbl_EndID.value=\"false\";");
                // Same handshake as for the start box, marking the end box instead.
                ViewState.Add("strEndID", "yes");
                JSUtil.OpenDialog(this, "quoteid_choose.aspx", 480, 350, "query_top");
            }

            // The chosen ID arrives from quoteid_choose_main through Session["strQuoteID_Query"].
            // The ViewState marker decides which box receives it, checking the start box first.
            // The marker and the session value are both cleared so the ID is applied once.
            if (Session["strQuoteID_Query"] != null)
            {
                if (ViewState["strBeginID"] != null)
                {
                    ViewState.Remove("strBeginID");
                    txtBeginID.Text = Session["strQuoteID_Query"].ToString().Trim();
                }
                else if (ViewState["strEndID"] != null)
                {
                    ViewState.Remove("strEndID");
                    txtEndID.Text = Session["strQuoteID_Query"].ToString().Trim();
                }
                Session.Remove("strQuoteID_Query");
                return; 
            }

            if (Session["EnableSearch_Filter"] != null)
            {
                // Any value other than "true" or "false" leaves the buttons unchanged; the key is
                // removed either way.
                if (Session["EnableSearch_Filter"].ToString() == "true")
                {
                    UIUtil.EnableToolbarButtonByID(Toolbar1, "btnSearch", true);
                    UIUtil.EnableToolbarButtonByID(Toolbar1, "btnFilter", true);
                }
                else if (Session["EnableSearch_Filter"].ToString() == "false")
                {
                    UIUtil.EnableToolbarButtonByID(Toolbar1, "btnSearch", false);
                    UIUtil.EnableToolbarButtonByID(Toolbar1, "btnFilter", false);
                }
                Session.Remove("EnableSearch_Filter");
                return;
            }


            // Session["Event"] is not removed here. "Search" or "Filter" switches the matching
            // button to 全部, which the click handler then treats as an active search or filter, and
            // the main frame is resubmitted.
            if (Session["Event"] != null)
            {
                switch (Session["Event"].ToString())
                {
                        //清除查询搜索，显示全部
                    case "Search":
                        ToolbarButton theToolbarButton = UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
                        theToolbarButton.Text = "全部";
                        theToolbarButton.ImageUrl = "../../images/all.png";
                        JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].query_main");
                        break;
                    case "Filter":
                        ToolbarButton theToolbarButton2 = UIUtil.GetToolbarButtonByID(Toolbar1, "btnFilter");
                        theToolbarButton2.Text = "全部";
                        theToolbarButton2.ImageUrl = "../../images/all.png";
                        JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].query_main");
                        break;
                       
                }

            }



		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// Handlers, including Page_Load, are wired before base.OnInit so they are in place before
		/// the page raises Load and the control events.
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
            this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
            this.txtBeginID.PreRender += new System.EventHandler(this.txtBeginID_PreRender);
            this.txtEndID.PreRender += new System.EventHandler(this.txtEndID_PreRender);
            this.CheckBox1.CheckedChanged += new System.EventHandler(this.CheckBox1_CheckedChanged);
            this.CheckBox2.CheckedChanged += new System.EventHandler(this.CheckBox2_CheckedChanged);
            this.CheckBox3.CheckedChanged += new System.EventHandler(this.CheckBox3_CheckedChanged);
            this.CheckBox4.CheckedChanged += new System.EventHandler(this.CheckBox4_CheckedChanged);
            this.ID = "query_top";
            this.Load += new System.EventHandler(this.Page_Load);
		}
        /// <summary>
        /// Re-registers the hidden field with the value just posted, so the field exists on every
        /// render for the startup script and the next postback to use.
        /// </summary>
        private void txtBeginID_PreRender(object sender, EventArgs e)
        {
            RegisterHiddenField("Dbl_BeginID", Request["Dbl_BeginID"]);//隐藏域
        }
        private void txtEndID_PreRender(object sender, EventArgs e)
        {
            RegisterHiddenField("Dbl_EndID", Request["Dbl_EndID"]);//隐藏域
        }

        /// <summary>
        /// A change to any status box reruns the query. Only when both ID boxes pass InsTextBox are
        /// the exclusions and range rebuilt and the main frame resubmitted, the same steps as the
        /// query button.
        /// </summary>
        private void CheckBox1_CheckedChanged(object sender, System.EventArgs e)
        {

            if (InsTextBox() != -1)
            {

                //检验复选框中是否选中状态，结果存入strStatusChoose
                InsCheckBox();

                //根据所有选择，设定Session["strShowTerm"]，用于显示查询
                GetShowTerm();

                Session.Add("strQuery", "yes");
                JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].query_main");

            }


        }

        /// <summary>
        /// Same steps as the first check box handler.
        /// </summary>
        private void CheckBox2_CheckedChanged(object sender, System.EventArgs e)
        {

            if (InsTextBox() != -1)
            {

                //检验复选框中是否选中状态，结果存入strStatusChoose
                InsCheckBox();

                //根据所有选择，设定Session["strShowTerm"]，用于显示查询
                GetShowTerm();

                Session.Add("strQuery", "yes");
                JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].query_main");

            }


        }

        /// <summary>
        /// Same steps as the first check box handler.
        /// </summary>
        private void CheckBox3_CheckedChanged(object sender, System.EventArgs e)
        {

            if (InsTextBox() != -1)
            {

                //检验复选框中是否选中状态，结果存入strStatusChoose
                InsCheckBox();

                //根据所有选择，设定Session["strShowTerm"]，用于显示查询
                GetShowTerm();

                Session.Add("strQuery", "yes");
                JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].query_main");

            }


        }

        /// <summary>
        /// Same steps as the first check box handler.
        /// </summary>
        private void CheckBox4_CheckedChanged(object sender, System.EventArgs e)
        {

            if (InsTextBox() != -1)
            {

                //检验复选框中是否选中状态，结果存入strStatusChoose
                InsCheckBox();

                //根据所有选择，设定Session["strShowTerm"]，用于显示查询
                GetShowTerm();

                Session.Add("strQuery", "yes");
                JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].query_main");

            }



        }
		#endregion
	}
}
