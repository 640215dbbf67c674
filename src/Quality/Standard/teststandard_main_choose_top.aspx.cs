/*
 * Toolbar frame of the selection dialog. It receives the selected row through the SelectionNumber
 * query string, keeps it in view state, and enables the "确定" button only while a selection exists.
 * Its buttons close the dialog, return the selection through session "thingNumber", open the
 * search or filter dialog, or reset the list by setting Event to "ShowAll" and submitting the main
 * frame. When a load finds Event set to Search or Filter, it switches the matching button to reset
 * mode and submits the main frame, which runs the query and clears Event.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using System. Data . SqlClient ;
namespace brametra.Quality.Standard
{
public class teststandard_main_choose_top : System.Web.UI.Page
{
  protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

	protected ZenberiaDataBase hexiedb = new ZenberiaDataBase();
	private System.Data.SqlClient.SqlConnection sqlConnection1 =new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

	private void Page_Load(object sender, System.EventArgs e){
		// 在此处放置用户代码以初始化页面
		if (Session["uid"] == null || Session["uid"].ToString() == "") 
		{
			Response.Redirect (Request.ApplicationPath + "/PleaseLogin.aspx") ;
			Response.End () ;
		}

		if(Request.QueryString["SelectionNumber"] != null && Request.QueryString["SelectionNumber"].ToString() != "")
		{
			// Splitting on ";" yields [number, description], the array later handed over as
			// "thingNumber".
			ViewState["Selection"] = Request.QueryString["SelectionNumber"].ToString().Split (';');

			if(Request.QueryString["SelectionNumber"].ToString()=="{*null*}")
			{
				ViewState["Selection"] =null;
			}

			// Points the form back at the bare URL so later toolbar postbacks do not resend an old
			// SelectionNumber.
			JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].teststandard_main_choose_top.action=\"teststandard_main_choose_top.aspx\"" );
		}


		// The selection survives toolbar postbacks only through ViewState.
		if(ViewState["Selection"] ==null)
		{
			UIUtil.EnableToolbarButton(Toolbar1,"确定",false);			
		}
		else
		{
			UIUtil.EnableToolbarButton(Toolbar1,"确定",true);
		}





		if(Session["Event"] != null )
		{

			switch(Session["Event"].ToString() )
			{
		 
				case "Search"://点击"搜索"按钮时

					Microsoft.Web.UI.WebControls.ToolbarButton srchTBBtn =UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
					if( srchTBBtn == null)
						return ;
										
					srchTBBtn.Text="全部" ;
					srchTBBtn.ImageUrl="../../images/all.png";

					// Submitting the main frame makes it post back and read the pending Event.
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].teststandard_main_choose_main");
					

				break ; 
						
				case "Filter"://点击"过滤"按钮时
					
					Microsoft.Web.UI.WebControls.ToolbarButton fltTBBtn =UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
					if( fltTBBtn == null)
						return ;
					
					fltTBBtn.Text="全部" ;
					fltTBBtn.ImageUrl="../../images/all.png";

					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].teststandard_main_choose_main");

				break ; 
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
		this.Toolbar1.ButtonClick +=new System.EventHandler(Toolbar1_ButtonClick);

		this.ID = "teststandard_main_choose_top";
		this.Load += new System.EventHandler(this.Page_Load);
	}
	#endregion
 		
	private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
	{
		// Buttons are identified by sender.ToString(), which yields "ToolbarButton - " followed by
		// the button id.
		if( sender.ToString()=="ToolbarButton - btnCancel"){	

			JSUtil.CloseWindow(this);
			return;
		}


		if( sender.ToString()=="ToolbarButton - btnOK")
		{		
			
			// Stores whatever ViewState holds, which is null when no row has been selected.
			Session["thingNumber"] =ViewState["Selection"];
			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
			JSUtil.CloseWindow(this);
		}


		if( sender.ToString()=="ToolbarButton - btnSearch")
		{
			Microsoft.Web.UI.WebControls.ToolbarButton srchTBBtn =UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
			if( srchTBBtn == null)
				return ;
			// The button label doubles as state. "搜索" opens the search dialog; any other label
			// means reset mode, which restores the label and asks the main frame for every row.
			if(srchTBBtn.Text =="搜索"){
				
				JSUtil.OpenDialog(this,"../Purchasetask/stock_choose_search_dialog.aspx",240,180,"teststandard_main_choose_top");

			}
			else
			{
				srchTBBtn.Text ="搜索";
				srchTBBtn.ImageUrl="../../images/search.png";
				Session.Add("Event","ShowAll");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].teststandard_main_choose_main");
			}
		}

			
		if( sender.ToString()=="ToolbarButton - btnFilter")
		{
			Microsoft.Web.UI.WebControls.ToolbarButton fltTBBtn =UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
			if( fltTBBtn == null)
				return ;
			// Works the same way as search: "筛选" opens the filter dialog, and any other label
			// resets the grid.
			if(fltTBBtn.Text =="筛选"){
			
				JSUtil.OpenDialog(this,"teststandard_main_choose_filter_dialog.aspx",380,310,"teststandard_main_choose_top");
								
			}
			else
			{
				fltTBBtn.Text ="筛选";
				fltTBBtn.ImageUrl="../../images/filter.png";
				Session.Add("Event","ShowAll");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].teststandard_main_choose_main");
			}

		}

	}

}

}
