/*
 * Toolbar frame above the measure list. On every load it sets which of 增加, 修改 and 删除 are enabled
 * from session flags left by measureid_main, and then acts on any pending Session["Event"].
 * Toolbar clicks either store an event name in session and submit the main frame, or open dialogs
 * that do the same. The two frames communicate only through the session keys Event, EventArg,
 * MeasureID, ClickTree and DataGridSelection, plus JSUtil.SubmitForm on the other frame. For menus
 * set to open maximised, DialogDblMaxMin1 is sized from the menu's dialog-size setting.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using Microsoft.Web.UI.WebControls;
using System.Web.UI.WebControls;
using CrystalDecisions.Shared;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.ReportSource;
using CrystalDecisions.Web;
using System.IO;
using System.Security.Cryptography;
using brametra.CustomControl;

namespace brametra.BaseInfo.EquipmentInfo//设备管理扩展
{
	/// <summary>
	/// measureid_top 的摘要说明。
	/// </summary>
	public class measureid_top : System.Web.UI.Page
	{
        protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected brametra.CustomControl.DialogDblMaxMin DialogDblMaxMin1;


		private void Page_Load(object sender, System.EventArgs e)
		{
			if((Session["uid"]==null)||(Session["uid"].ToString()==""))
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			//如果是（最大窗口||强制），增加"系统还原"按钮
			if(Session["nMenuNO"]!=null)
			{
				// The setting is read as "width,height,max". Example: "800,600,max" gives width
				// 800 and height 600 with left and top set to -1. A part that does not parse
				// leaves that size unchanged because the parse errors are swallowed.
				string strDialogSize=DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString());
				if(strDialogSize!=null)
				{
					string[] strSizes=strDialogSize.Split(',');
					if(strSizes.GetUpperBound(0)==2 && strSizes[2].ToLower()=="max")
					{
						DialogDblMaxMin1.IsDialogMax=true;
						DialogDblMaxMin1.DialogLeft=-1;
                        DialogDblMaxMin1.DialogTop = -1;
                        try
                        {
                            DialogDblMaxMin1.DialogWidth = int.Parse(strSizes[0]);
                        }
                        catch
                        { }
                        try
                        {
                            DialogDblMaxMin1.DialogHeight = int.Parse(strSizes[1]); 
                        }
                        catch
                        { }
					}
				}
			}
			
			// ClickTree is set by measureid_main after navigation to a classification and removed
			// here, so it affects only one load.
			if(Session["ClickTree"]==null)
			{
				UIUtil.EnableToolbarButton(Toolbar1,"增加",false);
			}
			else if(((string)Session["ClickTree"])=="true")
			{
				UIUtil.EnableToolbarButton(Toolbar1,"增加",true);
				UIUtil.EnableToolbarButton(Toolbar1,"修改",false);
				UIUtil.EnableToolbarButton(Toolbar1,"删除",false);
				Session.Remove("ClickTree");
			}
			// One selected key enables both 修改 and 删除. Several keys, for example "M01,M03" with
			// upper bound 1, keep 删除 and disable 修改.
			if(Session["DataGridSelection"]==null)
			{
				UIUtil.EnableToolbarButton(Toolbar1,"修改",false);
				UIUtil.EnableToolbarButton(Toolbar1,"删除",false);
			}
			else 
			{
				string[] m_selection=((string)Session["DataGridSelection"]).Split(',');
				if(m_selection.GetUpperBound(0)==0)
				{
					UIUtil.EnableToolbarButton(Toolbar1,"修改",true);
					UIUtil.EnableToolbarButton(Toolbar1,"删除",true);
				}
				else if(m_selection.GetUpperBound(0)>0)
				{
					UIUtil.EnableToolbarButton(Toolbar1,"修改",false);
					UIUtil.EnableToolbarButton(Toolbar1,"删除",true);
				}
			}
			
			// On first load this runs after the session checks above, so the page always starts
			// with all three buttons disabled.
			if(!IsPostBack)
			{		
				UIUtil.AdjustToolbar(Toolbar1,Session["uid"].ToString(),"371");
				UIUtil.EnableToolbarButton(Toolbar1,"增加",false);
				UIUtil.EnableToolbarButton(Toolbar1,"修改",false);
				UIUtil.EnableToolbarButton(Toolbar1,"删除",false);		

			}
			// Event=Delete arrives in the URL that JSUtil.Confirm targets. It is copied into
			// session, and the form action is reset to the bare page so later posts do not carry
			// the query string.
			if(Request.QueryString["Event"]!=null)
			{
				Session.Add("Event",Request.QueryString["Event"]);
				JSUtil.ExecuteBlock(this,"measureid_top.action=\"measureid_top.aspx\"");		
				
			}
			if(Session["Event"]!=null)
			{
				// Delete only submits the main frame, which runs DeleteMeasureinfo. For Search and
				// Filter the button changes to 全部, so the next click brings back the full list.
				// MeasureID is set to "" so that ShowPart shows all rows when the main frame later
				// redraws.
				switch(Session["Event"].ToString())
				{
					case "Delete":
						
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].measureid_main");
						break;
					case "Search":
						ToolbarButton toolButtonSearch=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
						toolButtonSearch.Text="全部";
						toolButtonSearch.ImageUrl="../../images/all.png";
						Session["MeasureID"]="";//加上跳转标记UpLev
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].measureid_main");
						break;
					case "Filter":
						ToolbarButton toolButtonFilter=UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
						toolButtonFilter.Text="全部";
						toolButtonFilter.ImageUrl="../../images/all.png";
						Session["MeasureID"]="";//加上跳转标记UpLev
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].measureid_main");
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
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
            if (sender.ToString() == "ToolbarButton - btnSearch")
            {
                // The button label holds the mode. 搜索 opens the dialog; any other label means
                // results are showing, so the label is reset and ShowAll is posted to the main
                // frame.
                ToolbarButton tb = UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
                if (((ToolbarLabel)tb).Text == "搜索")
                {
                    JSUtil.OpenDialog(this, "measureid_search_dialog.aspx", 240, 105, "measureid_top");
                }
                else
                {
                    ((ToolbarLabel)tb).Text = "搜索";
                    ((ToolbarLabel)tb).ImageUrl = "../../images/search.png";
                    Session.Add("Event", "ShowAll");
                    JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].measureid_main");
                }
            }
            else if (sender.ToString() == "ToolbarButton - btnFilter")
            {
                ToolbarButton tb = UIUtil.GetToolbarButtonByID(Toolbar1, "btnFilter");
                if (((ToolbarLabel)tb).Text == "筛选")
                {
                    JSUtil.OpenDialog(this, "measureid_filter_dialog.aspx", 375, 295, "measureid_top");
                }
                else
                {
                    ((ToolbarLabel)UIUtil.GetToolbarButtonByID(Toolbar1, "btnFilter")).Text = "筛选";
                    ((ToolbarLabel)tb).ImageUrl = "../../images/filter.png";
                    Session.Add("Event", "ShowAll");
                    JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].measureid_main");
                }
            }
            else if (sender.ToString() == "ToolbarButton - btnExit")//退出
            {
                // Removing MeasureID makes the next opening of measureid_main start from the
                // "firstload" marker.
                Session.Remove("MeasureID");//UpLev
                JSUtil.CloseWindow(this);
            }
            else if (sender.ToString() == "ToolbarButton - btnAdd")//增加
            {
                JSUtil.OpenDialog(this, "measureid_add_dialog.aspx", 265, 260, "parent.frames[\"frame_main\"].measureid_main");
            }
            else if (sender.ToString() == "ToolbarButton - btnEdit")//修改
            {
                JSUtil.OpenDialog(this, "measureid_edit_dialog.aspx", 265, 260, "parent.frames[\"frame_main\"].measureid_main");
            }
            else if (sender.ToString() == "ToolbarButton - btnDelete")//删除
            {
                // The comma list kept by measureid_main's selection handler becomes the string
                // array that DeleteMeasureinfo reads from EventArg. Only the confirm text depends
                // on the count.
                string[] m_selection = ((string)Session["DataGridSelection"]).Split(',');
                Session.Add("EventArg", m_selection);
                if (m_selection.GetUpperBound(0) == 0)
                {
                    JSUtil.Confirm(this, "您确认要删除这条记录吗？", "parent.frames[\"frame_top\"].measureid_top", "measureid_top.aspx?Event=Delete");
                }
                else
                {
                    JSUtil.Confirm(this, "您确认要批量删除记录吗？", "parent.frames[\"frame_top\"].measureid_top", "measureid_top.aspx?Event=Delete");
                }
            }
            else if (sender.ToString() == "ToolbarButton - btnHelp")//帮助
            {
                // A static help file under the application's help folder comes first, then help
                // stored in the database, and finally a message text from
                // ZenberiaDataBase.Info(1400).
                if (File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\BaseInfo\\EquipmentInfo\\measureid.htm"))
                {
                    JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/help/BaseInfo/EquipmentInfo/measureid.htm", 250);
                }
                else if (DBUtil.IsHelpExists("BaseInfo/EquipmentInfo/measureid.aspx"))
                {
                    JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=BaseInfo/EquipmentInfo/measureid.aspx", 250);
                }
                else
                {
                    JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
                }
            }
            else if (sender.ToString() == "ToolbarButton - btnOutput")//"数据输出"
            {
                // Output and Print are carried out by measureid_main, which reads the event on its
                // next load and clears it.
                Session.Add("Event", "Output");
                JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].measureid_main");
            }
            else if (sender.ToString() == "ToolbarButton - btnPrint")//打印
            {
                Session.Add("Event", "Print");
                JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].measureid_main");
            }
		}
	}
}
