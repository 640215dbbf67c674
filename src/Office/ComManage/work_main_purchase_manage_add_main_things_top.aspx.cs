/*
 * Runs the toolbar of a selection dialog's top frame and steers its main frame through session
 * values and form posts. Page_Load enables "确定" only while Session["Selection"] holds something,
 * and a first visit clears it. When Session["Event"] is "Search" or "Filter", Page_Load turns that
 * button into a "全部" toggle and reloads the main frame with the same Event. Clicks either open a
 * dialog, revert a toggle and request Event=ShowAll, or hand the selection back as
 * Session["Branch"] and close.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.Office.ComManage
{
	/// <summary>
	/// work_main_purchase_manage_add_main_things_top 的摘要说明。
	/// </summary>
	public class work_main_purchase_manage_add_main_things_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(!this.Page.IsPostBack)
			{
				// A first visit drops any earlier pick, so "确定" starts disabled until something
				// stores a selection in the session.
				Session["Selection"] = null;
			}

			if(Session["Selection"] == null)
			{
				UIUtil.EnableToolbarButton(Toolbar1,"确定",false);
			}
			else
			{
				UIUtil.EnableToolbarButton(Toolbar1,"确定",true);
			}
			
			if(Session["Event"] != null)
			{
                #region OO

                ToolbarButton btnToolbar;
                // Once the button reads "全部", its next click takes the revert branch in
                // Toolbar1_ButtonClick instead of reopening the dialog.
                switch (Session["Event"].ToString())
				{
					case "Search":
						btnToolbar = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
						((ToolbarLabel) btnToolbar).Text = "全部";

						((ToolbarLabel) btnToolbar).ImageUrl = "../../images/all.png";
					
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].work_main_purchase_manage_add_main_things_main","work_main_purchase_manage_add_main_things_main.aspx?Event=Search");
					
						break;
					case "Filter":
						btnToolbar = UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
						((ToolbarLabel) btnToolbar).Text = "全部";

						((ToolbarLabel) btnToolbar).ImageUrl = "../../images/all.png";
					
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].work_main_purchase_manage_add_main_things_main","work_main_purchase_manage_add_main_things_main.aspx?Event=Filter");
						break;
					default:
						break;
				}

                #endregion
            }
		}

		#region Web 窗体设计器生成的代码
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
			this.Toolbar1.ButtonClick += new EventHandler(Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by their ToString text, "ToolbarButton - " followed by the
			// button ID.
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
			}
			else
			{ 
				// The filter branch relies on the third toolbar item being btnFilter; the search
				// branch looks its button up by ID instead.
				ToolbarButton btnToolbar=(ToolbarButton)Toolbar1.Items[2];
			
				if(sender.ToString() == "ToolbarButton - btnFilter")
				{
					if( ((ToolbarLabel) btnToolbar).Text == "筛选")
					{					
						string[] strC = {"部门编号,部门名称",
							"部门编号,部门名称","基础信息_部门编号"};

						// Three comma-separated strings are left in the session for the filter
						// dialog, which is opened with this frame as its target.
						Session["strContext"] = strC;

						JSUtil.OpenDialog(this, "../../CommonUtility/xuUtility/filter.htm", 385, 320, "parent.frames[\"frame_top\"].work_main_purchase_manage_add_main_things_top");
					}
					else
					{
						((ToolbarLabel) btnToolbar).Text = "筛选";

						((ToolbarLabel) btnToolbar).ImageUrl = "../../images/filter.png";
				
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].work_main_purchase_manage_add_main_things_main","work_main_purchase_manage_add_main_things_main.aspx?Event=ShowAll");
					
					}
				}

				if(sender.ToString() == "ToolbarButton - btnSearch")
				{
					btnToolbar = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");

					if( ((ToolbarLabel) btnToolbar).Text == "搜索")
					{
						JSUtil.OpenDialog(this , "../../CommonUtility/xuUtility/search.htm", 320, 140, "parent.frames[\"frame_top\"].work_main_purchase_manage_add_main_things_top");
					}
					else
					{
						((ToolbarLabel) btnToolbar).Text = "搜索";

						((ToolbarLabel) btnToolbar).ImageUrl = "../../images/search.png";
				
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].work_main_purchase_manage_add_main_things_main","work_main_purchase_manage_add_main_things_main.aspx?Event=ShowAll");
					}
				}

				if(sender.ToString() == "ToolbarButton - btnOk")
				{
					// Only this path sets returnValue to "SubmitForm"; btnExit closes without it.
					Session["Branch"] = Session["Selection"];
				
					JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");					
				
					JSUtil.CloseParent(this);
				}
			}
		}
	}
}
