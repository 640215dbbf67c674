/*
 * Drives a multi-frame requisition editor from one toolbar. Each button click stores an action
 * name in Session["Event"], sometimes with other session flags. It then registers browser script
 * that inspects the enabled state and values of fields in the main1, main2 and left frames before
 * submitting one of those frames' forms. Search and Filter open modal dialogs; when a dialog
 * returns "SubmitForm", this form posts back to itself. Page_Load then reads the event the dialog
 * stored, relabels the button and resubmits the left frame. Delete works through a confirm that
 * reloads this page with ?Event=Delete, guarded by the view-state flag havedel.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Microsoft.Web.UI.WebControls;
namespace brametra.Purchase.Petition
{
	public class create_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// A missing or empty uid counts as not logged in and redirects to the login page.
			if(Session["uid"]==null || (string)Session["uid"]=="")
			{
				Response.Redirect (Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}	
			// The client mouse handlers are added on every request, postbacks included, so the
			// toolbar keeps them after each round trip.
			Toolbar1.Attributes.Add("OnMouseMove", "myMouse1()");
			Toolbar1.Attributes.Add("OnMouseEnter", "myMouse1()");
			Toolbar1.Attributes.Add("OnMouseDown", "myMouse1()");
			Toolbar1.Attributes.Add("OnMouseOut", "myMouse2()");

			
			if(!this.IsPostBack)
			{
				// On a fresh load the delete guard starts false. Clearing any event left in
				// session by earlier use keeps the switch below from replaying it.
				ViewState["havedel"]=false;
                Session["Event"]=null;
			}

			// Only "Search" and "Filter" are handled here; any other stored event passes through
			// untouched. The event value is left in session, and only Session["Editing"] is
			// cleared.
			if(Session["Event"]!=null)
			{
				switch((string)Session["Event"])
				{
					case "Search":
					{
						Session["Editing"]=null;
						ToolbarButton btnSearch=UIUtil.GetToolbarButtonByID(this.Toolbar1,"btnSearch");
						// The button now reads "全部". Its next click goes down the show-all path in
						// Toolbar1_ButtonClick instead of opening the dialog again.
						btnSearch.Text="全部";
						btnSearch.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].create_left");
						break;
					}
					case "Filter":
					{
						Session["Editing"]=null;
						ToolbarButton btnFilter=UIUtil.GetToolbarButtonByID(this.Toolbar1,"btnFilter");
						btnFilter.Text="全部";
						btnFilter.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].create_left");
						break;
					}
				}
			}
			// This is true when the delete confirm reloaded this page with ?Event=Delete. The
			// form's later postbacks keep the same query string. Setting havedel true in view
			// state limits the left-frame submit to once per confirmed delete.
			if(Request.QueryString["Event"]!=null && 
				Request.QueryString["Event"]=="Delete" &&
				!(bool)ViewState["havedel"])
			{
				JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].create_left");
				ViewState["havedel"]=true;
				if(Request.QueryString["Event"]=="Delete")
				{
					// Session.Add replaces any existing value for the key, so this acts as an
					// assignment.
					Session.Add("Event","Delete");
				}
				else
				{
					Session["Event"]=null;
				}
			}
		}

		protected override void OnInit( System.EventArgs e )
		{

			InitializeComponent();
			base.OnInit( e );

		}

		private void InitializeComponent()
		{this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
this.Load += new System.EventHandler(this.Page_Load);

		}

		/// <summary>
		/// Dispatches on sender.ToString(), compared against the text "ToolbarButton - " plus the
		/// button ID. A button whose ID matches none of these strings does nothing. Most branches
		/// do little on the server beyond setting session keys. The checks against other frames run
		/// later in the browser, through the registered startup scripts.
		/// </summary>
		private void Toolbar1_ButtonClick (object sender, System.EventArgs e)
		{
			//此处主要用于按钮点击
			
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				// Exit returns at once, so none of the later checks run.
				JSUtil.CloseParent(this);
				return;
			}//退出

			if(sender.ToString()=="ToolbarButton - btnSearch")
			{
				ToolbarButton btnSearch=UIUtil.GetToolbarButtonByID(this.Toolbar1,"btnSearch");
				if(btnSearch==null)  return;
				// The button toggles between two states. While it reads "搜索", a click opens the
				// search dialog. After a search, Page_Load renames it "全部", and the next click
				// restores show-all.
				if(btnSearch.Text=="搜索")
				{
					string sScript;
					sScript="<script language=javascript>";
					// A left grid whose table has only one row counts as empty, so the script
					// alerts instead of opening the dialog.
					sScript+="if(parent.frames[\"frame_left\"].create_left.document.all.DataGridPro1_theDataGrid.rows.length==1)\n ";
					sScript+="alert('搜索区为空！')\n";
					sScript+="else \n";
					sScript+="{ retValue=window.showModalDialog(\"search_dialog.aspx\",null,\"dialogHeight:100px;dialogWidth:240px;help:no;unadorned:yes;resizable:yes;status:no\")\n";
					sScript+=" if(retValue!=null)\n";
					sScript+="\tif(retValue==\"SubmitForm\")\n";
					sScript+="\t { create_top.action=\"create_top.aspx\";  create_top.submit(); }}\n";
					sScript+="</script>";
					// RegisterStartupScript ignores a second script under a key already used on
					// the page. The timestamp suffix makes the key differ from call to call.
					this.RegisterStartupScript("search1"+System.DateTime.Now.ToString(),sScript);
					return;
				}
				// Show-all path: clears the editing and event state and restores the search
				// caption and icon. It then stores "ShowAll" before resubmitting the left frame.
				Session["Editing"]=null;
				Session["Event"]=null;
				btnSearch.Text="搜索";
				btnSearch.ImageUrl="../../images/search.png";
				Session.Add("Event","ShowAll");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].create_left");
			}
			
			if(sender.ToString()=="ToolbarButton - btnFilter")
			{
				ToolbarButton btnFilter=UIUtil.GetToolbarButtonByID(this.Toolbar1,"btnFilter");
				if(btnFilter==null)  return;
				// Unlike search, the filter path clears Editing and Event before it opens the
				// dialog, not on show-all.
				if(btnFilter.Text=="筛选")
				{
					Session["Editing"]=null;
					Session["Event"]=null;
					string sScript;
					sScript="<script language=javascript>";
					sScript+="if(parent.frames[\"frame_left\"].create_left.document.all.DataGridPro1_theDataGrid.rows.length==1)\n ";
					sScript+="alert('筛选区为空！')\n";
					sScript+="else \n";
					sScript+="{ retValue=window.showModalDialog(\"filter_dialog.aspx\",null,\"dialogHeight:295px;dialogWidth:360px;help:no;unadorned:yes;resizable:yes;status:no\")\n";
					sScript+=" if(retValue!=null)\n";
					sScript+="\tif(retValue==\"SubmitForm\")\n";
					sScript+="\t { create_top.action=\"create_top.aspx\";  create_top.submit(); }}\n";
					sScript+="</script>";
					this.RegisterStartupScript("filter1"+System.DateTime.Now.ToString(),sScript);
					return;
				}
				// Show-all for the filter leaves Session["Editing"] as it is.
				btnFilter.Text="筛选";
				btnFilter.ImageUrl="../../images/filter.png";
				Session.Add("Event","ShowAll");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].create_left");
			}
			
			if(sender.ToString()=="ToolbarButton - btnAdd")
			{
				// The flag and the event are set on the server before the browser script runs.
				// Both stay set even when the script refuses the add.
				Session.Add("shownoneinmain2","true");
				Session.Add("Event","Add");
				string sScript;
				sScript="<script language=javascript>";
				// The enabled state of the main1 fields stands for the mode. Add mode has prefix
				// and date both enabled; edit mode has the date enabled and the prefix disabled.
				// Only when neither holds are main1 and main2 posted to their own pages. Each
				// refusal still submits the hidden frame's form.
				sScript+="if(parent.frames[\"frame_main1\"].create_main1.document.all.txtPrePrefix.disabled==false && parent.frames[\"frame_main1\"].create_main1.document.all.txtStockData.disabled==false)\n ";
				sScript+="{  alert('已经在增加状态！');parent.frames[\"frame_hidden\"].create_hidden.submit();}\n";
				sScript+="else \n";
				sScript+="if(parent.frames[\"frame_main1\"].create_main1.document.all.txtStockData.disabled==false && parent.frames[\"frame_main1\"].create_main1.document.all.txtPrePrefix.disabled==true)\n ";
				sScript+=" {   alert('请在修改完成后在进行增加！');parent.frames[\"frame_hidden\"].create_hidden.submit();}\n";
				sScript+="else \n";
				sScript+=" { parent.frames[\"frame_main1\"].create_main1.action=\"create_main1.aspx\";\n ";
				sScript+="   parent.frames[\"frame_main1\"].create_main1.submit();\n";
				sScript+="   parent.frames[\"frame_main2\"].create_main2.action=\"create_main2.aspx\";\n ";
				sScript+="   parent.frames[\"frame_main2\"].create_main2.submit();}\n";
				sScript+="</script>";
				this.RegisterStartupScript("add1"+System.DateTime.Now.ToString(),sScript);				
			}
			
			if(sender.ToString()=="ToolbarButton - btnDelete")
			{
				// The guard is cleared so the ?Event=Delete load that follows the confirm submits
				// the left frame.
				ViewState["havedel"]=false;
				// The confirm is given this frame's form and the URL create_top.aspx?Event=Delete
				// to use when the user accepts.
				JSUtil.Confirm(this,"您确认删除此请购单吗?","parent.frames[\"frame_top\"].create_top","create_top.aspx?Event=Delete");
			}

			if(sender.ToString()=="ToolbarButton - btnAddChild")
			{
				// Details can be added only while the main1 date field is enabled, which means add
				// or edit mode.
				Session.Add("Event","AddChild");
				string sScript;
				sScript="<script language=javascript>";
				sScript+="if(parent.frames[\"frame_main1\"].create_main1.document.all.txtStockData.disabled==true)\n ";
				sScript+=" { alert('只有在增加或修改状态下才可增加明细！');parent.frames[\"frame_hidden\"].create_hidden.submit();}\n";
				sScript+="else \n";
				sScript+="{ parent.frames[\"frame_main2\"].create_main2.submit();}\n";
				sScript+="</script>";
				this.RegisterStartupScript("addchild1"+System.DateTime.Now.ToString(),sScript);
			}

			if(sender.ToString()=="ToolbarButton - btnDeleteChild")
			{
				Session.Add("Event","DeleteChild");
				string sScript;
				sScript="<script language=javascript>";
				// The empty-grid check comes first, so "已无明细" is shown even in browse mode.
				sScript+="if(parent.frames[\"frame_main2\"].create_main2.document.all.DataGridPro1_theDataGrid.rows.length==1)\n ";
				sScript+="alert('已无明细！')\n";
				sScript+="else \n";
				sScript+="if(parent.frames[\"frame_main1\"].create_main1.document.all.txtStockData.disabled==true)\n ";
				sScript+=" { alert('只有在增加或修改状态下才可删除明细！');parent.frames[\"frame_hidden\"].create_hidden.submit();}\n";
				sScript+="else \n";
				sScript+="{ parent.frames[\"frame_main2\"].create_main2.submit();}\n";
				sScript+="</script>";
				this.RegisterStartupScript("deletechild1"+System.DateTime.Now.ToString(),sScript);
			}

			
			if(sender.ToString()=="ToolbarButton - btnEdit")
			{
				Session.Add("Event","Edit");
				string sScript;
				sScript="<script language=javascript>";
				// The checks run in order: already editing (number and prefix disabled, date
				// enabled), then no number entered, then add mode (prefix enabled). Only when all
				// three fail is main1 resubmitted.
				sScript+="if(parent.frames[\"frame_main1\"].create_main1.document.all.txtStockNum.disabled==true && parent.frames[\"frame_main1\"].create_main1.document.all.txtPrePrefix.disabled==true && parent.frames[\"frame_main1\"].create_main1.document.all.txtStockData.disabled==false)\n ";
				sScript+="{  alert('已经在修改状态！');parent.frames[\"frame_hidden\"].create_hidden.submit();}\n";
				sScript+="else \n";
				sScript+="if(parent.frames[\"frame_main1\"].create_main1.document.all.txtStockNum.value==\"\")\n ";
				sScript+="{  alert('请选择请购单后在进行修改！');parent.frames[\"frame_hidden\"].create_hidden.submit();}\n";
				sScript+="else \n";
				sScript+="if(parent.frames[\"frame_main1\"].create_main1.document.all.txtPrePrefix.disabled==false)\n ";
				sScript+="{  alert('请在增加完成后在进行修改！');parent.frames[\"frame_hidden\"].create_hidden.submit();}\n";
				sScript+="else \n";
				sScript+=" { parent.frames[\"frame_main1\"].create_main1.action=\"create_main1.aspx\";\n ";
				sScript+="   parent.frames[\"frame_main1\"].create_main1.submit();}\n";
				sScript+="</script>";
				this.RegisterStartupScript("editchild1"+System.DateTime.Now.ToString(),sScript);
			}//修改

			if(sender.ToString()=="ToolbarButton - btnGiveUp")
			{
				// Give Up clears the event and sets shownoneinmain1. It then registers script that
				// resets main1's form action before submitting it.
				Session["Event"]=null;
				Session.Add("shownoneinmain1","true");
				JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main1\"].create_main1.action=\"create_main1.aspx\";");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main1\"].create_main1");

			}//放弃

			if(sender.ToString()=="ToolbarButton - btnSave")
			{
				// The event is stored before validation runs in the browser. It stays
				// "SaveChild_check" even if a check fails.
				Session.Add("Event","SaveChild_check");
				string sScript;
				sScript="<script language=javascript>";
				// The checks run in a fixed order: mode, date, person, department code, number,
				// then at least one main2 detail row. The first failing field gets focus, and the
				// later checks are skipped. Only when every check passes is main2 submitted.
				sScript+="if(parent.frames[\"frame_main1\"].create_main1.document.all.txtStockData.disabled==true)\n ";
				sScript+=" { alert('请在增加或修改的时候进行保存！');parent.frames[\"frame_hidden\"].create_hidden.submit();}\n";
				sScript+="else \n";

				sScript+="if(parent.frames[\"frame_main1\"].create_main1.document.all.txtStockData.value==\"\")\n ";
				sScript+=" { alert('此栏位必须填入！');parent.frames[\"frame_main1\"].create_main1.document.all.txtStockData.focus();parent.frames[\"frame_hidden\"].create_hidden.submit();}\n";
				sScript+="else \n";
				
				sScript+="if(parent.frames[\"frame_main1\"].create_main1.document.all.txtStockPerson.value==\"\")\n ";
				sScript+=" { alert('此栏位必须填入！');parent.frames[\"frame_main1\"].create_main1.document.all.txtStockPerson.focus();parent.frames[\"frame_hidden\"].create_hidden.submit();}\n";
				sScript+="else \n";

				sScript+="if(parent.frames[\"frame_main1\"].create_main1.document.all.txtDepartmentCode.value==\"\")\n ";
				sScript+=" { alert('此栏位必须填入！');parent.frames[\"frame_main1\"].create_main1.document.all.txtDepartmentCode.focus();parent.frames[\"frame_hidden\"].create_hidden.submit();}\n";
				sScript+="else \n";
				
				sScript+="if(parent.frames[\"frame_main1\"].create_main1.document.all.txtStockNum.value==\"\")\n ";
				sScript+=" { alert('此栏位必须填入！');parent.frames[\"frame_main1\"].create_main1.document.all.txtStockNum.focus();parent.frames[\"frame_hidden\"].create_hidden.submit();}\n";
				sScript+="else \n";

				sScript+=" if(parent.frames[\"frame_main2\"].create_main2.document.all.DataGridPro1_theDataGrid.rows.length==1)\n ";
				sScript+="{alert('请输入明细资料！');parent.frames[\"frame_hidden\"].create_hidden.submit();}\n";
				sScript+="else \n";

				sScript+="{ parent.frames[\"frame_main2\"].create_main2.submit();}\n";
				
				sScript+="</script>";
				this.RegisterStartupScript("savechild1"+System.DateTime.Now.ToString(),sScript);
			}//保存

			if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				// Help lookup order: first a static page under the application's help folder on
				// disk, then a help entry found through DBUtil. If neither exists, an alert shows
				// message 1400 from ZenberiaDataBase.
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+@"\help\"+@"Purchase\Petition\creat.htm")==true)
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+@"/help/"+@"Purchase/Petition/creat.htm",250);
					return;
				}
				if(DBUtil.IsHelpExists(@"Purchase/Petition/creat.aspx")==true)
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+@"/CommonPage/Help.aspx"+@"?FileName="+@"Purchase/Petition/creat.aspx",250);
					return;
				}
				JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
			}//帮助
		}
	}
}
