/*
 * Toolbar frame for the material checks. The first load adjusts the toolbar for the user's rights,
 * clears Session["Value"] and can enlarge the dialog from the menu's size setting. Confirm records
 * the checked radio button as Value "1" to "3", sets Event "ShowAll" and submits the main frame.
 * Setup, Output and Print do nothing until a Value exists; Output and Print pass their own Event
 * names to the main frame.
 */
using System;
using System.IO;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.ProductData.Item
{
	public class validation_top : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.RadioButton RadioButton1;
		protected System.Web.UI.WebControls.RadioButton RadioButton2;
		protected Microsoft.Web.UI.WebControls.Toolbar toolbar1;
		protected System.Web.UI.WebControls.RadioButton RadioButton3;
		protected brametra.CustomControl.DialogDblMaxMin DialogDblMaxMin1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"]==null||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
		

			if ( !IsPostBack )
			{
				//根据权限调整toolbar上的按钮
				UIUtil.AdjustToolbar(this.toolbar1,Session["uid"].ToString(),"353"); 

				// Clearing the value keeps Setup, Output and Print inert until a check has been
				// confirmed in this dialog.
				Session.Remove("Value");

				//将对话框设成大窗体
				if(Session["nMenuNO"]!=null)
				{
					// Expects three comma-separated parts with "max" as the third. For example,
					// "800,600,max" maximises the dialog at left and top -1 with width 800 and
					// height 600. Any other shape leaves the dialog unchanged, and a number that
					// fails to parse keeps that dimension's current value.
					string str=DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString());
					if(str!=null)
					{
						string str1=str;
						string[]ss=str1.Split(',');
						if(ss.GetUpperBound(0)==2)
						{
							if(ss[2].ToLower()=="max")
							{
								DialogDblMaxMin1.IsDialogMax=true;
								DialogDblMaxMin1.DialogLeft=-1;
								DialogDblMaxMin1.DialogTop=-1;
								try
								{
									DialogDblMaxMin1.DialogWidth=int.Parse(ss[0]);
								}
								catch{}
								try
								{
									DialogDblMaxMin1.DialogHeight=int.Parse(ss[1]);
								}
								catch{}

							}
						}
					}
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
			this.toolbar1.ButtonClick += new System.EventHandler(this.toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion




		private void toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are matched on the sender's ToString text, which includes the button ID.
			if (sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnConfirm")
			{
				// If no button is checked, Value keeps what it had, which is null after the first
				// load, while ShowAll is still requested.
				if(this.RadioButton1.Checked)
				{
					Session.Add("Value","1");//购制为采购但第一供应商为空
				}
				if(this.RadioButton2.Checked)
				{
					Session.Add("Value","2");//计划方法为空
				}	
				if(this.RadioButton3.Checked)
				{
					Session.Add("Value","3");	//物料编码在产品结构_结构文件不存在
				}

				Session.Add("Event","ShowAll");
				JSUtil.SubmitForm(this,"window.parent.frames[\"frame_main\"].document.forms[0]");
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnSetup")
			{
				if(Session["Value"]!=null)
				{
					JSUtil.OpenDialog(this,"item_setup_dialog.aspx",350,285,"parent.frames[\"frame_main\"].validation_main");
				}
				return;
			}

			if (sender.ToString()=="ToolbarButton - btnOutput")
			{ 
				if(Session["Value"]!=null)
				{
					Session.Add("Event","Output");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].validation_main");
				}
				return ;
			}
			if (sender.ToString()=="ToolbarButton - btnPrint")
			{
				if(Session["Value"]!=null)
				{
					Session.Add("Event","Print");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].validation_main"); 
				}
				return ;
			}
			if (sender.ToString()=="ToolbarButton - btnHelp")
			{
				// Prefers a static help page under the application folder, then help registered in
				// the database, and otherwise shows an alert.
				if (File.Exists(Server.MapPath("\\brametra")+"\\help\\ProductData\\item\\validation.htm"))
				{
					JSUtil.OpenIEWindowRight(this,"../../help/ProductData/item/validation.htm",250); 
				}
				else
				{
					if(DBUtil.IsHelpExists("ProductData/item/validation.aspx"))
					{
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+ "/CommonPage/Help.aspx?FileName=ProductData/item/validation.aspx",250);
					}
					else
					{
						JSUtil.Alert(this,"帮助不存在！");
					}
				}
			}
		}
	}
}
