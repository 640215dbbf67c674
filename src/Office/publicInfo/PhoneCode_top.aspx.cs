/*
 * Toolbar frame of the phone-code screen. It keeps the 中国 or 国际 choice in Session["btnToolbar"]
 * and drives frame_main, where PhoneCode_main runs. The filter and search buttons open dialogs
 * aimed back at this frame's form. When a later load finds Session["Event"] set, that button turns
 * into 全部 and frame_main's form is submitted with the matching Event. Clicking 全部 restores the
 * button and submits Event=ShowAll.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.Office.publicInfo
{
	/// <summary>
	/// Summary description for PhoneCode_top.
	/// </summary>
	public class PhoneCode_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected ToolbarDropDownList btnToolbar;
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here

			if(!IsPostBack)
			{
				// A first load always starts at index 0 and writes 中国, replacing any choice left
				// in the session.
				btnToolbar.SelectedIndex=0;
				Session["btnToolbar"]="中国";
				Session["Selection"]=null;
			}

			// The 确定 button is enabled only while Session["Selection"] holds a value.
			if(Session["Selection"]==null)
			{
				UIUtil.EnableToolbarButton(Toolbar1,"确定",false);
			}
			else
			{
				UIUtil.EnableToolbarButton(Toolbar1,"确定",true);
			}

			// PhoneCode_main clears Session["Event"] once it has handled the event, so this submit
			// is not repeated on later loads.
			if(Session["Event"]!=null)
			{				
				switch(Session["Event"].ToString())
				{
					case "Filter":
						ToolbarButton btnFilter = UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
						btnFilter.Text = "全部";			
						btnFilter.ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].PhoneCode_main","PhoneCode_main.aspx?Event=Filter");
							break;
					case "Search":
						ToolbarButton btnSearch = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
						btnSearch.Text = "全部";			
						btnSearch.ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].PhoneCode_main","PhoneCode_main.aspx?Event=Search");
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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
			this.btnToolbar.SelectedIndexChanged += new System.EventHandler(this.btnToolbar_SelectedIndexChanged);

		}
		#endregion

		private void btnToolbar_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Index 1 means 国际 and any other index means 中国. Reloading frame_main lets its Init
			// and ShowAll pick up the new value.
			if(btnToolbar.SelectedIndex==1)	//中国	国际切换
			{
				Session["btnToolbar"]="国际";
				JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main\"].location='PhoneCode_main.aspx'");
			}				
			else
			{
				Session["btnToolbar"]="中国";
				JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main\"].location='PhoneCode_main.aspx'");
			}
			
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{			
			// Buttons are told apart by the string their ToString returns, which ends with the
			// button ID.
			if(sender.ToString() == "ToolbarButton - btnExit")	
			{
				JSUtil.CloseParent(this);
				return;
			}

			// Items[1] is taken to be the filter button. Its text, 筛选 or 全部, selects the branch
			// below.
			ToolbarButton btn2 = (ToolbarButton)Toolbar1.Items[1];
			if(sender.ToString() == "ToolbarButton - btnFilter")
			{				
				if(btn2.Text == "筛选")
				{

					// Two comma lists of field names and the table name are placed in
					// Session["strContext"] before the filter dialog opens.
					string[] strContext = new string[3];
					strContext[0] ="地区名称,省份,区号";
					strContext[1] ="地区名称,省份,区号";
					strContext[2] ="协同办公_邮编区号 ";

					Session["strContext"]= strContext;
					JSUtil.OpenDialog(this,"../../CommonUtility/xuUtility/filter.htm",385,320,"parent.frames[\"frame_top\"].PhoneCode_top");
				}
				else
				{
					btn2.Text = "筛选";			
					btn2.ImageUrl = "../../images/filter.png";					
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].PhoneCode_main","PhoneCode_main.aspx?Event=ShowAll");
				}
			}
			
			if(sender.ToString() == "ToolbarButton - btnSearch")
			{
				ToolbarButton btnSearch = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
				if(btnSearch.Text == "搜索")
				{
					JSUtil.OpenDialog(this,"../../CommonUtility/xuUtility/search.htm",320,140,"parent.frames[\"frame_top\"].PhoneCode_top");
				}
				else
				{
					btnSearch.Text = "搜索";			
					btnSearch.ImageUrl = "../../images/search.png";					
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].PhoneCode_main","PhoneCode_main.aspx?Event=ShowAll");
				}
			}
		

			//增加对帮助文件的打开
			if(sender.ToString() == "ToolbarButton - btnHelp")
			{
				//现有目录/brametra/help/目录名/文件名 这种结构来寻找
				if (System.IO.File.Exists( this.Server.MapPath(Request.ApplicationPath) + "\\help\\Office\\publicInfo\\PhoneCode.htm"))
				{
					JSUtil.OpenIEWindowRight(this,"../../help/Office/publicInfo/PhoneCode.htm",250);
				}
				//没办法再到数据库中查找
				else if(DBUtil.IsHelpExists("Office/publicInfo/PhoneCode.aspx"))
				{
					// Used when no help file is found on disk. If DBUtil also reports none, the
					// alert shows the text returned by zenberia.Info(1400).
					JSUtil.OpenIEWindowRight(this,"../../CommonPage/help.aspx?FileName=Office/publicInfo/PhoneCode.aspx",250);			
				}
				else
				{
					ZenberiaDataBase zenberia = new ZenberiaDataBase();				
					JSUtil.Alert(this,zenberia.Info(1400));
				}			
			}		
		}
	}
}
