/*
 * Runs the toolbar of the top frame in a two-frame chooser and steers the sibling frame_main page
 * through form submits that carry an Event query value. Shared session keys hold the state.
 * Selection enables OK and is copied to thingNumber when OK is clicked. Event tells Page_Load
 * which button to relabel after a search or filter. The Filter and Search labels also act as mode
 * flags: the normal label opens a dialog, while the label 全部 means a narrowed list is shown and
 * the next click brings back the full list.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Office.publicInfo
{
	/// <summary>
	/// TrainTransport_Query_frame_choose_top 的摘要说明。
	/// </summary>
public class TrainTransport_Query_frame_choose_top : System.Web.UI.Page
{
	protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

	private void Page_Load(object sender, System.EventArgs e)
	{

		// Clearing both keys on the first load makes OK start disabled and keeps an earlier choice
		// from being handed back.
		if (!this.Page.IsPostBack)
		{
			Session["Selection"] =null;
			Session["thingNumber"]=null;
		}
 
		//工具条的确按钮
	
		if (Session["Selection"] == null)
		{
			UIUtil.EnableToolbarButton(Toolbar1,"确定",false);
		}
		else
		{
			UIUtil.EnableToolbarButton(Toolbar1,"确定",true);
		}
      
		// Event is read but not cleared here, so the relabel and submit repeat on each load while
		// it stays Search or Filter. Any other value, such as ShowAll, matches no case.
		if (Session["Event"] != null)
		{

			Microsoft.Web.UI.WebControls.ToolbarButton b;
			switch (Session["Event"].ToString())
			{
					//搜索
				case "Search":
					b = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
					((Microsoft.Web.UI.WebControls.ToolbarLabel) b).Text = "全部";
					((Microsoft.Web.UI.WebControls.ToolbarLabel) b).ImageUrl = "../../images/all.png";
					// Switches the label to 全部 to mark search mode, then submits frame_main with
					// Event=Search.
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].TrainTransport_Query_frame_choose_main","TrainTransport_Query_frame_choose_main.aspx?Event=Search");
					break;
				case "Filter":
					b = UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
					((Microsoft.Web.UI.WebControls.ToolbarLabel) b).Text = "全部";
					((Microsoft.Web.UI.WebControls.ToolbarLabel) b).ImageUrl = "../../images/all.png";
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].TrainTransport_Query_frame_choose_main","TrainTransport_Query_frame_choose_main.aspx?Event=Filter");
					break;
			}
		}
	}

	#region Web 窗体设计器生成的代码
	protected override void OnInit(EventArgs e)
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
			Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
	}
	#endregion

	private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
	{
		// The OK branch does not return, but no later check matches btnOk, so only the lookup of
		// the filter button below still runs.
		if (sender.ToString()=="ToolbarButton - btnOk") //确定
		{
			Session["thingNumber"]=Session["Selection"];
			JSUtil.CloseParent(this);
		}

		if (sender.ToString()=="ToolbarButton - btnGiveUp") //放弃
		{
			JSUtil.CloseParent(this);
			return;
		}

		Microsoft.Web.UI.WebControls.ToolbarButton b;
		// The filter button is looked up by its ID, as the search button is below.
		b = UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");

		//筛选
		if (sender.ToString()=="ToolbarButton - btnFilter")
		{
			// The label is the only record of filter mode. 筛选 means no filter is active, so the
			// dialog opens; any other label resets the button and reloads the full list.
			if (((Microsoft.Web.UI.WebControls.ToolbarLabel) b).Text=="筛选")
			{
				string[] str =new string[3];
				//第一项为可以使用的字段，如有两个字段，则中间用","隔开
				str[0] = "车站名称,车站编号";
				//第二项为所有的字段，如有两个字段，则中间用","隔开
				str[1] = "车站名称,车站编号";
				//第三项为候选框的TEXT的内容
				str[2] = "协同办公_车站名称";
				Session["strContext"] = str;
				// Opens the filter page at 385 by 320 with this frame as its target, then submits
				// frame_main. The three-entry array is left in Session["strContext"].
				JSUtil.OpenDialog(this,"../../CommonUtility/xuUtility/filter.htm",385,320,"parent.frames[\"frame_top\"].TrainTransport_Query_frame_choose_top");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].TrainTransport_Query_frame_choose_main");
			}
			else
			{
				((Microsoft.Web.UI.WebControls.ToolbarLabel) b).Text = "筛选";
				((Microsoft.Web.UI.WebControls.ToolbarLabel) b).ImageUrl = "../../images/filter.png";
				// ShowAll matches no case in Page_Load's switch, so the next load leaves both
				// button labels as they are.
				Session.Add("Event","ShowAll");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].TrainTransport_Query_frame_choose_main","TrainTransport_Query_frame_choose_main.aspx?Event=ShowAll");
			}
			return;
		}
		//搜索
		if (sender.ToString()=="ToolbarButton - btnSearch")
		{
			b  = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
			if (((Microsoft.Web.UI.WebControls.ToolbarLabel) b).Text == "搜索")
			{
				// Opens the search page at 320 by 140. The label changes to 全部 only on a later
				// load where Session["Event"] is Search.
				JSUtil.OpenDialog(this,"../../CommonUtility/xuUtility/search.htm",320,140,"parent.frames[\"frame_top\"].TrainTransport_Query_frame_choose_top");
			}
			else
				//显示全部
			{
				((Microsoft.Web.UI.WebControls.ToolbarLabel) b).Text = "搜索";
				((Microsoft.Web.UI.WebControls.ToolbarLabel) b).ImageUrl = "../../images/search.png";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].TrainTransport_Query_frame_choose_main","TrainTransport_Query_frame_choose_main.aspx?Event=ShowAll");
			}
			return;
		}



		if (sender.ToString()=="ToolbarButton - btnHelp") //帮助
		{
			// Help is looked for in this order: a static file under the application's help folder,
			// then a help entry DBUtil reports, and otherwise an alert with ZenberiaDataBase's
			// message for 1400.
			if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\Office\\publicInfo\\TrainTransport_Query_frame_choose.htm"))
			{
				JSUtil.OpenIEWindowRight(this,"../../help/Office/publicInfo/TrainTransport_Query_frame_choose.htm",250);
			}
			else
			{
				if(DBUtil.IsHelpExists("Office/publicInfo/TrainTransport_Query_frame_choose.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,"../../CommonPage/help.aspx?FileName=Office/publicInfo/TrainTransport_Query_frame_choose.aspx",250);
				}
				else
				{
					JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));	
				}
			}	
		}

	}
}
}
