/*
 * Toolbar frame of a frameset that also holds frame_main and frame_left. Choosing a view opens a
 * modal dialog, and when the dialog returns "SubmitForm" the page posts back. Page_Load then reads
 * Session["ChoosedItem"], keeps it in ViewState and reloads both frames with the sales-order or
 * material-number pages. Edit, Save and Quit buttons put the action in Session["Event"] and submit
 * the main frame's form, which is chosen from the ViewState value.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Production.Order
{
	/// <summary>
	/// lockplan_top 的摘要说明。
	/// </summary>
	public class lockplan_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(!IsPostBack)
			{
				// On first load, leftover session values are cleared so a stale choice cannot
				// switch the frames on the first postback.
				if(Session["arrPara"]!=null)Session.Remove("arrPara");
				if(Session["ChoosedItem"]!=null)Session.Remove("ChoosedItem");
			}
			else
			{
				if (Session["ChoosedItem"]!=null)//完成菜单选择
				{
					// Copied into ViewState because the Session entry is removed below, and later
					// button handlers still need the choice.
					this.ViewState.Add("ChoosedItem",Session["ChoosedItem"].ToString());
					if (Session["ChoosedItem"].ToString()=="按照—销售订单单号")//显示缺料单的窗口
					{
						JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main\"].location=\"lockplan_main.aspx\"");
						JSUtil.ExecuteBlock(this,"parent.frames[\"frame_left\"].location=\"lockplan_left.aspx\"");
					}
					if (Session["ChoosedItem"].ToString()=="按照—物料编号")//显示物料编号缺料单窗口
					{
						JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main\"].location=\"lockplan_mainstuffclassify.aspx\"");
						JSUtil.ExecuteBlock(this,"parent.frames[\"frame_left\"].location=\"lockplan_leftstuffclassify.aspx\"");
					}
					// Removed so later postbacks, such as toolbar clicks, do not reload the frames
					// again.
					Session.Remove("ChoosedItem");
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
			this.Toolbar1.ButtonClick += new EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)//响应菜单点击事件
		{
			// Buttons are matched by sender.ToString(), which has the form "ToolbarButton - " plus
			// the button ID, so renaming a button breaks its branch.
			if (sender.ToString()=="ToolbarButton - btnChoose")//菜单选择
			{
				// Only a dialog return value of "SubmitForm" submits this form; closing the dialog
				// or returning any other value causes no postback.
				String strScript =	" retValue=window.showModalDialog(\"lockplan_choose_dialog.aspx\",null,\"dialogWidth:355px;dialogHeight:250px;help:no;unadorned:yes;resizable:no;status:no;edge:raised;center:yes\");\n";
					strScript+=		"	if (retValue!=null)\n";
					strScript+=		"	{\n";
					strScript+=		"		if (retValue==\"SubmitForm\")\n";
					strScript+=     "			lockplan_top.submit();\n";
					strScript+=		"	}\n";
				JSUtil.ExecuteBlock(this, strScript);//显示选择对话框
				return;
			}
			if (sender.ToString()=="ToolbarButton - btnExit")//退出
			{
				if(Session["arrPara"]!=null)Session.Remove("arrPara");
				if(Session["ChoosedItem"]!=null)Session.Remove("ChoosedItem");
				if(Session["Event"]!=null)Session.Remove("Event");
				JSUtil.CloseParent(this);//关闭该页面
				return;
			}
            if (sender.ToString() == "ToolbarButton - btnEdit")//把编辑动作传递到下层
			{
				if (Session["Event"]!=null)this.Session.Remove("Event");
				// The main-frame page reads Session "Event" to know which action to run when its
				// form is submitted.
				Session.Add("Event","Edit");
				// With no choice stored yet, the sales-order form is used. A stored value matching
				// neither text submits nothing, but leaves Event set.
				if (this.ViewState["ChoosedItem"]==null||(string)this.ViewState["ChoosedItem"]=="按照—销售订单单号")//提交表单
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].lockplan_main");
				else if ((string)this.ViewState["ChoosedItem"]=="按照—物料编号")
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].lockplan_mainstuffclassify");
				return;
			}
            if (sender.ToString() == "ToolbarButton - btnSave")//把保存动作传递到下层
			{
				if (Session["Event"]!=null)this.Session.Remove("Event");
				// Same routing as Edit, with the action Save.
				Session.Add("Event","Save");
				if (this.ViewState["ChoosedItem"]==null||(string)this.ViewState["ChoosedItem"]=="按照—销售订单单号")//提交表单
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].lockplan_main");
				else if ((string)this.ViewState["ChoosedItem"]=="按照—物料编号")
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].lockplan_mainstuffclassify");
				return;
			}
            if (sender.ToString() == "ToolbarButton - btnQuit")//把结算动作传递到下层
			{
				if (Session["Event"]!=null)this.Session.Remove("Event");
				// Same routing as Edit, with the action Quit.
				Session.Add("Event","Quit");
				if (this.ViewState["ChoosedItem"]==null||(string)this.ViewState["ChoosedItem"]=="按照—销售订单单号")//提交表单
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].lockplan_main");
				else if ((string)this.ViewState["ChoosedItem"]=="按照—物料编号")
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].lockplan_mainstuffclassify");
				return;
			}
            if (sender.ToString() == "ToolbarButton - btnHelp")//帮助系统
			{
				String strUrl="";
				//打开帮助文档
				//1.的到页面硬盘上的绝对路径
				//2.检查页面是否存在相对应的帮助文档
				//        如果存在,弹出该帮助文档
				//        不存在,弹出错误提示
				if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\Production\\Order\\lockplan.htm"))
				{
                    strUrl = Request.ApplicationPath + "/help/Production/Order/lockplan.htm";
					JSUtil.OpenIEWindowRight(this, strUrl, 250);
				}
				else
				{
					if (DBUtil.IsHelpExists("Production/Order/lockplan.aspx"))
					{
                        strUrl = Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=Production/Order/lockplan.aspx";
						JSUtil.OpenIEWindowRight(this, strUrl, 250);
					}
					else
					{
						ZenberiaDataBase pp = new ZenberiaDataBase();
						// Shows the text that Info returns for code 1400.
						JSUtil.Alert(this, pp.Info(1400));
					}
				}
				return;
			}
		}
	}
}
