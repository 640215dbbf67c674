/*
 * Drives the toolbar frame above Bylaw_main. A button click either opens a dialog or posts a
 * command to the main frame, usually by setting Session["Event"] and submitting the main frame's
 * form. The main frame reports back through the action query value, a comma list that switches the
 * 修改 and 删除 buttons. Search and Filter toggle between their own captions and 全部; while a button
 * shows 全部, a click resets the list by sending ShowAll.
 */
using System;
using System.Web;
using System.Web.UI;
using Microsoft.Web.UI.WebControls ;
namespace brametra.Office.SignificantInfo
{
	public class Bylaw_top: System.Web.UI.Page 
	{
		protected Microsoft.Web.UI.WebControls.Toolbar f_toolbar;
		protected Microsoft.Web.UI.WebControls.ToolbarButton theButton ;		

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Nothing is selected when the frame first loads, so Edit and Delete start disabled.
			if (!IsPostBack)
			{
				UIUtil.EnableToolbarButton(f_toolbar,"修改",false) ;
				UIUtil.EnableToolbarButton(f_toolbar,"删除",false) ;	
			}
			
			if(Request["action"]!=null)
			{				
				// Tokens are applied in order and unknown ones are ignored. For example,
				// action=EnableDelete,DisableEdit enables 删除 and disables 修改.
				string []sField= Request["action"].Split(',');
				for(int i=0;i<sField.Length;i++)
				{	
					switch(sField[i])
					{
						case "EnableDelete":
							UIUtil.EnableToolbarButton(f_toolbar,"删除",true) ;					
							break ;
						case "DisableDelete":
							UIUtil.EnableToolbarButton(f_toolbar,"删除",false) ;
							break ;
						case "EnableEdit":
							UIUtil.EnableToolbarButton(f_toolbar,"修改",true) ;					
							break ;
						case "DisableEdit":
							UIUtil.EnableToolbarButton(f_toolbar,"修改",false) ;
							break ;						
					}
				}
			}

			// After a search or filter dialog returns, the session event is still set. The
			// matching button switches to 全部, and the main frame is submitted so that Bylaw_main
			// consumes and clears the event and shows the results.
			if (Session["Event"] != null)
			{									
				switch (Session["Event"].ToString())
				{
					case "Search":
						theButton = UIUtil.GetToolbarButtonByID(f_toolbar,"btnSearch") ;
						if (theButton == null)
						{							
							return ;
						}
						theButton.Text = "全部";
						theButton.ImageUrl = "../../images/all.png" ;
						JSUtil.SubmitForm(this,"parent.frames['frame_main'].Bylaw_main") ;		
						break ;
					case "Filter":
						theButton = UIUtil.GetToolbarButtonByID(f_toolbar,"btnFilter") ;
						if (theButton == null)
						{							
							return ;
						}
						theButton.Text = "全部";
						theButton.ImageUrl = "../../images/all.png" ;
						JSUtil.SubmitForm(this,"parent.frames['frame_main'].Bylaw_main") ;		
						break ;			
					default :
						break;
				}
			}
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.f_toolbar.ButtonClick += new System.EventHandler(this.f_toolbar_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// Dispatches on the button caption, so captions must match these strings exactly. Delete
		/// only sets Session["Event"] and submits the main frame, where Bylaw_main asks for
		/// confirmation.
		/// </summary>
		private void f_toolbar_ButtonClick(object sender, System.EventArgs e)
		{
			ToolbarButton btnClicked = (ToolbarButton) sender ;
			switch (btnClicked.Text)
			{
				case "新建":
					MCUtil.OpenModalDialog(this,"NewFrame.aspx?sTitle=" + Server.UrlEncode("新建") + "&sSrc=Bylaw_add.aspx" ,510,420,"parent.frames['frame_main'].document.forms[0]");
                    break ;
				case "修改":
					JSUtil.SubmitForm(this,"parent.frames['frame_main'].document.forms[0]","Bylaw_main.aspx?action=Edit") ;					
					break ;
				case "删除":
					Session["Event"] = "Delete" ;
					JSUtil.SubmitForm(this,"parent.frames['frame_main'].document.forms[0]") ;
					break ;		
				case "帮助":
					// Help first prefers a static page under the help folder. Failing that, it
					// uses an entry found by DBUtil, shown through CommonPage/Help.aspx. Otherwise
					// it alerts the message that HextDB.Info returns.
					if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + @"\help\Office\SignificantInfo\Bylaw.htm"))
					{
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/help/Office/SignificantInfo/Bylaw.htm",250) ;
					}
						// 如果没有专用帮助信息，则从数据库中读取一般性帮助信息，通过 CommonPage/Help.aspx 页来显示
					else if(DBUtil.IsHelpExists("Office/SignificantInfo/Bylaw.aspx"))
					{
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=Office/SignificantInfo/Bylaw.aspx",250) ;
					}
					else
					{
						ZenberiaDataBase HextDB = new ZenberiaDataBase() ;
						JSUtil.Alert(this,HextDB.Info(1400)) ;
					}
					break ;			
				case "退出":
					JSUtil.CloseWindow(this) ;
					break ;
			}

			// Search and Filter are matched by the sender's ToString form rather than by caption,
			// because their captions change between 搜索 or 筛选 and 全部.
			if (sender.ToString() == "ToolbarButton - btnSearch")
			{
				theButton  = UIUtil.GetToolbarButtonByID(f_toolbar,"btnSearch") ;
				if (theButton.Text == "搜索")
				{
					JSUtil.OpenDialog(this,"../../BaseInfo/UserManage/sys_user_search_dialog.aspx",250,140,"Bylaw_top") ;
				}
				else
				{
					theButton.Text = "搜索";
					theButton.ImageUrl = "../../images/search.png" ;					
					Session["Event"] = "ShowAll" ;					
					JSUtil.SubmitForm(this,"parent.frames['frame_main'].Bylaw_main") ;
				}
			}
			
			if (sender.ToString() == "ToolbarButton - btnFilter")
			{
				theButton  = UIUtil.GetToolbarButtonByID(f_toolbar,"btnFilter") ;
				if (theButton == null)
				{					
					return ;
				}
				if (theButton.Text == "筛选")
				{										
					// Passes the filter dialog three things through the session, in order: the
					// display names, the table-qualified column names in the same order, and the
					// table name.
					string[] strContext = new string[3] ;		
									
					strContext[0] ="主题,执行时间,执行部门,编制人";
					strContext[1] ="协同办公_规章制度.主题,协同办公_规章制度.执行时间,协同办公_规章制度.执行部门,协同办公_规章制度.编制人";
					strContext[2] = "协同办公_规章制度" ;				
					Session["strContext"] = strContext ;	
					JSUtil.OpenDialog(this,"../../CommonUtility/xuUtility/filter.htm",380,310,"Bylaw_top") ;
				}
				else
				{
					theButton.Text = "筛选";
					theButton.ImageUrl = "../../images/filter.png" ;
					Session["Event"] = "ShowAll" ;
					JSUtil.SubmitForm(this,"parent.frames['frame_main'].Bylaw_main") ;
				}
			}			
		}


	}
}
