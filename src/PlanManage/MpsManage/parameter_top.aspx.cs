/*
 * Toolbar for the MPS parameter frames; the clicked button is recognised by the text its sender's
 * ToString returns. Exit closes the window. Save sets Session["Event"] to "Save" and submits the
 * right frame's form, so parameter_right performs the save on its own postback. Help opens a
 * static help page if the file exists on disk, otherwise a page served by CommonPage/Help.aspx
 * when DBUtil reports one, and otherwise an alert with a stored message.
 */
namespace brametra.PlanManage.MpsManage
{
	using System;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
    using System.IO;
	/// <summary>
	/// parameter_top 的摘要说明。
	/// </summary>
	public class parameter_top1 : System.Web.UI.Page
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

				
	
			if(sender.ToString() == "ToolbarButton - btnSave") 
			{
				// The flag must be set before the submit, because the right frame reads and
				// removes it while handling its own request.
				Session.Add("Event","Save");

				JSUtil.SubmitForm(this,"parent.frames[\"frame_right\"].parameter_right");
				
				return;
			}
			


			if(sender.ToString() == "ToolbarButton - btnHelp") 
			{
				string url=this.Request.ApplicationPath;
				// The file is checked through its physical path, while the browser is given the
				// virtual URL of the same file.
				string helpfile=this.Server.MapPath(url)+"\\help\\PlanManage\\MpsManage\\parameter.htm";
				
				if(File.Exists(helpfile))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/help/PlanManage/MpsManage/parameter.htm",250);
					return;
				}
				else 
				{
					if(DBUtil.IsHelpExists("PlanManage/MpsManage/parameter.aspx"))
					{
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=PlanManage/MpsManage/parameter.aspx",250);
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
