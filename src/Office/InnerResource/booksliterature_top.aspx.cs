/*
 * Drives the toolbar frame that controls the book list in the main frame. Button clicks mostly
 * store a command in Session["Event"] and submit the main frame's form, and the main page then
 * runs the command. When this page loads, it applies the enable and disable flags that the main
 * page sends in the action query. It also reacts to a pending Search, Filter or Delete event by
 * changing the Search or Filter button into a "全部" button, or by switching the event to ShowAll,
 * and then resubmitting the main frame. Both pages share session state, mainly Session["Event"].
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;

using brametra;
using Microsoft.Web.UI.WebControls;

namespace brametra.Office.InnerResource
{
	public class booksliterature_top : System.Web.UI.Page
	{ 
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected ToolbarButton theButton;
		private void Page_Load(object sender, System.EventArgs e)
		{
			// On the first load delete and edit both start disabled, since no rows are selected
			// yet.
			if (!IsPostBack)
			{
				UIUtil.EnableToolbarButton(Toolbar1,"删除",false);
				UIUtil.EnableToolbarButton(Toolbar1,"修改",false);
			}
			
			//根据不同请求响应按钮动作

			string [] arrAction;
			if (Request["action"]!=null)
			{
				// Example: "EnableEdit,EnableDelete" turns both buttons on. Unknown tokens fall
				// through to default and are ignored.
				arrAction=Request["action"].Split(',');
				for (int i=0;i<arrAction.Length;i++)
				{
					switch (arrAction[i])
					{
						case "EnableDelete":
							UIUtil.EnableToolbarButton(Toolbar1,"删除",true);
							break;
						case "DisableDelete":
							UIUtil.EnableToolbarButton(Toolbar1,"删除",false);
							break;
						case "EnableEdit":
							UIUtil.EnableToolbarButton(Toolbar1,"修改",true);
							break;
						case "DisableEdit":
							UIUtil.EnableToolbarButton(Toolbar1,"修改",false);
							break;
						default:
							break;
					}
					
				}
				// Resets the form's action so later submits from this frame do not repeat the
				// flags.
				JSUtil.ExecuteBlock (this,"booksliterature_top.action='booksliterature_top.aspx'");
			}
			
			//根据不同事件响应按钮动作
			if (Session ["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					// The event is left in session, and the main page clears it once it has shown
					// the results. The button's label changes to "全部" and acts as the toggle state
					// read in Toolbar1_ButtonClick.
					case "Search":	//查找
						theButton=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
						if (theButton==null)
						{
							// Without the button the method returns before the main frame is
							// submitted.
							return;
						}
						theButton.Text="全部";
						theButton.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].booksliterature_main");
						break;

					case "Filter":
						theButton=UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
						if (theButton==null)
						{
							return;
						}
						theButton.Text="全部";
						theButton.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].booksliterature_main");
						break;
					
					case "Delete":
                        // A pending Delete is replaced by ShowAll, so the main frame reloads the
                        // full list.
                        Session["Event"] = "ShowAll";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].booksliterature_main");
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
			this.Toolbar1.ButtonClick +=new EventHandler(Toolbar1_ButtonClick);           
			this.Load += new System.EventHandler(this.Page_Load);
			
		}
		#endregion
		
		//Toolbar1响应事件
		private void Toolbar1_ButtonClick(object sender, EventArgs e)
		{
			// Buttons are identified by the string sender.ToString() returns, in the form
			// "ToolbarButton - " plus the button ID.
			if (sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow (this);
				return;
			}
			if (sender.ToString()== "ToolbarButton - btnSearch")
			{
				theButton=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
				// The label is the state: "搜索" opens the search dialog; anything else resets the
				// label and icon and asks the main frame to show all records.
				if (theButton.Text=="搜索")
				{
					JSUtil.OpenDialog(this,"../../BaseInfo/UserManage/sys_user_search_dialog.aspx",250,140,"parent.frames[\"frame_top\"].booksliterature_top");
				}
				else
				{
					theButton.Text="搜索";
					theButton.ImageUrl = "../../images/search.png";
					//简易搜索停留在全部记录状态
					Session.Add("Event","ShowAll"); 
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].booksliterature_main");
				}
				return;
			}
			if (sender.ToString()== "ToolbarButton - btnFilter")
			{
				theButton=UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
				if (theButton==null)
				{
					return;
				}
				if (theButton.Text=="筛选")
				{
					// The three entries are display names, the matching table-qualified columns in
					// the same order, and the tables. They are passed through
					// Session["strContext"] to the filter dialog that opens next.
					string[] arrstr=new string[3];
					arrstr[0]="书名,部门,类别,作者,出版社,出版日期,ISBN号,数量,定价,存放地点,借阅状态,借阅范围,借阅人";
					arrstr[1]="协同办公_图书明细.书名,协同办公_图书明细.所属部门,协同办公_图书类别.类别名称,协同办公_图书明细.作者,协同办公_图书明细.出版社,协同办公_图书明细.出版日期,协同办公_图书明细.ISBN号,协同办公_图书明细.数量,协同办公_图书明细.定价,协同办公_图书明细.存放地点,协同办公_图书明细.借阅状态,协同办公_图书明细.借阅范围,协同办公_图书明细.借阅人";
					arrstr[2]="协同办公_图书明细,协同办公_图书类别";

					Session["strContext"] = arrstr;

					JSUtil.OpenDialog(this,"../../CommonUtility/xuUtility/filter.htm",380,310,"booksliterature_top");
				}
				else
				{
					theButton.Text="筛选";
					theButton.ImageUrl = "../../images/filter.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].booksliterature_main");
				}
				return;
			}

			if (sender.ToString()== "ToolbarButton - btnAdd")
			{
                JSUtil.OpenDialog(this, "booksliterature_add.aspx", 510, 520, "parent.frames[\"frame_main\"].booksliterature_main");
				return;
			}
			if (sender.ToString()== "ToolbarButton - btnEdit")
			{
				// Both buttons are turned off before the main page handles Edit; the main page's
				// selection-change handler sends new flags when the selection changes.
				UIUtil.EnableToolbarButton(Toolbar1,"修改",false);
				UIUtil.EnableToolbarButton(Toolbar1,"删除",false);
				Session.Add("Event","Edit");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].booksliterature_main");
				return;
			}
			if (sender.ToString()== "ToolbarButton - btnDelete")
			{    
				Session.Add("Event","Delete");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].booksliterature_main");
				return;
			}
			if (sender.ToString()== "ToolbarButton - btnSetup")
			{
				JSUtil.OpenDialog(this,"../../BaseInfo/UserManage/sys_user_setup_dialog.aspx",380,290,"parent.frames[\"frame_main\"].booksliterature_main");
				return;
			}
			if (sender.ToString()== "ToolbarButton - btnOutput")
			{
				Session.Add("Event","Output");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].booksliterature_main");
				return;
			}
			if (sender.ToString()== "ToolbarButton - btnPrint")
			{
				Session.Add("Event","Print");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].booksliterature_main");
				return;
			}
			if (sender.ToString()== "ToolbarButton - btnHelp")
			{ 
				// Help is looked up in three steps: a static file under the application path, then
				// DBUtil.IsHelpExists for a help entry, and otherwise an alert with message 1400.
				if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\Office\\InnerResource\\booksliterature.htm")) //如果帮助文件存在
				{	
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+ "/help/Office/InnerResource/booksliterature.htm", 250);
				}
				else 
				{
					if(DBUtil.IsHelpExists("Office/InnerResource/booksliterature.aspx")) 
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=Office/InnerResource/booksliterature.aspx",250); 
					else 
						JSUtil.Alert(this,new ZenberiaDataBase().Info(1400)); 
				}
			} 
		}
	}
}
