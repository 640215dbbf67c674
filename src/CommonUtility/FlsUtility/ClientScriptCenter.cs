/*
 * Builds small JavaScript blocks, each wrapped in a script tag, for modal dialogs, closing
 * windows, resubmitting a frame's form, setting a return value and showing alerts. Each method
 * starts _szClientScript from empty, appends the tag and statement lines, and keeps the result so
 * szClientScript can read it back. The script is written to Response only when Response has been
 * set first. Set szRelativePath, or pass it to the constructor, before calling ShowModalDialog,
 * because it prefixes the dialog container URL.
 */
using System.Web;
namespace brametra.CommonUtility.FlsUtility
{
	/// <summary>
	/// 产生客户端脚本的类.
	/// </summary>
	public class ClientScriptCenter
	{

		/// <summary>
		/// Prepended verbatim to "PageContainer.aspx", so a nonempty value must end with a slash;
		/// for example "../" gives "../PageContainer.aspx".
		/// </summary>
		protected string _szRelativePath = "";
	
		/// <summary>
		/// Holds only the script of the most recent call, because every public method overwrites
		/// it.
		/// </summary>
		protected string _szClientScript;
		
		/// <summary>
		/// Null by default; while it is null the methods only build the script and never write it.
		/// </summary>
		protected HttpResponse _Response = null;

		public string szRelativePath
		{
			set
			{
				_szRelativePath = value;
			}
			get
			{
				return _szRelativePath;
			}
		}

		public string szClientScript
		{
			get
			{
				return _szClientScript;
			}
		}

		public HttpResponse Response 
		{
			set
			{
				_Response = value;
			}
			get
			{
				return _Response;
			}
		}

		public ClientScriptCenter()
		{
		}

		public ClientScriptCenter(string szRelativePathToRoot)
		{
			_szRelativePath = szRelativePathToRoot;
		}

		/// <summary>
		/// 显示一个模态窗口的脚本.
		/// </summary>
		public void ShowModalDialog(string szUrl, string szArguments, string szFeatures, string szTitle, string szTarget)
		{

			// Reset so that text from the previous call is not carried into this script.
			_szClientScript = "";

			_szClientScript += "<Script Language = \"Javascript\">\n";
			
			//保持对标题的转义
			_szClientScript += "\tvar szTitleEscape = escape(\"" + szTitle + "\");\n";

			//保持对显示Url的转义
			_szClientScript += "\tvar szUrlEscape = escape(\"" + szUrl + "\");\n";

			//传进对话框的变量转义
			if(szArguments != null )
			{
				_szClientScript += "\tvar szArgumentsEscape = escape(\"" + szArguments + "\");\n";
			}
		
			//调用该js函数的窗口要获得的值
			_szClientScript += "\tvar szReturnValue = window.showModalDialog(\"" + _szRelativePath + "PageContainer.aspx?szTitle=\" + szTitleEscape + \"&szSrc=\" + szUrlEscape, ";		

			//参数
			if( szArguments == null )
			{
				// With szArguments null, null is passed as the dialog argument, matching the guard
				// above that then never declares szArgumentsEscape.
				_szClientScript += "null, ";
			}
			else
			{	
				_szClientScript += "szArgumentsEscape, " ;
			}

			//features
			if(szFeatures == null )
			{
				// A non-null features string is emitted inside double quotes exactly as given;
				// null passes null to showModalDialog instead.
				_szClientScript += "null);\n" ;
			}
			else
			{	
				_szClientScript +=  "\""+ szFeatures + "\");\n" ;
			}

			// An empty or null szTarget leaves out the resubmit line. Otherwise the first form in
			// that sibling frame is submitted only when the dialog returned something other than
			// null, an empty string or false.
			if ( szTarget != null && szTarget != "" )
			{
				_szClientScript += "\tif(szReturnValue != null && szReturnValue != \"\" && szReturnValue != false) window.parent.frames['" + szTarget + "'].document.forms[0].submit();\n";
			}

			_szClientScript += "</Script>\n";

			if(Response != null)
			{
				Response.Write(_szClientScript);
			}
		
		}

		/// <summary>
		/// 关闭窗口的脚本.
		/// </summary>
		public void CloseWindow(string szTargetWindow)
		{
			// szTargetWindow is emitted as a raw JavaScript expression; for example "window"
			// yields window.close();.
			_szClientScript = "";

			_szClientScript += "<Script Language = \"Javascript\">\n";
			
			_szClientScript += "\t" + szTargetWindow + ".close();\n";

			_szClientScript += "</Script>\n";

			if(Response != null)
			{
				Response.Write(_szClientScript);
			}
		}

		/// <summary>
		/// 刷新窗口的脚本.
		/// </summary>
		public void Refresh(string szTarget)
		{
			_szClientScript = "";

			_szClientScript += "<Script Language = \"Javascript\">\n";
			
			// Only forms[0] of the frame named szTarget under window.parent is submitted.
			_szClientScript += "\twindow.parent.frames['" + szTarget + "'].document.forms[0].submit();\n";

			_szClientScript += "</Script>\n";

			if(Response != null)
			{
				Response.Write(_szClientScript);
			}
		}

		/// <summary>
		/// 给窗口设置返回值的脚本.
		/// </summary>
		public void SetReturnValue(string szValue)
		{
			_szClientScript = "";

			_szClientScript += "<Script Language = \"Javascript\">\n";
			
			// szValue is placed inside double quotes, so the opener receives it as a string from
			// showModalDialog.
			_szClientScript += "\twindow.returnValue = \"" + szValue +"\";\n";

			_szClientScript += "</Script>\n";

			if(Response != null)
			{
				Response.Write(_szClientScript);
			}
		}

		/// <summary>
		/// 弹出消息提示框的脚本.
		/// </summary>
		public void MessageBox(string szContent)
		{
			_szClientScript = "";

			_szClientScript += "<Script Language = \"Javascript\">\n";
			
			_szClientScript += "\talert(\"" + szContent + "\");\n";

			_szClientScript += "</Script>\n";

			if(Response != null)
			{
				Response.Write(_szClientScript);
			}
		} 

	}
}
