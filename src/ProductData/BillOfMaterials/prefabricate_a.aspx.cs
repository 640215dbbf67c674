/*
 * Runs the toolbar frame of the preconfigured-material page, which sends commands to the
 * prefabricate_b page in frame_b. Three toolbars are used as modes, one visible at a time:
 * Toolbar1 for browsing, Toolbar2 for adding and Toolbar3 for editing. Page_Load resets the page
 * to Toolbar1 on every request, so each handler that stays in a mode must show its toolbar again.
 * Commands are passed by setting Session "Event" (Add, Edit, SaveAdd, SaveEdit, exit, Delete,
 * OutPut, Print) and submitting frame_b's form.
 */
namespace brametra.ProductData.BillOfMaterials
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;
	using System.IO;
	
	/// <summary>
	/// prefabricate_a 的摘要说明。
	/// </summary>
	public class prefabricate_a : System.Web.UI.Page
	{
		/// <summary>
		/// Only one of these three toolbars is visible after any request; the handlers below always
		/// set all three together.
		/// </summary>
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar2;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar3;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
			if (!IsPostBack)
			{
				this.ViewState["havedel"] = false;
			}
			// The reset to Toolbar1 runs before any click handler, because Load comes before
			// control events, so handlers that set visibility get the final say.
			Toolbar1.Visible = true;
			Toolbar2.Visible = false;
			Toolbar3.Visible = false;

			// A "yes" in nohavesave keeps the page in add mode with Toolbar2 for one request, and
			// the flag is cleared so the next request falls back to Toolbar1.
			if (Session["nohavesave"]!=null && Session["nohavesave"].ToString().CompareTo("yes")==0)
			{
				Toolbar1.Visible = false;
				Toolbar2.Visible = true;
				Toolbar3.Visible = false;
				Session["nohavesave"] = null;
			}
			if(Request.QueryString["Event"] != null) 
			{
				// The delete confirmation reloads this page with Event=Delete in the query string.
				// The ViewState flag havedel makes only the first load with that query string send
				// Delete to frame_b; it is set to true so later postbacks, which keep the same
				// query string, do not delete again. The btnDelete handler resets it to false
				// before asking again.
				if(Request.QueryString["Event"] == "Delete" && !(bool) this.ViewState["havedel"]) 
				{
					JSUtil.SubmitForm(this, @"parent.frames[""frame_b""].prefabricate_b");
					ViewState["havedel"] = true;
   				    if (Request.QueryString["Event"] == "Delete")
					{
						Session.Add("Event", "Delete");
					}
					else 
					{
						Session["Event"] = null;
					}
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
			this.Toolbar3.ButtonClick += new System.EventHandler(this.Toolbar3_ButtonClick);
			this.Toolbar2.ButtonClick += new System.EventHandler(this.Toolbar2_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// 处理关闭
			if(sender.ToString() == "ToolbarButton - btnExit") 
			{
				JSUtil.CloseParent(this);
				return;
			}

			// Add and Edit switch to the toolbar of their mode and tell frame_b which mode to
			// enter through the Session Event.
			if(sender.ToString() == "ToolbarButton - btnAdd") 
			{
				Toolbar1.Visible = false;
				Toolbar2.Visible = true;
				Toolbar3.Visible = false;
				Session.Add("Event", "Add");
			  JSUtil.SubmitForm(this, @"parent.frames[""frame_b""].prefabricate_b");
				return;
			}

			// 处理修改/浏览
			if(sender.ToString() == "ToolbarButton - btnEdit") 
			{
				Toolbar1.Visible = false;
				Toolbar2.Visible = false;
				Toolbar3.Visible = true;
				Session.Add("Event", "Edit");
				JSUtil.SubmitForm(this, 
						@"parent.frames[""frame_b""].prefabricate_b");
				return;
			}

			// 处理删除
			if(sender.ToString() == "ToolbarButton - btnDelete") 
			{
				// havedel must be false before the confirmation, or the Event=Delete reload would
				// be skipped by the check in Page_Load.
				this.ViewState["havedel"] = (bool) false;
				JSUtil.Confirm(this, "您确认删除此预配置物料吗?", @"parent.frames[""frame_a""].prefabricate_a", @"prefabricate_a.aspx?Event=Delete");
				return;
			}

			// 处理输出
			if(sender.ToString() == "ToolbarButton - btnOutput") 
			{
				Session.Add("Event", "OutPut");
				JSUtil.SubmitForm(this, 
					@"parent.frames[""frame_b""].prefabricate_b");
				return;
			}

			// 处理打印
			if(sender.ToString() == "ToolbarButton - btnPrint") 
			{
				Session.Add("Event", "Print");
				JSUtil.SubmitForm(this, 
					@"parent.frames[""frame_b""].prefabricate_b");
				return;
			}

			// 处理在线帮助
			if(sender.ToString() == "ToolbarButton - btnHelp") 
			{
				// 首先判断帮助文件是否存在,如果不存在,返回错误信息
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\ProductData\\BillOfMaterials\\prefabricate.htm")) 
				{
					JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/help/ProductData/BillOfMaterials/prefabricate.htm", 250);
					return;
				} 
				else 
				{
					if(DBUtil.IsHelpExists("ProductData/BillOfMaterials/prefabricate.aspx")) 
					{
						JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=ProductData/BillOfMaterials/prefabricate.aspx", 250);
						return;
					} 
					else 
					{
						JSUtil.Alert(this, (new ZenberiaDataBase().Info(1400)));
						return;
					}
				}
			}
		}

		private void Toolbar2_ButtonClick(object sender, System.EventArgs e)
		{
			// 处理返回按钮
			if(sender.ToString() == "ToolbarButton - btn2Exit") 
			{
				Toolbar1.Visible = true;
				Toolbar2.Visible = false;
				Toolbar3.Visible = false;
				Session.Add("Event", "exit");
				JSUtil.SubmitForm(this, @"parent.frames[""frame_b""].prefabricate_b");
				return;
			}
			//处理保存按钮:内容必须全对
			if(sender.ToString() == "ToolbarButton - btn2Save")
			{
				// Save sends SaveAdd to frame_b and returns to Toolbar1 in the same request.
				Session.Add("Event","SaveAdd");
				JSUtil.SubmitForm(this, @"parent.frames[""frame_b""].prefabricate_b");
				Toolbar1.Visible = true;
				Toolbar2.Visible = false;
				Toolbar3.Visible = false;
				return;
			}
			// 处理在线帮助
			if(sender.ToString() == "ToolbarButton - btn2Help") 
			{
				// Help leaves the user in add mode; without setting Toolbar2 visible again, the
				// reset in Page_Load would show Toolbar1 after this click.
				Toolbar1.Visible = false;
				Toolbar2.Visible = true;
				Toolbar3.Visible = false;
				// 首先判断帮助文件是否存在,如果不存在,返回错误信息
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\ProductData\\BillOfMaterials\\prefabricate.htm")) 
				{
					JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/help/ProductData/BillOfMaterials/prefabricate.htm", 250);
					return;
				} 
				{
					if(DBUtil.IsHelpExists("ProductData/BillOfMaterials/prefabricate.aspx")) 
					{
						JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=ProductData/BillOfMaterials/prefabricate.aspx", 250);
						return;
					} 
					else 
					{
						JSUtil.Alert(this, (new ZenberiaDataBase().Info(1400)));
						return;
					}
				}
			}
		}

		private void Toolbar3_ButtonClick(object sender, System.EventArgs e)
		{
			// 处理返回按钮
			if(sender.ToString() == "ToolbarButton - btn3Exit") 
			{
				Toolbar1.Visible = true;
				Toolbar2.Visible = false;
				Toolbar3.Visible = false;
				Session.Add("Event", "exit");
				JSUtil.SubmitForm(this, @"parent.frames[""frame_b""].prefabricate_b");
				return;
			}
			//处理保存按钮
			if(sender.ToString() == "ToolbarButton - btn3Save")
			{
				Session.Add("Event","SaveEdit");
				JSUtil.SubmitForm(this, 
					@"parent.frames[""frame_b""].prefabricate_b");
				Toolbar1.Visible = true;
				Toolbar2.Visible = false;
				Toolbar3.Visible = false;
				return;
			}
			// 处理在线帮助
			if(sender.ToString() == "ToolbarButton - btn3Help") 
			{
				// Keeps edit mode visible for the same reason as Toolbar2's help button.
				Toolbar1.Visible = false;
				Toolbar2.Visible = false;
				Toolbar3.Visible = true;
				// 首先判断帮助文件是否存在,如果不存在,返回错误信息
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\ProductData\\BillOfMaterials\\prefabricate.htm")) 
				{
					JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/help/ProductData/BillOfMaterials/prefabricate.htm", 250);
					return;
				} 
				else 
				{
					if(DBUtil.IsHelpExists("ProductData/BillOfMaterials/prefabricate.aspx")) 
					{
						JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=ProductData/BillOfMaterials/prefabricate.aspx", 250);
						return;
					} 
					else 
					{
						JSUtil.Alert(this, (new ZenberiaDataBase().Info(1400)));
						return;
					}
				}
			}
		}
	}
}
