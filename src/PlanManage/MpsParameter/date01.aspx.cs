/*
 * Toolbar for the date frames; each button is recognised by the text its sender's ToString
 * returns. Add and AddRow record their action in Session["EventArgs_date01"] and submit the form
 * date03 in the top-level frame frame03, passing the action on through that key. Add also enables
 * the Save, AddRow and CutRow buttons. Exit closes the window. Help uses the same fallback as the
 * MPS parameter toolbar: the file on disk, then the database-backed help page, then an alert.
 */
namespace brametra.PlanManage.MpsParameter
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
    using System.IO;

	/// <summary>
	/// date01 的摘要说明。
	/// </summary>
	public class date01 : System.Web.UI.Page
	{
        protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
        #region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit (e);
		}
		
		/// <summary>
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
            this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
            this.Load += new System.EventHandler(this.Page_Load);
        }
		#endregion
		private void Page_Load(object sender, System.EventArgs e)
		{
		}


		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString() == "ToolbarButton - btnExit") 
			{
				JSUtil.CloseWindow(this);
				return;
			}
			if(sender.ToString() == "ToolbarButton - btnAdd") 
			{

				// The session value must be stored before the submit, because the frame03 request
				// that follows is the next chance to read it.
				Session.Add("EventArgs_date01","Add");

				// Row editing becomes available only through Add; AddRow leaves the button states
				// as they are.
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnSave",true);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnAddRow",true);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnCutRow",true);
				
				JSUtil.SubmitForm(this,"top.frames['frame03'].date03");
				return;
			}
			if(sender.ToString() == "ToolbarButton - btnAddRow") 
			{
				Session.Add("EventArgs_date01","AddRow");
				
				// Repeats the same submit as Add, differing only in the stored action text.
				JSUtil.SubmitForm(this,"top.frames['frame03'].date03");
				return;
			}



			if(sender.ToString() == "ToolbarButton - btnHelp") 
			{
				string url=this.Request.ApplicationPath;
				string helpfile=this.Server.MapPath(url)+"\\help\\PlanManage\\MpsParameter\\date.htm";
				
				if(File.Exists(helpfile))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/help/PlanManage/MpsParameter/date.htm",250);
					return;
				}
				else 
				{
					if(DBUtil.IsHelpExists("PlanManage/MpsParameter/date.aspx"))
					{
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=PlanManage/MpsParameter/date.aspx",250);
						return;
					}
					else
					{
						ZenberiaDataBase exlib = new ZenberiaDataBase();
						JSUtil.Alert(this,exlib.Info(1400));
						return;
					}

				}
			}
		
		}






    }
}
