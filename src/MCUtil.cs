/*
 * Static helpers for ASP.NET Web Forms pages. Most methods build a client-side JavaScript block as
 * a string and register it as a startup script on the given Page, so the browser runs it when the
 * page is rendered. URL and value arguments go through JsString before being placed inside
 * JavaScript string literals, while form and frame names are inserted exactly as given. Each
 * script is keyed by the current time text plus the first counter suffix not yet registered on
 * that page. Two further helpers copy an open SqlDataReader into a DataTable and enable or disable
 * toolbar buttons found by partial text.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.IO;
namespace brametra
{
	/// <summary>
	/// 工具类
	/// </summary>
	public class MCUtil
	{
		public MCUtil()
		{
		}

		internal static string JsString(string s)
		{
			if (s==null)
			{
				return String.Empty;
			}
			System.Text.StringBuilder sb=new System.Text.StringBuilder(s.Length);
			foreach (char c in s)
			{
				switch (c)
				{
					case '\\': sb.Append("\\\\"); break;
					case '"': sb.Append("\\\""); break;
					case '\'': sb.Append("\\'"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '<': sb.Append("\\x3c"); break;
					case '>': sb.Append("\\x3e"); break;
					case '\u2028': sb.Append("\\u2028"); break;
					case '\u2029': sb.Append("\\u2029"); break;
					default: sb.Append(c); break;
				}
			}
			return sb.ToString();
		}

		/// <summary>
		/// Copies the reader's remaining rows into a new DataTable whose columns take the reader's
		/// field names and types. Returns null if the reader is already closed. The reader is read
		/// to its end but is not closed here, so closing it stays with the caller.
		/// </summary>
		public static DataTable GenDataTable(SqlDataReader sourceReader) 
		{
			if (sourceReader.IsClosed) 
			{
				return null; //Reader已关闭
			}
		
            DataTable tableInstance = new DataTable();
			// fill table with columns.
			object[] columnValues = new object[sourceReader.FieldCount];
			int iterator;
			for (iterator = 0;	
				iterator < sourceReader.FieldCount;
				iterator = iterator + 1) 
			{
				
				// Two fields with the same name make Columns.Add throw, since a DataTable cannot
				// hold duplicate column names.
				tableInstance.Columns.Add(sourceReader.GetName(iterator), 
										  sourceReader.GetFieldType(iterator));
			
			} 		
			// iterate through for filling with rows.
			while (sourceReader.Read()) 
			{
				// Rows.Add builds a new DataRow from the array's values, which is why one buffer
				// can be reused for every row.
				sourceReader.GetValues(columnValues);
				tableInstance.Rows.Add(columnValues);
			}
		return tableInstance;
		}

		/// <summary>
		/// Opens URL in a modal dialog of Width by Height pixels with help, status bar, scrolling
		/// and resizing turned off. The dialog's return value is ignored.
		/// </summary>
		public static void OpenModalDialog(Page page,string URL,int Width,int Height)
		{
          string UniqueID;
		  int i=0;
		  string sScript;
		  // The for=window event=onload attributes attach this block to the window's load event
		  // instead of running it where it appears in the page.
		  sScript="<script language=javascript for=window event=onload >\n";
		   sScript+="\twindow.showModalDialog(\""+JsString(URL)+"\",null,\""+
			   string.Format("dialogWidth:{0}px;dialogHeight:{1}px;help:no;unadorned:yes;status:no;scroll:no;resizable:no;",Width,Height)+"\");\n";
		   sScript+="</script>";
		  UniqueID=System.DateTime.Now.ToString();
		  // If key+"0" and key+"1" are already registered, this loop stops at 2. Several calls in
		  // the same second therefore do not overwrite each other's script.
		  while (page.IsStartupScriptRegistered(UniqueID +i.ToString()) )
		  {
			  i++;
		  }
          page.RegisterStartupScript(UniqueID +i.ToString(),sScript);
		}
		/// <summary>
		/// Like the four-argument overload, but a non-null dialog return value becomes the named
		/// form's action, and that form is then submitted.
		/// </summary>
		public static void OpenModalDialog(Page page,string URL,int Width,int Height,string FormName)
		{
			string UniqueID;
			int i=0;
			string sScript;
			sScript="<script language=javascript for=window event=onload >\n";
			sScript+="\taction=window.showModalDialog(\""+JsString(URL)+"\",null,\""+
				string.Format("dialogWidth:{0}px;dialogHeight:{1}px;help:no;unadorned:yes;status:no;scroll:no;resizable:no;",Width,Height)+"\");\n";
			sScript+="\tif (action!=null)\n";
			sScript+="\t{\n";
			// FormName is written as a bare JavaScript expression, so it must resolve to a form
			// object in the page's global scope.
			sScript+="\t\t\t"+FormName+".action=action;\n";
			sScript+="\t\t\t"+FormName+".submit();\n";
			sScript+="\t}\n";
			sScript+="</script>";
			UniqueID=System.DateTime.Now.ToString();
			while (page.IsStartupScriptRegistered(UniqueID +i.ToString()) )
			{
				i++;
			}
			page.RegisterStartupScript(UniqueID +i.ToString(),sScript);
		}
		/// <summary>
		/// Passes the current window as the dialog argument. When the dialog returns a value, the
		/// frame named by Frame is navigated to it.
		/// </summary>
		public static void OpenModalDialog2(Page page,string URL,int Width,int Height,string Frame)
		{
			string UniqueID;
			int i=0;
			string sScript;
			sScript="<script language=javascript for=window event=onload >\n";
			sScript+="\tret=window.showModalDialog(\""+JsString(URL)+"\",window,\""+
				string.Format("dialogWidth:{0}px;dialogHeight:{1}px;help:no;unadorned:yes;status:no;scroll:no;resizable:no;",Width,Height)+"\");\n";
			sScript+="\tif (ret!=null)\n";
			sScript+="\t{\n";
			sScript+="\t\t\t"+Frame+".location=ret;\n";
			sScript+="\t}\n";
			sScript+="</script>";
			UniqueID=System.DateTime.Now.ToString();
			while (page.IsStartupScriptRegistered(UniqueID +i.ToString()) )
			{
				i++;
			}
			page.RegisterStartupScript(UniqueID +i.ToString(),sScript);
		}
		/// <summary>
		/// Inside a page opened by one of the OpenModalDialog methods, this sets the value their
		/// showModalDialog call receives, then closes the top window. JsString keeps the value from
		/// breaking out of its single quotes.
		/// </summary>
		public static void SetReturnValue(Page page,string sReturnValue)
		{
			string UniqueID;
			int i=0;
			string sScript;

			sScript="<script language=javascript>\n";
			sScript+=string.Format("   window.returnValue='{0}';\n",JsString(sReturnValue));
			sScript+="   window.top.close();\n";
			sScript+="</script>";
			UniqueID=System.DateTime.Now.ToString();
			while (page.IsStartupScriptRegistered(UniqueID +i.ToString()) )
			{
				i++;
			}
			page.RegisterStartupScript(UniqueID +i.ToString(),sScript);
		}
		/// <summary>
		/// Opens URL in a new non-modal, resizable browser window of Width by Height without
		/// toolbars, centred on the screen.
		/// </summary>
		public static void OpenDialog(Page page,string URL,int Width,int Height)
		{
			string UniqueID;
			int i=0;
			string sScript;
			string strFeatures=String.Format("width={0},height={1},directories=no,scrollbars=no,location=no,menubar=no,status=no,toolbar=no,resizable=yes",Width,Height);
            sScript="<script language=javascript for=window event=onload >\n";
			sScript+="\tvar f_Features=\""+strFeatures+"\";\n";
			// Centring: left = (availWidth - 12 - Width) / 2 and top = (availHeight - Height) / 2.
			// For example, availWidth 1024 and Width 600 give left 206.
			sScript+="\tf_Features+=\",left=\"+(screen.availWidth-12-"+Width.ToString()+")/2;\n";
            sScript+="\tf_Features+=\",top=\"+(screen.availHeight-"+Height.ToString()+")/2;\n";
			sScript+="\t       window.open(\""+JsString(URL)+"\",'_blank',f_Features);\n";
			sScript+="</script>";
			UniqueID=System.DateTime.Now.ToString();
			while (page.IsStartupScriptRegistered(UniqueID +i.ToString()) )
			{
				i++;
			}
			page.RegisterStartupScript(UniqueID +i.ToString(),sScript);
			
		}


		/// <summary>
		/// Keeps one popup per WindowNO in an array on the top window. If that slot already holds a
		/// window, it is focused; otherwise a new window is opened and stored there. Any exception
		/// in that logic falls back to opening a new window into the slot.
		/// </summary>
		public static void OpenDialog(Page page,string URL,int Width,int Height,int WindowNO)
		{
			string UniqueID;
			int i=0;
			string sScript;
			string strFeatures=String.Format("width={0},height={1},directories=no,scrollbars=no,location=no,menubar=no,status=no,toolbar=no,resizable=yes",Width,Height);
			sScript="<script language=javascript for=window event=onload >\n";
			// This local variable is separate from window.top.oChildWindow, which is the array
			// read and written below.
			sScript+="  var oChildWindow=null;\n";
			sScript+="\tvar f_Features=\""+strFeatures+"\";\n";
			sScript+="\tf_Features+=\",left=\"+(screen.availWidth-12-"+Width.ToString()+")/2;\n";
			sScript+="\tf_Features+=\",top=\"+(screen.availHeight-"+Height.ToString()+")/2;\n";
			sScript+="     try{\n";
			sScript+="\t         if(window.top.oChildWindow==null)\n";
			sScript+="\t               window.top.oChildWindow=new Array();\n";
			sScript+=string.Format("\t    if(window.top.oChildWindow[{0}]!=null)\n",WindowNO);
			sScript+="\t                   {\n";
			sScript+=string.Format("\t           window.top.oChildWindow[{0}].focus();\n",WindowNO);
			sScript+="                 \t}\n";
			sScript+="\t        else\n";
			sScript+="\t        {\n";
			sScript+=string.Format("\t         window.top.oChildWindow[{0}]=window.open(\"",WindowNO)+JsString(URL)+"\",'_blank',f_Features);\n";
			sScript+="\t        }\n";
			sScript+="\t     }\n";
			sScript+="      catch(e){\n";
			sScript+=string.Format("\t         window.top.oChildWindow[{0}]=window.open(\"",WindowNO)+JsString(URL)+"\",'_blank',f_Features);\n";
			sScript+="\t        }\n";
			sScript+="</script>";
			UniqueID=System.DateTime.Now.ToString();
			while (page.IsStartupScriptRegistered(UniqueID +i.ToString()) )
			{
				i++;
			}
			page.RegisterStartupScript(UniqueID +i.ToString(),sScript);
			
		}
		/// <summary>
		/// Navigates the frame named by Frame to URL. There is no onload binding, so it runs as
		/// soon as the browser reaches the script.
		/// </summary>
		public static void Location(Page page,string Frame,string URL)
		{
			string UniqueID;
			int i=0;
			string sScript;
			sScript="<script language=javascript>\n";
			sScript+=string.Format("    {0}.location='{1}';\n",Frame,JsString(URL));
			sScript+="</script>";
			UniqueID=System.DateTime.Now.ToString();
			while (page.IsStartupScriptRegistered(UniqueID +i.ToString()) )
			{
				i++;
			}
			page.RegisterStartupScript(UniqueID +i.ToString(),sScript);
		}

		/// <summary>
		/// Navigates the window to its own address, read from document.URLUnencoded.
		/// </summary>
		public static void Location(Page page)
		{
			string UniqueID;
			int i=0;
			string sScript;
			sScript="<script language=javascript>\n";
			sScript+="  window.document.location=window.document.URLUnencoded;\n";//屏蔽掉页面缓存
			sScript+="</script>";
			UniqueID=System.DateTime.Now.ToString();

			while (page.IsStartupScriptRegistered(UniqueID +i.ToString()) )
			{
				i++;
			}
			page.RegisterStartupScript(UniqueID +i.ToString(),sScript);
		}
		/// <summary>
		/// Sets the named form's action and submits it. If the form expression is null when the
		/// script runs, waitFormSubmit retries every second until setting action and submitting
		/// succeed without throwing.
		/// </summary>
		public static void SubmitForm(Page page,string FormName,string action)
		{
			string UniqueID;
			int i=0;
			string sScript;
			sScript="<script language=javascript>\n";
			sScript+=string.Format("  if ({0}!=null)\n",FormName);
			sScript+="  {\n";
			sScript+=string.Format("      {0}.action='{1}';\n",FormName,JsString(action));
			sScript+=string.Format("      {0}.submit();\n",FormName);
			sScript+="  }\n";
			sScript+="  else \n";
			sScript+="  {\n";
			sScript+="        window.setTimeout('waitFormSubmit()',1000);\n";
			sScript+="  }\n";
			sScript+="  function waitFormSubmit()\n";
			sScript+="  {\n";
			sScript+="       try\n";
			sScript+="       {\n";
			sScript+=string.Format("            {0}.action='{1}';\n",FormName,JsString(action));
			sScript+=string.Format("            {0}.submit();\n",FormName);
			sScript+="       }\n";
			sScript+="       catch(e)\n";
			sScript+="       {\n";
			sScript+="             window.setTimeout('waitFormSubmit()',1000);\n";
			sScript+="       }\n";
			sScript+="  }\n";
			sScript+="</script>";
			UniqueID=System.DateTime.Now.ToString();
			while (page.IsStartupScriptRegistered(UniqueID +i.ToString()) )
			{
				i++;
			}
			page.RegisterStartupScript(UniqueID +i.ToString(),sScript);
		}

		/// <summary>
		/// Returns the index of the first item whose exact runtime type is ToolbarButton and whose
		/// Text contains text, or -1 if none does. Because the full type name is compared as a
		/// string, subclasses are not matched. An empty text matches the first button.
		/// </summary>
		public static int GetButtonIndex(Microsoft.Web.UI.WebControls.ToolbarItemCollection collection,string text)
		{
			for(int i=0;i<collection.Count;i++)
			{
				if (collection[i].GetType().ToString()=="Microsoft.Web.UI.WebControls.ToolbarButton" && ((Microsoft.Web.UI.WebControls.ToolbarButton)collection[i]).Text.IndexOf(text)!=-1)
				{
					return i;
				}
			}
			return -1;
		}
        /// <summary>
        /// Enables or disables the first matching button and swaps its image between a plain and an
        /// underscored file name. Disabling turns save.gif into save_.gif unless the name already
        /// holds "_."; enabling removes every "_.". Nothing happens when no button matches, and
        /// buttons with an empty ImageUrl only change Enabled.
        /// </summary>
        public static void EnableToolbarButtonByBlurText(Microsoft.Web.UI.WebControls.Toolbar toolbar, string text, bool enable)
		{
			int index=GetButtonIndex(toolbar.Items,text);
			if (index==-1)
			{
				return;
			}
			Microsoft.Web.UI.WebControls.ToolbarButton item=(Microsoft.Web.UI.WebControls.ToolbarButton)toolbar.Items[index];
			item.Enabled=enable;
			if (item.ImageUrl.Length>0)
			{
				if (item.Enabled)
				{
					// The path is rebuilt with a backslash separator, so images/save_.gif becomes
					// images\save.gif.
					item.ImageUrl=Path.GetDirectoryName(item.ImageUrl)+@"\"+Path.GetFileName(item.ImageUrl).Replace("_.",".");
				}
				else if (Path.GetFileName(item.ImageUrl).IndexOf("_.")==-1)
				{
					// Every dot in the file name is replaced, so a.b.gif becomes a_.b_.gif.
					item.ImageUrl=Path.GetDirectoryName(item.ImageUrl)+@"\"+Path.GetFileName(item.ImageUrl).Replace(".","_.");
				}
			}
		}
	}
}
