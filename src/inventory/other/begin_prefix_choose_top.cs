/*
 * Toolbar frame that sits above begin_prefix_choose_main and controls it through Session values.
 * The confirm button is enabled only while Session["Selection"] holds a row. After the search or
 * filter dialogs set Session["Event"], the matching button becomes a reset button. Confirm copies
 * the selection to Session["thingNumber"] and closes the dialog. A reset sets Event to ShowAll and
 * resubmits the main frame.
 */
namespace brametra.inventory.other
{
	using System;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;

	public class begin_prefix_choose_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
			if(Session["uid"]==null||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}

			if(!Page.IsPostBack)
			{
				// A freshly opened dialog starts with no selection, so confirm starts disabled.
				Session["Selection"]=null;
				if(Session["Group"]!=null)
				{
					// Builds the same restriction the main frame uses, kept here so the filter
					// dialog can be given it.
					ViewState["strWhere"] = " 组别='"+Session["Group"].ToString().Replace("'","''")+"' and  级数='2'  and  禁用='N'"; 
				}
			}

			if(Session["Selection"]==null)//没有选择
			{
				UIUtil.EnableToolbarButton(Toolbar1,"确定",false);
			}
			else
			{
				UIUtil.EnableToolbarButton(Toolbar1,"确定",true);
			}

			if(Session["Event"]!=null)
			{
				switch (Session["Event"].ToString())
				{
					// The search dialog has set Event and the term. The main frame is resubmitted
					// to run the search and clears Event, while this button changes its caption so
					// that its next click resets the list.
					case"Search":
						ToolbarButton theButton_Search = (ToolbarButton) Toolbar1.Items[1];//得到按钮对象
						theButton_Search.Text="全部";
						theButton_Search.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].begin_prefix_choose_main");
						break;
					case "Filter":
						ToolbarButton theButton_Filter = ( ToolbarButton ) Toolbar1.Items[2];//得到按钮对象
						theButton_Filter.Text = "全部";
						theButton_Filter.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].begin_prefix_choose_main");
						break;
				}
			}
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// 对于 ASP.NET Web 窗体设计器是必需的
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法这一 - 不要使用
		/// 代码编辑器修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the sender's string form, which contains the button ID.
			if(sender.ToString()=="ToolbarButton - btn_Exit")
			{
				JSUtil.CloseWindow(this);				
				return;
			}
			if(sender.ToString()=="ToolbarButton - btn_Confirm")
			{
				Session["thingNumber"]=Session["Selection"];
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);				
			}
			ToolbarButton theButton_Search = (ToolbarButton)Toolbar1.Items[1];//得到按钮对象
			if(sender.ToString()=="ToolbarButton - btn_Search")
			{
				// The caption doubles as state: "搜索" means no search is active, and any other
				// caption means one is, so a click clears it.
				if(theButton_Search.Text=="搜索")
				{
					JSUtil.OpenDialog(this,"begin_search_dialog.aspx",320,140,"parent.frames[\"frame_top\"].begin_prefix_choose_top");
				}
				else
				{
					theButton_Search.Text="搜索";
					theButton_Search.ImageUrl="../../images/search.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].begin_prefix_choose_main");
				}
				return;
			}
			ToolbarButton theButton_Filter = ( ToolbarButton ) Toolbar1.Items[2];//得到按钮对象
			if(sender.ToString()=="ToolbarButton - btn_Filter")
			{
				if(theButton_Filter.Text=="筛选")
				{
					// Passes the group restriction to the filter dialog through Session.
					Session["SelectIF"] = ViewState["strWhere"];
					JSUtil.OpenDialog(this,"begin_prefix_choose_filter_dialog.aspx",385,320,"parent.frames[\"frame_top\"].begin_prefix_choose_top");
				}
				else
				{
					theButton_Filter.Text="筛选";
					theButton_Filter.ImageUrl="../../images/filter.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].begin_prefix_choose_main");
				}
			}
		}

	}
}
