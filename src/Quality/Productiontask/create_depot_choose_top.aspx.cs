/*
 * Serves as the toolbar frame of the warehouse chooser. The grid frame posts the selected row here
 * as SelectionNumber, which is kept in ViewState and decides whether the OK button is enabled. OK
 * copies that value into Session["thingNumber"], then closes with the return value "SubmitForm".
 * The search button switches between opening a search dialog and reloading the full list in the
 * grid frame.
 */
namespace brametra.Quality.Productiontask
{
	using System;

	using System.Web.UI;
	using System.Web.UI.WebControls;
	using Microsoft.Web.UI.WebControls;
	using brametra.CustomControl;

	public class create_depot_choose_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			if ( Session["uid"]==null||Session["uid"].ToString()=="" ) 
			{
				Response.Redirect( Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
			if(Request.QueryString["SelectionNumber"]!=null &&  Request.QueryString["SelectionNumber"].ToString()!="")
			{
				// {*null*} from the grid means the selection was cleared. The form action is then
				// reset, so later posts of this form no longer carry the old query string and
				// overwrite the stored value.
				this.ViewState["thingNumber"] = Request.QueryString["SelectionNumber"];//大表行号
				if(Request.QueryString["SelectionNumber"].ToString()=="{*null*}") this.ViewState["thingNumber"]=null;
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].create_depot_choose_top.action=\"create_depot_choose_top.aspx\"");	
			}	
			if(this.ViewState["thingNumber"]==null)
			{
				UIUtil.EnableToolbarButton(Toolbar1,"确定",false);	
			}
			else
			{
				UIUtil.EnableToolbarButton(Toolbar1,"确定",true);	
			}
			// Session["Event"] is left for the grid page to clear. Here, a pending search only
			// switches toolbar item 1 to its show-all label and posts the grid frame.
			if((Session["Event"]!=null))
			{
				switch (Session["Event"].ToString())
				{
					case "Search":
						ToolbarButton objbutton=(ToolbarButton)Toolbar1.Items[1];
						objbutton.Text = "全部";
						objbutton.ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].create_depot_choose_main");
						break;
				}
			}
		}

		#region Web 窗体设计器生成的代码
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
		#endregion


		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{	
			if(sender.ToString()=="ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
				return;
			}
			

			if(sender.ToString()== "ToolbarButton - btnOK")
			{					
				Session["thingNumber"]=this.ViewState["thingNumber"];
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
			}
			// Item 1 is the search button, and its text shows which of its two modes is active.
			ToolbarButton btn = (ToolbarButton)Toolbar1.Items[1];
			if(sender.ToString()== "ToolbarButton - btnSearch")
			{
				if (btn.Text=="搜索")
				{
					JSUtil.OpenDialog(this,"../Purchasetask/stock_choose_search_dialog.aspx",240,180,"create_depot_choose_top");	
				}
				else
				{
					btn.Text = "搜索";
					btn.ImageUrl = "../../images/search.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].create_depot_choose_main");
				}
			}
		}
	}
}
