/*
 * Backs the toolbar frame of the batch picker. It records the batch chosen in frame_main, enables
 * OK only while one exists, and returns it through Session["thingNumber"] on OK. Search and Filter
 * either open a dialog or reset to the full list by setting Session["Event"] to ShowAll and
 * posting frame_main. The login check comes first on every request.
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
	/// groupNumber_choose_top 的摘要说明。
	/// </summary>
	public class groupNumber_choose_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			//访问合法性检测
			if (Session["uid"]==null ||Session["uid"].ToString()=="")
			{
				// Redirect with the default argument ends the response itself, so nothing below
				// runs for a request without a user id.
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}

			if (!IsPostBack)
			{
				//更新WHERE
				if (Session["strWhere"]!=null) ViewState["strWhere"] = Session["strWhere"];
				else ViewState["strWhere"] = "";				
			}

			if (Request.QueryString["SelectionNumber"] != null)  //双击或选择 物料时：
			{
				if (Request.QueryString["SelectionNumber"].ToString()!="")
				{
					ViewState["Selection"] = Request.QueryString["SelectionNumber"];
					// The marker {*null*} from frame_main means the selection was cleared.
					if (Request.QueryString["SelectionNumber"].ToString()=="{*null*}") ViewState["Selection"]=null;
					// Drops the query string from the form action so later postbacks do not
					// reapply the same selection.
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].groupNumber_choose_top.action=\"groupNumber_choose_top.aspx\"");
				}
			}
			// The selection lives in ViewState, so it survives toolbar postbacks until frame_main
			// sends a new value.
			if (ViewState["Selection"] == null) 
			{
				UIUtil.EnableToolbarButton(Toolbar1,"确定",false);
			}
			else
			{
				UIUtil.EnableToolbarButton(Toolbar1,"确定",true);
			}
			//更换Toolbar按钮
			if (Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					// Switches the button to its reset state and posts frame_main to run the
					// pending query. frame_main clears the event.
					case "Search":
						ToolbarButton btn = (ToolbarButton)Toolbar1.Items[1];
						((ToolbarLabel)btn).Text = "全部";
						((ToolbarLabel)btn).ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].groupNumber_choose_main");
						break;
					case "Filter":						
						btn = (ToolbarButton)Toolbar1.Items[2];
						((ToolbarLabel)btn).Text = "全部";
						((ToolbarLabel)btn).ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].groupNumber_choose_main");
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

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
			}
			if (sender.ToString() == "ToolbarButton - btnOK")
			{
				// Hands the chosen batch back under the same session key that the double-click
				// path in frame_main uses.
				Session["thingNumber"]=ViewState["Selection"];
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
			}
			if (sender.ToString() == "ToolbarButton - btnSearch")
			{
				ToolbarButton btn = (ToolbarButton)Toolbar1.Items[1];
				if (((ToolbarLabel)btn).Text =="搜索")
				{
					JSUtil.OpenDialog(this,"../Purchase/search_dialog.aspx",280,120,"parent.frames[\"frame_top\"].groupNumber_choose_top");
				}
				else
				{
					((ToolbarLabel)btn).Text = "搜索";
					((ToolbarLabel)btn).ImageUrl = "../../images/search.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].groupNumber_choose_main");
				}
			}
			if (sender.ToString() == "ToolbarButton - btnFilter")
			{
				ToolbarButton btn = (ToolbarButton)Toolbar1.Items[2];
				if (((ToolbarLabel)btn).Text =="筛选")
				{
					// Copies the current WHERE text back into the session before the filter dialog
					// opens.
					Session["strWhere"] = ViewState["strWhere"];
					JSUtil.OpenDialog(this,"groupNumber_Filter_dialog.aspx",385,320,"parent.frames[\"frame_top\"].groupNumber_choose_top");
				}
				else
				{
					((ToolbarLabel)btn).Text = "筛选";
					((ToolbarLabel)btn).ImageUrl = "../../images/search.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].groupNumber_choose_main");
				}
			}
		}
	}
}
