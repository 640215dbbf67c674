/*
 * Toolbar frame above the document list, whose search button text doubles as a state flag. While
 * the text reads 搜索 (search), a click opens the search dialog. While it reads 全部 (all), a click
 * resets the text, sets session Event to "ShowAll" and asks JSUtil to submit the main frame's
 * form. On load, a pending "Search" event switches the button to 全部 and submits that form so the
 * search runs. Exit removes Event and closes the parent window.
 */
using System;

using System.Data.SqlClient ;
using System.Web ;
using System.Web.SessionState ;
using System.Web.UI.WebControls;
using Microsoft.Web.UI;
using System.Web.UI.HtmlControls;


namespace brametra.Production.Complete
{
	/// <summary>
	/// rolemateriel_chooseOrderer_top1 的摘要说明。
	/// </summary>


	public class rolemateriel_chooseOrderer_top1 : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["Event"]!=null) 
			{
				string strEvent = Session["Event"].ToString() ;
				switch (strEvent)
				{
					case "ShowAll":
						break ;
					case "Search":
						Microsoft.Web.UI.WebControls.ToolbarButton bndSearch = UIUtil.GetToolbarButtonByID(Toolbar1 , "btnSearch");
						// Leaves the page unchanged if the toolbar has no button with ID
						// btnSearch.
						if(bndSearch==null) return ;
						bndSearch.Text = "全部" ;
						bndSearch.ImageUrl = "../../images/all.png" ;

						//客户端触发右窗体执行
						JSUtil.SubmitForm(this,"parent.frames['frame_main'].rolemateriel_chooseOrderer_frame") ;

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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the text ToString gives the sender, so these literals must
			// track the button IDs.
			if (sender.ToString() == "ToolbarButton - btnExit")
				
			{
				Session.Remove("Event") ;

				//关闭主窗体
				JSUtil.CloseParent(this) ;
				return ;
			}
			if(sender.ToString()=="ToolbarButton - btnSearch")
			{
				Microsoft.Web.UI.WebControls.ToolbarButton bndSearch = UIUtil.GetToolbarButtonByID(Toolbar1 , "btnSearch");
				if(bndSearch==null) return ;
				if (bndSearch.Text =="搜索")
				{
					JSUtil.OpenDialog(this, "rolemateriel_searchdate_dialog.aspx",220,140, "parent.frames['frame_main'].rolemateriel_chooseOrderer_frame") ;
					return ;
                    
				}
				else
				{
					bndSearch.Text = "搜索" ;
					bndSearch.ImageUrl = "../../images/search.png"  ;

					//设置变量
					Session.Add("Event", "ShowAll") ;
					//客户端触发右窗体执行
					JSUtil.SubmitForm(this,"parent.frames['frame_main'].rolemateriel_chooseOrderer_frame") ;
                
				}
			}
		}



	}
}
