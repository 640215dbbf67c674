/*
 * Toolbar frame for the quote follow-up view: it checks a typed quote number and passes it to
 * seeabout_main, toggles search and filter modes, and opens help. The main frame is steered
 * through Session values followed by a submit of frame_main's form. Page_Load checks Session keys
 * in a fixed order: tblShowFilter, strQuoteID_UrgeQuery, EnableSearch_Filter, then Event. Each of
 * the first three handles its key, removes it and returns, so any later key waits for a later
 * load.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Data.SqlClient;

using Microsoft.Web.UI.WebControls;

using brametra.CustomControl;


namespace brametra.SalesOrder.Price
{
	/// <summary>
	/// seeabout_top 的摘要说明。
	/// </summary>
	public class seeabout_top : System.Web.UI.Page
	{
		
        protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
        protected System.Web.UI.WebControls.TextBox txtQuoteID;
        protected System.Web.UI.WebControls.Label Label1;
        /// <summary>
        /// Used only by InspectQuoteID, which closes the connection before opening it so that an
        /// already open connection does not make Open throw.
        /// </summary>
        protected SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]); //============================        
	

        //查看报价编号是否存在
        private bool InspectQuoteID(string strQuoteID)
        {
            bool blStatus = false;

            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = sqlConnection1;
            sqlConnection1.Close();
            sqlConnection1.Open();
            myCommand.CommandText = "select   报价单号   from   销售订单_报价主表   where   报价单号=@QuoteID";
            myCommand.Parameters.Add(new SqlParameter("@QuoteID", strQuoteID));
            SqlDataReader myReader = myCommand.ExecuteReader();
            // True only when the number exists in 销售订单_报价主表 with a non-blank value; callers pass
            // the trimmed text box value.
            if (myReader.Read() && myReader[0].ToString().Trim() != "" )
            {
                blStatus = true;
            }

            myReader.Close();
            sqlConnection1.Close();

            return blStatus;
        }

        //页面载入时
        private void Page_Load(object sender, System.EventArgs e)
        {		
			//判断是否合法登录
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			
			
			// Search and filter start disabled and are enabled only when
			// Session["EnableSearch_Filter"] later arrives as "true".
			if(Page.IsPostBack == false)
			{
			
				//根据权限定制工具条
                UIUtil.AdjustToolbar(Toolbar1, Session["uid"].ToString(), "287"); 
                UIUtil.EnableToolbarButtonByID(Toolbar1, "btnSearch", false);
                UIUtil.EnableToolbarButtonByID(Toolbar1, "btnFilter", false);

                // Adds a client-side ondblclick attribute that calls the script function
                // dblClick(); the quote picked in seeabout_quoteid_choose_main comes back through
                // Session["strQuoteID_UrgeQuery"].
                txtQuoteID.Attributes.Add("Ondblclick", "dblClick()");

			}

			//筛选===========================================
			if(Session["tblShowFilter"] != null)
			{
				// The table is moved from "tblShowFilter" to "tblShowBom" and the old key is
				// removed, so this branch runs once for each table placed there.
				DataTable myDataTable = (DataTable)Session["tblShowFilter"];
				Session.Add("tblShowBom",myDataTable);
				Session.Remove("tblShowFilter");

				JSUtil.OpenDialog(this,"seeabout_filter_dialog.aspx",380,285,"seeabout_top");
				return;
			}//if===============================================


            //跳转页面，接收报价编号
            if (Session["strQuoteID_UrgeQuery"] != null)
            {
                // Filled with the quote double-clicked in seeabout_quoteid_choose_main; the key is
                // removed so the value is applied only once.
                txtQuoteID.Text = Session["strQuoteID_UrgeQuery"].ToString();
                Session.Remove("strQuoteID_UrgeQuery");

                return;
            }

			if(Session["EnableSearch_Filter"] != null)
			{
				// A value other than "true" or "false" leaves the buttons unchanged, but the key
				// is still removed.
				if (Session["EnableSearch_Filter"].ToString()=="true")
				{
                    UIUtil.EnableToolbarButtonByID(Toolbar1, "btnSearch", true);
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnFilter",true);
				}
				else
					if (Session["EnableSearch_Filter"].ToString()=="false")
					{
                        UIUtil.EnableToolbarButtonByID(Toolbar1, "btnSearch", false);
						UIUtil.EnableToolbarButtonByID(Toolbar1,"btnFilter",false);
					}

				Session.Remove("EnableSearch_Filter");
				return;
			}//if=============================================


			// Both cases switch their button label to "全部", which the click handler reads as
			// results being shown, then submit seeabout_main's form.
			if(Session["Event"] != null)
			{
				switch(Session["Event"].ToString())
				{
                    //查询按钮
					case "Search":
						ToolbarButton myButton2 = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
						myButton2.Text = "全部";
						myButton2.ImageUrl= "../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].seeabout_main");
						break ;

                    //筛选按钮
                    case "Filter":
						ToolbarButton myButton3 = UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
						myButton3.Text = "全部";
						myButton3.ImageUrl= "../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].seeabout_main");
						break ;
				}//switch
			}

		}//===========================================




        #region Web Form 设计器生成的代码
        protected override void OnInit(System.EventArgs e)
        {
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器
        /// 修改此方法的内容。
        /// </summary>		
        private void InitializeComponent()
        {    
            this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
            this.Load += new System.EventHandler(this.Page_Load);                       
        }
        #endregion




		//---------------------------------------------------------------------------
        private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
        {			
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);				
				return;
			}



		    //查询按钮=============================
			if(sender.ToString()=="ToolbarButton - btnSearch")
			{
				// btnAuditing is disabled on search, filter and help clicks alike.
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnAuditing",false);			
			
                ToolbarButton myButton1 = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
                if (myButton1 == null)
                {
                    return;
                }
                

                // With the "搜索" label, the search dialog opens and this page posts back. With the
                // "全部" label, the button resets and Session["Event"] becomes "ShowAll" for the
                // main frame.
                if (myButton1.Text == "搜索")
                {
                    JSUtil.OpenDialog(this, "../../BaseInfo/SaleInfo/salefee_search_dialog.aspx", 210, 160, "seeabout_top");                    
                    JSUtil.SubmitForm(this, "seeabout_top");                    
                    return;
                }
                else
                {
                    myButton1.Text = "搜索";
                    myButton1.ImageUrl = "../../images/search.png";
                    Session.Add("Event", "ShowAll");

                    JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].seeabout_main");
                }
			}



			//筛选按钮==================================
			if(sender.ToString()=="ToolbarButton - btnFilter")
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnAuditing",false);			
			
                ToolbarButton myButton1 = UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
                if (myButton1 == null)
                {
                    return;
                }
				
				// With the "筛选" label, Session["strFilter"] is set to "yes" for seeabout_main.
				// Otherwise the button goes back to "筛选" and the main frame is asked to show all
				// rows.
				if (myButton1.Text == "筛选")
				{
					Session.Add("strFilter","yes");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].seeabout_main");	                    
                    return;
                }
                else
                {                    
					myButton1.Text = "筛选";
					myButton1.ImageUrl = "../../images/filter.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].seeabout_main");                    
				}
			}//if(sender.ToString()==筛选==============================



            if (sender.ToString() == "ToolbarButton - btnQuery")
            {
                // Blank input and unknown numbers stop with an alert before anything reaches
                // Session, so the handler stores in Session["strUrgeQuoteID"] only a trimmed
                // number that InspectQuoteID found.
                if (txtQuoteID.Text.Trim() == "")
                {
                    JSUtil.Alert(this,"请输入报价单号！");
                    return;
                }

                if (!InspectQuoteID(txtQuoteID.Text.ToString().Trim()))
                {
                    JSUtil.Alert(this,"您输入的报价单号不存在！");                    
                    return;
                }
                
                Session.Add("strUrgeQuoteID",txtQuoteID.Text.ToString().Trim());

                JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].seeabout_main");                
                		                
            }


			//帮助按钮============================================
			if(sender.ToString()=="ToolbarButton - btnHelp")
			{
                UIUtil.EnableToolbarButtonByID(Toolbar1, "btnAuditing", false);

                #region
                // Help is looked up in order: a static page under the application's help folder,
                // then help for "SalesOrder/Price/seeabout.aspx" checked by DBUtil.IsHelpExists,
                // then an alert with message 1400 from ZenberiaDataBase.Info.
                if (File.Exists(Server.MapPath(Request.ApplicationPath) + @"\help\SalesOrder\Price\seeabout.htm"))
				{
					//打开静态帮助
                    JSUtil.OpenIEWindowRight(this, @"../../help/SalesOrder/Price/seeabout.htm", 250);                    
					return;					
				}
				
				if(DBUtil.IsHelpExists("SalesOrder/Price/seeabout.aspx"))
				{
					//打开动态帮助
					JSUtil.OpenIEWindowRight(this,"../../CommonPage/help.aspx?FileName=SalesOrder/Price/seeabout.aspx",250);					
					return;
				}

				ZenberiaDataBase myData = new ZenberiaDataBase();
				JSUtil.Alert(this,myData.Info(1400));
				return;	
                #endregion
			}//if(sender.ToString()==帮助===========================================			



		}//============================================================

	}
}
