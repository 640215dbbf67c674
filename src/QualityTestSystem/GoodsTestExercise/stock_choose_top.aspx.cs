/*
 * Tracks a selection passed in the query string and coordinates the search and filter dialogs with
 * the main frame through the session. Page_Load keeps SelectionNumber, split on semicolons, in
 * ViewState and enables 确定 only while a selection exists. It then reacts to Event "Search" or
 * "Filter" left by a dialog: it relabels the matching button 全部 and submits the stock_choose_main
 * form in frame_main. Clicking that button while it reads 全部 sets Event "ShowAll" and resubmits.
 * btnOK copies the selection into Session["OddNumber"] before closing with returnValue
 * "SubmitForm".
 */
namespace brametra.QualityTestSystem.GoodsTestExercise
{
	using System;

	using System.Data.SqlClient;
	using System.Configuration;

	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls ;

	/// <summary>
	/// Summary description for stock_choose_top.
	/// </summary>
	public class stock_choose_top : System.Web.UI.Page
	{
		#region Define web controls and variables
		///<summary>
        ///Define variables.
        ///</summary>	
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;


		protected ZenberiaDataBase hexiedb=new ZenberiaDataBase();
		
		SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		#endregion


		private void Page_Load(object sender, System.EventArgs e)
		{
			//Check session whether exists.
			if(Session["uid"] == null || Session["uid"].ToString()=="") 
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
            
			//Get request information 
			
			if(Request.QueryString["SelectionNumber"] != null && Request.QueryString["SelectionNumber"].ToString() != "")
			{
                // For example, "A1;A2" becomes {"A1","A2"}. The literal "{*null*}" clears the
                // selection instead.
                ViewState["Selection"] = Request.QueryString["SelectionNumber"].ToString().Split(';');
				if(Request.QueryString["SelectionNumber"].ToString() == "{*null*}")
				{
					ViewState["Selection"] = null;
				}
                // Points the top frame's stock_choose_top form back at this page without a query
                // string, so later posts keep the selection only through ViewState.
                JSUtil.ExecuteBlock(this, "parent.frames[\"frame_top\"].stock_choose_top.action=\"stock_choose_top.aspx\"");

			}
			// This runs on every load, so the 确定 button follows the ViewState selection even on
			// postbacks that carry no SelectionNumber.
			if(ViewState["Selection"]==null)
				UIUtil.EnableToolbarButton(Toolbar1, "确定", false);
			else
				UIUtil.EnableToolbarButton(Toolbar1, "确定", true);

			if(Session["Event"] != null ) 
			{
				switch (Session["Event"].ToString()) 
				{
					case "Search" : //Search for items that match the search criteria.
						ToolbarButton tbb;
						tbb = UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
						
						// If the button is missing, the handler stops here and the main frame is
						// not resubmitted.
						if(tbb==null)
							return;
						tbb.Text="全部";
						tbb.ImageUrl="../../images/all.png";
						
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].stock_choose_main");
						break;
					case "Filter": //Find the record that follow the filter condition.
						tbb=UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
						if(tbb==null)
							return;
						tbb.Text="全部";
						tbb.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].stock_choose_main");
						break;
					default:
						break;
				}
			}
		}
		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		///<summary>
        ///Required method for Designer support - do not modify
        ///the contents of this method with the code editor.
        ///</summary>	
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
		
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e) 
		{
			if(sender.ToString()=="ToolbarButton - btnCancel")
			{//Cancel
				JSUtil.CloseWindow(this);
			}
			else if(sender.ToString()=="ToolbarButton - btnOK")
			{//Confirm 
				//Return the selection as OddNumber and close the window
				Session["OddNumber"]=ViewState["Selection"];
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
			}
			if(sender.ToString()=="ToolbarButton - btnSearch")
			{
                /* Searching criteria switching */
				ToolbarButton tbb;
				tbb=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
				if(tbb==null)
					return;
				// The button text holds the mode. 搜索 opens the search dialog at 240 by 180. Any
				// other text, such as the 全部 set after a search, relabels the button and resubmits
				// the main frame with Event "ShowAll".
				if(tbb.Text=="搜索")
				{
					JSUtil.OpenDialog(this,"../Purchasetask/stock_choose_search_dialog.aspx",240,180,"stock_choose_top");
				}
				else
				{
					tbb.Text="搜索";
					tbb.ImageUrl="../../images/search.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].stock_choose_main");
				}
			}
			if(sender.ToString()=="ToolbarButton - btnFilter")
			{/* Filter criteria for switching */
				ToolbarButton tbb;
				tbb=UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
				if(tbb==null)
					return;
				// The filter button uses the same toggle. 筛选 opens stock_choose_filter_dialog.aspx
				// at 380 by 310; any other text relabels the button and resubmits the main frame
				// with Event "ShowAll".
				if(tbb.Text=="筛选")
				{
					JSUtil.OpenDialog(this,"stock_choose_filter_dialog.aspx",380,310,"stock_choose_top");
					
				}
				else
				{
					tbb.Text="筛选";
					tbb.ImageUrl="../../images/filter.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].stock_choose_main");
				}
			}
		}
	}
}
