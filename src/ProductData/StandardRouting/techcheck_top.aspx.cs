/*
 * Serves as the toolbar frame of the routing check screen. Check, Output and Print store their
 * name in Session["Event"] and submit the middle frame, which adds the chosen process type and
 * submits the main frame. Setup opens the setup dialog aimed at the main frame, and Help opens a
 * help page. Each load may also size the dialog from the menu's stored setting.
 */
using System;
using System.IO;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.ProductData.StandardRouting
{
	/// <summary>
	/// techcheck_top 的摘要说明。
	/// </summary>
	public class  techcheck_top: System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected brametra.CustomControl.DialogDblMaxMin DialogDblMaxMin1;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
			if (Session["nMenuNO"] != null)
			{
				// The setting is read as comma-separated parts. Only exactly three parts with
				// "max" (any case) as the third maximise the dialog: "800,600,max" gives width 800
				// and height 600, while "800,600" changes nothing.
				string sDialogSize = DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString());
				if (sDialogSize != null)
				{
					string[] sParts = sDialogSize.Split(new char[] { ',' });
					if (sParts.GetUpperBound(0) == 2 && sParts[2].ToLower() == "max")
					{
						DialogDblMaxMin1.IsDialogMax = true;
						DialogDblMaxMin1.DialogLeft = -1;
						DialogDblMaxMin1.DialogTop = -1;
						// A part that does not parse as an integer is ignored, and the control
						// keeps its current value.
						try
						{
							DialogDblMaxMin1.DialogWidth = int.Parse(sParts[0]);
						}
						catch
						{
						}
						try
						{
							DialogDblMaxMin1.DialogHeight = int.Parse(sParts[1]);
						}
						catch
						{
						}
					}
				}
			}
			if (!IsPostBack)
			{
				Session["Event"] = null;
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
			if (sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
				return;
			}
			if (sender.ToString() == "ToolbarButton - btnCheck")
			{
				Session.Add("Event", "Check");
				JSUtil.SubmitForm(this, "parent.frames[\"frame_middle\"].techcheck_middle");
				return;
			}
			if (sender.ToString() == "ToolbarButton - btnSetup")
			{
				JSUtil.OpenDialog(this, "techcheck_setup_dialog.aspx", 380, 290, "parent.frames[\"frame_main\"].techcheck_main");
				return;
			}
			if (sender.ToString() == "ToolbarButton - btnOutput")
			{
				Session.Add("Event", "Output");
				JSUtil.SubmitForm(this, "parent.frames[\"frame_middle\"].techcheck_middle");
				return;
			}
			if (sender.ToString() == "ToolbarButton - btnPrint")
			{
				Session.Add("Event", "Print");
				JSUtil.SubmitForm(this, "parent.frames[\"frame_middle\"].techcheck_middle");
				return;
			}
			if (sender.ToString() == "ToolbarButton - btnHelp")
			{
				// A static help file under the application's help folder is preferred, then a help
				// entry from the database shown through Help.aspx, and otherwise an alert with a
				// stored message.
				if (File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\ProductData\\StandardRouting\\techcheck.htm"))
				{
					JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/help/ProductData/StandardRouting/techcheck.htm", 250);
					return;
				}
				if (DBUtil.IsHelpExists("ProductData/StandardRouting/techcheck.aspx"))
				{
					JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=ProductData/StandardRouting/techcheck.aspx", 250);
					return;
				}
				JSUtil.Alert(this, new ZenberiaDataBase().Info(1400));
			}
		}
	}
}
