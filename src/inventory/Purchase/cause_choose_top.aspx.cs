/*
 * Runs the toolbar of the cause-code chooser. The Confirm button stays disabled until a postback
 * arrives with Session["Selection"] set; pressing it copies that selection into
 * Session["thingNumber"], sets the dialog's return value and closes the window. Search and Filter
 * open their dialogs while their buttons read 搜索 and 筛选. Once Session["Event"] says a search or
 * filter is active, the button is relabelled 全部 and the main frame's form is resubmitted so it
 * lists again. Pressing 全部 restores the label and posts ShowAll to the main frame.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.inventory.Purchase
{
	/// <summary>
	/// 原因码选择的工具栏（上框）：cause_choose_main 选中一行后提交本页；确定把选中的原因码交回打开者，
	/// 搜索、筛选经 Session["Event"] 让 cause_choose_main 重列。写法同 provider_choose_top。
	/// </summary>
	public class cause_choose_top : System.Web.UI.Page
	{
		#region 页面加载

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect( Request.ApplicationPath + "/PleaseLogin.aspx" );
				Response.End();
			}
						  
			// A fresh load forgets any earlier selection, so Confirm cannot return a code picked
			// during an earlier opening of the chooser.
			if(!this.Page .IsPostBack) Session["Selection"]=null;
			if(Session["Selection"] == null)
				UIUtil.EnableToolbarButton(Toolbar1, "确定", false);
			else
				UIUtil.EnableToolbarButton(Toolbar1, "确定", true);

			// Session["Event"] is not cleared here, so the main frame, resubmitted below, sees the
			// same value. The toolbar items are reached by position: Items[1] must stay the search
			// button and Items[2] the filter button.
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					
					case "Search":
						ToolbarButton SearchButton=(ToolbarButton)Toolbar1.Items[1];
						((ToolbarLabel)SearchButton).Text="全部";
						((ToolbarLabel)SearchButton).ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].cause_choose_main");
						break;
					case "Filter":
						ToolbarButton FilterButton=(ToolbarButton)Toolbar1.Items[2];
						((ToolbarLabel)FilterButton).Text="全部";
						((ToolbarLabel)FilterButton).ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].cause_choose_main");
						break;
				}
			}
		}

#endregion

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

		#region 工具条按钮事件
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		//工具条按钮响应函数
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			//退出
			if(sender.ToString()=="ToolbarButton - btn_Exit")
			{
				JSUtil.CloseWindow(this);
				return;
			}
			//确认
			if(sender.ToString()=="ToolbarButton - btn_Confirm")
			{
				// thingNumber is the session key that the opening pages read once their dialog has
				// closed. The return value is set before the window closes so that it is handed
				// back to the opener.
				Session["thingNumber"]=Session["Selection"];
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\""); //设置返回值，并提交
				JSUtil.CloseWindow(this); //关闭本窗口，由于已经设置了返回值，该窗口会将返回值返回给父窗口
			}
			//搜索按钮响应事件
			ToolbarButton SearchButton=(ToolbarButton)Toolbar1.Items[1];
			if(sender.ToString()=="ToolbarButton - btn_Search")
			{
				// The button's label doubles as its state. 搜索 means no search is active; any other
				// label means one is active, and the press clears it.
				if(((ToolbarLabel)SearchButton).Text=="搜索")
				{
					JSUtil.OpenDialog(this, "search_dialog.aspx", 320, 140, "parent.frames[\"frame_top\"].cause_choose_top");
				}
				else //当执行搜索命令后变为“全部”,此处按"全部"
				{
					((ToolbarLabel)SearchButton).Text="搜索";
					((ToolbarLabel)SearchButton).ImageUrl="../../images/search.png";
					// Session.Add replaces any existing Event value, so ShowAll takes the place of
					// a pending Search or Filter.
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].cause_choose_main");
				}
				return;
			}
			//筛选按钮
			ToolbarButton FilterButton=(ToolbarButton)Toolbar1.Items[2];
			// The filter button follows the same label-as-state rule, reopening its dialog on 筛选
			// and otherwise listing everything again.
			if(sender.ToString()=="ToolbarButton - btn_Filter")
			{
				if(((ToolbarLabel)FilterButton).Text=="筛选")
				{
					JSUtil.OpenDialog(this, "cause_choose_filter.aspx",385,320,"parent.frames[\"frame_top\"].cause_choose_top");
				}
				else
				{
					((ToolbarLabel)FilterButton).Text="筛选";
					((ToolbarLabel)FilterButton).ImageUrl="../../images/search.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].cause_choose_main");
				}
			}
		}
		#endregion
	}
}
