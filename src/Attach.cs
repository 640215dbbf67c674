/*
 * Checks uploaded file sizes against the byte limit in the FileUploadMaxLength app setting, saves
 * an upload into a new uniquely named folder, and deletes saved folders or files. The limit is
 * read and parsed again on every call, so a missing or non-numeric setting makes any size check
 * throw. HandleAttachSave returns "folder,file". The folder part suits PhysicDeleteDirectory and
 * "folder\file" suits PhysicDeleteFile, since both resolve names under the same attachment root.
 */
using System;
using System.Configuration;
using System.Web.UI.HtmlControls;

namespace brametra
{
	public class Attach
	{
		public Attach()
		{

		}
		/// <summary>
		/// Returns true only when the posted size is strictly greater than the limit, so a file of
		/// exactly the limit passes.
		/// </summary>
		public static bool IsExceedMaxLength(HtmlInputFile inputFile)
		{
			int ContentLength = inputFile.PostedFile.ContentLength;
			int MaxLength = int.Parse(ConfigurationSettings.AppSettings["FileUploadMaxLength"].ToString());
			if (ContentLength > MaxLength)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// The combined size is checked against the one limit, so two files that each fit can still
		/// exceed it together.
		/// </summary>
		public static bool IsExceedMaxLength(HtmlInputFile inputFile1,HtmlInputFile inputFile2)
		{
			int ContentLength = inputFile1.PostedFile.ContentLength + inputFile2.PostedFile.ContentLength;
			int MaxLength = int.Parse(ConfigurationSettings.AppSettings["FileUploadMaxLength"].ToString());
			if (ContentLength > MaxLength)
			{
				return true;
			}
			return false;
		}
		public static bool IsExceedMaxLength(HtmlInputFile inputFile1,HtmlInputFile inputFile2,HtmlInputFile inputFile3)
		{
			int ContentLength = inputFile1.PostedFile.ContentLength + inputFile2.PostedFile.ContentLength+inputFile3.PostedFile.ContentLength;
			int MaxLength = int.Parse(ConfigurationSettings.AppSettings["FileUploadMaxLength"].ToString());
			if (ContentLength > MaxLength)
			{
				return true;
			}
			return false;
		}
		
		public static bool IsExceedMaxLength(HtmlInputFile inputFile,out int MaxAccessibleFileLength)
		{
			int ContentLength = inputFile.PostedFile.ContentLength;
			MaxAccessibleFileLength = int.Parse(ConfigurationSettings.AppSettings["FileUploadMaxLength"].ToString());
			if (ContentLength > MaxAccessibleFileLength)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns null when the upload fits. Otherwise it returns a message with both sizes in
		/// whole megabytes. The divisions by 1024 truncate, so 5,500,000 bytes against a
		/// 5,242,880-byte limit shows as 5 and 5.
		/// </summary>
		public static string GetAlertDescription(HtmlInputFile inputFile)
		{
			int ContentLength = inputFile.PostedFile.ContentLength;
			int MaxLength = int.Parse(ConfigurationSettings.AppSettings["FileUploadMaxLength"].ToString());
			if (ContentLength > MaxLength)
			{
				string alert = string.Format("您上传的文件大小是{0}M，已经超过最大上传容量{1}M。系统不允许上传此文件！\n\n\n如果您的文件没有经过压缩，建议您先压缩一下再上传。",ContentLength/1024/1024,MaxLength/1024/1024);
				return alert;
			}
			return null;
		}		
		
		
		public static string GetAlertDescription(HtmlInputFile inputFile1,HtmlInputFile inputFile2)
		{
			int ContentLength = inputFile1.PostedFile.ContentLength + inputFile2.PostedFile.ContentLength;
			int MaxLength = int.Parse(ConfigurationSettings.AppSettings["FileUploadMaxLength"].ToString());
			if (ContentLength > MaxLength)
			{
				string alert = string.Format("您上传的文件大小是{0}M，已经超过最大上传容量{1}M。系统不允许上传此文件！\n\n\n如果您的文件没有经过压缩，建议您先压缩一下再上传。",ContentLength/1024/1024,MaxLength/1024/1024);
				return alert;
			}
			return null;
		}
		public static string GetAlertDescription(HtmlInputFile inputFile1,HtmlInputFile inputFile2,HtmlInputFile inputFile3)
		{
			int ContentLength = inputFile1.PostedFile.ContentLength + inputFile2.PostedFile.ContentLength+inputFile3.PostedFile.ContentLength;
			int MaxLength = int.Parse(ConfigurationSettings.AppSettings["FileUploadMaxLength"].ToString());
			if (ContentLength > MaxLength)
			{
				string alert = string.Format("您上传的文件大小是{0}M，已经超过最大上传容量{1}M。系统不允许上传此文件！\n\n\n如果您的文件没有经过压缩，建议您先压缩一下再上传。",ContentLength/1024/1024,MaxLength/1024/1024);
				return alert;			}		
			return null;
		}		
		/// <summary>
		/// 根据保存文件的文件目录名物理删除此目录下所有文件及此目录
		/// </summary>
		public static void PhysicDeleteDirectory(string sDirectoryName)
		{
			try
			{
				// The trailing separator makes an empty name resolve to the root itself, which
				// AttachPath rejects, so the root folder is not removed this way.
				string filename = AttachPath(sDirectoryName+"\\");
				if (filename != null)
				{
					System.IO.Directory.Delete(filename,true);
				}
			}			
			catch
			{
			}
		}

		/// <summary>
		/// 根据文件存储的全路径物理删除文件
		/// </summary>
		public static void PhysicDeleteFile(string sFileName)
		{
			try
			{
				string filename = AttachPath(sFileName);
				if (filename != null)
				{
					System.IO.File.Delete(filename);
				}
			}			
			catch
			{
			}
		}

		/// <summary>
		/// Resolves name against the attachment root. It returns null unless the result is longer
		/// than the root and starts with it (case-insensitive), so "..\x" yields null.
		/// </summary>
		private static string AttachPath(string name)
		{
			string baseDir = System.IO.Path.GetFullPath("\\brametra\\Office\\AttachFolder\\");
			string full = System.IO.Path.GetFullPath(baseDir+name);
			if (full.Length <= baseDir.Length || string.Compare(full, 0, baseDir, 0, baseDir.Length, true) != 0)
			{
				return null;
			}
			return full;
		}
		/// <summary>
		/// 将文件控件的文件保存起来，并返回一个有用的字符串供用户使用
		/// </summary>
		public static string HandleAttachSave(HtmlInputFile inputFile)
		{
			// A fresh GUID with hyphens turned into underscores gives each upload its own folder,
			// so equal file names do not collide.
			string FolderName = System.Guid.NewGuid().ToString().Replace("-","_");
			string path = "\\brametra\\Office\\AttachFolder\\"+FolderName;
			System.IO.Directory.CreateDirectory(path);
			// Keeps only the text after the last backslash or slash, so a posted "C:\docs\my
			// report.doc" becomes "my report.doc".
			string fileName = inputFile.PostedFile.FileName.Substring(inputFile.PostedFile.FileName.LastIndexOfAny(new char[]{'\\','/'}) + 1);
			fileName = fileName.Trim();
			// Rejoins the pieces with underscores and drops the leading one, turning "my
			// report.doc" into "my_report.doc". Consecutive spaces become consecutive underscores.
			string[] str11 = fileName.Split(' ');
			string str12 = "";
			for(int ij=0;ij<str11.Length;ij++)
			{
				str12=str12 + "_"+str11[ij];
			}
			fileName = str12.Remove(0,1);
			inputFile.PostedFile.SaveAs(path+"\\"+fileName);
			return FolderName+","+fileName;
		}
	}

}
