/*
 * Static helpers for pages. Linear searches find a grid column, list item or toolbar button by
 * text, value or ID, and return -1 or null when nothing matches. Toolbar helpers enable, rename or
 * re-image a button, or drop the buttons listed in the user's position-menu row in SQL Server.
 * Other helpers check frame sources and uploaded file names, and build application-relative folder
 * paths and file names with underscores. Each search returns the first match, so later duplicates
 * are never reached.
 */
using System;

using System.Web;
using System.Web.UI;

using System.Configuration;
using System.Data.SqlClient;




namespace brametra
{
	public class UIUtil
	{
		/// <summary>
		/// Matches HeaderText exactly and case-sensitively, and returns the first matching column
		/// index or -1.
		/// </summary>
		public static int GetIndex(System.Web.UI.WebControls.DataGridColumnCollection collection, string headerText)
		{
			for(int i=0; i<collection.Count; i++)
			{
                if (collection[i].HeaderText == headerText )
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// The frame hosts' page source, cleaned; "" for a source that names a scheme or starts with two
		/// slashes, so that only this site's pages are framed.
		/// </summary>
		public static string LocalFrameSrc(string src)
		{
			if(src == null) return "";
			// Tab, CR and LF are removed wherever they appear, and leading characters at or below
			// a space are skipped, so a scheme split by such characters or hidden behind leading
			// spaces is still caught.
			string s = src.Replace("\t", "").Replace("\r", "").Replace("\n", "");
			int i = 0;
			while(i < s.Length && s[i] <= ' ') i++;
			s = s.Substring(i);
			if(s.Length >= 2 && (s[0] == '/' || s[0] == '\\') && (s[1] == '/' || s[1] == '\\')) return "";
			// A colon before the first slash, backslash, question mark or hash marks a scheme. For
			// example, "javascript:x" has no separator and returns "", while "page.aspx?t=1:2" has
			// its colon after the ? and is returned unchanged.
			int colon = s.IndexOf(':');
			int sep = s.IndexOfAny(new char[] { '/', '\\', '?', '#' });
			if(colon >= 0 && (sep < 0 || colon < sep)) return "";
			return s;
		}
		
		private static readonly string[] ServerRunExtensions = { ".aspx", ".asp", ".ascx", ".ashx", ".asmx", ".asa", ".asax", ".axd", ".cdx", ".cer", ".config", ".cs", ".vb", ".cshtml", ".vbhtml", ".master", ".svc", ".soap", ".rem", ".shtml", ".shtm", ".stm", ".idc", ".htr", ".php", ".jsp" };

		/// <summary>
		/// True for an uploaded file name that a web server would run (by its extension) or that names a
		/// drive or stream (a colon): such attachments are not saved.
		/// </summary>
		public static bool IsServerRunFile(string fileName)
		{
			// Trailing dots and spaces are trimmed before the extension is read, so "run.aspx. "
			// yields ".aspx". The extension is lowercased, so "RUN.ASPX" matches too.
			string name = System.IO.Path.GetFileName(fileName).Trim().TrimEnd('.', ' ');
			return name.IndexOf(':') >= 0 || Array.IndexOf(ServerRunExtensions, System.IO.Path.GetExtension(name).ToLower()) >= 0;
		}

		public static  int GetIndex(System.Web.UI.WebControls.ListItemCollection collection, string text)
		{
			for(int i=0; i<collection.Count; i++)
			{
				if (collection[i].Text == text )
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Matches the item's Value rather than its display Text, exactly and case-sensitively.
		/// </summary>
		public static  int GetIndexByValue(System.Web.UI.WebControls.ListItemCollection collection, string strValue)
		{
			for(int i=0; i<collection.Count; i++)
			{
				if (collection[i].Value == strValue )
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Compares the full runtime type name, so only items whose type is exactly ToolbarButton
		/// are considered, not separators or derived types. The match on Text is case-sensitive.
		/// </summary>
		public static  int GetButtonIndex(Microsoft.Web.UI.WebControls.ToolbarItemCollection collection, string text)
		{
			for(int i=0; i<collection.Count; i++)
			{
				if (collection[i].GetType().ToString() == "Microsoft.Web.UI.WebControls.ToolbarButton" && ((Microsoft.Web.UI.WebControls.ToolbarButton) collection[i]).Text == text )
				{
					return i;
				}
			}
			return -1;
		}

		public static  int GetButtonIndexByID(Microsoft.Web.UI.WebControls.ToolbarItemCollection collection, string ID)
		{
			for(int i=0; i<collection.Count; i++)
			{
				if (collection[i].GetType().ToString() == "Microsoft.Web.UI.WebControls.ToolbarButton" && ((Microsoft.Web.UI.WebControls.ToolbarButton) collection[i]).ID == ID )
				{
					return i;
				}
			}
			return -1;
		}

		public static  Microsoft.Web.UI.WebControls.ToolbarButton GetToolbarButton(Microsoft.Web.UI.WebControls.Toolbar toolbar, string text)
		{
			int nIndex = GetButtonIndex(toolbar.Items, text);
			if (nIndex == -1) 
            {
                return null;
            }
            return (Microsoft.Web.UI.WebControls.ToolbarButton) toolbar.Items[nIndex];
		}

		public static  Microsoft.Web.UI.WebControls.ToolbarButton GetToolbarButtonByID(Microsoft.Web.UI.WebControls.Toolbar toolbar, string ID)
		{
			int nIndex = GetButtonIndexByID(toolbar.Items, ID);
			if (nIndex == -1) 
            {
                return null;
            }
            return (Microsoft.Web.UI.WebControls.ToolbarButton) toolbar.Items[nIndex];
		}

		public static  void EnableToolbarButton(Microsoft.Web.UI.WebControls.Toolbar toolbar, string text, bool enable)
		{
			int nIndex = GetButtonIndex(toolbar.Items, text);
			if (nIndex == -1) 
            {
                return;
            }
            Microsoft.Web.UI.WebControls.ToolbarButton toolbtn = (Microsoft.Web.UI.WebControls.ToolbarButton)toolbar.Items[nIndex];
			toolbtn.Enabled = enable;

			// A disabled button shows an image whose file name has an underscore before each dot:
			// "save.gif" becomes "save_.gif", and enabling turns "save_.gif" back into "save.gif".
			// A name that already holds "_." is left alone when disabling, so repeated calls add
			// no more underscores. The directory is rejoined with a backslash.
			if (toolbtn.ImageUrl.Length > 0)
			{
				if (toolbtn.Enabled)
					toolbtn.ImageUrl = System.IO.Path.GetDirectoryName(toolbtn.ImageUrl) + "\\" + System.IO.Path.GetFileName(toolbtn.ImageUrl).Replace("_.", ".");
				else if (System.IO.Path.GetFileName(toolbtn.ImageUrl).IndexOf("_.") == -1)
					toolbtn.ImageUrl = System.IO.Path.GetDirectoryName(toolbtn.ImageUrl) + "\\" + System.IO.Path.GetFileName(toolbtn.ImageUrl).Replace(".", "_.");
			}
		}

		public static  void EnableToolbarButtonByID(Microsoft.Web.UI.WebControls.Toolbar toolbar, string ID, bool enable)
		{
			int nIndex = GetButtonIndexByID(toolbar.Items, ID);
			if (nIndex == -1) 
            {
                return;
            }
            Microsoft.Web.UI.WebControls.ToolbarButton toolbtn = (Microsoft.Web.UI.WebControls.ToolbarButton)toolbar.Items[nIndex];
			toolbtn.Enabled = enable;

			// Same image-name swap as EnableToolbarButton, with the button found by ID instead of
			// text.
			if (toolbtn.ImageUrl.Length > 0)
			{
				if (toolbtn.Enabled)
					toolbtn.ImageUrl = System.IO.Path.GetDirectoryName(toolbtn.ImageUrl) + "\\" + System.IO.Path.GetFileName(toolbtn.ImageUrl).Replace("_.", ".");
                else if (System.IO.Path.GetFileName(toolbtn.ImageUrl).IndexOf("_.") == -1)
					toolbtn.ImageUrl = System.IO.Path.GetDirectoryName(toolbtn.ImageUrl) + "\\" + System.IO.Path.GetFileName(toolbtn.ImageUrl).Replace(".", "_.");
			}
		}

		public static  void ChangeToolbarButtonText(Microsoft.Web.UI.WebControls.Toolbar toolbar, string OldText, string NewText)
		{
			int nIndex = GetButtonIndex(toolbar.Items, OldText);
			if (nIndex == -1) 
			return;
			((Microsoft.Web.UI.WebControls.ToolbarButton) toolbar.Items[nIndex]).Text = NewText;
		}

		public static  void ChangeToolbarButtonImage(Microsoft.Web.UI.WebControls.Toolbar toolbar, string text, string NewImg)
		{
			int nIndex = GetButtonIndex(toolbar.Items, text);
			if (nIndex == -1) 
			return;
			((Microsoft.Web.UI.WebControls.ToolbarButton) toolbar.Items[nIndex]).ImageUrl = NewImg;
		}

		/// <summary>
		/// Reads one row of eighteen button columns for the menu and for the position of the user
		/// account, then removes every toolbar button whose Text equals any of those column values.
		/// If no row exists, the toolbar is left unchanged. A null uid or MenuID is sent as an
		/// empty string.
		/// </summary>
		public static  void AdjustToolbar(Microsoft.Web.UI.WebControls.Toolbar toolbar, string uid, string MenuID)
		{
			int i, j;
			Microsoft.Web.UI.WebControls.ToolbarButton toolbtn;
            SqlDataReader reader;
            
            SqlCommand cmd = new SqlCommand();
			SqlConnection myConnection = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			cmd.Connection = myConnection;
			
			cmd.CommandText = "SELECT 按钮01, 按钮02, 按钮03, 按钮04, 按钮05, 按钮06, 按钮07, 按钮08, 按钮09, 按钮10, 按钮11, 按钮12, 按钮13, 按钮14, 按钮15, 按钮16, 按钮17, 按钮18 FROM 基础信息_岗位菜单 ";
            cmd.CommandText += "WHERE (菜单编号 = @MenuID) AND (岗位编号 =(SELECT 岗位编号 FROM 基础信息_用户口令 WHERE 用户帐号 = @uid))";
			cmd.Parameters.AddWithValue("@MenuID", MenuID == null ? String.Empty : MenuID);
			cmd.Parameters.AddWithValue("@uid", uid == null ? String.Empty : uid);

			myConnection.Open();
			reader = cmd.ExecuteReader();
			if (reader.Read())
			{
				for(i = 0; i < toolbar.Items.Count; i++)
				{
					if (toolbar.Items[i].GetType().ToString() != "Microsoft.Web.UI.WebControls.ToolbarButton")
						continue;
					toolbtn = (Microsoft.Web.UI.WebControls.ToolbarButton)toolbar.Items[i];
					for(j = 0; j < reader.FieldCount; j++)
					{
						if (toolbtn.Text == reader[j].ToString())
						{
							break;
						}
					}
					if (j < reader.FieldCount)
					{
						toolbar.Items.RemoveAt(i);
						// After RemoveAt, the next item shifts into index i, so i is stepped back
						// to examine that item on the next pass.
						i--;
					}
				}
			}
		
			reader.Close();
			myConnection.Close();
		}

		//  <summary>
		//  返回图片目录路径
		//  <summary>
		public static string GetImagePath(HttpRequest request)
		{
			// Each path helper appends a fixed folder to the request's application root; for
			// example, "/app" gives "/app/Images".
			return request.ApplicationPath + @"/Images";
		}
		public static string GetCommonUtilPath(HttpRequest request)
		{
			return request.ApplicationPath + "/CommonUtility";
		}
		public static string GetCommonPagePath(HttpRequest request)
		{
			return request.ApplicationPath + "/CommonPage";
		}
		public static string GetCustomCtrlPath(HttpRequest request)
		{
			return request.ApplicationPath + "/CustomControl";
		}
		public static string GetWebPrintPath(HttpRequest request)
		{
			return request.ApplicationPath + "/webprint";
		}		
		//  <summary>
		//  将字符传数组合并成一个完整的字符串、
		public static string JoinArray(object[] array)  
		{
			// Null or empty input gives null, not an empty string. Otherwise each element's
			// ToString is joined with commas, so {"a", 1, 2.5} gives "a,1,2.5".
			if(array ==null || array.Length ==0)
			{
				return null ;
			}
			string result = array[0].ToString();
			for(int index = 1; index <= array.GetUpperBound(0); index++)
			{
				result = result + "," + array[index].ToString();
			}
			return result;
		}

		//  <summary>
		//  根据指定的菜单号，从软件菜单表中读取数据网格的列宽参
		public static void ResetDataGridColumnWidth(brametra.CustomControl.DataGridPro GridPro,int MenuID)
		{
			// Copies the 各列宽度 text from the matching menu row into the grid's szColumnsWidth. When
			// no row matches, the grid keeps its current value.
			SqlDataReader reader;
			SqlCommand cmd = new SqlCommand();
			SqlConnection myConnection = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

			cmd.Connection = myConnection;
			cmd.CommandText = "select 各列宽度 from 基础信息_软件菜单 where 菜单编号="+MenuID.ToString();
			myConnection.Open();
			reader=cmd.ExecuteReader();
			if (reader.Read())
			{
				GridPro.szColumnsWidth=reader[0].ToString();
			}
			reader.Close();
			myConnection.Close();

			return;
		}
		//  <summary>
		//  在文件名中加上一个下划线
		public static string AddUnderlineForFileName(string strFileName)
		{
			// Returns null when there is no dot or the first dot is the last character. The split
			// on dots keeps only the first two parts, so "icon.gif" gives "icon_.gif" and
			// "a.b.gif" gives "a_.b".
			if(strFileName.IndexOf('.') <0)
				return null;
			if(strFileName.IndexOf('.') == strFileName.Length -1)
				return null;
			//添加下划线
			string strFile = strFileName;
			string strTemp;
			string[] strResult;
			char[] strDelimiters = new char[1];
			strDelimiters[0] = '.';
			strResult = strFile.Split(strDelimiters);
			strTemp = strResult[0] + "_." + strResult[1];

			return strTemp;
		}
		//  <summary>
		//  在文件名中加上两个下划线
		public static string AddDoubleUnderlineForFileName(string strFileName)
		{
			// Same rules as AddUnderlineForFileName but with two underscores, so "icon.gif" gives
			// "icon__.gif".
			if(strFileName.IndexOf('.') <0)
				return null;
			if(strFileName.IndexOf('.') == strFileName.Length -1)
				return null;
			//添加下划线
			string strFile = strFileName;
			string strTemp;
			string[] strResult;
			char[] strDelimiters = new char[1];
			strDelimiters[0] = '.';
			strResult = strFile.Split(strDelimiters);
			strTemp = strResult[0] + "__." + strResult[1];

			return strTemp;
		}

    }
}
