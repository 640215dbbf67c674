/*
 * Runs the toolbar frame above the grid. It keeps the row the grid frame reports, enables OK only
 * while one is held, and opens the search or filter dialogs. A SelectionNumber query string from
 * the grid frame is split on ';' into ViewState["Selection"], which OK copies to
 * Session["OddNumber"] before closing. When a dialog leaves Session["Event"] as Search or Filter,
 * the matching button turns into 全部 (all) and the grid frame's form is submitted so it applies the
 * event. Clicking 全部 sets ShowAll and resubmits.
 */
namespace brametra.Quality.Purchasetask {
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;

	/// <summary>
	///		edit_choose_top 的摘要说明。
	/// </summary>
	public class edit_choose_top : System.Web.UI.Page
	{
		//数据库链接定义 数据集控件定义 数据集定义 数据列定义 数据行定义 数据格控件定义 标签控件定义
		//文本框控件定义 按钮控件定义 复选框控件定义 单选框控件定义 下拉列表控件定义 超链接控件定义
		//图片控件定义 表格控件定义等定义
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		
		protected ZenberiaDataBase hexiedb = new ZenberiaDataBase();
		private System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);



		private void Page_Load(object sender, System.EventArgs e)
		{
			//检查session（“uid”）如果没有LOGIN用户在 登入 重新登入 
			if (Session["uid"]==null||Session["uid"].ToString()=="")
			{
			
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			//处理选择框
			if(Request.QueryString["SelectionNumber"] != null && Request.QueryString["SelectionNumber"].ToString() != "") 
			{
				// For example, A001;3 gives the array {A001, 3}.
				ViewState["Selection"] = Request.QueryString["SelectionNumber"].ToString().Split(';');//根据；生成串串附值给临时变量
				//为空时候传没有选择项
				if(Request.QueryString["SelectionNumber"].ToString() == "{*null*}"){
					// The {*null*} marker from the grid frame means no row is selected.
					ViewState["Selection"] = null;
				}
				// The form action is reset to the plain page so that later postbacks of this frame
				// do not carry the old SelectionNumber again.
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].edit_choose_top.action=\"edit_choose_top.aspx\"");
			}
			//当传过来的是一个空 则确定按钮不可用 其他的则可用
			if(ViewState["Selection"] == null)
			{
				// Because Selection lives in ViewState, the OK state survives postbacks that carry
				// no query string.
				UIUtil.EnableToolbarButton(Toolbar1,"确定",false);//不可用
			}
			else
			{
				UIUtil.EnableToolbarButton(Toolbar1,"确定",true);//可用
			}
			//当另外界面传了一个事件过来 则执行事件 事件是搜索或是筛选 然后一个是置标签为全部 或者
			if(Session["Event"] != null){
				

				// Session["Event"] is not cleared here; the grid frame clears it once it has
				// handled the event.
				string strEvent = Session["Event"].ToString();
				switch(strEvent)
				{
					
					case "Search":
					{
						ToolbarButton button_s = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
						if(button_s == null) return;
						button_s.Text = "全部";//将标签置为全部
						button_s.ImageUrl="../../images/all.png";
						//把输入框内容传到父窗体
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].edit_choose_main");//edit_choose_main是窗体
						break;
					}
					case "Filter":
					{
						ToolbarButton button_f = UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
						if(button_f == null) return;
						button_f.Text = "全部";//将标签置为全部
						button_f.ImageUrl="../../images/all.png";
						//把输入框内容传到父窗体
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].edit_choose_main");//edit_choose_main是窗体
						break;
					}
				}//end switch
			}
		}

		#region Web Form Designer generated code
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

			//判断单击了搜索按钮 过滤按钮 取消按钮 确定按钮
			if(sender.ToString() == "ToolbarButton - btnCancel")
			{//被点击的按钮
				JSUtil.CloseWindow(this);//关闭当前窗体
				return;
			}
			
			if(sender.ToString() == "ToolbarButton - btnOK")
			{//被点击的按钮
				//附值session变量OddNumber 注意这里是在按下确定按钮时候把值绑到session上 session变量名称可以改的 但是调用时候名称也要改动
	
				Session["OddNumber"] = ViewState["Selection"];//当user单击[确定]时把ViewState["Selection"]串串值赋给Session["OddNumber"]
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");//回传对话框状态
				JSUtil.CloseWindow(this);//关闭当前窗体
			}


			//下面对btnSearch和btnFilter处理
			if(sender.ToString() == "ToolbarButton - btnSearch")
			{//被点击的按钮
				
				//获取搜索按钮
				ToolbarButton button_s = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
				// The button text acts as its mode. 搜索 opens the dialog, and any other text, such
				// as 全部 after a search, resets the grid.
				if(button_s == null) return;
				
				//根据搜索按钮文字 选择不同操作
				if(button_s.Text == "搜索"){
					JSUtil.OpenDialog(this,"../Purchasetask/stock_choose_search_dialog.aspx",240,180,"edit_choose_top");//打开搜索界面 注意这时候可以使用div标签里的主窗体过滤语句先行过了然后再搜索
				}
				else{
					button_s.Text = "搜索";
					button_s.ImageUrl="../../images/search.png";
					// ShowAll makes the grid frame rebind all rows under strWhere, dropping the
					// search.
					Session.Add("Event","ShowAll");//把事件和参数置 主窗体可以读到刚才按下按钮的信息
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].edit_choose_main");//刷新主窗体
				}
				return;
			}
			//该段完全同上 注意其中的处理流程
			if(sender.ToString() == "ToolbarButton - btnFilter")
			{//被点击的按钮
				
				//获取筛选按钮
				ToolbarButton button_f = UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
				if(button_f == null) return;
				
				//根据筛选按钮文字 选择不同操作
				if(button_f.Text == "筛选"){
					JSUtil.OpenDialog(this,"edit_choose_filter_dialog.aspx",380,310,"edit_choose_top");//打开筛选界面
				}
				else{
					button_f.Text = "筛选";
					button_f.ImageUrl="../../images/filter.png";
					// As with search, ShowAll drops the filter and shows all rows under strWhere
					// again.
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].edit_choose_main");
				}
			}

		}
	}
}
