/*
 * HttpApplication class whose lifecycle handlers, bound by name from Application_ and Session_
 * prefixes, are all empty. The constructor calls an equally empty InitializeComponent.
 */
namespace EvtaRia{
	using System;
	using System.Web;
	using System.Web.SessionState;

	/// <summary>
	/// Global 的摘要说明。
	/// </summary>
	public class Global : System.Web.HttpApplication{
		public Global(){
			InitializeComponent();
		}	
		
		protected void Application_Start(Object sender, EventArgs e){

		}
		
		protected void Session_Start(Object sender, EventArgs e){

		}

		protected void Application_BeginRequest(Object sender, EventArgs e){

		}

		protected void Application_EndRequest(Object sender, EventArgs e){

		}

		protected void Application_AuthenticateRequest(Object sender, EventArgs e){

		}

		protected void Application_Error(Object sender, EventArgs e){

		}

		/// <summary>
		/// With in-process session state, ASP.NET raises Session_End on timeout or abandon; other
		/// state modes do not raise it.
		/// </summary>
		protected void Session_End(Object sender, EventArgs e){

		}

		protected void Application_End(Object sender, EventArgs e){

		}
			
		#region Web 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent(){    
		}
		#endregion
	}
}
