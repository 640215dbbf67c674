/*
 * Implements the toolbar frame for the subject list. On first load it adjusts the toolbar for the
 * user and sizes the dialog from menu settings; on every load it sets edit, delete and the
 * add/copy button by how many keys session DataGridSelection holds. Buttons open dialogs, or set a
 * session Event and submit the main frame's form. A delete is confirmed in the browser and returns
 * as ?Event=Delete, which Page_Load turns into the Delete call.
 */
namespace brametra.BaseInfo.FinanceInfo
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	
	using System.Data.SqlClient;
	using Microsoft.Web.UI.WebControls;

	/// <summary>
	///		Subject-top 的摘要说明。
	/// </summary>
	public class subject_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
	
		protected brametra.CustomControl.DialogDblMaxMin DialogDblMaxMin1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			if(!IsPostBack)
			{
				//Toolbar1
				UIUtil.AdjustToolbar(Toolbar1,Session["uid"].ToString(),"26");

				// Clearing the selection on first load starts the toolbar in its no-selection
				// state.
				Session["DataGridSelection"] = null;

				//***Max or Min dialog
				if(Session["nMenuNO"]!=null)
				{
					string strDialogSize = DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString());
					
					if(strDialogSize!=null)
					{
						// The size is read as "width,height,max": only three parts with a third
						// part of "max" in any case maximize the dialog, and a part that fails to
						// parse leaves that dimension as it was. Example: "800,600,Max" gives 800
						// by 600.
						string[] strs = strDialogSize.Split(',');
						if(strs.GetUpperBound(0)==2)
						{
							if(strs[2].ToLower()=="max")
							{
								DialogDblMaxMin1.IsDialogMax = true;
								DialogDblMaxMin1.DialogLeft=-1;
								DialogDblMaxMin1.DialogTop=-1;
								try
								{
									DialogDblMaxMin1.DialogWidth=System.Int32.Parse(strs[0]);
								}
								catch
								{
								}
								try
								{
									DialogDblMaxMin1.DialogHeight=System.Int32.Parse(strs[1]);
								}
								catch
								{
								}
							}
						}
					}
				}
			}		

			//edit and delete
			if(Session["DataGridSelection"]==null)
			{
				// No selection: edit and delete are disabled and the add/copy button reads 增加 with
				// the add image.
				UIUtil.EnableToolbarButton(Toolbar1,"修改",false);
				UIUtil.EnableToolbarButton(Toolbar1,"删除",false);
				UIUtil.ChangeToolbarButtonText(Toolbar1,"复制","增加");
				UIUtil.ChangeToolbarButtonImage(Toolbar1,"增加","..\\..\\images\\add.png");
			}
			else if(((string[])Session["DataGridSelection"]).GetUpperBound(0)==0)
			{
				// One key (upper bound 0) enables edit and delete and turns 增加 into 复制, because
				// the add form prefills itself from a single selected subject.
				UIUtil.EnableToolbarButton(Toolbar1,"修改",true);
				UIUtil.EnableToolbarButton(Toolbar1,"删除",true);
				UIUtil.ChangeToolbarButtonText(Toolbar1,"增加","复制");
				UIUtil.ChangeToolbarButtonImage(Toolbar1,"复制","..\\..\\images\\copy.png");
			}
			else if(((string[])Session["DataGridSelection"]).GetUpperBound(0)>0)
			{
				// Several keys allow delete but not edit.
				UIUtil.EnableToolbarButton(Toolbar1,"修改",false);
				UIUtil.EnableToolbarButton(Toolbar1,"删除",true);
				UIUtil.ChangeToolbarButtonText(Toolbar1,"复制","增加");
				UIUtil.ChangeToolbarButtonImage(Toolbar1,"增加","..\\..\\images\\add.png");
			}

			//Deal with Event passed in the query string
			if(Request.QueryString["Event"] != null)
			{
				// The query-string Event is copied to session, and the form action is reset to the
				// bare page so later postbacks do not carry ?Event=Delete again.
				Session.Add("Event",Request.QueryString["Event"]);
				//刷新时重置Page
				JSUtil.ExecuteBlock(this,"subject_top.action=\"subject_top.aspx\"");
			}
			if(Session["Event"] != null)
			{
				switch (Session["Event"].ToString())
				{
					// Search assumes its button is the first toolbar item; relabeling it 全部 makes
					// the next click clear the search instead of opening the dialog.
					case "Search":
					{
						ToolbarButton tbItem;
						tbItem = (ToolbarButton)Toolbar1.Items[0];
						tbItem.Text = "全部";
						tbItem.ImageUrl = "../../images/all.png";
						
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].subject_main");
						break;
					}
					case "Filter":
					{
						ToolbarButton tbItem;
						tbItem = ReturnItem("btnFilter",Toolbar1);
						tbItem.Text = "全部";
						tbItem.ImageUrl = "../../images/all.png";
						
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].subject_main");
						break;
					}
					case "Delete":
					{
						// The keys come from EventArg, stored by the delete button before the
						// confirmation; Event then becomes ShowAll so the main frame reloads the
						// list.
						Delete((string[])Session["EventArg"]);
						Session["Event"] = "ShowAll";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].subject_main");
						break;
					}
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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// One parameterized command is reused, with its parameters cleared for each key. A failing
		/// key shows an alert and the loop goes on to the next, while each success writes a log
		/// entry; an empty array opens and closes the connection without deleting.
		/// </summary>
		private void Delete(string[] KeyWords)
		{
			System.Data.SqlClient.SqlCommand mySqlCommand = new SqlCommand();
			mySqlCommand.Connection = sqlConnection1;

			sqlConnection1.Open();
			int i;
			for(i=0;i<=KeyWords.GetUpperBound(0);i++)
			{
				mySqlCommand.CommandText="delete from 基础信息_会计科目 where 科目编码=@SubjectCode";
				mySqlCommand.Parameters.Clear();
				mySqlCommand.Parameters.Add(new SqlParameter("@SubjectCode",KeyWords[i]));
				try
				{
					mySqlCommand.ExecuteNonQuery();
					DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,26,null,"删除会计科目成功！");
				}
				catch(Exception ex)
				{
					JSUtil.Alert(this,"删除会计科目" + KeyWords[i] +"出错！" + ex.Message);
				}
			}
			sqlConnection1.Close();
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
			}
			else if(sender.ToString() == "ToolbarButton - btnSearch")
			{
				ToolbarButton tbItem;
				tbItem = (ToolbarButton)Toolbar1.Items[0];
				// 搜索 means no search is active, so the dialog opens; any other text means one is
				// active, and the click restores the button and shows all rows.
				if(tbItem.Text == "搜索")
				{
					JSUtil.OpenDialog(this,"subject_search_dialog.aspx",235,130,"subject_top");
				}
				else
				{
					tbItem.Text = "搜索";
					tbItem.ImageUrl = "../../images/search.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].subject_main");
				}
			}
			else if(sender.ToString() == "ToolbarButton - btnFilter")
			{
				ToolbarButton tbItem;
				tbItem = ReturnItem("btnFilter",Toolbar1);
				// Same toggle as search, but the button is found by its ID btnFilter.
				if(tbItem.Text == "筛选")
				{
					JSUtil.OpenDialog(this,"subject_filter_dialog.aspx",390,285,"subject_top");
				}
				else
				{
					tbItem.Text = "筛选";
					tbItem.ImageUrl = "../../images/filter.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].subject_main");
				}
			}
			else if(sender.ToString() == "ToolbarButton - btnAdd")
			{
				JSUtil.OpenDialog(this,"subject_add_dialog.aspx",460,340,
					"parent.frames[\"frame_main\"].subject_main");
			}
			else if(sender.ToString() == "ToolbarButton - btnEdit")
			{
				JSUtil.OpenDialog(this,"subject_edit_dialog.aspx",460,340,
					"parent.frames[\"frame_main\"].subject_main");
			}
			else if(sender.ToString() == "ToolbarButton - btnDelete")
			{
				// The delete button is enabled only when DataGridSelection is set, per the
				// toggling in Page_Load; one key and several keys get different confirmation
				// messages.
				string[] KeyWords = (string[])Session["DataGridSelection"];
				Session.Add("EventArg",KeyWords);

				if(KeyWords.GetUpperBound(0)==0)
				{
					// The confirmation targets this frame with subject_top.aspx?Event=Delete, the
					// URL that Page_Load handles.
					JSUtil.Confirm(this,hexiedb.Info(1008),
						"parent.frames[\"frame_top\"].subject_top",
						"subject_top.aspx?Event=Delete");
				}
				else
				{
					JSUtil.Confirm(this,hexiedb.Info(1009),
						"parent.frames[\"frame_top\"].subject_top",
						"subject_top.aspx?Event=Delete");
				}
			}
			else if(sender.ToString() == "ToolbarButton - btnSetup")
			{
				JSUtil.OpenDialog(this,"subject_setup_dialog.aspx",370,285,"parent.frames[\"frame_main\"].subject_main");
			}
			else if(sender.ToString() == "ToolbarButton - btnOutput")
			{
				Session["Event"]="Output";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].subject_main");
			}
			else if(sender.ToString() == "ToolbarButton - btnPrint")
			{
				Session["Event"]="Print";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].subject_main");
			}
			else if(sender.ToString() == "ToolbarButton - btnHelp")
			{
				// A static help page under the application's help folder is preferred; otherwise
				// help stored in the database is used, and if neither exists an alert is shown.
				if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) +"\\help\\BaseInfo\\FinanceInfo\\subject.htm"))
				{
					JSUtil.OpenIEWindowRight(this,"../../help/BaseInfo/FinanceInfo/subject.htm",400);
				}
				else
				{
					if(DBUtil.IsHelpExists("BaseInfo/FinanceInfo/subject.aspx"))
					{
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/CommonPage/help.aspx?FileName=BaseInfo/FinanceInfo/subject.aspx",250);
					}
					else
					{
						JSUtil.Alert(this,"帮助不存在！");
					}
				}
			}
		}

		/// <summary>
		/// Finds a toolbar item by ID, returning the first item when no ID matches.
		/// </summary>
		protected ToolbarButton ReturnItem(string st,Toolbar bar)
		{
			for		(int i = 0;i<bar.Items.Count;i++)
			{
				if(bar.Items[i].ID == st)
				{
					return (ToolbarButton)Toolbar1.Items[i];
				}
			}
			return (ToolbarButton)Toolbar1.Items[0];
		}

		/// <summary>
		/// Used by Delete, which opens it before the key loop and closes it after.
		/// </summary>
		private SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		
		protected ZenberiaDataBase hexiedb = new ZenberiaDataBase();
	}
}
