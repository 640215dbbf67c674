/*
 * Reads rows of 协同办公_娱乐休闲 through a DBZenberia helper. It either looks up a single row by 文件名称 or
 * returns all rows as parallel arrays. It also builds a script block that opens a modal dialog and
 * submits a form with the dialog's return value. Every query fills the DataSet table "ret" on the
 * same f_database instance and reads it back at once. staticFileName is static, so it is one value
 * shared by every request in the application domain.
 */
using System;
using System.Web;
using System.Data;
using System.Web.UI;

namespace brametra.Office.GameWindow
{
	/// <summary>
	/// Summary description for GameData.
	/// </summary>
	public class GameData
	{
		/// <summary>
		/// One helper per GameData instance. All queries reuse the table name "ret", so each result
		/// is read before the next query runs.
		/// </summary>
		protected DBZenberia f_database = new DBZenberia();
		/// <summary>
		/// PlayGame writes this on every request that carries sGameName. Because it is static, the
		/// latest request from any user wins.
		/// </summary>
		public static string staticFileName = "";
		public GameData()
		{
		}

        /// <summary>
        /// Doubles single quotes so the value fits inside the N'...' literal, e.g. O'Neil becomes
        /// O''Neil. Null is passed through as null.
        /// </summary>
        private static string EscapeSql(string sValue)
        {
            return sValue == null ? null : sValue.Replace("'", "''");
        }

        /// <summary>
        /// 返回游戏详细信息
        /// </summary>
        /// <param name="sFileName">文件名</param>
        /// <param name="sMenuName">菜单名称</param>
        /// <param name="sBriefContent">简介</param>
        /// <param name="sDetailedContent">详细信息</param>
        /// <param name="sImageUrl">图片URL</param>
        public void GetGameInfoSingle(string sFileName, 
            out string sMenuName, 
            out string sBriefContent, 
            out string sDetailedContent, 
            out string sImageUrl)
        {
            // The N prefix makes the literal Unicode in SQL Server.
            string strSQL = String.Format(@"SELECT 协同办公_娱乐休闲.* FROM 协同办公_娱乐休闲 WHERE ( 文件名称=N'{0}') ", EscapeSql(sFileName));
            f_database.ExecuteSelectCommand(strSQL,"ret");
            DataTable dt = f_database.theDataSet.Tables["ret"];
            
            // Only the first matching row is read. If no row matches, Rows[0] throws, and a DBNull
            // column makes the string cast throw.
            sMenuName = (string)dt.Rows[0]["菜单名称"];
            sBriefContent = (string)dt.Rows[0]["内容简介"];
            sDetailedContent = (string)dt.Rows[0]["操作说明"];
            sImageUrl = (string)dt.Rows[0]["图标名称"];
        }

        /// <summary>
        /// 获得游戏菜单名称
        /// </summary>
        /// <param name="sFileName">文件名</param>
        /// <param name="sMenuName">菜单名称</param>
        /// <param name="sImageUrl">图片URL</param>
        public void GetGameInfoSingle(string sFileName,
            out string sMenuName,
            out string sImageUrl)
        {
            string strSQL = String.Format(@"SELECT 协同办公_娱乐休闲.* FROM 协同办公_娱乐休闲 WHERE ( 文件名称=N'{0}') ", EscapeSql(sFileName));
            f_database.ExecuteSelectCommand(strSQL,"ret");
            DataTable dt = f_database.theDataSet.Tables["ret"];

            // Same lookup as the five-field overload, but only two columns are read.
            sMenuName = (string)dt.Rows[0]["菜单名称"];
            sImageUrl = (string)dt.Rows[0]["图标名称"];
        }

        /// <summary>
        /// 获得所有游戏的数组
        /// </summary>
        /// <param name="sFileName">文件名数组</param>
        /// <param name="sMenuName">菜单名数组</param>
        /// <param name="sBriefContent">简介数组</param>
        /// <param name="sDetailedContent">详细游戏说明数组</param>
        /// <param name="sImageUrl">图片URL数组</param>
        public void GetGameInfoAll(out string[] sFileName,
            out string[] sMenuName,
            out string[] sBriefContent,
            out string[] sDetailedContent,
            out string[] sImageUrl)
        {
            string strSQL = "SELECT 协同办公_娱乐休闲.* FROM 协同办公_娱乐休闲";
            f_database.ExecuteSelectCommand(strSQL,"ret");
            DataTable dt = f_database.theDataSet.Tables["ret"];
            // All five arrays are sized to the row count, so index i in each array describes the
            // same row. An empty table yields zero-length arrays.
            int iLength = dt.Rows.Count;
            sFileName = new string[iLength];
            sMenuName = new string[iLength];
            sBriefContent = new string[iLength];
            sDetailedContent = new string[iLength];
            sImageUrl = new string[iLength];
            for(int iTemp=0; iTemp<iLength; iTemp++)
            {
                sFileName[iTemp] = (string)dt.Rows[iTemp]["文件名称"];
                sMenuName[iTemp] = (string)dt.Rows[iTemp]["菜单名称"];
                sBriefContent[iTemp] = (string)dt.Rows[iTemp]["内容简介"];
                sDetailedContent[iTemp] = (string)dt.Rows[iTemp]["操作说明"];
                sImageUrl[iTemp] = (string)dt.Rows[iTemp]["图标名称"];
            }
        }

        /// <summary>
        /// 获取游戏菜单名称
        /// </summary>
        /// <param name="sFileName">游戏文件名称数组</param>
        /// <param name="sMenuName">菜单名称数组</param>
        /// <param name="sImageUrl">图片URL数组</param>
        public void GetGameInfoAll(out string[] sFileName,
            out string[] sMenuName,
            out string[] sImageUrl)
        {
            string strSQL = "SELECT 协同办公_娱乐休闲.* FROM 协同办公_娱乐休闲";
            f_database.ExecuteSelectCommand(strSQL, "ret");
            DataTable dt = f_database.theDataSet.Tables["ret"];
            int iLength = dt.Rows.Count;
            sFileName = new string[iLength];
            sMenuName = new string[iLength];
            sImageUrl = new string[iLength];
            // Same parallel-array rule as the five-array overload: index i in each array describes
            // row i.
            for (int iTemp = 0; iTemp < iLength; iTemp++)
            {
                sFileName[iTemp] = (string)dt.Rows[iTemp]["文件名称"];
                sMenuName[iTemp] = (string)dt.Rows[iTemp]["菜单名称"];
                sImageUrl[iTemp] = (string)dt.Rows[iTemp]["图标名称"];
            }
        }

		/// <summary>
		/// 此函数封装了CS函数OpenDialog的功能，目地是把阻塞的对话框变成非阻塞的
		/// 这样就可以在OpenDialog后面输入其它代码
		///</summary>
		///<param name="page">this指针</param>
		///<param name="URL">对话框的URL</param>
		///<param name="Width">对话框宽度</param>
		///<param name="Height">对话框高度</param>
		///<param name="FormName">表单标识符</param>
		public void OpenDialog(System.Web.UI.Page page,string URL,int Width,int Height,string FormName)
		{
			// The script shows the URL as a modal dialog. A non-null return value becomes the
			// form's action, and the form is then submitted. A null return, such as closing the
			// dialog without a value, does nothing.
			string strblock = "<script language=javascript>\n";
			strblock += "\taction=window.showModalDialog(\"" + URL;
			strblock += "\",null,\"" +  String.Format("dialogWidth:{0}px;dialogHeight:{1}px;help:no;unadorned:yes;resizable:yes;status:no",Width,Height);
			strblock += "\");\n";
			strblock += "\tif (action!=null)\n";
			strblock += "\t{\n";
			strblock += "\t\t\t" + FormName + ".action=action;\n";
			strblock += "\t\t\t" + FormName + ".submit();\n";
			strblock += "\t}\n";
			strblock += "</script>";
		
			// The script key is the current time text plus a counter. The loop picks the first
			// suffix from 0 to 9999 not yet registered, so two calls within the same second get
			// keys ending 0 and 1 and both scripts are emitted. If all are taken, i ends at 10000
			// and that key is used.
			string dt = System.DateTime.Now.ToString();
			int i = 0;
			for (; i < 10000; ++i)
				if (!page.IsStartupScriptRegistered(dt+i.ToString()))
					break;

			page.RegisterStartupScript(dt+i.ToString(),strblock);
		}

	
		
	}


}
