/*
 * Runs the stored procedure pr_leadtime0101 on a background thread and reports its outcome across
 * postbacks. Main, or the btnCalculate branch, creates a new GUID and keeps it in ViewState with a
 * waiting flag. It then starts the thread and registers the client scripts startRefresh and
 * doFilter. Calculate writes a result message into Application under the GUID's string.
 * LoadViewState restores the GUID before Page_Load, which either alerts the stored message and
 * clears the waiting state or re-registers the scripts. Main runs when leadtime02 sets the session
 * flag "leadtime02Calculate" and submits this frame.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.IO;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
namespace brametra.PlanManage.MrpPreparative
{
	/// <summary>
	/// leadtime01 的摘要说明。
	/// </summary>
	public class leadtime01 : System.Web.UI.Page
	{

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
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置初始化页的用户代码
			if(ViewState["waiting"]!=null && (bool)ViewState["waiting"]==true)
			{
				// Application is shared by all sessions, so the per-run GUID keeps runs apart. A
				// non-null entry means Calculate has finished, whether it succeeded or failed.
				if (Application[uiReturnValueKey.ToString()] != null) {
					// 数据处理已经完成，弹出对话框提示。
					ViewState["waiting"] = null;
					// Clearing the waiting flag ends the cycle, so later postbacks fall through to
					// the session check instead of alerting again.
					ViewState["returnValueKey"] = null;
					JSUtil.Alert(this, Application[uiReturnValueKey.ToString()].ToString());
				}
				else
				{
					// 数据处理尚未完成，将状态栏动画启动，并禁用查询按钮。
					JSUtil.ExecuteStartup(this,"startRefresh()");
					JSUtil.ExecuteStartup(this,"doFilter()");
				}
			}
			else if(Session["leadtime02Calculate"]!=null&&Session["leadtime02Calculate"].Equals("calculate"))
			{
				Session["leadtime02Calculate"]=null;
				// The session flag is cleared before Main starts a run, so a later load of this
				// frame does not start a second run from the same request.
				Main();
			}
		}

		/// <summary>
		/// 算法主程序
		/// </summary>
		private void Calculate()
		{
			// This runs on its own thread after the request may have ended, so it uses only
			// uiReturnValueKey and Application, not controls or the response.
			SqlConnection objConn = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			objConn.Open();
			SqlCommand objCmd=new SqlCommand("[pr_leadtime0101]",objConn);
			objCmd.CommandType = CommandType.StoredProcedure;
			// A 3600-second timeout lets the procedure run up to an hour before the catch branch
			// records a failure message with the exception text.
			objCmd.CommandTimeout=3600;
			try
			{
				objCmd.ExecuteNonQuery();
			}
			catch(Exception ex)
			{
				objConn.Close();
				Application[uiReturnValueKey.ToString()]="数据处理不成功\n"+ex.ToString();
				return;
			}
			objConn.Close();
			// The success message is written only after ExecuteNonQuery returns, so a waiting
			// postback never sees a result before the procedure is done.
			Application[uiReturnValueKey.ToString()]="数据处理成功";
		}

		/// <summary>
		/// 显示需要过滤的信息(这里是客户端验证用的)
		/// </summary>
		private void Filtering()
		{
			Label1.Text="calculate";
		}

		/// <summary>
		/// 算法入口程序
		/// </summary>
		private void Main()
		{
			Label1.Text=null;
			// 创建返回值键值
			uiReturnValueKey = System.Guid.NewGuid();
			ViewState["returnValueKey"] = uiReturnValueKey;
			ViewState["waiting"] = true;
			//开启一个新线程
			System.Threading.ThreadStart ts = new System.Threading.ThreadStart(Calculate);
			System.Threading.Thread t = new System.Threading.Thread(ts); 
			t.Start();
			// 启动动画和进程条
			JSUtil.ExecuteStartup(this,"startRefresh()");
			// 启动进度条
			JSUtil.ExecuteStartup(this,"doFilter()");
		}

		/// <summary>
		/// 工具条事件处理
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
			}
			else if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				if(File.Exists(this.Server.MapPath(this.Request.ApplicationPath)+"\\help\\PlanManage\\MrpPreparative\\leadtime.htm"))
				{     //如果有专用帮助文件，显示专用帮助信息
					JSUtil.OpenIEWindowRight(this,this.Request.ApplicationPath+"/help/PlanManage/MrpPreparative/leadtime.htm",250);
				} 
				else if(DBUtil.IsHelpExists("PlanManage/MrpPreparative/leadtime.aspx"))
				{     //如果没有专用帮助文件，但在帮助表中存在帮助信息，显示标准帮助信息
					JSUtil.OpenIEWindowRight(this,this.Request.ApplicationPath+"/CommonPage/Help"+".aspx?FileName=PlanManage/MrpPreparative/leadtime.aspx",250);
				}
				else
				{        //如果没有帮助信息，显示提示信息
					JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
				}
			}
			else if(sender.ToString()=="ToolbarButton - btnCalculate")
			{
				// These steps repeat Main, so a change to how a run starts must be made in both
				// places.
				Label1.Text=null;
				// 创建返回值键值
				uiReturnValueKey = System.Guid.NewGuid();
				ViewState["returnValueKey"] = uiReturnValueKey;
				ViewState["waiting"] = true;
				//开启一个新线程
				System.Threading.ThreadStart ts = new System.Threading.ThreadStart(Calculate);
				System.Threading.Thread t = new System.Threading.Thread(ts); 
				t.Start();
				// 启动动画和进程条
				JSUtil.ExecuteStartup(this,"startRefresh()");
				// 启动进度条
				JSUtil.ExecuteStartup(this,"doFilter()");
			}
		}
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		/// <summary>
		/// The base call must run first so that ViewState holds the saved entries. It runs before
		/// Page_Load on a postback, which lets the waiting check use the restored key.
		/// </summary>
		protected override void LoadViewState(object savedState)
		{
			base.LoadViewState(savedState);
			if (ViewState["returnValueKey"] != null) {
				uiReturnValueKey = (Guid)ViewState["returnValueKey"];
			}
		}
		protected System.Web.UI.WebControls.Label Label1;
		/// <summary>
		/// This field is rebuilt from ViewState by LoadViewState on every postback that carries a
		/// key.
		/// </summary>
		protected System.Guid uiReturnValueKey;
	}
}
