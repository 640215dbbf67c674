/*
 * A toolbar page that checks the login and then turns each toolbar button click into client script
 * acting on sibling frames named frame_main, frame_left and frame_hidden. Edit, GiveUp and Save
 * store a command string in Session["Event"] and then submit or validate the main frame's form, so
 * that page can read which action was requested. The session value is cleared only on the first
 * load, so a stored command survives later postbacks of this page. Help tries a static page first,
 * then a database help entry, then shows a stored message.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.Purchase.Petition
{
	public class confirm_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// A missing or empty uid sends the user to the login page, and Response.End stops the
			// rest of the request from running.
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			// The move, enter and down events all call myMouse1 and mouse-out calls myMouse2, so
			// the page markup must define both script functions.
			Toolbar1.Attributes.Add("OnMouseMove","myMouse1()");
			Toolbar1.Attributes.Add("OnMouseEnter","myMouse1()");
			Toolbar1.Attributes.Add("OnMouseDown","myMouse1()");
			Toolbar1.Attributes.Add("OnMouseOut","myMouse2()");
			if(!Page.IsPostBack)
			{
				Session["Event"]=null;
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
			// Buttons are matched on the sender's ToString text, so renaming a button id silently
			// disables its branch.
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				// The static help file under the application's help folder wins, and the database
				// help entry is only checked when no such file exists.
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\Purchase\\Petition\\confirm.htm")==true)
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/help/Purchase/Petition/confirm.htm",250);
					return;
				}
				if(DBUtil.IsHelpExists("Purchase/Petition/confirm.aspx")==true)
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=Purchase/Petition/confirm.aspx",250);
					return;
				}
				ZenberiaDataBase p=new ZenberiaDataBase();
				JSUtil.Alert(this,p.Info(1400));
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnQuery")
			{
				JSUtil.OpenDialog(this,"confirm_query_dialog.aspx",340,240,"parent.frames[\"frame_left\"].confirm_left");
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnEdit")
			{
				Session.Add("Event","Edit");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].confirm_main");
				return;
			}

			if(sender.ToString()=="ToolbarButton - btnGiveUp")
			{
				Session.Add("Event","GiveUp");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].confirm_main");
				return;
			}
			// The main frame is submitted only when its manufacturer number box is enabled and
			// non-empty; otherwise an alert appears and the hidden frame's form is submitted
			// instead.
			if(sender.ToString()=="ToolbarButton - btnSave")
			{
				Session.Add("Event","Save");

				string str="<script language=javascript>";
				str+="if(parent.frames[\"frame_main\"].confirm_main.document.all.txtManufacturerNum.disabled==true)\n ";
				str+=" { alert('请在修改的时候进行保存！');parent.frames[\"frame_hidden\"].confirm_hidden.submit();}\n";
				str+="else \n";
				str+="if(parent.frames[\"frame_main\"].confirm_main.document.all.txtManufacturerNum.value==\"\")\n ";
				str+=" { alert('请输入供应商资料！');parent.frames[\"frame_main\"].confirm_main.document.all.txtManufacturerNum.focus();parent.frames[\"frame_hidden\"].confirm_hidden.submit();}\n";
				str+="else \n";
				str+="{ parent.frames[\"frame_main\"].confirm_main.submit();}\n";
				str+="</script>";
				// The current time is appended to the script key so that each registration uses a
				// distinct key.
				this.RegisterStartupScript("savechild1"+System.DateTime.Now.ToString(),str);
			}
		}
	
	}
}
