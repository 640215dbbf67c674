/*
 * Toolbar frame of the code chooser. Each load enables the confirm button only while
 * Session["Selection"] holds a value, which the grid frame sets and then resubmits this page to
 * refresh. A pending search or filter event relabels its toolbar button and submits the form in
 * the main frame. Confirm copies the selection into Session["thingNumber"], sets
 * window.returnValue and closes; exit only closes.
 */
namespace brametra.inventory.Query 
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	
	/// <summary>
	///		trade_choose_top 的摘要说明。
	/// </summary>
	public class trade_choose_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if( Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			} 
			if(!Page.IsPostBack)
			{
				// The first load clears any selection left over from an earlier use of the dialog.
				Session["Selection"]=null;
			}
			//设置确认按钮状态
			if(Session["Selection"] == null)
			{
				UIUtil.EnableToolbarButton(Toolbar1,"确定",false);
			}
			else
			{
				UIUtil.EnableToolbarButton(Toolbar1,"确定",true);
			}
			//事件状态值
			if( Session["Event"] != null)
			{
				Microsoft.Web.UI.WebControls.ToolbarButton btn;
				switch(Session["Event"].ToString())
				{	
					case "Search":
						// Items[1] and Items[2] are positions in the toolbar markup. Reordering
						// the buttons there would relabel the wrong one.
						btn=(Microsoft.Web.UI.WebControls.ToolbarButton)Toolbar1.Items[1];
						btn.Text="全部";
						btn.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].cause_choose_main");

						break;
					case "Filter":
						btn=(Microsoft.Web.UI.WebControls.ToolbarButton)Toolbar1.Items[2];
						btn.Text="全部";
						btn.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].cause_choose_main");
						break;
				} 
			}   
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the sender's ToString text, which ends with the button ID.
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
				return ;
			}
			if(sender.ToString() == "ToolbarButton - btnConfirm")
			{ 
				Session["thingNumber"]=this.Session["Selection"];
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);	
				return ;
			}
		}
		protected override void OnInit(EventArgs e)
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
	}
}
