/*
 * Drives the toolbar frame of a BOM check screen. It collects a begin and an end material code,
 * checks each one against the material master table, and passes the chosen action to the main
 * frame through session keys. Page_Load first handles one-shot session flags (BomID, BomID1,
 * Clear, Show), and each of these ends the load early. On the first request it then applies
 * toolbar permissions and dialog size, and finally relays a pending Event by submitting to
 * frame_main. Toolbar1_ButtonClick writes Event, BeginBomID and EndBomID into session before it
 * submits to or navigates frame_main.
 */
using System;
using System.Configuration;
using System.Data.SqlClient;
using Microsoft.Web.UI.WebControls;
using System.Web.SessionState;
using System.Web.Security;

namespace brametra.ProductData.BillOfMaterials
{
	public class techcheck_top : System.Web.UI.Page
	{
		/// <summary>
		/// Used by InspectBom, which opens it and closes it again on each call, so it stays closed
		/// between calls.
		/// </summary>
		protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
  
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Web.UI.WebControls.Label Label3;
		protected brametra.CustomControl.DialogDblMaxMin DialogDblMaxMin1;
		protected System.Web.UI.WebControls.Label Label4;

        //检查物料编号是否存在
        private int InspectBom(string strBomID)
        {
            // Returns -1 when no row in 物料档案_基本档案 has the given 物料编号, and 0 when at least one
            // does; only the presence of a first row is read. The code is sent as a parameter
            // rather than joined into the SQL text.
            SqlCommand Bom_cmd = new SqlCommand();
            Bom_cmd.Connection = this.sqlConnection1;
            Bom_cmd.CommandText = "select  物料编号  from  物料档案_基本档案   where   物料编号=@BomID ";
            Bom_cmd.Parameters.Add(new SqlParameter("@BomID", strBomID));

            this.sqlConnection1.Open();
            SqlDataReader Bom_dr = Bom_cmd.ExecuteReader();
            if (!Bom_dr.Read())
            {
                Bom_dr.Close();
                this.sqlConnection1.Close();
                return -1;
            }

            Bom_dr.Close();
            this.sqlConnection1.Close();
            return 0;
        }
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Without a non-empty uid in session the user is sent to PleaseLogin.aspx, and
			// Response.End stops the rest of the page from running.
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End(); 
			}
			
			if(!IsPostBack)
			{
				// On the first request both range boxes default to ALL, which the inspect branch
				// treats the same as empty, meaning no bound. Each box gets its own double-click
				// function.
				TextBox1.Text = "ALL";
				TextBox2.Text = "ALL";
				TextBox1.Attributes.Add("onfocus","textbox_onfocus(this)");
				TextBox2.Attributes.Add("onfocus","textbox_onfocus(this)");
				TextBox1.Attributes.Add("onkeydown","return  txt_Onclick(this)");
				TextBox2.Attributes.Add("onkeydown","return  txt_Onclick(this)");
				TextBox1.Attributes.Add("OnDblClick","dblClick();");
				TextBox2.Attributes.Add("OnDblClick","dblClick1();");
			}

			//判断是否为对话框获得的参数
			if(Session["BomID"] != null)
			{
				// A BomID value fills the begin box, overriding the ALL default set just above.
				// The key is removed so it applies once, and returning here skips permissions and
				// event relaying for this request.
				TextBox1.Text = Session["BomID"].ToString().Trim();
                Session.Remove("BomID");
				return;
			}   
			// BomID1 does the same for the end box. Because each flag returns, at most one flag is
			// consumed per request, in this order.
			if(Session["BomID1"] != null)
			{
				TextBox2.Text = Session["BomID1"].ToString().Trim();
                Session.Remove("BomID1");
				return;
			}
			if(Session["Clear"] != null)
			{
				// Clears the status text that the inspect branch writes into Label4.
				Label4.Text="";
				Session.Remove("Clear");
				return;
			}
			if(Session["Show"] != null)
			{
				// Show re-enables the five buttons that are disabled on the first request and
				// clears the status text.
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnSearch",true);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnFilter",true);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnSetup", true);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnPrint", true);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnOutput", true);
				Label4.Text="";
				Session.Remove("Show");
				return;
			}
			// Permission adjustment and dialog sizing run only on a first request that carries
			// none of the flags above.
			if(!IsPostBack)
			{
				//根据用户设置调整Toolbar权限
				UIUtil.AdjustToolbar(Toolbar1, Session["uid"].ToString(), "73");
				//设置对话框大小和位置
				if(Session["nMenuNO"] != null)
				{
					string strSize = DBUtil.GetMenuDialogSize( Session["nMenuNO"].ToString() );
					if(strSize != null)
					{
						string[] strParam = strSize.Split(',');
						// The size must be exactly three comma-separated parts, and only a third
						// part of max is acted on. For example, 800,600,max sets IsDialogMax, left
						// and top to -1, width 800 and height 600. A non-numeric width or height
						// falls into the empty catch and that property is not assigned.
						if (strParam.GetUpperBound(0)==2) 
						{
							if (strParam[2].ToLower() == "max") {
								DialogDblMaxMin1.IsDialogMax = true;
								DialogDblMaxMin1.DialogLeft = -1;
								DialogDblMaxMin1.DialogTop = -1;
												
								try {
									DialogDblMaxMin1.DialogWidth = Int32.Parse(strParam[0] );
								}
								catch{}
								try {
									DialogDblMaxMin1.DialogHeight = Int32.Parse(strParam[1] );
								}
								catch{}
							} 
						}
					}
				}
			}

			// Search, filter, setup, print and output start disabled, and only the Show flag turns
			// them back on.
			if(!IsPostBack)
			{
				//默认不能搜索及筛选
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnSearch",false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnFilter",false);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnSetup", false);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnPrint", false);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnOutput", false);
			}

			// A query-string Event is copied into session. The script given to ExecuteBlock points
			// this form's action at techcheck_top.aspx without the query string.
			if(Request.QueryString["Event"] != null)
			{
				Session.Add("Event",Request.QueryString["Event"]);
				JSUtil.ExecuteBlock(this,"techcheck_top.action=\"techcheck_top.aspx\"");
			}

			if(Session["Event"] != null)
			{
				// Search and Filter relabel their button 全部 with the all image, so the next click
				// of that button takes its show-all branch. Both then submit to techcheck_main in
				// frame_main. The session Event is left in place here.
				switch(Session["Event"].ToString())
				{
					case "Search":
					{
						ToolbarButton btnSearch = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
						btnSearch.Text = "全部";
						btnSearch.ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].techcheck_main");
						break;
					}
					case "Filter":
					{
						ToolbarButton btnFilter = UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
						btnFilter.Text = "全部";
						btnFilter.ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].techcheck_main");
						break;
					}
					default:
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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.ID = "techcheck_top";
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// Dispatches on the sender's string form, "ToolbarButton - " followed by the button ID, so
		/// a renamed button ID needs the matching string changed.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			//退出
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
			}
			//搜索
			else if(sender.ToString()=="ToolbarButton - btnSearch")
			{
				ToolbarButton btnSearch = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
				if(btnSearch == null)
					return;
				// The button toggles. Labelled 搜索, it opens the search dialog and submits this
				// frame; otherwise it restores the 搜索 label and image and sends Event ShowAll to
				// the main frame.
				if(btnSearch.Text == "搜索")
				{
					JSUtil.OpenDialog(this,"../../BaseInfo/SaleInfo/salefee_search_dialog.aspx",240,180,"techcheck_top");
					JSUtil.SubmitForm(this,"techcheck_top");
				}
				else
				{
					btnSearch.Text = "搜索";
					btnSearch.ImageUrl = "../../images/search.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].techcheck_main");
				}
			}
			//筛选
			else if(sender.ToString()=="ToolbarButton - btnFilter")
			{
				ToolbarButton btnFilter = UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
				if(btnFilter == null)
					return;
				// Same toggle for filtering: 筛选 opens techcheck_filter_dialog.aspx, and any other
				// label resets the button and requests ShowAll.
				if(btnFilter.Text == "筛选")
				{
					JSUtil.OpenDialog(this,"techcheck_filter_dialog.aspx",380,290,"techcheck_top");
					JSUtil.SubmitForm(this,"techcheck_top");
				}
				else
				{
					btnFilter.Text = "筛选";
					btnFilter.ImageUrl = "../../images/filter.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].techcheck_main");
				}
			}
            else if (sender.ToString() == "ToolbarButton - btnInspect")                   //检查物料BOM
            {
                #region  

                // 根据所输入的物料编码判断检查范围
                if (TextBox1.Text.ToString().Trim() == "ALL" || TextBox1.Text.ToString().Trim() == "")
                {
                    Session.Add("BeginBomID","ALL");                                      
                }
                else if (InspectBom(TextBox1.Text.ToString().Trim()) == -1)
                {
                    // An unknown begin code stops the action with an alert. Any BeginBomID stored
                    // by an earlier click then stays in session unchanged.
                    JSUtil.Alert(this, "您输入的开始物料编号不存在！");
                    return;
                }
                else
                {
                    Session.Add("BeginBomID",TextBox1.Text.ToString().Trim());
                }

                if ((TextBox2.Text.ToString().Trim() == "ALL") || (TextBox2.Text.ToString().Trim() == "") )
                {
                    Session.Add("EndBomID","ALL");
                }
                else if (InspectBom(TextBox2.Text.ToString().Trim()) == -1)
                {
                    // An unknown end code stops the action in the same way, after BeginBomID has
                    // already been stored.
                    JSUtil.Alert(this, "您输入的结束物料编号不存在！");
                    return;
                }
                else
                {
                    Session.Add("EndBomID",TextBox2.Text.ToString().Trim());
                }


                // This is a string comparison, not a numeric one. Begin 9 with end 10 is rejected
                // because "9" sorts after "10". ALL on either side skips the check.
                if (Session["BeginBomID"].ToString() != "ALL" && Session["EndBomID"].ToString() != "ALL"
                    && (Session["BeginBomID"].ToString().CompareTo(Session["EndBomID"].ToString()) > 0))
                {
                    JSUtil.Alert(this, "开始物料编号不能大于结束物料编号！");
                    return;
                }

                Label4.Text = " 正在检查中,请等待 ··· ";
                // Event InspectBom, together with BeginBomID and EndBomID, stays in session, and
                // frame_main is navigated to techcheck_main.aspx rather than submitted.
                Session.Add("Event","InspectBom");
                JSUtil.ExecuteStartup(this, " this.parent.document.frames[\"frame_main\"].location=\"techcheck_main.aspx\"");                
                return;
                #endregion
            }

			//配置
			else if(sender.ToString()=="ToolbarButton - btnSetup")
			{
				// Setup targets the main frame's form rather than this page.
				JSUtil.OpenDialog(this,"../../BaseInfo/SaleInfo/salefee_setup_dialog.aspx",380,290,"parent.frames[\"frame_main\"].techcheck_main");
			}			
			//输出
			else if(sender.ToString()=="ToolbarButton - btnOutput")
			{
				// Output and Print only set Event and submit the main frame's form.
				Session.Add("Event","Output");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].techcheck_main");
			}
			//打印
			else if(sender.ToString()=="ToolbarButton - btnPrint")
			{
				Session.Add("Event","Print");				
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].techcheck_main");
			}
			//帮助
			else if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				// Help tries a static techcheck.htm under the application's help folder first,
				// then a help entry known to DBUtil, and otherwise alerts a stored info message.
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\ProductData\\BillOfMaterials\\techcheck.htm"))
				{
				   JSUtil.OpenIEWindowRight(this,"../../help/ProductData/BillOfMaterials/techcheck.htm",250);
				}
				else if(DBUtil.IsHelpExists("ProductData/BillOfMaterials/techcheck.aspx"))
				   JSUtil.OpenIEWindowRight(this,"../../CommonPage/Help.aspx?FileName=ProductData/BillOfMaterials/techcheck.aspx",250);
				else
				   JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));	
			}
		}
	}
}
