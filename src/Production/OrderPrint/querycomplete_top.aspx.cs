/*
 * Top frame of a query view. Its Query button opens querycomplete_selectframe_dialog.aspx modally
 * and submits this page when the dialog returns SubmitForm. Page_Load then reads Session["Para"]
 * (field label, start, end, option) and points frame_main and frame_left at the pages for that
 * field. It removes the entry so a later postback does not navigate again. The toolbar also closes
 * the parent window and shows help from a static file or from the database.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.IO;
using Microsoft.Web.UI.WebControls;
namespace brametra.Production.OrderPrint
{
	/// <summary>
	/// querycomplete_top 的摘要说明。
	/// </summary>
	public class querycomplete_top : System.Web.UI.Page
	{
		/// <summary>
		/// A toolbar whose Exit, Help and Query buttons are told apart by sender.ToString() in
		/// Toolbar1_ButtonClick.
		/// </summary>
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		/// <summary>
		/// Runs on every load, including the submit the Query script performs after the dialog
		/// returns. With no Session["Para"] it does nothing.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			//从querycomplete_selectframe_frame返回的查询条件Para
			if(Session["Para"] != null)
			{
				//判断返回的值是否为生产订单号
				if(((string[])Session["Para"])[0] == "生产订单号")
				{
					//转向至主视窗和左视窗，并传递查询条件
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main\"].location=\"querycomplete_main_open.aspx?OorC=" + base.Server.UrlEncode(((string [])Session["Para"])[3]) + "\"");
						// Each label maps to a main and left page with the same suffix (_open,
						// _sale, _stuff, _date, _dept). The left frame also gets start and end as
						// FW1 and FW2, all URL-encoded so symbols in values survive the query
						// string.
						JSUtil.ExecuteBlock(this, "parent.frames[\"frame_left\"].location=\"querycomplete_left_open.aspx?OorC=" + Server.UrlEncode(((string[])Session["Para"])[3]) + "&FW1=" + Server.UrlEncode(((string[])Session["Para"])[1]) + "&FW2=" + Server.UrlEncode(((string[])Session["Para"])[2]) + "\"");
				}
					//判断返回的值是否为销售订单号码
				if(((string[])Session["Para"])[0] == "销售订单号码")
				{
					//转向至主视窗和左视窗，并传递查询条件
					JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main\"].location=\"querycomplete_main_sale.aspx?OorC=" + base.Server.UrlEncode(((string [])Session["Para"])[3]) + "\"");
					JSUtil.ExecuteBlock(this, "parent.frames[\"frame_left\"].location=\"querycomplete_left_sale.aspx?OorC=" + Server.UrlEncode(((string[])Session["Para"])[3]) + "&FW1=" + Server.UrlEncode(((string[])Session["Para"])[1]) + "&FW2=" + Server.UrlEncode(((string[])Session["Para"])[2]) + "\"");
				}

					//判断返回的值是否为物料编号
				if(((string[])Session["Para"])[0] == "物料编号")
				{
					//转向至主视窗和左视窗，并传递查询条件
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main\"].location=\"querycomplete_main_stuff.aspx?OorC=" + base.Server.UrlEncode(((string [])Session["Para"])[3]) + "\"");
						JSUtil.ExecuteBlock(this, "parent.frames[\"frame_left\"].location=\"querycomplete_left_stuff.aspx?OorC=" + Server.UrlEncode(((string[])Session["Para"])[3]) + "&FW1=" + Server.UrlEncode(((string[])Session["Para"])[1]) + "&FW2=" + Server.UrlEncode(((string[])Session["Para"])[2]) + "\"");
				}
					//判断返回的值是否为预完工日
				if(((string[])Session["Para"])[0] == "预完工日")
				{
					//转向至主视窗和左视窗，并传递查询条件
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main\"].location=\"querycomplete_main_date.aspx?OorC=" + base.Server.UrlEncode(((string [])Session["Para"])[3]) + "\"");
						JSUtil.ExecuteBlock(this, "parent.frames[\"frame_left\"].location=\"querycomplete_left_date.aspx?OorC=" + Server.UrlEncode(((string[])Session["Para"])[3]) + "&FW1=" + Server.UrlEncode(((string[])Session["Para"])[1]) + "&FW2=" + Server.UrlEncode(((string[])Session["Para"])[2]) + "\"");
				}
					//判断返回的值是否为生产部门
				if(((string[])Session["Para"])[0] == "生产部门")
				{
					//转向至主视窗和左视窗，并传递查询条件
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main\"].location=\"querycomplete_main_dept.aspx?OorC=" + base.Server.UrlEncode(((string [])Session["Para"])[3]) + "\"");
						JSUtil.ExecuteBlock(this, "parent.frames[\"frame_left\"].location=\"querycomplete_left_dept.aspx?OorC=" + Server.UrlEncode(((string[])Session["Para"])[3]) + "&FW1=" + Server.UrlEncode(((string[])Session["Para"])[1]) + "&FW2=" + Server.UrlEncode(((string[])Session["Para"])[2]) + "\"");
				}
				//清空Session值，防止在返回时重复判断
				this.Session.Remove("Para");
			}
		}

		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP+ 窗体设计器所必需的。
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

		//点击自定义WEB工具条图标事件
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			//求证退出按钮
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
				//清空Session值
				this.Session.Remove("Event");
				//关闭当前对话框
				JSUtil.CloseParent(this);
				return;
			}
				//求证帮助按钮
			else if(sender.ToString() == "ToolbarButton - btnHelp")
			{
				//如果Help文件夹中含有querycomplete.htm档案，则显示帮助档案
				if(File.Exists(this.Server.MapPath(this.Request.ApplicationPath) + "\\help\\Production\\OrderPrint\\querycomplete.htm"))
				{
					//打开IE窗口form右侧显示帮助档案
					JSUtil.OpenIEWindowRight(this, this.Request.ApplicationPath + "/help/Production/OrderPrint/querycomplete.htm", 250);
				}
				//否则将在数据库中取栏位的帮助信息显示
				else if(DBUtil.IsHelpExists("Production/OrderPrint/querycomplete.aspx") == true)
				{
					//打开IE窗口form右侧显示帮助档案
					JSUtil.OpenIEWindowRight(this, this.Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=Production/OrderPrint/querycomplete.aspx", 250);
				}
				else
				{
					//提示该栏位无帮助信息
					//实例化一个HexieDataBase对象
					ZenberiaDataBase zenberiaDataBase = new ZenberiaDataBase();
					// With neither a help file nor database help, the alert text comes from
					// ZenberiaDataBase.Info for code 1400.
					JSUtil.Alert(this, zenberiaDataBase.Info(1400));
				}
			}
			else if(sender.ToString() == "ToolbarButton - btnQuery")
			{
				// showModalDialog blocks the script until the dialog closes and yields its
				// returnValue. Only SubmitForm causes this page to be submitted, which brings
				// Page_Load back with Session["Para"] set.
				string retValue = "retValue=window.showModalDialog(\"querycomplete_selectframe_dialog.aspx\",null,\"dialogWidth:320px;dialogHeight:240px;help:no;unadorned:yes;resizable:no;status:no;edge:raised;center:yes\");\n";
				retValue = retValue + "   if(retValue!=null && retValue==\"SubmitForm\")\n";
				retValue = retValue + "        querycomplete_top.submit();\n";
				JSUtil.ExecuteBlock(this,retValue);
			}
		}
	}
}
