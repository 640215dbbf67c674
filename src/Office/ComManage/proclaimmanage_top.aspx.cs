/*
 * Runs the top toolbar frame of the announcement manager. It picks which toolbar shows and which
 * buttons are enabled from the row selection in Session["DataGridSelection"], and it handles
 * button clicks. Deletion takes two requests: the Delete button stores the selection in
 * Session["EventArg"] and asks for confirmation, and the confirmed request comes back with
 * ?Event=Delete, which Page_Load copies into Session["Event"] before calling Delete. After a
 * delete or a status change, Session["Event"] becomes "ShowAll" and the main frame's form is
 * submitted, so the list reloads.
 */
using System;
using System.Data;
using Microsoft.Web.UI.WebControls;
using System.Data.SqlClient;
namespace brametra.Office.ComManage
{
	/// <summary>
	/// proclaimmanage_top 的摘要说明。
	/// </summary>
	public class proclaimmanage_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar2;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		private System.Data.SqlClient.SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		/// <summary>
		/// Deletes each announcement number in KeyWords, then renumbers the table so that numbers
		/// stay contiguous from 1. Each delete shifts the higher numbers down by one, so each key
		/// is reduced by the number of deletes already done, and this only lands on the intended
		/// rows when KeyWords is in ascending order. Example: with rows 1..10, deleting {3,5}
		/// removes 3 and moves 4..10 to 3..9, then deletes 5-1=4, the row that was 5.
		/// </summary>
		private void Delete(string[] KeyWords)
		{
			SqlCommand sqlCmd = new SqlCommand();
			sqlCmd.Connection = this.sqlConnection1;
			this.sqlConnection1.Open();

			int i;
			int iExecCount = 0;
			for(i = 0;i <= KeyWords.GetUpperBound(0);i++)
			{
				sqlCmd.CommandText = string.Format("delete from 协同办公_公告通知 where 公告编号={0}",int.Parse(KeyWords[i]) - iExecCount);
				try
				{
					sqlCmd.ExecuteNonQuery();
				}
				catch(Exception e)
				{
					// A failed delete stops the whole loop, and rows already deleted and
					// renumbered stay that way.
					this.sqlConnection1.Close();
					JSUtil.Alert(this,"删除公告通知" + KeyWords[i] + "出错！" + e.Message);
					return ;
				}

				//============重新整理序号
				sqlCmd.CommandText = "select count(*) from 协同办公_公告通知";
				int iMaxValue = (int)sqlCmd.ExecuteScalar();
				int j;
				// After the delete the row count is the new top number, so j runs from the gap up
				// to it and moves each row down one, in ascending order, so each target number is
				// already free. Example: deleting 3 from 10 rows gives a count of 9, and j runs
				// 3..9, moving 4 to 3 and so on up to 10 to 9. Errors in this step are ignored.
				for(j = int.Parse(KeyWords[i]) - iExecCount;j <= iMaxValue;j++)
				{
					sqlCmd.CommandText = string.Format("update 协同办公_公告通知 set 公告编号={0} where 公告编号={1}",j,j + 1);
					try
					{
						sqlCmd.ExecuteNonQuery();
					}
					catch
					{
					}
				}
				iExecCount ++;
			}
			this.sqlConnection1.Close();
		}

		/// <summary>
		/// Applies whatever action btnInureSetting currently shows, so it depends on
		/// ShowbtnInureSetting having set the button text during this request's Page_Load. "立即生效"
		/// stamps today as the effective date, "立即终止" sets the expiry to a fixed past date, and
		/// "恢复生效" clears the expiry. Any other text does nothing.
		/// </summary>
		private void DealWithInureSetting(string strID)
		{
			string strSql;
			DBZenberia db = new DBZenberia();
			ToolbarButton tb = UIUtil.GetToolbarButtonByID(Toolbar1,"btnInureSetting");
			string strSafeID = strID == null ? strID : strID.Replace("'","''");
			//============================立即生效
			if(tb.Text == "立即生效")
			{
				strSql = string.Format("update 协同办公_公告通知 set 生效日期='{0}' where  公告编号 ='{1}'",DateTime.Now.ToShortDateString(),strSafeID);
				try
				{
					db.ExecuteModifyCommand(strSql);
				}
				catch(Exception e)
				{
					JSUtil.Alert(this,"设定状态生效时出错，出错原因为：" + e.Message.ToString());
				}
			}
			//===========================立即终止
			else if(tb.Text == "立即终止")
			{
				strSql = string.Format("update 协同办公_公告通知 set 失效日期='1990-1-1' where  公告编号 ='{0}'",strSafeID);
				try
				{
					db.ExecuteModifyCommand(strSql);
				}
				catch(Exception e)
				{
					JSUtil.Alert(this,"设定状态终止时出错，出错原因为：" + e.Message.ToString());
				}
			}
			//==========================恢复生效
			else if(tb.Text == "恢复生效")
			{
				strSql = string.Format("update 协同办公_公告通知 set 失效日期 = null  where  公告编号 ='{0}'",strSafeID);
				try
				{
					db.ExecuteModifyCommand(strSql);
				}
				catch(Exception e)
				{
					JSUtil.Alert(this,"设定状态恢复生效时出错，出错原因为：" + e.Message.ToString());
				}
			}
		}

		/// <summary>
		/// Relabels btnInureSetting from the row's dates. A future effective date offers "立即生效";
		/// otherwise an empty or future expiry offers "立即终止". The last check runs on its own and
		/// overrides both when the expiry is set and is either before the effective date or already
		/// past. Rows[0] is read unchecked, so the ID must exist.
		/// </summary>
		private void ShowbtnInureSetting(string strID)
		{
			string strSql;

			//生效日期

			strSql = "select 生效日期,失效日期";
			strSql = strSql + " from 协同办公_公告通知 ";
			strSql = strSql + " where 公告编号='" + (strID == null ? strID : strID.Replace("'","''")) + "'";

			//\执行操作
			DBZenberia db = new DBZenberia();
			db.ExecuteSelectCommand(strSql,"协同办公_公告通知");

			//\装入DataTable
			DataTable dt = db.theDataSet.Tables["协同办公_公告通知"];
			ToolbarButton tbi = UIUtil.GetToolbarButtonByID(Toolbar1,"btnInureSetting");
			//========================立即生效
			if(Convert.ToDateTime(dt.Rows[0]["生效日期"].ToString()) > DateTime.Now)
			{
				((ToolbarLabel)tbi).Text = "立即生效";
				((ToolbarLabel)tbi).ImageUrl = "../../images/frame.png";
			}
			//=======================立即终止
			else if((dt.Rows[0]["失效日期"].ToString() == "") || ((dt.Rows[0]["失效日期"].ToString() != "") && (Convert.ToDateTime(dt.Rows[0]["失效日期"].ToString()) > DateTime.Now)))
			{
				((ToolbarLabel)tbi).Text = "立即终止";
				((ToolbarLabel)tbi).ImageUrl = "../../images/clean.png";
			}
			//========================恢复生效
			if(dt.Rows[0]["失效日期"].ToString() != "")
			{
				if(Convert.ToDateTime(dt.Rows[0]["生效日期"].ToString()) > Convert.ToDateTime(dt.Rows[0]["失效日期"].ToString()) || (Convert.ToDateTime(dt.Rows[0]["失效日期"].ToString()) < DateTime.Now))
				{
					((ToolbarLabel)tbi).Text = "恢复生效";
					((ToolbarLabel)tbi).ImageUrl = "../../images/check.png";
				}
			}
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			//====================转到登陆页
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				// Users without a session uid go to the login page, and the response ends before
				// any toolbar work.
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			if(! IsPostBack)
			{
				Session["DataGridSelection"] = null;
			}

			if(Session["DataGridSelection"] != null && Session["DataGridSelection"].ToString() != "")
			{
				this.Toolbar1.Visible = true;
				this.Toolbar2.Visible = false;
			}
			if(Session["DataGridSelection"] == null)
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnInureSetting",false);
			}
			else
			{
				string []s = (string[])Session["DataGridSelection"];
				// Status changes act on one row only, so btnInureSetting is enabled only for a
				// single selection, while delete accepts any number of rows.
				if(s.GetUpperBound(0) == 0)
				{
					ShowbtnInureSetting(s[0]);
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnInureSetting",true);
				}
				else
				{
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnInureSetting",false);
				}

				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",true);
			}

			if(Request.QueryString["Event"] != null)
			{
				Session.Add("Event",Request.QueryString["Event"]);
				// Resets the form action to the bare page so that later postbacks do not carry
				// ?Event=Delete again.
				JSUtil.ExecuteBlock(this,"proclaimmanage_top.action=\"proclaimmanage_top.aspx\"");
			}

			if(Session["Event"] != null)
			{
				switch(Session["Event"].ToString())
				{
					case "Delete":
						// The selection is cleared because the deleted rows no longer exist.
						Delete((string[])Session["EventArg"]);
						Session["Event"] = "ShowAll";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].proclaimmanage_main");
						Session["DataGridSelection"] = null;
						break;
					case "AddSaveMiss":
						this.Toolbar1.Visible = false;
						this.Toolbar2.Visible = true;
						Session["Event"] = null;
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
			this.Toolbar2.ButtonClick += new System.EventHandler(this.Toolbar2_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		/// <summary>
		/// Buttons are told apart by the sender's string form, "ToolbarButton - " followed by the
		/// button ID, so renaming an ID means changing the matching text here.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			//====================退出
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
				return;
			}

			//=================增加
			if(sender.ToString() == "ToolbarButton - btnAdd")
			{
				this.Toolbar1.Visible = false;
				this.Toolbar2.Visible = true;
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main\"].location=\"proclaimmanage_mainAdd.aspx\"");
				return;
			}
			
			//=========================删除
			if(sender.ToString() == "ToolbarButton - btnDelete")
			{
				// The selection is saved now because Delete runs on the later confirmed request,
				// not on this click.
				string []w = (string[])Session["DataGridSelection"];
				Session.Add("EventArg",w);
				if(w.GetUpperBound(0) == 0)
				{
					JSUtil.Confirm(this,"确定删除此公告通知吗？","parent.frames[\"frame_top\"].proclaimmanage_top","proclaimmanage_top.aspx?Event=Delete");
				}
				else
				{
					JSUtil.Confirm(this,"确定删除这些公告通知吗？","parent.frames[\"frame_top\"].proclaimmanage_top","proclaimmanage_top.aspx?Event=Delete");
				}
				return;
			}
			//=============================立即生效 立即终止 恢复生效
			if(sender.ToString() == "ToolbarButton - btnInureSetting")
			{
				// Only the first ID is used, which matches Page_Load enabling this button for a
				// single selection. There is no return here, so control reaches the help check,
				// which does not match.
				string []w = (string[])Session["DataGridSelection"];
				DealWithInureSetting(w[0]);
				Session["Event"] = "ShowAll";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].proclaimmanage_main");
				Session["DataGridSelection"] = null;
			}
			//===============================查看当前目录下是否有帮助文档，有则显示，否则调用服务
			if(sender.ToString() == "ToolbarButton - btnHelp")
			{
				// A static help page is preferred. Otherwise help is looked up by page path, and
				// if none is found the user is told so.
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\Office\\ComManage\\proclaimmanage.htm"))
				{
					JSUtil.OpenIEWindowRight(this,"../../help/Office/ComManage/proclaimmanage.htm",250);
				}
				else
				{    	
					if(DBUtil.IsHelpExists("Office/ComManage/proclaimmanage.aspx"))
					{
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + @"/CommonPage/Help.aspx?FileName=Office/ComManage/proclaimmanage.aspx",250);
					}
					else
					{
						JSUtil.Alert(this,"帮助不存在！");
					}
				}

				return;
			}
		}

		/// <summary>
		/// Serves the add view: cancel returns the main frame to the list, btnRefashion reloads a
		/// blank add form, and btnIssuance sets Session["Event"] to "Issuance" and submits the add
		/// form.
		/// </summary>
		private void Toolbar2_ButtonClick(object sender, System.EventArgs e)
		{
			//==========================cancel 
			if(sender.ToString() == "ToolbarButton - btnCancel")
			{
				this.Toolbar1.Visible = true;
				this.Toolbar2.Visible = false;
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main\"].location=\"proclaimmanage_main.aspx\"");
				return;
			}
			//==============================键入下一条
			if(sender.ToString() == "ToolbarButton - btnRefashion")
			{
				this.Toolbar1.Visible = false;
				this.Toolbar2.Visible = true;
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main\"].location=\"proclaimmanage_mainAdd.aspx\"");
				return;
			}
			//========================================发布
			if(sender.ToString() == "ToolbarButton - btnIssuance")
			{
				this.Toolbar1.Visible = true;
				this.Toolbar2.Visible = false;
				Session["Event"] = "Issuance";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].proclaimmanage_mainAdd");
				return ;
			}
		}
	}
}
