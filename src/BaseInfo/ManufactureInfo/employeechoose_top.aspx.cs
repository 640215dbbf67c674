/*
 * Toolbar frame that drives the employee grid in the frame_main frame through Session["Event"]. A
 * button either sets Event and submits the main frame, which runs the matching handler and clears
 * Event, or opens a search or filter dialog and resubmits this frame. On that resubmit, a Search
 * or Filter event turns the button's label to 全部 and submits the main frame. Clicking a button
 * labelled 全部 restores its label and requests ShowAll. On first load the dialog size is taken from
 * the current menu's settings.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.BaseInfo.ManufactureInfo
{
	/// <summary>
	/// public_top 的摘要说明。
	/// </summary>
	public class employeechoose_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected brametra.CustomControl.DialogDblMaxMin DialogDblMaxMin1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			//判断用户是否已经登录，如果尚未登录，则跳会相应页面
			if(Session["uid"] ==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}

			// 在此处放置用户代码以初始化页面
			if(!IsPostBack)
			{
				UIUtil.AdjustToolbar(Toolbar1,Session["uid"].ToString(),"68");

				//检测尺寸
				if(Session["nMenuNO"] !=null)
				{
					// The size string is read as width,height,max; for example, 800,600,max
					// maximizes with left and top -1, width 800 and height 600. Any other shape is
					// ignored, and a part that is not a number is skipped by its empty catch.
					string szDialogSize=DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString());
					if(szDialogSize != null)
					{
						string [] szSize=szDialogSize.Split(',');
						if(szSize.GetUpperBound(0)==2 && szSize[2].ToLower()=="max")
						{
							this.DialogDblMaxMin1.IsDialogMax=true;
							this.DialogDblMaxMin1.DialogLeft=-1;
							this.DialogDblMaxMin1.DialogTop=-1;
							try
							{
								this.DialogDblMaxMin1.DialogWidth=Int32.Parse(szSize[0]);
							}
							catch
							{}
							try
							{
								this.DialogDblMaxMin1.DialogHeight=Int32.Parse(szSize[1]);
							}
							catch
							{}
						}
					}
				}
			}
			// This frame does not reset Event. It leaves that to the main frame it submits, which
			// handles the same value and clears it.
			if(Session["Event"] !=null)
			{
				string szEvent=Session["Event"].ToString();
				ToolbarButton tbb;
				switch(szEvent)
				{
					case "Search":
						tbb=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
						tbb.Text="全部";
						tbb.ImageUrl="../../images/all.png";

						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].employeechoose_main");
						break;
					case "Filter":
						tbb=UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
						tbb.Text="全部";
						tbb.ImageUrl="../../images/all.png";

						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].employeechoose_main");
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
			this.ID = "employeechoose_top";
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				//关闭父窗口
				JSUtil.CloseParent(this);
				return;
			}
            if (sender.ToString() == "ToolbarButton - btnOK")
            {
                // Event must be set before the submit, because the main page's Page_Load reads it
                // to run SaveChoose.
                Session.Add("Event", "SaveChoose");
                JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].employeechoose_main");
            }
			if(sender.ToString()=="ToolbarButton - btnSearch")
			{
				ToolbarButton tbb=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
				if(tbb==null) return;

				if(tbb.Text=="搜索")
				{
					// After opening the dialog this frame resubmits itself, so its Page_Load can
					// act on a Search event in Session.
					JSUtil.OpenDialog(this,"../../BaseInfo/SaleInfo/salefee_search_dialog.aspx",240,180,"employeechoose_top");
					JSUtil.SubmitForm(this,"employeechoose_top");
				}
				else
				{
					// While the label reads 全部, a click restores the search label and has the main
					// frame show every row.
					tbb.Text="搜索";
					tbb.ImageUrl="../../images/search.png";

					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].employeechoose_main");
				}
				return;
			}

			if(sender.ToString()=="ToolbarButton - btnFilter")
			{
				ToolbarButton tbb=UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
				if(tbb==null) return;

				if(tbb.Text=="筛选")
				{
					JSUtil.OpenDialog(this,"employeechoose_filter_dialog.aspx",380,310,"employeechoose_top");
					JSUtil.SubmitForm(this,"employeechoose_top");
				}
				else
				{
					tbb.Text="筛选";
					tbb.ImageUrl="../../images/filter.png";

					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].employeechoose_main");
				}
			}
		}
	}
}
