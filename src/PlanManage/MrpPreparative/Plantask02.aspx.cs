/*
 * Runs pr_plantask0201_fenvanor on a background thread once plantask01 sets the session flag
 * "plantask01Calculate", then reports the outcome on later postbacks. FENVANOR_Main keeps a new
 * GUID and a waiting flag in ViewState, starts CleanUp and registers startRefresh and doFilter.
 * CleanUp stores a success or failure message in Application under the GUID's string.
 * LoadViewState restores the GUID before Page_Load, which alerts the stored message once it exists
 * or re-registers the scripts while waiting.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
namespace brametra.PlanManage.MrpPreparative
{
	/// <summary>
	/// plantask02 的摘要说明。
	/// </summary>
	public class plantask02 : System.Web.UI.Page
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
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(ViewState["waiting"]!=null && (bool)ViewState["waiting"]==true)
			{
				// A non-null Application entry under this run's key means CleanUp has finished.
				if (Application[uiReturnValueKey.ToString()] != null) {
					// 数据处理已经完成，弹出对话框提示。
					ViewState["waiting"] = null;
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
			else if(Session["plantask01Calculate"]!=null&&Session["plantask01Calculate"].Equals("calculate"))
			{
				// The flag is cleared before the run starts, so a later load of this frame does
				// not start a second run from the same click.
				Session["plantask01Calculate"]=null;
                FENVANOR_Main();
			}
		}

		/// <summary>
		/// 算法入口程序
		/// </summary>
		private void FENVANOR_Main()
		{
			//创建返回值ReturnValueKey
			uiReturnValueKey = System.Guid.NewGuid();
			// The key goes into ViewState so that LoadViewState can rebuild it on each polling
			// postback. It is assigned before the thread starts because CleanUp reads the field.
			ViewState["returnValueKey"] = uiReturnValueKey;
			ViewState["waiting"] = true;
			//开启一个新线程
			System.Threading.ThreadStart ts = new System.Threading.ThreadStart(CleanUp);
			System.Threading.Thread t = new System.Threading.Thread(ts); 
			t.Start();
			// 启动动画和进程条
			JSUtil.ExecuteStartup(this,"startRefresh()");
			// 启动进度条
			JSUtil.ExecuteStartup(this,"doFilter()");
		}
		/// <summary>
		/// 算料计划编排的算法
		/// </summary>
		private void CleanUp()
		{
			SqlConnection objConn = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			objConn.Open();
			SqlCommand objCmd=new SqlCommand("[pr_plantask0201_fenvanor]",objConn);
			SqlDataReader objRead=null;
			objCmd.CommandType = CommandType.StoredProcedure;
			objCmd.CommandTimeout=3600;
			try
			{
				// CommandBehavior.CloseConnection ties the connection to the reader, so closing
				// the reader at the end also closes the connection.
				objRead=objCmd.ExecuteReader(CommandBehavior.CloseConnection);
			}
			catch(Exception ex)
			{
				objConn.Close();
				Application[uiReturnValueKey.ToString()]="数据处理不成功\n"+ex.ToString();
				return;
			}
			if(objRead!=null)
			{
				// Success requires a first row whose first column equals the string "0003". No
				// row, or any other value, records a failure message without exception text.
				if(objRead.Read() && objRead[0].Equals("0003"))
				{
					Application[uiReturnValueKey.ToString()]="数据处理成功";
				}
				else
				{
					Application[uiReturnValueKey.ToString()]="数据处理不成功";
				}
			}
			else
			{
				Application[uiReturnValueKey.ToString()]="数据处理不成功";
			}
			objRead.Close();
		}

		/// <summary>
		/// The base call runs first so that the saved key is available. The key is restored here,
		/// ahead of Page_Load, which needs it to look up the Application entry.
		/// </summary>
		protected override void LoadViewState(object savedState)
		{
			base.LoadViewState(savedState);
			if (ViewState["returnValueKey"] != null) {
				uiReturnValueKey = (Guid)ViewState["returnValueKey"];
			}
		}
		protected System.Guid uiReturnValueKey;
	}
}
