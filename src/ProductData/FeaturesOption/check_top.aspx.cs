/*
 * Top toolbar frame of the check page, which drives the check_middle form in the main frame
 * through session keys and form submission. TextBox1 and TextBox2 hold a pair of IDs and start as
 * "ALL". Double-clicking either box sets a hidden TransTB field. On the next request that field
 * opens check_search_dialog, and CheckFlag records which box receives the returned CheckID.
 * Toolbar clicks store an Event name, plus Tb1_ID and Tb2_ID for Check, then submit check_middle.
 * The Search and Filter buttons keep their active state in their own captions.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;
using System.Data.SqlClient;
using Microsoft.Web.UI.WebControls;
 
using DataTransformService;
using brametra.CustomControl;
namespace brametra.ProductData.FeaturesOption
{
	/// <summary>
	/// check 的摘要说明。
	/// </summary>
	public class check_top : System.Web.UI.Page
	{
        protected  Label Label1;
        protected  Label Label2;
        protected  TextBox TextBox1;
        protected  TextBox TextBox2;
        protected  Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
        protected DialogDblMaxMin DialogDblMaxMin1;
		protected static int flag = 0;
        private void Page_Load(object sender, System.EventArgs e)
		{
			// Deltxts is a one-shot flag: both boxes are cleared and the key is removed, so the
			// clear happens only once.
			if (Session["Deltxts"]!=null)
			{
				TextBox1.Text = "";
				TextBox2.Text = "";
				Session.Remove("Deltxts");
			}

            if (Session["uid"] == null || Session["uid"].ToString() == "")
            {
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
            }
			if(! IsPostBack)
			{
				// Setup runs only on the first request. Output and Print stay disabled until
				// Check, Filter or Search is clicked.
				UIUtil.AdjustToolbar(Toolbar1,Session["uid"].ToString(),"354");
				Session["DataGridSelection"] = null;
				
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnOutput",false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnPrint", false);

				if(Session["nMenuNO"]!=null){
					// The dialog size must have exactly three comma-separated parts with "max"
					// (any case) as the third, e.g. "800,600,max". In that case the dialog is
					// maximised at left and top -1 with width 800 and height 600. A part that
					// fails to parse leaves that dimension unchanged.
					string ssOk=DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString());
					if(ssOk!=null){
						string [] ss1;
						ss1=ssOk.Split(',');
						if(ss1.GetUpperBound(0)==2){
							if(ss1[2].ToLower()=="max"){
								DialogDblMaxMin1.IsDialogMax=true;
								DialogDblMaxMin1.DialogLeft=-1;
								DialogDblMaxMin1.DialogTop=-1;
								try{
									DialogDblMaxMin1.DialogWidth=int.Parse(ss1[0]);
								}catch{
								}
								try{
									DialogDblMaxMin1.DialogHeight=int.Parse(ss1[1]);
								}catch{
								}
							}
						}
					}
				}

				// The boxes wire client-side script handlers for double-click and focus, and both
				// start as "ALL".
				TextBox1.Attributes.Add("Ondblclick","TB_Click1();");
				TextBox2.Attributes.Add("Ondblclick","TB_Click2();");
				TextBox1.Text="ALL";
				TextBox2.Text="ALL";
				TextBox1.Attributes.Add("onfocus","txt1_onfocus(this);");
				TextBox2.Attributes.Add("onfocus","txt2_onfocus(this);");
 			}

			// A value of "true" means the first box was double-clicked. The hidden field is set
			// back to "false" on the client so later postbacks do not reopen the dialog. CheckFlag
			// 1 tells a later request to fill TextBox1.
			if(Request["TransTB1"]=="true")
			{
				Session["CheckFlag"] = 1;
				JSUtil.ExecuteStartup(this,"document.all.TransTB1.value=\"false\"");
				JSUtil.OpenDialog(this,"check_search_dialog.aspx",450,350,"check_top");
			}
			if(Request["TransTB2"]=="true")
			{
				Session["CheckFlag"] = 2;
				JSUtil.ExecuteStartup(this,"document.all.TransTB2.value=\"false\"");
				JSUtil.OpenDialog(this,"check_search_dialog.aspx",450,350,"check_top");
			}
			// The CheckID goes into TextBox1 only when CheckFlag is the boxed int 1; any other
			// flag, including none, fills TextBox2. Both keys are then removed so the value is
			// applied once.
			if(Session["CheckID"]!=null)
			{
				if(object.Equals(Session["CheckFlag"], 1))
					TextBox1.Text = Session["CheckID"].ToString().Trim();
				else
					TextBox2.Text = Session["CheckID"].ToString().Trim();
				Session.Remove("CheckID");
				Session.Remove("CheckFlag");
			}

			// The form action is reset to plain check_top.aspx, so later posts drop the query
			// string and do not copy the Event again.
			if(Request.QueryString["Event"]!=null){
				Session.Add("Event",Request.QueryString["Event"]);
				JSUtil.ExecuteBlock(this, "check_top.action=\"check_top.aspx\"");
			}

			// Search and Filter switch their button to "全部", so the next click restores the full
			// list, and then check_middle is submitted to apply the event.
			if(Session["Event"]!=null){

				switch(Session["Event"].ToString()){
					case "Search":
						ToolbarButton tb1=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
						if(tb1==null)  return;
						tb1.Text="全部";
						tb1.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].check_middle");
						break;
					case "Filter":
						ToolbarButton tb2=UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
						tb2.Text="全部";
						tb2.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].check_middle");
						break;
				}
			}
		}

		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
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
			this.TextBox2.PreRender += new System.EventHandler(this.TextBox2_PreRender);
			this.TextBox1.PreRender += new System.EventHandler(this.TextBox1_PreRender);
			this.Load += new System.EventHandler(this.Page_Load);

		}

		#region  txt1双击事件,对话框传值
		private void TextBox1_PreRender(object sender, System.EventArgs e)
		{
			// The incoming TransTB1 value is re-emitted as a hidden field on every render, so the
			// client script always has a field to set.
			RegisterHiddenField("TransTB1",Request["TransTB1"]);
		}
		#endregion

		#region txt2双击事件,对话框传值
		private void TextBox2_PreRender(object sender, System.EventArgs e)
		{
			RegisterHiddenField("TransTB2",Request["TransTB2"]);
		}
		#endregion

		/// <summary>
		/// The sender's string form includes the button ID. Each branch returns after handling, so
		/// at most one branch runs per click.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{

			if(sender.ToString()=="ToolbarButton - btnExit"){
			   JSUtil.CloseWindow(this);
			   return;
			}
			if(sender.ToString()=="ToolbarButton - btnCheck")
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnOutput",true);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnPrint",true);

				Session.Remove("Tb1_ID");
				Session.Remove("Tb2_ID");

				// If either box still reads "ALL", both are blanked. For example, "ALL" and "C010"
				// gives two empty IDs, so both session keys stay null.
				if(TextBox1.Text=="ALL"){
				  TextBox1.Text="";
				  TextBox2.Text="";
				}
				if(TextBox2.Text=="ALL"){
				  TextBox1.Text="";
				  TextBox2.Text="";
				}

				// A blank box leaves its session key null; otherwise the trimmed text is stored.
				// The Event "Check" is set last, just before check_middle is submitted.
				if(TextBox1.Text.ToString().Trim()==""){
					Session["Tb1_ID"]=null; 
				}else{
					Session.Add("Tb1_ID", TextBox1.Text.ToString().Trim());
				}
				if(TextBox2.Text.ToString().Trim()==""){
					Session["Tb2_ID"]=null; 
				}else{
					Session.Add("Tb2_ID",TextBox2.Text.ToString().Trim());
				}
				Session.Add("Event", "Check");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].check_middle");
				return;
			}
            if(sender.ToString() == "ToolbarButton - btnFilter"){
                ToolbarButton tb = UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
                UIUtil.EnableToolbarButtonByID(Toolbar1, "btnOutput", true);
                UIUtil.EnableToolbarButtonByID(Toolbar1, "btnPrint", true);
                if(tb==null) return;
                // "筛选" means no filter is active, so the filter dialog opens. Otherwise the
                // caption is reset and ShowAll is sent to check_middle.
                if (tb.Text == "筛选") 
                {
                    JSUtil.OpenDialog(this, "check_filter_dialog.aspx", 390, 300, "check_top");
                }
                else 
                {
                    tb.Text = "筛选";
                    tb.ImageUrl = "../../images/filter.png";
                    Session.Add("Event", "ShowAll");
                    JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].check_middle");
                }
            
                return;
            }
         		if(sender.ToString()=="ToolbarButton - btnSearch"){
				ToolbarButton tb=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnOutput",true);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnPrint",true);
				if(tb==null)  return;
				if(tb.Text=="搜索"){
				   JSUtil.OpenDialog(this,"search_dialog.aspx",180,120,"check_top");
				}else{
				   tb.Text="搜索";
				   tb.ImageUrl="../../images/search.png";
				   Session.Add("Event","ShowAll");
				   JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].check_middle");
				}
			    return;
			}
			if(sender.ToString()=="ToolbarButton - btnOutput"){
				Session.Add("Event", "Output");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].check_middle");
				return;
			}
			// After Print is submitted, both toggle buttons return to "筛选" and "搜索", so the next
			// click on either one opens its dialog.
			if(sender.ToString()=="ToolbarButton - btnPrint"){
				Session.Add("Event", "Print");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].check_middle");

				ToolbarButton tb1=UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
				if(tb1!=null){
				tb1.Text="筛选";
				tb1.ImageUrl="../../images/filter.png";
				}

				ToolbarButton tb2=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
				if(tb2!=null){
				tb2.Text="搜索";
				tb2.ImageUrl="../../images/search.png";
				}
				return;
			}

			// Help looks for a static page on disk first, then for a help entry known to DBUtil,
			// and otherwise shows an alert with a stored message.
			if (sender.ToString() == "ToolbarButton - btnHelp") 
			{
				if (System.IO.File.Exists( (Server.MapPath(@"\brametra") + @"\help\ProductData\FeaturesOption\check.htm") ))
					JSUtil.OpenIEWindowRight( this , Request.ApplicationPath + "/help/ProductData/FeaturesOption/check.htm" , 250 );
				else if (DBUtil.IsHelpExists("ProductData/FeaturesOption/check.aspx"))
					JSUtil.OpenIEWindowRight( this , Request.ApplicationPath + "/CommonPage/help.aspx?FileName=ProductData/FeaturesOption/check.aspx" , 250 );
				else
					JSUtil.Alert( this , new ZenberiaDataBase().Info(1400) );
			}
		}
	}
}
