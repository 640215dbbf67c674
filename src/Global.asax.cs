/*
 * Application object that keys output caching, checks menu permissions on each request and injects
 * shared client script into pages. The constructor starts a 10-second timer that calls
 * ChatWebService.MomentlyState. Application_Start and Session_Start store a fresh GUID in
 * Application["PageVersion"], and GetVaryByCustomString folds that GUID into every custom cache
 * key. Application_AcquireRequestState signs the user out and redirects to Login.aspx when an
 * authenticated request has no session user, or when the requested page is a registered menu the
 * user's post is not granted.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.Security;
using System.Threading;
using brametra.Office.Communion.Messenger;

namespace brametra
{
	/// <summary>
	/// ASP.NET 应用程序的全局对象。
	/// </summary>
	public class Global : System.Web.HttpApplication
	{
		public Global()
		{
			InitializeComponent();
			// A timer is created for each HttpApplication instance, and the runtime may build
			// several instances, so MomentlyState can be driven by more than one timer. Elapsed
			// runs on a thread-pool thread with no HttpContext.
			System.Timers.Timer myTimer = new System.Timers.Timer(10000);//创建定时器

			//将计时器的Elapsed事件关联到相应的方法
			myTimer.Elapsed += new System.Timers.ElapsedEventHandler(aTime_Elapsed);
			myTimer.Enabled = true;
		}
		/// <summary>
		/// Builds the string that splits the output cache for pages calling SetVaryByCustom. For
		/// "login", requests without form fields get system parameter 237, and posted requests get
		/// a new GUID, so they never match a cached entry. "MainFrame" and "UserName" join
		/// parameter 238, PageVersion and the user name, and "MainFrame" also appends the
		/// bPromptedSetHomePage cookie value, e.g. "1;&lt;guid&gt;;&lt;user&gt;;true;".
		/// </summary>
		public override string GetVaryByCustomString(HttpContext context, string arg)
		{
			if(arg=="login")
			{
				if(context.Request.Form.Count==0)
				{
					DBZenberia db=new DBZenberia();
					return db.GetSystemParameterValue(237);
				}else
				{
					return Guid.NewGuid().ToString();
				}
			}else if(arg=="MainFrame")
			{
				DBZenberia db=new DBZenberia();
				string szParameter=db.GetSystemParameterValue(238);

				string szPrompt="";
				if(context.Request.Cookies["bPromptedSetHomePage"]!=null)
				{
					szPrompt=context.Request.Cookies["bPromptedSetHomePage"].Value+";";	
				}
				return szParameter+";"+Application["PageVersion"].ToString()+";"+context.User.Identity.Name+";"+szPrompt;
			}else if(arg=="UserName")
			{
				DBZenberia db=new DBZenberia();
				string szParameter=db.GetSystemParameterValue(238);

				return szParameter+";"+Application["PageVersion"].ToString()+";"+context.User.Identity.Name;
			}else
			{
				// Any other key is prefixed with PageVersion before the base implementation
				// handles it.
				return Application["PageVersion"].ToString()+";"+base.GetVaryByCustomString(context,arg);
			}
		}

		protected void Application_Start(Object sender, EventArgs e)
		{
			Application["nDTSCounter"]=0;
			Application["PageVersion"]=Guid.NewGuid();
		}
 
		protected void Session_Start(Object sender, EventArgs e)
		{
			// PageVersion is shared by all users, so a session starting for anyone changes every
			// custom key and forces cached pages to be rendered again.
			Application["PageVersion"]=Guid.NewGuid();//保证被看见的页面是最新的
		}

		protected void Application_BeginRequest(Object sender, EventArgs e)
		{

		}

		protected void Application_EndRequest(Object sender, EventArgs e)
		{

		}

		protected void Application_PreRequestHandlerExecute(Object sender, EventArgs e)
		{
			//每个页面都输出 JSUtil 的客户端公共脚本：Mono 不输出表单的 name（document.表单名），Chromium 没有 showModalDialog
			//（页面之前用 Response.Write 写出的脚本也用得上：见 JSUtil.ClientHelperFilter）
			System.Web.UI.Page page=Context.Handler as System.Web.UI.Page;
			if(page!=null)
			{
				// The current Response.Filter and content encoding are handed to
				// ClientHelperFilter, so output passes through it after any filter already set.
				page.PreRender+=new EventHandler(JSUtil.RegisterClientHelper);
				Response.Filter=new JSUtil.ClientHelperFilter(Response.Filter,Response.ContentEncoding);
			}
		}

		protected void Application_AuthenticateRequest(object sender, EventArgs e)
		{
      
		}

		protected void Application_Error(Object sender, EventArgs e)
		{

		}

		protected void Session_End(Object sender, EventArgs e)
		{
			Application["timeout"]=DateTime.Now.Subtract((DateTime)Application["timeout"]);			
		}

		protected void Application_End(Object sender, EventArgs e)
		{
			
		}


		protected void FormsAuthentication_OnAuthenticate(Object sender, FormsAuthenticationEventArgs e)
		{

		}

		protected void Application_AcquireRequestState(object sender, EventArgs e)
		{
			try
			{
				// An authenticated cookie without Session["uid"], for instance after the session
				// ended, cancels the forms login so the user must sign in again.
				if(Request.IsAuthenticated && Session["uid"]==null)
				{
					FormsAuthentication.SignOut();
					Response.Redirect(Request.ApplicationPath + "/Login.aspx", false);CompleteRequest();//重定向（Mono 的空 catch 吞掉了 Redirect(…,true) 的 ThreadAbortException）
				}

				if(Session["uid"]!=null)
				{
					// The page name is the path after the application root, cut at the first dot;
					// for example, /app/sub/Foo.aspx gives sub/Foo. The query compares it with the
					// part of 文件名称 before its first dot.
					string strFileName=Request.CurrentExecutionFilePath.Substring(Request.ApplicationPath.Length+1);
					strFileName=strFileName.Split('.')[0];

					string strSql;
					strSql=string.Format("SELECT 菜单编号  FROM  基础信息_软件菜单 WHERE  LEN(文件名称) > 4 AND (PATINDEX('%.%', 文件名称) > 0) AND   '{0}' =  LEFT(文件名称, PATINDEX('%.%', 文件名称) - 1)",
						strFileName.Replace("'","''"));
					DBZenberia db=new DBZenberia();
					// Only pages registered in the menu table are checked, and all other pages
					// pass. The found 菜单编号 is then joined through the post-menu and account
					// tables. If no switched-on (开关 = 1) row exists for the session account, the
					// user is signed out.
					if(db.ExecuteSelectCommand(strSql,"菜单编号")>0)
					{
						strSql=string.Format("SELECT 基础信息_软件菜单.* FROM 基础信息_软件菜单 INNER JOIN 基础信息_岗位菜单 ON 基础信息_软件菜单.菜单编号 = 基础信息_岗位菜单.菜单编号 INNER JOIN 基础信息_用户口令 ON 基础信息_岗位菜单.岗位编号 = 基础信息_用户口令.岗位编号 WHERE (基础信息_软件菜单.菜单编号 = {0}) AND (基础信息_用户口令.用户帐号 = '{1}') AND (基础信息_软件菜单.开关 = 1)",
							db.theDataSet.Tables[0].Rows[0][0],Session["uid"].ToString().Replace("'","''"));
				
						if(db.ExecuteSelectCommand(strSql,"permission")==0)
						{
							FormsAuthentication.SignOut();
							Response.Redirect(Request.ApplicationPath + "/Login.aspx", false);CompleteRequest();//重定向（Mono 的空 catch 吞掉了 Redirect(…,true) 的 ThreadAbortException）
						
						}
					}
				}
			}
			catch
			{}

		}

		#region Web 窗体设计器生成的代码
		private void InitializeComponent()
		{
		}
		#endregion

		//进行活动连接状态检测
		private void aTime_Elapsed(object source, System.Timers.ElapsedEventArgs e)
		{
			ChatWebService.MomentlyState();
		}

		public void CheckCacheValidation(HttpContext context,object data,ref HttpValidationStatus validationStatus)
		{
			
		}
	}
}
