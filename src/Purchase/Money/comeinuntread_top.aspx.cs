/*
 * Code-behind for the top toolbar frame of a multi-frame page. Each toolbar click posts back here,
 * and the handler mostly answers by emitting client script that drives the sibling frames
 * frame_main1, frame_left and frame_hidden through parent.frames. Edit and Save first record an
 * "Event" entry in Session. Their script then checks fields in the other frames and either submits
 * comeinuntread_main1 or alerts and submits the hidden frame. Give-up clears that entry, Query
 * opens a dialog, Exit closes the parent window and Help opens a side window.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.Purchase.Money
{
	/// <summary>
	/// comeinuntread_top 的摘要说明。
	/// </summary>
	public class comeinuntread_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		/// <summary>
		/// Re-added on every load, postbacks included; the page's client script must define
		/// myMouse1 and myMouse2.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面

			
			Toolbar1.Attributes.Add("OnMouseMove","myMouse1()");
			Toolbar1.Attributes.Add("OnMouseEnter","myMouse1()");
			Toolbar1.Attributes.Add("OnMouseDown","myMouse1()");
			Toolbar1.Attributes.Add("OnMouseOut","myMouse2()");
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
			this.Init += new System.EventHandler(this.comeinuntread_top_Init);
		}
		#endregion

		private void comeinuntread_top_Init(object sender, System.EventArgs e)
		{

		}

		/// <summary>
		/// Buttons are told apart by comparing sender.ToString() with "ToolbarButton - " plus the
		/// button id, so renaming a button id breaks its branch. The checks are separate ifs, and
		/// only Edit and Save return early.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			//退出
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
				

			}
			
			//查询
			if(sender.ToString()=="ToolbarButton - btnQuery")
			{
				//打开左边的查询窗体
				JSUtil.OpenDialog(this, "../Order/comeinuntread_query.aspx", 340, 240,"parent.frames[\"frame_left\"].comeinuntread_left");
			}
			//修改
			if(sender.ToString()=="ToolbarButton - btnEdit")
			{
				// Set before the client-side checks run, so it stays set even when the script
				// below only alerts.
				Session.Add("Event","Edit");
				// The script is built as one string and registered under a key suffixed with
				// DateTime.Now, so clicks in different seconds never share a key.
				string scripts="<script language=javascript>";

				//--------
				scripts+="if(parent.frames[\"frame_main1\"].comeinuntread_main1.document.all.txtPayment.disabled==false)\n";
				// Each refusing branch alerts and then submits frame_hidden, so the hidden page
				// gets the request instead of the main frame.
				scripts+="{  alert('已经在修改状态！');parent.frames[\"frame_hidden\"].comeinuntread_hidden.submit();}\n";
				scripts+="else \n";
				scripts+="if(parent.frames[\"frame_main1\"].comeinuntread_main1.document.all.txtCheck_AcceptNum.value==\"\")\n ";
				scripts+="{  alert('请选择一验收单进行修改！');parent.frames[\"frame_hidden\"].comeinuntread_hidden.submit();}\n";
				scripts+="else \n";
				scripts+="if(parent.frames[\"frame_left\"].comeinuntread_left.document.all.myState.value==\"CP\")\n ";
				scripts+="{  alert('本单据已转应付，不可修改或删除！');parent.frames[\"frame_hidden\"].comeinuntread_hidden.submit();}\n";
				scripts+="else \n";
				// The main frame is reposted to comeinuntread_main1.aspx only when txtPayment is
				// disabled, a check number is filled in and the left frame's myState is not "CP".
				scripts+=" { parent.frames[\"frame_main1\"].comeinuntread_main1.action=\"comeinuntread_main1.aspx\";\n ";
				scripts+="   parent.frames[\"frame_main1\"].comeinuntread_main1.submit();}\n";
				scripts+="</script>";

				//--------

				this.RegisterStartupScript("edit1" + DateTime.Now.ToString(),scripts);
				return;
			}
			//保存
			if(sender.ToString()=="ToolbarButton - btnSave")
			{
				Session.Add("Event","SaveTable_1");
				
				string scripts="<script language=javascript>";

				//--------
				scripts+="if(parent.frames[\"frame_main1\"].comeinuntread_main1.document.all.txtPayment.disabled==true)\n ";
				// This is the reverse of the Edit test: saving submits only when txtPayment is
				// already enabled, that is, while editing.
				scripts+=" { alert('请在修改的时候进行保存！');parent.frames[\"frame_hidden\"].comeinuntread_hidden.submit();}\n";
				scripts+="else \n";
				scripts+="{parent.frames[\"frame_main1\"].comeinuntread_main1.action=\"comeinuntread_main1.aspx\"; parent.frames[\"frame_main1\"].comeinuntread_main1.submit();}\n";

				scripts+="</script>";


				//--------

				this.RegisterStartupScript("save1" +DateTime.Now.ToString(),scripts);
				return ;
			}
			//放弃修改
			if(sender.ToString()=="ToolbarButton - btnGiveUp")
			{
				//清除标记

				Session["Event"]=null;
				
				//刷新
				Session.Add("shownoneinmain1","true");
				// Setting the action first and then submitting reloads comeinuntread_main1 from
				// its own page, with Session shownoneinmain1 set to "true".
				JSUtil.ExecuteStartup(this, "parent.frames[\"frame_main1\"].comeinuntread_main1.action=\"comeinuntread_main1.aspx\";");
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main1\"].comeinuntread_main1");
				
			}
			//帮助
			if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				// Looks first for a static help page on disk, then for database-held help shown
				// through CommonPage/Help.aspx, and otherwise alerts the text returned by
				// ZenberiaDataBase().Info(1400).
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\Purchase\\Money\\comeinuntread.htm"))
					JSUtil.OpenIEWindowRight(this, Request.ApplicationPath+"/help/Purchase/Money/comeinuntread.htm", 250);
				else
				{
					if (DBUtil.IsHelpExists("Purchase/Money/comeinuntread.aspx"))
						JSUtil.OpenIEWindowRight(this, Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=Purchase/Money/comeinuntread.aspx", 250);
					else
						JSUtil.Alert(this, new ZenberiaDataBase().Info( 1400 ));
				}
			}
		}
	}
}
