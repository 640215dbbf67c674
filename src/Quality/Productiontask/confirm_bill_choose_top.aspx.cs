/*
 * Toolbar frame of the bill chooser dialog. It keeps the bill number chosen in the main frame in
 * ViewState, taken from the SelectionNumber query string, and enables the OK button only while a
 * number is held. On OK it copies the number to Session["Oddnumber"], sets window.returnValue to
 * "SubmitForm" and closes the window. Toolbar item 1 toggles between opening the search dialog and
 * showing all bills, signalling the main frame through Session["Event"].
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using System.Data.SqlClient;
using Microsoft.Web.UI.WebControls;
namespace brametra.Quality.Productiontask
{
	public class confirm_bill_choose_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			//防止页面刷新时出现用户未登录情况
			//判断是否登录
			if(Session["uid"]==null||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}

			//从聚焦的event传来的参数(页面版本好号)
			if(Request.QueryString["SelectionNumber"]!=null && Request.QueryString["SelectionNumber"].ToString()!="")
			{
				//选中的产品型号丢到this.viewstate["Oddnumber"]里;
				//再将，则从url中去掉;
				this.ViewState["Oddnumber"]=Request.QueryString["SelectionNumber"];
				//如果是{*null*}则要清掉之前可能存的值
				if(Request.QueryString["SelectionNumber"].ToString()=="{*null*}")
				{
					this.ViewState["Oddnumber"]=null;
				}

				// Resets the form action to the bare page, so later submits from this frame do not
				// replay the old SelectionNumber.
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].confirm_bill_choose_top.action=\"confirm_bill_choose_top.aspx\"");
			}

			//启用/禁用toolbar button
			if(this.ViewState["Oddnumber"]==null)
			{
				UIUtil.EnableToolbarButton(Toolbar1,"确定",false);
			}
			else
			{
				UIUtil.EnableToolbarButton(Toolbar1,"确定",true);
			}

			//处理"search"点击动作
			if(Session["Event"]!=null)
			{
				// This frame only reads the event; the main frame clears it after running the
				// search.
				switch(Session["Event"].ToString())
				{
					case "Search":
						ToolbarButton myToolbarButton;
						// Index 1 is taken to be the search button. Its text switches to the
						// show-all label, so the next click lists every bill.
						myToolbarButton=(ToolbarButton)Toolbar1.Items[1];
						myToolbarButton.Text="全部";
						myToolbarButton.ImageUrl="../../images/all.png";
						//从dialog中传过来的关键字要传到main页面
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].confirm_bill_choose_main");
						break;
					default:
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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			//关闭窗口
			if (sender.ToString()=="ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
				return;
			}
			//确认选择
			if(sender.ToString()=="ToolbarButton - btnOK")
			{	
				//把选中的收料单编号丢进来返回
				Session["Oddnumber"]=this.ViewState["Oddnumber"];
				JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
			}
			ToolbarButton myToolbarButton;
			myToolbarButton=(ToolbarButton)Toolbar1.Items[1];
			//搜索选择
			if(sender.ToString()=="ToolbarButton - btnSearch")
			{
				//当搜索按钮是搜索时弹出搜索的快捷菜单
				if(myToolbarButton.Text=="搜索")
				{
					JSUtil.OpenDialog(this,"../Purchasetask/stock_choose_search_dialog.aspx",240,180,"confirm_bill_choose_top");
				}
				else//当搜索按钮是显示全部单据时
				{
					//改变文字显示
					myToolbarButton.Text="搜索";
					myToolbarButton.ImageUrl="../../images/search.png";
					//传一个event给主页
					Session.Add("Event","ShowAll");
					//显示全部单据
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].confirm_bill_choose_main");
				}
			}
		}

	}
}
