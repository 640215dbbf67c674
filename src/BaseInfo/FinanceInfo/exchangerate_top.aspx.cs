/*
 * Toolbar frame for the currency exchange-rate list. It enables and relabels buttons from the
 * DataGridSelection session array, opens the add, edit, search, filter and setup dialogs, and
 * hands other work to the exchangerate_main form in frame_main by setting an Event session entry
 * and submitting that form. Deleting takes two trips: the Delete button stores the selection in
 * EventArg and asks for confirmation, which reloads this page with Event=Delete in the query
 * string. Page_Load then copies that into the session and runs Delete.
 */
using System;
using System.Web;
using System.Data.SqlClient;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.IO;

namespace brametra.BaseInfo.FinanceInfo
{
	/// <summary>
	/// exchangerate_top 的摘要说明。
	/// </summary>
	public class exchangerate_top : System.Web.UI.Page
	{

		/// <summary>
		/// Used only by Delete, which opens it before its loop and closes it afterwards.
		/// </summary>
		protected SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected brametra.CustomControl.DialogDblMaxMin DialogDblMaxMin1;
		protected ZenberiaDataBase hexiedb = new ZenberiaDataBase();

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"] == null || Session["uid"].ToString()=="")
			{ 
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			//定义一个窗口尺寸字符串
			string result;
			//设置工具栏的布局
			if(!IsPostBack)
			{
				UIUtil.AdjustToolbar(Toolbar1, Session["uid"].ToString(), "30");
				//清空工具条的选定行数组变量
				Session["DataGridSelection"] = null;
				if(Session["nMenuNO"] != null)
				{
					result = DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString());
					if(result!=null)
					{
						string[] StrArray = result.Split(',');
						// The size string is used only when it splits on commas into exactly three
						// parts and the third is max; 800,600,max gives a maximised dialog 800
						// wide and 600 high, and a part that fails int.Parse leaves that size
						// unchanged.
						if(StrArray.GetUpperBound(0) == 2 && StrArray[2].ToLower() == "max")
						{
							DialogDblMaxMin1.IsDialogMax = true;
							DialogDblMaxMin1.DialogLeft = - 1;
							DialogDblMaxMin1.DialogTop = - 1;
							try{ DialogDblMaxMin1.DialogWidth = int.Parse(StrArray[0]);}
							catch{};
							try{ DialogDblMaxMin1.DialogHeight = int.Parse(StrArray[1]);}
							catch{};						
						}
					}
				}
			}
			//根据选择的数据集的行数决定工具栏的按钮状态和图象地址
			if(Session["DataGridSelection"]==null)
			{
				// With no selection, edit and delete are off and the add button carries its add
				// label and icon.
				UIUtil.EnableToolbarButton(Toolbar1, "修改", false);
				UIUtil.EnableToolbarButton(Toolbar1, "删除", false);
				UIUtil.ChangeToolbarButtonText(Toolbar1, "复制", "增加");
				UIUtil.ChangeToolbarButtonImage(Toolbar1, "增加", "..\\..\\images\\add.png");

			}
			else
			{
				string[][] aa;
				aa=(string[][])Session["DataGridSelection"];
				// With one row selected, edit and delete are on and the add button is relabelled
				// as copy; with several rows only delete stays on and the add label comes back.
				if(aa.Length==1)
				{
					//如果选中了一行，则修改工具栏
					UIUtil.EnableToolbarButton(Toolbar1, "修改", true);
					UIUtil.EnableToolbarButton(Toolbar1, "删除", true);
					UIUtil.ChangeToolbarButtonText(Toolbar1, "增加", "复制");
					UIUtil.ChangeToolbarButtonImage(Toolbar1, "复制", "..\\..\\images\\copy.png");
				}
				else if(aa.Length>1)
				{
					UIUtil.EnableToolbarButton(Toolbar1, "修改", false);
					UIUtil.EnableToolbarButton(Toolbar1, "删除", true);
					UIUtil.ChangeToolbarButtonText(Toolbar1, "复制", "增加");
					UIUtil.ChangeToolbarButtonImage(Toolbar1, "增加", "..\\..\\images\\add.png");
				}
			}

			// The confirmation raised by the Delete button reloads this page with Event=Delete;
			// copying it into the session lets the switch below handle it like the other events.
			if(Request.QueryString["Event"]!=null)
			{
				Session.Add("Event", Request.QueryString["Event"]);
				JSUtil.ExecuteBlock(this, "exchangerate_top.action=\"exchangerate_top.aspx\"");
			}
			if (Session["Event"] != null)
			{
				switch (Session["Event"].ToString())
				{
					case "Search":
					{
						// Search takes the first toolbar item as its button, while Filter looks
						// its button up by ID through ReturnItem.
						Microsoft.Web.UI.WebControls.ToolbarButton tbl=(Microsoft.Web.UI.WebControls.ToolbarButton)Toolbar1.Items[0];
						tbl.Text = "全部";
						tbl.ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].exchangerate_main");
						break;
					}
					case "Filter":
					{
						Microsoft.Web.UI.WebControls.ToolbarButton tbl=ReturnItem("btnFilter", Toolbar1);
						tbl.Text = "全部";
						tbl.ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].exchangerate_main");
						break;
					}
					case "Delete":
					{
						// After deleting, Event is reset to ShowAll so the main frame is submitted
						// to show the full list.
						Delete((string[][])Session["EventArg"]);
						Session.Add("Event", "ShowAll");
						JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].exchangerate_main");
						break;
					}
					default :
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

		/// <summary>
		/// Deletes one row per KeyWords entry, matching the first three KeyField names against the
		/// entry's first string and two values parsed as decimal bytes (0 to 255). A value that is
		/// not a number or is out of that range throws from Convert.ToByte before the try block.
		/// Each delete runs separately, so a failing one shows an alert and the loop goes on.
		/// </summary>
		private void Delete(string[][] KeyWords)
		{
			//得到查询关键字数组
			string[] keyField=(string[])Session["KeyField"];

			SqlCommand cmd = new SqlCommand();
			cmd.Connection = sqlConnection1;
			sqlConnection1.Open();
			for(int j=0;j<KeyWords.Length;j++)
			{
				cmd.CommandText=
					" delete from 基础信息_货币汇率 where "+keyField[0]+" = @key0 and "+keyField[1]+" = @key1 and "+keyField[2]+" = @key2";
				cmd.Parameters.Clear();
				cmd.Parameters.AddWithValue("@key0", KeyWords[j][0].ToString());
				cmd.Parameters.AddWithValue("@key1", Convert.ToByte(KeyWords[j][1].ToString(), 10));
				cmd.Parameters.AddWithValue("@key2", Convert.ToByte(KeyWords[j][2].ToString(), 10));
				try
				{
					cmd.ExecuteNonQuery();
					DBUtil.WriteLog(Session["uid"].ToString(), Request.UserHostAddress, 30, null, "删除货币汇率成功！");
				}
				catch (Exception ex)
				{
					JSUtil.Alert(this, "删除货币汇率"+KeyWords[j][0]+ "出错！"+ ex.Message);
				}
			}
			sqlConnection1.Close();
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
				return;
			}
				//其他控制条按钮响应
			else if (sender.ToString() == "ToolbarButton - btnAdd")
			{
				JSUtil.OpenDialog(this,"exchangerate_add_dialog.aspx", 270, 250, "parent.frames[\"frame_main\"].exchangerate_main");
				return;
			}
			// Exit and Add return before this point; every other button clears Copy.
			Session["Copy"]=null;
			if (sender.ToString() == "ToolbarButton - btnSearch")
			{
				Microsoft.Web.UI.WebControls.ToolbarButton tbl=(Microsoft.Web.UI.WebControls.ToolbarButton)Toolbar1.Items[0];
				// The button's current text decides its action: 搜索 opens the search dialog, and
				// any other text, such as 全部 after a search, restores the label and reloads all
				// rows.
				if(tbl.Text=="搜索")
				{
					JSUtil.OpenDialog(this,"exchangerate_search_dialog.aspx", 235, 120, "exchangerate_top");
				}
				else
				{
					tbl.Text = "搜索";
					tbl.ImageUrl = "../../images/search.png";
					Session.Add("Event", "ShowAll");
					JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].exchangerate_main");
				}
			}
			if (sender.ToString() == "ToolbarButton - btnFilter")
			{
				Microsoft.Web.UI.WebControls.ToolbarButton tbl=ReturnItem("btnFilter", Toolbar1);
				if(tbl.Text=="筛选")
				{
					JSUtil.OpenDialog(this,"exchangerate_filter_dialog.aspx", 395, 310, "exchangerate_top");
				}
				else
				{
					tbl.Text = "筛选";
					tbl.ImageUrl = "../../images/filter.png";
					Session.Add("Event", "ShowAll");
					JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].exchangerate_main");
				}
			}
			if (sender.ToString() == "ToolbarButton - btnEdit")
			{
				JSUtil.OpenDialog(this,"exchangerate_edit_dialog.aspx", 270, 250, "parent.frames[\"frame_main\"].exchangerate_main");
			}
			if(sender.ToString() == "ToolbarButton - btnDelete")
			{
				string[][] aa;
				aa=(string[][])Session["DataGridSelection"];
				Session.Add("EventArg", aa);
				// The confirm text differs for one row and for several; in both cases acceptance
				// reloads this page with Event=Delete.
				if(aa.Length==1)
				{
					JSUtil.Confirm(this, hexiedb.Info(1008),"parent.frames[\"frame_top\"].exchangerate_top", "exchangerate_top.aspx?Event=Delete");
				}
				else
				{
					JSUtil.Confirm(this, hexiedb.Info(1009),"parent.frames[\"frame_top\"].exchangerate_top", "exchangerate_top.aspx?Event=Delete");
				}	
			}
				
				
			if(sender.ToString() == "ToolbarButton - btnSetup")
			{
				JSUtil.OpenDialog(this,"exchangerate_setup_dialog.aspx", 370, 285, "parent.frames[\"frame_main\"].exchangerate_main");
			}
			if(sender.ToString() == "ToolbarButton - btnOutput")
			{
				Session.Add("Event", "Output");
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].exchangerate_main");
			}
			if(sender.ToString() == "ToolbarButton - btnPrint")
			{
				Session.Add("Event", "Print");
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].exchangerate_main");
			}
			if(sender.ToString() == "ToolbarButton - btnHelp")
			{
				// Help is tried first as a static page under the application path, then through
				// DBUtil.IsHelpExists, and otherwise a message is shown.
				if(File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\BaseInfo\\FinanceInfo\\exchangerate.htm"))
				{
					JSUtil.OpenIEWindowRight(this,"../../help/BaseInfo/FinanceInfo/exchangerate.htm", 250);
				}
				else if(DBUtil.IsHelpExists("BaseInfo/FinanceInfo/exchangerate.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/help.aspx?FileName=BaseInfo/FinanceInfo/exchangerate.aspx", 250);
				}
				else
				{
					JSUtil.Alert(this, new ZenberiaDataBase().Info(1400));
				}
			}
		}

		//一个返回按钮对象的自定义函数
		protected Microsoft.Web.UI.WebControls.ToolbarButton ReturnItem(string st, Microsoft.Web.UI.WebControls.Toolbar bar)
		{
			// Matches ID st against bar but returns the item from Toolbar1, falling back to the
			// first item when no ID matches.
			for(int i = 0; i < bar.Items.Count; i++)
			{
				if(bar.Items[i].ID == st)
				{
					return((Microsoft.Web.UI.WebControls.ToolbarButton)Toolbar1.Items[i]);
				}
			}
			return((Microsoft.Web.UI.WebControls.ToolbarButton)Toolbar1.Items[0]);
		}

	}
}
