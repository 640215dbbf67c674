/*
 * Toolbar code-behind for one frame of a framed add, edit and delete screen. Each button click
 * either calls a helper to close a window, open a dialog or show help, or emits a startup script.
 * That script checks fields in the sibling frames frame_main and frame_left and then submits one
 * of their forms. Add, Edit, Delete, GiveUp and Save first store their action name in session
 * under "Event", so the value is set even when the emitted script then refuses the action with an
 * alert.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using System.Data.SqlClient;
using System.IO;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using DataTransformService;
using System.Xml.Xsl;

namespace brametra.Purchase.Quaere
{
	public class create_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{			

			// Requests without a logged-in user id go to the login page, and Response.End stops
			// the request so nothing below runs for them.
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath +"/PleaseLogin.aspx");
				Response.End();
				return;
			}

			//增加按钮的鼠标响应效果（变色）

			Toolbar1.Attributes.Add("OnMouseMove","myMouse1()");
			Toolbar1.Attributes.Add("OnMouseEnter","myMouse1()");
			Toolbar1.Attributes.Add("OnMouseDown","myMouse1()");
			Toolbar1.Attributes.Add("OnMouseOut","myMouse2()");
			
			if (!IsPostBack)
			{
				// The toolbar is adjusted for the user only on the first request, not on the
				// postbacks that button clicks cause.
				UIUtil.AdjustToolbar(Toolbar1,Session["uid"].ToString(),"180");
			}
		}

		/// <summary>
		/// InitializeComponent runs before base.OnInit so the Load and ButtonClick handlers are
		/// attached before the page raises those events.
		/// </summary>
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
			this.Toolbar1.ButtonClick += new EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}

		/// <summary>
		/// Buttons are told apart by the sender's ToString text, "ToolbarButton - " plus the button
		/// id, so renaming a button means changing its string here. Every branch returns, so a
		/// click runs at most one action.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			//退出
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);	
				return;
			}
			
			//筛选
			if(sender.ToString() == "ToolbarButton - btnFilter")
			{
				JSUtil.OpenDialog(this,"create_quert.aspx",400,280,"parent.frames[\"frame_left\"].create_left");
				return;
			}
			
			//增加
			if(sender.ToString() == "ToolbarButton - btnAdd")
			{
				Session.Add("Event","Add");
				string strs;
				strs ="<script language=javascript>";
				// The add goes ahead only when x1 and x3 in the main frame's form are both
				// disabled. Otherwise the script alerts and submits the hidden frame's form
				// instead of the main one.
				strs+="if(parent.frames[\"frame_main\"].create_main.document.all.x1.disabled==false)\n ";
				strs+="{  alert('已经在增加状态！');parent.frames[\"frame_hidden\"].create_hidden.submit();}\n";
				strs+="else \n";
				strs+="if(parent.frames[\"frame_main\"].create_main.document.all.x3.disabled==false)\n ";
				strs+=" {   alert('请在修改完成后在进行增加！');parent.frames[\"frame_hidden\"].create_hidden.submit();}\n";
				strs+="else \n";
				strs+=" {  parent.frames[\"frame_main\"].create_main.action=\"create_main.aspx\";\n ";
				strs+="   parent.frames[\"frame_main\"].create_main.submit();}\n";
				strs+="</script>";
				// The key carries the current time, so it differs between requests.
				this.RegisterStartupScript("add1"+System.DateTime.Now.ToString(),strs); 
        			return;
			}
			
			//修改
			string strs1;
			if(sender.ToString() == "ToolbarButton - btnEdit")
			{
				Session.Add("Event","Edit");
				strs1 ="<script language=javascript>";
				// Edit uses the same two disabled checks with the messages swapped. An empty x1
				// value also stops it, with a prompt to select a record, before create_main.aspx
				// is posted.
				strs1+="if(parent.frames[\"frame_main\"].create_main.document.all.x1.disabled==false)\n ";
				strs1+="{  alert('请在增加完成后在进行修改！');parent.frames[\"frame_hidden\"].create_hidden.submit();}\n";
				strs1+="else \n";
				strs1+="if(parent.frames[\"frame_main\"].create_main.document.all.x3.disabled==false)\n ";
				strs1+=" {   alert('已经在修改状态！');parent.frames[\"frame_hidden\"].create_hidden.submit();}\n";
				strs1+="else \n";
				strs1+="if(parent.frames[\"frame_main\"].create_main.document.all.x1.value=='')\n ";
				strs1+=" {   alert('请选择您要修改的记录！');parent.frames[\"frame_hidden\"].create_hidden.submit();}\n";
				strs1+="else \n";
				strs1+=" {  parent.frames[\"frame_main\"].create_main.action=\"create_main.aspx\";\n ";
				strs1+="   parent.frames[\"frame_main\"].create_main.submit();}\n";
				strs1+="</script>";
				this.RegisterStartupScript("add1"+System.DateTime.Now.ToString(),strs1); 
				return;
			}

			//删除
			string strs2;
			if(sender.ToString() == "ToolbarButton - btnDelete")
			{
				Session.Add("Event","Delete");
				strs2 ="<script language=javascript>";
				
				// SelectData is split on single spaces, and its first three parts fill the confirm
				// text as supplier, material number and currency. For "P01 M100 RMB" the dialog
				// lists P01, M100 and RMB. Only a confirmed delete posts the left frame's form to
				// create_left.aspx.
				strs2+="var myinfos = new Array(); myinfos=parent.frames[\"frame_left\"].create_left.document.all.SelectData.value.split(' ');\n";
				strs2+="var strs=''; ";
				strs2+="if(parent.frames[\"frame_left\"].create_left.document.all.SelectData.value==\"\")\n ";
				strs2+="{  alert('请选择您要删除的记录！');parent.frames[\"frame_hidden\"].create_hidden.submit();}\n";
				strs2+="else \n";
				strs2+=" { strs=\"您确认删除:\\n   供应商=\"+myinfos[0]+\"\\n   物料编号=\"+myinfos[1]+\"\\n   币别=\"+myinfos[2]+\"\\n的资料吗？\";\n";
				strs2+="  if (window.confirm(strs)==true)\n";
        strs2+="\t  {\n";
				strs2+="      parent.frames[\"frame_left\"].create_left.action=\"create_left.aspx\";\n ";
				strs2+="      parent.frames[\"frame_left\"].create_left.submit();\n";
        strs2+="\t  }\n";
				strs2+="  else \n";
				strs2+="  { parent.frames[\"frame_hidden\"].create_hidden.submit();}}\n";		

				strs2+="</script>";
				this.RegisterStartupScript("delete1"+System.DateTime.Now.ToString(),strs2); 
				return;
			}

			//放弃
			if(sender.ToString() == "ToolbarButton - btnGiveUp")
			{
				Session.Add("Event","GiveUp");
				// Give up has no client-side checks. It points the main form at create_main.aspx
				// and submits it.
				JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main\"].create_main.action=\"create_main.aspx\";");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].create_main");
				return;
			}

			//帮助
			if(sender.ToString() == "ToolbarButton - btnHelp")
			{
				// The static help page is tried first, then a help entry shown through
				// CommonPage/Help.aspx, and otherwise an alert with the text of Info(1400).
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+ "\\help\\Purchase\\Quaere\\creat.htm"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/help/Purchase/Quaere/creat.htm",250);
				}
				else if (DBUtil.IsHelpExists("Purchase/Quaere/creat.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=Purchase/Quaere/creat.aspx",250);
				}
				else
				{
					JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
				}				
				return;
			}

			//保存
			if(sender.ToString() == "ToolbarButton - btnSave")
			{
				Session.Add("Event","Save");
				string strs3;
				strs3 ="<script language=javascript>";
				// The checks run in order. If x3 is disabled, the save is refused. If x1 is
				// disabled, the form posts with saveedit=true and skips the field checks.
				// Otherwise x1, x4 and x5 must all be non-empty, and focus moves to the first
				// empty one.
				strs3+="if(parent.frames[\"frame_main\"].create_main.document.all.x3.disabled==true)\n ";
				strs3+=" { alert('请在增加或修改的时候进行保存！');parent.frames[\"frame_hidden\"].create_hidden.submit();}\n";
				strs3+="else \n";
				strs3+="if(parent.frames[\"frame_main\"].create_main.document.all.x1.disabled==true)\n ";
				strs3+=" { parent.frames[\"frame_main\"].create_main.action=\"create_main.aspx?saveedit=true\";parent.frames[\"frame_main\"].create_main.submit();}\n";
				strs3+="else \n";
				strs3+="if(parent.frames[\"frame_main\"].create_main.document.all.x1.value==\"\")\n ";
				strs3+=" { alert('此栏位必须填入！');parent.frames[\"frame_main\"].create_main.document.all.x1.focus();parent.frames[\"frame_hidden\"].create_hidden.submit();}\n";
				strs3+="else \n";
				strs3+="if(parent.frames[\"frame_main\"].create_main.document.all.x4.value==\"\")\n ";
				strs3+=" { alert('此栏位必须填入！');parent.frames[\"frame_main\"].create_main.document.all.x4.focus();parent.frames[\"frame_hidden\"].create_hidden.submit();}\n";
				strs3+="else \n";
				strs3+="if(parent.frames[\"frame_main\"].create_main.document.all.x5.value==\"\")\n ";
				strs3+=" { alert('此栏位必须填入！');parent.frames[\"frame_main\"].create_main.document.all.x5.focus();parent.frames[\"frame_hidden\"].create_hidden.submit();}\n";
				strs3+="else \n";
				strs3+="{ parent.frames[\"frame_main\"].create_main.action=\"create_main.aspx\";parent.frames[\"frame_main\"].create_main.submit();}\n";
				strs3+="</script>";
				this.RegisterStartupScript("save1"+System.DateTime.Now.ToString(),strs3); 
				return;
			}

		}
	}
}
