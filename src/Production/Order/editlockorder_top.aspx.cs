/*
 * Code-behind for the top toolbar frame used while editing a locked production order, sitting in a
 * frameset with frames named frame_main and frame_left. On load it reads a string array from
 * session key "strData": element 0 chooses which toolbar is visible and which pages open in the
 * main and left frames, and the other elements become the TJ query value. Toolbar1 buttons drive
 * the editlockorder_mother page and Toolbar2 buttons drive editlockorder_son: each command stores
 * a name under session key "Event" and then submits the form in frame_main, so that page can act
 * on it. Exit closes the parent window, Help opens a help page, and Choose opens a modal dialog.
 */
namespace brametra.Production.Order
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;	
	using System.IO;

	public class editlockorder_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar2;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// On first load Toolbar1 is shown; on postbacks the visibility kept from earlier
			// requests stands unless strData changes it below.
			if(!IsPostBack)
			{
				Toolbar1.Visible=true;
				Toolbar2.Visible=false;										
			}
			if(Session["strData"] != null)
			{
				string strTemp=null;
				// The loop starts at 1 to skip the mode string, and a comma follows every element,
				// so {mode,"A","B"} yields "A,B,". With only the mode element strTemp stays null
				// and TJ is sent empty.
				for(int i=1;i<((string[])Session["strData"]).Length;i++)					
				{
					strTemp+=((string[])Session["strData"])[i]+",";					
				}
				// The mode is matched exactly; if neither string matches, no frame is navigated
				// and the toolbars keep their current visibility.
				if (((string[])Session["strData"])[0]=="锁定生产订单修改—母件")
				{
					Toolbar1.Visible=true;
					Toolbar2.Visible=false;						
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main\"].location=\"editlockorder_mother.aspx\"");							
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_left\"].location=\"editlockorder_leftmother.aspx?TJ="+strTemp+"\"");
				}

				if (((string[])Session["strData"])[0]=="锁定生产订单修改—子件")
				{
					Toolbar2.Visible=true;
					Toolbar1.Visible=false;										
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main\"].location=\"editlockorder_son.aspx\"");							
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_left\"].location=\"editlockorder_leftson.aspx?TJ="+strTemp+"\"");
				}								
			}
			// Removed on every request, so the frames are navigated only once for each value put
			// in strData.
			Session.Remove("strData");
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
			this.Toolbar2.ButtonClick += new System.EventHandler(this.Toolbar2_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, EventArgs e)
		{
			// Buttons are told apart by the text of sender.ToString(), which carries the button
			// ID.
			if(sender.ToString()=="ToolbarButton - btnExit1")
			{
				Session.Remove("Event");			
				JSUtil.CloseParent(this);				
			}
			else if(sender.ToString()=="ToolbarButton - btnEdit1")
			{
				Session.Remove("Event");
				Session.Add("Event","Edit1");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].editlockorder_mother");				
			}
			else if(sender.ToString()=="ToolbarButton - btnQuit1")
			{
				Session.Remove("Event");
				Session.Add("Event","Quit1");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].editlockorder_mother");				
			}
			else if(sender.ToString()=="ToolbarButton - btnSave1")
			{
				Session.Remove("Event");			
				Session.Add("Event","Save1");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].editlockorder_mother");				
			}
			else if(sender.ToString()=="ToolbarButton - btnHelp1")
			{
				Session.Remove("Event");
				// Help is looked up in order: a static page under the application's help folder,
				// then an entry served through Help.aspx, and otherwise an alert with a stored
				// message.
				if(File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\Production\\Order\\editlockorder.htm"))
					JSUtil.OpenIEWindowRight(this,(Request.ApplicationPath+"/help/Production/Order/editlockorder.htm"),250);
				else
					if(DBUtil.IsHelpExists("Production/Order/editlockorder.aspx"))//若Help表已存在该帮助文档则调用Help.aspx
						JSUtil.OpenIEWindowRight(this,(Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=Production/Order/editlockorder.aspx"),250);
					else					
						JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
			}
			else if(sender.ToString()=="ToolbarButton - btnChoose1")
			{
				// The dialog's return value decides the next step: only "SubmitForm" posts this
				// page back, and Page_Load then runs again with whatever strData is in session.
				// Choose leaves Event unchanged.
				string js="retValue=window.showModalDialog(\"editlockorder_choose_dialog.aspx\",null,\"dialogWidth:370px;dialogHeight:260px;help:no;unadorned:yes;resizable:no;status:no;edge:raised;center:yes\");\n";
				js+="   if(retValue!=null && retValue==\"SubmitForm\")\n";
				js+="        editlockorder_top.submit();\n";
				JSUtil.ExecuteBlock(this,js);	
			}

		}

		/// <summary>
		/// Mirrors Toolbar1 for the son page and adds the Addrow2 and Cutrow2 commands.
		/// </summary>
		private void Toolbar2_ButtonClick(object sender, EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnExit2")
			{
				Session.Remove("Event");
				JSUtil.CloseParent(this);				
			}
			else if(sender.ToString()=="ToolbarButton - btnHelp2")
			{
				Session.Remove("Event");
				if(File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\Production\\Order\\editlockorder.htm"))
					JSUtil.OpenIEWindowRight(this,(Request.ApplicationPath+"/help/Production/Order/editlockorder.htm"),250);
				else
					if(DBUtil.IsHelpExists("Production/Order/editlockorder.aspx"))//若Help表已存在该帮助文档则调用Help.aspx
						JSUtil.OpenIEWindowRight(this,(Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=Production/Order/editlockorder.aspx"),250);
					else					
						JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));				
			}
			else if(sender.ToString()=="ToolbarButton - btnChoose2")
			{
				string js="retValue=window.showModalDialog(\"editlockorder_choose_dialog.aspx\",null,\"dialogWidth:370px;dialogHeight:260px;help:no;unadorned:yes;resizable:no;status:no;edge:raised;center:yes\");\n";
				js+="   if(retValue!=null && retValue==\"SubmitForm\")\n";
				js+="        editlockorder_top.submit();\n";
				JSUtil.ExecuteBlock(this,js);
			}
			else if(sender.ToString()=="ToolbarButton - btnEdit2")
			{
				Session.Remove("Event");
				Session.Add("Event","Edit2");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].editlockorder_son");				
			}
			else if(sender.ToString()=="ToolbarButton - btnQuit2")
			{
				Session.Remove("Event");
				Session.Add("Event","Quit2");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].editlockorder_son");								
			}
			else if(sender.ToString()=="ToolbarButton - btnAddrow2")
			{
				Session.Remove("Event");
				Session.Add("Event","Addrow2");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].editlockorder_son");
			}
			else if(sender.ToString()=="ToolbarButton - btnCutrow2")
			{
				Session.Remove("Event");
				Session.Add("Event","Cutrow2");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].editlockorder_son");				
			}
			else if(sender.ToString()=="ToolbarButton - btnSave2")
			{
				Session.Remove("Event");	
				Session.Add("Event","Save2");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].editlockorder_son");				
			}
		}
	}
}
