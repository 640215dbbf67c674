/*
 * Runs the toolbar frame of the slip screen and drives the other frames through Session["Event"]
 * and form submits. Toolbar1 is the browse toolbar with search, filter, add, help and exit
 * buttons. ToolbarAdd is shown while a new slip is being edited, with cancel, delete-row and save
 * buttons. Save sets "AddSave" and submits createformal_main_topAdd, which on a failed check
 * submits this page back with "AddSaveMiss" so Page_Load can show ToolbarAdd again.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.IO;
using Microsoft.Web.UI.WebControls;
namespace brametra.inventory.Production
{
	/// <summary>
	/// createformal_top 的摘要说明。
	/// </summary>
	public class createformal_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar ToolbarAdd;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
	
		#region 窗体事件
		private void Page_Load(object sender, System.EventArgs e)
		{
			//检查权限
			if (Session["uid"] == null || Session["uid"].ToString() =="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			//-------------------------------------------------------------------------------
			//Toolbar的处理
			//-------------------------------------------------------------------------------
			if(Session["Event"] !=null)
			{                
				// After "Search" or "Filter", the matching button shows 全部 with the all.png image
				// and the left frame is resubmitted. A later click on that button restores it and
				// sends "ShowAll".
				switch(Session["Event"].ToString())
				{ 
					//搜索按钮处理
					case "Search":
						((ToolbarLabel)(UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch"))).Text="全部";
						((ToolbarLabel)(UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch"))).ImageUrl="../../images/all.png";	
						JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].createformal_left");
						break;

						//筛选按钮处理
					case "Filter":
						((ToolbarLabel)(UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter"))).Text="全部";
						((ToolbarLabel)(UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter"))).ImageUrl="../../images/all.png";	
						JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].createformal_left");
						break;
					// A failed save brings ToolbarAdd back, and clearing the event stops the next
					// load from repeating this.
					case "AddSaveMiss":
						Toolbar1.Visible=false;
						ToolbarAdd.Visible=true;
						Session["Event"]=null;
						break;
				}
			}
		}
		#endregion
	

		#region 自定义函数
		/***************************************************************************
		 * Function Name:     Delete()
		 * Description   :     删除动作
		 * Input         :     strID
		 * Output        :     无返回值
		 * ***************************************************************************/
		private void Delete(string strID)
		{

			//定义临时类
			DBZenberia dbZenberia=new DBZenberia();

			//如果该记录状态部分OP(锁定状态)，则该记录不能被删除；如果是OP则直接删除记录
			string strCmd="Delete from 仓储库存_业务子表 where  业务编号='8101' and  单据编号='" + this.ViewState["SelectionNumber"].ToString().Replace("'","''") + "' and exists(select 1 from 仓储库存_业务主表 m where m.状态='OP' and m.业务编号='8101' and m.单据编号='" + this.ViewState["SelectionNumber"].ToString().Replace("'","''") + "')\nDelete from 仓储库存_业务主表 where 状态='OP' and  业务编号='8101' and  单据编号='" + this.ViewState["SelectionNumber"].ToString().Replace("'","''") + "'" ;

			// The detail rows and the header are deleted only while the slip is in state 'OP'.
			try
			{
				// The detail rows are deleted before the header because their exists check needs
				// the OP header still present; deleting the header first would leave the detail
				// rows in place.
				dbZenberia.ExecuteDeleteCommand(strCmd);
			}
			catch (Exception Err)
			{
				// A database error becomes an alert with its message instead of propagating.
				JSUtil.Alert(this,"删除仓储库存_业务主表与仓储库存_业务子表出错，出错原因为：" + Err.Message.ToString());
			}
		}
		#endregion


		#region web 窗体设计器生成的代码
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
			this.ToolbarAdd.ButtonClick += new System.EventHandler(this.ToolbarAdd_ButtonClick);

			this.Load += new System.EventHandler(this.Page_Load);
		}

		#region Toolbar 处理函数(Toolbar1、ToolbarAdd)

		/// <summary>
		/// Toolbar1的处理函数
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, EventArgs e)
		{
			// Buttons are told apart by the sender's ToString text "ToolbarButton - " plus the
			// button id, so renaming an id requires changing these strings too.
			if (sender.ToString()=="ToolbarButton - btnExit") 
			{
				JSUtil.CloseWindow(this);
			}

			if (sender.ToString()=="ToolbarButton - btnSearch") 
			{
				// The button's label serves as its state: 搜索 opens the search dialog, while any
				// other label restores 搜索 and asks the left frame for all rows with "ShowAll".
				if (((ToolbarLabel)(UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch"))).Text=="搜索")
				{
					JSUtil.OpenDialog(this,"../Purchase/search_dialog.aspx",280,120,"parent.frames[\"frame_top\"].createformal_top");
				}
				else
				{
					//更改按钮显示图片及文本
					((ToolbarLabel)(UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch"))).Text="搜索";
					((ToolbarLabel)(UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch"))).ImageUrl="../../images/search.png";	
					Session["Event"]="ShowAll";
					JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].createformal_left");
				}
			}

			if (sender.ToString()=="ToolbarButton - btnFilter") 
			{
				// The filter button follows the same label-as-state rule, with 筛选 opening the
				// filter dialog.
				if (((ToolbarLabel)(UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter"))).Text=="筛选")
				{
					JSUtil.OpenDialog(this,"createformal_filter_dialog.aspx",385,320,"parent.frames[\"frame_top\"].createformal_top");
				}
				else
				{
					//更改按钮显示图片及文本
					((ToolbarLabel)(UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter"))).Text="筛选";
					((ToolbarLabel)(UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter"))).ImageUrl="../../images/search.png";	
					Session["Event"]="ShowAll";
					JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].createformal_left");
				}
			}

			// Add swaps to ToolbarAdd and loads both main frames with the add pages, which start a
			// new slip on their first request.
			if (sender.ToString()=="ToolbarButton - btnAdd") 
			{
				//隐藏掉toolbar
				Toolbar1.Visible=false;
				ToolbarAdd.Visible=true;

				//下框架窗体重载
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"createformal_main_topAdd.aspx\"");
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"createformal_main_downAdd.aspx\"");
			}

			if (sender.ToString()=="ToolbarButton - btnHelp") 
			{
				// A static help file under the application's help folder is preferred, then help
				// known to DBUtil.IsHelpExists, and otherwise an alert is shown.
				if (File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\inventory\\production\\createformal.htm"))
				{
					JSUtil.OpenIEWindowRight(this,"../../help/inventory/production/createformal.htm",250);
				}
				else if (DBUtil.IsHelpExists("inventory/production/createformal.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=inventory/production/createformal.aspx",250);
				}
				else
				{
					JSUtil.Alert(this,"帮助不存在！");
				}
			}
		}

		/// <summary>
		/// ToolbarAdd的处理函数
		/// </summary>
		private void ToolbarAdd_ButtonClick(object sender, EventArgs e)
		{
			if (sender.ToString()=="ToolbarButton - btnCancel") 
			{
				Toolbar1.Visible=true;
				ToolbarAdd.Visible=false;

	
				// Cancel restores Toolbar1 and reloads the show pages for
				// ViewState["SelectionNumber"] when it is set, or without a number otherwise,
				// which leaves their boxes empty.
				if (this.ViewState["SelectionNumber"]!=null)
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"createformal_main_topShow.aspx?strNumber=" + Server.UrlEncode(this.ViewState["SelectionNumber"].ToString()) + "\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"createformal_main_downShow.aspx?strNumber=" + Server.UrlEncode(this.ViewState["SelectionNumber"].ToString()) + "\"");
				}
				else
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"createformal_main_topShow.aspx\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"createformal_main_downShow.aspx\"");
				}
			}

			if (sender.ToString()=="ToolbarButton - btnDelRow") 
			{
				//删除一行
				Session["Event"]="DelRow";
				// DelRow is carried out by the lower add frame, which is submitted with the event
				// set.
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].createformal_main_downAdd");
			}

			if (sender.ToString()=="ToolbarButton - btnSave") 
			{
				// Toolbar1 is restored before the header is checked; if the check fails,
				// createformal_main_topAdd sends back "AddSaveMiss" and ToolbarAdd returns.
				Toolbar1.Visible=true;
				ToolbarAdd.Visible=false;

				Session["Event"]="AddSave";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_top\"].createformal_main_topAdd");
			}
		}
		#endregion
		#endregion
	}
}
