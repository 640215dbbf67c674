/*
 * Runs the query toolbar frame for bus lines: a city dropdown, a query mode switch between station
 * pair and line number, and toolbar buttons that drive the main frame. City changes and filter
 * resets reload the main frame with SelectedCityName. A query stores Session["Event"] = Query and
 * a criteria array in Session["strMatter"], then submits the main frame's form, whose Page_Load
 * reads and clears both. The filter button hands column lists to a shared dialog; a later request
 * carrying Session["Event"] = Filter turns the button into 全部 and submits the main frame with
 * cityselected set to the chosen city.
 */
namespace brametra.Office.publicInfo
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using brametra.CustomControl;
	using Microsoft.Web.UI.WebControls;
	/// <summary>
	/// buslinequery_top 的摘要说明。
	/// </summary>
	public class buslinequery_top : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.RadioButtonList rblQueryRange;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox txtStartStation;
		protected System.Web.UI.WebControls.TextBox txtEndStation;
		protected System.Web.UI.WebControls.TextBox txtBusLine;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected Microsoft.Web.UI.WebControls.ToolbarDropDownList btnCityName;
		protected System.Web.UI.WebControls.Label LStartStation;
		protected System.Web.UI.WebControls.Label LEndStation;
		protected System.Web.UI.WebControls.Label LBusLine;
		//从 toolbar 得到写在 session 里的查询参数
		private void WillPostValues()
		{
			string[] strMatter = new string[4];//这个数组保存的查询条件
			// Item 0 of rblQueryRange means station mode, which needs both station boxes; any
			// other choice uses the line number box.
			if (rblQueryRange.Items[0].Selected)
			{
				strMatter[0] = "accordingtostation";
				if(txtStartStation.Text.Trim() == "")
				{
					JSUtil.Alert(this, "起始站不能为空，请输入！");
					return;			
				}
				 strMatter[2] = this.txtStartStation.Text.Trim();
				if(txtEndStation.Text.Trim() == "")
				{
					JSUtil.Alert(this, "终点站不能为空，请输入！");
					return;			
				}
				strMatter[3] = this.txtEndStation.Text.Trim();
			}
			else
			{
				strMatter[0] = "accordingtoline";
				if(this.txtBusLine.Text.Trim()=="")
				{
					JSUtil.Alert(this, "公交线路不能为空，请输入！");
					return;				
				}
				strMatter[2] = this.txtBusLine.Text.Trim();
			}
			// Every item is checked, so the last selected item wins; with none selected,
			// strMatter[1] stays null.
			for(int i=0;i<this.btnCityName.Items.Count;i++)
			{
				if(this.btnCityName.Items[i].Selected)
				{
					strMatter[1] = this.btnCityName.Items[i].Text.Trim();
				}
			}
			Session["strMatter"] = strMatter;
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"]==null || Session["uid"].ToString()==""	){
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
			// The handler is attached on every request here because InitializeComponent does not
			// wire it. Load runs before change events are raised, so it is in place in time.
			this.btnCityName.SelectedIndexChanged +=new EventHandler(this.btnCityName_SelectedIndexChanged);
			if (!Page.IsPostBack) 
			{
				//设置为按站点查询方式
				this.LStartStation.Visible=true;
				this.txtStartStation.Visible=true;
				this.LEndStation.Visible=true;
				this.txtEndStation.Visible=true;
				this.LBusLine.Visible=false;
				this.txtBusLine.Visible=false;
				// The dropdown is filled from the distinct 城市 values on first load only, and the
				// main frame is pointed at the first city, URL-encoded, so both frames start on
				// the same city.
				DBZenberia dbZenberia = new DBZenberia();
				dbZenberia.ExecuteSelectCommand("SELECT  DISTINCT 城市 FROM 协同办公_公交线路","协同办公_公交线路");
				System.Data.DataTable DT = dbZenberia.theDataSet.Tables["协同办公_公交线路"];

				if ( DT.Rows.Count > 0 ) {
					JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main\"].location=\"buslinequery_main.aspx?SelectedCityName=" + Server.UrlEncode(DT.Rows[0]["城市"].ToString())+ "\""); 
				}
				for ( int i = 0 ; i < DT.Rows.Count ; i++ ) {
					System.Web.UI.WebControls.ListItem ddi=new System.Web.UI.WebControls.ListItem(DT.Rows[i]["城市"].ToString(),DT.Rows[i]["城市"].ToString());
					this.btnCityName.Items.Add(ddi);
				}
			}
			// Session["Event"] is left for the main frame to clear; this request only updates the
			// button and resubmits the main frame's form.
			if(Session["Event"]!= null)
			{
				switch(Session["Event"].ToString()){

					case "Filter":
						ToolbarButton btn = UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
						if (btn==null)  return;
						btn.Text = "全部";
						btn.ImageUrl = "../../images/all.png";
						for(int i=0;i<this.btnCityName.Items.Count;i++)
						{
							if(this.btnCityName.Items[i].Selected)
							{
								// The form action carries cityselected, which buslinequery_main
								// passes to ShowFilterResult as the city condition.
								JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main\"].buslinequery_main.action=\"buslinequery_main.aspx?cityselected=" + btnCityName.Items[i].Text.Trim() + "\";"+"\n parent.frames[\"frame_main\"].buslinequery_main.submit()");
							}
						}
						break;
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
			this.rblQueryRange.SelectedIndexChanged += new System.EventHandler(this.rblQueryRange_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);


		}
		#endregion
		
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are matched by comparing sender.ToString() with ToolbarButton - <id>
			// strings, and each branch returns, so at most one runs.
			if (sender.ToString() == "ToolbarButton - btnUpdate")
			{
				
				JSUtil.OpenIEWindowCenter(this, "buslineUpdate.htm", 380, 180);
				return;
				
			}
			if (sender.ToString() == "ToolbarButton - btnExit") 
			{
				JSUtil.CloseWindow(this);
				return;
			}
			// Session["Event"] must be set before the form is submitted, since the main frame's
			// Page_Load decides what to run from it. WillPostValues stores the criteria in
			// between.
			if (sender.ToString() == "ToolbarButton - btnQuery") 
			{
				Session.Add("Event", "Query");
				WillPostValues();	
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].buslinequery_main");
				return;
			}
			if (sender.ToString() ==  "ToolbarButton - btnFilter"){			
				ToolbarButton toolBarButton = UIUtil.GetToolbarButtonByID(this.Toolbar1, "btnFilter");
				if (toolBarButton==null) return;
				// strContext gives the filter dialog the display names, the real column names in
				// the same order, and the table; theMemo holds 途经站点.
				if (toolBarButton.Text == "筛选"){
					string[] strs=new string[3];
					strs[0] = "线路,首班车时间,末班车时间,途经站点,车型";
					strs[1] = "公交线路编号,首班车时间,末班车时间,线路途经站点,车型";
					strs[2] = "协同办公_公交线路 ";
					Session["strContext"] = strs;
					Session["theMemo"] = "途经站点";
					JSUtil.OpenDialog(this, "../../CommonUtility/xuUtility/filter.htm", 380, 310, "buslinequery_top");
				}else{
					toolBarButton.Text = "筛选";
					toolBarButton.ImageUrl = "../../images/filter.png";
					// Clicking 全部 restores the 筛选 label and reloads the main frame for the
					// selected city, without the filter.
					for (int i = 0; i < btnCityName.Items.Count; i++) {
						if (btnCityName.Items[i].Selected  ) {
							JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main\"].location=\"buslinequery_main.aspx?SelectedCityName=" + btnCityName.Items[i].Text.Trim() +"\"");
						}
					}
				}
				return;
			}
			if (sender.ToString() == "ToolbarButton - btnHelp")
			{
				if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\Office\\publicInfo\\buslinequery.htm"))
				{
					JSUtil.OpenIEWindowRight(this, "../../help/Office/publicInfo/buslinequery.htm", 250);
				}
				else
				{
					if (DBUtil.IsHelpExists("Office/publicInfo/buslinequery.aspx"))
					{
						JSUtil.OpenIEWindowRight(this, "../../CommonPage/help.aspx?FileName=Office/publicInfo/buslinequery.aspx", 250);
					}
					else
					{
						JSUtil.Alert(this, (new ZenberiaDataBase()).Info(1400));
					}
				}
				return;
			}

			
		}

		/// <summary>
		/// Reloads the main frame with the newly selected city, URL-encoded, so the first-load path
		/// of buslinequery_main shows that city's lines.
		/// </summary>
		private void btnCityName_SelectedIndexChanged(object sender, System.EventArgs e) {
			for ( int i = 0 ; i < btnCityName.Items.Count ; i++ ) {
				if ( btnCityName.Items[i].Selected ) {
					JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main\"].location=\"buslinequery_main.aspx?SelectedCityName=" + Server.UrlEncode(btnCityName.Items[i].Text.Trim())+ "\"");
				}
			}
		
		}

		//设置查询方式
		private void rblQueryRange_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Visibility is set on the server, so only the boxes for the chosen mode are rendered,
			// and they stay that way across later postbacks until the mode changes.
			if (this.rblQueryRange.Items[0].Selected)
			{
				this.LStartStation.Visible=true;
				this.txtStartStation.Visible=true;
				this.LEndStation.Visible=true;
				this.txtEndStation.Visible=true;
				this.LBusLine.Visible=false;
				this.txtBusLine.Visible=false;
			}
			else
			{
				LBusLine.Visible = true;
				this.txtBusLine.Visible=true;
				this.LStartStation.Visible=false;
				this.txtStartStation.Visible=false;
				this.LEndStation.Visible=false;
				this.txtEndStation.Visible=false;
			}
		}
	}
}
