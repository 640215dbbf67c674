/*
 * Serves the toolbar frame of a multi-frame page set, answering each toolbar click by emitting
 * client script that acts on sibling frames through parent.frames. Page_Load attaches hover
 * handlers, and Toolbar1_ButtonClick branches on the clicked button's string form. Edit and Save
 * put an action name into Session["Event"]. They then emit script that checks fields in the main
 * frame and, when the checks pass, posts that frame's form to directcomein_main1.aspx; a failed
 * check submits the hidden frame instead. Give-up clears the action and sets a flag in session
 * before posting the main frame.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.IO;

namespace brametra.Purchase.Money
{
	public class directcomein_top : System.Web.UI.Page
	{
		#region 控件
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
	
		#endregion
	
		#region LJ_Code
		private void Page_Load(object sender, System.EventArgs e)
		{
			///鼠标滑过时会有动感效果
			Toolbar1.Attributes.Add("OnMouseMove","myMouse1()");
			Toolbar1.Attributes.Add("OnMouseEnter","myMouse1()");
			Toolbar1.Attributes.Add("OnMouseDown","myMouse1()");
			Toolbar1.Attributes.Add("OnMouseOut","myMouse2()");

		}
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			
			// Buttons are told apart by the string the sender returns, which embeds the button ID.
			// Renaming a button in markup stops its branch from matching, and an unmatched click
			// does nothing.
			if(sender.ToString()=="ToolbarButton - btnExit") 
			{
				JSUtil.CloseParent(this);
				return;
			}


			//查询
			if(sender.ToString()=="ToolbarButton - btnQuery") 
			{
				//打开查询窗口
				JSUtil.OpenDialog(this,"../Order/directcomein_query.aspx",340,240,"parent.frames[\"frame_left\"].directcomein_left");
				return;
			}

			//修改
			if(sender.ToString()=="ToolbarButton - btnEdit") 
			{
				// The action name is stored before the script runs, so it is already in session
				// when the main frame's form posts.
				Session.Add("Event","Edit");

				// The script checks in order: an enabled txtPayment means editing is already under
				// way, an empty txtCheck_AcceptNum means nothing is selected, and a myState of
				// "CP" in the left frame blocks editing. Only when all three checks pass is the
				// main form posted.
				string s1="<script language=javascript>";
					s1+="if(parent.frames[\"frame_main1\"].directcomein_main1.document.all.txtPayment.disabled==false)\n";
					s1+="{  alert('已经在修改状态！');parent.frames[\"frame_hidden\"].directcomein_hidden.submit();}\n";
					s1+="else \n";
					s1+="if(parent.frames[\"frame_main1\"].directcomein_main1.document.all.txtCheck_AcceptNum.value==\"\")\n ";
					s1+="{  alert('请选择一验收单进行修改！');parent.frames[\"frame_hidden\"].directcomein_hidden.submit();}\n";
					s1+="else \n";
					s1+="if(parent.frames[\"frame_left\"].directcomein_left.document.all.myState.value==\"CP\")\n ";
					s1+="{  alert('本单据已转应付，不可修改或删除！');parent.frames[\"frame_hidden\"].directcomein_hidden.submit();}\n";
					s1+="else \n";
					s1+=" { parent.frames[\"frame_main1\"].directcomein_main1.action=\"directcomein_main1.aspx\";\n ";
					s1+="   parent.frames[\"frame_main1\"].directcomein_main1.submit();}\n";
				   s1+="</script>";
				// Appending the current time keeps this key distinct from earlier registrations,
				// because a repeated key causes the script to be skipped. Two registrations within
				// the same second of one request would still share a key.
				RegisterStartupScript("edit1"+DateTime.Now.ToString(),s1);

				return;
			}

			//保存
			if(sender.ToString()=="ToolbarButton - btnSave") 
			{
				Session.Add("Event","SaveTable_1");
			
				string s3="<script language=javascript>";
					// Saving is allowed only while txtPayment is enabled, which is the state Edit
					// puts the main frame into.
					s3+="if(parent.frames[\"frame_main1\"].directcomein_main1.document.all.txtPayment.disabled==true)\n ";
					s3+=" { alert('请在修改的时候进行保存！');parent.frames[\"frame_hidden\"].directcomein_hidden.submit();}\n";
					s3+="else \n";
					s3+="{parent.frames[\"frame_main1\"].directcomein_main1.action=\"directcomein_main1.aspx\"; parent.frames[\"frame_main1\"].directcomein_main1.submit();}\n";
					s3+="</script>";
				RegisterStartupScript("save1"+DateTime.Now.ToString(),s3);
				return;
			}

			//放弃
			if (sender.ToString()=="ToolbarButton - btnGiveUp")
			{
				// The action is cleared so a later post of the main frame carries no Edit or Save,
				// and shownoneinmain1 is set in session for that post.
				Session["Event"] =null;
				Session.Add("shownoneinmain1","true");

				JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main1\"].directcomein_main1.action=\"directcomein_main1.aspx\";");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main1\"].directcomein_main1");

				return;
			}

			//帮助
			if (sender.ToString() == "ToolbarButton - btnHelp")
			{
				//是否有该界面的帮助手册
				if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\Purchase\\Money\\directcomein.htm"))
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/help/Purchase/Money/directcomein.htm",250);
				else
				{
					if (DBUtil.IsHelpExists("Purchase/Money/directcomein.aspx")) 
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=Purchase/Order/directcomein.aspx",250);
					else
					{
						//得到提示语
						ZenberiaDataBase myZenberiaDataBase=new ZenberiaDataBase();
						JSUtil.Alert(this,myZenberiaDataBase.Info(1400));
					}
				}				
			}
			
		}
		#endregion

		#region Web_code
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
			this.Init +=new EventHandler(directcomein_top_Init);
		}
		#endregion

		private void directcomein_top_Init(object sender, System.EventArgs e)
		{
		
		}

	}
}
