/*
 * Serves the toolbar frame of the plant calendar screen and sends its button actions to the
 * plantdate_main page in the sibling frame "frame_main". Each load requires a logged-in user and
 * sets Add and Edit from the row selection kept in session. The first load also adjusts the
 * toolbar for menu 388 and may maximise the dialog. Output and Print work by putting an "Event"
 * key in session and submitting that frame; plantdate_main reads the key when it posts back.
 */
namespace brametra.BaseInfo.ManufactureInfo 
{
    using System;
    using System.IO;
    using System.Web;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using System.Configuration;
    using System.Data.SqlClient;


	/// <summary>
	///		plantdate 的摘要说明。
	/// </summary>
	public class plantdate_top:System.Web.UI.Page
	{
		protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected ZenberiaDataBase hexiedb =new ZenberiaDataBase();
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected brametra.CustomControl.DialogDblMaxMin DialogDblMaxMin1;

	

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				// Later lines call ToString on Session["uid"], so the page must not go on without
				// a user id.
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}

			if(!IsPostBack)
			{
				UIUtil.AdjustToolbar(Toolbar1,Session["uid"].ToString(),"388");
				//调整对话框的最大化、最小化状态
				if (Session["nMenuNO"]!=null) 
				{
					string sSizes;
					sSizes=DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString());
					
					if (sSizes!=null) 
					{
						string[] sSizesArray;
						sSizesArray=sSizes.Split(',');
						// Only a three-part value such as "800,600,max" (upper bound 2) maximises,
						// with left and top -1 and width and height 800 and 600. A part that isn't
						// a number is caught and ignored, so the control keeps its own value for
						// it.
						if (sSizesArray.GetUpperBound(0)==2&&sSizesArray[2].ToLower()=="max") 
						{
							DialogDblMaxMin1.IsDialogMax=true;
							DialogDblMaxMin1.DialogLeft=-1;
							DialogDblMaxMin1.DialogTop=-1;
							
							try {DialogDblMaxMin1.DialogWidth=int.Parse(sSizesArray[0]);} catch{};
							try{DialogDblMaxMin1.DialogHeight=int.Parse(sSizesArray[1]);} catch{};
						}
					
					}
				}

			}
			//调整工具条按钮

			if (Session["DataGridSelection"]==null)
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnAdd",true);
			}
			else
			{
				string sSelection;
				sSelection=Session["DataGridSelection"].ToString();
				string[] sValues;


				sValues=sSelection.Split(',');
				// One entry, e.g. "17" (upper bound 0), enables Edit. "17,18" (upper bound 1)
				// disables both Add and Edit. An empty string also splits into one element and
				// counts as one.
				if (sValues.GetUpperBound(0)==0)
				{
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnAdd",false);
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",true);
				}
				else if (sValues.GetUpperBound(0)>0)
				{
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnAdd",false);
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",false);
				}
			}
			// On the first load this runs after the selection checks, so Add ends up enabled
			// whatever the session selection says.
			if (!IsPostBack) {
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnAdd",true);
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

		#region 事件处理
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Each branch compares the sender's string form with "ToolbarButton - " followed by a
			// button ID. A button with no matching branch does nothing.
			if (sender.ToString()=="ToolbarButton - btnExit") 
			{
				JSUtil.CloseParent(this);
			}
			else if (sender.ToString()=="ToolbarButton - btnAdd")
			{
                JSUtil.OpenDialog(this,"plantdate_add_dialog.aspx",322,218,"parent.frames[\"frame_main\"].plantdate_main");				
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].plantdate_main");				 
			}
			else if (sender.ToString()=="ToolbarButton - btnEdit") 
			{
                JSUtil.OpenDialog(this,"plantdate_edit_dialog.aspx",320,205,"parent.frames[\"frame_main\"].plantdate_main");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].plantdate_main");
			}
			else if (sender.ToString()=="ToolbarButton - btnOutput") 
			{
				// plantdate_main's Page_Load runs the matching action on the postback that
				// SubmitForm causes, then clears the key.
				Session.Add("Event","Output");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].plantdate_main");


			}
			else if (sender.ToString()=="ToolbarButton - btnPrint") 
			{
				Session.Add("Event","Print");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].plantdate_main");
			}
			else if (sender.ToString()=="ToolbarButton - btnHelp") 
			{
				
				// Help is looked up in order: a static htm under the help folder, then a help
				// record found through DBUtil.IsHelpExists, and otherwise an alert showing the
				// text for 1400.
				if (File.Exists(Server.MapPath("\\brametra")+"\\help\\BaseInfo"+"\\ManufactureInfo\\plantdate.htm"))
				{					
					JSUtil.OpenIEWindowRight(this,"../../help/BaseInfo/ManufactureInfo/plantdate.htm",250)	;				
				}
				else 
				{
					if (DBUtil.IsHelpExists("BaseInfo/ManufactureInfo/plantdate.aspx")) 
					{
						JSUtil.OpenIEWindowRight(this,"../../CommonPage/help.aspx?FileName=BaseInfo/ManufactureInfo/plantdate.aspx",250);
				
					}
					else 
					{
						JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
					}
				}
			
				
			
			}
		}
		#endregion
	}
}
