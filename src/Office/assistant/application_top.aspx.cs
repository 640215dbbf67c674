/*
 * Runs the top toolbar frame of a request list whose actions drive the form named bus in the main
 * frame through JSUtil. The action query value stores the request category in TextBox1 and enables
 * add, filter and search; the Event query value stores the category of a picked record in TextBox2
 * and enables edit and delete. Button clicks then open the category's add dialog or submit the bus
 * form to bus.aspx with an Event value, and a Session["Event"] of Search or Filter switches the
 * matching button into its show-all state. Both text boxes are posted back with the form, so they
 * carry the category between clicks.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.IO;

namespace brametra.Office.assistant
{
	public class application_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected string[] strShowFields;
		protected System.Data.DataTable Table = new DataTable();
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			// The first load starts with all five buttons off; the query values below turn them
			// on.
			if (!IsPostBack)
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", false);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnEdit", false);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnAdd", false);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnFilter", false);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnSearch", false);
			}
			// An action outside the nine names still enables the three buttons but leaves TextBox1
			// as it was.
			if (Request.QueryString["action"] != null)
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnFilter", true);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnSearch", true);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnAdd", true);
				if (Request.QueryString["action"].ToString() == "bus")
				{
					TextBox1.Text =  "bus";
				}
				else if(Request.QueryString["action"].ToString() == "neckthings")
				{
					TextBox1.Text =  "neckthings";
				}
				else if (Request.QueryString["action"].ToString() == "maintain")
				{
					TextBox1.Text =  "maintain";
				}
				else if (Request.QueryString["action"].ToString() == "stock")
				{
					TextBox1.Text =  "stock";
				}
				else if(Request.QueryString["action"] == "takein")
				{
					TextBox1.Text =  "takein";
				}
				else if(Request.QueryString["action"].ToString() == "document")
				{
					TextBox1.Text =  "document";
				}
				else if(Request.QueryString["action"].ToString() == "money")
				{
					TextBox1.Text =  "money";
				}
				else if(Request.QueryString["action"].ToString() == "reimbursement")
				{
					TextBox1.Text =  "reimbursement";
				}
				else if(Request.QueryString["action"].ToString() =="btnboardroom")
				{
					TextBox1.Text =  "btnboardroom";
				}
				// Resets the form action so later postbacks drop the query string.
				JSUtil.ExecuteBlock(this, "application_top.action='application_top.aspx'");
			}
			//判断是添加跳到编辑   还是修改跳到编辑
			if (Request.QueryString["Event"] != null)
			{
				// Each known category enables edit and delete and records itself in TextBox2; an
				// unknown value enables nothing but still resets the form action.
				switch(Request.QueryString["Event"].ToString())
				{
					case "bus":
						UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", true);
						UIUtil.EnableToolbarButtonByID(Toolbar1, "btnEdit", true);
						TextBox2.Text="bus";
						break;
					case "neckthings":
						UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", true);
						UIUtil.EnableToolbarButtonByID(Toolbar1, "btnEdit", true);
						TextBox2.Text="neckthings";
						break;
					case "maintain":
						UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", true);
						UIUtil.EnableToolbarButtonByID(Toolbar1, "btnEdit", true);
						TextBox2.Text="maintain";
						break;
					case "stock":
						UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", true);
						UIUtil.EnableToolbarButtonByID(Toolbar1, "btnEdit", true);
						TextBox2.Text="stock";
						break;
					case "takein":
						UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", true);
						UIUtil.EnableToolbarButtonByID(Toolbar1, "btnEdit", true);
						TextBox2.Text ="takein";
						break;
					case "document":
						UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", true);
						UIUtil.EnableToolbarButtonByID(Toolbar1, "btnEdit", true);
						TextBox2.Text="document";
						break;
					case "money":
						UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", true);
						UIUtil.EnableToolbarButtonByID(Toolbar1, "btnEdit", true);
						TextBox2.Text="money";
						break;
					case "reimbursement":
						TextBox2.Text="reimbursement";
						UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", true);
						UIUtil.EnableToolbarButtonByID(Toolbar1, "btnEdit", true);
						break;
					case "btnboardroom":
						UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", true);
						UIUtil.EnableToolbarButtonByID(Toolbar1, "btnEdit", true);
						TextBox2.Text="btnboardroom";
						break;
				}
				JSUtil.ExecuteBlock(this, "application_top.action='application_top.aspx'");
			}
			// 跳到查询页面
			if (Session["Event"] != null)
			{
				switch(Session["Event"].ToString())
				{
					// The caption 全部 with all.png marks that a search is active, so the next click
					// on the button clears it. The bus form is resubmitted only when a category is
					// set.
					case "Search":
						Microsoft.Web.UI.WebControls.ToolbarButton tbbSearch =
							UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
						tbbSearch.Text="全部";
						tbbSearch.ImageUrl = "../../images/all.png";
						if (TextBox1.Text != null && TextBox1.Text.ToString() != "")
						{
							JSUtil.SubmitForm(this,
                                "parent.frames[\"frame_main\"].bus",
                                "bus.aspx?Event=Search");
						}
						break;
					case "Filter":
						Microsoft.Web.UI.WebControls.ToolbarButton tbbFilter =
							UIUtil.GetToolbarButtonByID(Toolbar1, "btnFilter");
						tbbFilter.Text="全部";
						tbbFilter.ImageUrl = "../../images/all.png";
						if (TextBox1.Text != null && TextBox1.Text.ToString() != "")
						{
							JSUtil.SubmitForm(this,
                                "parent.frames[\"frame_main\"].bus",
                                "bus.aspx?Event=Filter");
						}
						break;
				}
				// Cleared so each Session value is acted on by one request only.
				Session["Event"] = null;
			}
		}
	

		#region Web Form 设计器生成的代码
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
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// Filter and search work as toggles keyed on the button caption: 筛选 or 搜索 opens a dialog,
		/// while any other caption, such as 全部 set after a filter or search, restores the caption
		/// and icon and reloads the full list with Event=ShowAll.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, EventArgs e)
		{
			// Despite its name, tbbSearch holds the btnFilter button here; the search branch
			// reassigns it to btnSearch.
			Microsoft.Web.UI.WebControls.ToolbarButton tbbSearch = UIUtil.GetToolbarButtonByID(Toolbar1, "btnFilter");
			if (sender.ToString() == "ToolbarButton - btnFilter")
			{
				if (tbbSearch.Text == "筛选")
				{
					// 设置筛选需显示的字段
					string[] sColumnShowNames = new string[3];
					// Only bus fills the three entries: display captions, the matching column
					// names in the same order, and the FROM clause joining requests to their
					// category names. For any other category the dialog gets an array of three
					// nulls.
					if (TextBox1.Text.ToString() != null && TextBox1.Text.ToString()=="bus")
					{
						sColumnShowNames[0] = "申请单号,申请类别,填报人,申请时间,申请部门,审批情况";
						sColumnShowNames[1] = "申请序号 ,类别名称,填报人,申请时间,申请部门,审批否";
						sColumnShowNames[2] = " 协同办公_事务申请 INNER JOIN 协同办公_事务类别 ON " + 
							" 协同办公_事务申请.类别=协同办公_事务类别.类别编号 "; 
						Session["strContext"] = sColumnShowNames;
					}	
					Session["strContext"] = sColumnShowNames;
					// The last argument names this page's own form in the top frame.
					JSUtil.OpenDialog(this, "../../CommonUtility/xuUtility/filter.htm", 385, 320,
						"parent.frames[\"frame_top\"].application_top");
				}
				else
				{
					tbbSearch.Text="筛选";
					tbbSearch.ImageUrl = "../../images/filter.png";
					if (TextBox1.Text.ToString() != null && TextBox1.Text.ToString()!="")
					{
						JSUtil.SubmitForm(this,
                            "parent.frames[\"frame_main\"].bus",
                            "bus.aspx?Event=ShowAll");
					}
				}
			}
				//添加记录
			else if( (sender.ToString() == "ToolbarButton - btnAdd") &&
				TextBox1.Text!=null)
			{
				// Clears any request number held in Session["Selection"] before a new request is
				// started.
				Session["Selection"] = null;
				if(TextBox1.Text.ToString()=="bus")
				{
					// Each category opens its own dialog at a fixed size, then the bus form is
					// submitted with the URL-encoded category caption as its Event. takein,
					// document, money and reimbursement have no branch, so Add does nothing for
					// them.
					JSUtil.OpenDialog(this,
                        "bus_frame_dialog.aspx?Event=btnAdd", 380, 340,
                        "parent.frames[\"frame_main\"].bus",
                        "bus.aspx?Event=" + Server.UrlEncode("用车"));
				}
				else if(TextBox1.Text.ToString()=="neckthings")
				{
					JSUtil.OpenDialog(this,
                        "application_neckthings.aspx?Event=btnAdd", 400, 410,
                        "parent.frames[\"frame_main\"].bus",
                        "bus.aspx?Event=" + Server.UrlEncode("办公用品领用"));
				}
				else if(TextBox1.Text.ToString()=="maintain")
				{
					JSUtil.OpenDialog(this,
                        "application_maintain_dialog.aspx?Event=btnAdd", 380, 380,
                        "parent.frames[\"frame_main\"].bus",
                        "bus.aspx?Event=" + Server.UrlEncode("车辆维修"));
				}
				else if(TextBox1.Text.ToString()=="stock")
				{
					JSUtil.OpenDialog(this,
                        "application_stock.aspx?Event=btnAdd", 400, 410,
                        "parent.frames[\"frame_main\"].bus",
                        "bus.aspx?Event=" + Server.UrlEncode("办公用品采购"));
				}
				else if(TextBox1.Text.ToString()=="btnboardroom")
				{
					JSUtil.OpenDialog(this,
                        "application_btnboardroom_dialog.aspx?Event=btnAdd", 400, 320,
                        "parent.frames[\"frame_main\"].bus",
                        "bus.aspx?Event=" + Server.UrlEncode("会议室"));
				}
			}
				//修改记录
			else if( (sender.ToString() == "ToolbarButton - btnEdit") &&
				TextBox1.Text!=null && TextBox1.Text.ToString()!="")
			{
				// Every category uses the same bus.aspx?Event=btnEdit request.
				JSUtil.SubmitForm(this,
                    "parent.frames[\"frame_main\"].bus",
                    "bus.aspx?Event=btnEdit");
			}
			else if( (sender.ToString() == "ToolbarButton - btnDelete") &&
				TextBox2.Text!=null)
			{
				// All listed categories post the same delete request; a TextBox2 value outside the
				// list, such as empty before a record is picked, does nothing.
				if(TextBox2.Text.ToString()=="bus")
				{
					JSUtil.SubmitForm(this,
                        "parent.frames[\"frame_main\"].bus",
                        "bus.aspx?Event=delete");
				}
				else if(TextBox2.Text.ToString()=="neckthings")
				{
					JSUtil.SubmitForm(this,
                        "parent.frames[\"frame_main\"].bus",
                        "bus.aspx?Event=delete");
				}
				else if(TextBox2.Text.ToString()=="maintain")
				{
					JSUtil.SubmitForm(this,
                        "parent.frames[\"frame_main\"].bus",
                        "bus.aspx?Event=delete");
				}
				else if(TextBox2.Text.ToString()=="stock")
				{
					JSUtil.SubmitForm(this,
                        "parent.frames[\"frame_main\"].bus",
                        "bus.aspx?Event=delete");
				}
				else if(TextBox2.Text.ToString()=="btnboardroom" || TextBox2.Text.ToString()=="takein" ||
					TextBox2.Text.ToString()=="document" || TextBox2.Text.ToString()=="money" ||
					TextBox2.Text.ToString()=="reimbursement")
				{
					JSUtil.SubmitForm(this,
                        "parent.frames[\"frame_main\"].bus",
                        "bus.aspx?Event=delete");
				}
			}
			else if (sender.ToString() == "ToolbarButton - btnSearch")
			{
				tbbSearch =
					UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
				if (tbbSearch.Text == "搜索")
				{
					JSUtil.OpenDialog(this,"../../CommonUtility/xuUtility/search.htm",
                        320, 140, "parent.frames[\"frame_top\"].application_top");
				}
				else
				{
					tbbSearch.Text="搜索";
					tbbSearch.ImageUrl = "../../images/search.png";
					// Unlike the filter branch, only an empty category skips the reload.
					if (TextBox1.Text.ToString() != "")
					{
						JSUtil.SubmitForm(this,
                            "parent.frames[\"frame_main\"].bus",
                            "bus.aspx?Event=ShowAll");
					}
				}
			}
				// 在线帮助
			else if (sender.ToString() == "ToolbarButton - btnHelp")
			{
				// Help is looked for in order: a static file under the site's help folder, then a
				// help entry stored in the database for this page's path, else an alert with the
				// text Info returns for 1400.
				FileInfo FI = new FileInfo(Server.MapPath("\\brametra")+ "\\help\\Office\\assistant\\application.htm");
				if(FI.Exists)
				{
					// Opens the help in a window on the right, 250 wide.
					JSUtil.OpenIEWindowRight(this,"../../help/Office/assistant/application.htm",250);
				}
				else 
				{
					//2）在数据库中存在
					if(DBUtil.IsHelpExists("Office/assistant/application.aspx"))
					{
						JSUtil.OpenIEWindowRight(this, "../../CommonPage/help.aspx?FileName=Office/assistant/application.aspx",250);
					}
						//3）都不存在
					else
					{
						JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
					}
				}
			}
				// 退出按钮
			else if (sender.ToString() == "ToolbarButton - btnExit")
			{
				// Exit closes the parent window holding this frame.
				JSUtil.CloseParent(this);
			}
		}

	}
}
