/*
 * Drives the toolbar frame of the batch-number remark screen and steers the other frames with
 * scripts that reload or submit them. Toolbar1 serves browsing and ToolbarEdit serves editing. The
 * selected key arrives in the SelectionNumber query value, is kept in ViewState and enables Edit
 * and Delete. Session["Event"] passes steps between frames: Search and Filter relabel their button
 * and submit the left frame, and EditSaveMiss, set when the edit frame's date check fails, brings
 * back ToolbarEdit.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.inventory.other
{
	/// <summary>
	/// productionno_top的摘要说明。
	/// </summary>
	public class productionno_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected Microsoft.Web.UI.WebControls.Toolbar ToolbarEdit;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx"); 
				Response.End();
			}


			if(Request.QueryString["SelectionNumber"] != null && Request.QueryString["SelectionNumber"].ToString() != "")
			{
				Toolbar1.Visible = true;
				ToolbarEdit.Visible = false;
				ViewState["SelectionNumber"] = Server.UrlDecode(Request.QueryString["SelectionNumber"]);
				// The literal "{*null*}" clears the selection, so Edit and Delete are disabled
				// below.
				if(Request.QueryString["SelectionNumber"].ToString() == "{*null*}")
					ViewState["SelectionNumber"] = null;
				// Points the form at the page without a query string, so later postbacks keep the
				// selection from ViewState instead.
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].productionno_top.action=\"productionno_top.aspx\"");
			}

			if(Session["Event"] != null)
			{
				switch(Session["Event"].ToString())
				{
					case "Search":
						ToolbarButton tbb1 = (ToolbarButton)UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
						tbb1.Text = "全部";
						tbb1.ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this, "parent.frames[\"frame_left\"].productionno_left");
						break;
					case "Filter":
						tbb1 = (ToolbarButton)UIUtil.GetToolbarButtonByID(Toolbar1, "btnFilter");
						tbb1.Text = "全部";
						tbb1.ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this, "parent.frames[\"frame_left\"].productionno_left");
						break;
					// Only this case clears Session["Event"]; it undoes the switch to Toolbar1
					// that btnEditSave made.
					case "EditSaveMiss":
						Toolbar1.Visible = false;
						ToolbarEdit.Visible = true;
						Session["Event"] = null;
						break;

				}
			}

			// Runs last, so the enable state follows the selection just set or carried in
			// ViewState.
			if(ViewState["SelectionNumber"] != null && ViewState["SelectionNumber"].ToString() != "")
			{
				UIUtil.EnableToolbarButton(Toolbar1, "修改", true);
				UIUtil.EnableToolbarButton(Toolbar1, "删除", true);
			}
			else
			{
				UIUtil.EnableToolbarButton(Toolbar1, "修改", false);
				UIUtil.EnableToolbarButton(Toolbar1, "删除", false);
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
			this.ToolbarEdit.ButtonClick += new System.EventHandler(this.ToolbarEdit_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		/// <summary>
		/// Each button is recognised by its ToString text, "ToolbarButton - " plus its ID.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
			}
			if(sender.ToString() == "ToolbarButton - btnSearch")
			{
				ToolbarButton tbb1 = (ToolbarButton)UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
				// The label records the mode: the initial label opens the search dialog, and any
				// other label restores label and icon, sets "ShowAll" and submits the left frame.
				if(tbb1.Text == "搜索")
				{
					JSUtil.OpenDialog(this,"../Purchase/search_dialog.aspx", 280, 120, 
						"parent.frames[\"frame_top\"].productionno_top");
				}
				else
				{
					tbb1.Text = "搜索";
					Session["Event"] = "ShowAll";

					tbb1.ImageUrl = "../../images/search.png";
					JSUtil.SubmitForm(this, "parent.frames[\"frame_left\"].productionno_left");
				}
			}
			if(sender.ToString() == "ToolbarButton - btnFilter")
			{
				ToolbarButton tbb1 = (ToolbarButton)UIUtil.GetToolbarButtonByID(Toolbar1, "btnFilter");
				if(tbb1.Text == "筛选")
				{
					// The filter dialog gets from Session["strContext"] a caption list, the
					// matching columns, the table and a fixed condition.
					string [] strCommon = new string[4];
					strCommon[0] = "验收单号,行号,物料编号,批号";
					strCommon[1] = " 验收单号,验收单行号 ,物料编号, 批次编号";
					strCommon[2] = "仓储库存_批号备注主表";
					strCommon[3] = "编号类型 = 'M'";
					Session["strContext"] = strCommon;
					JSUtil.OpenDialog(this,"../Query/common_filter.aspx", 385, 320, 
						"parent.frames[\"frame_top\"].productionno_top");
				}
				else
				{
					tbb1.Text = "筛选";
					tbb1.ImageUrl = "../../images/filter.png";

					Session["Event"] = "ShowAll";
					JSUtil.SubmitForm(this, "parent.frames[\"frame_left\"].productionno_left");
				}
			}

			if(sender.ToString() == "ToolbarButton - btnEdit")
			{
				// Edit is enabled only while SelectionNumber is set, which the ToString calls rely
				// on.
				Toolbar1.Visible = false;
				ToolbarEdit.Visible = true;
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"productionno_main_topEdit.aspx?strNumber="
					+ Server.UrlEncode(ViewState["SelectionNumber"].ToString()) + "\"");
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"productionno_main_downEdit.aspx?strNumber="
					+ Server.UrlEncode(ViewState["SelectionNumber"].ToString()) + "\"");
			}

			if(sender.ToString() == "ToolbarButton - btnOutput")
			{
				JSUtil.Alert(this,"没有做！");

			}
			if(sender.ToString() == "ToolbarButton - btnHelp")
			{
				// A static help page is preferred, then help registered through DBUtil, else an
				// alert.
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\inventory\\other\\productionno.htm"))
				{
					JSUtil.OpenIEWindowRight(this, "../../help/inventory/other/productionno.htm", 250);
				}
				else if(DBUtil.IsHelpExists("inventory/other/productionno.aspx"))
				{
					JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=inventory/other/productionno.aspx", 250);
				}
				else
				{
					JSUtil.Alert(this,"帮助不存在！");
				}				
			}
		}

		private void ToolbarEdit_ButtonClick(object sender, System.EventArgs e)
		{
			// Reloads both main frames in show mode, with the key when one is selected.
			if(sender.ToString() == "ToolbarButton - btnEditCancel")
			{
				Toolbar1.Visible = true;
				ToolbarEdit.Visible = false;
				if(ViewState["SelectionNumber"] != null)
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"productionno_main_topShow.aspx?strNumber="
						+ Server.UrlEncode(ViewState["SelectionNumber"].ToString()) + "\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"productionno_main_downShow.aspx?strNumber="
						+ Server.UrlEncode(ViewState["SelectionNumber"].ToString()) + "\"");
				}
				else
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"productionno_main_topShow.aspx\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"productionno_main_downShow.aspx\"");
				}
			}

			if(sender.ToString() == "ToolbarButton - btnEditDelRow")
			{
				// The down edit frame receives the row event through Session and is then
				// submitted.
				Session["Event"] = "DelRow";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].productionno_main_downEdit");
			}		
			if(sender.ToString() == "ToolbarButton - btnEditAddRow")
			{
				Session["Event"] = "AddRow";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].productionno_main_downEdit");
			}
						
			if(sender.ToString() == "ToolbarButton - btnEditSave")
			{
				// The toolbar switches before the outcome is known; the edit frame's submit runs
				// its EditSave branch, and a failed check sends EditSaveMiss back here.
				Toolbar1.Visible = true;
				ToolbarEdit.Visible = false;
				Session["Event"] = "EditSave";

				JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_top\"].productionno_main_topEdit_onsubmit()");
			}

		}
	}
}
