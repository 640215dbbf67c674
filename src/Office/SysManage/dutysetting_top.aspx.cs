using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.IO;

namespace brametra.Office.SysManage
{
	/// <summary>
	/// Top toolbar frame of a frameset: it keeps the selected duty setting number in ViewState,
	/// acts on events passed through the query string and Session, and refreshes the sibling main
	/// frame by script.
	/// </summary>
	public class dutysetting_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		private void Page_Load(object sender, System.EventArgs e)
		{
			//判断用户是否登录
			if(Session["uid"] == null || Session["uid"].ToString()=="")
			{
				// Response.End stops the request here, so nothing below runs for a visitor without
				// a session user id.
				this.Response.Redirect(this.Request.ApplicationPath+"/PleaseLogin.aspx");
				this.Response.End();
			}

			if(Request.QueryString["SelectionNumber"] != null && Request.QueryString["SelectionNumber"].ToString() != "")
			{
				ViewState["SelectionNumber"] = Request.QueryString["SelectionNumber"].ToString();
				// The literal "{*null*}" clears the selection, which disables the modify and
				// delete buttons below.
				if(Request.QueryString["SelectionNumber"].ToString() == "{*null*}")
				{
					ViewState["SelectionNumber"] = null;
				}
				
				//设置表单提交动作
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].dutysetting_top.action=\"dutysetting_top.aspx\"");

			}

			if(ViewState["SelectionNumber"] != null && ViewState["SelectionNumber"].ToString() != "")
			{
				UIUtil.EnableToolbarButton(Toolbar1,"修改",true);
				UIUtil.EnableToolbarButton(Toolbar1,"删除",true);
			}else
			{
				UIUtil.EnableToolbarButton(Toolbar1,"修改",false);
				UIUtil.EnableToolbarButton(Toolbar1,"删除",false);
			}

			//获取客户端各Event事件  共通窗口使用 一般不用修改
			if(Request.QueryString["Event"] != null  )
			{
				// Kept in Session, so the switch below reads it on this request and on later ones
				// until it is overwritten.
				Session["Event"]=Request.QueryString["Event"];
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].dutysetting_top.action=\"dutysetting_top.aspx\"");
			}

			//处理客户端各Event事件
			if(Session["Event"] != null && Session["Event"].ToString()!="")
			{
				//删除
				switch(Session["Event"].ToString())
				{
					// Delete uses the selection kept in ViewState from an earlier request;
					// afterwards the event becomes "ShowAll" and the main frame's form is
					// submitted so it reloads.
					case "Delete":
						Delete(ViewState["SelectionNumber"].ToString());
						Session["Event"] = "ShowAll";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].dutysetting_main");
						break;
				}
			}

		}

		//删除排班设置
		private void Delete(string strID)
		{
			DBZenberia dbhexie=new DBZenberia();
			string strSql;
			int nID;
			try
			{
				// A non-numeric id makes Delete return without touching the database.
				nID = int.Parse(strID);
			}
			catch
			{
				return;
			}
			strSql = string.Format("delete from 协同办公_排班设置 where 排班设置编号='{0}'",nID);
			try
			{
				dbhexie.ExecuteDeleteCommand(strSql);
			}
			catch(Exception e)
			{
				JSUtil.Alert(this,"删除排班设置出错，出错原因为："+e.Message.ToString());
				return;
			}
			//更新表列ID，使其连续
			strSql = "select * from 协同办公_排班设置 order by 排班设置编号 ASC";
			// The result is read back under this DataTable name on the next line.
			dbhexie.ExecuteSelectCommand(strSql,"协同办公_考勤登记");
			DataTable mydt = dbhexie.theDataSet.Tables["协同办公_考勤登记"];
			
			// Renumbers the rows so the ids stay consecutive: deleting id 3 of 5 rows leaves 4
			// rows, so i runs from 3 to 4, moving 4 to 3 and then 5 to 4; a failed update is
			// skipped silently.
			for(int i=int.Parse(strID);i<=mydt.Rows.Count;i++)
			{					
				strSql = string.Format("update 协同办公_排班设置 set 排班设置编号={0} where 排班设置编号={1}",i,(i+1));
				try
				{
					dbhexie.ExecuteModifyCommand(strSql);
				}
				catch
				{
				}
			}
			
		}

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
			this.Load += new System.EventHandler(this.Page_Load);

		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Each button is identified by the text of sender.ToString(), "ToolbarButton - "
			// followed by its id.
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
				return;
			}

			if(sender.ToString() == "ToolbarButton - btnAdd")
			{
				JSUtil.OpenDialog(this,"dutysetting_top_add_dialog.htm",550,340,"parent.frames[\"frame_main\"].dutysetting_main");
				return;
			}

			if(sender.ToString() == "ToolbarButton - btnDelete")
			{
				// The URL carrying Event=Delete is the one that Page_Load's Delete case handles.
				JSUtil.Confirm(this,"你确定删除此排班设置吗？",
					"parent.frames[\"frame_top\"].dutysetting_top",
					"dutysetting_top.aspx?Event=Delete");
				
				return;
			}

			if(sender.ToString() == "ToolbarButton - btnEdit")
			{
				//防止两个页面交互是强制对方加载
				Session["Event"] = ViewState["SelectionNumber"].ToString();
				
				JSUtil.OpenDialog(this,"dutysetting_top_add_dialog.htm",550,340,"parent.frames[\"frame_main\"].dutysetting_main");
				return;
			}
	
			if(sender.ToString() == "ToolbarButton - btnHelp")
			{
				// Help comes from a static file under the help folder, then from a help page known
				// to the database, and otherwise an alert is shown.
				string strPath = Server.MapPath(Request.ApplicationPath);
				if(File.Exists(strPath+ "\\help\\" +  "Office\\SysManage\\dutysetting.htm"))
					JSUtil.OpenIEWindowRight(this,"../../help/Office/SysManage/dutysetting.htm",250);
				else
				{
					if(DBUtil.IsHelpExists("Office/SysManage/dutysetting.aspx"))
						JSUtil.OpenIEWindowRight(this,this.Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=Office/SysManage/dutysetting.aspx",250);
					else
						JSUtil.Alert(this,"帮助不存在！");
				}
				return;
			}
					
		}
	}
}
