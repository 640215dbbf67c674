/*
 * Runs the top frame of a frameset that checks materials over a range of material numbers, set in
 * TextBox1 (start) and TextBox2 (end), and drives the lower frame's nestingcheck_below page from
 * its toolbar. Page_Load runs a fixed chain of Session flags (BomID, BomID1, Clear, Show, Event),
 * and each one it finds is consumed and usually ends the load early. Toolbar1_ButtonClick handles
 * buttons by matching the sender's string form. It passes work to the lower frame by writing a
 * Session "Event" value and then submitting that frame's form or pointing it to a new location.
 * The Inspect button first checks typed numbers through InspectBom, then stores the range in
 * Session as BeginBomID and EndBomID.
 */
namespace brametra.ProductData.BillOfMaterials
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;
	using System.Data.SqlClient;

	/// <summary>
	///		nestingcheck_top 的摘要说明。
	/// </summary>
	public class nestingcheck_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Web.UI.WebControls.Label Label3;
		protected brametra.CustomControl.DialogDblMaxMin DialogDblMaxMin1;
		/// <summary>
		/// A single connection made per page instance from the BrametraSqlConnectionString app
		/// setting; InspectBom opens and closes it on each call, so it is not left open between
		/// calls.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1
			=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.Label Label4;

		/// <summary>
		/// Returns -1 when no row in the material table has this number and 0 when at least one
		/// does, so callers only need to test for -1; the value is passed as a parameter rather
		/// than concatenated into the SQL.
		/// </summary>
		private int InspectBom(string strBomID)
		{
			SqlCommand cmdNestingCheck = new SqlCommand();
			cmdNestingCheck.Connection=sqlConnection1;
			cmdNestingCheck.CommandText="select  物料编号  from  物料档案_基本档案 "
				+" where   物料编号=@BomID ";
			cmdNestingCheck.Parameters.Add(new SqlParameter("@BomID",strBomID));
			sqlConnection1.Open();
			SqlDataReader BomId=cmdNestingCheck.ExecuteReader();
			// The reader and connection are closed on both branches so the next InspectBom call,
			// for the end number, can open the connection again.
			if (BomId.Read()==false) 
			{
				BomId.Close();
				sqlConnection1.Close();
				return -1;
			}
			BomId.Close();
			sqlConnection1.Close();
			return 0;
		}
		private void Page_Load(object sender, System.EventArgs e)
		{
			// An empty or missing uid is treated as not logged in; the redirect ends the request,
			// so no other code below runs for such a user.
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			// 在此处放置初始化页面的用户代码
			if(!IsPostBack)
			{
				// "ALL" is the default for both bounds and means no limit; the Inspect handler
				// treats a blank box the same way.
				this.TextBox1.Text="ALL";
				this.TextBox2.Text="ALL";
				this.TextBox1.Attributes.Add("onfocus","textbox_onfocus(this)");
				this.TextBox2.Attributes.Add("onfocus","textbox_onfocus(this)");
				this.TextBox1.Attributes.Add("onkeydown","return  txt_Onclick(this)");
				this.TextBox2.Attributes.Add("onkeydown","return  txt_Onclick(this)");
				this.TextBox1.Attributes.Add("OnDblClick","dblClick();");
				this.TextBox2.Attributes.Add("OnDblClick","dblClick1();");
			}
			// A material number put in Session under BomID (start) or BomID1 (end) is copied into
			// its box once and removed, and the return skips toolbar setup and every later flag
			// for that request.
			if(Session["BomID"]!=null)
			{
				this.TextBox1.Text=Session["BomID"].ToString();
				Session.Remove("BomID");
				return;
			}
			if(Session["BomID1"]!=null)
			{
				this.TextBox2.Text=Session["BomID1"].ToString();
				Session.Remove("BomID1");
				return;
			}
			// 显示表发生改变时,需要进行如下处理,重装工具条
			if(!IsPostBack)
			{
				UIUtil.AdjustToolbar(Toolbar1,Session["uid"].ToString(),"71");
				// 调整对话框打开的大小
				if(Session["nMenuNO"]!=null)
				{
					string iSize = DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString());
					if(iSize!=null)
					{
						// The menu's dialog size must have exactly three comma-separated parts,
						// for example "800,600,max" gives width 800 and height 600; any other
						// count, or a third part other than "max" in any case, leaves the dialog
						// settings untouched.
						string[] strTemp=iSize.Split(',');
						if(strTemp.GetUpperBound(0)==2)
						{
							if(strTemp[2].ToLower()=="max")
							{
								DialogDblMaxMin1.IsDialogMax=true;
								DialogDblMaxMin1.DialogLeft=-1;
								DialogDblMaxMin1.DialogTop=-1;
								// A part that is not a number is ignored, so that dimension keeps
								// its existing value.
								try
								{
									DialogDblMaxMin1.DialogWidth=int.Parse(strTemp[0]);
								}
								catch
								{
								}
								try
								{
									DialogDblMaxMin1.DialogHeight=int.Parse(strTemp[1]);
								}
								catch
								{
								}
							}
						}
					}
				}	
				// 工具条调整完毕
			}
			// Clear only blanks the status label; returning here keeps the toolbar buttons in the
			// state they already have.
			if(Session["Clear"] != null)
			{
				this.Label4.Text = "";				
				Session.Remove("Clear");
				return;
			}
			// Show re-enables the buttons that are disabled below on first load and removes the
			// waiting text written by the Inspect handler.
			if(Session["Show"] != null)
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnSearch", true);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnFilter", true);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnSetup", true);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnPrint", true);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnOutput", true);
				this.Label4.Text = "";				
				Session.Remove("Show");
				return;

			}
			// On a first load without Show, these buttons stay disabled until a later request
			// carries the Show flag.
			if(!IsPostBack)
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnSearch", false);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnFilter", false);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnSetup", false);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnPrint", false);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnOutput", false);
			}
			// An Event in the query string is copied into Session so the switch below sees it, and
			// the form is pointed back at this page.
			if(Request.QueryString["Event"] != null) 
			{
				Session.Add("Event", Request.QueryString["Event"]);
				JSUtil.ExecuteBlock(this, 
					@"nestingcheck_top.action=""nestingcheck_top.aspx""");
			}
			if(Session["Event"] != null) 
			{
				switch(Session["Event"].ToString()) 
				{
					// After a search or filter, the matching button is relabelled and given the
					// all.png image, so its next click clears the condition through the else
					// branch of the click handler instead of opening the dialog again.
					case "Search":
						ToolbarButton btnSearch;
						btnSearch = UIUtil.GetToolbarButtonByID(this.Toolbar1, "btnSearch");
						btnSearch.Text = "全部";
						btnSearch.ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this, 
							@"parent.frames[""frame_below""].nestingcheck_below");
						break;
					case "Filter":
						ToolbarButton btnFilter;
						btnFilter = UIUtil.GetToolbarButtonByID(this.Toolbar1, "btnFilter");
						btnFilter.Text = "全部";
						btnFilter.ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this, 
							@"parent.frames[""frame_below""].nestingcheck_below");
						break;
					default:
						return;
				}		
				return;			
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
			this.ID = "nestingcheck_top";
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		/// <summary>
		/// Each button is recognised by comparing sender.ToString() with "ToolbarButton - "
		/// followed by its ID, so renaming a button ID needs the matching string here.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// 处理关闭
			if(sender.ToString() == "ToolbarButton - btnExit") 
			{
				JSUtil.CloseParent(this);
				return;
			}
			// 处理搜索
			if(sender.ToString() == "ToolbarButton - btnSearch") 
			{
				ToolbarButton btnSearch;
				btnSearch = UIUtil.GetToolbarButtonByID(this.Toolbar1, "btnSearch");
				// 增加一个判断 检查对象是否存在
				if(btnSearch == null)
				{
					return;
				}
				// The button label acts as the state: with the search label it opens the dialog,
				// and with any other label it restores the search label and sends ShowAll to the
				// lower frame.
				if(btnSearch.Text == "搜索") 
				{
					JSUtil.OpenDialog(this, 
						@"../../BaseInfo/SaleInfo/salefee_search_dialog.aspx", 
						240, 
						180,
						"nestingcheck_top");
					JSUtil.SubmitForm(this, "nestingcheck_top");
				} 
				else 
				{
					btnSearch.Text = "搜索";
					btnSearch.ImageUrl = "../../images/search.png";
					Session.Add("Event", "ShowAll");
					JSUtil.SubmitForm(this, 
						@"parent.frames[""frame_below""].nestingcheck_below");
				}
				return;
			}
			// 处理筛选
			if(sender.ToString() == "ToolbarButton - btnFilter")
			{
				ToolbarButton btnFilter;
				btnFilter = UIUtil.GetToolbarButtonByID(this.Toolbar1, "btnFilter");
				// 增加一个判断 检查对象是否存在
				if(btnFilter == null)
				{
					return;
				}
				if(btnFilter.Text == "筛选") 
				{
					JSUtil.OpenDialog(this, 
						@"nestingcheck_filter_dialog.aspx", 
						380, 
						290,
						"nestingcheck_top");
					JSUtil.SubmitForm(this, "nestingcheck_top");
				} 
				else 
				{
					btnFilter.Text = "筛选";
					btnFilter.ImageUrl = "../../images/filter.png";
					Session.Add("Event", "ShowAll");
					JSUtil.SubmitForm(this, 
						@"parent.frames[""frame_below""].nestingcheck_below");
				}
				return;
			}
			
			if(sender.ToString() == "ToolbarButton - btnInspect")
			{	
				// A blank box or "ALL" becomes "ALL" in Session; any other value must exist in the
				// table, or an alert is shown and the inspection stops.
				if(this.TextBox1.Text.ToString().Trim()=="ALL"||this.TextBox1.Text.ToString().Trim()=="")
				{
					Session.Add("BeginBomID","ALL");
				}
				else
				{
					if(InspectBom(this.TextBox1.Text.ToString().Trim())==-1)
					{
						JSUtil.Alert(this,"您输入的开始物料编号不存在！");																											
						return;
					}
					Session.Add("BeginBomID",this.TextBox1.Text.ToString().Trim());
				}
				if(this.TextBox2.Text.ToString().Trim()=="ALL"||this.TextBox2.Text.ToString().Trim()=="")
				{
					Session.Add("EndBomID","ALL");
				}
				else
				{
					if(InspectBom(this.TextBox2.Text.ToString().Trim())==-1)
					{
						JSUtil.Alert(this,"您输入的结束物料编号不存在！");																											
						return;
					}
					Session.Add("EndBomID",this.TextBox2.Text.ToString().Trim());
				}
				// The range is checked with string CompareTo, not numerically, and only when both
				// ends are real numbers; for example "B100" as start and "A200" as end gives a
				// result greater than 0 and is rejected.
				if(Session["BeginBomID"].ToString()!="ALL" && Session["EndBomID"].ToString()!="ALL"
					&& Session["BeginBomID"].ToString().CompareTo(Session["EndBomID"].ToString())>0)
				{
					JSUtil.Alert(this,"开始物料编号不能大于结束物料编号！");																											
					return;
				}
				// The lower frame is reloaded with nestingcheck_below.aspx and Event set to
				// InspectBom; the waiting text stays until a Clear or Show flag blanks it.
				this.Label4.Text = "正在检查中, 请等待··· ";																								
				Session.Add("Event","InspectBom");
				JSUtil.ExecuteStartup(this," this.parent.document.frames[\"frame_below\"].location=\"nestingcheck_below.aspx\"");
				return;
			}

			// 处理设置
			if(sender.ToString() == "ToolbarButton - btnSetup")
			{
				JSUtil.OpenDialog(this, 
					@"../../BaseInfo/SaleInfo/salefee_setup_dialog.aspx", 
					380, 
					300,
					@"parent.frames[""frame_below""].nestingcheck_below");
				return;
			}

			// 处理输出
			if(sender.ToString() == "ToolbarButton - btnOutput")
			{
				Session.Add("Event", "Output");
				JSUtil.SubmitForm(this, 
					@"parent.frames[""frame_below""].nestingcheck_below");
				return;
			}

			// 处理打印
			if(sender.ToString() == "ToolbarButton - btnPrint")
			{
				Session.Add("Event", "Print");
				JSUtil.SubmitForm(this, 
					@"parent.frames[""frame_below""].nestingcheck_below");
				return;
			}

			// 处理在线帮助
			if(sender.ToString() == "ToolbarButton - btnHelp") 
			{
				// 首先判断帮助文件是否存在,如果不存在,返回错误信息
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+@"\help\ProductData\BillOfMaterials\nestingcheck.htm")) 
				{
					JSUtil.OpenIEWindowRight(this, 
						@"../../help/ProductData/BillOfMaterials/nestingcheck.htm", 
						250);
					return;
				} 
				else 
				{
					// If no local help file exists, a help record stored in the database is shown
					// through Help.aspx; when neither exists, the user gets the text that Info
					// returns for 1400.
					if(DBUtil.IsHelpExists("ProductData/BillOfMaterials/nestingcheck.aspx")) 
					{
						JSUtil.OpenIEWindowRight(this, 
							@"../../CommonPage/Help.aspx?FileName=ProductData/BillOfMaterials/nestingcheck.aspx", 
							250);
						return;
					} 
					else 
					{
						JSUtil.Alert(this, (new ZenberiaDataBase().Info(1400)));
						return;
					}
				}
			}
		}
	}
}
