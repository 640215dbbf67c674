/*
 * Runs the toolbar above the work-item list and turns its buttons into session state and form
 * submits for the main frame. Page_Load enables the confirm button only while
 * Session["thingNumber"] holds a selection. When Session["Event"] is Search or Filter, it relabels
 * that button to 全部 and resubmits the main frame, which runs the query and clears the event.
 * Clicks on the buttons open the search or filter dialog, go back to the full list, or close the
 * window.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using System.Security.Cryptography;

namespace brametra.Office.SysManage
{
	/// <summary>
	/// Summary description for documentparametersetting_transactiondefine_PreconditionWork_top.
	/// </summary>
	public class documentparametersetting_transactiondefine_PreconditionWork_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();  
				return;
			}

			// The main frame resubmits this page whenever the selection changes, so this check
			// follows it.
			if(Session["thingNumber"]==null)
			{
				UIUtil.EnableToolbarButton(this.Toolbar1,"确定",false);
			}
			else
			{
				UIUtil.EnableToolbarButton(this.Toolbar1,"确定",true);
			}


			// Put user code to initialize the page here
			if (Session["Event"] != null)
			{
				ToolbarButton theToolbarButton;

				switch(Session["Event"].ToString())
				{
					case "Search":
						theToolbarButton=UIUtil.GetToolbarButtonByID(this.Toolbar1,"btn_Search");
						// If the button is missing, the method returns without submitting the main
						// frame.
						if (theToolbarButton==null) 
							return;
						theToolbarButton.Text="全部";
						theToolbarButton.ImageUrl="../../images/all.png";
		
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].documentparametersetting_transactiondefine_PreconditionWork_main");

						break;
					case "Filter":
						theToolbarButton=UIUtil.GetToolbarButtonByID(this.Toolbar1,"btn_Filter");
						if (theToolbarButton==null) 
							return;
						theToolbarButton.Text="全部";
						theToolbarButton.ImageUrl="../../images/all.png";

						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].documentparametersetting_transactiondefine_PreconditionWork_main");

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
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, EventArgs e)
		{
			// The button is told by its ToString text, which here has the form "ToolbarButton - "
			// plus the button ID.
			if(sender.ToString()=="ToolbarButton - btn_Exit")
			{
				JSUtil.CloseWindow(this);
				return ;
			}
			if(sender.ToString()=="ToolbarButton - btn_Confirm")
			{
				// Tells the opener through window.returnValue, as a double-click in the main frame
				// does.
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
			}
			

			ToolbarButton theToolbarButton;

			if(sender.ToString()=="ToolbarButton - btn_Search")
			{
				theToolbarButton=UIUtil.GetToolbarButtonByID(this.Toolbar1,"btn_Search");
				if (theToolbarButton==null) return;
				// The label holds the state: 搜索 means the full list is shown, and anything else
				// means a search is active and this click undoes it.
				if(theToolbarButton.Text=="搜索")
				{
					JSUtil.OpenDialog(this,"../../Quality/Purchasetask/stock_choose_search_dialog.aspx",240,180,"documentparametersetting_transactiondefine_PreconditionWork_top");
				}
				else
				{
					theToolbarButton.Text="搜索";
					theToolbarButton.ImageUrl="../../images/search.png";

					// Asks the main frame to list every row again when it is submitted.
					Session.Add("Event","ShowAll");
		
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].documentparametersetting_transactiondefine_PreconditionWork_main");

				}
				return;
			}

			if(sender.ToString()=="ToolbarButton - btn_Filter")
			{
				theToolbarButton=UIUtil.GetToolbarButtonByID(this.Toolbar1,"btn_Filter");
				if (theToolbarButton==null) return;
				if(theToolbarButton.Text=="筛选")
				{
					// The filter dialog reads these from Session["strContext"]: display names, the
					// matching table columns in the same order, and the table name.
					string[] tmp=new string[3];

					tmp[0]="编号,工作名称";
						
					tmp[1]="办理工作编号,办理工作名称";
						

					tmp[2]="协同办公_办理工作";

					Session["strContext"]=tmp;
					JSUtil.OpenDialog(this,"../../CommonUtility/xuUtility/filter.htm",380,310,"documentparametersetting_transactiondefine_PreconditionWork_top");
				}
				else
				{
					theToolbarButton.Text="筛选";
					theToolbarButton.ImageUrl="../../images/filter.png";

					Session.Add("Event","ShowAll");
		
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].documentparametersetting_transactiondefine_PreconditionWork_main");

				}
				
			}
		}

	}
}
