/*
 * Drives the top toolbar frame of the bill-of-materials editing frameset. It sends login-less
 * requests to the login page and shows either the main toolbar or the editing toolbar. Most button
 * actions store an event name or flag in the session, then emit script that submits the page in
 * frame_main1 or frame_main2, so the value must be set before that submit runs. ViewState carries
 * a mode flag that separates edit from add and a one-shot guard for the confirmed delete reload.
 */
using System;
using System.Web;
using System.IO;

using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.ProductData.BillOfMaterials
{
	public class bomedit_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar2;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.TextBox TextBox1;
		/// <summary>
		/// Sized from the menu's dialog-size string in Page_Load when that string asks for a
		/// maximized dialog.
		/// </summary>
		protected brametra.CustomControl.DialogDblMaxMin DialogDblMaxMin1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// A missing or empty uid counts as not logged in; Response.End stops the request, so
			// nothing below runs for such users.
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}

			// Runs on the first request only: the mode flag starts at 0 and the delete guard at
			// false, and leftover circleerror and Event values from earlier pages are cleared so
			// the branches below do not act on them.
			if(!Page.IsPostBack)
			{
				ViewState["xxxxxxxxxxxxxx"] = 0;
			    ViewState["havedel"]=false;
				Session["circleerror"]=null;
				Session["Event"]=null;
			}

			if(Session["nMenuNO"]!=null)
			{
				string strr=DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString());
				
				if(strr!=null)
				{
					// Expects "width,height,max", for example "800,600,max": GetUpperBound gives 2
					// and the third part is "max", so the dialog is maximized at 800 by 600; a
					// part that does not parse leaves that size unchanged.
					string[] strrs=strr.Split(',');				
					if(strrs.GetUpperBound(0)==2&&strrs[2].ToLower()=="max")
					{	
						DialogDblMaxMin1.IsDialogMax=true;
						DialogDblMaxMin1.DialogLeft=-1;
						DialogDblMaxMin1.DialogTop=-1;
						
						try
						{
						DialogDblMaxMin1.DialogWidth=int.Parse(strrs[0]);
						}catch{}
						try
						{
						DialogDblMaxMin1.DialogHeight=int.Parse(strrs[1]);
						}catch{}
					}
				}
			}


            // The main toolbar is the default on every request; a circleerror value of "yes"
            // switches to the editing toolbar once and is then consumed.
            Toolbar1.Visible=true;
			Toolbar2.Visible=false;

			if(Session["circleerror"]!=null&&Session["circleerror"].ToString()=="yes")
			{
				Toolbar1.Visible=false;
				Toolbar2.Visible=true;
				Session["circleerror"]=null;
			}
			
			if(Session["Event"]!=null)
			{
				// Only Search and Filter are handled here; each resets Editing, sets its button
				// back to the all caption and image, and resubmits frame_main2. Session["Event"]
				// is left as it is.
				switch(Session["Event"].ToString())
				{
					case "Search":					
						Session["Editing"]=null;
						ToolbarButton tbSearch=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
						tbSearch.Text="全部";
						tbSearch.ImageUrl="../../images/all.png";
						
						////显示全部...
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main2\"].bomedit_main2");
						break;
					case "Filter":
						//去掉Toolbar中的已编辑变成未编辑状态
						Session["Editing"]=null;
						ToolbarButton tbFilter=UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
						tbFilter.Text="全部";
						tbFilter.ImageUrl="../../images/all.png";
						
						////显示全部...
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main2\"].bomedit_main2");
						break;
				}
			}

			// Reached when the delete confirm reloads this page with ?Event=Delete or DeletePart.
			// That reload is a fresh GET, so havedel starts false, frame_main1 is submitted once,
			// and the guard stops later postbacks carrying the same query string from repeating
			// it. Session.Add replaces any existing Event value.
			if(Request.QueryString["Event"]!=null)
				if(Request.QueryString["Event"]=="Delete"||Request.QueryString["Event"]=="DeletePart")
					if(!(bool)ViewState["havedel"])
					{
						///删除Part
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main1\"].bomedit_main1");
						ViewState["havedel"]=true;
						if(Request.QueryString["Event"]=="Delete")
							Session.Add("Event","Delete");
						else if(Request.QueryString["Event"]=="DeletePart")
							Session.Add("Event","DeletePart");
						else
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
			this.Toolbar1.ButtonClick += new System.EventHandler(Toolbar1_ButtonClick);
			this.Toolbar2.ButtonClick += new System.EventHandler(Toolbar2_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		/// <summary>
		/// Buttons are told apart by sender.ToString(), which must have the form "ToolbarButton -
		/// &lt;id&gt;". The mode flag goes back to 0 on every click; only btnEdit sets it to 1.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, EventArgs e)
		{
			ViewState["xxxxxxxxxxxxxx"] = 0;
			string script;

			if(sender.ToString()== "ToolbarButton - btnExit")
			{		
				JSUtil.CloseWindow(this);
			}
			else if(sender.ToString()== "ToolbarButton - btnSearch")
			{
				ToolbarButton tbSearch=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
				if(tbSearch==null) return;

				// The caption records the state: while it reads 搜索 no search is applied. The
				// script warns when the grid in frame_main2 has just one row. Otherwise it opens
				// the modal search dialog and posts this page back when the dialog returns
				// "SubmitForm".
				if(tbSearch.Text=="搜索")
				{

					script="<script language=javascript>";
 					script+="if(parent.frames[\"frame_main2\"].bomedit_main2.document.all.DataGridPro1_theDataGrid.rows.length==1)\n ";
					script+="alert('搜索区为空！')\n";
					script+="else \n";
					script+="{ retValue=window.showModalDialog(\"search_dialog.aspx\",null,\"dialogHeight:100px;dialogWidth:240px;help:no;unadorned:yes;resizable:yes;status:no\")\n";
					script+=" if(retValue!=null)\n";
					script+="\tif(retValue==\"SubmitForm\")\n";
					script+="\t { bomedit_top.action=\"bomedit_top.aspx\";  bomedit_top.submit(); }}\n";
					script+="</script>";
					
					// The timestamp makes the script key unique, so a second click within the same
					// page life still registers its script.
					RegisterStartupScript("search1"+DateTime.Now.ToString(),script);
				}
				else
				{
					// Any other caption means a search is active, so the caption and image are
					// restored, ShowAll replaces the event, and frame_main2 is reloaded.
					Session["Editing"]=null;
					Session["Event"]=null;
					tbSearch.Text="搜索";
					tbSearch.ImageUrl="../../images/search.png";
					Session.Add("Event","ShowAll");
					
					////显示全部...
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main2\"].bomedit_main2");
				}   
			}
			else if(sender.ToString()== "ToolbarButton - btnFilter")
			{
				ToolbarButton tbFilter=UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
				if(tbFilter==null) return;

				// Same toggle as search, but Editing and Event are cleared before the filter
				// dialog opens rather than after.
				if(tbFilter.Text=="筛选")
				{
					Session["Editing"]=null;
					Session["Event"]=null;

					script="<script language=javascript>";
					script+="if(parent.frames[\"frame_main2\"].bomedit_main2.document.all.DataGridPro1_theDataGrid.rows.length==1)\n ";
					script+="alert('筛选区为空！')\n";
					script+="else \n";
 					script+="{ retValue=window.showModalDialog(\"bomedit_filter_dialog.aspx\",null,\"dialogHeight:288px;dialogWidth:370px;help:no;unadorned:yes;resizable:yes;status:no\")\n";
 					script+=" if(retValue!=null)\n";
					script+="\tif(retValue==\"SubmitForm\")\n";
					script+="\t { bomedit_top.action=\"bomedit_top.aspx\";  bomedit_top.submit(); }}\n";
					script+="</script>";
					
					RegisterStartupScript("filter1"+DateTime.Now.ToString(),script);
				}
				else
				{
					tbFilter.Text="筛选";
					tbFilter.ImageUrl="../../images/filter.png";
					Session.Add("Event","ShowAll");
					
					////显示全部...
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main2\"].bomedit_main2");
				}
			}
			else if(sender.ToString()== "ToolbarButton - btnOutput")
			{
				Session.Add("Event","Output");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main1\"].bomedit_main1");
			}
			else if(sender.ToString()== "ToolbarButton - btnEdit")
			{ 
                // Edit swaps to the editing toolbar shifted 85px left and renames its fourth item
                // (index 3). Setting the flag to 1 makes the save handlers show the saving text
                // instead of the nesting-check text.
                Toolbar1.Visible=false;
				Toolbar2.Visible=true;
				Toolbar2.Style.Add("POSITION","absolute");
				Toolbar2.Style.Add("LEFT","-85px");	

				ToolbarButton tb2=(ToolbarButton)(Toolbar2.Items[3]);
				tb2.Text="保存";

				Session["Editing"]=null;
				Session.Add("Event","Edit");
				ViewState["xxxxxxxxxxxxxx"] = 1;
				
				Session["Editing"]=null;
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main1\"].bomedit_main1");
			}
			else if(sender.ToString()== "ToolbarButton - btnPrint")
			{
				Session.Add("Event","Print");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main1\"].bomedit_main1");
			}		
			else if(sender.ToString()== "ToolbarButton - btnBack")
			{
				Session.Add("Event","HistoryBack");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main1\"].bomedit_main1");
			}
			else if(sender.ToString()== "ToolbarButton - btnAdd")
			{
				ViewState["xxxxxxxxxxxxxx"] = 0;
				
                // Add uses the same toolbar swap at offset 0 with a different caption for item 3,
                // and keeps the flag at 0.
                Toolbar1.Visible=false;
				Toolbar2.Visible=true;
				Toolbar2.Style.Add("POSITION","absolute");
				Toolbar2.Style.Add("LEFT","0px");	

				ToolbarButton tb2=(ToolbarButton)(Toolbar2.Items[3]);
				tb2.Text="保存退出";

				Session.Add("Event","Add");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main1\"].bomedit_main1");
			}
			else if(sender.ToString()== "ToolbarButton - btnCopy")
			{
				Session.Add("Event","Copy");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main1\"].bomedit_main1");
			}
			else if(sender.ToString()== "ToolbarButton - btnDelete")
			{	
				// Resetting the guard lets the confirmed reload act. Confirm targets this page in
				// frame_top with the delete URL.
				ViewState["havedel"]=false;

				JSUtil.Confirm(this,"您确认清除所有子项吗?","parent.frames[\"frame_top\"].bomedit_top","bomedit_top.aspx?Event=Delete");		
			
			}
			else if(sender.ToString()== "ToolbarButton - btnDeletePart")
			{
				ViewState["havedel"]=false;

				JSUtil.Confirm(this,"您确认删除此子项吗?","parent.frames[\"frame_top\"].bomedit_top","bomedit_top.aspx?Event=DeletePart");	
			}
			else if(sender.ToString()== "ToolbarButton - btnRecordQuery")
			{
				// Only opens the modal dialog; nothing is stored in the session.
				JSUtil.RegisterClientScriptBlock(this,"<script language=javascript> window.showModalDialog(\"bomedit_recordquery.aspx\",null,\"dialogWidth:525px;dialogHeight:380px;help:no;unadorned:yes;resizable:yes;status:no\");</script>");
			}
			else if(sender.ToString()== "ToolbarButton - btnTechQuery")
			{
				Session.Add("Event","TechQuery");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main1\"].bomedit_main1");
			}
			else if(sender.ToString()== "ToolbarButton - btnDAQuery")
			{
				Session.Add("Event","DAQuery");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main1\"].bomedit_main1");
			}
			else if(sender.ToString()== "ToolbarButton - btnReplace")
			{
				Session.Add("Event","Replace");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main1\"].bomedit_main1");
			}
			else if(sender.ToString()== "ToolbarButton - btnSetup")
			{
				JSUtil.OpenDialog(this,"bomedit_setup_dialog.aspx",380,318,"parent.frames[\"frame_main2\"].bomedit_main2");
			}
			else if(sender.ToString()== "ToolbarButton - btnHelp")
			{
				// Help lookup order: a static page under the application path, then a help page
				// registered in the database, then message 1400 shown as an alert.
				if(File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\ProductData\\BillOfMaterials\\bomedit.htm"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/help/ProductData/BillOfMaterials/bomedit.htm" ,250);
				}
				else if (DBUtil.IsHelpExists("ProductData/BillOfMaterials/bomedit.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=ProductData/BillOfMaterials/bomedit.aspx",250);
				}
				else
				{
					JSUtil.Alert(this,(new ZenberiaDataBase().Info(1400)));	
				}
			}
		}

		private void Toolbar2_ButtonClick(object sender, EventArgs e)
		{
			if(sender.ToString()== "ToolbarButton - btn2Exit")
			{		
				// Returns to the main toolbar, clears the Adding and Editing states, and sets Exit
				// for frame_main1 to read when it is submitted.
				Toolbar1.Visible=true;
				Toolbar2.Visible=false;
					
				Session["Adding"]=null;
				Session["Editing"]=null;
				Session.Add("Exit","yes");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main1\"].bomedit_main1");
			}
			else if(sender.ToString()=="ToolbarButton - btnSaveExit")
			{
				string ss ="";
				string ss1 ="";
				// scroll() shows the first seq+1 characters of a 7-character string after a prefix
				// that lacks its last character: seq 0 adds one character, seq 6 adds all seven,
				// then seq wraps to 0.
				ss = " var strs=\"查······\"; var seq=0; ";
				ss += "function scroll() { msg=strs.substring(0,seq+1); parent.frames[\"frame_main1\"].bomedit_main1.document.all.schedule.value=\"正在对加入的物料进行结构嵌套检\"+msg; seq++; if(seq>=strs.length) seq=0;} ";

				ss1 = " var strs=\"存······\"; var seq=0; ";
				ss1 += "function scroll() { msg=strs.substring(0,seq+1); parent.frames[\"frame_main1\"].bomedit_main1.document.all.schedule.value=\"正在进行保\"+msg; seq++; if(seq>=strs.length) seq=0;} ";
				// A flag of 1 (edit) shows the saving text; any other value shows the
				// nesting-check text. The timer runs scroll() every 240 ms and its id is stored on
				// the frame's document.all.
				if((int)ViewState["xxxxxxxxxxxxxx"] != 1)
				{
					JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main1\"].bomedit_main1.document.all.schedule.value=\"正在对加入的物料进行结构嵌套检查\";parent.frames[\"frame_main1\"].bomedit_main1.document.all.timerID=setInterval('scroll()',240);" + ss);
				}
				else
				{
					JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main1\"].bomedit_main1.document.all.schedule.value=\"正在进行保存\";parent.frames[\"frame_main1\"].bomedit_main1.document.all.timerID=setInterval('scroll()',240);" + ss1);
				}

				// Un-hides the schedule element that the progress text is written into.
				JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main1\"].bomedit_main1.document.all.schedule.style.display=\"\";");
				Session.Add("SaveExit","true");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main2\"].bomedit_main2");
				// The flag is reset after the save request is issued, so the next save uses the
				// nesting-check text unless Edit is clicked again.
				ViewState["xxxxxxxxxxxxxx"] = 0;
			}
			else if(sender.ToString()=="ToolbarButton - btnSaveContinue")
			{		
				string ss ="";
				string ss1 ="";
				// Same progress animation as save-and-exit, using the variable name strs1.
				ss = " var strs1=\"查······\"; var seq=0; ";
				ss += "function scroll(){ msg=strs1.substring(0,seq+1); parent.frames[\"frame_main1\"].bomedit_main1.document.all.schedule.value=\"正在对加入的物料进行结构嵌套检\"+msg; seq++; if(seq>=strs1.length) seq=0;} ";

			    ss1 = " var strs1=\"存······\"; var seq=0; ";
				ss1 += "function scroll(){ msg=strs1.substring(0,seq+1); parent.frames[\"frame_main1\"].bomedit_main1.document.all.schedule.value=\"正在进行保\"+msg; seq++; if(seq>=strs1.length) seq=0;} ";

                
                if((int)ViewState["xxxxxxxxxxxxxx"] != 1)
				{
					JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main1\"].bomedit_main1.document.all.schedule.value=\"正在对加入的物料进行结构嵌套检查\";parent.frames[\"frame_main1\"].bomedit_main1.document.all.timerID=setInterval('scroll()',240);" + ss);
				}
				else
				{
					JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main1\"].bomedit_main1.document.all.schedule.value=\"正在进行保存\";parent.frames[\"frame_main1\"].bomedit_main1.document.all.timerID=setInterval('scroll()',240);" + ss1);
				}
				
				JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main1\"].bomedit_main1.document.all.schedule.style.display=\"\";");
				// Keeps the editing toolbar shown so more rows can be entered after saving.
				Toolbar1.Visible=false;
				Toolbar2.Visible=true;
					
				Session.Add("SaveContinue","true");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main2\"].bomedit_main2");
				ViewState["xxxxxxxxxxxxxx"] = 0;
			}
		}	
	}
}
