/*
 * Data access helper for the personal file pages. It works with folders, which are 文件分类 rows keyed
 * by user account, and with files, which are 文件内容 rows keyed by 文件编号 and grouped by 分类编号. Each
 * query method formats its SQL and runs it through the shared DBZenberia instance into a named
 * table of theDataSet, then reads that table back right away, so the select must come before the
 * read. Text values go into N'...' literals with single quotes doubled, and numbers are formatted
 * in directly. SetReturnValue writes a script that hands a value back to the window that opened
 * the dialog and then closes it.
 */
using System;
using System.Data;
using brametra;
namespace brametra.Office.assistant.File
{
	/// <summary>
	/// 文件管理的数据访问类；
	/// 获取文件分类、文件内容以及附件编号。
	/// </summary>
	public class FileData
	{
		#region 类级方法和变量
		/// <summary>
		/// One database wrapper per FileData instance; its theDataSet holds the result tables named
		/// by each call.
		/// </summary>
		protected DBZenberia f_database = new DBZenberia();
		#endregion
		/// <summary>
		/// 返回文件夹名称列表集合
		/// </summary>
		public void GetFileInfoAll(string sUserID,out int[] sCatalogNO,out string[] sCatalogName)
		{
			string sql = string.Format("SELECT 协同办公_文件分类.* FROM 协同办公_文件分类 WHERE 用户帐号=N'{0}'",sUserID == null ? null : sUserID.Replace("'","''"));
			f_database.ExecuteSelectCommand(sql,"ret");
			DataTable DT = f_database.theDataSet.Tables["ret"];
			int n = DT.Rows.Count ;
			// The two arrays are parallel: entry i of each comes from the same category row, and
			// both have length 0 when the user has no folders.
			sCatalogNO = new int[n];
			sCatalogName = new string[n];
			for(int i=0; i < n;i++)
			{
				sCatalogNO[i] = (int)DT.Rows[i]["分类编号"];
				sCatalogName[i] = (string)DT.Rows[i]["分类名称"];
			}
		}
		#region 返回文件内容数据集表
		/// <summary>
		/// 返回文件内容数据集表
		/// </summary>
		public DataTable GetFileInfoAll(int iFileNO)
		{
			string sql=string.Format("SELECT 协同办公_文件内容.* FROM 协同办公_文件内容 WHERE 文件编号={0}",iFileNO);
			f_database.ExecuteSelectCommand(sql,"ret");   
			return (f_database.theDataSet.Tables["ret"]);
		}
		#endregion
		#region 返回附件编号
		/// <summary>
		/// 返回附件编号
		/// </summary>
		public string GetAttachNO(int iFileNO)
		{
			string sql=string.Format("SELECT 附件编号 FROM 协同办公_文件内容 WHERE 文件编号={0}",iFileNO);
			f_database.ExecuteSelectCommand(sql,"Attachret");   
			DataTable DT = f_database.theDataSet.Tables["Attachret"];
			// Only the first row is read, so the file number is expected to match a row; a DBNull
			// attachment number means no attachment and yields null.
			if (DT.Rows[0][0] == System.DBNull.Value )
			{
				return null;
			}
			else
			{
				return (DT.Rows[0][0].ToString());
			}

		}
		#endregion
		
		#region 获得分类编号
		/// <summary>
		/// 返回 分类编号
		/// </summary>
		public int GetCatalogNO(string sUserID,string sCatalogName)
		{
			string sql = string.Format("SELECT 协同办公_文件分类.分类编号 FROM 协同办公_文件分类 WHERE 分类名称=N'{0}' AND 用户帐号=N'{1}'",sCatalogName == null ? null : sCatalogName.Replace("'","''"),sUserID == null ? null : sUserID.Replace("'","''"));
			f_database.ExecuteSelectCommand(sql,"ret");
			DataTable DT = f_database.theDataSet.Tables["ret"];
			if(DT.Rows.Count == 0)
			{
				// 0 stands for no matching folder; File_top stores this result as its folder
				// number as it is.
				return 0;
			}
			return (int)DT.Rows[0]["分类编号"];
		}
		#endregion
		#region 获得分类编号（文件编号）
		/// <summary>
		/// 返回 分类编号
		/// </summary>
		public int GetCatalogNO(int iFileNO)
		{
			string sql = string.Format("SELECT 分类编号 FROM 协同办公_文件内容 WHERE 文件编号={0}",iFileNO);
			f_database.ExecuteSelectCommand(sql,"ret");
			DataTable DT = f_database.theDataSet.Tables["ret"];
			if(DT.Rows.Count == 0)
			{
				return 0;
			}
			return (int)DT.Rows[0][0];
		}
		#endregion
		
		#region 检验新文件夹名称是否重
		/// <summary>
		/// 检验新文件夹名称是否重
		/// </summary>
		public bool InspectFolderIfRepeat(string sFolderName,string sUserID)
		{
			
			string sql = string.Format("SELECT COUNT(*) FROM  协同办公_文件分类 WHERE 分类名称=N'{0}' AND 用户帐号=N'{1}'",sFolderName == null ? null : sFolderName.Replace("'","''"),sUserID == null ? null : sUserID.Replace("'","''"));
			f_database.ExecuteSelectCommand(sql,"Folder");
			// Folder names repeat only within one account, because the count is filtered by both
			// name and user.
			if((int)f_database.theDataSet.Tables["Folder"].Rows[0][0]==0)
			{
				return false;
			}
			else
			{
				return true;
			}
		}
		#endregion
		
		#region 在数据库中插入新的文件夹记录
		/// <summary>
		/// 在数据库中插入新的文件夹记录
		/// </summary>
		public void InsertNewFolder(string sFolderName,string sUserID)
		{
			// 分类编号 is not in the column list, so the database supplies it.
			string sql = string.Format("INSERT INTO  协同办公_文件分类  (分类名称,用户帐号) VALUES (N'{0}',N'{1}')",sFolderName == null ? null : sFolderName.Replace("'","''"),sUserID == null ? null : sUserID.Replace("'","''"));
			f_database.ExecuteInsertCommand(sql);
		}
		#endregion
		
		#region 设定iframe的返回值以及关闭窗口
		/// <summary>
		/// 设定iframe的返回值以及关闭窗口
		/// </summary>
		public void SetReturnValue(System.Web.UI.Page page, string sReturnValue)
		{
			string szScript = "<script language=javascript>\n";
			szScript += string.Format("window.returnValue='{0}';\n",sReturnValue);
			szScript += "top.close();\n";
			szScript += "</script>";
			// Keys are the short date plus a counter. The loop picks the first unused key from 0
			// to 9999, so several calls in one request each register their own script block.
			string szGuid = System.DateTime.Now.ToShortDateString();
			int i = 0;
			for(;i<10000;i++)
			{
				if(!page.IsClientScriptBlockRegistered(szGuid+i.ToString()))
				{
					break;
				}
			}
			page.RegisterClientScriptBlock(szGuid+i.ToString(),szScript);
		}
		#endregion
	}
}
