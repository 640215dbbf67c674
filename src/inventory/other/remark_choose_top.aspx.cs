/*
 * Drives the toolbar frame of the remark picker, reading the current choice from Session
 * Selection. Selection is cleared on the first load, so the confirm button starts disabled and is
 * enabled only once a value is present; confirm copies that value to Session thingNumber and
 * closes the window with SubmitForm. The search and filter buttons each toggle between their own
 * label and 全部: a click in the label state opens a dialog, and a click in the 全部 state restores
 * the label, sets Event to ShowAll and submits the main frame to reload everything.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using brametra.CustomControl;
using brametra;


namespace brametra.inventory.other
{
	/// <summary>
	/// remark_choose_top 的摘要说明。
	/// </summary>
	public class remark_choose_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
	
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
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"] == null || Session["uid"].ToString() == "")
				{
					Response.Redirect ( Request.ApplicationPath+"/PleaseLogin.aspx");
					Response.End();
				}	
			
			if (!Page.IsPostBack)
				{
					Session["Selection"] = null;
				}

			if (Session["Selection"] == null)
			{
				UIUtil.EnableToolbarButton(Toolbar1,"确定",false);
			}
			else
			{
				UIUtil.EnableToolbarButton(Toolbar1,"确定",true);
			}

			// Search and Filter events switch the matching button, Items[1] or Items[2], to 全部
			// before submitting the main frame, so the next click on that button restores the full
			// list.
			if (Session["Event"] != null)
			{
				switch (Session["Event"].ToString())
				{
					case "Search":
						Microsoft.Web.UI.WebControls.ToolbarButton temp1 = (ToolbarButton)this.Toolbar1.Items[1];
						temp1.Text = "全部";
						temp1.ImageUrl =  "../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].remark_choose_main");
						break;
					case "Filter":
						Microsoft.Web.UI.WebControls.ToolbarButton temp2 = (ToolbarButton)this.Toolbar1.Items[2];
                        temp2.Text = "全部";
                        temp2.ImageUrl =  "../../images/all.png";
                        JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].remark_choose_main");
						break;
				}
			}
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{						
			// Buttons are told apart by the sender's string form, which carries the button id,
			// e.g. "ToolbarButton - btnExit".
			if ( sender.ToString() == "ToolbarButton - btnExit" ) 
			{
				JSUtil.CloseWindow(this);
				return;
			}
			if ( sender.ToString() == "ToolbarButton - btnConfirm" ) 
			{
				Session["thingNumber"] = Session["Selection"];
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
			}
			Microsoft.Web.UI.WebControls.ToolbarButton btnread1 = (ToolbarButton)this.Toolbar1.Items[1];
			if ( sender.ToString() == "ToolbarButton - btnSearch" ) 
			{
				if (btnread1.Text == "搜索")
				{	
					//检索页面：根据左边窗口表格中显示的项目
					JSUtil.OpenDialog(this , "../Purchase/search_dialog.aspx" , 280 , 120 , "parent.frames[\"frame_top\"].remark_choose_top" );
				}
				else
				{
					btnread1.Text = "搜索";
					btnread1.ImageUrl =  "../../images/search.png";
					Session.Add("Event", "ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].remark_choose_main");
				}
				// Returning here keeps a search click from also reaching the filter checks below.
				return;
			}

			Microsoft.Web.UI.WebControls.ToolbarButton btnread2 = (ToolbarButton)this.Toolbar1.Items[2];
			if ( sender.ToString() == "ToolbarButton - btnFilter" ) 
			{
				if (btnread2.Text == "筛选")
				{	
					// Passes the filter dialog its context through Session strContext: two copies
					// of the column list 组群码,说明 followed by the table name 基础信息_备注主表, in that
					// order.
					string[] strTemp = new string[3];
					strTemp[0] = "组群码,说明";
					strTemp[1] = "组群码,说明";
					strTemp[2] = "基础信息_备注主表 ";
					Session["strContext"] = strTemp;
					JSUtil.OpenDialog(this , "../Query/common_filter.aspx" , 385 , 320 , "parent.frames[\"frame_top\"].remark_choose_top" );
				}
				else
				{
					btnread2.Text =  "筛选";
					btnread2.ImageUrl =  "../../images/filter.png";
					Session.Add("Event", "ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].remark_choose_main");
				}
			}
		}
	}
}
