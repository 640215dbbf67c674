/*
 * Drives the toolbar frame of the batch-remark screen: it switches between the browse toolbar and
 * the edit toolbar and steers the other frames. The selected row key arrives as the
 * SelectionNumber query string and is kept in ViewState for later clicks. Other frames report back
 * through Session["Event"]: "EditSaveMiss" from the edit page restores the edit toolbar, while
 * "Search" and "Filter" make the left frame submit. The edit toolbar buttons set Session["Event"]
 * and then submit or call into the main frames, which act on that value.
 */
using System;
using Microsoft.Web.UI.WebControls;
using System.Data.SqlClient;
namespace brametra.inventory.other
{
	/// <summary>
	/// PURCHASENO_TOP 的摘要说明。
	/// </summary>
	public class purchaseno_top : System.Web.UI.Page
	{
		
		#region 声明子控件
		
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected Microsoft.Web.UI.WebControls.Toolbar ToolbarEdit;
		#endregion
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath.ToString()+"/PleaseLogin.aspx");
				Response.End();
			} 

			// A new selection always returns the page to the browse toolbar.
			if (Request.QueryString["SelectionNumber"] != null && Request.QueryString["SelectionNumber"].ToString() != "")
			{
				this.Toolbar1.Visible=true;
				this.ToolbarEdit.Visible=false;
				ViewState["SelectionNumber"] = Server.UrlDecode(Request.QueryString["SelectionNumber"]);
				// The literal {*null*} marks an empty selection and clears the stored key.
				if (Request.QueryString["SelectionNumber"].ToString() == "{*null*}")
				{
					ViewState["SelectionNumber"] = null;
				}
				// Resets this form's action to the page without a query string, so later posts do
				// not run this block again and reset the toolbars.
				JSUtil.ExecuteBlock(this ,"parent.frames[\"frame_top\"].purchaseno_top.action=\"purchaseno_top.aspx\"" );
			}
			
			if (Session["Event"] != null)
			{
				switch (Session["Event"].ToString())  
				{
					// purchaseno_main_topEdit sets this value when its check fails after a save,
					// so the user can go on editing.
					case "EditSaveMiss" :
						Toolbar1.Visible = false;
						ToolbarEdit.Visible = true;
						Session["Event"] = null ;
						break; 
					// Session["Event"] is left set so the left frame can act on it. The button
					// turns into 全部, so the next click shows all rows again.
					case "Search" :
					{			
						ToolbarButton btn = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch") ;
						btn.Text="全部";
						btn.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].purchaseno_left");						
						break;
					}
					
					case "Filter" :
					{			
						ToolbarButton btn = UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter") ;
						btn.Text="全部";
						btn.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].purchaseno_left");						
						break;
					}
				}				
			}
			
			// 修改 and 删除 are enabled only while a selection key is held.
			if (ViewState["SelectionNumber"] != null && ViewState["SelectionNumber"].ToString()!="")
			{
				UIUtil.EnableToolbarButton(Toolbar1,"修改",true);
				UIUtil.EnableToolbarButton(Toolbar1,"删除",true);
			}
			else
			{
				UIUtil.EnableToolbarButton(Toolbar1,"修改",false);
				UIUtil.EnableToolbarButton(Toolbar1,"删除",false);
			}
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the sender's ToString text, which is "ToolbarButton - "
			// followed by the button ID.
			if (sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
				return;
			}
			
			if (sender.ToString() == "ToolbarButton - btnSearch")
			{
				ToolbarButton btn = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch") ;
				// The button text holds the state. 搜索 opens the search dialog; any other text goes
				// back to all rows by sending "ShowAll" to the left frame.
				if (btn.Text == "搜索")
				{
					JSUtil.OpenDialog(this,"../Purchase/search_dialog.aspx",280, 120,"parent.frames[\"frame_top\"].purchaseno_top");
				}
				else
				{
					btn.Text="搜索" ;
					Session["Event"] = "ShowAll" ;
					btn.ImageUrl="../../images/search.png";
					JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].purchaseno_left");
				}
				return;
			}
			
			if (sender.ToString() == "ToolbarButton - btnFilter")
			{
				ToolbarButton btn = UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter") ;

				if (btn.Text == "筛选")
				{
					// Passes the filter dialog, through Session["strContext"], the column
					// captions, the column list, the table and a fixed condition that limits rows
					// to 编号类型 'P'.
					string[] str = new string[4];
					str[0] = "验收单号,行号,物料编号,批号";
					str[1] = " 验收单号,验收单行号 ,物料编号, 批次编号";
					str[2] = "仓储库存_批号备注主表";
					str[3] = "编号类型 = 'P'";
					Session.Add("strContext",str); 
					JSUtil.OpenDialog(this,"../Query/common_filter.aspx",385,320,"parent.frames[\"frame_top\"].purchaseno_top");
					
				}
				else
				{
					btn.Text="筛选" ;
					btn.ImageUrl="../../images/filter.png";
					Session["Event"] = "ShowAll" ;
					JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].purchaseno_left");
				}
				return;				
			}	
			
			
			if (sender.ToString() == "ToolbarButton - btnEdit")
			{
				this.Toolbar1.Visible = false;
				ToolbarEdit.Visible = true;
				// Loads both main frames in edit mode with the same URL-encoded key. It reads the
				// stored key, so it expects a current selection.
				JSUtil.ExecuteBlock(this ,"parent.frames[\"frame_main_top\"].location=\"purchaseno_main_topEdit.aspx?strNumber=" + Server.UrlEncode(ViewState["SelectionNumber"].ToString()) + "\"" );
				JSUtil.ExecuteBlock(this ,"parent.frames[\"frame_main_down\"].location=\"purchaseno_main_downEdit.aspx?strNumber=" + Server.UrlEncode(ViewState["SelectionNumber"].ToString()) + "\"" );
			} 
			
			if (sender.ToString() == "ToolbarButton - btnOutput")
			{
				JSUtil.Alert(this,"没有做！");
			}
			if (sender.ToString() == "ToolbarButton - btnHelp")
			{
				if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) +@"\help\inventory\other\purchaseno.htm"))
				{
					JSUtil.OpenIEWindowRight(this,@"../../help/inventory/other/purchaseno.htm",250);
				}
				else if (DBUtil.IsHelpExists("inventory/other/purchaseno.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=inventory/other/purchaseno.aspx",250);
				}
				else
				{
					JSUtil.Alert(this,"帮助不存在！");
				}
            }


		}

		private void ToolbarEdit_ButtonClick(object sender, System.EventArgs e)
		{
			// Cancel returns both main frames to the read-only pages, passing the key if one is
			// held.
			if (sender.ToString() == "ToolbarButton - btnEditCancel")
			{
				this.Toolbar1.Visible=true;
				ToolbarEdit.Visible = false;
				if (ViewState["SelectionNumber"] != null)
				{
					JSUtil.ExecuteBlock(this ,"parent.frames[\"frame_main_top\"].location=\"purchaseno_main_topShow.aspx?strNumber=" + Server.UrlEncode(ViewState["SelectionNumber"].ToString()) + "\"" );
					JSUtil.ExecuteBlock(this ,"parent.frames[\"frame_main_down\"].location=\"purchaseno_main_downShow.aspx?strNumber=" + Server.UrlEncode(ViewState["SelectionNumber"].ToString()) + "\"" );
				}
				else
				{
					JSUtil.ExecuteBlock(this ,"parent.frames[\"frame_main_top\"].location=\"purchaseno_main_topShow.aspx\"" );
					JSUtil.ExecuteBlock(this ,"parent.frames[\"frame_main_down\"].location=\"purchaseno_main_downShow.aspx\"" );
				}
			} 
			
			if (sender.ToString() == "ToolbarButton - btnEditDelRow")
			{
				// The lower edit frame carries out row changes; it reads this Session["Event"]
				// value when it is submitted.
				Session["Event"] = "DelRow";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].purchaseno_main_downEdit");
				return;
			}
			
			if (sender.ToString() == "ToolbarButton - btnEditAddRow")
			{
				Session["Event"] = "AddRow";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].purchaseno_main_downEdit");
				return;
			}
			
			if (sender.ToString() == "ToolbarButton - btnEditSave")
			{
				// The browse toolbar is shown before the data is checked. If
				// purchaseno_main_topEdit rejects the data, it sets "EditSaveMiss" and submits
				// this frame, which shows the edit toolbar again.
				this.Toolbar1.Visible=true;
				ToolbarEdit.Visible = false;
				Session["Event"] = "EditSave";
				// Calls a script function in the upper main frame so that page posts back and
				// finds "EditSave".
				JSUtil.ExecuteBlock(this ,"parent.frames[\"frame_main_top\"].purchaseno_main_topEdit_onsubmit()" );
				return;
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
			this.ToolbarEdit.ButtonClick += new System.EventHandler(this.ToolbarEdit_ButtonClick);
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	}
}
