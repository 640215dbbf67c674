/*
 * Runs the toolbar frame of an address-list frameset, and steers the list page in frame_main
 * through client scripts. Toolbar1 drives browsing: search, filter, add, edit, delete, export,
 * print, setup, help and exit. Toolbar2 replaces it while a record is being entered, offering
 * save, continue and cancel. Requests pass work to each other through Session["Event"]: a handler
 * sets it, or a confirm redirects here with ?Event=, and a later Page_Load consumes it and clears
 * it. txtSelect carries the comma-separated 人员编号 values of the selected rows; it drives which
 * buttons are enabled and which rows Delete removes.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using Microsoft.Web.UI.WebControls;
using System.IO;

//////////////////////////////////////////////////////////////////////////////////////////////////////////////
/**********************************************************************************************************/
///  文件名：address_top.aspx.cs
///  文件功能描述：通讯簿工具条显示界面
///  是否引用外围js\css文件：无
/*********************************************************************************************************
 * *******************************************************************************************************/
////////////////////////////////////////////////////////////////////////////////////////////////////////////

namespace brametra.office.assistant
{
	public class address_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar2;
		protected System.Web.UI.WebControls.TextBox txtSelect;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
    
		/// <summary>
		/// Used only to fetch the confirm-message texts for deletion, by number.
		/// </summary>
		protected ZenberiaDataBase hexiedb = new ZenberiaDataBase();

		private void Page_Load(object sender, System.EventArgs e)
		{
			//如果是转向到此页面的，则记录选择信息。
			if(Request.QueryString["Event"] != null)
			{
				// HttpSessionState.Add overwrites an existing key, so the query-string event
				// replaces any pending one and the switch below handles it in this same request.
				Session.Add("Event",Request.QueryString["Event"]);
				// Points the address_top form back at the bare page, so later postbacks do not
				// carry ?Event again and repeat the action.
				JSUtil.ExecuteBlock(this,"address_top.action=\"address_top.aspx\"");
			}
			//根据人员信息是否为空，设置工具条状态
			ToolbarButtonEnable();

			// Each case clears the event itself, so it is handled once; events with no case here,
			// such as SaveData, stay in Session.
			if(Session["Event"] != null)
			{
				switch (Session["Event"].ToString())
				{
					//切换到工具条2
					case "MissSave":
						Session["Event"] = null;
						Toolbar1.Visible = false;
						Toolbar2.Visible = true;
						break;
					//删除记录
					case "Delete":
						Session["Event"] = null;
						// An empty selection splits into one empty key, which Delete rejects with
						// an alert.
						string[] strKeyWords = txtSelect.Text.Trim().Split(',');
						// Delete returns 0 on success and -1 after it has already shown the error,
						// so the list reloads only on success.
						if (Delete(strKeyWords) == 0)//若删除正确则刷新列表列表
						{
							JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main\"].location =\"address_main.aspx?strGroup=\" + escape(top.strShowFileds)  ;\n");
							//清空选中记录信息
							txtSelect.Text = "";
						}
						break;
					//筛选
					case "Filter":
						// The filter button is put into its "全部" state; its next click in
						// Toolbar1_ButtonClick sees that text and switches back to showing all
						// rows.
						Microsoft.Web.UI.WebControls.ToolbarButton btn1;
						btn1 = UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
						btn1.Text = "全部";
						btn1.ImageUrl = "../../images/all.png";
						JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main\"].location =\"address_main.aspx?Event=Filter&strGroup=\" + escape(top.strShowFileds)  ;\n");
						Session["Event"] = null;
						break;
					//搜索
					case "Search":
						// Mirrors the Filter case: the search button becomes "全部" so its next
						// click clears the search.
						Microsoft.Web.UI.WebControls.ToolbarButton btn2;
						btn2 = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
						btn2.Text = "全部";
						btn2.ImageUrl = "../../images/all.png";
						JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main\"].location =\"address_main.aspx?Event=Search&strGroup=\" + escape(top.strShowFileds)  ;\n");
						Session["Event"] = null;
						break;
				}
			}

		}

		//设置工具条状态
		private void ToolbarButtonEnable()
		{
			//文本框中存储选中记录的ID
			string ss = txtSelect.Text.Trim();
			//根据此ID的数目来设置工具条的状态
			string[] aa = ss.Split(',');
			//没有ID，即没选择记录，则除了增加，其它键enable为false
			if(txtSelect.Text.Trim() == "")
			{
				// Buttons are found by their caption text, so renaming the captions breaks this
				// enabling logic.
				UIUtil.EnableToolbarButton(Toolbar1,"修改",false);
				UIUtil.EnableToolbarButton(Toolbar1,"删除",false);
			}
				//只有一个ID，则修改键和删除键都有效
			else if(aa.GetUpperBound(0) == 0)
			{
				// GetUpperBound(0) == 0 means exactly one key: "12" enables both buttons, while
				// "12,15" has an upper bound of 1 and disables edit only.
				UIUtil.EnableToolbarButton(Toolbar1,"修改",true);
				UIUtil.EnableToolbarButton(Toolbar1,"删除",true);
			}
			else
				//有多个ID，则修改键无效
			{
				UIUtil.EnableToolbarButton(Toolbar1,"修改",false);
				UIUtil.EnableToolbarButton(Toolbar1,"删除",true);
			}
		}

		//判断人员编号是否为数字
		private bool IsNumericKey(string key)
		{
			// Accepts an optional leading minus followed by digits, checked after trimming: " 7 "
			// and "-5" pass, while "-", "", "1.5" and "7a" fail.
			if (key == null)
				return false;
			key = key.Trim();
			if (key.Length == 0)
				return false;
			for (int i = 0; i < key.Length; i++)
			{
				// The minus sign is skipped only at position 0 and only when a digit can follow
				// it.
				if (i == 0 && key[i] == '-' && key.Length > 1)
					continue;
				if (key[i] < '0' || key[i] > '9')
					return false;
			}
			return true;
		}

		//删除记录
		private int Delete(string[] KeyWords)
		{
			// Every key is checked before any SQL is built, so the statement text is assembled
			// only from digit strings; one bad key aborts the whole delete.
			for (int j = 0; j <= KeyWords.GetUpperBound(0); j++)
			{
				if (!IsNumericKey(KeyWords[j]))
				{
					JSUtil.Alert(this, "删除记录出错！出错原因：人员编号无效");
					return -1;
				}
			}
			//删除sql字符串第一部分
			string  sqltemp= "delete  from  协同办公_通讯记录  where  "; 
			// Keys {"3","7"} give "delete from 协同办公_通讯记录 where 人员编号 = 3 or 人员编号 = 7".
			sqltemp+= "人员编号 = " + KeyWords[0].Trim();
			for( int i=1;i<=KeyWords.GetUpperBound(0);i++)
			{
				sqltemp+= "  or  人员编号 =  " + KeyWords[i].Trim();
			}
			DBZenberia DB = new DBZenberia();
			string strError = DB.ExecuteModifyCommand(sqltemp);
			// ExecuteModifyCommand signals success with an empty string; any other text is shown
			// as the error.
			if(strError != "")
			{
				JSUtil.Alert(this, "删除记录出错！出错原因：" + strError);
				return -1;
			}
			
			return 0;
		}

		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent wires the Load and toolbar handlers before base.OnInit runs.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{ 
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Toolbar2.ButtonClick += new System.EventHandler(this.Toolbar2_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		//工具条1的按钮事件
		private void Toolbar1_ButtonClick(object sender,EventArgs e)
		{
			//帮助
			if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				// The static help page under the application folder is preferred; the
				// database-backed Help.aspx page is the fallback.
				string helpPage = Server.MapPath  ("\\brametra") + @"\help\office\assistant\address.htm";
				if (File.Exists(helpPage))
				{
					JSUtil.OpenIEWindowRight(this,@"../../help/office/assistant/address.htm",250);
				}
				else
				{
					if(DBUtil.IsHelpExists("office/assistant/address.aspx"))
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath  + "/CommonPage/Help.aspx?FileName=" + "office/assistant/address.aspx" ,250);
					else
						JSUtil.Alert(this,"帮助不存在！");
				}
			}
				//设置
			else	if(sender.ToString()=="ToolbarButton - btnSetup")
			{
				// The script runs on the window's onload event after this postback and opens the
				// setup dialog modally; only a "SubmitForm" return reloads the list and calls
				// DataGridPro1_Selected(null) in frame_top.
				string strScript;

				strScript = "<script language=javascript  for=window event=onload >\n";
				strScript= strScript+ "	retValue=window.showModalDialog(\"../../CommonUtility/xuUtility/setup.aspx\",top,\"dialogWidth:400px;dialogHeight:380px;help:no;unadorned:yes;resizable:yes;status:no\");\n";
				strScript = strScript+ "	if (retValue!=null)\n"; 
				strScript = strScript+ "	{\n"; 
				strScript = strScript+ "		if (retValue==\"SubmitForm\")\n"; 
				strScript = strScript+ "		{\n"; 
				strScript = strScript+ "			parent.frames[\"frame_main\"].location = \"address_main.aspx?strGroup=\" + escape(top.strShowFileds)  ;\n";
				strScript = strScript+ "			parent.frames[\"frame_top\"].DataGridPro1_Selected(null)  ;\n";
				strScript = strScript+ "		}\n"; 
				strScript = strScript+ "	}\n"; 
				strScript = strScript+ "</script>"; 
				
				JSUtil.RegisterClientScriptBlock(this, strScript);
			}
				//退出
			else	if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
			}
				//搜索
			else	if(sender.ToString()=="ToolbarButton - btnSearch")
			{
				// Buttons are matched by sender.ToString(), which embeds the button ID, so an ID
				// change silently stops its branch from running.
				Microsoft.Web.UI.WebControls.ToolbarButton btn1;
				btn1 = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
				// The caption tells the state: "搜索" opens the dialog, and any other caption clears
				// an active search.
				if (btn1.Text == "搜索")
				{
					//打开搜索窗口
					JSUtil.OpenDialog(this,"../../CommonUtility/xuUtility/search.htm",255,120,"address_top");

				}
				else
				{
					btn1.Text = "搜索";
					btn1.ImageUrl = "../../images/search.png";
					Session.Add("Event","ShowAll");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main\"].location =\"address_main.aspx?strGroup=\" + escape(top.strShowFileds)  ;\n");
				}
			}
				//筛选
			else	if(sender.ToString()=="ToolbarButton - btnFilter")
			{
				Microsoft.Web.UI.WebControls.ToolbarButton btn1;
				btn1 = UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
				//如果为筛选，则打开筛选窗口
				if (btn1.Text == "筛选")
				{
					// The filter dialog receives, through Session["strContext"], two identical
					// field lists followed by the table name.
					string[] myString = new string[]{"姓名, 昵称, 性别, 出生日期, 职务, 配偶 , 子女, 单位名称, 单位地址, 单位邮编, 单位电话, 单位传真, 家庭住址, 家庭邮编, 家庭电话, 手机, 寻呼机, 电子邮件, OICQ_号码, ICQ_号码, 备注"
													   , "姓名, 昵称, 性别, 出生日期, 职务, 配偶 , 子女, 单位名称, 单位地址, 单位邮编, 单位电话, 单位传真, 家庭住址, 家庭邮编, 家庭电话, 手机, 寻呼机, 电子邮件, OICQ_号码, ICQ_号码, 备注"
													   , "协同办公_通讯记录" };
					Session["strContext"] = myString;
					JSUtil.OpenDialog(this,"../../CommonUtility/xuUtility/filter.htm",375,310 ,"address_top");
				}
				else
				{
					//筛选条件取消后，则返回全部记录
					btn1.Text = "筛选";
					btn1.ImageUrl = "../../images/filter.png";
					Session.Add("Event","ShowAll");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main\"].location =\"address_main.aspx?strGroup=\" + escape(top.strShowFileds)  ;\n");
				}
			}
				//导出
			else	if(sender.ToString()=="ToolbarButton - btnOutput")
			{
				// Export and print set the event and then submit the list page's form, so the list
				// page acts on the event in its own request.
				Session.Add("Event","Output");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].address_main");
			}
				//打印
			else	if(sender.ToString()=="ToolbarButton - btnPrint")
			{
				Session.Add("Event","Print");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].address_main");
			}
				//增加
			else	if(sender.ToString()=="ToolbarButton - btnAdd")
			{
				//转到工具条2
				Toolbar1.Visible = false;
				Toolbar2.Visible = true;
				// Edit removes the 继续 button, so adding a new record restores it at index 1
				// whenever Toolbar2 is down to two items.
				if(Toolbar2.Items.Count < 3)
				{
					Microsoft.Web.UI.WebControls.ToolbarButton btn = new ToolbarButton();
					btn.Text = "继续";
					btn.ImageUrl = "../../images/next.png";
					btn.ID = "btnNext";
					Toolbar2.Items.AddAt(1,btn);
				}
				JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main\"].location = \"address_add.aspx\""); 
			}
				//修改
			else	if(sender.ToString()=="ToolbarButton - btnEdit")
			{
				//转到工具条2的同时，删除继续按钮
				if(Toolbar2.Items.Count >2)
					Toolbar2.Items.RemoveAt(1);
				Toolbar1.Visible = false;
				Toolbar2.Visible = true;
				//记录传递到页面address_add
				JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main\"].location = \"address_add.aspx?keyWord=" + Server.UrlEncode(txtSelect.Text.Trim()) + "\""); 
			}
				//删除
			else	if(sender.ToString()=="ToolbarButton - btnDelete")
			{
				//得到选择的记录数，根据记录数显示不同的确认信息
				string ss = txtSelect.Text.Trim(); 
				string[] aa = ss.Split(',');
				// One key and several keys get different confirm texts; confirming loads
				// address_top.aspx?Event=Delete, which Page_Load handles.
				if (aa.GetUpperBound(0) == 0)
				{
					JSUtil.Confirm(this, hexiedb.Info(1057) ,"parent.frames[\"frame_top\"].address_top", "address_top.aspx?Event=Delete");
				}
				else
				{
					JSUtil.Confirm(this, hexiedb.Info(1058) ,"parent.frames[\"frame_top\"].address_top", "address_top.aspx?Event=Delete");
				}
			}


		}

		//工具条2的按钮事件
		private void Toolbar2_ButtonClick(object sender,EventArgs e)
		{
			//清空选中记录信息
			txtSelect.Text = "";
			//设置工具条状态
			ToolbarButtonEnable();
			//保存
			if(sender.ToString()=="ToolbarButton - btnSave") 
			{
				//转到工具条1
				Session["Event"] = "SaveData";
				// Save returns to Toolbar1 before submitting the address_add form, while 继续 keeps
				// Toolbar2 up for the next entry.
				Toolbar1.Visible = true;
				Toolbar2.Visible = false;
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main\"].address_add.submit()");
			}
				//继续
			else	if(sender.ToString()=="ToolbarButton - btnNext") 
			{
				//保存记录的同时，跳转到address_add
				Session["Event"] = "SaveDataNext";
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main\"].address_add.submit()");
			}
				//取消
			else	if(sender.ToString()=="ToolbarButton - btnCancel") 
			{
				//转到工具条1
				Toolbar1.Visible = true;
				Toolbar2.Visible = false;
				// Cancel drops the entry and reloads the list with the current strGroup.
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main\"].location =\"address_main.aspx?strGroup=\" + escape(top.strShowFileds)  ;\n");
			}
		}

	}
}
