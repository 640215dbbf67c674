/*
 * Top toolbar frame of a depot-choosing page: it checks the login, may enlarge its dialog to a
 * menu-configured size, and runs the search and filter buttons. Each button's label also holds its
 * state. With the default label, a click opens a dialog aimed back at this frame. Otherwise the
 * label is reset, Session["Event"] becomes "ShowAll" and the main frame's form is resubmitted. On
 * a later load, a Session event of "Search" or "Filter" switches the matching label to the
 * show-all text and icon and resubmits the main frame.
 */
using System;
using Microsoft.Web.UI.WebControls;

namespace brametra.inventory.income
{
	public class depot_choose_top1 : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected brametra.CustomControl.DialogDblMaxMin DialogDblMaxMin1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Response.End stops the page right after the redirect, so none of the code below runs
			// when there is no user id in the session.
			if(Session["uid"]==null||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			
			if(!this.Page.IsPostBack && Session["nMenuNO"] != null)
			{
				string strWidthHeight = DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString());
				if(strWidthHeight != null)
				{
					string[] strs = strWidthHeight.Split(',');
					// Only a three-part size such as "800,600,max" maximizes, with "max" matched
					// case-insensitively; two parts leave the dialog as it is. A width or height
					// that fails to parse keeps the control's existing value.
					if(strs.GetUpperBound(0) == 2
						&& strs[2].ToLower() == "max")
					{
						DialogDblMaxMin1.IsDialogMax = true;
						DialogDblMaxMin1.DialogLeft = -1;
						DialogDblMaxMin1.DialogTop = -1;
						try
						{
							DialogDblMaxMin1.DialogWidth = int.Parse(strs[0]);
					
						}
						catch{}
						try
						{
							DialogDblMaxMin1.DialogHeight = int.Parse(strs[1]);
						}
						catch{}
					}
				}
			}

			if(Session["Event"] != null)
			{
				switch(Session["Event"].ToString())
				{					
					case "Search":
						// Items[0] is the search button and Items[1] the filter button, the same
						// positions the click handler reads.
						ToolbarLabel Label1 = (ToolbarLabel)Toolbar1.Items[0];
						Label1.Text = "全部";	
						Label1.ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].depot_choose_main");
						break;

					case "Filter":
						ToolbarLabel Label2 = (ToolbarLabel)Toolbar1.Items[1];
						Label2.Text = "全部";
						Label2.ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].depot_choose_main");
						break;

				}
			}
		}

		#region Web Form Designer generated code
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
			this.ID = "depot_choose_top";
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// The sender's ToString is "ToolbarButton - " followed by the button id, so renaming a
			// button id breaks these matches.
			if(sender.ToString() == "ToolbarButton - btn_Exit")
			{
				JSUtil.CloseWindow(this);
				return;
			}

			ToolbarButton btn = (ToolbarButton)Toolbar1.Items[0];
			if(sender.ToString() == "ToolbarButton - btn_Search")
			{
				if(((ToolbarLabel)btn).Text == "搜索")
				{
					JSUtil.OpenDialog(this,"search_dialog.aspx",320,140,"parent.frames[\"frame_top\"].depot_choose_top");
					return;
				}
				else
				{
					((ToolbarLabel)btn).Text = "搜索";
					((ToolbarLabel)btn).ImageUrl = "../../images/search.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].depot_choose_main");				
					return;
				}
			}

			btn = (ToolbarButton)Toolbar1.Items[1];
			if(sender.ToString() == "ToolbarButton - btn_Filter")
			{
				if(((ToolbarLabel)btn).Text == "筛选")
				{					
					JSUtil.OpenDialog(this,"depot_choose_filter_dialog.aspx",385,320,"parent.frames[\"frame_top\"].depot_choose_top");
					return;
				}
				else
				{
					((ToolbarLabel)btn).Text = "筛选";
					((ToolbarLabel)btn).ImageUrl = "../../images/filter.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].depot_choose_main");
					return;
				}	
			}

		}
	}
}
