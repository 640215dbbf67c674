/*
 * Web service for a user's folder tree of office files. DeleteTreeNode removes a folder's category
 * row for the session user. If file records still carry that folder's number, it deletes each
 * attachment directory on disk and its records, then the records without attachments.
 * DeleteTreeNode stores the decoded application path in a field that PhysicalDeleteFile reads, so
 * DeleteAllFile needs that call first.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.Services;
using brametra;

namespace brametra.Office.assistant.File
{
	public class FileTreeWebService : System.Web.Services.WebService
	{
		#region 构造函数以及类级变量
		protected string f_applicationPath;
		protected string f_user;
		protected DBZenberia f_database = new DBZenberia();
		protected FileData f_data = new FileData();
		public FileTreeWebService()
		{
			InitializeComponent();
		}

		#region Component Designer 生成的代码
		
		//Required by the Web Services Designer 
		private IContainer components = null;
				
		private void InitializeComponent()
		{
		}

		protected override void Dispose( bool disposing )
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);		
		}
		
		#endregion
		#endregion

		#region 删除文件夹
		/// <summary>
		/// 删除文件夹（物理删除）以及物理删除该文件夹内的所有文件 
		/// </summary>
		[WebMethod(EnableSession=true)]
		public void DeleteTreeNode(string sContextNodeText,string sUserID,string applicationPath)
		{
			f_applicationPath = Server.UrlDecode(applicationPath);
			f_user = Session["uid"].ToString();
			string sFolderName = Server.UrlDecode(sContextNodeText).Trim();
			// The folder number is read before the category row is deleted, because the lookup by
			// name would find nothing afterwards.
			int FolderNO = f_data.GetCatalogNO(f_user,sFolderName);
			// Single quotes are doubled so a name containing an apostrophe stays inside the N'...'
			// Unicode literal.
			string sql = string.Format("DELETE FROM 协同办公_文件分类 WHERE 分类名称=N'{0}'AND 用户帐号=N'{1}'",sFolderName.Replace("'","''"),f_user == null ? null : f_user.Replace("'","''"));
			f_database.ExecuteDeleteCommand(sql);
			if(FileIsExist(FolderNO))
			{
				DeleteAllFile(FolderNO);
			}
		}
		#endregion

		#region 获得用户当前的文件夹编号
		/// <summary>
		/// 获得用户当前的文件夹编号,如果文件夹不存在（可能删除过此文件夹）返回0。（用于菜单栏）
		/// </summary>
		[WebMethod]
		public int GetFolderNO(string sFolderName,string sUserID)
		{
			string sql=string.Format("SELECT 协同办公_文件分类.分类编号 FROM 协同办公_文件分类 WHERE 分类名称=N'{0}' AND 用户帐号=N'{1}'",sFolderName == null ? null : sFolderName.Replace("'","''"),sUserID == null ? null : sUserID.Replace("'","''"));
			f_database.ExecuteSelectCommand(sql,"ret");
			DataTable DT = f_database.theDataSet.Tables["ret"];
			// Returns 0 both when no folder matches the name and account and when the stored
			// number is null.
			if(DT.Rows.Count == 0 || DT.Rows[0]["分类编号"] == System.DBNull.Value)
			{
				return 0;
			}
			return (int)DT.Rows[0]["分类编号"];
		}
		#endregion

		#region 删除所有文件
		public void DeleteAllFile(int FolderNO)
		{
			string sql = string.Format("SELECT 附件编号 FROM 协同办公_文件内容 WHERE 分类编号={0}",FolderNO);
			f_database.ExecuteSelectCommand(sql,"attachNo");
			DataTable DT = f_database.theDataSet.Tables["attachNo"];
			for(int i=0;i<DT.Rows.Count;i++)
			{
				// Rows with an empty attachment number are skipped here and removed by the delete
				// that follows the loop.
				if(DT.Rows[i][0].ToString() != "")
				{
					PhysicalDeleteFile(DT.Rows[i][0].ToString());
					// Removes every content row with this attachment number, in any folder.
					LogisticDeleteFile(DT.Rows[i][0].ToString());
				}
			}
			string sqlNoAttach = string.Format("DELETE FROM 协同办公_文件内容 WHERE 分类编号={0} AND (附件编号 IS NULL OR 附件编号='')",FolderNO);
			f_database.ExecuteDeleteCommand(sqlNoAttach);
		}
		public void LogisticDeleteFile(string sAttachNO)
		{
			string sql = string.Format("DELETE FROM 协同办公_文件内容 WHERE 附件编号='{0}'",sAttachNO == null ? null : sAttachNO.Replace("'","''"));
			f_database.ExecuteDeleteCommand(sql);
		}

		public void PhysicalDeleteFile(string sAttachNO)
		{
			// For application path "C:/site" and attachment "A1" this gives
			// "C:/site/Office/AttachFolder/A1/", which is deleted together with its contents.
			string sAttachDelete = f_applicationPath + "/Office/AttachFolder/"+ sAttachNO + "/";
			System.IO.Directory.Delete(sAttachDelete,true);
		}
		#endregion

		#region 判断该文件夹是否存在文件
		public bool FileIsExist(int FolderNO)
		{
			string sql = string.Format("SELECT COUNT(*) FROM 协同办公_文件内容 WHERE 分类编号={0}",FolderNO);
			f_database.ExecuteSelectCommand(sql,"ret");
			DataTable DT = f_database.theDataSet.Tables["ret"];
			// COUNT(*) yields a single row, so the first cell holds the file count.
			if((int)DT.Rows[0][0] == 0)
			{	
				return false;
			}
			return true;
		}
		#endregion
	}
}
