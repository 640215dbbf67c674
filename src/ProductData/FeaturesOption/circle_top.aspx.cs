/*
 * Runs the toolbar frame for the circle pages: it holds two range boxes defaulting to ALL and
 * passes each toolbar action to the circle_main frame by setting Session["Event"] and submitting
 * that frame's form. When the hidden field TransTB1 or TransTB2 is posted as "true",
 * circle_search_dialog.aspx opens, and the code picked there comes back through Session["CheckID"]
 * into the box recorded in Session["circle_top_flag"]. Filter and search buttons toggle between
 * opening their dialog and a show-all state. Output and print start disabled and are enabled once
 * check, filter or search is clicked.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using Microsoft.Web.UI.WebControls;
using System.Data.SqlClient;

namespace brametra.ProductData.FeaturesOption
{
	/// <summary>
	/// circle_top 的摘要说明。
	/// </summary>
	public class circle_top : System.Web.UI.Page
	{
        protected static int flag = 0;//该变量标记点中的是左文本框还是右文本框

		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected brametra.CustomControl.DialogDblMaxMin DialogDblMaxMin1;    

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Session["Deltxt"] empties both boxes once and is then removed.
			if(Session["Deltxt"] != null)
			{
				//置空相关人员
				Session.Remove("Deltxt");
				TextBox1.Text = "";
				TextBox2.Text = "";
			}	
			if (Session["uid"]==null||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}  
			// First request only: the toolbar is adjusted for the current uid, any grid selection
			// is cleared, and output and print are disabled.
			if(!this.IsPostBack)
			{
				UIUtil.AdjustToolbar(Toolbar1,Session["uid"].ToString(),"354");
				Session["DataGridSelection"] = null;

				//工具条上的按钮初始化为不可选
				UIUtil.EnableToolbarButtonByID(this.Toolbar1,"btnOutput",false);
				UIUtil.EnableToolbarButtonByID(this.Toolbar1,"btnPrint",false);

				#region Dialog 最大化判断
				if(Session["nMenuNO"] != null)
				{
					//找到并设置Dialog最大化
					string strMenuDialogSize = DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString());
					if(strMenuDialogSize!=null)
					{
						string[] strAryDlgSize;
						strAryDlgSize = strMenuDialogSize.Split(',');
						// The menu's dialog size must split into exactly three parts with "max"
						// last, in any case; "800,600,max" gives width 800 and height 600 at
						// position -1,-1. A part that does not parse is skipped, keeping the
						// control's previous value.
						if(strAryDlgSize.GetUpperBound(0) == 2 && strAryDlgSize[2].ToLower() == "max")
						{
							this.DialogDblMaxMin1.IsDialogMax = true;
							this.DialogDblMaxMin1.DialogLeft = -1;
							this.DialogDblMaxMin1.DialogTop = -1;
							try
							{
								this.DialogDblMaxMin1.DialogWidth =  Int32.Parse(strAryDlgSize[0]) ;
								
							}
							catch{}
							try
							{
								this.DialogDblMaxMin1.DialogHeight =  Int32.Parse(strAryDlgSize[1]) ;
								
							}
							catch{}
						}
					}
				}
				#endregion
				// The boxes start as ALL, meaning no bound, and get client-side double-click and
				// focus handlers.
				TextBox1.Attributes.Add("Ondblclick","TB_Click1();");   
				TextBox2.Attributes.Add("Ondblclick","TB_Click2();");
				TextBox1.Text="ALL";
				TextBox2.Text="ALL";
				TextBox1.Attributes.Add("onfocus","txt1_onfocus(this);"); 
				TextBox2.Attributes.Add("onfocus","txt2_onfocus(this);");
			}
			// A posted TransTB1 of "true" records box 1 as the target, resets the hidden field to
			// "false" on the client so the next postback does not reopen the dialog, and opens the
			// picker.
			if (Request["TransTB1"]=="true")
			{
				Session["circle_top_flag"] = 1;
				JSUtil.ExecuteStartup(this,"document.all.TransTB1.value=\"false\"");
				JSUtil.OpenDialog((System.Web.UI.Page)this,"circle_search_dialog.aspx",450,350,"circle_top");
			}
			if (Request["TransTB2"]=="true")
			{
				Session["circle_top_flag"] = 2;
				JSUtil.ExecuteStartup(this,"document.all.TransTB2.value=\"false\"");
				JSUtil.OpenDialog((System.Web.UI.Page)this,"circle_search_dialog.aspx",450,350,"circle_top");

			}
			// A code returned by the picker fills box 1 only when the flag is 1; any other or
			// missing flag fills box 2. Both keys are removed so the value is applied once.
			if(Session["CheckID"]!=null)
			{
				if (Session["circle_top_flag"] != null && (int)Session["circle_top_flag"] == 1)
				{
					TextBox1.Text=Session["CheckID"].ToString().Trim();
				}
				else
				{
					TextBox2.Text=Session["CheckID"].ToString().Trim();
				}
				Session.Remove("CheckID");
				Session.Remove("circle_top_flag");
			}	

			//工具条的处理如果没登陆，不能操作工具条
			if(Request.QueryString["Event"] != null)
			{
				// An Event in the query string is copied into the session, and the form action is
				// pointed back at the bare page so later postbacks do not carry it again.
				Session.Add("Event",Request.QueryString["Event"]);
				JSUtil.ExecuteBlock(this,"circle_top.action=\"circle_top.aspx\"");
			}
			
			//工具条动作实现部分，设置filter，search按钮的text和image，添加事件响应处理语句

			if(Session["Event"] != null)
			{
				// A pending search or filter flips its button to show-all and resubmits
				// circle_main; Session["Event"] is left for that frame to consume. A missing
				// search button ends Page_Load here.
				switch(Session["Event"].ToString())
				{
					case "Search":
						Microsoft.Web.UI.WebControls.ToolbarButton btnSearch =  UIUtil.GetToolbarButtonByID(this.Toolbar1,"btnSearch");
						if (btnSearch==null)
						{
							return;
						}
						btnSearch.Text="全部";   
						btnSearch.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm((System.Web.UI.Page)this,"parent.frames[\"frame_main\"].circle_main");
						break;
					case "Filter":
						Microsoft.Web.UI.WebControls.ToolbarButton btnFilter = UIUtil.GetToolbarButtonByID(this.Toolbar1,"btnFilter");
						btnFilter.Text="全部";
						btnFilter.ImageUrl="../../images/all.png";     
						JSUtil.SubmitForm((System.Web.UI.Page)this, "parent.frames[\"frame_main\"].circle_main");
						break;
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
			this.TextBox2.PreRender +=new EventHandler(TextBox2_PreRender);
			this.TextBox1.PreRender +=new EventHandler(TextBox1_PreRender);
 
			this.ID ="circle_top";
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
		/// <summary>
		/// Re-registers the hidden field on every render with the value just posted, so the field
		/// is always present for the client script; on a first request the value is null.
		/// </summary>
		private void TextBox1_PreRender(object sender, EventArgs e)
		{
			this.RegisterHiddenField("TransTB1", Request["TransTB1"]); 
		}

		private void TextBox2_PreRender(object sender, EventArgs e)
		{
			this.RegisterHiddenField("TransTB2", Request["TransTB2"]); 
		}
		/// <summary>
		/// Buttons are matched by the sender's string form, "ToolbarButton - " plus the ID.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{		

			//退出
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);   
			}
				
				//查询
			else if(sender.ToString()=="ToolbarButton - btnCheck")
			{
				//工具条上的按钮初始化为可选
				UIUtil.EnableToolbarButtonByID(this.Toolbar1,"btnOutput",true);
				UIUtil.EnableToolbarButtonByID(this.Toolbar1,"btnPrint",true);

				Session.Remove("Tb1_ID");
				Session.Remove("Tb2_ID");
				// ALL in either box clears both, so the check runs without bounds; for example
				// "A01" and "ALL" yields no range at all. An empty box leaves its Tb*_ID key null.
				if(TextBox1.Text=="ALL")
				{
					TextBox1.Text="";
					TextBox2.Text="";
				}
				if(TextBox2.Text=="ALL")
				{
					TextBox1.Text="";
					TextBox2.Text="";
				}
				if(TextBox1.Text.ToString().Trim()=="")
				{
					Session["Tb1_ID"] = null;
				}
				else
				{
					Session.Add("Tb1_ID",TextBox1.Text.ToString().Trim());
				}
				if(TextBox2.Text.ToString().Trim()=="")
				{
					Session["Tb2_ID"] = null;
				}
				else
				{
					Session.Add("Tb2_ID",TextBox2.Text.ToString().Trim());
				}
				Session.Add("Event","Check");
				JSUtil.SubmitForm((System.Web.UI.Page)this,"parent.frames[\"frame_main\"].circle_main");   
			}

				//过滤
			else if(sender.ToString()=="ToolbarButton - btnFilter")
			{
			Microsoft.Web.UI.WebControls.ToolbarButton btnFilter =  UIUtil.GetToolbarButtonByID(this.Toolbar1,"btnFilter");
				//工具条上的按钮初始化为可选
				UIUtil.EnableToolbarButtonByID(this.Toolbar1,"btnOutput",true);
				UIUtil.EnableToolbarButtonByID(this.Toolbar1,"btnPrint",true);


			if (btnFilter==null)
				{
					return;
				}
				// A button still reading "筛选" opens the filter dialog; otherwise it is reset and
				// the main frame is told to show all rows.
				if(btnFilter.Text=="筛选")
				{	
					JSUtil.OpenDialog((System.Web.UI.Page)this,"circle_filter_dialog.aspx",390,300,"circle_top");
				}
				else
				{
					btnFilter.Text="筛选";   
					btnFilter.ImageUrl="../../images/filter.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm((System.Web.UI.Page)this,"parent.frames[\"frame_main\"].circle_main");   
				}
			}
				//查询
			else if(sender.ToString()=="ToolbarButton - btnSearch")
			{
				Microsoft.Web.UI.WebControls.ToolbarButton btnSearch =  UIUtil.GetToolbarButtonByID(this.Toolbar1,"btnSearch");

				//工具条上的按钮初始化为可选
				UIUtil.EnableToolbarButtonByID(this.Toolbar1,"btnOutput",true);
				UIUtil.EnableToolbarButtonByID(this.Toolbar1,"btnPrint",true);

				if (btnSearch==null)
				{
					return;
				}
				if(btnSearch.Text=="搜索")
				{	
					JSUtil.OpenDialog((System.Web.UI.Page)this,"search_dialog.aspx",180,120,"circle_top");
				}
				else
				{
					btnSearch.Text="搜索";   
					btnSearch.ImageUrl="../../images/search.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm((System.Web.UI.Page)this,"parent.frames[\"frame_main\"].circle_main");  
				}
			}

				//输出
			else if(sender.ToString()=="ToolbarButton - btnOutput")
			{
				Session.Add("Event","Output");
				JSUtil.SubmitForm((System.Web.UI.Page)this, "parent.frames[\"frame_main\"].circle_main");
			}

				//打印
			else if(sender.ToString()=="ToolbarButton - btnPrint")
			{

				// Printing also puts filter and search back to their starting labels and icons, so
				// the next click opens their dialogs again.
				Session.Add("Event","Print");
				JSUtil.SubmitForm((System.Web.UI.Page)this, "parent.frames[\"frame_main\"].circle_main");
				//重置过滤和搜索
			Microsoft.Web.UI.WebControls.ToolbarButton btnFilter1 =  UIUtil.GetToolbarButtonByID(this.Toolbar1,"btnFilter");
				if (btnFilter1!=null)
				{
				btnFilter1.Text="筛选";
				btnFilter1.ImageUrl="../../images/filter.png";
				}
			Microsoft.Web.UI.WebControls.ToolbarButton btnSearch1 =  UIUtil.GetToolbarButtonByID(this.Toolbar1,"btnSearch");
				if (btnSearch1!=null)
				{
				btnSearch1.Text="搜索";   
				btnSearch1.ImageUrl="../../images/search.png";
				}
			}
				//使用帮助
			else if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				// Help prefers a static page under the brametra folder, then a help page the
				// database reports as present, and otherwise shows a stored message.
				if(System.IO.File.Exists(Server.MapPath("\\brametra")+@"\help\ProductData\FeaturesOption\circle.htm"))
				{
					JSUtil.OpenIEWindowRight((System.Web.UI.Page)this, Request.ApplicationPath+ @"/help/ProductData/FeaturesOption/circle.htm",250);
					return;
				}
				if (DBUtil.IsHelpExists("ProductData/FeaturesOption/circle.aspx"))
				{
					JSUtil.OpenIEWindowRight((System.Web.UI.Page)this, Request.ApplicationPath+"/CommonPage/help.aspx?FileName=ProductData/FeaturesOption/circle.aspx",250);
				}
				else
				{
					JSUtil.Alert(this, new ZenberiaDataBase().Info(1400));
				}
			}
		}
	}
}
