/*
 * Runs the toolbar strip of the item-classification screen and steers the form in the main frame
 * through session values. Page_Load reads session flags (FiveTableRercode, IsQuit, KSJL,
 * ClickNode, Event) and, when they call for it, resubmits the main frame's form. The toolbar
 * handlers set Event to AddClass, EditClass or AddtionNode before they submit that form. Delete
 * first goes through a confirm that reloads this page with Event=Delete in the query string, and
 * Page_Load copies that into the session. Toolbar1 is shown while browsing and Toolbar2 while
 * adding or editing.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Data.OleDb;
using Microsoft.Web.UI.WebControls;
using System.IO;
using CrystalDecisions.CrystalReports;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

namespace brametra.BaseInfo.PorductInfo
{
	/// <summary>
	/// itemclassify_top 的摘要说明。
	/// </summary>
	public class itemclassify_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar2;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		/// <summary>
		/// Sized on first load from the menu's dialog size setting when that setting asks for a
		/// maximized dialog.
		/// </summary>
		protected brametra.CustomControl.DialogDblMaxMin DialogDblMaxMin1;
		private SqlConnection sqlConnection1=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Used only to get the text for the delete confirmation.
		/// </summary>
		protected ZenberiaDataBase db=new ZenberiaDataBase();
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Without a uid in the session the user is sent to the login page, and Response.End
			// stops the rest of the request from running.
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			// Either flag restores the browse toolbar and resubmits the main frame's form on every
			// load, whether or not it is a postback.
			if(Session["FiveTableRercode"]!=null || Session["IsQuit"]!=null)
			{
				Toolbar1.Visible=true;
				Toolbar2.Visible=false;
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].itemclassify_main");
			}
			
			// The quick-build button starts disabled on each request and is turned back on only
			// while KSJL is in the session.
			UIUtil.EnableToolbarButton(Toolbar2,"快速建立",false);

			if(Session["KSJL"]!=null)
			{
				UIUtil.EnableToolbarButton(Toolbar2,"快速建立",true);
			}

			if(!IsPostBack)
			{
				UIUtil.AdjustToolbar(Toolbar1,Session["uid"].ToString(),"46");
				Toolbar1.Visible=true;
				Toolbar2.Visible=false;

				if(Session["nMenuNO"]!=null)
				{
					string menusize=DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString());
					if(menusize!=null)
					{
						// The size must split into exactly three comma parts with "max" last. For
						// example "800,600,max" gives GetUpperBound 2, so the dialog is maximized
						// at left and top -1 with width 800 and height 600. "800,600" has only two
						// parts and leaves the dialog settings untouched.
						string[] l_sPar=menusize.Split(new char[]{','});
						if(l_sPar.GetUpperBound(0)==2 && l_sPar[2].ToLower()=="max")
						{
							DialogDblMaxMin1.IsDialogMax=true;

							DialogDblMaxMin1.DialogLeft=-1;
							DialogDblMaxMin1.DialogTop=-1;
							// A width or height that is not a number is skipped, so the other
							// value and the max flag still apply.
							try
							{
								DialogDblMaxMin1.DialogWidth=int.Parse(l_sPar[0]);
							}
							catch
							{}
							try
							{
								DialogDblMaxMin1.DialogHeight=int.Parse(l_sPar[1]);
							}
							catch
							{}

						}
					}
				}

			}

			// With no ClickNode in the session, add, edit and delete are disabled. The value
			// "true" enables them and drops ClickTree. Any other value leaves them as they were.
			if(Session["ClickNode"]==null)
			{
				UIUtil.EnableToolbarButton(Toolbar1,"增加",false);
				UIUtil.EnableToolbarButton(Toolbar1,"修改",false);
				UIUtil.EnableToolbarButton(Toolbar1,"删除",false);
			}
			else if(Session["ClickNode"].ToString()=="true")
			{
				UIUtil.EnableToolbarButton(Toolbar1,"增加",true);
				UIUtil.EnableToolbarButton(Toolbar1,"修改",true);
				UIUtil.EnableToolbarButton(Toolbar1,"删除",true);
				Session.Remove("ClickTree");
			}

			// The delete confirm reloads this page with Event in the query string, which is copied
			// into the session. The script then points the form's action back at the bare page
			// address, without the query string.
			if(Request.QueryString["Event"]!=null)
			{
				Session.Add("Event",Request.QueryString["Event"]);
				JSUtil.ExecuteBlock(this,"itemclassify_top.action=\"itemclassify_top.aspx\"");
			}

			if(Session["Event"]!=null)
			{
				// ResetAdd and ResetEdit do what the add and edit buttons do: they show the
				// editing toolbar, replace Event with AddClass or EditClass, and resubmit the main
				// frame's form.
				switch(Session["Event"].ToString())
				{
					case "Delete":
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].itemclassify_main");
						break;
					case "ResetAdd":
						Toolbar1.Visible=false;
						Toolbar2.Visible=true;
						Session.Add("Event","AddClass");
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].itemclassify_main");
						break;
					case "ResetEdit":
						Toolbar1.Visible=false;
						Toolbar2.Visible=true;
						Session.Add("Event","EditClass");
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].itemclassify_main");
						break;
					default:
						break;
				}
			}

			// This runs last, so on first load add, edit and delete always end disabled, whatever
			// ClickNode set above.
			if(!IsPostBack)
			{
				UIUtil.EnableToolbarButton(Toolbar1,"增加",false);
				UIUtil.EnableToolbarButton(Toolbar1,"修改",false);
				UIUtil.EnableToolbarButton(Toolbar1,"删除",false);
			}
			
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent wires the handlers before base.OnInit raises Init, which is why
		/// itemclassify_top_Init runs at all.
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器 
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.sqlConnection1 = new System.Data.SqlClient.SqlConnection();
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Toolbar2.ButtonClick += new System.EventHandler(this.Toolbar2_ButtonClick);
			this.ID = "itemclassify_top";
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.itemclassify_top_Init);

		}
		#endregion

		/// <summary>
		/// Buttons are told apart by the sender's ToString text, so renaming a button ID makes its
		/// branch stop matching.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			//back（退出）
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				
				Session.Remove("Query");
				JSUtil.CloseWindow(this);
				return;
			}
			//增加
			if(sender.ToString()=="ToolbarButton - btnAdd")				
			{
				Toolbar1.Visible=false;
				Toolbar2.Visible=true;
				Session.Add("Event","AddClass");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].itemclassify_main");
				return;
			}
			//修改
			if(sender.ToString()=="ToolbarButton - btnEdit")
			{
				// Edit also sets EKSJL. The save buttons on Toolbar2 clear it again.
				Toolbar1.Visible=false;
				Toolbar2.Visible=true;
				Session.Add("EKSJL","OK");
				Session.Add("Event","EditClass");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].itemclassify_main");
				return;
			}
			//删除
			if(sender.ToString()=="ToolbarButton - btnDelete")
			{
				// Nothing is deleted here. The confirm gets the top frame and the page address
				// with Event=Delete, and Page_Load then acts on that Event.
				JSUtil.Confirm(this,db.Info(1173),"parent.frames[\"frame_top\"].itemclassify_top","itemclassify_top.aspx?Event=Delete");
				return;
			}
			//help
			if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				// A static help file under the application folder is tried first, then a help page
				// registered in the database; if neither exists, an alert is shown.
				if(File.Exists(Server.MapPath("\\brametra")+@"\help\BaseInfo\ProductInfo\itemclassify.htm"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/help/BaseInfo/ProductInfo/itemclassify.htm",250);
					return;
				}

				if(DBUtil.IsHelpExists("BaseInfo/ProductInfo/itemclassify.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/CommonPage/help.aspx?FileName=BaseInfo/ProductInfo/itemclassify.aspx",250);
					return;
				}

				JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
			}
		}

		private void Toolbar2_ButtonClick(object sender, System.EventArgs e)
		{
			//保存退出
			if(sender.ToString()=="ToolbarButton - btnEditExit")
			{
				// Query is removed and then set to "1". The quick-build flags and FiveTableRercode
				// are cleared, so the next load keeps quick build disabled.
				Session.Remove("Query");
				Toolbar1.Visible=true;
				Toolbar2.Visible=false;
				Session.Add("Query","1");
				Session.Remove("FiveTableRercode");
				Session.Remove("KSJL");
				Session.Remove("EditKSJL");
				Session.Remove("EKSJL");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].itemclassify_main");
				return;
			}
			//修改保存
			if(sender.ToString()=="ToolbarButton - btnEditSave")
			{
				// Saving clears the same quick-build flags but leaves Query and FiveTableRercode
				// alone, and sets Event to AddtionNode for the main frame.
				Toolbar1.Visible=true;
				Toolbar2.Visible=false;
				Session.Remove("KSJL");
				Session.Remove("EditKSJL");
				Session.Remove("EKSJL");
				Session.Add("Event","AddtionNode");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].itemclassify_main");
				return;
			}
			//快速建立
			if(sender.ToString()=="ToolbarButton - btnBuild")
			{
				// The button is disabled before the dialog opens. A later load turns it back on
				// only while KSJL is set.
				UIUtil.EnableToolbarButton(Toolbar2,"快速建立",false);
				JSUtil.OpenDialog(this,"itemclassify_remark_dialog.aspx",700,450,"itemclassify_top");
			}
		}

		private void itemclassify_top_Init(object sender, System.EventArgs e)
		{
			// Only on first load, so EditKSJL survives postbacks of this page.
			if(!IsPostBack)
			{
				Session.Remove("EditKSJL");

			}
		}
	}
}
