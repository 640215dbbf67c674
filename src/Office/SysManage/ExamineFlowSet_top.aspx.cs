/*
 * Drives the top toolbar frame of the approval-flow entry screen. It switches between a browse
 * toolbar (Toolbar1) and an edit toolbar (Toolbar2), steers the sibling frame_main page through
 * emitted script, and deletes one entry row from 协同办公_审批流程入口. A delete takes two requests: the
 * Delete button asks for confirmation and posts back to this page with Event=Delete and strNumber
 * in the query, and Page_Load then hands that request to DeleteRow. The selected row key always
 * arrives here as the strNumber query value.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.UI;
using System.Data.SqlClient;
using System.Configuration;
using Microsoft.Web.UI.WebControls;
using CrystalDecisions.CrystalReports.Engine;

namespace brametra.Office.SysManage
{
	/// <summary>
	/// ExamineFlowSet_top 的摘要说明。
	/// </summary>
	public class ExamineFlowSet_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar2;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		/// <summary>
		/// Query-driven events run on every request, postbacks included. Resetting the form action
		/// to a bare URL afterwards keeps the Event value from being replayed by the next toolbar
		/// postback.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(!IsPostBack)
			{
                // The first load starts in browse mode, so only the toolbar with the Add, Edit,
                // Delete, Filter, Help and Exit buttons is shown.
                Toolbar2.Visible = false;
                Toolbar1.Visible = true;

			}

            if (Request.QueryString["Event"] != null)
            {
                switch (Request.QueryString["Event"].ToString())
                {
                    // Delete removes the row, then reloads the list in frame_main so the removed
                    // row disappears. The return skips the toolbar reset below.
                    case "Delete":
                        DeleteRow();
                        JSUtil.ExecuteBlock(this, "parent.frames['frame_top'].ExamineFlowSet_top.action=\"ExamineFlowSet_top.aspx?\"");
                        JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main\"].location=\"ExamineFlowSet_main.aspx\"");
                        return;
                    // Recover is the only value that falls through to restore browse mode and
                    // resubmit the top form; any other value ends the load early.
                    case "Recover":
                        break;
                    default:
                        return;
                }
                Toolbar2.Visible = false;
                Toolbar1.Visible = true;
                JSUtil.ExecuteBlock(this, "parent.frames['frame_top'].ExamineFlowSet_top.action=\"ExamineFlowSet_top.aspx?\"");
                JSUtil.SubmitForm(this, "parent.frames['frame_top'].ExamineFlowSet_top");
                return;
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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Toolbar2.ButtonClick += new System.EventHandler(this.Toolbar2_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		
		}
		#endregion
      	/// <summary>
      	/// One connection per page instance, built from the BrametraSqlConnectionString app
      	/// setting. DeleteRow opens and closes it around its single command.
      	/// </summary>
      	protected System.Data.SqlClient.SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		#region 自定义函数

		/// <summary>
		/// Deletes the entry whose 入口序号 equals the strNumber query value, passed as a parameter;
		/// without strNumber nothing happens. A database error is shown as a browser alert instead
		/// of being thrown, and the connection is closed either way because Close follows the
		/// catch.
		/// </summary>
		private void DeleteRow()
		{
			if (Request.QueryString["strNumber"] != null)
			{
               SqlCommand ObjCommand = new SqlCommand();
				ObjCommand.CommandText=" delete from 协同办公_审批流程入口  where 入口序号=@strNumber ";
				ObjCommand.Parameters.AddWithValue("@strNumber", Request.QueryString["strNumber"]);
				ObjCommand.Connection = sqlConnection1;
				sqlConnection1.Open();
				try
				{
					ObjCommand.ExecuteNonQuery();
				}
				catch (Exception ObjError)
				{
					
					JSUtil.Alert(this,ObjError.Message.ToString());
				}
				sqlConnection1.Close();
			}
		}
		#endregion

		/// <summary>
		/// Each button is recognised by comparing the sender's string form with an exact literal,
		/// so renaming a button ID means changing the matching literal here.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString() == "ToolbarButton - btnAdd")
			{
                Toolbar1.Visible = false;
                Toolbar2.Visible = true;
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main\"].location=\"ExamineFlowSet_main_add.aspx\"");

			}

			// Edit needs a row picked in the list (strNumber in the query). It opens the add page
			// in frame_main with that key, URL-encoded so any character survives the query string.
			if(sender.ToString()=="ToolbarButton - btnEdit")
			{
				if (Request.QueryString["strNumber"] != null)
				{
                    Toolbar1.Visible = false;
                    Toolbar2.Visible = true;
					string str =Request.QueryString["strNumber"].ToString();
					JSUtil.ExecuteBlock(this,"window.document.ExamineFlowSet_top.action=\"ExamineFlowSet_top.aspx?\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main\"].location=\"ExamineFlowSet_main_add.aspx?strNumber="+ Server.UrlEncode(str) +"\"");
				}
				else
				{
					JSUtil.Alert(this,"选择要修改的行!");
				}

			}

			if(sender.ToString()=="ToolbarButton - btnExit1")
			{
				JSUtil.CloseWindow(this);
			}

			if(sender.ToString()=="ToolbarButton - btnDelete")
			{
				if (Request.QueryString["strNumber"] != null)
				{	
					string str = Request.QueryString["strNumber"];
					// Delete asks for confirmation against the top form with a URL carrying
					// Event=Delete and the encoded strNumber, which Page_Load turns into a
					// DeleteRow call. Without a selected row the button does nothing.
					JSUtil.Confirm(this, "确认要删除该项工作流程么？", "parent.frames['frame_top'].ExamineFlowSet_top", "ExamineFlowSet_top.aspx?Event=Delete&strNumber="+Server.UrlEncode(str)+"");

					JSUtil.SubmitForm(this, "parent.frames['frame_top'].ExamineFlowSet_top");
				}
			}

			if(sender.ToString()=="ToolbarButton - btnFilter")
			{
				
				// Filter toggles. The first press switches the button to 全部, stores the column,
				// qualified-column and table names for the filter dialog in Session["strContext"],
				// and opens the dialog against the main frame's form. The next press restores 筛选,
				// sets Session["Event"] to ShowAll and resubmits that form.
				ToolbarButton lb = UIUtil.GetToolbarButtonByID(this.Toolbar1, "btnFilter");
				if (lb.Text=="筛选")
				{
					lb.Text ="全部";
					lb.ImageUrl = "../../../images/all.png";
                    string[] strContext = { "审请类别,流程名称", "协同办公_审批流程入口.审请类别,协同办公_审批流程入口.流程名称", "协同办公_审批流程入口", null };
					Session["strContext"] = strContext;
					JSUtil.OpenDialog(this, "../../../CommonUtility/xuUtility/filter.htm", 385, 320, "parent.frames[\"frame_main\"].ExamineFlowSet_main");
				}
				else
				{
					lb.Text ="筛选";
					lb.ImageUrl = "../../../images/filter.png";
					Session.Add("Event", "ShowAll");
					JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].ExamineFlowSet_main");
				}

			}

			if(sender.ToString()=="ToolbarButton - btnHelp1")
			{
				// Help is looked up first as a static file under the application root, then
				// through DBUtil.IsHelpExists and served by Help.aspx; if neither finds it, a
				// message from ZenberiaDataBase.Info is shown.
				if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + @"\help\Office\SysManage\ExamineFlowSet.htm") == true)
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/help/Office\\SysManage\\ExamineFlowSet.htm",250);
				}
				else
				{
					if (DBUtil.IsHelpExists(@"Office\SysManage\ExamineFlowSet.htm") == true)
					{
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=Office\\SysManage\\ExamineFlowSet.htm",250 );
					}
					else
					{
						ZenberiaDataBase DataBase = new ZenberiaDataBase();
						JSUtil.Alert(this,DataBase.Info(1400));
					}
				}
			}
		}

		/// <summary>
		/// Edit-mode toolbar: both of its buttons return the page to browse mode.
		/// </summary>
		private void Toolbar2_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString()=="ToolbarButton - btnSave1")
			{
				// The session flag is stored in this request, before the emitted script submits
				// the add form in frame_main.
				Session["Event"]="btnSave1";
                Toolbar2.Visible = false;
                Toolbar1.Visible = true;
				JSUtil.SubmitForm(this, "parent.frames['frame_main'].ExamineFlowSet_main_add");
			}

			if (sender.ToString()=="ToolbarButton - btnQuit")
			{
				// Quit abandons the edit by reloading the list page in frame_main.
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main\"].location=\"ExamineFlowSet_main.aspx\"");
                Toolbar2.Visible = false;
                Toolbar1.Visible = true;
			}
		}
	}
}
