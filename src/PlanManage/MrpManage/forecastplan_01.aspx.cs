/*
 * Toolbar frame of a four-frame MRP forecast screen. Three toolbars swap visibility to act as
 * modes: Toolbar1 for browsing, Toolbar3 while adding and Toolbar2 while editing. A click does not
 * do the work itself; it writes a command into the forecastplan_01_Event session entry and submits
 * the form of another frame, whose page reads that entry and acts on it. Page_Load reads state
 * left by other frames: the current selection, a failed-add notice from frame_02, and a delete
 * confirmation arriving as a query string.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Data.SqlClient;
using System.Web.Security;
using Microsoft.Web.UI.WebControls;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using CrystalDecisions.ReportSource;

namespace brametra.PlanManage.MrpManage
{
	public class forecastplan_01 : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar3;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar2;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			// The selection array is consumed once and removed from Session; with no selection,
			// editing and deleting are both turned off.
			if (((string[])Session["mrpForecastSelection"])==null)
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",false);
			}
			else
			{
				string[] ContentVouch = (string[])Session["mrpForecastSelection"];
				Session.Remove("mrpForecastSelection");
				// One selected entry may be edited or deleted unless it equals either of the two
				// listed values; with several entries only deletion is allowed. An empty array has
				// upper bound -1, matches neither branch, and leaves the buttons as they were.
				if (ContentVouch.GetUpperBound(0)==0)
				{
					if (ContentVouch[0].Equals("下达") || ContentVouch[0].Equals("?"))
					{
						UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",false);
						UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",false);
					}
					else
					{
						UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",true);
						UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",true);
					}
				}
				else if (ContentVouch.GetUpperBound(0)>0)
				{
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",false);
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",true);
				}
			}

			if (Session["forecastplan_02_Event"]!=null)
			{
				// frame_02 sets this when Add was pressed with no material number, so add mode is
				// abandoned and the browsing toolbar is shown again.
				if (Session["forecastplan_02_Event"].Equals("FALSE_frame_01"))
				{
					Session.Remove("forecastplan_02_Event");
					Toolbar1.Visible = true;
					Toolbar2.Visible = false;
					Toolbar3.Visible = false;
				}
			}

			//-------------------用于清空或删除时后台事件的触发处理后事件---------
			if (Request.QueryString["ForecastEvent"]!=null)
			{
				//-----------------------清空[计划管理_MRP预测]处理后事件的触发-------------------
				switch(Request.QueryString["ForecastEvent"].ToString())
				{
					case "DeleteAll":
						// After the confirm dialog reloads this frame with ForecastEvent in the
						// URL, the form action is reset to the bare page so a later postback does
						// not repeat the delete, and frame_04 is told which delete to run.
						JSUtil.ExecuteBlock(this,"forecastplan_01.action=\"forecastplan_01.aspx\"");
						Session.Add("forecastplan_01_Event","DeleteAll");
						JSUtil.SubmitForm(this,"top.frames['frame_04'].forecastplan_04");
						break;
					//-----------------------删除[计划管理_MRP预测]处理后事件的触发---------------------
					case "DeleteSelect":
						JSUtil.ExecuteBlock(this,"forecastplan_01.action=\"forecastplan_01.aspx\"");
						Session.Add("forecastplan_01_Event","DeleteSelect");
						JSUtil.SubmitForm(this,"top.frames['frame_04'].forecastplan_04");
						break;
					default :
						break;
				}
			}
		}

		protected override void OnInit(EventArgs e)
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
			this.Toolbar2.ButtonClick += new System.EventHandler(this.Toolbar2_ButtonClick);
			this.Toolbar3.ButtonClick += new System.EventHandler(this.Toolbar3_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
				return;
			}
			// Display goes to frame_02 first, which checks the material number and forwards it to
			// frame_03.
			if (sender.ToString()=="ToolbarButton - btnDisp")
			{
				Session.Add("forecastplan_01_Event","DISP_frame_02");
				JSUtil.SubmitForm(this,"top.frames['frame_02'].forecastplan_02");
				return;
			}
			if (sender.ToString()=="ToolbarButton - btnAdd")
			{
				// Add switches to the add toolbar; frame_02 collects the input and passes it on to
				// frame_04.
				Toolbar1.Visible=false;
				Toolbar2.Visible=false;
				Toolbar3.Visible=true;
				Session.Add("forecastplan_01_Event","ADD_frame_02");
				JSUtil.SubmitForm(this,"top.frames['frame_02'].forecastplan_02");
				return;
			}
			if (sender.ToString()== "ToolbarButton - btnEdit")
			{
				Toolbar1.Visible=false;
				Toolbar2.Visible=true;
				Toolbar3.Visible=false;
				Session.Add("forecastplan_01_Event","EDIT_frame_04");
				JSUtil.SubmitForm(this,"top.frames['frame_04'].forecastplan_04");
				return;
			}
			if (sender.ToString() == "ToolbarButton - btnDelete")
			{
				// Deletion is not run here: the confirm dialog, if accepted, loads this page in
				// frame_01 with ForecastEvent set, and Page_Load carries the request on.
				JSUtil.Confirm(this,"您真的要删除选中的数据?","top.frames['frame_01'].forecastplan_01","forecastplan_01.aspx?ForecastEvent=DeleteSelect");
				return;
			}			
			if (sender.ToString() == "ToolbarButton - btnClear")
			{
				JSUtil.Confirm(this,"您真的要清空[计划管理_MRP预测]全部数据?","top.frames['frame_01'].forecastplan_01","forecastplan_01.aspx?ForecastEvent=DeleteAll");
				return;
			}
			if (sender.ToString() == "ToolbarButton - btnHelp")
			{
				if (File.Exists(Server.MapPath(Request.ApplicationPath) +
					@"\help\PlanManage\MrpManage\forecastplan.htm"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath +
						"/help/PlanManage/MrpManage/forecastplan.htm",250);
				}
				else 
				{
					if (DBUtil.IsHelpExists("PlanManage/MrpManage/forecastplan.aspx"))
					{
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath +
							"/CommonPage/Help.aspx?FileName=PlanManage/MrpManage/forecastplan.aspx",250);
					}
					else
					{
						JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
					}
				}
				return;
			}
		}

		private void Toolbar3_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString()=="ToolbarButton - btnCancelAdd")
			{
				Toolbar1.Visible=true;
				Toolbar2.Visible=false;
				Toolbar3.Visible=false;
				// Cancelling an add sets no event, so frame_04 only posts back without a command.
				JSUtil.SubmitForm (this,"top.frames['frame_04'].forecastplan_04");
				return;
			}
			if (sender.ToString() == "ToolbarButton - btnSave")
			{
				// Each button that ends a mode restores the browsing toolbar before passing its
				// command on to frame_04.
				Toolbar1.Visible=true;
				Toolbar2.Visible=false;
				Toolbar3.Visible=false;
				Session.Add("forecastplan_01_Event","SAVE_frame_02");
				JSUtil.SubmitForm(this,"top.frames['frame_04'].forecastplan_04");
				return;
			}
		}

		private void Toolbar2_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString() == "ToolbarButton - btnCancel")
			{
				Toolbar1.Visible=true;
				Toolbar2.Visible=false;
				Toolbar3.Visible=false;
				// Both edit buttons leave editing mode and hand frame_04 either a cancel or a
				// confirm command.
				Session.Add("forecastplan_01_Event","CancelEdit_frame_04");
				JSUtil.SubmitForm(this,"top.frames['frame_04'].forecastplan_04");
				return;
			}
			if (sender.ToString() == "ToolbarButton - btnOK")
			{
				Toolbar1.Visible=true;
				Toolbar2.Visible=false;
				Toolbar3.Visible=false;
				Session.Add("forecastplan_01_Event","ConfirmEdit_frame_04");
				JSUtil.SubmitForm(this,"top.frames['frame_04'].forecastplan_04");
				return;
			}
		}
		

		
	}
}
