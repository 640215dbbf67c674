/*
 * Drives the top toolbar of the frameset. Search and Filter work as toggles: with their default
 * caption they open a dialog and resubmit this frame, and once a result is applied they read 全部,
 * so a click restores the caption and has public_main show all rows through Session["Event"]. On
 * each load the page enables both buttons after a tree click and disables them on first load. When
 * Session["Event"] is Search or Filter, it switches the matching button to 全部 and resubmits
 * public_main so that page runs the event.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.Production.OrderPrint
{
	/// <summary>
	/// Summary description for public_top.
	/// </summary>
	public class public_top : System.Web.UI.Page
	{
		#region 控件

		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected brametra.CustomControl.DialogDblMaxMin DialogDblMaxMin1;
		
		#endregion

		#region Toolbar事件

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			//退出
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				// Exit closes the parent window rather than this frame.
				JSUtil.CloseParent(this);
				return;
			}

			//搜索
			if(sender.ToString()=="ToolbarButton - btnSearch")
			{
				ToolbarButton btn = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
				if(btn == null)
				{
					return;
				}
				// The button's current caption is the toggle state.
				if(((ToolbarLabel)btn).Text == "搜索")	
				{
					// Resubmitting this frame after the dialog is what lets Page_Load see the
					// Event that the dialog stores.
					JSUtil.OpenDialog(this,"public_search_dialog.aspx",240,180,"public_top");
					JSUtil.SubmitForm(this,"public_top");
				}
				else
				{
					((ToolbarLabel)btn).Text = "搜索";
					((ToolbarLabel)btn).ImageUrl = "../../images/search.png";
					// ShowAll makes public_main rerun the plain category query, and public_main
					// then clears the key.
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].public_main");
				}
				return;
			}
			
			//过滤
			if(sender.ToString()=="ToolbarButton - btnFilter")
			{
				ToolbarButton btn = UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
				if(btn == null)
				{
					return;
				}

				if(((ToolbarLabel)btn).Text == "筛选")
				{
					JSUtil.OpenDialog(this,"public_filter_dialog.aspx",380,310,"public_top");
					JSUtil.SubmitForm(this,"public_top");
				}
				else
				{
					((ToolbarLabel)btn).Text = "筛选";
					((ToolbarLabel)btn).ImageUrl = "../../images/filter.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].public_main");
				}
				return;
			}
			
			//帮助
			if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				// Looks for a static help file first, then for help held in the database, and
				// otherwise shows a stored message.
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\ProductData\\BillOfMaterials\\public.htm"))
				{
					JSUtil.OpenIEWindowRight(this,"../../help/ProductData/BillOfMaterials/public.htm",250);
				}
				else if(DBUtil.IsHelpExists("ProductData/BillOfMaterials/public.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,"../../help.aspx?FileName=ProductData/BillOfMaterials/public.aspx",250);
				}
				else
				{
					JSUtil.Alert(this,(new ZenberiaDataBase()).Info(1400));
				}
				return;
			}
		}

		#endregion

		#region 事件处理方法
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"] == null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}

			if(!IsPostBack)
			{
				UIUtil.AdjustToolbar(Toolbar1,Session["uid"].ToString(),"68");

				#region 调整Dialog的尺寸

				if(Session["nMenuNO"] != null)
				{
					// The stored size is read as "width,height,max". Only when a third part equals
					// max, in any case, is the dialog maximised. For "800,600,max" the width is
					// 800 and the height 600; a part that fails to parse leaves that dimension
					// unchanged.
					string szDialogSize = DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString());
					if(szDialogSize != null)
					{
						string[] strArrSize = szDialogSize.Split(',');
						if((strArrSize.GetUpperBound(0) == 2) && (strArrSize[2].ToLower() == "max"))
						{
							DialogDblMaxMin1.IsDialogMax = true;
							DialogDblMaxMin1.DialogLeft = -1;
							DialogDblMaxMin1.DialogTop = -1;
							try
							{
								DialogDblMaxMin1.DialogWidth = int.Parse(strArrSize[0]);
							}
							catch
							{
							}
							try
							{
								DialogDblMaxMin1.DialogHeight = int.Parse(strArrSize[1]);
							}
							catch
							{
							}
						}
					}
				}

				#endregion
			}

			//点击树结点触发
			if(Session["TreeClick"]!=null)
			{
				// TreeClick is set by public_main when a category is picked and is removed here,
				// so it takes effect once.
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnSearch",true);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnFilter",true);

				Session.Remove("TreeClick");
			}

			if(!IsPostBack)
			{
				// This runs after the TreeClick check, so a first load always ends with both
				// buttons disabled.
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnSearch",false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnFilter",false);
			}

			if(Request.QueryString["Event"] != null)
			{
				// An Event given in the query string is copied to session, and the form's action
				// is reset to the bare page so that the next post does not carry the query string
				// again.
				Session.Add("Event",Request.QueryString["Event"]);
				JSUtil.ExecuteBlock(this,"public_top.action=\"public_top.aspx\"");
			}

			// Session["Event"] is not cleared here; public_main clears it after it runs the query.
			// ShowAll has no branch here.
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					case "Search":
					{
						ToolbarButton btn = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
						((ToolbarLabel)btn).Text = "全部";
						((ToolbarLabel)btn).ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].public_main");
						break;
					}
						
					case "Filter":
					{
						ToolbarButton btn = UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
						((ToolbarLabel)btn).Text = "全部";
						((ToolbarLabel)btn).ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].public_main");
						break;
					}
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
	}
}
