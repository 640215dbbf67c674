/*
 * Drives the corporation-info toolbar frame. It trims the toolbar for the signed-in user, sizes
 * the dialog from a per-menu setting, and turns button clicks into actions on the info_main frame.
 * Edit opens the edit dialog. Output puts "Output" into Session["Event"] and submits info_main, so
 * that its Page_Load runs the export.
 */
using System;
using Microsoft.Web.UI.WebControls;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;


namespace brametra.BaseInfo.CorporationInfo
{
	/// <summary>
	/// Summary description for info_top.
	/// </summary>
	public class info_top : System.Web.UI.Page
	{
        protected Microsoft.Web.UI.WebControls.Toolbar toolbar1;
        protected brametra.CustomControl.DialogDblMaxMin DialogDblMaxMin1;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			if ( Session["uid"] == null || Session["uid"].ToString() == "" )
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}

			if ( !Page.IsPostBack )
			{
                // The toolbar is adjusted with the user's id and the code "12" before the size
                // setting is read.
                UIUtil.AdjustToolbar( toolbar1, Session["uid"].ToString(), "12" );
                if (Session["nMenuNO"] != null)
                {
                    string s = DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString());
                    if (s != null)
                    {
                        // The setting is used only when it splits into exactly three
                        // comma-separated parts and the third is "max" in any letter case. For
                        // example, "800,600,MAX" gives width 800 and height 600, with left and top
                        // set to -1. A part that is not a whole number makes int.Parse throw; the
                        // exception is ignored and that dimension keeps whatever value the control
                        // already had.
                        string[] sArray = s.Split(',');
                        if (sArray.GetUpperBound(0) == 2)
                        {
                            if (sArray[2].ToLower() == "max")
                            {
                                DialogDblMaxMin1.IsDialogMax = true;
                                DialogDblMaxMin1.DialogLeft = -1;
                                DialogDblMaxMin1.DialogTop = -1;
                                try
                                {
                                    DialogDblMaxMin1.DialogWidth = int.Parse(sArray[0]);
                                }
                                catch
                                {
                                }
                                try
                                {
                                    DialogDblMaxMin1.DialogHeight = int.Parse(sArray[1]);
                                }
                                catch
                                {
                                }
                            }
                        }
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
			this.toolbar1.ButtonClick += new System.EventHandler(this.toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if( sender.ToString()=="ToolbarButton - btnEdit")
			{
				// The last argument names the info_main page inside the sibling frame_main. The
				// edit dialog's save later sets Session["Event"] to "Show" for that page.
				JSUtil.OpenDialog(this,"info_edit_dialog.aspx",600,480,"parent.frames[\"frame_main\"].info_main");
				return ;
			}
			else if( sender.ToString()=="ToolbarButton - btnOutput")                            
			{
				Session.Add("Event","Output");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].info_main");
				return ;
			}
			else if( sender.ToString()=="ToolbarButton - btnPrint")                            
			{
				// Only records the event; no frame is submitted here, so nothing acts on it in
				// this request.
				Session.Add("Event","Print");
				return ;
			}
			else if( sender.ToString()=="ToolbarButton - btnHelp")                             
			{
                // A static help file under the application's help folder comes first. Otherwise
                // the help page is used if DBUtil reports an entry, and the alert shows only when
                // neither exists.
                if (System.IO.File.Exists( Server.MapPath(Request.ApplicationPath) + @"\help\BaseInfo\CorporationInfo\info.htm" ))
				{
					JSUtil.OpenIEWindowRight(this,"../../help/BaseInfo/CorporationInfo/info.htm",250);
					return;
				}
				if (DBUtil.IsHelpExists("BaseInfo/CorporationInfo/info.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=BaseInfo/CorporationInfo/info.aspx",250);
					return;
				}
				JSUtil.Alert(this,"帮助不存在！");
				return ;
			}
			else if( sender.ToString()=="ToolbarButton - btnExit")                             
			{	
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this); 
				return;
			}
		}	
	}
}
