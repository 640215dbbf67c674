/*
 * Top toolbar frame for the item-structure view. It turns button clicks into a navigation command
 * stored in Session["ID"] (Parent, Child or Back) and then submits the form of the frame named
 * frame_main. The parent and child buttons are enabled only while Session["Selection"] holds a
 * value, and the back button follows strHistoryCount.
 */
using System.Web;
using System.Web.UI;
using System.Web.SessionState;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System;

namespace brametra.ProductData.Item
{
	/// <summary>
	///		item_structure_top 的摘要说明。
	/// </summary>
	public class item_structure_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 检查是否已经登录
			if( Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			
			if(!this.Page.IsPostBack)
			{
				// A fresh load forgets any earlier selection, so the parent and child buttons
				// start disabled.
				Session["Selection"]=null;
			}

			// ID is removed on every request, so a command lasts only for the click that set it.
			Session.Remove("ID");			

			if(Session["Selection"] == null)
			{
				//该菜单为树形菜单,调整菜单
				UIUtil.EnableToolbarButton(Toolbar1,"父项",false);
				UIUtil.EnableToolbarButton(Toolbar1,"子项",false);
			}
			else
			{
				UIUtil.EnableToolbarButton(Toolbar1,"父项",true);
				UIUtil.EnableToolbarButton(Toolbar1,"子项",true);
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
			if(sender.ToString()=="ToolbarButton - btn_Exit")
			{
				JSUtil.CloseWindow(this);
				return;
			}

			else if(sender.ToString()=="ToolbarButton - btn_Setup")
			{
		  // Opens the setup dialog at 350 by 285 with the given frame expression passed along;
		  // returning here skips the form submission below.
		  JSUtil.OpenDialog(this,"item_structure_setup_dialog.aspx",350,285,"parent.frames[\"frame_main\"].item_Structure_frame");
				return;
			}
			else if(sender.ToString()=="ToolbarButton - btn_Parent")
			{
				Session.Add("ID","Parent");
				if(Session["strHistoryCount"]!=null && (int)Session["strHistoryCount"] >=1)
				{
					UIUtil.EnableToolbarButton(Toolbar1,"回退一层",true);
				}
			}
			else if(sender.ToString()=="ToolbarButton - btn_Child")
			{
				Session.Add("ID","Child");
				if(Session["strHistoryCount"]!=null && (int)Session["strHistoryCount"] >=1)
				{
					UIUtil.EnableToolbarButton(Toolbar1,"回退一层",true);
				}
			}
			else if(sender.ToString()=="ToolbarButton - btn_Back")
			{
				// strHistoryCount 在frame中设置
				Session.Add("ID","Back");
				// Back is disabled once the history count is two or less; parent and child
				// re-enable it from one upward.
				if(Session["strHistoryCount"]!=null && (int)Session["strHistoryCount"]<=2)
				{
					UIUtil.EnableToolbarButton(Toolbar1,"回退一层",false);
				}
			}
   
		// Reached only by parent, child, back or unmatched buttons, since exit and setup return
		// early.
		JSUtil.SubmitForm(this,"window.parent.frames[\"frame_main\"].document.forms[0]");
   
		}
	}
}
