/*
 * Drives an editing toolbar and passes commands to form input02 in frame02 through
 * Session["input00_EventArgs"]. Each button writes a command word such as AddNew, EditData,
 * AddOneRow, SaveAdd, SaveEdit or CutRow, then submits frame02's form. On later loads the page
 * reads a result word from the same key, adjusts the toolbar and clears the key. The Save button's
 * caption also serves as state, recording whether the pending save is an add or an edit.
 */
using System;
using System.Data.OleDb;
using System.Drawing.Printing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using CrystalDecisions.CrystalReports.Engine; 
using System.Web.Mail;
using System.IO;
using DataTransformService;
using Microsoft.Web.UI.WebControls;

namespace brametra.PlanManage.MrpSource
{
	/// <summary>
	/// input00 的摘要说明。
	/// </summary>
	public class input00 : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// A result can also arrive in the query string. It is copied into Session so the
			// switch below handles both routes the same way.
			if (Request.QueryString["input00_EventArgs"]!=null)
			{
				Session.Add("input00_EventArgs",Request.QueryString["input00_EventArgs"]);
				JSUtil.ExecuteBlock(this,"input00.action=\"input00.aspx\"");
			}
			if (Session["input00_EventArgs"]!=null)
			{

				switch (Session["input00_EventArgs"].ToString().Trim())//有关数据库操作后
				{
					// Re-enables the row buttons that a Save click disabled.
					case "ValueIsNotRepeat"://输入的值不可重复
						Session.Remove("input00_EventArgs");
						UIUtil.EnableToolbarButtonByID(Toolbar1,"btnAddRow",true);//添加产品
						UIUtil.EnableToolbarButtonByID(Toolbar1,"btnCutRow",true);//剪切产品
						break;
					case "SaveSucceed":
						ToolbarButton MyButton=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSave");
						Session.Remove("input00_EventArgs");
						MyButton.Text="保存";
                        UIUtil.EnableToolbarButtonByID(Toolbar1,"btnSave",false);
						break;
					// DeleteData returns without removing the key, so the value is still in
					// Session when frame02's form is submitted.
					case "DeleteData":
						JSUtil.SubmitForm(this,"top.frames['frame02'].input02");
						return;
					case "NotExist":
						ToolbarButton MyButton1=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSave");
						Session.Remove("input00_EventArgs");
						MyButton1.Text="保存";
						UIUtil.EnableToolbarButtonByID(Toolbar1,"btnSave",false);
						break;
					default:
						Session.Remove("input00_EventArgs");
						break;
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
			this.Toolbar1.ButtonClick+=new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)

		{
			if (sender.ToString()=="ToolbarButton - btnExit") //退出
			{
				JSUtil.CloseWindow(this);
			}
			else if (sender.ToString()=="ToolbarButton - btnAdd") //增加
			{

				//增加预测销售单
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnSave",true);
				Session.Add("input00_EventArgs","AddNew");
				JSUtil.SubmitForm(this,"top.frames['frame02'].input02");
				return;
			}
			else if (sender.ToString()=="ToolbarButton - btnEdit")  //修改
			{

					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnSave",true);
					//设置保存按纽标题
					ToolbarButton MyButton2=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSave");
					MyButton2.Text="保存修改";
					Session.Add("input00_EventArgs","EditData");
					JSUtil.SubmitForm(this,"top.frames['frame02'].input02"); 
					return;
				
			}
			else if (sender.ToString()=="ToolbarButton - btnAddRow")  //增加一行
			{
				ToolbarButton MyButton3=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSave");
				MyButton3.Text="保存增加";
				Session.Add("input00_EventArgs","AddOneRow");
				JSUtil.SubmitForm(this,"top.frames['frame02'].input02");
				return;
			}
			else if (sender.ToString()=="ToolbarButton - btnSave")//保存
			{
				ToolbarButton MyButton7=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSave");
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnAddRow",false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnCutRow",false);
				// The caption chooses the command. Add Row sets it to 保存增加, so Save sends SaveAdd;
				// Edit sets it to 保存修改, so Save sends SaveEdit. Any other caption is reset to 保存
				// and nothing is submitted.
				switch (MyButton7.Text)
				{
					case "保存增加":
						Session.Add("input00_EventArgs","SaveAdd");  
						JSUtil.SubmitForm(this,"top.frames['frame02'].input02");
						return;
					case "保存修改":
						Session.Add("input00_EventArgs","SaveEdit");  
						JSUtil.SubmitForm(this,"top.frames['frame02'].input02");
						return;
					default:
						MyButton7.Text="保存";
						break;
				}
			}
			else if (sender.ToString()=="ToolbarButton - btnCutRow")//剪切一行
			{
				Session.Add("input00_EventArgs","CutRow");
				JSUtil.SubmitForm(this,"top.frames['frame02'].input02");
				return;
			}
			else if (sender.ToString()=="ToolbarButton - btnDelete") //删除
			{
				// If the user confirms, input00 in frame00 is sent to input00.aspx with
				// input00_EventArgs=DeleteData. Page_Load copies that value into Session and turns
				// it into a submit of frame02.
				JSUtil.Confirm(this,"你真的要删除这条订单吗？","top.frames['frame00'].input00","input00.aspx?input00_EventArgs=DeleteData"); 

				return;
			}
			else if (sender.ToString()=="ToolbarButton - btnQuery")//查询
			{
				JSUtil.OpenDialog(this,"input03.aspx",500,330,"top.frames['frame01'].input01");
				return;
			}
			else if (sender.ToString()=="ToolbarButton - btnHelp") 
			{	
				// A static help page under the application folder is preferred. Otherwise, help
				// stored in the database is shown through Help.aspx, and if neither exists,
				// message 1400 is shown.
				if(System.IO.File.Exists(this.Server.MapPath(Request.ApplicationPath)+"\\help\\PlanManage\\MrpSource\\input.htm"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/help/PlanManage/MrpSource/input.htm",250);
				}
				else if(DBUtil.IsHelpExists("PlanManage/MrpSource/input.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=PlanManage/MrpSource/input.aspx",250);
				}
				else
				{
					JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
				}
				return;
			}
		}
	}
}
