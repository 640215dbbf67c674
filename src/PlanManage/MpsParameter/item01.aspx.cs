/*
 * Runs the toolbar frame of a multi-frame editor. Each button click either toggles which edit
 * buttons are enabled, or stores a command word in Session["EventArgs_item01"] and then submits
 * the item03 form in frame03, whose page reads that word when it loads. Delete goes through a
 * confirm dialog that reloads this page with an Event query value, and Page_Load turns that into
 * the Delete command. Query also opens the item04 dialog, aimed at the item02 form in frame02.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.PlanManage.MpsParameter
{
	//主机：销售件结构数据表(计划管理_子件数据项)
	//明细：子件数据项表(计划管理_子件数据项)
	public class item01 : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Only the presence of Event is checked, so any value, not just the Deleteitem03 sent
			// by the confirm dialog, triggers a delete.
			if (Request.QueryString["Event"] != null)
			{
				Session.Add("EventArgs_item01", "Delete");
				// Resets the form's action to item01.aspx without the Event query, so later
				// postbacks from this frame do not carry it.
				JSUtil.ExecuteBlock(this, "item01.action=\"item01.aspx\"");
				JSUtil.SubmitForm(this, "top.frames['frame03'].item03");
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
		#endregion

		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new  System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the sender's string form, so renaming a button ID breaks
			// its branch.
			if(sender.ToString() == "ToolbarButton - btnExit")//退出
			{
				JSUtil.CloseWindow(this);
			}
			else if(sender.ToString() == "ToolbarButton - btnAdd")//添加
			{
				// Add, AddRow, CutRow, Save and Query each store their command word and then
				// submit item03 so that it acts on it. Edit only enables buttons and sends
				// nothing.
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnAddRow", true);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnCutRow", true);

				Session.Add("EventArgs_item01", "Add");
				JSUtil.SubmitForm(this, "top.frames['frame03'].item03");
			}
			else if(sender.ToString() == "ToolbarButton - btnAddRow")//新加一行
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnSave", true);

				Session.Add("EventArgs_item01", "AddRow");
				JSUtil.SubmitForm(this, "top.frames['frame03'].item03");
			}
			else if(sender.ToString() == "ToolbarButton - btnCutRow")//删除一行
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnSave", true);

				Session.Add("EventArgs_item01", "CutRow");
				JSUtil.SubmitForm(this, "top.frames['frame03'].item03");
			}
			else if(sender.ToString() == "ToolbarButton - btnSave")//保存
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnAddRow", false);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnCutRow", false);

				Session.Add("EventArgs_item01", "Save");
				JSUtil.SubmitForm(this, "top.frames['frame03'].item03");
			}
			else if(sender.ToString() == "ToolbarButton - btnQuery")//查询
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnAddRow", false);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnCutRow", false);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnSave", false);

				Session.Add("EventArgs_item01", "Query");
				JSUtil.SubmitForm(this, "top.frames['frame03'].item03");

				JSUtil.OpenDialog(this, "item04.aspx", 510, 330, "top.frames['frame02'].item02");
			}
			else if(sender.ToString() == "ToolbarButton - btnEdit")
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnAddRow", true);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnCutRow", true);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnSave", true);
			}
			else if(sender.ToString() == "ToolbarButton - btnDelete")
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnAddRow", false);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnCutRow", false);
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnSave", false);

				JSUtil.Confirm(this, "是否删除该记录？", "top.frames['frame01'].item01", "item01.aspx?Event=Deleteitem03");
			}
			else if(sender.ToString() == "ToolbarButton - btnHelp")
			{
				// Help is looked up first as a static page under the application path, then as a
				// database help entry. If neither exists, a stored message is shown.
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\PlanManage\\MpsParameter\\item.htm"))
				{
					JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/help/PlanManage/MpsParameter/item.htm", 250);
					return;
				}
				else if(DBUtil.IsHelpExists("PlanManage/MpsParameter/item.aspx"))
				{
					JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=PlanManage/MpsParameter/item.aspx", 250);
					return;     
				}
				ZenberiaDataBase cZenberiaDataBase = new ZenberiaDataBase();
				JSUtil.Alert(this, cZenberiaDataBase.Info(1400));
			}
		}
	}
}
