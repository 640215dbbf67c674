/*
 * Toolbar frame of a set of frames. It first requires a logged-in session. After a search or
 * filter has run, it turns the Search or Filter button into a reset toggle and resubmits the
 * frame_d grid page. A button click either opens the search or filter dialog, or, when the button
 * is in its reset state, restores its label, stores a "ShowAll" or "ShowFilterAll" event in
 * Session and resubmits frame_d. Session["Event"] is the channel shared by this page, the dialogs
 * and bomtech_d, which acts on the event and clears it.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Microsoft.Web.UI.WebControls;
using System.Security.Cryptography;

namespace brametra.ProductData.BillOfMaterials
{
   public class bomtech_a : System.Web.UI.Page
    {
     protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

     private void Page_Load(object sender, System.EventArgs e)
            {
             // 在此处放置用户代码以初始化页面
             if(Session["uid"]==null||Session["uid"].ToString()=="")
               {
                Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
                Response.End();
                return;
               }
             // A dialog leaves "Search" or "Filter" in Session["Event"] before this page reloads.
             // The button is relabelled "全部" with another image so that its next click resets
             // instead of reopening the dialog. The event stays in Session for bomtech_d to handle
             // and clear.
             if(Session["Event"]!=null)
              {
               ToolbarButton myToolbarButton;
               switch(Session["Event"].ToString())
                   {
                    case "Search":
                                 myToolbarButton=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
                                 myToolbarButton.Text="全部";
                                 myToolbarButton.ImageUrl="../../images/all.png";

                                 // Resubmitting frame_d makes bomtech_d run its Page_Load again,
                                 // and that is where the pending event is applied.
                                 JSUtil.SubmitForm(this,"parent.frames[\"frame_d\"].bomtech_d");

                                 break;
                    case "Filter":
                                 myToolbarButton=UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
                                 myToolbarButton.Text="全部";
                                 myToolbarButton.ImageUrl="../../images/all.png";

                                 JSUtil.SubmitForm(this,"parent.frames[\"frame_d\"].bomtech_d");

                                 break;
                   }
              }
            }

		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
               // Buttons are told apart by the sender's ToString text, "ToolbarButton - " followed
               // by the button ID.
               if(sender.ToString()=="ToolbarButton - btnExit")
				{
				 JSUtil.CloseWindow(this);
                 return;
				}
               if(sender.ToString()=="ToolbarButton - btnSearch")
				{

                 ToolbarButton myToolbarButton=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");

                 if(myToolbarButton==null)return;
                 // The label decides the mode. "搜索" means no search is active, so the dialog
                 // opens. Any other label, such as the "全部" set in Page_Load, means reset.
                 if(myToolbarButton.Text=="搜索")
                  {
                   JSUtil.OpenDialog(this,"search_dialog.aspx",240,100,"bomtech_a");           
                  }
                 else
                  {
                   myToolbarButton.Text="搜索";
                   myToolbarButton.ImageUrl="../../images/search.png";
                   // bomtech_d handles "ShowAll" by making every grid row visible again, without a
                   // new query.
                   Session.Add("Event","ShowAll");
                   JSUtil.SubmitForm(this,"parent.frames[\"frame_d\"].bomtech_d");        
                  }

                }

               if(sender.ToString()=="ToolbarButton - btnFilter")
				{
                 ToolbarButton myToolbarButton=UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
                 if(myToolbarButton==null)return;
                 if(myToolbarButton.Text=="筛选")
                  {
                                               JSUtil.OpenDialog(this,"bomtech_filter_dialog.aspx",375,288,"bomtech_a");
  
                  }
                 else
                  {
                    myToolbarButton.Text="筛选";
                    myToolbarButton.ImageUrl="../../images/filter.png";
                    // bomtech_d handles "ShowFilterAll" by requerying all rows for the current
                    // material number, which replaces the filtered result.
                    Session.Add("Event","ShowFilterAll");
                    JSUtil.SubmitForm(this,"parent.frames[\"frame_d\"].bomtech_d");        
                  }
				}

		}
   }

}
