/*
 * Top toolbar frame of a difference-cost page. It turns toolbar clicks, plus a start/end range
 * from two text boxes, into the session values "Event" and "differencecostID". It then submits the
 * form in the sibling frame_main frame, which reads those values. Search and filter first open a
 * dialog, which reloads this frame with an Event query string; Page_Load copies that into the
 * session and acts on it. Each toggle button keeps its mode in its caption: its own caption means
 * no restriction is applied, and "全部" means one is active and the next click clears it.
 */
namespace brametra.ProductData.StandardCost {
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;
	using System.Data.SqlClient;

	public class differencecost_top : System.Web.UI.Page {
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtEnd;
		protected System.Web.UI.WebControls.TextBox txtStart;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected brametra.CustomControl.DialogDblMaxMin DialogDblMaxMin1;

		private void Page_Load(object sender, System.EventArgs e) {
			// 在此处放置用户代码以初始化页面

			if(Request.QueryString["Event"] != null) {
				// The Event query string arrives when a dialog reloads this frame. Storing it in
				// the session lets the switch below and the main frame see it.
				Session.Add("Event",Request.QueryString["Event"]);

				// Pointing the form action at the bare page means later postbacks no longer carry
				// the Event query string.
				JSUtil.ExecuteBlock(this,"differencecost_top.action=\"differencecost_top.aspx\"");

			}

			if(!IsPostBack)
			{
				// Runs only on the first request and needs Session["uid"] to be set.
				UIUtil.AdjustToolbar(Toolbar1, Session["uid"].ToString(), "378");

				// 调整打开窗口尺寸
				if(Session["nMenuNO"] != null)
				{
					// The menu's dialog size is a comma list. Only a three-part value whose third
					// part is "max" (any case) changes the dialog: "800,600,max" gives width 800
					// and height 600, maximized, with left and top at -1.
					string str = DBUtil.GetMenuDialogSize( Session["nMenuNO"].ToString() );
					if( str != null )
					{
						char[] cSplit = ",".ToCharArray();
						string[] strArr = str.Split( cSplit );

						if( strArr.GetUpperBound(0) == 2 && strArr[2].ToLower().Equals("max") )
						{
							DialogDblMaxMin1.IsDialogMax=true;
							DialogDblMaxMin1.DialogLeft = -1;
							DialogDblMaxMin1.DialogTop = -1;

							// A part that does not parse as an integer is ignored and leaves that
							// dimension unchanged; the height below works the same way.
							try{DialogDblMaxMin1.DialogWidth = int.Parse(strArr[0]);}
							catch{}

							try{DialogDblMaxMin1.DialogHeight = int.Parse(strArr[1]);}
							catch{}

						}
					}
				}
			}
			// Checked on every request, postbacks included. A "Search" or "Filter" event still in
			// the session switches that button to the "全部" caption and resubmits the main frame.
			if(Session["Event"] != null)
			{
				switch(Session["Event"].ToString())
				{

					case "Search":
						// ReturnItem falls back to the first toolbar item when the ID is not
						// found, so these casts assume the IDs exist and are ToolbarLabel items.
						ToolbarButton btnSearch = ReturnItem("btnSearch", Toolbar1);
						((ToolbarLabel)btnSearch).Text = "全部";
						((ToolbarLabel)btnSearch).ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].differencecost_main");
						break;

					case "Filter":
						ToolbarButton btnFilter = ReturnItem("btnFilter", Toolbar1);
						((ToolbarLabel)btnFilter).Text = "全部";
						((ToolbarLabel)btnFilter).ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].differencecost_main");
						break;

					default:
						break;
				}
			}
		}


		#region Web Form Designer generated code
		protected override void OnInit(EventArgs e) {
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
		private void InitializeComponent() {
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);         
		}
		#endregion
    
		/// <summary>
		/// Builds a range on A.物料编号 from the two boxes and doubles single quotes in the values. It
		/// returns both bounds joined by "and", a single bound, or null when both boxes are empty.
		/// For example, start "100" and end "200" gives A.物料编号 &gt;= '100' and A.物料编号 &lt;= '200'.
		/// </summary>
		protected string Condition()
		{
			string ConStart = null;
			string ConEnd = null;

			if((txtStart.Text != null) && (txtStart.Text != ""))
				ConStart = "A.物料编号" + " >= '" + txtStart.Text.Replace("'", "''") + "'";

			if((txtEnd.Text != null) && (txtEnd.Text != ""))
				ConEnd = "A.物料编号" + " <= '" + txtEnd.Text.Replace("'", "''") + "'";

			if((ConStart != null) &&(ConEnd != null))
				return (ConStart +" and "+ ConEnd);
			else if((ConStart != null) &&(ConEnd == null))
				return ConStart;
			else if((ConStart == null) && (ConEnd != null))
				return ConEnd;
			else
				return null;
		}

		/// <summary>
		/// Searches bar.Items by control ID and returns the item at the matching index of Toolbar1,
		/// the only toolbar passed in here. With no match it returns item 0, never null.
		/// </summary>
		protected ToolbarButton ReturnItem ( string st , Toolbar bar)
		{
			for( int i = 0 ; i < bar.Items.Count ; i ++ )
			{
				if ( bar.Items[i].ID == st )
					return (ToolbarButton)Toolbar1.Items[i] ;
			}
			return (ToolbarButton)Toolbar1.Items[0] ;
		}


		/// <summary>
		/// Buttons are told apart by the sender's ToString text, "ToolbarButton - &lt;id&gt;".
		/// Every branch except setup ends with a return.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e) {
			// 在此处放置处理事件的代码。
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
				return;
			}

			ToolbarButton btnLabel;

			if(sender.ToString() == "ToolbarButton - btnSearch")
			{
				btnLabel = ReturnItem("btnSearch", Toolbar1);

				// With the search caption, store the current range and open the search dialog,
				// which reloads this frame when it returns. Otherwise a search is active, so
				// restore the caption and icon, store "ShowAll" with the range and refresh the
				// main frame.
				if(((ToolbarLabel)btnLabel).Text == "搜索")
				{	
					Session.Add("differencecostID",Condition());
					JSUtil.OpenDialog(this,"differencecost_search_dialog.aspx",260,180,"differencecost_top");
				}
				else
				{
					((ToolbarLabel)btnLabel).Text = "搜索";
					((ToolbarLabel)btnLabel).ImageUrl = "../../images/search.png";
					Session.Add("Event","ShowAll");
					Session.Add("differencecostID",Condition());
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].differencecost_main");
				}
				return;
			}

			if(sender.ToString() == "ToolbarButton - btnFilter")
			{
				btnLabel = ReturnItem("btnFilter", Toolbar1);

				if(((ToolbarLabel)btnLabel).Text == "筛选")
				{
					Session.Add("differencecostID",Condition());
					JSUtil.OpenDialog(this,"differencecost_filter_dialog.aspx",380,310,"differencecost_top");
				}
				else
				{
					((ToolbarLabel)btnLabel).Text = "筛选";
					((ToolbarLabel)btnLabel).ImageUrl = "../../images/filter.png";
					Session.Add("Event","ShowAll");
					Session.Add("differencecostID",Condition());
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].differencecost_main");
				}
				return;
			}

			if(sender.ToString() == "ToolbarButton - btnFind")
			{
				btnLabel = ReturnItem("btnFind", Toolbar1);
				// The first click stores "FindAll" with the range and shows "全部". The second click
				// empties both boxes, so Condition() returns null and "ShowAll" is stored with no
				// range.
				if(((ToolbarLabel)btnLabel).Text == "查询")
				{	
					Session.Add("Event","FindAll");
					Session.Add("differencecostID",Condition());
					btnLabel = ReturnItem("btnFind", Toolbar1);
					((ToolbarLabel)btnLabel).Text = "全部";
					((ToolbarLabel)btnLabel).ImageUrl = "../../images/all.png";
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].differencecost_main");
				}
				else
				{
					((ToolbarLabel)btnLabel).Text = "查询";
					((ToolbarLabel)btnLabel).ImageUrl = "../../images/query.png";
					txtStart.Text = null;
					txtEnd.Text = null;

					Session.Add("Event","ShowAll");
					Session.Add("differencecostID",Condition());
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].differencecost_main");
				}
				return;
			}

			if(sender.ToString() == "ToolbarButton - btnSetup")
			{
				// The setup dialog returns to the main frame, not to this one.
				JSUtil.OpenDialog(this,"differencecost_setup_dialog.aspx",380,310,
					"parent.frames[\"frame_main\"].differencecost_main");
			}

			// Output and print store no range; they only set the event that the main frame acts
			// on.
			if(sender.ToString()=="ToolbarButton - btnOutput")
			{
				Session.Add("Event","Output");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].differencecost_main");
				return;
			}

			if(sender.ToString()=="ToolbarButton - btnPrint")
			{
				Session.Add("Event","Print");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].differencecost_main");
				return;
			}

			if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				// A static help page under the application's help folder is used first. Failing
				// that, a help entry known to the database is shown through CommonPage/help.aspx;
				// otherwise an alert is shown.
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+@"\help\ProductData\StandardCost\differencecost.htm"))
					JSUtil.OpenIEWindowRight(this,"../../help/ProductData/StandardCost/differencecost.htm",400);
				else if(DBUtil.IsHelpExists("ProductData/StandardCost/differencecost.aspx"))
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/help.aspx?FileName=ProductData/StandardCost/differencecost.aspx",250);
				else
					JSUtil.Alert(this,"帮助不存在！");
			}
		}
	}
}
