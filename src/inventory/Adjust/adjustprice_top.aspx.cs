/*
 * Toolbar page of the top frame that drives the other frames of the price-adjustment screen.
 * Events pass between frames through Session["Event"]. A query-string Event is stored there and
 * handled below for Search, Filter and EditSaveMiss, while EditSave is set here and handled by the
 * edit page when this page submits that frame's form. Toolbar1 holds the browsing buttons and
 * ToolbarEdit holds save and cancel; the handlers show one and hide the other. The selected
 * document number is kept in ViewState so the edit button can read it on a postback.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using System.IO;


namespace brametra.inventory.Adjust
{
	/// <summary>
	/// adjustprice_top 的摘要说明。
	/// </summary>
	public class adjustprice_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected Microsoft.Web.UI.WebControls.Toolbar ToolbarEdit;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Session["uid"]== null|| Session["uid"].ToString()=="")   //判断用户是否登录
			{
				Response.Redirect(Request.ApplicationPath +"/PleaseLogin.aspx");
				Response.End();
			}
			if(Request.QueryString["SelectionNumber"]!=null&&Request.QueryString["SelectionNumber"].ToString()!="")
			{	//显示工具按钮条
				Toolbar1.Visible=true;
				ToolbarEdit.Visible=false;

				ViewState["SelectionNumber"]=Request.QueryString["SelectionNumber"];
				// The value "{*null*}" clears the selection.
				if(Request.QueryString["SelectionNumber"].ToString()=="{*null*}")
				{
					ViewState["SelectionNumber"]=null;
				}
				// Resets the action of the form in the top frame to this page without the query
				// string, so a later postback does not carry SelectionNumber or Event again.
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].adjustprice_top.action=\"adjustprice_top.aspx\"");
			}
			if(Request.QueryString["Event"] != null )//自动处理 按钮完成后将主窗口（top）与详细窗口（right）按照 left 进行刷新
			{
				Session["Event"]=Request.QueryString["Event"];
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].adjustprice_top.action=\"adjustprice_top.aspx\"");
			}			


			//界面设置
			if(ViewState["SelectionNumber"]!=null&&ViewState["SelectionNumber"].ToString()!="")
			{
				UIUtil.EnableToolbarButton(Toolbar1,"修改",true);
			}
			else
			{
				UIUtil.EnableToolbarButton(Toolbar1,"修改",false);
			}

			
			if(Request.QueryString["Event"] != null )
			{
				Session["Event"]=Request.QueryString["Event"];
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].adjustprice_top.action=\"adjustprice_top.aspx\"");
			}			

			//按钮的 Server 端处理
			if(Session["Event"] != null)
			{
				Microsoft.Web.UI.WebControls.ToolbarButton myButton;
				// Search and Filter switch their button to "全部" and submit the left frame's form,
				// leaving Session["Event"] set; among the cases here, only EditSaveMiss clears it.
				switch(Session["Event"].ToString())
				{
					case "Search":
						myButton=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
						myButton.Text="全部";	
						myButton.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].adjustprice_left");
						break;
					case "Filter":
						myButton=UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
						myButton.Text="全部";	
						myButton.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].adjustprice_left");
						break;
					case"EditSaveMiss":
						Toolbar1.Visible=false;
						// EditSaveMiss shows the edit toolbar again.
						ToolbarEdit.Visible=true;

						Session["Event"]=null;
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
			this.ToolbarEdit.ButtonClick += new System.EventHandler(this.ToolbarEdit_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion




		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by sender.ToString(), which has the form "ToolbarButton -
			// {id}".
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
			}
			if(sender.ToString()=="ToolbarButton - btnSearch")
			{
				Microsoft.Web.UI.WebControls.ToolbarButton temp=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
				// "搜索" means no search is active, so the dialog opens; any other text, such as
				// "全部", resets the button and asks the left frame to show everything.
				if(temp.Text=="搜索")
				{
					JSUtil.OpenDialog(this,"../Purchase/search_dialog.aspx",280,120,"parent.frames[\"frame_top\"].adjustprice_top");
				}
				else
				{
					temp.Text="搜索";	
					temp.ImageUrl="../../images/all.png";
					Session["Event"]="ShowAll";
					JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].adjustprice_left");
				}
			}
			if(sender.ToString()=="ToolbarButton - btnFilter")
			{
				Microsoft.Web.UI.WebControls.ToolbarButton temp=UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
				if(temp.Text=="筛选")
				{
					JSUtil.OpenDialog(this,"adjustmoney_filter_dialog.aspx",385,320,"parent.frames[\"frame_top\"].adjustprice_top");
				}
				else
				{
					temp.Text="筛选";	
					temp.ImageUrl="../../images/all.png";
					Session["Event"]="ShowAll";
					JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].adjustprice_left");
				}
			}

			if(sender.ToString()=="ToolbarButton - btnEdit")
			{
				//判断并编辑订单
				string strSql="Select  状态 from   仓储库存_调整主表 where   业务编号='ADJI' and  单据编号='" + ViewState["SelectionNumber"].ToString().Replace("'","''") +"'";

				DBZenberia mydb=new DBZenberia();
				if(mydb.ExecuteSelectCommand(strSql,"仓储库存_调整主表")>0)
				{
					Toolbar1.Visible=false;
					ToolbarEdit.Visible=true;			
					// The edit page is loaded into the lower frame with the number URL-encoded,
					// and the save and cancel toolbar is shown.
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"adjustprice_main_downEdit.aspx?strNumber=" +  Server.UrlEncode(ViewState["SelectionNumber"].ToString()) + "\"");
				}
				else
				{
					JSUtil.Alert(this,"此单号已入库或不存在，此操作被终止！");
				}
			}
			if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				// A static help file is tried first, then a help entry from the database, and an
				// alert is shown only when neither exists.
				if(File.Exists(Server.MapPath(Request.ApplicationPath) +"\\help\\inventory\\Adjust\\adjustprice.htm"))
				{
					JSUtil.OpenIEWindowRight(this,"../../help/inventory/Adjust/adjustprice.htm",250);
				}
				else if(DBUtil.IsHelpExists("inventory/Adjust/adjustprice.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath +"/CommonPage/Help.aspx?FileName=inventory/Adjust/adjustprice.aspx",250);

				}
				else
				{
					JSUtil.Alert(this,"帮助不存在！");
				}
			}
		}

		private void ToolbarEdit_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnEditCancel")
			{
				// Cancel restores the browsing toolbar and reloads the read-only page, with the
				// number when one is selected.
				Toolbar1.Visible=true;
				ToolbarEdit.Visible=false;

				//刷新页面
				if(ViewState["SelectionNumber"]!=null)
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"adjustprice_main_downShow.aspx?strNumber=" +  Server.UrlEncode(ViewState["SelectionNumber"].ToString()) + "\"");
				}
				else
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"adjustprice_main_downShow.aspx\"");
				}
			}
			if(sender.ToString()=="ToolbarButton - btnEditSave")
			{
				Toolbar1.Visible=true;
				ToolbarEdit.Visible=false;

				// The toolbar switches back before the save result is known; the edit page reads
				// this event on the submit below, saves, and then redirects itself.
				Session["Event"]="EditSave";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].adjustprice_main_downEdit");
			}
		}

	}
}
